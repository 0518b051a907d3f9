/*
 * Contract for a component that raises ModifyComponent events and exposes OnModifyComponent to
 * raise them.
 */
using System;
using PeltaVik.Collections.Generic;

namespace PeltaVik.ComponentModel {
	public interface IModifyComponent {
		event EventHandler<ModifyComponentEventArgs> ModifyComponent;

		void OnModifyComponent( ModifyComponentEventArgs e );
	} // interface
} // namespace
