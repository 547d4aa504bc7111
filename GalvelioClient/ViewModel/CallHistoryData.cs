using GalaSoft.MvvmLight;

namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// One entry of the user's call history, as the server returns it.
    /// </summary>
    public class CallHistoryData : ObservableObject
    {
        private bool isMatch = true;

        public string number { get; set; }

        public string displayName { get; set; }

        /// <summary>
        /// Whether the entry contains the join page's filter text; the join list hides the others.
        /// </summary>
        public bool IsMatch
        {
            get { return isMatch; }
            set { isMatch = value; RaisePropertyChanged("IsMatch"); }
        }
    }
}
