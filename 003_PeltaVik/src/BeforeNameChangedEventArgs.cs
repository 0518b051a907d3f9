using System;

namespace PeltaVik
{
    /// <summary>
    /// A class represents the EventArgs for BeforeNameChanged event.
    /// </summary>
    public class BeforeNameChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the existing name of the repository object to be renamed.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Gets or sets the new name of the repository object to be renamed.
        /// The new name will appear in the rename dialog box when it is opened so that its suitability can be confirmed.
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the rename operation should go ahead. If cancel is set to true
        /// the rename operation is aborted. Otherwise, it continues as normal.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the result of validation for the new name. Use this to perform checks before renaming. It will be a member of the PeltaVik.ValidateResult enum.
        /// </summary>
        public ValidateResult ValidateResult { get; private set; }

        /// <summary>
        /// Initialise instance of BeforeNameChangedEventArgs.
        /// </summary>
        /// <param name="name">The existing name of the repository object.</param>
        /// <param name="newName">The new name of the repository object as suggested by the underlying system - this will appear in the rename dialog box.</param>
        /// <param name="validateResult">The result of validation for the new name.</param>
        public BeforeNameChangedEventArgs(string name, string newName, ValidateResult validateResult)
        {
            // Name keeps the existing name, while NewName starts as the suggestion passed in.
            // Handlers may overwrite NewName but cannot change Name or ValidateResult.
            Name = name;
            NewName = newName;
            // ValidateResult is fixed at construction. It describes the suggested name, so a
            // handler that replaces NewName gets no fresh validation from this object.
            ValidateResult = validateResult;
        }
    }
}
