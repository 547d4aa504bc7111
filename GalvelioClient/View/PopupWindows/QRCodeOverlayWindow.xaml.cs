/*
 * Shows a QR image and its text from the DataManager singleton in a window laid exactly over a
 * placeholder element of another window. The constructor subscribes to the singleton's property
 * changes. It hooks the owner's size and location changes and the target's size changes to
 * OnSizeLocationChanged. It shows the overlay as soon as the target is visible.
 * OnSizeLocationChanged turns the target's rectangle into screen pixels and moves the native
 * window there. Closing the overlay later closes its owner too.
 */
using GalvelioClient.View.Utils;
using GalvelioClient.ViewModel;
using VellaLix.Service;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using UICommons.Base;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// QRCodeOverlayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeOverlayWindow : Window
    {
        /// <summary>
        /// Element whose on-screen rectangle the overlay tracks; it is set once in the constructor.
        /// </summary>
        private FrameworkElement _placementTarget;
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(QRCodeOverlayWindow).Name);


        public QRCodeOverlayWindow(FrameworkElement placementTarget)
        {
            DataContext = DataManager.GetInstance();
                                  
            InitializeComponent();
            // The handler ignores the sender and re-reads the singleton, reacting only to the
            // QRDynImage and QRString property names.
            PropertyChangedEventHandler onDataChanged = (s, e) =>
            {
                if(e.PropertyName=="QRDynImage")
                    qrcodeImage.Source = DataManager.GetInstance().QRDynImage;
                if (e.PropertyName == "QRString")
                {
                    this.QRText.Text = DataManager.GetInstance().QRString;
                } 
            };                   
            DataManager.GetInstance().PropertyChanged += onDataChanged;
            // The handler goes when the window closes, so a closed overlay is neither kept nor
            // updated.
            Closed += (a, b) => DataManager.GetInstance().PropertyChanged -= onDataChanged;

            this._placementTarget = placementTarget;
            
            // The placement target must already sit inside a window; if it does not, owner is null
            // and the subscriptions below throw.
            Window owner = Window.GetWindow(placementTarget);
            owner.SizeChanged += (a, b) =>
            {
                OnSizeLocationChanged();
            };
            owner.LocationChanged += (a, b) =>
            {
                OnSizeLocationChanged();
            };
            this._placementTarget.SizeChanged += (a, b) =>
            {
                OnSizeLocationChanged();
            };

            // The overlay is shown only once the target is visible, with its owner set first; the
            // IsVisibleChanged handler stays attached, so each later change to visible calls Show
            // again.
            if (placementTarget.IsVisible)
            {
                this.Owner = owner;
                this.Show();
            }
            else
                placementTarget.IsVisibleChanged += (a, b) =>
                {
                    if (placementTarget.IsVisible)
                    {
                        this.Owner = owner;
                        this.Show();
                    }
                };
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Once loaded, the overlay has a native handle, so it can be placed at once rather
            // than waiting for the first resize or move.
            if (_placementTarget.IsVisible)
            {
                Window window = Window.GetWindow(_placementTarget);
                Owner = window;
                this.Show();
                OnSizeLocationChanged();
            }
        }

        private void OnSizeLocationChanged()
        {
            // Until an owner is set there is no window to measure against, so positioning waits.
            if (Owner == null)
            {
                return;
            }

            // TransformToDevice turns DIPs into pixels: at 150% scale a point (10,20) becomes
            // (15,30) and a size of 200x100 becomes 300x150, before ClientToScreen makes the point
            // screen-relative.
            Point point = _placementTarget.TranslatePoint(new Point(0, 0), Owner);
            Point size = new Point(_placementTarget.ActualWidth, _placementTarget.ActualHeight);
            HwndSource source = (HwndSource)PresentationSource.FromVisual(Owner);
            CompositionTarget compositionTarget = source.CompositionTarget;
            point = compositionTarget.TransformToDevice.Transform(point);
            size = compositionTarget.TransformToDevice.Transform(size);
            Win32.POINT p = new Win32.POINT(point);
            Win32.ClientToScreen(source.Handle, ref p);

            Win32.POINT size2 = new Win32.POINT(size);
            // Width and height each lose 3 device pixels while the top-left stays put, so 300x150
            // becomes 297x147.
            size2.Y = size2.Y - 3;
            size2.X = size2.X - 3;
            var src = PresentationSource.FromVisual(this);
            // Without its own presentation source the overlay has no handle to move, so it is
            // collapsed to zero size instead.
            if (src != null)
            {
                var hwnd = ((HwndSource)src).Handle;
                Win32.MoveWindow(hwnd, p.X, p.Y, size2.X, size2.Y, true);
            }
            else
            {
                this.Width = 0;
                this.Height = 0;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Closing the owner is queued on the dispatcher so it runs after this close completes,
            // and only if no handler cancelled it.
            if (!e.Cancel)
                this.Dispatcher.BeginInvoke(
                    new Action(
                        delegate
                        {
                            Owner?.Close();
                        }
                    ));
        }

        private void qrcodeImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            log.Error("二维码加载失败");
        }

        public void ChangeColor(SolidColorBrush brush)
        {
            winformHost.Background = brush;
            this.Background = brush;
            // The WinForms host needs a System.Drawing.Color; only RGB is copied, so the brush's
            // alpha is dropped.
            eleHost.BackColor = System.Drawing.Color.FromArgb(brush.Color.R, brush.Color.G, brush.Color.B);
        }
    }
}
