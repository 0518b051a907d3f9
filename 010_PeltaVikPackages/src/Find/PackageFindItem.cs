/*
 * A find match that also records the full path of the package item it came from. ToString puts
 * "Package:" and that path before the base text.
 */
using log4net;

using System;

using PeltaVik.Text.Find;

namespace PeltaVik.Packages.Find
{
	public class PackageFindItem : FindItemBase
	{
		public string FullPath { get; protected set; }

		public PackageFindItem(string fullPath, int line, int character, string text)
			: base(line, character, text)
		{
			if (null == fullPath)
				throw new ArgumentNullException("fullPath");
			this.FullPath = fullPath;
		}

		public override string ToString()
		{
			return "Package:" + this.FullPath + base.ToString();
		}
	}
}
