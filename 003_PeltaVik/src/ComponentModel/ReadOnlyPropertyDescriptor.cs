using System;
using System.ComponentModel;

namespace PeltaVik.ComponentModel
{
	/// <summary>
	/// Wraps a property descriptor and shows the property read-only where asked to; reading and
	/// everything else go to the wrapped descriptor.
	/// </summary>
	public class ReadOnlyPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyDescriptor propertyDescriptor;

		private readonly bool readOnly;

		/// <summary>
		/// The base copies the wrapped descriptor's name and attributes.
		/// </summary>
		public ReadOnlyPropertyDescriptor(PropertyDescriptor propertyDescriptor, bool readOnly)
			: base(propertyDescriptor)
		{
			this.propertyDescriptor = propertyDescriptor;
			this.readOnly = readOnly;
		}

		public override Type ComponentType
		{
			get { return propertyDescriptor.ComponentType; }
		}

		public override bool IsReadOnly
		{
			// Or-ed, so a false flag never makes a read-only property writable.
			get { return readOnly || propertyDescriptor.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return propertyDescriptor.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			// A read-only view offers no reset, even if the wrapped descriptor could.
			return !IsReadOnly && propertyDescriptor.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			return propertyDescriptor.GetValue(component);
		}

		public override void ResetValue(object component)
		{
			// Only the flag is checked here. A property read-only in itself is left to the wrapped
			// descriptor.
			if (readOnly)
			{
				throw new NotSupportedException(string.Format("The property '{0}' is read-only.", Name));
			}
			propertyDescriptor.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			if (readOnly)
			{
				throw new NotSupportedException(string.Format("The property '{0}' is read-only.", Name));
			}
			propertyDescriptor.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Serialization is decided by the wrapped descriptor even when shown read-only.
			return propertyDescriptor.ShouldSerializeValue(component);
		}
	}
}
