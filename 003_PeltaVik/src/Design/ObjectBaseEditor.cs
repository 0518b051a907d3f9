using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace PeltaVik.Design
{
	/// <summary>
	/// Edits a property whose value is an ObjectBase: the "..." button raises the static
	/// ObjectBase.ModifyObjectBase event with the instance and the property, so that the program
	/// shows its own dialog and sets the property.
	/// </summary>
	public class ObjectBaseEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (null == context || null == context.Instance || null == context.PropertyDescriptor)
			{
				return value;
			}

			PropertyDescriptor property = context.PropertyDescriptor;
			ObjectBase.OnModifyObjectBase(new ModifyObjectBaseEventArgs(context.Instance, property.Name, property.DisplayName));

			// The handler sets the property itself, so the value it holds now is the result.
			return property.GetValue(context.Instance);
		}
	}
}
