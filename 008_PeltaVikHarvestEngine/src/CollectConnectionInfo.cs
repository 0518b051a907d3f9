/*
 * Names three choices; Always comes first, so it is the zero default.
 */
namespace PeltaVik.Harvest.Engine
{
    public enum CollectConnectionInfo
    {
        Always,
        Never,
        IfMissing
    }
}
