using System;

namespace PeltaVik.UI.FormExs
{
    /// <summary>
    /// Implemented by forms and controls that keep more than their bounds in a <see cref="FormState"/>
    /// (splitter positions, column widths, ...). FormState.SaveState and RestoreState call these
    /// after the form's own location, size and window state.
    /// </summary>
    public interface IPersistFormState
    {
        void RestoreFormState(FormState state);

        void SaveFormState(FormState state);
    }
}
