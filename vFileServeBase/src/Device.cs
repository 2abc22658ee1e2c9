using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace vFileServeBase
{
    /// <summary>
    /// Represents our knowledge of a device on the network.
    /// </summary>
    public class Device : INotifyPropertyChanged
    {
        /// <summary>
        /// A map of all ongoing connections to the target device, indexed by
        /// the connection identifier.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public readonly Dictionary<string, DeviceConnection> Connections = new Dictionary<string, DeviceConnection>();

        /// <summary>
        /// The host name or IP address of the device.
        /// </summary>
        private string _address;

        /// <summary>
        /// The 'friendly' device name. This is set automatically when auto-detecting
        /// devices.
        /// </summary>
        private string _name;

        /// <summary>
        /// When did we last see this device?
        /// </summary>
        private DateTime _lastSeen;

        /// <summary>
        /// What device profile are we using?
        /// </summary>
        private string _profile;

        /// <summary>
        /// What is the text of the device 'connect' button?
        /// </summary>
        private string _ConnectButton = "Connect";

        /// <summary>
        /// The overall transfer progress.
        /// </summary>
        private int _progress;

        /// <summary>
        /// The IP/address of the fileserve instance this device is being served from
        /// </summary>
        private string _servedFrom;

        private int _protocolVersion;

        /// <summary>
        /// Not saved to the config file, so a loaded device reports version 0 until its next
        /// broadcast.
        /// </summary>
        [XmlIgnore]
        public int ProtocolVersion
        {
            get { return _protocolVersion; }

            set
            {
                // Notifies only on an actual change, so repeated broadcasts with the same values
                // do not refresh bound views. The other setters follow the same rule.
                if (_protocolVersion != value)
                {
                    _protocolVersion = value;
                    NotifyPropertyChanged("ProtocolVersion");
                }
            }
        }

        /// <summary>
        /// Per-device configuration data
        /// </summary>
        public Device()
        {
        }

        /// <summary>
        /// Convenience constructor.
        /// </summary>
        public Device(String address, String name, String profile)
        {
            // Assigned through the properties, so the change checks and notifications apply.
            Address = address;
            Name = name;
            Profile = profile;
            // MinValue marks a device as never seen, so it is not Visible and its Status is blank.
            LastSeen = DateTime.MinValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// The host name or IP address of the device.
        /// </summary>
        public string Address
        {
            get { return _address; }

            set
            {
                if (_address != value)
                {
                    _address = value;
                    NotifyPropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// The 'friendly' device name.
        /// </summary>
        public string Name
        {
            get { return _name; }

            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// When did we last see this device?
        /// </summary>
        [Browsable(false)]
        public DateTime LastSeen
        {
            get { return _lastSeen; }

            set
            {
                if (_lastSeen != value)
                {
                    _lastSeen = value;
                    NotifyPropertyChanged("LastSeen");
                }
            }
        }

        /// <summary>
        /// What device profile are we using?
        /// </summary>
        public string Profile
        {
            get { return _profile; }
            
            set
            {
                if (_profile != value)
                {
                    _profile = value;
                    NotifyPropertyChanged("Profile");
                }
            }
        }
        
        /// <summary>
        /// Whether or not this device is visible.
        /// </summary>
        [Browsable(false)]
        public bool Visible
        {
            // Visible for 5 seconds after the last broadcast. Seen at 12:00:00, it is visible at
            // 12:00:04.9 and not at 12:00:05. This is computed on each read and never raises
            // PropertyChanged.
            get { return (DateTime.Now - LastSeen).TotalSeconds < 5; }
        }

        /// <summary>
        /// The overall transfer progress.
        /// </summary>
        [XmlIgnore]
        public int Progress
        {
            get { return _progress; }

            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    NotifyPropertyChanged("Progress");
                }
            }
        }

        /// <summary>
        /// The IP/address of the fileserve instance this device is being served from
        /// </summary>
        [XmlIgnore]
        public string ServedFrom
        {
            get { return _servedFrom; }

            set
            {
                if (_servedFrom != value)
                {
                    _servedFrom = value;
                    NotifyPropertyChanged("ServedFrom");
                }
            }
        }

        /// <summary>
        /// Utility function to print out a time span approximately
        /// and not totally iteratively as time spans do
        /// </summary>
        /// <param name="span">Timespan struct to print</param>
        /// <returns>A string that does *not* give you the exact time</returns>
        static string ToReadableString(TimeSpan span)
        {
            // Drops finer units for long spans: minutes show only under a day, and seconds only
            // under an hour. For example, 1 d 3 h 20 m 5 s gives '1 d 3 h ', 45 m 12 s gives '45 m
            // 12 s ', and zero gives an empty string. Each part ends in a space.
            string formatted = string.Format("{0}{1}{2}{3}",
                span.Duration().Days > 0 ? string.Format("{0:0} d ", span.Days) : string.Empty,
                span.Duration().Hours > 0 ? string.Format("{0:0} h ", span.Hours) : string.Empty,
                ((span.Duration().Minutes > 0) && (span.Duration().TotalDays < 1)) ? string.Format("{0:0} m ", span.Minutes) : string.Empty,
                ((span.Duration().Seconds > 0) && (span.Duration().TotalHours < 1)) ? string.Format("{0:0} s ", span.Seconds) : string.Empty);

            return formatted;
        }


        /// <summary>
        /// Compute the status for the 'Connected to' field.
        /// </summary>
        [XmlIgnore]
        public string Status
        {
            get
            {
                // Compute the status for the 'Connected to' field.
                string result;

                if (!Visible)
                {
                    // Looks like we haven't seen this device in a while.
                    if ((DateTime.Now - LastSeen).TotalDays < 5000)
                    {
                        // There is no space before 'ago' because the formatted span already ends
                        // in one.
                        result = string.Format("Last seen {0}ago", ToReadableString(DateTime.Now - LastSeen));
                    }
                    else
                    {
                        result = "";
                    }
                }
                else if (ProtocolVersion != DeviceManager.FILESERVE_PROTOCOL_VERSION_CURRENT)
                {
                    result = "Incompatible protocol version";
                }
                else
                {
                    // DeviceManager changes Connections under the same lock.
                    lock (Connections)
                    {
                        // Priority order: any CONNECTED connection, then any pending one, then a
                        // device served from another instance, then waiting.
                        if (Connections.Values.Any(conn => conn.State == DeviceConnection.ConnectionState.CONNECTED))
                        {
                            result = string.Format("Connected to this instance [{0}]",
                                string.Join(", ", Connections.Values.Where(conn => conn.State == DeviceConnection.ConnectionState.CONNECTED).Select(conn => conn.Identifier)));
                        }
                        else if (Connections.Values.Any(conn => conn.State == DeviceConnection.ConnectionState.CONNECTION_PENDING))
                        {
                            result = string.Format("Connection pending...");
                        }
                        else if (!string.IsNullOrEmpty(ServedFrom))
                        {
                            result = "Connected to " + ServedFrom;
                        }
                        else
                            result = "Waiting for connection...";
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// What is the text of the device 'connect' button?
        /// </summary>
        [XmlIgnore]
        public string ConnectButton
        {
            get { return _ConnectButton; }

            set
            {
                if (_ConnectButton != value)
                {
                    _ConnectButton = value;
                    NotifyPropertyChanged("ConnectButton");
                }
            }
        }

        /// <summary>
        /// Adjusts the style of a cell to indicate the device's state.
        /// </summary>
        public void AdjustStyle(DataGridViewCellStyle style)
        {
            // Gray text for devices that are out of sight or use another protocol version.
            if (!Visible || ProtocolVersion != DeviceManager.FILESERVE_PROTOCOL_VERSION_CURRENT)
            {
                style.ForeColor = Color.Gray;
            }
            else
            {
                style.ForeColor = Color.Black;
            }

            lock (Connections)
            {
                // With no connected or pending connection, BackColor is left as the caller set it.
                if (Connections.Values.Any(conn => conn.State == DeviceConnection.ConnectionState.CONNECTED))
                {
                    style.BackColor = Color.LightGreen;
                }
                else if (Connections.Values.Any(conn => conn.State == DeviceConnection.ConnectionState.CONNECTION_PENDING))
                {
                    style.BackColor = Color.LightYellow;
                }
            }
        }
    }
}
