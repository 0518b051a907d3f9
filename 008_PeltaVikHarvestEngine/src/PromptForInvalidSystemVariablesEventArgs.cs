using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Carries the handler's choice as a DialogResult instead of a Cancel flag.
    /// </summary>
    public class PromptForInvalidSystemVariablesEventArgs : EventArgs
    {
        /// <summary>
        /// A handler that never sets this leaves it at the enum's zero value.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        /// <summary>
        /// Gets the scripts.
        /// </summary>
        /// <value> The scripts. </value>
        public List<PackableSqlScript> Scripts { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForInvalidSystemVariablesEventArgs" /> class. </summary>
        /// <param name="scripts"> The scripts. </param>
        public PromptForInvalidSystemVariablesEventArgs(List<PackableSqlScript> scripts)
            : base()
        {
            this.Scripts = scripts;
        }
    }
}
