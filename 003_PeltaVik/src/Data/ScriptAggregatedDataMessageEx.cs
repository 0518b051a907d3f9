/*
 * Extends AggregatedDataMessageEx with a script relative path, so a message can be tied to the
 * script it came from. Reset and ShouldSerialize each call the base first and then take the path
 * into account.
 */
using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ScriptAggregatedDataMessageEx : AggregatedDataMessageEx
    {
        private string scriptRelativePath = string.Empty;

        public string ScriptRelativePath
        {
            get 
            { 
                return this.scriptRelativePath;
            }
            set 
            {
                this.scriptRelativePath = value;
            }
        }

        public ScriptAggregatedDataMessageEx(string scriptRelativePath)
            : base()
        {
            this.ScriptRelativePath = scriptRelativePath;
        }
        /// <summary>
        /// Builds the message from an existing one through the base copy constructor, then attaches
        /// the given path.
        /// </summary>
        public ScriptAggregatedDataMessageEx(AggregatedDataMessageEx message, string scriptRelativePath)
            : base(message)
        {
            this.ScriptRelativePath = scriptRelativePath;
        }
        
        #region Reset Methods

        public override void Reset()
        {
            base.Reset();

            this.ResetScriptRelativePath();
        }

        #endregion

        #region ShouldSerialize Methods

        public override bool ShouldSerialize()
        {
            // The object is written when the base reports data to write or when the path is
            // non-empty.
            return base.ShouldSerialize() || this.ShouldSerializeScriptRelativePath();
        }

        #endregion

        #region ResetXXX Methods

        public void ResetScriptRelativePath()
        {
            this.ScriptRelativePath = string.Empty;
        }

        #endregion

        #region ShouldSerializeXXX Methods

        /// <summary>
        /// XmlSerializer also checks this method before writing the ScriptRelativePath property.
        /// </summary>
        public bool ShouldSerializeScriptRelativePath()
        {
            return !String.IsNullOrEmpty(this.ScriptRelativePath);
        }

        #endregion
    }
}
