using System;

namespace PeltaVik
{
    /// <summary>
    /// Generic class that allows any type to be passed in as single arugment within EventArgs.
    /// </summary>
    public class SingleEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The value passed in as an event argument.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Instantiates a new instance with the speicifed value.
        /// </summary>
        /// <param name="value">The value.</param>
        public SingleEventArgs(T value)
        {
            // Value has a private setter, so it is fixed at construction.
            Value = value;
        }
    }
}
