using System;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for ShapeAddedEventArgs.  
	/// </summary>
	internal class ShapeAddedEventArgs : EventArgs {
		/// <summary>
		/// The shape that was added to the group.
		/// </summary>
		internal Shape Shape {
			get;
		}

		internal ShapeAddedEventArgs(Shape shape) {
			this.Shape		= shape;
		}
	}
}
