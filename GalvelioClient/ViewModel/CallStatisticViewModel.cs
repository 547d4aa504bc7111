/*
 * Holds call statistics for WPF data binding as four optional lists of line items plus an
 * encryption type string. Each list setter replaces the whole collection and raises change
 * notifications for both the list and its paired Has* flag. A Has* flag is true only when its list
 * is non-null and holds at least one item, so views can bind visibility to it. All lists start
 * null, so every flag reads false until its setter runs.
 */
using System;
using System.Collections.ObjectModel;
using VellaLix;
using System.Windows;
using System.Reactive.Linq;
using System.Windows.Forms.Integration;
using System.Windows.Forms;

namespace GalvelioClient.ViewModel
{
    class CallStatisticViewModel : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// Each of the four lists starts null; the Has* getters treat null and empty the same, as
        /// no statistics.
        /// </summary>
        private ObservableCollection<CallStatisticLineItems> mNetworkDetectStatistics = null;
        private ObservableCollection<CallStatisticLineItems> mContentStatistics = null;
        private ObservableCollection<CallStatisticLineItems> mParticipantStatistics = null;
        private ObservableCollection<CallStatisticLineItems> mMediaEncryptStatistics = null;
        /// <summary>
        /// Starts as an empty string rather than null, so bindings read "" before anything is set.
        /// </summary>
        private string mMediaEncryptType = String.Empty;

        public CallStatisticViewModel()
        {

        }
  

        public bool HasNetworkDetectStatistics
        {
            get
            {
                // Both checks are needed: a null list is caught by the first, and a list with 0
                // items gives false through the second.
                return (null != mNetworkDetectStatistics && mNetworkDetectStatistics.Count > 0);
            }
        }
        public ObservableCollection<CallStatisticLineItems> NetworkDetectStatistics
        {
            get 
            { 
                return mNetworkDetectStatistics; 
            }
            set
            {
                // Has* is only re-announced here, when the whole list is replaced; adding to or
                // removing from the current collection does not refresh HasNetworkDetectStatistics,
                // so pass a new collection to show or hide it.
                mNetworkDetectStatistics = value;
                // The names passed here must match the property names exactly, or bound views will
                // not refresh when the list changes.
                RaisePropertyChanged("NetworkDetectStatistics");
                RaisePropertyChanged("HasNetworkDetectStatistics");
            }
        }

        public bool HasContentStatistics
        {
            get
            {
                return (null != mContentStatistics && mContentStatistics.Count > 0);
            }
        }
        public ObservableCollection<CallStatisticLineItems> ContentStatistics
        {
            get 
            { 
                return mContentStatistics; 
            }
            set
            {
                mContentStatistics = value;
                // Renaming ContentStatistics or HasContentStatistics means updating these strings
                // too.
                RaisePropertyChanged("ContentStatistics");
                RaisePropertyChanged("HasContentStatistics");
            }
        }

        public bool HasMediaEncryptStatistics
		{
            // Follows the same null-or-empty rule as the other Has* getters.
            get => mMediaEncryptStatistics != null && mMediaEncryptStatistics.Count > 0; 
        }
        public ObservableCollection<CallStatisticLineItems> MediaEncryptStatistics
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
                // This property has no paired Has* flag, and the notification is raised even when
                // the value is unchanged.
                mMediaEncryptType = value;
                RaisePropertyChanged("MediaEncryptType");
            }
        }

        public bool HasParticipantStatistics
        {
            get
            {
                return (null != mParticipantStatistics && mParticipantStatistics.Count > 0);
            }
        }
        public ObservableCollection<CallStatisticLineItems> ParticipantStatistics
        {
            get 
            { 
                return mParticipantStatistics; 
            }
            set
            {
                mParticipantStatistics = value;
                RaisePropertyChanged("ParticipantStatistics");
                RaisePropertyChanged("HasParticipantStatistics");
            }
        }

        /// <summary>
        /// A single static logger, named with a fixed string, is shared by every instance.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger("CallStatisticViewModel");
       
    }
}
