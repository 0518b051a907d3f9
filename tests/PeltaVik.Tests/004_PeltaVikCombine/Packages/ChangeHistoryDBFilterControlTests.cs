using System;
using System.Data.SqlTypes;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using PeltaVik.Combine;
using PeltaVik.Packages.Repository;
using PeltaVik.UI.FormExs;
using Xunit;

namespace PeltaVik.Tests.CombinePackages
{
	/// <summary>
	/// The change-history window's filter: what the user picks becomes the parameters of the
	/// repository's uspGetPackageDeployments query (ChangeHistoryChildForm runs it).
	/// </summary>
	[Collection("Windows Forms")]
	public class ChangeHistoryDBFilterControlTests : IDisposable
	{
		private readonly ChangeHistoryDBFilterControl filter = new ChangeHistoryDBFilterControl();

		public void Dispose()
		{
			filter.Dispose();
		}

		/// <summary>
		/// Searches nested controls too. It throws IndexOutOfRangeException when no control has the
		/// name.
		/// </summary>
		private static T Find<T>(ChangeHistoryDBFilterControl control, string name) where T : Control
		{
			return (T)control.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Fills one where slot: it ticks the slot's checkbox, picks the combo item whose data
		/// value's text equals whereType, and sets the text. An unknown whereType leaves the
		/// combo's selection as it was.
		/// </summary>
		private static void Where(ChangeHistoryDBFilterControl control, string slot, string whereType, string text)
		{
			Find<CheckBox>(control, "where" + slot + "OpCheck").Checked = true;
			UltraComboEditor combo = Find<UltraComboEditor>(control, "where" + slot + "Combo");
			foreach (ValueListItem item in combo.Items)
				if (item.DataValue.ToString() == whereType)
					combo.SelectedItem = item;
			Find<UltraTextEditor>(control, "where" + slot + "Text").Text = text;
		}

		private static uspGetPackageDeployments Query(ChangeHistoryDBFilterControl control)
		{
			// The procedure gets null and is never run here; only its parameters are read.
			var proc = new uspGetPackageDeployments(null);
			control.UpdateParameters(proc);
			return proc;
		}

		[Fact]
		public void InTheChangeHistoryWindow_TheFilterShowsAllItsFieldsWithoutScrollbars_AndTheDeploymentCountFitsItsPanel()
		{
			TestHost.Ensure();
			using (var window = new ChangeHistoryChildForm())
			{
				window.Show();
				Application.DoEvents();
				var shown = (ChangeHistoryDBFilterControl)window.Controls.Find("changeHistoryDBFilterControl1", true)[0];
				// The search passes false, so only a direct child of the filter counts.
				Control third = shown.Controls.Find("whereThirdText", false)[0];

				Assert.True(third.Right <= shown.ClientSize.Width && third.Bottom <= shown.ClientSize.Height);
				Assert.False(shown.HorizontalScroll.Visible || shown.VerticalScroll.Visible);
				ToolStripItem count = ((StatusStrip)window.Controls.Find("statusBar", true)[0]).Items["deploymentCount"];
				// The text's measured width, not its character count, must fit the item. The text
				// itself is the failure message.
				Assert.True(TextRenderer.MeasureText(count.Text, count.Font).Width <= count.Width, count.Text);
				window.Close();
			}
		}

		[Fact]
		public void UnchangedFilter_AsksForTheLastThreeDeploymentsWithDetailsOverAllDates()
		{
			// A fresh filter sends top 3, details on, and the dates 2000 to 2999, which cover all
			// dates.
			uspGetPackageDeployments proc = Query(filter);

			Assert.Equal(3, proc.topCount.Value);
			Assert.Equal(1, proc.getDetails.Value);
			Assert.Equal(new DateTime(2000, 1, 1), proc.startDate.Value);
			Assert.Equal(new DateTime(2999, 1, 1), proc.endDate.Value);
			Assert.True(proc.dbName.IsNull);
		}

		[Fact]
		public void WhereClauses_LikeWrapsTheTextInPercents_EqualsKeepsIt_LaterSlotWins()
		{
			// The first and second slots both set dbName. The second slot's Like value wins, so
			// later slots overwrite earlier ones.
			Where(filter, "First", "DatabaseNameEquals", "prod");
			Where(filter, "Second", "DatabaseNameLike", "prod");
			Where(filter, "Third", "ServerNameEquals", "srv1");
			// With allRadio there is no top count, so topCount is sent as null.
			Find<RadioButton>(filter, "allRadio").Checked = true;

			uspGetPackageDeployments proc = Query(filter);

			Assert.Equal("%prod%", proc.dbName.Value);
			Assert.Equal("srv1", proc.serverName.Value);
			Assert.True(proc.topCount.IsNull);
		}

		[Fact]
		public void UncheckedSlot_SetsNothing_AndAPickedSeparatorMovesToTheEntryBelowIt()
		{
			Where(filter, "First", "PackageNameLike", "nightly");
			// Unticking the slot after filling it keeps the slot's choice and text but sends
			// nothing.
			Find<CheckBox>(filter, "whereFirstOpCheck").Checked = false;
			UltraComboEditor second = Find<UltraComboEditor>(filter, "whereSecondCombo");
			// A separator entry can't stay picked. The combo moves to the entry below it, which is
			// DatabaseNameEquals here.
			Where(filter, "Second", "Separator3", "master");

			uspGetPackageDeployments proc = Query(filter);

			Assert.True(proc.packageName.IsNull);
			Assert.Equal("DatabaseNameEquals", second.SelectedItem.DataValue.ToString());
			Assert.Equal("master", proc.dbName.Value);
		}

		[Fact]
		public void DateRange_SendsTheEditorsDates_AndAnEndBeforeTheStartPullsTheStartBack()
		{
			Find<CheckBox>(filter, "dateRangeCheck").Checked = true;
			Find<UltraDateTimeEditor>(filter, "startDateTimeEditor").Value = new DateTime(2024, 5, 10);
			// The end date is before the start date, so the start is pulled back to the end and
			// both send 1 May.
			Find<UltraDateTimeEditor>(filter, "endDateTimeEditor").Value = new DateTime(2024, 5, 1);

			uspGetPackageDeployments proc = Query(filter);

			Assert.Equal(new DateTime(2024, 5, 1), proc.startDate.Value);
			Assert.Equal(new DateTime(2024, 5, 1), proc.endDate.Value);
		}

		[Fact]
		public void SavedFilter_RestoresIntoANewFilter_AndAnUnknownSavedClauseIsSkippedAlone()
		{
			Where(filter, "First", "SQLCodeLike", "DROP");
			Where(filter, "Second", "EnvironmentNameLike", "qa");
			Find<UltraNumericEditor>(filter, "topNumericEditor").Value = 25;
			Find<CheckBox>(filter, "detailsCheckBox").Checked = false;
			var state = new FormState();
			filter.SaveFormState(state);
			// This overwrites the second slot's saved choice with a name that no clause has. The
			// choice alone is skipped: the combo keeps its default entry, which sends the restored
			// "qa" as deploymentID, not environmentName.
			state.AddValue("ChangeHistoryDBFilter_SecondWhereItem", "NoSuchClause");

			using (var restored = new ChangeHistoryDBFilterControl())
			{
				restored.RestoreFormState(state);
				uspGetPackageDeployments proc = Query(restored);

				Assert.Equal("%DROP%", proc.sqlString.Value);
				Assert.Equal(25, proc.topCount.Value);
				Assert.Equal(0, proc.getDetails.Value);
				Assert.True(proc.environmentName.IsNull);
				Assert.Equal("qa", proc.deploymentID.Value);
			}
		}
	}
}
