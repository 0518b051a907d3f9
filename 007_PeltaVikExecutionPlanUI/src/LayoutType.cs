namespace PeltaVik.ExecutionPlan.UI
{
    /// <summary>
    /// How a group lays out its children: stacked over one another (Fill), side by side
    /// (Horizontal) or one above another (Vertical).
    /// </summary>
    internal enum LayoutType
    {
        Fill,
        Horizontal,
        Vertical
    }
}
