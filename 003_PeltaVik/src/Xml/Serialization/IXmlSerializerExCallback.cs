namespace PeltaVik.Xml.Serialization
{
	/// <summary>
	/// Specifies methods that pertain to XML serialization callbacks.
	/// </summary>
	public interface IXmlSerializerExCallback
	{
		/// <summary>
		/// Method called before XML serialization begins.
		/// </summary>
		void OnBeforeXmlSerialization(object sender);

		/// <summary>
		/// Method called after XML serialization ends.
		/// </summary>
		void OnAfterXmlSerialization(object sender);
		
		/// <summary>
		/// Method called after XML deserialization has finished.
		/// </summary>
		void OnAfterXmlDeserialization(object sender);
	}
}
