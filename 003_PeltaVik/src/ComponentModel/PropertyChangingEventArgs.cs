using System.ComponentModel;

namespace PeltaVik.ComponentModel
{
    /// <summary>
    /// Adds a Cancel flag so handlers can veto a property change before it happens.
    /// </summary>
    public class PropertyChangingEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PeltaVik.ComponentModel.PropertyChangingEventArgs"/> should cancel the change.
        /// </summary>
        public bool Cancel { get; set; }

        public PropertyChangingEventArgs(string propertyName)
            : base(propertyName)
        {
        }

    }
}
