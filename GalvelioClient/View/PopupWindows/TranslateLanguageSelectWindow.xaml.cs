/*
 * Language selection window bound to the view model the caller passes in. DataContext is set
 * before InitializeComponent, so bindings see it as soon as the XAML is built. It is cleared on
 * close to detach the window from the view model. Pressing the left button on the panel drags the
 * window.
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
    /// TranslateLanguageSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TranslateLanguageSelectWindow : OWindow
    {
        public TranslateLanguageSelectWindow(System.ComponentModel.INotifyPropertyChanged viewModel)
        {
            DataContext = viewModel;

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        //拖动窗口
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void TranslateLanguageSelectWindow_OnClosed(object sender, EventArgs e)
        {
            DataContext = null;
        }
    }
}
