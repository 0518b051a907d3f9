namespace PeltaVik.Properties
{
	/// <summary>
	/// Summary description for GlobalAssemblyInfo.
	/// </summary>
	public static class GlobalAssemblyInfo
	{
		#region Client Constants
		public const string AssemblyCompany = "TorvoLio Inc.";
		public const string AssemblyProduct = "TorvoLio Combine";
		public const string AssemblyCopyright = "Copyright © 2001-2019 TorvoLio Inc. All rights reserved.";
		public const string InfoEmail = "info@vendor.example";
		public const string SupportEmail = "support@vendor.example";
		public const string Phone = "+1-555-0100";
		public const string Fax = "+1-555-0199";
		public const string Url = "http://www.vendor.example";
		public const string AssemblyVersion = "6.4.6";
		public const string AssemblyFileVersion = "6.4.6";
		#endregion
	} // class
} // namespace
