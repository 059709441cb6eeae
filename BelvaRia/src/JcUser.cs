/*
 * Holds one user's credentials, privilege keys and admin flags, and runs the login when Valid is
 * first read. Valid alternates CredentialCheck and LoginDialog until a check succeeds or the
 * dialog is cancelled. When JcContext.UseRegistry is set, it also reads and writes the remembered
 * user name, password and flags in the current-user config. Subclasses change the outcome by
 * overriding CredentialCheck, InitPrivileges, NewLogin and LoginCaption, while Sysadmin and
 * Appadmin derive their answers from Privileges on first use.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcUser
	{
        private long userId = 0;
        private string username = "";

        private string password = "";
		private string applicationGroup="";
		private ArrayList privileges = new ArrayList(); 
		private bool allowExternalLogin = false;

        private bool valid = false;
        /// <summary>
        /// Null means not yet determined; after the first property read or Set call these hold a
        /// boxed bool that is returned from then on.
        /// </summary>
        protected object sysadmin = null;
        protected object appadmin = null;
		protected bool appuser=false;

        public long UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string Username
		{
			get {return username;}
			set {username = value;}
		}

        public string Password
		{
			get {return password;}
			set {password=value;}
		}

		public string ApplicationGroup
		{
			get {return applicationGroup;}
			set {applicationGroup=value;}
		}
		
		public bool AllowExternalLogin
		{
			get {return allowExternalLogin;}
			set {allowExternalLogin=value;}
		}

        public bool Valid
        {
            get
            {
                // A successful result is cached, so later reads never show the dialog again; a
                // failed or cancelled login leaves valid false and the next read starts over.
                if (valid) return valid;

                string uid = Username;
                string pwd = Password;

                bool useregistry = JcContext.UseRegistry;

                bool rememberLogin = false;
                bool externalLogin = false;

                if (useregistry)
                {
                    // Username & Login aus der Registry holen

                    rememberLogin = JcContext.ConfigToBoolean(JcDomain.CurrentUser, "RememberLogin", false);
                    // The stored ExternalLogin flag is only consulted when external login is
                    // allowed, otherwise it stays false.
                    if (this.AllowExternalLogin)
                        externalLogin = JcContext.ConfigToBoolean(JcDomain.CurrentUser, "ExternalLogin", false);
                }

                // Schleife, solange der Login noch nicht gültig ist
                // wird solange wiederholt, bis valid ist oder der Dialog mit "Cancel" beendet wurde,
                // also nicht mit der OK-Button, der immer valid=true setzt

                while (!valid)
                {
                    // versucht den Login zu verifizieren

                    valid = CredentialCheck(ref uid, ref pwd, ref externalLogin);

                    // login ungültig,
                    // dann Formular aufrufen und den Login in this.Username / this.Password speichern,
                    // wird auch der Dialog abgebrochen, behält this.Username / this.Password
                    // seinen Wert
                    // bei Cancel wird valid=false, die Schleife bricht ab.

                    if (!valid)
                        if (LoginDialog(ref uid, ref pwd, ref rememberLogin, ref externalLogin))
                        {
                            // Form wur mit OK geschlossen
                            // und wird in's Property gespeichert
                            username = uid;
                            // Only an OK updates the fields; the local uid and pwd carry the
                            // entered values into the next CredentialCheck pass.
                            password = pwd;
                        }
                        else
                            break;
                }

                // Settings are written only after success, and the stored password is overwritten
                // with an empty string when remembering is off, so a previously saved password
                // does not survive.
                if (useregistry && valid)
                {
                    // LOGIN für spätere Verwendung wird in die Registry geschrieben
                    JcContext.SaveConfig(JcDomain.CurrentUser, "Username", uid);
                    JcContext.SaveConfig(JcDomain.CurrentUser, "RememberLogin", rememberLogin.ToString());

                    if (AllowExternalLogin)
                        JcContext.SaveConfig(JcDomain.CurrentUser, "ExternalLogin", externalLogin.ToString());

                    if (rememberLogin)
                        JcContext.SaveConfig(JcDomain.CurrentUser, "Password", pwd);
                    else
                        JcContext.SaveConfig(JcDomain.CurrentUser, "Password", "");
                }

                return valid;
            }
        }

        public bool HasPrivilege(string Key)
        {
            // ArrayList.Contains compares with Equals, so keys must match exactly, including case.
            bool b = this.Privileges.Contains(Key);
            return b;
        }

        public bool Sysadmin
        {
            get
            {
                // Computed once from Privileges and cached; later changes to Privileges have no
                // effect unless SetSysadminPrivilege is called.
                if (sysadmin == null)
                    sysadmin = HasPrivilege("sysadmins");

                return (bool)sysadmin;
            }
        }

        public void SetSysadminPrivilege(bool sysadmin)
        {
            this.sysadmin=sysadmin;
        }

        public void SetAppadminPrivilege(bool appadmin)
        {
            this.appadmin=appadmin;
        }


        public bool Appadmin
        {
            get
            {
                // Same caching as Sysadmin, keyed on "admins".
                if (appadmin == null)
                    appadmin = HasPrivilege("admins");

                return (bool) appadmin;
            }
        }

		public virtual bool Appuser
		{
			get 
			{
				return appuser;
			}
		}

		public ArrayList Privileges
		{
			get {return privileges;}
			set {privileges=value;}
		}


		/// <summary>
		/// Called by CredentialCheck after a successful check, so overrides can fill Privileges
		/// before the admin properties are read.
		/// </summary>
		protected virtual void InitPrivileges()
		{
		}

		protected virtual JcLoginForm NewLogin()
		{
			JcLoginForm login = null;

			// The external-login form takes precedence over the registry form, which takes
			// precedence over the plain form.
			if (AllowExternalLogin)
			{
				login = new JcLoginForm3();
			}
			else if (JcContext.UseRegistry)
			{
				login = new JcLoginForm2();
			}
			else
			{
				login = new JcLoginForm();
			}

			return login;
		}


		protected virtual string LoginCaption()
		{
			return JcContext.ApplicationCaption + " Login";
		}

        /// <summary>
        /// zeigt den Login-Dialog an
        /// </summary>
        /// <param name="uid">Benutzername</param>
        /// <param name="pwd">Kennwort</param>
        /// <param name="rememberLogin"></param>
        /// <param name="externalLogin"></param>
        /// <returns>false, wenn der Dialog mit Cancel beendet wurde, sonst true</returns>
        protected virtual bool LoginDialog(ref string uid, ref string pwd, ref bool rememberLogin, ref bool externalLogin)
		{
			JcLoginForm loginForm = NewLogin();
			loginForm.Text = LoginCaption();
			loginForm.RememberLogin = rememberLogin;
			if (AllowExternalLogin)
				loginForm.ExternalLogin = externalLogin;

            // Stored defaults are used only when no user name is known yet; the stored password is
            // prefilled only when remembering was on.
            if (uid.Length == 0)
            {
                uid = JcContext.Config(JcDomain.CurrentUser, "Username", "");
                if (rememberLogin)
                    pwd = JcContext.Config(JcDomain.CurrentUser, "Password", "");
                else
                    pwd = "";
            }

            loginForm.textUsername.Text = uid;
            loginForm.textPassword.Text = pwd;

            if (loginForm.ShowDialog() == DialogResult.OK)
            {
                uid = loginForm.textUsername.Text;
                pwd = loginForm.textPassword.Text;
                rememberLogin = loginForm.RememberLogin;
                if (AllowExternalLogin)
                    externalLogin = loginForm.ExternalLogin;
                loginForm.Dispose();
                return true;
            }
            else
            {
                // On cancel the typed user name is kept, but the password and both flags are
                // reset.
                uid = loginForm.textUsername.Text;
                pwd = "";
                rememberLogin = false;
                externalLogin = false;

                loginForm.Dispose();
                return false;
            }
		}

		protected virtual bool CredentialCheck(ref string uid, ref string pwd, ref bool externalLogin)
		{
			// The base check accepts any non-empty user name and does not look at the password;
			// with an empty name the loop in Valid shows the dialog.
			if (uid != "")
			{
				InitPrivileges();
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
