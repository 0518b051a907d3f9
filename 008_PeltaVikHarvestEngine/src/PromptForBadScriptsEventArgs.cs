using System;
using System.Collections.Generic;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Event arguments for the PromptForBadScript event.
    /// </summary>
    public class PromptForBadScriptsEventArgs: EventArgs
    {
        /// <summary>
        /// Set to true to cancel the execution.  Default is False.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// The list is stored as passed in, so a handler that edits it changes the list the caller
        /// holds.
        /// </summary>
        public List<PackableSqlScript> Scripts { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForBadScriptsEventArgs" /> class. </summary>
        /// <param name="scripts"> The scripts. </param>
        public PromptForBadScriptsEventArgs(List<PackableSqlScript> scripts)
        {
            // No null check; a null list reaches the handler as null.
            this.Scripts = scripts;
        }
    }
}
