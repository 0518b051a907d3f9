/*
 * Names three choices; UseSettings comes first, so it is the zero default.
 */
namespace PeltaVik.Harvest.Engine
{
    public enum PackageTestConnectivityType
    {
        UseSettings,

        ForceTest,

        SuppressTest
    }
}
