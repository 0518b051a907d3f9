using System.Collections.Generic;
using PeltaVik.Data;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Ties one script to its data group and to the executioners whose result sets get merged into
    /// that group.
    /// </summary>
    public class ScriptListItem
    {
        private readonly IList<DatabaseExecutioner> mDbExecutioners;

        /// <summary> Gets the script. </summary>
        /// <value> The script. </value>
        public PackableSqlScript Script { get; private set; }

        /// <summary> Gets the script data group. </summary>
        /// <value> The script data group. </value>
        public ScriptDataGroupEx ScriptDataGroup { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="ScriptListItem" /> class. </summary>
        /// <param name="dataGroup"> The data group. </param>
        /// <param name="script"> The script. </param>
        public ScriptListItem(ScriptDataGroupEx dataGroup, PackableSqlScript script)
        {
            this.ScriptDataGroup = dataGroup;
            // Starts empty; AddDatabase fills it, and Aggregate reads it.
            this.mDbExecutioners = new List<DatabaseExecutioner>();
            this.Script = script;
        }

        /// <summary> Adds the database. </summary>
        /// <param name="dbExecutioner"> The database executioner. </param>
        public void AddDatabase(DatabaseExecutioner dbExecutioner)
        {
            this.mDbExecutioners.Add(dbExecutioner);
        }

        /// <summary> Aggregates this instance. </summary>
        public void Aggregate()
        {
            // Adds the sets in the order the databases were added.
            foreach (DatabaseExecutioner dbExecutioner in this.mDbExecutioners)
            {
                // Executioners that are canceling or have no DataSet add nothing, so a cancelled
                // database adds no partial result.
                if (!dbExecutioner.Canceling && dbExecutioner.DataSet != null)
                {
                    ScriptDataGroup.Sets.Add(dbExecutioner.DataSet);
                }
            }
            // Runs even when no set was added, so the group is aggregated from whatever sets it
            // holds.
            ScriptDataGroup.Aggregate();
        }
    }
}
