using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// A column that the rows do not hold: every row shows the same text, such as the server or
    /// database a result came from.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class FakeDataColumnEx : DataColumnEx
    {
        private string data = string.Empty;

        public FakeDataColumnEx()
        {
        }

        public FakeDataColumnEx(string name, int index, string data)
            : base(name, index, null == data ? -1 : data.Length, typeof(string))
        {
            this.data = data;
        }

        /// <summary>
        /// The text that every row shows in this column.
        /// </summary>
        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public override void InitializeFrom(DataColumnEx source)
        {
            base.InitializeFrom(source);

            FakeDataColumnEx fakeSource = source as FakeDataColumnEx;
            if (null != fakeSource)
            {
                this.Data = fakeSource.Data;
            }
        }

        public override void Reset()
        {
            base.Reset();
            this.ResetData();
        }

        public override bool ShouldSerialize()
        {
            return base.ShouldSerialize() || this.ShouldSerializeData();
        }

        public void ResetData()
        {
            this.Data = string.Empty;
        }

        public bool ShouldSerializeData()
        {
            return !string.IsNullOrEmpty(this.Data);
        }
    }
}
