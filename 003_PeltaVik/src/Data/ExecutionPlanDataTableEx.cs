using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// The execution plan tables of a data set, shown together as one execution plan.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class ExecutionPlanDataTableEx : AggregatedDataTableEx
    {
        [XmlIgnore]
        public override bool IsExecutionPlan
        {
            get { return true; }
        }
    }
}
