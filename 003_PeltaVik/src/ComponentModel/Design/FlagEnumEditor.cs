/*
 * Edits a flags enum property as a drop-down checked list. Each enum name becomes an item, checked
 * when its value shares any bit with the current value. When the drop-down closes, the checked
 * items are ORed back into a new enum value.
 */
using System;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace PeltaVik.ComponentModel.Design
{
    public class FlagEnumEditor : UITypeEditor
    {

        #region UITypeEditor Members

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, an instance or a provider, the value comes back unchanged.
            if (context == null || context.Instance == null || provider == null)
            {
                return value;
            }

            var svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (svc == null)
            {
                return value;
            }

            var lb = new CheckedListBox { BorderStyle = BorderStyle.None, CheckOnClick = true };
            var intValue = (int)Convert.ChangeType(value, typeof(int));
            foreach (var name in Enum.GetNames(context.PropertyDescriptor.PropertyType))
            {
                var enumValue = Enum.Parse(context.PropertyDescriptor.PropertyType, name);
                var enumIntValue = (int)Convert.ChangeType(enumValue, typeof(int));
                // A name whose value is 0 is never checked. A combined name such as 3 is checked
                // when either of its bits is set.
                bool c = (intValue & enumIntValue) != 0;
                lb.Items.Add(enumValue, c);
            }

            // Blocks until the user closes the drop-down.
            svc.DropDownControl(lb);

            // Example: with items 1, 2 and 4, checking 1 and 4 gives 0 | 1 | 4 = 5; checking
            // nothing gives 0.
            var result = (from object obj in lb.CheckedItems select obj).Aggregate(0, (current, obj) => current | ((int)Convert.ChangeType(obj, typeof(int))));
            return Enum.ToObject(context.PropertyDescriptor.PropertyType, result);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                while (context.Instance != null)
                {
                    return UITypeEditorEditStyle.DropDown;
                }
            }
            return base.GetEditStyle(context);
        }

        #endregion
        
    }
}
