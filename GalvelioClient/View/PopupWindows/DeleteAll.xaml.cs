/*
 * Confirmation dialog for clearing the media play list. The Break button stops playback through
 * ContentService, blanks the sharing file name and path, and replaces the play list with a new
 * empty list. It then raises ClearPlayListEvent, if set, so the opener can clear its own list, and
 * closes. Continue and the close button only close the window and change nothing.
 */
using GalvelioClient.Model;
using GalvelioClient.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// DeleteAll.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteAll : Window
    {
        public Action ClearPlayListEvent;


        public DeleteAll()
        {
            InitializeComponent();
        }

        private void Break_Button_Click(object sender, RoutedEventArgs e)
        {
            ContentService.GetService().StopMediaFile();
            ContentService.GetService().MediaSharingFileName = "";
            ContentService.GetService().MediaSharingFilePath = "";
            // A new empty list is assigned instead of emptying the existing list object.
            ContentService.GetService().MediaFilePlayList = new List<MediaFileInfo>();

            //清空播放素材列表
            this.ClearPlayListEvent?.Invoke();

            this.Close();            
        }

        private void Continue_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnMainClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
            // The window is dragged only while the left button is held as the mouse moves over the
            // title bar.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
