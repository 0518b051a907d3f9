using System;
using System.Collections.Generic;
using PeltaVik.Containers;
using EventArgs = System.EventArgs;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Event arguments for the PromptForInvalidContainers event.
    /// </summary>
    public class PromptForInvalidContainersEventArgs: EventArgs
    {
        /// <summary>
        /// Gets all checked Containers that have missing connection information for at least one database.
        /// </summary>
        /// <value> The containers with missing references. </value>
        public List<Container> ContainersWithMissingReferences { get; private set; }
        /// <summary>
        /// Gets all checked Containers that have no connection information for any database.
        /// </summary>
        /// <value> The containers with no databases. </value>
        public List<Container> ContainersWithNoDatabases { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForInvalidContainersEventArgs" /> class. </summary>
        /// <param name="containersWithNoDatabases"> The containers with no databases. </param>
        /// <param name="containersWithMissingReferences"> The containers with missing references. </param>
        public PromptForInvalidContainersEventArgs(List<Container> containersWithNoDatabases, List<Container> containersWithMissingReferences)
        {
            // Both lists are stored as passed in; the caller reads back any change a handler makes
            // to their contents.
            this.ContainersWithNoDatabases = containersWithNoDatabases;
            this.ContainersWithMissingReferences = containersWithMissingReferences;
        }
    }
}
