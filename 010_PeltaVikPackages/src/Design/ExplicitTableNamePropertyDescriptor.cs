/*
 * Exposes one ExplicitTableName as an editable string property of an ExplicitTableNameCollection.
 * The row label is the table's ID and the description is its own text. Reads, writes, reset and
 * serialization all go to the wrapped table name and ignore the component argument.
 */
using log4net;

using System;
using System.ComponentModel;

namespace PeltaVik.Packages.Design
{
	public class ExplicitTableNamePropertyDescriptor : PropertyDescriptor
	{
		private readonly ExplicitTableName tableName;

		public override AttributeCollection Attributes
		{
			get { return new AttributeCollection(null); }
		}

		public override Type ComponentType
		{
			get { return typeof(ExplicitTableNameCollection); }
		}

		public override string Description
		{
			get
			{
				return (((null != this.tableName) && (null != this.tableName.Description)) ? this.tableName.Description : "(Not Defined)");
			}
		}

		public override string DisplayName
		{
			get { return this.Name; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override string Name
		{
			get
			{
				string name = string.Empty;
				if (null != this.tableName)
				{
					name = this.tableName.ID.ToString();
				}

				// An ID whose string form is empty is shown as (Unknown).
				return ((0 != name.Length) ? name : "(Unknown)");
			}
		}

		public override Type PropertyType
		{
			get { return typeof(string); }
		}

		/// <summary>
		/// The base name is fixed because Name is overridden to read the ID. The null check lets
		/// GetValue, SetValue and the other members use tableName directly.
		/// </summary>
		public ExplicitTableNamePropertyDescriptor(ExplicitTableName tableName)
			: base("place_holder", null)
		{
			if (null == tableName)
				throw new ArgumentNullException("tableName");

			this.tableName = tableName;
		}

		/// <summary>
		/// CanResetValue reports false, yet ResetValue still forwards to ResetName if it is called.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return (false);
		}

		public override Object GetValue(Object component)
		{
			return (this.tableName.Name);
		}

		public override void ResetValue(Object component)
		{
			this.tableName.ResetName();
		}

		public override void SetValue(Object component, Object value)
		{
			// A null value is stored as an empty string, so clearing the value sets Name to "".
			this.tableName.Name = ((null != value) ? value.ToString() : null) ?? string.Empty;
		}

		public override bool ShouldSerializeValue(Object component)
		{
			return (this.tableName.ShouldSerializeName());
		}
	}
}
