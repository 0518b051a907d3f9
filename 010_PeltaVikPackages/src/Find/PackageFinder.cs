/*
 * Searches the text of the SQL scripts in a package by walking its folders depth-first and loading
 * each script. It runs the inherited text search on each one and sums the counts into a single
 * FindResults. Matches are reported as progress after each script. Completion is signalled with
 * IsStopping cleared, even after an exception. A stop request is checked between items and marks
 * the results as stopped.
 */
using log4net;

using System;
using System.Collections.Generic;

using PeltaVik.Text.Find;

namespace PeltaVik.Packages.Find
{
	public class PackageFinder : FinderBase
	{
		public Package Package { get; private set; }

		public PackageFinder(Package package)
		{
			if (null == package)
				throw new ArgumentNullException("package");

			this.Package = package;
		}

		/// <summary>
		/// Matches from ObjectBase items carry the item's Path. Anything else gets the base find
		/// item.
		/// </summary>
		protected override FindItemBase CreateFindItem(object item, int line, int character, string text)
		{
			ObjectBase packable = item as ObjectBase;
			if (null != packable)
			{
				PackageFindItem packageItem = new PackageFindItem(
					packable.Path, line, character, text);
				return (packageItem);
			}

			return (base.CreateFindItem(item, line, character, text));
		}

		protected override void PerformFind(object state)
		{
			FindResults results = new FindResults();
			try
			{
				this.Find(results, (PackableFolder)this.Package);
			}
			finally
			{
				this.IsStopping = false;
				OnFindCompleted(results);
			}
		}

		protected void Find(FindResults results, PackableFolder folder)
		{
			if (null == folder)
				return;
			// Items that are neither folders nor scripts are skipped.
			foreach (ObjectBase item in folder.Items)
			{
				if (this.IsStopping)
				{
					results.Stopped = true;
					break;
				}

				PackableFolder subFolder = item as PackableFolder;
				if (null != subFolder)
				{
					Find(results, subFolder);
					continue;
				}

				PackableSqlScript script = item as PackableSqlScript;
				if (null != script)
				{
					Find(results, script);
					continue;
				}
			}
		}

		protected void Find(FindResults results, PackableSqlScript script)
		{
			if (this.IsStopping)
			{
				results.Stopped = true;
				return;
			}

			script.Load();
			try
			{
				FindResults scriptResults = this.Find(script, script.Text);
				if (null != scriptResults)
				{
					results.MatchedFileCount += scriptResults.MatchedFileCount;
					results.MatchedLineCount += scriptResults.MatchedLineCount;
					results.TotalFileCount += scriptResults.TotalFileCount;
					results.TotalLineCount += scriptResults.TotalLineCount;
					if (scriptResults.Items.Count > 0)
					{
						results.Items.AddRange(scriptResults.Items);
						OnFindProgress(scriptResults.Items);
					}
				}

				if (this.IsStopping)
				{
					results.Stopped = true;
				}
			}
			finally
			{
				// The text is cleared after each search, even on failure, so script text doesn't
				// stay loaded.
				script.Text = string.Empty;
			}
		}
	}
}
