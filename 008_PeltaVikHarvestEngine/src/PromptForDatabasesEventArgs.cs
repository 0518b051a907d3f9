using System;
using System.Collections.Generic;
using PeltaVik.Containers;
using PeltaVik.Data.SqlClient;
using EventArgs = System.EventArgs;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Event arguments for the PromptForDatabases event.
    /// </summary>
    public class PromptForDatabasesEventArgs: EventArgs
    {
        /// <summary>
        /// Set to true to cancel the execution.  Default is False.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Maps each database to its connection info; kept as passed in, and only the constructor
        /// sets it.
        /// </summary>
        public IDictionary<MsSqlDatabaseInfo, ConnectionInfo> ConnectionInfoHash { get; private set; }

        public Dictionary<Guid, Container> ContainerKeyToContainerHash { get; private set; }

        /// <summary>
        /// Has a public setter, unlike the other two maps, so a handler can swap in a new database
        /// selection per container key.
        /// </summary>
        public Dictionary<Guid, List<MsSqlDatabaseInfo>> ContainerKeyToDatabasesHash { get; set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForDatabasesEventArgs" /> class. </summary>
        /// <param name="containerKeyToContainerHash"> The container key to container hash. </param>
        /// <param name="containerKeyToDatabasesHash"> The container key to databases hash. </param>
        /// <param name="connectionInfoHash"> The connection info hash. </param>
        public PromptForDatabasesEventArgs(Dictionary<Guid, Container> containerKeyToContainerHash, Dictionary<Guid, List<MsSqlDatabaseInfo>> containerKeyToDatabasesHash, IDictionary<MsSqlDatabaseInfo, ConnectionInfo> connectionInfoHash)
        {
            // All three maps are stored as passed in, so changes a handler makes to their contents
            // reach the caller.
            this.ConnectionInfoHash = connectionInfoHash;
            this.ContainerKeyToContainerHash = containerKeyToContainerHash;
            this.ContainerKeyToDatabasesHash = containerKeyToDatabasesHash;
        }
    }
}
