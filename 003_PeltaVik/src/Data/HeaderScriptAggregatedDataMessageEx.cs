using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// The message that heads a script's messages in a list of all messages: its text is the
    /// script's path.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class HeaderScriptAggregatedDataMessageEx : ScriptAggregatedDataMessageEx
    {
        public HeaderScriptAggregatedDataMessageEx()
            : base(string.Empty)
        {
        }

        public HeaderScriptAggregatedDataMessageEx(string scriptRelativePath)
            : base(scriptRelativePath)
        {
            this.Message = scriptRelativePath;
        }
    }
}
