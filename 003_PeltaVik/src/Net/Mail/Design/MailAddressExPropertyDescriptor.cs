/*
 * Presents one entry of a MailAddressExCollection as a string property in a property grid, so each
 * stored address becomes an editable row labelled by its 1-based position. The descriptor holds
 * only the collection and a position. Every member looks the entry up again through GetItem, so it
 * reads and writes whatever entry currently sits at that position. Edits are trimmed, blank ones
 * are dropped, and an address that another entry already holds is rejected.
 */
using System;
using System.ComponentModel;

namespace PeltaVik.Net.Mail.Design
{
	#region MailAddressExPropertyDescriptor Class

	public class MailAddressExPropertyDescriptor : PropertyDescriptor
	{
		readonly int index = -1;
		readonly MailAddressExCollection mailAddresses;

		/// <summary>
		/// The name passed to the base is never shown, because Name and DisplayName are overridden
		/// to return the position instead.
		/// </summary>
		public MailAddressExPropertyDescriptor(MailAddressExCollection mailAddresses, int index)
			: base("place_holder", null)
		{
			if (mailAddresses == null)
				throw new ArgumentNullException("mailAddresses");

			this.mailAddresses = mailAddresses;
			this.index = index;
		}

		#region PropertyDescriptor Members

		public override AttributeCollection Attributes
		{
			// Asking the grid to refresh all properties after an edit makes it redraw every row,
			// not just the edited one.
			get { return new AttributeCollection(new Attribute[] { new RefreshPropertiesAttribute(RefreshProperties.All) }); }
		}
		public override bool CanResetValue(object component) { return false; }
		public override Type ComponentType { get { return typeof(MailAddressExCollection); } }
		public override string Description
		{
			get
			{
				MailAddressEx address = null;

				if (this.mailAddresses != null)
					address = this.mailAddresses.GetItem(this.index);

				// The address appears as the row's help text; an entry with no address, or no
				// entry at that position, reads "(Not Defined)".
				return (address != null && address.Address != null) ? address.Address : "(Not Defined)";
			}
		}
		public override string DisplayName { get { return this.Name; } }
		public override object GetValue(object component)
		{
			MailAddressEx address = null;

			if (this.mailAddresses != null)
				address = this.mailAddresses.GetItem(this.index);

			return (address != null) ? address.Address : string.Empty;
		}
		public override bool IsReadOnly { get { return false; } }
		/// <summary>
		/// Position 0 is shown as "1", position 4 as "5".
		/// </summary>
		public override string Name { get { return (this.index + 1).ToString(); } }
		public override Type PropertyType { get { return typeof(String); } }
		public override void ResetValue(object component)
		{
			MailAddressEx address = null;

			if (this.mailAddresses != null)
				address = this.mailAddresses.GetItem(this.index);

			if (address != null)
				address.ResetAddress();
		}
		public override void SetValue(object component, object value)
		{
			MailAddressEx address = null;

			if (this.mailAddresses != null)
				address = this.mailAddresses.GetItem(this.index);

			if (address != null)
			{
				string val = string.Empty;

				if (value != null)
					val = value.ToString().Trim();

				// Blank or whitespace-only input leaves the address unchanged, so a row cannot be
				// emptied by typing; ResetValue handles that instead.
				if (val.Length == 0)
					return;

				MailAddressEx address2 = this.mailAddresses.GetItem(val);

				// Re-entering an entry's own address finds that same object and is allowed; only a
				// match on a different entry is refused.
				if (address2 != null && !object.ReferenceEquals(address, address2))
					throw new ArgumentException("An entry with that address already exists, please enter a unique address");

				address.Address = val;
			}
		}
		public override bool ShouldSerializeValue(object component)
		{
			MailAddressEx address = null;

			if (this.mailAddresses != null)
				address = this.mailAddresses.GetItem(this.index);

			// No entry at the position means nothing is written for this row.
			return (address != null ? address.ShouldSerializeAddress() : false);
		}

		#endregion
	}

	#endregion
}
