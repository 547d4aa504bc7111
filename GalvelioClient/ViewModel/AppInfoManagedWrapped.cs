/*
 * Holds one application window's details for a view: name, category, main window handle, monitor
 * rectangle, thumbnail and process identity. Only IsVisible raises PropertyChanged, so a bound
 * view sees later changes to IsVisible alone and reads the other properties once.
 */
using WinXYSDK;
using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace GalvelioClient.ViewModel {
    public class AppInfoManagedWrapped : INotifyPropertyChanged{
        public string AppName { get; set; }
        public int category { get; set; }
        public string categoryDescription { get; set; }
        public IntPtr HAppMainWnd { get; set; }
        public Rectangle monitorRect { get; set; }
        public BitmapSource Thumbnail { get; set; }
        public string ProcessName { get; set; }
        public uint ProcessId { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private String isVisible = "";
        public String IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                // With no subscribers the event is null, and the check skips the raise that would
                // otherwise throw.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                }
            }
        }
    }
}
