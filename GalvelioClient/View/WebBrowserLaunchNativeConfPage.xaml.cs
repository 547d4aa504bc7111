/*
 * Shows the user's cloud meeting room on its own page and dials it on request. MainWindow calls
 * Init each time the page is newly shown, which refreshes the display name and the meeting number
 * from the signed-in state.
 */
using GalvelioClient.ViewModel;
using GalvelioClient.ViewModel.Data;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalvelioClient.View
{
    /// <summary>
    /// WebBrowserLaunchNativeConfPage.xaml 的交互逻辑
    /// </summary>
    public partial class WebBrowserLaunchNativeConfPage : Page
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(WebBrowserLaunchNativeConfPage).Name);
        public WebBrowserLaunchNativeConfPage()
        {
            InitializeComponent();
        }

        internal void Init()
        {
            // The page binds to the shared DataManager; while nobody is signed in the display name
            // is null, which leaves the box empty.
            DataContext = DataManager.GetInstance();
            meetingName.Text = AccountService.GetService().LoginResponse?.userProfile?.displayName;
            meetingNumber.Text = AppUIState.getInstance().CloudMeetingRoom.meetingNumber;
        }

        private void WhatisMeetingRoom_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The title resource is shown without its full-width question mark "？".
            string title = Application.Current.FindResource("WhatisCloudMeetingRoom").ToString().Replace("？", "");
            string content = Application.Current.FindResource("CloudMeetingRoomExplan").ToString();
            CustomMessageBox.Show(title,content ,StartMeeting);
        }

        private void StartMeeting_Click(object sender, RoutedEventArgs e)
        {
            // This dials the user's own cloud meeting room number and logs that number after the
            // call is prepared.
            AppUIState.getInstance().PrepareToMakeCall(AppUIState.getInstance().CloudMeetingRoom.meetingNumber);
            log.Info(string.Format("WebBrowserLaunchNativeConfPage call meeting room:{0}", AppUIState.getInstance().CloudMeetingRoom.meetingNumber));
        }
    }
}
