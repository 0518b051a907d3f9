using System;
using System.Collections.Generic;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Holds two lists of scripts that need a container, one for running and one for saving
    /// results.
    /// </summary>
    public class PromptForMissingContainersEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets all scripts anywhere in the project tree that have a container of type Container.
        /// </summary>
        /// <value> The scripts missing container. </value>
        public List<PackableSqlScript> ScriptsMissingContainer { get; private set; }

        /// <summary>
        /// Gets all scripts in the package that have a save results enabled and have a container of type Container.
        /// </summary>
        /// <value> The scripts missing save results container. </value>
        public List<PackableSqlScript> ScriptsMissingSaveResultsContainer { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForMissingContainersEventArgs" /> class. </summary>
        /// <param name="scriptsMissingContainer"> The scripts missing container. </param>
        /// <param name="scriptsMissingSaveResultsContainer"> The scripts missing save results container. </param>
        public PromptForMissingContainersEventArgs(List<PackableSqlScript> scriptsMissingContainer, List<PackableSqlScript> scriptsMissingSaveResultsContainer)
        {
            // Both lists are stored as passed in, with no null checks.
            this.ScriptsMissingContainer = scriptsMissingContainer;
            this.ScriptsMissingSaveResultsContainer = scriptsMissingSaveResultsContainer;
        }
    }
}
