using System;
using System.Collections.ObjectModel;
using VellaLix;
using System.Windows;
using System.Reactive.Linq;
using System.Windows.Forms.Integration;
using System.Windows.Forms;

namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// Each list starts as null, and each of its Has* flags stays false until a collection with at
    /// least one entry is set.
    /// </summary>
    class CallStatisticViewModel : GalaSoft.MvvmLight.ObservableObject
    {
        private ObservableCollection<CallStatictisLineItems> mNetworkDetectStatictis = null;
        private ObservableCollection<CallStatictisLineItems> mContentStatictis = null;
        private ObservableCollection<CallStatictisLineItems> mParticipantStatictis = null;
        private ObservableCollection<CallStatictisLineItems> mMediaEncryptStatistics = null;
        private string mMediaEncryptType = String.Empty;

        public CallStatisticViewModel()
        {

        }
  

        public bool HasNetworkDetectStatictis
        {
            get
            {
                // Both null and an empty list count as having no entries, so the section stays
                // hidden until at least one line arrives.
                return (null != mNetworkDetectStatictis && mNetworkDetectStatictis.Count > 0);
            }
        }
        public ObservableCollection<CallStatictisLineItems> NetworkDetectStatictis
        {
            get 
            { 
                return mNetworkDetectStatictis; 
            }
            set
            {
                // Has* is only re-announced here, when the whole list is replaced; adding to or
                // removing from the current collection does not refresh HasNetworkDetectStatictis,
                // so pass a new collection to show or hide it.
                mNetworkDetectStatictis = value;
                RaisePropertyChanged("NetworkDetectStatictis");
                // The names given here must match the property names exactly, including their
                // spelling, or the bound screen will not update.
                RaisePropertyChanged("HasNetworkDetectStatictis");
            }
        }

        public bool HasContentStatictis
        {
            get
            {
                return (null != mContentStatictis && mContentStatictis.Count > 0);
            }
        }
        public ObservableCollection<CallStatictisLineItems> ContentStatictis
        {
            get 
            { 
                return mContentStatictis; 
            }
            set
            {
                // Like the network list, Has* only changes when the collection itself is replaced.
                mContentStatictis = value;
                RaisePropertyChanged("ContentStatictis");
                RaisePropertyChanged("HasContentStatictis");
            }
        }

        public bool HasMediaEncryptStatistics
		{
            get => mMediaEncryptStatistics != null && mMediaEncryptStatistics.Count > 0; 
        }
        public ObservableCollection<CallStatictisLineItems> MediaEncryptStatistics
        {
            get
            {
                return mMediaEncryptStatistics;
            }
            set
            {
                mMediaEncryptStatistics = value;
                RaisePropertyChanged("MediaEncryptStatistics");
                RaisePropertyChanged("HasMediaEncryptStatistics");
            }
        }
        public string MediaEncryptType
        {
            get
            {
                return mMediaEncryptType;
            }

            set
            {
                // The change is announced on every set, even when the new text is the same as
                // before.
                mMediaEncryptType = value;
                RaisePropertyChanged("MediaEncryptType");
            }
        }

        public bool HasParticipantStatictis
        {
            get
            {
                return (null != mParticipantStatictis && mParticipantStatictis.Count > 0);
            }
        }
        public ObservableCollection<CallStatictisLineItems> ParticipantStatictis
        {
            get 
            { 
                return mParticipantStatictis; 
            }
            set
            {
                mParticipantStatictis = value;
                RaisePropertyChanged("ParticipantStatictis");
                RaisePropertyChanged("HasParticipantStatictis");
            }
        }

        private static log4net.ILog log = log4net.LogManager.GetLogger("CallStatisticViewModel");
       
    }
}
