/*
 * Holds the state the conference pages bind to as one shared object: call history with its search
 * filter, the next scheduled meeting, and the share code with its QR image. The constructor
 * subscribes to the service's result events. Because those arrive off the UI thread, each handler
 * is posted to the application's dispatcher before it touches bound data. Error results leave the
 * current data in place. The mute properties pass straight through to CallService, so they share
 * one value with OnLogin's defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalvelioClient.ViewModel.Data;
using QRCoder;
using VellaLix.Module.RestAPI;
using VellaLix.Service;
using VellaLix.Utils.Common;

namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// The data the conference pages and the share-code windows bind to; it follows the service's
    /// call-history, schedule and share-code results on the UI thread.
    /// </summary>
    public class DataManager : ObservableObject
    {
        private static readonly Lazy<DataManager> Lazy = new Lazy<DataManager>(() => new DataManager());

        private MeetingRoomScheduledCallData scheduledData;
        private ShareCodeInfo shareCode;
        private string qrString;
        private BitmapImage qrDynImage;
        private bool isPopupOpen;
        private CallHistoryData selectHistory;
        private string historyFilter;

        public static DataManager GetInstance()
        {
            return Lazy.Value;
        }

        private DataManager()
        {
            var service = GalvelioServiceFactory.getGalvelioService();
            service.CallHistoryResult += result => onUiThread(() =>
            {
                // result.Data is the history as a JSON string; an error, or JSON that parses to
                // null, leaves the old list untouched.
                var history = result.IsNoError() ? JsonUtil.toObject<List<CallHistoryData>>(result.Data) : null;
                if (history != null)
                {
                    // The list is rebuilt in place rather than replaced, because the bound
                    // collection is a get-only property.
                    CallHistoryInfo.Clear();
                    history.ForEach(CallHistoryInfo.Add);
                    // Without this step, entries from the reload would skip the current search.
                    CheckContains(historyFilter);
                }
            });
            service.MeetingSchedulerResult += result => onUiThread(() =>
            {
                if (result.IsNoError())
                {
                    ScheduledData = result.Data;
                }
            });
            service.ShareCodeResult += result => onUiThread(() =>
            {
                if (result.IsNoError())
                {
                    // Stamped with the local time of arrival before ShareCode is raised, so
                    // bindings already see the time.
                    result.Data.storedTime = DateTime.Now;
                    ShareCode = result.Data;
                    QRString = result.Data.shareCode;
                    // The same share code feeds both the text and the QR image.
                    QRDynImage = qrImage(result.Data.shareCode);
                }
            });
        }

        public ObservableCollection<CallHistoryData> CallHistoryInfo { get; } = new ObservableCollection<CallHistoryData>();

        public MeetingRoomScheduledCallData ScheduledData
        {
            get { return scheduledData; }
            set { scheduledData = value; RaisePropertyChanged("ScheduledData"); }
        }

        public ShareCodeInfo ShareCode
        {
            get { return shareCode; }
            set { shareCode = value; RaisePropertyChanged("ShareCode"); }
        }

        public string QRString
        {
            get { return qrString; }
            set { qrString = value; RaisePropertyChanged("QRString"); }
        }

        public BitmapImage QRDynImage
        {
            get { return qrDynImage; }
            set { qrDynImage = value; RaisePropertyChanged("QRDynImage"); }
        }

        /// <summary>
        /// The signed-in user's number; null before sign-in.
        /// </summary>
        public string UserNumber
        {
            get { return AccountService.GetService().LoginResponse?.userProfile?.cellPhone; }
        }

        public bool IsPopupOpen
        {
            get { return isPopupOpen; }
            set { isPopupOpen = value; RaisePropertyChanged("IsPopupOpen"); }
        }

        public CallHistoryData SelectHistory
        {
            get { return selectHistory; }
            set { selectHistory = value; RaisePropertyChanged("SelectHistory"); }
        }

        public string JoinMeetingNumber { get; set; }

        public string callNumber { get; set; }

        /// <summary>
        /// The mute state of the next call, which CallService keeps.
        /// </summary>
        public bool InCallMicMute
        {
            get { return CallService.GetService().InCallMicMute; }
            set { CallService.GetService().InCallMicMute = value; }
        }

        public bool InCallVideoMute
        {
            get { return CallService.GetService().InCallVideoMute; }
            set { CallService.GetService().InCallVideoMute = value; }
        }

        /// <summary>
        /// Marks as matching only the history entries whose number or display name contains the
        /// text, and keeps the text for the entries a reload brings; an empty text matches them all.
        /// </summary>
        public void CheckContains(string text)
        {
            historyFilter = text;
            foreach (var history in CallHistoryInfo)
            {
                // string.Contains is ordinal and case-sensitive: the text "12" matches the number
                // "8123", but "ab" does not match the name "Ab". A null number or name counts as
                // no match.
                history.IsMatch = string.IsNullOrEmpty(text) || (history.number?.Contains(text) ?? false) || (history.displayName?.Contains(text) ?? false);
            }
        }

        /// <summary>
        /// Calls the number, which the join page has URL-encoded already.
        /// </summary>
        public void JoinMeeting(string encodedNumber)
        {
            AppUIState.getInstance().PrepareToMakeCall(encodedNumber, false);
        }

        private static void onUiThread(Action action)
        {
            // BeginInvoke queues the action and returns at once, so handlers run later, in the
            // order they arrived.
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        private static BitmapImage qrImage(string text)
        {
            // Uses error correction level Q and draws each QR module 10 pixels wide; the PNG bytes
            // are decoded into the image below.
            byte[] png = new PngByteQRCode(new QRCodeGenerator().CreateQrCode(text, QRCodeGenerator.ECCLevel.Q)).GetGraphic(10);
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the stream at EndInit, and Freeze makes the image read-only so any
            // thread may use it.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(png);
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
