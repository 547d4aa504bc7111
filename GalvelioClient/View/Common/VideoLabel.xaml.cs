/*
 * A borderless, transparent window owned by a parent window that floats at a spot worked out from
 * a placement target inside that parent, an alignment and pixel offsets. SetPosition stores the
 * geometry and calls UpdatePosition, and the parent's move and resize events call it again until
 * the parent closes. UpdatePosition hides the label while the parent is minimized and shows it
 * otherwise. Children given to AddChild go into a Grid that is the window's whole content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GalvelioClient.View.Common
{
    public class VideoLabel : Window
    {
        public VideoLabel(Window parent)
        {
            Closed += OnClosed;

            mParent = parent;

            mParent.Closed += OnParentWinClose;
            mParent.LocationChanged += ParentWindow_LocationChanged;
            mParent.SizeChanged += ParentWindow_SizeChanged;

            BorderThickness = new Thickness(0, 0, 0, 0);

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            // As an owned window the label stays above its parent.
            Owner = parent;
            ShowInTaskbar = false;
            // WPF only accepts AllowsTransparency with WindowStyle.None, which is set above.
            AllowsTransparency = true;

            Content = mContent;
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // Marks the label closed so UpdatePosition stops calling Show, which WPF refuses on a
            // closed window.
            mIsClosed = true;
            // A closed label no longer follows the parent, which would otherwise keep it alive.
            mParent.Closed -= OnParentWinClose;
            mParent.LocationChanged -= ParentWindow_LocationChanged;
            mParent.SizeChanged -= ParentWindow_SizeChanged;
        }

        public void AddChild(UIElement child)
        {
            mContent.Children.Add(child);
        }

        public void SetParentFullScreenState(bool isFullScreen)
        {
            // Only stored; it takes effect on the next UpdatePosition, and only while the parent
            // is maximized.
            mIsParentFullScreen = isFullScreen;
        }
        public void SetPosition(int x_offset, int y_offset, int w, int h, HorizontalAlignment ha, VerticalAlignment va,
                                UIElement placementTarget)
        {
            mOffsetX = x_offset;
            mOffsetY = y_offset;
            mW = w;
            mH = h;
            mVerticalAlignment = va;
            mHorizontalAlignment = ha;
            mPlacementTarget = placementTarget;

            UpdatePosition();
        }

        public void UpdatePosition()
        {
            // The size is applied even for a closed label, before the closed check returns.
            Width = mW;
            Height = mH;

            if (mIsClosed) {
                return;
            }

            if (mParent.WindowState == WindowState.Minimized)
            {
                this.Hide();
                return;
            }
            else
            {
                // Show runs on every update, so the first SetPosition is what makes the label
                // visible.
                this.Show();
            }

            // The parent's own bounds serve unless it is maximized, when they come from its screen
            // instead.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)mParent.Left, (int)mParent.Top, (int)mParent.Width, (int)mParent.Height);
            if (mParent.WindowState == WindowState.Maximized)
            {
                var wih = new System.Windows.Interop.WindowInteropHelper(mParent);
                var screen = System.Windows.Forms.Screen.FromHandle(wih.Handle);

                if (!mIsParentFullScreen)
                {
                    rect = screen.WorkingArea;
                }
                else
                {
                    rect = screen.Bounds;
                }
                // The screen gives physical pixels; Left and Top are device-independent units.
                double scale = Utils.AppUtils.GetSystemScale();
                rect = new System.Drawing.Rectangle((int)(rect.Left / scale), (int)(rect.Top / scale), (int)(rect.Width / scale), (int)(rect.Height / scale));
            }

            double fLeft = rect.Left;
            double fTop = rect.Top;

            double fPlacementLeftOffsetX = 0;
            double fPlacementTopOffsetY = 0;

            if (mPlacementTarget != null)
            {
                // TranslatePoint of (0,0) gives the target's top-left corner in parent
                // coordinates.
                Point ptCenter = mPlacementTarget.TranslatePoint(new Point(0, 0), mParent);

                double fVerticalOffset = 0;
                double fHorizontalOffset = 0;

                UIElement feParentContent = mParent.Content as UIElement;
                if (feParentContent != null)
                {
                    Size szSizeContent = feParentContent.RenderSize;

                    // The gap between window and content size stands for the frame; half the width
                    // gap is one side border, and taking that off the height gap leaves the top
                    // part. For an 800x600 window with 784x561 content, the label moves 8 right
                    // and 31 down.
                    fVerticalOffset = rect.Height - szSizeContent.Height;
                    fHorizontalOffset = rect.Width - szSizeContent.Width;

                    //window content area is also moved
                    fVerticalOffset -= fHorizontalOffset / 2;
                }

                fLeft += ptCenter.X + fHorizontalOffset / 2;
                fTop += ptCenter.Y + fVerticalOffset;

                switch (mHorizontalAlignment)
                {
                    case HorizontalAlignment.Center:
                    case HorizontalAlignment.Stretch:
                        {
                            Size szSize = mPlacementTarget.RenderSize;
                            // For a 300-wide target and a 100-wide label this is 100, centering
                            // the label over the target.
                            fPlacementLeftOffsetX = (szSize.Width - mW) / 2;
                        }
                        break;
                    case HorizontalAlignment.Left:
                        break;
                    case HorizontalAlignment.Right:
                        {
                            Size szSize = mPlacementTarget.RenderSize;
                            // Right and Bottom line up the label's far edge with the target's far
                            // edge.
                            fPlacementLeftOffsetX = szSize.Width - mW;
                        }
                        break;
                }

                switch (mVerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        break;
                    case VerticalAlignment.Center:
                    case VerticalAlignment.Stretch:
                        {
                            Size szSize = mPlacementTarget.RenderSize;
                            fPlacementTopOffsetY = (szSize.Height - mH) / 2;
                        }
                        break;
                    case VerticalAlignment.Bottom:
                        fPlacementTopOffsetY = mPlacementTarget.RenderSize.Height - mH;
                        break;
                }
            }

            Left = fLeft + fPlacementLeftOffsetX + mOffsetX;
            Top = fTop + fPlacementTopOffsetY + mOffsetY;
        }

        private void OnParentWinClose(object sender, EventArgs e)
        {
            mIsParentClosed = true;
        }

        private void ParentWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // After the parent closes, late move or resize events no longer touch the label.
            if (mIsParentClosed)
            {
                return;
            }

            UpdatePosition();
        }

        private void ParentWindow_LocationChanged(object sender, EventArgs e)
        {
            if (mIsParentClosed)
            {
                return;
            }

            UpdatePosition();
        }

        private int mOffsetX = 0;
        private int mOffsetY = 0;
        /// <summary>
        /// Used as the size until SetPosition gives one.
        /// </summary>
        private int mW = 100;
        private int mH = 100;
        private VerticalAlignment mVerticalAlignment;
        private HorizontalAlignment mHorizontalAlignment;
        /// <summary>
        /// Without a target the label sits at the parent's top-left plus the offsets.
        /// </summary>
        private UIElement mPlacementTarget;
        private bool mIsParentClosed = false;
        private Window mParent;
        private bool mIsParentFullScreen;
        private Grid mContent = new Grid();

        private bool mIsClosed = false;
    }
}
