/*
 * Declares one PropertyChanging event typed by the PropertyChangingEventHandler delegate.
 */
namespace PeltaVik.ComponentModel {
	public interface INotifyPropertyChanging {
		event PropertyChangingEventHandler PropertyChanging;
	}
}
