/*
 * Adds a script's text to DataSetEx. Reset and ShouldSerialize extend the base versions, so the
 * text is cleared along with the rest and is written only when it is non-empty.
 */
using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// Represents a group of resultsets and messages.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ScriptDataSetEx : DataSetEx
    {
        public string Text { get; set; } = string.Empty;

        #region Reset Methods

        public override void Reset()
        {
            base.Reset();

            this.ResetText();
        }

        #endregion

        #region ShouldSerialize Methods

        public override bool ShouldSerialize()
        {
            // An empty Text still allows serialization when the base has data to write.
            return
                base.ShouldSerialize() ||
                this.ShouldSerializeText();
        }

        #endregion

        #region ResetXXX Methods

        public void ResetText()
        {
            this.Text = string.Empty;
        }

        #endregion

        #region ShouldSerializeXXX Methods

        public bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(this.Text);
        }

        #endregion
    }
}
