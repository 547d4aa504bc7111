/*
 * Show, Hide, Close and the events match the signatures of a WPF Window, so a Window subclass
 * fulfils them directly. IsClosed and IsShowing are extra state the implementer must supply.
 */
using System;
using System.Windows;

namespace GalvelioClient.View
{
    public interface IBaseWindowView
    {
        void Close();

        void Show();

        void Hide();

        bool IsClosed { get; }

        bool IsShowing { get; }

        event EventHandler SourceInitialized;
        event RoutedEventHandler Loaded;
        event EventHandler ContentRendered;
        event EventHandler Activated;
        event EventHandler Deactivated;
        event System.ComponentModel.CancelEventHandler Closing;
        event EventHandler Closed;
        event RoutedEventHandler Unloaded;
    }
}
