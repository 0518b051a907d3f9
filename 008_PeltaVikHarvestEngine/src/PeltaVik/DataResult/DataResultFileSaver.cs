using System;
using PeltaVik.Data;
using PeltaVik.Packages;

namespace PeltaVik.DataResult
{
    /// <summary>
    /// Writes the data group to a file on the single worker thread of the base class.
    /// </summary>
    public class DataResultFileSaver : DataResultSaver
    {
        private String m_fileName;

        /// <summary> Initializes a new instance of the <see cref="DataResultFileSaver" /> class. </summary>
        /// <param name="fileName"> Name of the file. </param>
        /// <param name="dataGroup"> The data group. </param>
        /// <param name="package"> The package. </param>
        /// <param name="packageExecutionWasCancelled"> if set to <c>true</c> [package execution was cancelled]. </param>
        public DataResultFileSaver(String fileName, DataGroupEx dataGroup, Package package, Boolean packageExecutionWasCancelled)
            : base(dataGroup, package, packageExecutionWasCancelled)
        {
            // The name is stored as given; it is checked only when Save writes the file.
            this.m_fileName = fileName;
        }

        /// <summary> Saves this instance. </summary>
        protected override void Save() 
        {
            DataResultEx result = new DataResultEx();
            result.Item = DataGroup;
            // Any exception thrown here is caught in performSave and passed on through
            // AfterExecute.
            result.Save(this.m_fileName);
        }
    }
}
