/*
 * Sets out what a call session window must offer, on top of the shared call-view and base-window
 * members. These include a live web panel, paging buttons for the call grid, captions, a mini
 * window, translator windows, face detection settings, invite and group-info windows, and the Fecc
 * window. It also takes call event reports and audio device changes. Many Open methods receive an
 * INotifyPropertyChanged view model for the window they open. Each Open or Show method has a
 * matching Close or Hide.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using GalvelioClient.Common;
using GalvelioClient.ViewModel;
using System.Windows.Threading;
using log4net;
using GalvelioClient.Component.Model;
using GalvelioClient.Managers;
using GalvelioClient.Service;
using VellaLix.Extension.Utils;
using VellaLix.Mamanger.Log;
using VellaLix.Module.RestAPI;
using VellaLix.Service.Report;
using VellaLix.Service.Report.Model;
using VellaLix.Service.Service;
using VellaLix.Service.Types;
using VellaLix.Utils.Common;
using VellaLix.Utils.Secret;
using UICommons.Base;
using UICommons.Controls;
using UICommons.Extensions;
using WinXYSDK;
using Application = System.Windows.Application;
using CallEventReport = VellaLix.Service.Report.CallEventReport;
using Point = System.Windows.Point;
using Task = System.Threading.Tasks.Task;
using UserControl = System.Windows.Controls.UserControl;

namespace GalvelioClient.View
{
    public interface ICallSessionView : ICallView, IBaseWindowView
    {
        void InitLiveWeb();

        void HideLiveWeb();

        void CloseLiveWeb();

        /// <summary>
        /// url is optional and defaults to null when left out.
        /// </summary>
        void ShowLiveWeb(string url = null);

        void UpdateLiveSize(double width);

        void UpdateLiveTitle(string title);

        bool CheckLiveWebExist();

        void UpdateMorePopupLocation();

        void RemoveCallGridColumn(int index);

        void InitTurningPageButton();

        void UpdateTurningPageButton();

        /// <summary>
        /// Takes three visibility flags for the paging controls and optional text, which defaults
        /// to empty.
        /// </summary>
        void UpdateTurningPageButtonStatus(bool leftShow, bool rightShow, bool backFirstPageVisible, string nextText = "");

        void OnCaptionNotify(CaptionNotify caption);

        void ShowPreviousCaptionNotify();

        void HideCaption();

        void CloseCaption();

        void UpdateCaptionPosition(bool isFullScreen);

        void ShowMiniWindow();

        void HideMiniWindow();

        void CloseMiniWindow();

        void OpenTransLanguageSelectWin(INotifyPropertyChanged viewModel);

        void CloseTransLanguageSelectWin();

        void OpenTransLatorNotifyWin(INotifyPropertyChanged viewModel);

        void CloseTransLatorNotifyWin();

        void OpenTranlatorPopWin(INotifyPropertyChanged viewModel);
        
        void CloseTranlatorPopWin();

        void OpenAiFaceDecSettingWin(INotifyPropertyChanged viewmodel);

        void CloseAiFaceDecSettingWin();

        void OpenInviteCallWindow(INotifyPropertyChanged viewModel);

        void UpdatePidDevCapability();

        void UpdateFeccWindowPosition();

        void CloseFeccWindow();

        void OpenFeccWindow();

        void OnCallEventReport(CallEventReportInfoManaged info);

        void MiniCallWindowCameraStateChanged();

        void MiniCallWindowMicStateChanged();

        /// <summary>
        /// Two callbacks take the changed device's MediaDevInfoManaged: one for audio input and one
        /// for audio output.
        /// </summary>
        void onAudioInDevChanged(MediaDevInfoManaged devInfo);
        void onAudioOutDevChanged(MediaDevInfoManaged devInfo);

        void ActionRequestDetail();

        void HideRequestDetail();

        void NotifyJoinGroup(string groupName);

        /// <summary>
        /// action is optional and defaults to null.
        /// </summary>
        void OpenGroupInfoWindow(INotifyPropertyChanged viewModel, Action action = null);

        /// <summary>
        /// onHoldState defaults to false when the caller leaves it out.
        /// </summary>
        void CloseNonCallWindow(bool onHoldState = false);

        void ClearAllReminder();
    }
}
