using System;
using System.Collections.Generic;
using PeltaVik.Collections;
using PeltaVik.ConnectionProperties;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Event arguments for the PromptForCredentials event.
    /// </summary>
    public class PromptForCredentialsEventArgs: EventArgs
    {
        /// <summary>
        /// Starts empty, so a handler can add entries keyed by Guid without creating the dictionary
        /// first.
        /// </summary>
        private Dictionary<Guid, SqlConnectionProperties> _ConnectionPropertiesHash = new Dictionary<Guid, SqlConnectionProperties>();

        /// <summary>
        /// Defaults to false; a handler sets it to true to stop the run.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary> Gets or sets the connection properties hash. </summary>
        /// <value> The connection properties hash. </value>
        public Dictionary<Guid, SqlConnectionProperties> ConnectionPropertiesHash
        {
            get { return _ConnectionPropertiesHash; }
            // Replacing the dictionary drops every entry added to the old one.
            set { _ConnectionPropertiesHash = value; }
        }

        /// <summary>
        /// Kept as passed in; only the constructor sets it.
        /// </summary>
        public ObjectBaseCollection Items { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForCredentialsEventArgs" /> class. </summary>
        /// <param name="items"> The items. </param>
        public PromptForCredentialsEventArgs(ObjectBaseCollection items)
        {
            this.Items = items;
        }
    }
}
