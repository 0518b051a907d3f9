/*
 * Represents a variable name that was not found, holding every location where it appears, with the
 * name kept normalized.
 */
using System;
using System.Collections.Generic;

namespace PeltaVik.Containers.Variables {

	public class MissingVariable {

		public string Name {
			get { return name; }
			set { name = CombineVariable.PrepareName(value); }
		}
		public List<MissingVariableLocation> Locations { get; } = new List<MissingVariableLocation>();

		public MissingVariable() : this(string.Empty) { }

		string name = string.Empty;

		public MissingVariable(string name) {
			// The setter stores the name through CombineVariable.PrepareName.
			Name = name ?? throw new ArgumentNullException(nameof(name));
		}
	}
} //PeltaVik.Containers.Variables
