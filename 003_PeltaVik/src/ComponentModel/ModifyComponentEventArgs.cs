using System;

namespace PeltaVik.ComponentModel
{
    /// <summary>
    /// Provides data for the change and validate events.
    /// </summary>
    public class ModifyComponentEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the component that changed.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Gets the value of the component that changed.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyComponentEventArgs"/> class.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="value">The value.</param>
        public ModifyComponentEventArgs(object instance, object value)
        {
            // Both values are fixed at construction and cannot be changed by handlers.
            Instance = instance;
            Value = value;
        }
    }
}
