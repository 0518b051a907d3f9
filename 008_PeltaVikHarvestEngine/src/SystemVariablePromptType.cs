using System.ComponentModel;
using PeltaVik.ComponentModel;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Three prompt choices with spaced Description labels, converted through EnumConverterEx;
    /// PromptOnError is first, so it is the zero default.
    /// </summary>
    [TypeConverter(typeof(EnumConverterEx))]
    public enum SystemVariablePromptType
    {
        [Description("Prompt On Error")]
        PromptOnError,
        [Description("Cancel On Error")]
        CancelOnError,
        [Description("Continue on Error")]
        ContinueOnError
    }
}
