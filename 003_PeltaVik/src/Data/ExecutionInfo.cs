using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// When a run started and ended, and in which environment.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ExecutionInfo
    {
        public string EnvironmentName { get; set; } = string.Empty;

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
