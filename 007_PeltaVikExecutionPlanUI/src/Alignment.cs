namespace PeltaVik.ExecutionPlan.UI
{
    /// <summary>
    /// Where a shape sits in a larger display area: at its start, centred, or at its end.
    /// </summary>
    internal enum Alignment
    {
        Near,
        Center,
        Far
    }
}
