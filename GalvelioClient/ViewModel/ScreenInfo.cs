using GalaSoft.MvvmLight;
using System;
using System.Drawing;


namespace GalvelioClient.ViewModel {
    /// <summary>
    /// Only IsCanUse raises change notifications. Changes to the other properties do not reach
    /// bindings.
    /// </summary>
    public class ScreenInfo : ObservableObject{
        public String name { get; set; }

        public uint Tag { get; set; }

        /// <summary>
        /// A string flag that starts as "0".
        /// </summary>
        private string isOriginal = "0";

        public String IsOriginal
        {
            get { return isOriginal; }
            set { isOriginal = value; }
        }

        private bool isCanUse = true;
        /// <summary>
        /// if true it's mean this window can used to share content;
        /// else it's mean this window is invalid or not available.
        /// </summary>
        public bool IsCanUse
        {
            get { return isCanUse; }
            set {
                isCanUse = value;
                RaisePropertyChanged("IsCanUse");
            }
        }

        public Rectangle rect { get; set; } 
    }
}
