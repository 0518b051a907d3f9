using System;
using PeltaVik.Data;
using PeltaVik.Packages;
using PeltaVik.Packages.Repository;

namespace PeltaVik.DataResult
{
    /// <summary>
    /// Saves the data group to the repository instead of a file.
    /// </summary>
    public class DataResultRepositorySaver : DataResultSaver
    {
        /// <summary> Initializes a new instance of the <see cref="DataResultRepositorySaver" /> class. </summary>
        /// <param name="dataGroup"> The data group. </param>
        /// <param name="package"> The package. </param>
        /// <param name="packageExecutionWasCancelled"> if set to <c>true</c> [package execution was cancelled]. </param>
        public DataResultRepositorySaver(DataGroupEx dataGroup, Package package, Boolean packageExecutionWasCancelled)
            : base(dataGroup, package, packageExecutionWasCancelled)
        {
        }

        /// <summary> Saves this instance. </summary>
        protected override void Save() 
        {
            // Reads the compression setting each time Save runs, so a change after construction
            // still takes effect.
            RepositoryManager.SavePhaseEnd(DataGroup, PackageSettings.Instance.RepositoryCompressData);
        }
    }
}
