using System;
using System.Windows;
using System.Windows.Controls;

namespace GalvelioClient.View.Utils
{
    /// <summary>
    /// A borderless window kept over an element of its owner, for content (such as the camera's
    /// native video) that cannot be drawn inside the owner itself; CameraBorder holds it.
    /// </summary>
    public class WindowOverlay : Window
    {
        private readonly FrameworkElement placementTarget;

        public WindowOverlay(FrameworkElement placementTarget, Window owner)
        {
            this.placementTarget = placementTarget;
            Owner = owner;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Content = CameraBorder;
            owner.LocationChanged += OnOwnerMoved;
            owner.SizeChanged += OnOwnerMoved;
            Closed += (s, e) =>
            {
                owner.LocationChanged -= OnOwnerMoved;
                owner.SizeChanged -= OnOwnerMoved;
            };
            Loaded += (s, e) => OnSizeLocationChanged();
        }

        public Border CameraBorder { get; } = new Border();

        /// <summary>
        /// Moves and sizes the window onto the element, in device-independent units.
        /// </summary>
        public void OnSizeLocationChanged()
        {
            PresentationSource source = PresentationSource.FromVisual(placementTarget);
            if (source == null)
            {
                return;
            }
            Point topLeft = source.CompositionTarget.TransformFromDevice.Transform(placementTarget.PointToScreen(new Point(0, 0)));
            Left = topLeft.X;
            Top = topLeft.Y;
            Width = placementTarget.ActualWidth;
            Height = placementTarget.ActualHeight;
        }

        private void OnOwnerMoved(object sender, EventArgs e)
        {
            OnSizeLocationChanged();
        }
    }
}
