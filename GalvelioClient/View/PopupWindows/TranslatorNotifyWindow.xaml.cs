/*
 * Translator notice window bound to a caller-supplied view model. Its DataContext is set before
 * the XAML loads and cleared again when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UICommons;
using UICommons.Base;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// TranslatorNotifyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TranslatorNotifyWindow : OWindow
    {
        public TranslatorNotifyWindow(System.ComponentModel.INotifyPropertyChanged viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        //拖动窗口
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging from the border moves the window, and DragMove is only valid while the left
            // button is down.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void TranslatorNotifyWindow_OnClosed(object sender, EventArgs e)
        {
            DataContext = null;
        }
    }
}
