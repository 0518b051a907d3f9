using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine;

namespace PeltaVik.Tests
{
	/// <summary>
	/// The main window, built as Program.Main builds it behind the licence check, shown for a test and closed after it.
	/// A timer hands the open forms to the test's answer, and closes the Tools > Options that a first start opens.
	/// </summary>
	internal static class MainWindowHost
	{
		private const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <param name="answer">Called on each tick with each open form; true ends the tick.</param>
		public static void Run(Action<MainForm> test, Func<Form, bool> answer = null)
		{
			TestHost.Ensure();
			GeneralSettings.CreateInstance();
			GeneralSettings.Instance.ShowSplashScreen = false;
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (null != answer && answer(open))
						break;
					if (open is OptionsDialog && open.IsHandleCreated)
						open.BeginInvoke(new MethodInvoker(open.Close));
				}
			};
			timer.Start();
			UIManager.Instance.BeginUpdate();
			MainForm form = new MainForm(new string[0]);
			MainForm.Instance = form;
			try
			{
				form.Show();
				Application.DoEvents();
				test(form);
			}
			finally
			{
				timer.Dispose();
				// A delayed "Ready" of the status bar (Replace All's) must not fire on the closed window.
				((IDisposable)typeof(MainForm).GetField("statusResetTimer", NonPublic).GetValue(form))?.Dispose();
				// Closing asks nothing about changed scripts.
				foreach (SqlScriptChildForm script in form.MdiChildren.OfType<SqlScriptChildForm>())
					script.Document.Modified = false;
				form.Close();
				form.Dispose();
				MainForm.Instance = null;
			}
		}

		public static UltraToolbarsManager Toolbars(MainForm form)
		{
			return (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", NonPublic).GetValue(form);
		}

		/// <summary>An answer that gives the first file dialog shown the file's name and saves.</summary>
		public static Func<Form, bool> SaveAs(string fileName)
		{
			bool answered = false;
			return open =>
			{
				if (open.GetType().Name == "DialogForm" && open.Visible && !answered)
				{
					answered = true;
					TestHost.Descendants(open).OfType<ComboBox>().First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
					TestHost.Descendants(open).OfType<Button>().First(button => button.Text == "Save").PerformClick();
				}
				return false;
			};
		}

		/// <summary>Clicks the main window's tool as its toolbar does.</summary>
		public static void Click(MainForm form, string key)
		{
			UltraToolbarsManager toolbars = Toolbars(form);
			typeof(UltraToolbarsManager).GetMethod("RaiseToolClick", NonPublic).Invoke(toolbars, new object[] { toolbars.Tools[key] });
			Application.DoEvents();
		}
	}
}
