using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// Represents a group of resultsets and messages.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ScriptDataGroupEx : DataGroupEx
    {
        private string originalText = string.Empty;
        private SaveResultsDataGroupEx saveResults;
        private string scriptName = string.Empty;
        private string scriptRelativePath = string.Empty;
        private string text = string.Empty;

        #region Properties Methods

        public string OriginalText
        {
            get { return this.originalText; }
            set { this.originalText = value; }
        }
        public SaveResultsDataGroupEx SaveResults
        {
            get { return this.saveResults; }
            set { this.saveResults = value; }
        }
        /// <summary>
        /// Returns the full name of script.
        /// </summary>
        public string ScriptName
        {
            get { return this.scriptName; }
            set { this.scriptName = value; }
        }
        /// <summary>
        /// Returns the relative path of the script w/i the collection of package scripts.
        /// Can be used to uniquely identify the script that exists within multiple folders.
        /// </summary>
        public string ScriptRelativePath
        {
            get { return this.scriptRelativePath; }
            set { this.scriptRelativePath = value; }
        }
        /// <summary>
        /// Returns the T-SQL text of the script.
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Output order is a header for path, then this group's aggregated messages, then the save
        /// results' messages under an extended path.
        /// </summary>
        public override void AddAllMessages(DataMessageExCollection messages, string path)
        {
            messages.Add(new HeaderScriptAggregatedDataMessageEx(path));

            foreach (DataMessageEx message in this.AggregatedMessages)
            {
                // Every entry in AggregatedMessages must be an AggregatedDataMessageEx, or this
                // cast throws. Each copy is tagged with the path of the header above it.
                var aggregated = (AggregatedDataMessageEx)(object)message;
                messages.Add(new ScriptAggregatedDataMessageEx(aggregated, path));
            }

            if (this.SaveResults != null)
            {
                // Example: path "Db1" with save results named "Out" gives "Db1 (Out)".
                path = string.Format("{0} ({1})", path, this.SaveResults.Name);
                this.SaveResults.AddAllMessages(messages, path);
            }
        }

        #endregion

        #region Reset Methods

        /// <summary>
        /// Base state is reset first, then this group's own fields go back to their defaults.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            this.ResetOriginalText();
            this.ResetSaveResults();
            this.ResetScriptName();
            this.ResetScriptRelativePath();
            this.ResetText();
        }

        #endregion

        #region ShouldSerialize Methods

        /// <summary>
        /// The group is written if the base or any of its own fields has content.
        /// </summary>
        public override bool ShouldSerialize()
        {
            return
                base.ShouldSerialize() ||
                this.ShouldSerializeOriginalText() ||
                this.ShouldSerializeSaveResults() ||
                this.ShouldSerializeScriptName() ||
                this.ShouldSerializeScriptRelativePath() ||
                this.ShouldSerializeText();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the <see cref="P:HasErrors"/> value by reinspecting the 
        /// <see cref="P:Messages"/> collection and the optional error resultset.
        /// </summary>
        public override void UpdateHasErrors()
        {
            // The base computes the value first. Save results can only raise HasErrors here, never
            // clear it.
            base.UpdateHasErrors();

            // Update based on the save results
            if (this.SaveResults != null && this.SaveResults.HasErrors)
                this.HasErrors = true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds the <see cref="P:AggregateMessages"/> collection and sets the
        /// <see cref="P:HasErrors"/> properties.
        /// </summary>
        /// <param name="aggregateAllMessages">
        /// If true, the non-aggregated <see cref="DataMessageEx"/> objects are also added to the 
        /// <see cref="P:AggregateMessages"/> collection
        /// </param>
        protected override void Aggregate(bool aggregateAllMessages)
        {
            base.Aggregate(aggregateAllMessages);

            // Save results are aggregated on their own, and their errors carry up to this group.
            if (this.SaveResults != null)
            {
                this.SaveResults.Aggregate();
                if (this.SaveResults.HasErrors)
                    this.HasErrors = true;
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The group owns SaveResults and disposes it only on explicit disposal, not on the
            // finalizer path.
            if (disposing)
            {
                if (this.SaveResults != null)
                    this.SaveResults.Dispose();
            }
        }

        #endregion

        #region ResetXXX Methods

        public void ResetOriginalText()
        {
            this.OriginalText = string.Empty;
        }
        public void ResetSaveResults()
        {
            // Drops the reference without disposing the previous object.
            this.SaveResults = null;
        }
        public void ResetScriptName()
        {
            this.ScriptName = string.Empty;
        }
        public void ResetScriptRelativePath()
        {
            this.ScriptRelativePath = string.Empty;
        }
        public void ResetText()
        {
            this.Text = string.Empty;
        }

        #endregion

        #region ShouldSerializeXXX Methods

        public bool ShouldSerializeOriginalText()
        {
            return !string.IsNullOrEmpty(this.OriginalText);
        }
        public bool ShouldSerializeSaveResults()
        {
            return this.SaveResults != null;
        }
        public bool ShouldSerializeScriptName()
        {
            return !string.IsNullOrEmpty(this.ScriptName);
        }
        public bool ShouldSerializeScriptRelativePath()
        {
            return !string.IsNullOrEmpty(this.ScriptRelativePath);
        }
        public bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(this.Text);
        }

        #endregion
    }
}
