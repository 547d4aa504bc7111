/*
 * Shows a message in a small window over its owner, then closes it after three seconds with a
 * dispatcher timer started once the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UICommons.Base;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// A short notice over a window that closes itself after a few seconds.
    /// </summary>
    public class PopupNotify : OWindow
    {
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(3);

        public void SetParameter(string message, Window owner)
        {
            Content = new TextBlock { Text = message, Margin = new Thickness(20) };
            Owner = owner;
            Show();
            var timer = new DispatcherTimer { Interval = ShowTime };
            timer.Tick += (s, e) =>
            {
                // Stopping the timer first makes this the only Tick, so Close runs once.
                timer.Stop();
                Close();
            };
            timer.Start();
        }
    }
}
