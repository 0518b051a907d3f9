using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace PeltaVik.ComponentModel
{
	/// <summary>
	/// Edits a value that implements IModifyComponent: the "..." button asks the value to raise
	/// its ModifyComponent events, whose handlers show the dialog and change the value.
	/// </summary>
	public class ModifyComponentEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IModifyComponent modifyComponent = value as IModifyComponent;
			if (null != modifyComponent)
			{
				modifyComponent.OnModifyComponent(new ModifyComponentEventArgs(null == context ? null : context.Instance, value));
			}
			return value;
		}
	}
}
