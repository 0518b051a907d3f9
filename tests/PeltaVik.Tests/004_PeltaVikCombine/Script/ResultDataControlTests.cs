using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using PeltaVik.Combine;
using Xunit;

namespace PeltaVik.Tests.CombineScript
{
	/// <summary>
	/// A result grid exported to a file, as its export tools do after the file dialog: the export runs with the
	/// progress dialog up, and ends it whatever happens.
	/// </summary>
	[Collection("Windows Forms")]
	public class ResultDataControlTests : IDisposable
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
		private readonly string dir = Path.Combine(Path.GetTempPath(), "pv004r-" + Guid.NewGuid().ToString("N"));

		public ResultDataControlTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		private static void Export(string how, string fileName, Action<ExportProgressDialog> check)
		{
			bool reported = false;
			MainWindowHost.Run(form =>
			{
				var table = new DataTable();
				table.Columns.Add("Unit Price", typeof(decimal));
				table.Columns.Add("1st", typeof(string));
				table.Rows.Add(1.25m, "bolt");
				using (var host = new Form())
				{
					var results = new ResultDataControl { Dock = DockStyle.Fill };
					host.Controls.Add(results);
					host.Show();
					((UltraGrid)typeof(ResultDataControl).GetField("grid", NonPublic).GetValue(results)).DataSource = table;
					typeof(ResultDataControl).GetField("exportRowCount", NonPublic).SetValue(results, 1);
					var progress = new ExportProgressDialog();
					typeof(ResultDataControl).GetField("progressDialog", NonPublic).SetValue(results, progress);
					typeof(ResultDataControl).GetMethod(how, NonPublic).Invoke(results, new object[] { fileName });
					check(progress);
					progress.Dispose();
				}
			}, open =>
			{
				if (open.GetType().Name == "MessageBoxForm" && open.Visible)
				{
					reported = true;
					open.BeginInvoke(new MethodInvoker(open.Close));
				}
				return false;
			});
			Assert.Equal(how == "ExportToXLS", reported);
		}

		[Fact]
		public void ExcelExportIntoAMissingFolderReportsTheErrorAndEndsTheProgress()
		{
			Export("ExportToXLS", Path.Combine(dir, "missing", "result.xls"), progress =>
				Assert.True((bool)typeof(ExportProgressDialog).GetField("done", NonPublic).GetValue(progress)));
		}

		/// <summary>A row whose value notes whether a thread other than the windows' read it.</summary>
		public class Part
		{
			public static int WindowsThread;
			public static bool ReadElsewhere;
			public string Name { get { ReadElsewhere |= Thread.CurrentThread.ManagedThreadId != WindowsThread; return "bolt"; } }
		}

		[Fact]
		public void TheCsvExportToolReadsTheGridOnTheWindowsThread()
		{
			string fileName = Path.Combine(dir, "result.csv");
			MainWindowHost.Run(form =>
			{
				using (var host = new Form())
				{
					var results = new ResultDataControl { Dock = DockStyle.Fill };
					host.Controls.Add(results);
					host.Show();
					Part.WindowsThread = Thread.CurrentThread.ManagedThreadId;
					Part.ReadElsewhere = false;
					((UltraGrid)typeof(ResultDataControl).GetField("grid", NonPublic).GetValue(results)).DataSource = new BindingList<Part> { new Part() };
					results.OnFileExportToCSV(null);
				}
			}, MainWindowHost.SaveAs(fileName));
			Assert.Equal(new[] { "Name", "bolt" }, File.ReadAllLines(fileName));
			Assert.False(Part.ReadElsewhere);
		}

		[Fact]
		public void XmlExportOfColumnsNamedWithASpaceOrADigitReadsBack()
		{
			string fileName = Path.Combine(dir, "result.xml");
			Export("ExportToXML", fileName, progress => { });
			var xml = new XmlDocument();
			xml.Load(fileName);
			XmlNode row = xml.SelectSingleNode("/ResultSet/Rows/Row");
			Assert.Equal("1.25", row.ChildNodes[0].InnerText);
			Assert.Equal("Unit Price", XmlConvert.DecodeName(row.ChildNodes[0].LocalName));
			Assert.Equal("bolt", row.ChildNodes[1].InnerText);
			Assert.Equal("1st", XmlConvert.DecodeName(row.ChildNodes[1].LocalName));
		}
	}
}
