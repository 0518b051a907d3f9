/*
 * Three prompt choices, each with a spaced Description label, converted through EnumConverterEx;
 * AlwaysPrompt is first, so it is the zero default.
 */
using System.ComponentModel;
using PeltaVik.ComponentModel;

namespace PeltaVik.Harvest.Engine
{
    [TypeConverter(typeof(EnumConverterEx))]
    public enum EnvironmentVariablePromptType
    {
        [Description("Always Prompt")]
        AlwaysPrompt,
        [Description("Prompt On Error")]
        PromptOnError,
        [Description("Cancel On Error")]
        CancelOnError
    }

}
