/*
 * View model for choosing the server address and ports. On construction it picks one of two modes.
 * If custom servers are enabled and more than one exists, it fills a selectable list and
 * preselects the entry whose host matches the current server address, or else the first entry.
 * Otherwise it shows an editable host field filled from the current address info. Each property
 * setter raises change notification by a literal name string, so renaming a property means
 * updating that string too.
 */
using VellaLix.Utils;
using System.Windows;

namespace GalvelioClient.View
{
    public class ServerViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        string serverName;
        public string ServerName
        {
            get
            {
                return serverName;
            }

            set
            {
                serverName = value;
                this.RaisePropertyChanged("ServerName");
            }
        }

        string serverHost;
        public string ServerHost
        {
            get
            {
                return serverHost;
            }

            set
            {
                serverHost = value;
                this.RaisePropertyChanged("ServerHost");
            }
        }

        string serverHttpPort;
        public string ServerHttpPort
        {
            get
            {
                return serverHttpPort;
            }

            set
            {
                serverHttpPort = value;
                this.RaisePropertyChanged("ServerHttpPort");
            }
        }

        string serverHttpsPort;
        public string ServerHttpsPort
        {
            get
            {
                return serverHttpsPort;
            }

            set
            {
                serverHttpsPort = value;
                this.RaisePropertyChanged("ServerHttpsPort");
            }
        }

        CustomServer selectedCustomServer;
        public CustomServer SelectedCustomServer
        {
            get
            {
                return selectedCustomServer;
            }

            // A null assignment is ignored and keeps the previous selection. A non-null one copies
            // host, name and both ports into the bound text properties, with ports turned to
            // strings.
            set
            {
                if (value != null)
                {
                    selectedCustomServer = value;
                    ServerHost = value.Host;
                    ServerName = value.Name;
                    ServerHttpPort = value.HttpPort.ToString();
                    ServerHttpsPort = value.HttpsPort.ToString();
                    this.RaisePropertyChanged("SelectedCustomServer");
                }
            }
        }

   
        /// <summary>
        /// Holds "Name" or "Host", the CustomServer property chosen in the constructor to label
        /// entries in AvailableServers.
        /// </summary>
        string serversDisplayPath;
        public string ServersDisplayPath
        {
            get
            {
                return serversDisplayPath;
            }

            set
            {
                serversDisplayPath = value;
                this.RaisePropertyChanged("ServersDisplayPath");
            }
        }

        System.Collections.ObjectModel.ObservableCollection<CustomServer> availableServers;
        public System.Collections.ObjectModel.ObservableCollection<CustomServer> AvailableServers
        {
            get
            {
                return availableServers;
            }
            set
            {
                availableServers = value;
                this.RaisePropertyChanged("AvailableServers");
            }
        }

        /// <summary>
        /// Together with SelectHostVisibility, this is set so that exactly one of the editable host
        /// field or the server selector is visible.
        /// </summary>
        Visibility editableHostVisibility;
        public Visibility EditableHostVisibility
        {
            get
            {
                return editableHostVisibility;
            }

            set
            {
                editableHostVisibility = value;
                this.RaisePropertyChanged("EditableHostVisibility");
            }
        }

        Visibility selectHostVisibility;
        public Visibility SelectHostVisibility
        {
            get
            {
                return selectHostVisibility;
            }

            set
            {
                selectHostVisibility = value;
                this.RaisePropertyChanged("SelectHostVisibility");
            }
        }

        bool isServerPortReadOnly;
        public bool IsServerPortReadOnly
        {
            get
            {
                return isServerPortReadOnly;
            }

            set
            {
                isServerPortReadOnly = value;
                this.RaisePropertyChanged("IsServerPortReadOnly");
            }
        }

        public ServerViewModel()
        {
            ServersDisplayPath = "Name";
            AvailableServers = new System.Collections.ObjectModel.ObservableCollection<CustomServer>();
            EditableHostVisibility = Visibility.Collapsed;
            SelectHostVisibility = Visibility.Visible;
            // The "more than one" test means a single custom server still uses the editable-field
            // branch. It also ensures AvailableServers[0] below exists.
            if (ServerManager.GetManager().IsCustomServer && ServerManager.GetManager().CustomServers.Count>1)
            {         
                EditableHostVisibility = Visibility.Collapsed;
                SelectHostVisibility = Visibility.Visible;
                System.Collections.ObjectModel.ObservableCollection<CustomServer> collection = new System.Collections.ObjectModel.ObservableCollection<CustomServer>();
                foreach (CustomServer c in ServerManager.GetManager().CustomServers)
                {
                    collection.Add(c);
                }
                // Anything other than true for IsShowCustomServerName labels entries by host.
                ServersDisplayPath = ServerManager.GetManager().IsShowCustomServerName == true ? "Name" : "Host";
                AvailableServers = collection;              
                foreach(CustomServer c in AvailableServers)
                {
                    // Matches on host only. When AddressInfo is null the right side is null, so no
                    // entry matches unless a host is null.
                    if(c.Host == AppUIState.getInstance().AddressInfo?.mServerAddress)
                    {
                        SelectedCustomServer = c;
                        ServerHost = c.Host;
                        ServerHttpPort = c.HttpPort.ToString();
                        ServerHttpsPort = c.HttpsPort.ToString();
                        ServerName = c.Name;
                        break;
                    }
                }
                // No match found, for example with hosts A and B and a current address of C, falls
                // back to A, the first entry.
                if(SelectedCustomServer == null)
                {
                    SelectedCustomServer = AvailableServers[0];
                }
                // Only a ServerPortEditable value of true makes the ports editable; any other
                // value makes them read-only.
                IsServerPortReadOnly = ServerManager.GetManager().ServerPortEditable == true ? false : true;
            }
            else
            {
                EditableHostVisibility = Visibility.Visible;
                SelectHostVisibility = Visibility.Collapsed;
                // With AddressInfo null, host and both port strings become null, because the ?.
                // operator also skips ToString.
                ServerHost = AppUIState.getInstance().AddressInfo?.mDisplayAddress;
                ServerHttpPort = AppUIState.getInstance().AddressInfo?.mHttpPort.ToString();
                ServerHttpsPort = AppUIState.getInstance().AddressInfo?.mHttpsPort.ToString();
                IsServerPortReadOnly = false;
            }
        }
    }
}
