/*
 * Holds what the main window shows of the signed-in user: display name, number, portrait, a
 * validation flag and a selected device. onUserProfileChanged fills these from a profile and asks
 * PortraitMgr for the portrait, handing it a callback that decodes the downloaded file on the app
 * dispatcher and replaces the image. Setters skip null.
 */
using GalvelioClient.Control;
using GalaSoft.MvvmLight;
using VellaLix.Module.RestAPI;
using System;
using System.Windows.Media.Imaging;

namespace GalvelioClient.ViewModel
{
    class MainWindowViewModel : ObservableObject
    {
        private DeviceInfo mSelectDevice;

        private string mUserDisplayName = string.Empty;
        private string mCellPhoneNumber = string.Empty;
        private string mUserNumber = string.Empty;
        private bool mNumberValidate = true;
        /// <summary>
        /// The default contact image gives the view a portrait before any profile arrives.
        /// </summary>
        private BitmapImage mRoundImage = (BitmapImage)System.Windows.Application.Current.FindResource("imageDefaulContact");

        public MainWindowViewModel()
        {

        }

        public DeviceInfo SelectedDevice 
        {
            get { return mSelectDevice; }
            // Raises no change notice, and null is ignored, so a binding cannot clear the
            // selection.
            set 
            {
                if(value != null)
                {
                    mSelectDevice = value;
                }
            }
        }


        public BitmapImage RoundImage
        {
            get {return mRoundImage; }
            set
            {
                // Unlike the text properties, any non-null image raises a change, even the same
                // one.
                if(value !=null)
                {
                    mRoundImage = value;
                    RaisePropertyChanged("RoundImage"); 
                }
            }
        }

        public string UserDisplayName
        {
            get { return mUserDisplayName; }
            set
            {
                // Null is ignored and an equal value raises no change.
                if(value != null && !value.Equals(mUserDisplayName))
                {
                    mUserDisplayName = value;
                    RaisePropertyChanged("UserDisplayName");
                }
            }
        }

        public string UserNumber
        {
            get { return mUserNumber; }
            set
            {
                if(value !=null && !value.Equals(mUserNumber))
                {
                    mUserNumber = value;
                    RaisePropertyChanged("UserNumber");
                }
            }
        }

        public bool NumberValidate
        {
            get { return mNumberValidate; }
            set
            {
                if(value != mNumberValidate)
                {
                    mNumberValidate = value;
                    RaisePropertyChanged("NumberValidate");
                }
            }
        }

        /// <summary>
        /// A null profile leaves everything as it was.
        /// </summary>
        public void onUserProfileChanged(UserProfile userProfile)
        {
            if(userProfile !=null)
            {
                UserDisplayName = userProfile.displayName;

                string phoneNum = userProfile.cellPhone;
                // The full number is kept here; only the part after the first hyphen is shown, so
                // "86-12345" shows "12345" and a number without a hyphen shows whole. A null
                // cellPhone leaves UserNumber unchanged.
                this.mCellPhoneNumber = userProfile.cellPhone;
                if (phoneNum != null && phoneNum.IndexOf('-') != -1)
                { 
                    phoneNum = phoneNum.Substring(phoneNum.IndexOf('-') + 1);
                }

                UserNumber = phoneNum;
                // The image returned now is set at once; a null one is dropped by the RoundImage
                // setter.
                BitmapImage image = PortraitMgr.getInstance().getPortrait(userProfile.profilePicture, onUserImageDownloadCompleted);
                setUserPortrait(image);
            }
        }

        private void onUserImageDownloadCompleted(string url, String localFileName)
        {
            // Decoding and the property change run on the app dispatcher, so the image is made on
            // the thread of the bindings that use it.
            AppUIState.getInstance().AppDispatcher.Invoke(() =>
            {
                BitmapImage image = decodeImage(localFileName);
                setUserPortrait(image);
            });
        }

        private BitmapImage decodeImage(String fileName)
        {
            BitmapImage image = null;
            try
            {
                image = new BitmapImage();
                image.BeginInit();
                // The file name must be an absolute path; otherwise the Uri throws and the default
                // image is used.
                image.UriSource = new Uri(fileName, UriKind.Absolute);
                image.EndInit();
            }
            catch (Exception e)
            {
                log.Warn("fail to decode image after download " + fileName, e);
                image = (BitmapImage)System.Windows.Application.Current.FindResource("imageDefaulContact");
            }
            return image;
        }

        private void setUserPortrait(BitmapImage image)
        {
            // A failure while setting the image or notifying is logged rather than passed to the
            // caller.
            try
            {
                this.RoundImage = image;
            }
            catch (Exception ex)
            {
                log.Warn("bad portrait image " + ex.ToString());
            }
        }

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainWindowViewModel).Name);
    }
}
