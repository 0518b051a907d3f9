/*
 * Names three kinds; Script comes first, so it is the zero default.
 */
namespace PeltaVik.Harvest.Engine
{
    public enum ExecutionType 
    {
        Script,
        Folder,
        Package
    }
}
