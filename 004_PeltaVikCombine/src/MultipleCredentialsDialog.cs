using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.Collections;
using PeltaVik.ConnectionProperties;
using PeltaVik.Containers;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks for the login of each container that a run needs credentials for: one row a container
	/// with its server, the authentication, login and password. On OK, ConnectionPropertiesHash
	/// holds for each container's key a copy of its resolved connection with the credentials entered.
	/// </summary>
	public class MultipleCredentialsDialog : Form
	{
		/// <summary>
		/// These strings are the combo items and are also what IsSqlServerAuthentication compares
		/// against. AddRow's 0/1 index relies on this order.
		/// </summary>
		private const string WindowsAuthentication = "Windows Authentication";
		private const string SqlServerAuthentication = "SQL Server Authentication";

		private class Row
		{
			public OrgUnitBase Item;
			public ComboBox Authentication;
			public TextBox Login;
			public TextBox Password;
		}

		private readonly List<Row> rows = new List<Row>();
		/// <summary>
		/// This is replaced, not filled, on a valid OK. Until then it stays empty, and an OK
		/// rejected for a missing login leaves it as it was.
		/// </summary>
		private Dictionary<Guid, SqlConnectionProperties> connectionPropertiesHash = new Dictionary<Guid, SqlConnectionProperties>();
		private TableLayoutPanel table;
		private Button okButton;
		private Button cancelButton;

		public MultipleCredentialsDialog(ObjectBaseCollection items)
		{
			table = new TableLayoutPanel();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			table.Location = new Point(12, 12);
			table.Size = new Size(660, 200);
			table.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			table.AutoScroll = true;
			table.ColumnCount = 5;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
			AddHeader("Container", 0);
			AddHeader("Server", 1);
			AddHeader("Authentication", 2);
			AddHeader("Login", 3);
			AddHeader("Password", 4);

			if (items != null)
			{
				foreach (ObjectBase item in items)
				{
					// Items that are not OrgUnitBase get no row and no entry in the result.
					OrgUnitBase unit = item as OrgUnitBase;
					if (unit != null)
						AddRow(unit);
				}
			}

			okButton.Text = "OK";
			okButton.Location = new Point(516, 222);
			okButton.Size = new Size(75, 23);
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(597, 222);
			cancelButton.Size = new Size(75, 23);
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			ClientSize = new Size(684, 257);
			Controls.Add(table);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Credentials";
			ResumeLayout(false);
		}

		/// <summary>The connections entered, by the key of their container; filled on OK.</summary>
		public Dictionary<Guid, SqlConnectionProperties> ConnectionPropertiesHash
		{
			get { return connectionPropertiesHash; }
		}

		private void AddHeader(string text, int column)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.Font = new Font(Font, FontStyle.Bold);
			table.Controls.Add(label, column, 0);
		}

		private void AddRow(OrgUnitBase item)
		{
			SqlConnectionProperties resolved = item.ResolvedConnectionProperties;
			Row row = new Row();
			row.Item = item;
			row.Authentication = new ComboBox();
			row.Authentication.DropDownStyle = ComboBoxStyle.DropDownList;
			row.Authentication.Items.AddRange(new object[] { WindowsAuthentication, SqlServerAuthentication });
			row.Authentication.SelectedIndex = resolved.IntegratedSecurity ? 0 : 1;
			row.Authentication.Width = 150;
			row.Login = new TextBox();
			row.Login.Text = resolved.UserID;
			row.Password = new TextBox();
			row.Password.UseSystemPasswordChar = true;
			// SelectedIndex was set before this handler was attached, so the change fired no event
			// and UpdateRow has to run once by hand.
			row.Authentication.SelectedIndexChanged += delegate { UpdateRow(row); };
			UpdateRow(row);

			// Row 0 holds the headers, so the first container goes in row 1.
			int index = rows.Count + 1;
			Label name = new Label();
			name.Text = item.Name;
			name.AutoSize = true;
			Label server = new Label();
			server.Text = resolved.DataSource;
			server.AutoSize = true;
			table.Controls.Add(name, 0, index);
			table.Controls.Add(server, 1, index);
			table.Controls.Add(row.Authentication, 2, index);
			table.Controls.Add(row.Login, 3, index);
			table.Controls.Add(row.Password, 4, index);
			rows.Add(row);
		}

		private static bool IsSqlServerAuthentication(Row row)
		{
			return SqlServerAuthentication.Equals(row.Authentication.SelectedItem);
		}

		private static void UpdateRow(Row row)
		{
			row.Login.Enabled = IsSqlServerAuthentication(row);
			row.Password.Enabled = IsSqlServerAuthentication(row);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The result is built apart and assigned only after every row passes. A blank login
			// returns with no partial result, and the dialog stays open because DialogResult is
			// not set.
			Dictionary<Guid, SqlConnectionProperties> hash = new Dictionary<Guid, SqlConnectionProperties>();
			foreach (Row row in rows)
			{
				// Credentials are written to the result of Clone, not to the container's
				// ResolvedConnectionProperties.
				SqlConnectionProperties properties = row.Item.ResolvedConnectionProperties.Clone();
				if (IsSqlServerAuthentication(row))
				{
					if (row.Login.Text.Trim().Length == 0)
					{
						MessageBox.Show(this, "Enter the login for " + row.Item.Name + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						row.Login.Focus();
						return;
					}
					properties.IntegratedSecurity = false;
					properties.UserID = row.Login.Text.Trim();
					properties.Password = row.Password.Text;
				}
				else
				{
					// Under Windows authentication, the UserID and Password on the clone are left
					// as they were resolved.
					properties.IntegratedSecurity = true;
				}
				// Two rows with the same Key leave only the later row's connection.
				hash[row.Item.Key] = properties;
			}
			connectionPropertiesHash = hash;
			// okButton has no DialogResult of its own, so the modal dialog closes here only after
			// validation succeeds.
			DialogResult = DialogResult.OK;
		}
	}
}
