/*
 * Presents one EnvironmentVariable as a string property through System.ComponentModel, so a
 * property grid or similar consumer can show, edit, reset and serialize it as if it were a
 * property of an EnvironmentVariableCollection. Every read and write goes straight to the wrapped
 * variable, and the component argument that callers pass in is ignored.
 */
using System;
using System.ComponentModel;

namespace PeltaVik.Containers.Design {

	public class EnvironmentVariablePropertyDescriptor : PropertyDescriptor {

		readonly EnvironmentVariable variable;

		public override AttributeCollection Attributes { get { return new AttributeCollection(null); } }
		public override Type ComponentType { get { return typeof(EnvironmentVariableCollection); } }
		public override string Description { get { return variable?.Description ?? string.Empty; } }
		public override string DisplayName { get { return Name; } }
		public override bool IsReadOnly { get { return false; } }
		/// <summary>
		/// Returns "(Unknown)" when the variable's name is null or empty, so DisplayName is never
		/// blank.
		/// </summary>
		public override string Name {
			get {
				string name = string.Empty;
				if (variable != null) {
					name =  variable.Name; }
				if (string.IsNullOrEmpty(name)) {
					return "(Unknown)"; }
				return name;
			}
		}
		public override Type PropertyType {
			get { return typeof(string); }
		}

		/// <summary>
		/// The name passed to the base constructor is not what consumers see, because Name is
		/// overridden above.
		/// </summary>
		public EnvironmentVariablePropertyDescriptor(EnvironmentVariable variable) : base("place_holder", null) {
			this.variable = variable ?? throw new ArgumentNullException(nameof(variable));
		}
		public override bool CanResetValue(object component) { return true; }
		public override object GetValue(object component) { return variable.Value; }
		public override void ResetValue(object component) { variable.ResetValue(); }
		/// <summary>
		/// A null value is stored as an empty string. Any other object is stored as its ToString()
		/// result.
		/// </summary>
		public override void SetValue(object component, object value) { variable.Value = value?.ToString() ?? string.Empty; }
		public override bool ShouldSerializeValue(object component) { return variable.ShouldSerializeValue(); }
	} //EnvironmentVariablePropertyDescriptor : PropertyDescriptor
} //PeltaVik.Containers.Design
