namespace PeltaVik.ExecutionPlan.UI
{
    /// <summary>
    /// How an appearance group paints: not at all, in one colour, as a linear gradient between its
    /// two colours, or hatched. The zero value is None, so a group that is never set paints nothing.
    /// </summary>
    internal enum FillStyle
    {
        None,
        Solid,
        LinearGradient,
        Hatch
    }
}
