/*
 * Names three choices; Prompt comes first, so it is the zero default.
 */
namespace PeltaVik.Harvest.Engine
{
    public enum BadScriptRecoveryType
    {
        Prompt,
        Cancel,
        Ignore
    }
}
