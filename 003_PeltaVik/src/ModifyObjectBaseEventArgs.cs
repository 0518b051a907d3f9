using System;

namespace PeltaVik
{
    /// <summary>
    /// EventArgs class for the ModifyObjectBase event.
    /// </summary>
    public class ModifyObjectBaseEventArgs : EventArgs
    {
        /// <summary>
        /// The instance of the object containing the property to be modified.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// The name of the property to be modified.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// The display name of the property to be modified.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Instantiates a new instance of ModifyObjectBaseEventArgs with the specified instance, property name and display name.
        /// </summary>
        /// <param name="instance">The instance of the object containing the property to be modified.</param>
        /// <param name="propertyName">The name of the property to be modified.</param>
        /// <param name="displayName">The display name of the property to be modified.</param>
        public ModifyObjectBaseEventArgs(object instance, string propertyName, string displayName)
        {
            // All three values are fixed at construction. Handlers read them to find the property
            // to change, through PropertyName, and the label to show, through DisplayName.
            Instance = instance;
            PropertyName = propertyName;
            DisplayName = displayName;
        }
    }
}
