/*
 * Names two kinds, Engine and Server; Engine is the zero default.
 */
namespace PeltaVik.Harvest.Engine
{
    public enum ProgressMessageType
    {
        Engine,
        Server
    }
}
