namespace PeltaVik.Combine
{
	/// <summary>
	/// Provides access to report title info for controls that want to display this info.
	/// </summary>
	public interface IReportTitleInfo
	{
		/// <summary>
		/// Two title lines for controls that display report headers.
		/// </summary>
		string ReportTitleLine1 { get; }
		string ReportTitleLine2 { get; }
	}
}
