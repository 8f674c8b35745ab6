using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.BelvoVia.ExternalData
{
	/// <summary>
	/// Asks for the SQL Server user name and password of a project's database.
	/// </summary>
	public class SignIn
	{
		/// <summary>
		/// Shows the sign-in dialog, filled with user and password. On OK they take what was entered
		/// and the result is true; on cancel they stay as they were and the result is false.
		/// </summary>
		public bool Do(string projectName, ref string user, ref string password)
		{
			using (Form form = new Form())
			{
				TextBox userBox = new TextBox { Text = user, Location = new Point(100, 40), Width = 200 };
				TextBox passwordBox = new TextBox { Text = password, Location = new Point(100, 70), Width = 200, UseSystemPasswordChar = true };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(144, 110) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(225, 110) };

				form.Text = "Sign in";
				form.ClientSize = new Size(320, 145);
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.MinimizeBox = form.MaximizeBox = false;
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.Controls.AddRange(new Control[]
				{
					new Label { Text = "Database of project " + projectName + ":", Location = new Point(12, 12), AutoSize = true },
					new Label { Text = "User name", Location = new Point(12, 43), AutoSize = true },
					new Label { Text = "Password", Location = new Point(12, 73), AutoSize = true },
					userBox, passwordBox, ok, cancel
				});

				if (form.ShowDialog() != DialogResult.OK)
				{
					return false;
				}

				user = userBox.Text;
				password = passwordBox.Text;
				return true;
			}
		}
	}
}
