using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// The user and the machine a run was made by. A new instance describes the current user on
    /// this machine.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class MachineInfo
    {
        public MachineInfo()
        {
            UserName = Environment.UserName;
            UserDomainName = Environment.UserDomainName;
            MachineName = Environment.MachineName;
            IPAddress = GetIPAddress();
            TimeZoneName = TimeZone.CurrentTimeZone.StandardName;
            TimeZoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
        }

        public string UserName { get; set; }

        public string UserDomainName { get; set; }

        public string MachineName { get; set; }

        /// <summary>
        /// The first IPv4 address of this machine, or an empty string where it has none.
        /// </summary>
        public string IPAddress { get; set; }

        public string TimeZoneName { get; set; }

        /// <summary>
        /// The offset of the time zone from UTC in hours, daylight saving time included.
        /// </summary>
        public double TimeZoneOffset { get; set; }

        private static string GetIPAddress()
        {
            try
            {
                System.Net.IPAddress address = Dns.GetHostAddresses(Dns.GetHostName())
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return address == null ? string.Empty : address.ToString();
            }
            catch (SocketException)
            {
                return string.Empty;
            }
        }
    }
}
