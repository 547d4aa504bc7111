/*
 * Dialog window that runs a caller-supplied action when either its end button or its close button
 * is clicked, then closes itself, and lets the user drag it by its title area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// Interaction logic for MeetingNotStartTip.xaml
    /// </summary>
    public partial class MeetingNotStartTip : Window
    {
        /// <summary>
        /// Supplied by the constructor and may be null; the null-conditional invokes skip it then.
        /// </summary>
        private Action CleanCallAction;
        public MeetingNotStartTip(Action action)
        {
            this.CleanCallAction = action;
            InitializeComponent();
        }

        private  void EndBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // Runs before Close, so the action still executes while the window is open.
            CleanCallAction?.Invoke();
            this.Close();
        }

        private void BtnMainClose_OnClick(object sender, RoutedEventArgs e)
        {
            CleanCallAction?.Invoke();
            this.Close();
        }

        private void TitleGrid_OnMouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left button is down, so mouse moves without it are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
