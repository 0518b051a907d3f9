/*
 * Extends DataMessageEx with a server name and a database name, both empty by default. Reset and
 * ShouldSerialize call the base first and then handle the two names. ShouldSerializeDatabaseName
 * and ShouldSerializeServerName follow the XmlSerializer naming pattern that decides whether each
 * property is written.
 */
using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class AggregatedDataMessageEx : DataMessageEx
    {
        public string DatabaseName { get; set; } = string.Empty;

        public string ServerName { get; set; } = string.Empty;

        public AggregatedDataMessageEx()
        {
        }

        public AggregatedDataMessageEx(string serverName, string databaseName)
        {
            this.DatabaseName = databaseName;
            this.ServerName = serverName;
        }

        public AggregatedDataMessageEx(DataMessageEx message, string serverName, string databaseName)
            : base(message)
        {
            this.DatabaseName = databaseName;
            this.ServerName = serverName;
        }

        public AggregatedDataMessageEx(AggregatedDataMessageEx message)
            : base(message)
        {
            // With a null source, the base constructor still runs and both names keep their empty
            // defaults.
            if (message != null)
            {
                this.DatabaseName = message.DatabaseName;
                // ServerName is assigned here, so the copy keeps the server name.
                this.ServerName = message.ServerName;
            }
        }

        // Reset the message.
        public override void Reset()
        {
            base.Reset();
            this.ResetDatabaseName();
            this.ResetServerName();
        }

        // Test if the values of any properties should be serialized.
        public override bool ShouldSerialize()
        {
            // This is true when the base has something to write or either name is non-empty. For
            // example, a message whose only set value is ServerName is still serialized.
            return base.ShouldSerialize()
                || this.ShouldSerializeDatabaseName()
                || this.ShouldSerializeServerName();
        }

        public void ResetDatabaseName()
        {
            this.DatabaseName = String.Empty;
        }

        public void ResetServerName()
        {
            this.ServerName = String.Empty;
        }

        public bool ShouldSerializeDatabaseName()
        {
            // Null and empty are treated alike, so a name that has been reset to String.Empty is
            // left out of the XML.
            return !String.IsNullOrEmpty(this.DatabaseName);
        }

        public bool ShouldSerializeServerName()
        {
            return !String.IsNullOrEmpty(this.ServerName);
        }
    }
}
