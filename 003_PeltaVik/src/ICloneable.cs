/*
 * Adds a typed Clone that hides the untyped ICloneable.Clone it extends.
 */
using System;
namespace PeltaVik {
	public interface ICloneable<out TCloneable>:ICloneable where TCloneable:ICloneable {
		new TCloneable Clone();
	}
}
