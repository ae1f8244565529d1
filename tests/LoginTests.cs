/*
 * Tests LoginDialog against a profiles file written for each test into a temporary config home.
 * XDG_CONFIG_HOME points there during the test and is restored in Dispose. Run fills the dialog,
 * clicks login and polls until the attempt is over. The dialog's properties and status line are
 * then checked, both for a login through a profile and for failed attempts.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Xunit;

namespace Tests
{
	public class LoginTests : IDisposable
	{
		private readonly string m_configHome = Path.Combine(Path.GetTempPath(), "logintests-" + Guid.NewGuid().ToString("N"));
		private readonly string m_oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public LoginTests()
		{
			Session.Reset();
			// the profiles file lives in the user's application-data folder
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_configHome);
			Directory.CreateDirectory(Path.Combine(m_configHome, "ECMCommander"));
			// One profile carries user, password and SSO off, the other only SSO on; both point at
			// the test server.
			File.WriteAllText(Path.Combine(m_configHome, "ECMCommander", "profiles.xml"),
				"<profiles><profile name=\"Vertrieb\"><IndexServerURL>" + Session.URL + "</IndexServerURL>" +
				"<UserName>Anna Berger</UserName><Password>anna</Password><UseSSO>false</UseSSO></profile>" +
				"<profile name=\"Windows\"><IndexServerURL>" + Session.URL + "</IndexServerURL><UseSSO>true</UseSSO></profile></profiles>");
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_oldConfigHome);
			Directory.Delete(m_configHome, true);
		}

		/// <summary>Shows the dialog, lets <paramref name="input"/> fill it, clicks login and gives the status line once the attempt is over.</summary>
		private static string Run(LoginDialog dlg, Action<LoginDialog> input)
		{
			string status = null;
			// A WinForms timer ticks on the UI thread inside ShowDialog's message loop, so it can
			// read the dialog without cross-thread calls.
			Timer poll = new Timer { Interval = 50 };
			Session.Answer(f => f == dlg, f =>
			{
				input(dlg);
				Session.Click(dlg, "Anmelden");
				Button login = Session.FindAll<Button>(dlg).First(b => b.Text == "Anmelden");
				poll.Tick += (s, e) =>
				{
					// A visible dialog with a disabled login button counts as an attempt still
					// running; polling ends once the button is enabled again or the dialog has
					// closed.
					if (dlg.Visible && !login.Enabled)
						return;
					poll.Stop();
					// The last label in the dialog is taken as its status line.
					status = Session.FindAll<LabelControl>(dlg).Last().Text;
					// A failed attempt leaves the dialog open, so it is closed here to let
					// ShowDialog return.
					if (dlg.Visible)
						dlg.Close();
				};
				poll.Start();
			});
			dlg.ShowDialog();
			poll.Dispose();
			return status;
		}

		[Fact]
		public void AProfileFillsTheDialogAndLoginGivesItsWrapper()
		{
			using (LoginDialog dlg = new LoginDialog())
			{
				ComboBoxEdit url = Session.FindAll<ComboBoxEdit>(dlg).Single();
				Assert.Equal(new[] { "Vertrieb", "Windows" }, url.Items.Cast<object>().Select(o => o.ToString()));
				Run(dlg, d => url.SelectedIndex = 0);

				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				Assert.Equal("Anna Berger", dlg.UserName);
				Assert.Equal("anna", dlg.Password);
				Assert.Equal(Session.URL, dlg.IndexServerUrl);
				Assert.Equal("Anna Berger", dlg.Wrapper.CurrentUser.UserName);

				// Switching to the second profile turns SSO on and disables the password box.
				url.SelectedIndex = 1;
				Assert.True(dlg.UseSso);
				Assert.False(Session.FindAll<TextEdit>(dlg).Single(t => t.UseSystemPasswordChar).Enabled);
			}
		}

		/// <summary>
		/// An empty URL is rejected before any connection is tried; a wrong password and an
		/// unreachable host both give the connection error prefix followed by the server's message.
		/// </summary>
		[Theory]
		[InlineData("", "admin", "Bitte eine IndexServer-URL eingeben.")]
		[InlineData(Session.URL, "falsch", "Fehler beim Verbinden mit dem IndexServer: ")]
		[InlineData("http://archiv.example.com:9090/ix-Archiv/ix", "admin", "Fehler beim Verbinden mit dem IndexServer: ")]
		public void AnEmptyUrlOrAFailedLoginShowsItsMessage(string url, string password, string message)
		{
			using (LoginDialog dlg = new LoginDialog())
			{
				string status = Run(dlg, d =>
				{
					d.IndexServerUrl = url;
					d.UserName = "Administrator";
					d.Password = password;
				});
				Assert.StartsWith(message, status);
				Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
				Assert.Null(dlg.Wrapper);
			}
		}
	}
}
