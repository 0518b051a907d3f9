namespace PeltaVik.Packages.UI
{
    /// <summary>
    /// Represents the method that will handle an ImportFile event.
    /// </summary>
    public delegate void ImportFileEventHandler(object sender, ImportFileEventArgs e);
}
