/*
 * Edits the change-history repository connection and storage options of a package settings object.
 * Assigning Settings casts the value, falls back to Windows authentication when no credentials are
 * stored, sets the application name and fills the controls through UpdateControls while isInit is
 * true, so the change handlers do not write back. After that, the handlers write user edits
 * straight into settings.RepositoryConnectionProperties. The server dialog and the Advanced dialog
 * replace that whole object and refill the controls under the same guard. Database names are
 * fetched on drop-down and cached, and Test Connection requires repository version 3.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.SqlServer.MessageBox;
using Infragistics.Win.UltraWinEditors;
using System.Data.SqlClient;

namespace PeltaVik.Combine
{
	public partial class PackageSettingsChangeHistoryControl : UserControl, PeltaVik.Configuration.ISettingsEditor
    {
		/// <summary>
		/// Cached database names for the current server; null means the next drop-down queries the
		/// server again. It is cleared when the server changes or a fetch fails.
		/// </summary>
		private IEnumerable<string> databases;
		private PeltaVik.Packages.PackageSettings settings;

		public PeltaVik.Configuration.Settings Settings
		{
			get { return settings; }
			set
			{
				// A null value is ignored and the previous settings stay in place. A value that is
				// not a PackageSettings makes the cast throw.
				if (null != value)
				{
					settings = (PeltaVik.Packages.PackageSettings)value;

                    // With no stored credentials, integrated security is forced so the
                    // authentication combo shows Windows (index 0).
                    if (!settings.RepositoryConnectionProperties.ContainsCredentials)
                    {
                        settings.RepositoryConnectionProperties.IntegratedSecurity = true;
                    }

                    settings.RepositoryConnectionProperties.ApplicationName = "TorvoLio Combine (Repository)";

					// The guard stops UpdateControls' own text and selection changes from flowing
					// back into settings through the handlers.
					isInit = true;
					UpdateControls();
					isInit = false;
				}
			}
		}
        /// <summary>
        /// Starts true so that control events raised before any Settings is assigned skip the
        /// handlers, which would otherwise dereference a null settings.
        /// </summary>
        private bool isInit = true;

        public PackageSettingsChangeHistoryControl()
		{
			InitializeComponent();

			var serverHistory = PeltaVik.ObjectBrowser.UI.ObjectBrowserUISettings.Instance.ServerHistory;

			// Walks the history from the end, so the last stored server is listed first.
			if (serverHistory.Count > 0)
				for (int i = serverHistory.Count - 1; i >= 0; i--)
					serverCombo.Items.Add(serverHistory[i]);
		}

        /// <summary>
        /// Copies settings into the controls. For Windows authentication, the login and password
        /// fields are cleared and disabled. Callers that replace settings wrap this in isInit so
        /// the handlers do not echo values back.
        /// </summary>
        private void UpdateControls()
        {
            serverCombo.Text = settings.RepositoryConnectionProperties.DataSource;

            if (settings.RepositoryConnectionProperties.IntegratedSecurity)
            {
                authTypeComboBox.SelectedIndex = 0;
                loginNameTextBox.Text = String.Empty;
                passwordTextBox.Text = String.Empty;
                loginNameLabel.Enabled = false;
                loginNameTextBox.Enabled = false;
                passwordLabel.Enabled = false;
                passwordTextBox.Enabled = false;
            }
            else
            {
                loginNameLabel.Enabled = true;
                loginNameTextBox.Enabled = true;
                passwordLabel.Enabled = true;
                passwordTextBox.Enabled = true;
                authTypeComboBox.SelectedIndex = 1;
                loginNameTextBox.Text = settings.RepositoryConnectionProperties.UserID;
                passwordTextBox.Text = settings.RepositoryConnectionProperties.Password;
            }

            databaseCombo.Text = settings.RepositoryConnectionProperties.InitialCatalog;
            saveDetailsCheck.Checked = settings.RepositoryStoreDetails;
            testConnectivityCheck.Checked = settings.RepositoryTestConnectivity;
            compressDataCheck.Checked = settings.RepositoryCompressData;
        }

		/// <summary>
		/// Changing the server drops the cached list and the chosen catalog, since a database
		/// picked on the old server may not exist on the new one.
		/// </summary>
		private void serverCombo_ValueChanged(object sender, EventArgs e)
		{
			if (!isInit)
			{
				settings.RepositoryConnectionProperties.DataSource = (sender as UltraComboEditor)?.Text;
				databases = null;
				databaseCombo.Items.Clear();
				databaseCombo.Text = String.Empty;
				settings.RepositoryConnectionProperties.InitialCatalog = String.Empty;
			}
		}

		private void findServersButton_Click(object sender, EventArgs e)
		{
			using (var form = new PeltaVik.ObjectBrowser.UI.SelectServerDialog())
				if (DialogResult.OK == form.ShowDialog(this))
				{
					var server = form.Server;
					if (null != server)
					{
                        // A clone is stored, so later edits here do not change the dialog's server
                        // object.
                        this.settings.RepositoryConnectionProperties = server.ConnectionProperties.Clone();
                        this.settings.RepositoryConnectionProperties.ApplicationName = "TorvoLio Combine (Repository)";
                        isInit = true;
                        this.UpdateControls();
                        isInit = false;
                    }
				}
		}

		private void authTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!isInit)
            {
                // Index 0 is Windows; any other index is treated as SQL Server. For SQL Server,
                // the current text box contents become the credentials.
                switch ((sender as ComboBox)?.SelectedIndex)
				{
					case 0:
                        settings.RepositoryConnectionProperties.IntegratedSecurity = true;
                        settings.RepositoryConnectionProperties.UserID = String.Empty;
                        settings.RepositoryConnectionProperties.Password = String.Empty;
						break;
					default:
                        settings.RepositoryConnectionProperties.IntegratedSecurity = false;
                        settings.RepositoryConnectionProperties.UserID = loginNameTextBox.Text;
                        settings.RepositoryConnectionProperties.Password = passwordTextBox.Text;
                        break;
				}

                UpdateControls();
			}
		}

		private void loginNameTextBox_TextChanged(object sender, EventArgs e)
		{
			if (!isInit)
				settings.RepositoryConnectionProperties.UserID = (sender as TextBox)?.Text;
		}

		private void passwordTextBox_TextChanged(object sender, EventArgs e)
		{
			if (!isInit)
				settings.RepositoryConnectionProperties.Password = (sender as TextBox)?.Text;
		}

		private void databaseCombo_DropDown(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				databaseCombo.Items.Clear();

                // The server is queried only when the cache is null; otherwise the cached names
                // are reused.
                foreach (string name in databases ?? (databases = PeltaVik.ObjectBrowser.MsSql.Server.GetDatabaseNames(settings.RepositoryConnectionProperties)))
					databaseCombo.Items.Add(name);
            }
            catch (Exception ex)
			{
				// Clearing the cache makes the next drop-down retry the query instead of showing
				// nothing.
				databases = null;

                string connectTo = settings.RepositoryConnectionProperties.DataSource;
                // With a blank DataSource, the message reads "Could not connect to server".
                string text = String.Format("Could not connect to {0}", (!String.IsNullOrWhiteSpace(connectTo)) ? connectTo : "server");

                new ExceptionMessageBox(new ApplicationException(text, ex)) { Caption = "Combine", Symbol = ExceptionMessageBoxSymbol.Error }.Show(this);
            }
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void databaseCombo_TextChanged(object sender, EventArgs e)
		{
			if (!isInit)
				settings.RepositoryConnectionProperties.InitialCatalog = (sender as ComboBox)?.Text;
        }

		private void saveDetailsCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Not guarded by isInit; during UpdateControls it writes back the value just read from
			// settings.
			settings.RepositoryStoreDetails = (sender as CheckBox).Checked;
		}

		private void testConnectivityCheck_CheckedChanged(object sender, EventArgs e)
		{
			settings.RepositoryTestConnectivity = (sender as CheckBox).Checked;
        }

        private void compressDataCheck_CheckedChanged(object sender, EventArgs e)
        {
            settings.RepositoryCompressData = (sender as CheckBox).Checked;
        }

		/// <summary>
		/// Opens a connection with the current properties, then calls ufnGetVersion. Each failure
		/// path restores the cursor before showing its error and returns, so the success box
		/// appears only after both steps pass and the connection and cursor are disposed.
		/// </summary>
		private void testConnectButton_Click(object sender, EventArgs e)
		{
			using (var waitCursor = new PeltaVik.UI.WaitCursor())
			{
                using (var connection = new SqlConnection(settings.RepositoryConnectionProperties.ConnectionString))
				{
					try
					{
						connection.Open();
					}
					catch (Exception x)
					{
						waitCursor.RestoreCursor();
						ShowError("Could not connect to Change History Repository", x);
						return;
					}

					try
					{
						var getVersion = new PeltaVik.Packages.Repository.ufnGetVersion(connection);
                        getVersion.Execute();

						if (3 != getVersion.ReturnValue)
						{
							waitCursor.RestoreCursor();
							// A return of 1 or 2 means too old; 0, negatives or anything above 3
							// count as unsupported.
							ShowError((getVersion.ReturnValue > 0) && (getVersion.ReturnValue < 3) ? "Repository version is too old, please update the repository" : "Unsupported repository version detected", null);
							return;
						}
					}
					catch (Exception x)
					{
						waitCursor.RestoreCursor();
						ShowError("Could not retrieve repository version", x);
						return;
					}
				}
			}

            PeltaVik.UI.MessageBoxExs.MessageBoxEx.Show(this, "Test completed successfully.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

		private void resetButton_Click(object sender, EventArgs e)
		{
            // After resetting, Windows authentication and the application name are set again, as
            // in the Settings setter.
            settings.ResetConnectionProperties();

            settings.RepositoryConnectionProperties.IntegratedSecurity = true;
            settings.RepositoryConnectionProperties.ApplicationName = "TorvoLio Combine (Repository)";

            UpdateControls();
        }

		private void advancedButton_Click(object sender, EventArgs e)
		{
            // The dialog edits a clone, so Cancel leaves the current properties untouched. On OK,
            // the dialog's object replaces them.
            var dlg = new PeltaVik.UI.ConnectionPropertiesDialog<PeltaVik.ConnectionProperties.SqlConnectionProperties>(settings.RepositoryConnectionProperties.Clone());

			if (DialogResult.OK == dlg.ShowDialog(this))
			{
                this.settings.RepositoryConnectionProperties = dlg.ConnectionProperties;
                isInit = true;
                this.UpdateControls();
                isInit = false;
            }
		}

		/// <summary>
		/// Can be called from any thread. Off the UI thread it re-enters itself through Invoke. An
		/// ObjectDisposedException is swallowed because the control can be disposed between the
		/// IsDisposed check and the Invoke.
		/// </summary>
		private void ShowError(string text, Exception exception)
		{
			if (this.IsDisposed) return;
			if (this.InvokeRequired)
			{
				try
				{
					this.Invoke((MethodInvoker)(() => { ShowError(text, exception); }));
				}
				catch (ObjectDisposedException) { }
				return;
			}

			new ExceptionMessageBox(new ApplicationException(text, exception)) { Caption = "Combine", Symbol = ExceptionMessageBoxSymbol.Error }.Show(this);
        }
	}
}
