using System;
using System.Collections.Generic;
using PeltaVik.Data;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Carries the failed scripts to the handler and returns its chosen ErrorRecoveryType.
    /// </summary>
    public class PromptOnErrorsEventArgs : System.EventArgs
    {
        /// <summary> Gets or sets the on error action. </summary>
        /// <value> The on error. </value>
        public ErrorRecoveryType ErrorRecoveryType { get; set; }=ErrorRecoveryType.Cancel;
        /// <summary> Gets the error message. </summary>
        /// <value> The error message. </value>
        public String ErrorMsg { get; private set; }
        /// <summary> Gets a value indicating whether this instance is save results. </summary>
        /// <value> True if this instance is save results; otherwise false. </value>
        public Boolean IsSaveResults { get; private set; }
        /// <summary> Gets the items. </summary>
        /// <value> The items. </value>
        public List<FailedScript> Items { get; private set; }
        /// <summary> Gets the header. </summary>
        /// <value> The header. </value>
        public String Header { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptOnErrorsEventArgs" /> class. </summary>
        /// <param name="items"> The items. </param>
        /// <param name="isSaveResults"> if set to <c>true</c> [is save results]. </param>
        /// <param name="errorMsg"> The error message. </param>
        /// <param name="header"> The header. </param>
        public PromptOnErrorsEventArgs(List<FailedScript> items, Boolean isSaveResults, String errorMsg, String header)
        {
            // Every argument is stored as passed in; only the constructor sets them.
            this.Items = items;
            this.IsSaveResults = isSaveResults;
            this.ErrorMsg = errorMsg;
            this.Header = header;
        }
    }
}
