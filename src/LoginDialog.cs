/*
 * A modal WinForms login dialog for an ELO IndexServer, built in code with DevExpress editors.
 * Saved profiles fill the URL combo box, and picking one copies its user, password and SSO
 * settings into the fields. The login button builds a config from the fields and logs in on a
 * worker thread. On success the connected wrapper is exposed through Wrapper and the dialog closes
 * with OK. The dialog disposes the wrapper only when it closes without OK.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration;

namespace ECMCommander.UI
{
    public sealed class LoginDialog : XtraForm
    {
        private readonly ComboBoxEdit m_url = new ComboBoxEdit();
        private readonly TextEdit m_user = new TextEdit();
        private readonly TextEdit m_password = new TextEdit();
        private readonly CheckEdit m_sso = new CheckEdit();
        private readonly LabelControl m_status = new LabelControl();
        private readonly SimpleButton m_login = new SimpleButton();
        private readonly SimpleButton m_cancel = new SimpleButton();

        public LoginDialog()
        {
            this.Text = "ECMCommander Login";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(560, 220);

            AddLabel("IndexServer URL", 16, 22);
            m_url.SetBounds(145, 18, 395, 24);
            m_url.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // Choosing a profile overwrites the credential fields; typing a URL by hand leaves
            // them as they are.
            m_url.SelectedIndexChanged += (s, e) => ApplySelectedProfile();

            AddLabel("Benutzer", 16, 62);
            m_user.SetBounds(145, 58, 250, 24);

            AddLabel("Passwort", 16, 102);
            m_password.SetBounds(145, 98, 250, 24);
            m_password.Properties.UseSystemPasswordChar = true;

            m_sso.Text = "Windows-Anmeldung (SSO)";
            m_sso.SetBounds(410, 60, 130, 24);
            // With SSO checked the password field is disabled; SetBusy keeps the same rule when it
            // re-enables controls.
            m_sso.CheckedChanged += (s, e) => m_password.Enabled = !m_sso.Checked;

            m_status.SetBounds(16, 142, 524, 22);
            m_status.AutoSizeMode = LabelAutoSizeMode.None;

            m_login.Text = "Anmelden";
            m_login.SetBounds(350, 178, 90, 28);
            // LoginAsync catches its own exceptions, so an awaited failure shows in the status
            // label instead of escaping the handler.
            m_login.Click += async (s, e) => await LoginAsync();

            m_cancel.Text = "Abbrechen";
            m_cancel.SetBounds(450, 178, 90, 28);
            m_cancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { m_url, m_user, m_password, m_sso, m_status, m_login, m_cancel });
            this.AcceptButton = m_login;
            this.CancelButton = m_cancel;
            // Profiles load last, after every control has been created and added.
            LoadProfiles();
        }

        public string IndexServerUrl
        {
            get
            {
                // EditValue is an ELOIXProfile only when a list entry is selected; typed text
                // leaves this null.
                ELOIXProfile profile = m_url.EditValue as ELOIXProfile;
                IELOIXConfig profileConfig = TryGetProfileConfig(profile);
                // Example: with a profile selected, its configured URL is returned even if the
                // combo text differs. With none selected, or a profile whose config fails to load,
                // the raw typed text is used.
                return profileConfig == null ? m_url.Text : profileConfig.IndexServerURL;
            }
            set
            {
                foreach (object item in m_url.Properties.Items)
                {
                    IELOIXConfig profileConfig = TryGetProfileConfig(item as ELOIXProfile);
                    if (profileConfig != null && string.Equals(profileConfig.IndexServerURL, value, StringComparison.OrdinalIgnoreCase))
                    {
                        m_url.EditValue = item;
                        return;
                    }
                }
                // With no matching profile, the value stays as free text; null becomes an empty
                // string.
                m_url.EditValue = null;
                m_url.Text = value ?? string.Empty;
            }
        }

        public string UserName
        {
            get => m_user.Text;
            set => m_user.Text = value;
        }

        public string Password
        {
            get => m_password.Text;
            set => m_password.Text = value;
        }

        public bool UseSso
        {
            get => m_sso.Checked;
            set => m_sso.Checked = value;
        }

        /// <summary>
        /// Set only after a successful login; it stays null if the user cancels or every attempt
        /// fails.
        /// </summary>
        public IELOIXWrapper Wrapper { get; private set; }

        protected override void Dispose(bool disposing)
        {
            // After an OK result the caller owns the wrapper, so it is left open; otherwise the
            // dialog releases it.
            if (disposing && DialogResult != DialogResult.OK)
                Wrapper?.Dispose();
            base.Dispose(disposing);
        }

        private void AddLabel(string text, int left, int top)
        {
            LabelControl label = new LabelControl { Text = text };
            label.SetBounds(left, top, 120, 22);
            Controls.Add(label);
        }

        private void LoadProfiles()
        {
            m_url.Properties.Items.Clear();
            ELOIXProfileManager profileManager = new ELOIXProfileManager();
            foreach (ELOIXProfile profile in profileManager.GetProfiles())
                m_url.Properties.Items.Add(profile);
        }

        private void ApplySelectedProfile()
        {
            IELOIXConfig config = TryGetProfileConfig(m_url.EditValue as ELOIXProfile);
            // An unreadable or missing profile config changes nothing.
            if (config == null) return;
            if (!string.IsNullOrWhiteSpace(config.UserName)) UserName = config.UserName;
            // Blank values in the profile keep what the user already entered rather than clearing
            // it.
            if (!string.IsNullOrEmpty(config.Password)) Password = config.Password;
            UseSso = config.UseSSO;
        }

        private static IELOIXConfig TryGetProfileConfig(ELOIXProfile profile)
        {
            try
            {
                // Any exception from loading the config is swallowed and reported as null, so
                // callers treat a broken profile like free text.
                return profile?.GetConfig();
            }
            catch
            {
                return null;
            }
        }

        private async Task LoginAsync()
        {
            // Whitespace-only URLs are rejected here, before the UI is locked.
            if (string.IsNullOrWhiteSpace(this.IndexServerUrl))
            {
                m_status.Text = "Bitte eine IndexServer-URL eingeben.";
                return;
            }

            SetBusy(true, "Verbindung zum IndexServer wird hergestellt …");
            ELOIXWrapper candidate = null;
            try
            {
                ELOIXConfig config = new ELOIXConfig
                {
                    IndexServerURL = this.IndexServerUrl.Trim(),
                    UserName = this.UserName,
                    Password = this.Password,
                    UseSSO = this.UseSso,
                    ApplicationID = "ECMCommander.UI.LoginDialog"
                };

                candidate = new ELOIXWrapper(config);
                // Login runs off the UI thread so the form keeps painting while the server is
                // contacted.
                await Task.Run(() => candidate.Login());
                Wrapper = candidate;
                // Clearing the local after handing it to Wrapper keeps the catch block from
                // disposing a wrapper that is now in use.
                candidate = null;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                candidate?.Dispose();
                m_status.Text = "Fehler beim Verbinden mit dem IndexServer: " + ex.Message;
                // The label shows only the message; the tooltip holds the full exception with its
                // stack trace.
                m_status.ToolTip = ex.ToString();
            }
            finally
            {
                // The current status text is passed back in, so an error message stays visible
                // after the controls unlock.
                SetBusy(false, m_status.Text);
            }
        }

        private void SetBusy(bool busy, string status)
        {
            m_url.Enabled = !busy;
            m_user.Enabled = !busy;
            // The password stays disabled after a busy phase whenever SSO is selected.
            m_password.Enabled = !busy && !this.UseSso;
            m_sso.Enabled = !busy;
            m_login.Enabled = !busy;
            m_status.Text = status;
            this.UseWaitCursor = busy;
        }
    }
}
