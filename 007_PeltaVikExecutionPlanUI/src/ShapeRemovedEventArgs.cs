using System;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for ShapeRemovedEventArgs.  
	/// </summary>
	internal class ShapeRemovedEventArgs : EventArgs {
		/// <summary>
		/// The shape that was removed from the group.
		/// </summary>
		public Shape Shape {
			get;
		}

		public ShapeRemovedEventArgs(Shape shape) {
			this.Shape		= shape;
		}
	}
}
