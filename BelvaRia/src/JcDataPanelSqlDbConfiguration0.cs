/*
 * Collects SQL Server host, database, user name and password in a group of text boxes and checks
 * them by opening real connections. ConnectionOk validates input through InputOk, connects to the
 * host without a database and then to the named database. When that fails with SQL error number
 * 4060 and creation is allowed, it asks the user and calls CreateDatabase, which issues CREATE
 * DATABASE and polls until the new database can be opened. Failures become JcException, shown as
 * warnings and reported through JcContext.SetStatus. Once the panel has loaded, text changes in
 * the four boxes are raised as public events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcDataPanelSqlDbConfiguration0 : JcDataPanel
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.Label labelPassword;
		protected JcTextBox jcTextBoxUsername;
		protected System.Windows.Forms.Label labelUser;
		protected JcTextBox jcTextBoxPassword;
		protected System.Windows.Forms.Button buttonTestConnection;
		protected System.Windows.Forms.Label labelDb;
		protected System.Windows.Forms.Label labelHost;
		protected JcTextBox jcTextBoxDatabase;
		protected JcTextBox jcTextBoxHost;
		private JcDataLabel jcDataLabelHost;
		/// <summary>
		/// Container that owns the JcTextBox and JcDataLabel components and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public JcDataPanelSqlDbConfiguration0()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonTestConnection = new System.Windows.Forms.Button();
			this.labelPassword = new System.Windows.Forms.Label();
			this.jcTextBoxUsername = new JcTextBox(this.components);
			this.labelUser = new System.Windows.Forms.Label();
			this.jcTextBoxPassword = new JcTextBox(this.components);
			this.labelDb = new System.Windows.Forms.Label();
			this.jcTextBoxDatabase = new JcTextBox(this.components);
			this.labelHost = new System.Windows.Forms.Label();
			this.jcTextBoxHost = new JcTextBox(this.components);
			this.jcDataLabelHost = new JcDataLabel(this.components);
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDatabase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxHost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelHost)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(424, 108);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.jcDataLabelHost);
			this.panel1.Controls.Add(this.buttonTestConnection);
			this.panel1.Controls.Add(this.labelPassword);
			this.panel1.Controls.Add(this.jcTextBoxUsername);
			this.panel1.Controls.Add(this.labelUser);
			this.panel1.Controls.Add(this.jcTextBoxPassword);
			this.panel1.Controls.Add(this.labelDb);
			this.panel1.Controls.Add(this.jcTextBoxDatabase);
			this.panel1.Controls.Add(this.labelHost);
			this.panel1.Controls.Add(this.jcTextBoxHost);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(418, 89);
			this.panel1.TabIndex = 0;
			// 
			// buttonTestConnection
			// 
			this.buttonTestConnection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonTestConnection.Location = new System.Drawing.Point(220, 60);
			this.buttonTestConnection.Name = "buttonTestConnection";
			this.buttonTestConnection.Size = new System.Drawing.Size(80, 24);
			this.buttonTestConnection.TabIndex = 28;
			this.buttonTestConnection.Text = "Testen";
			this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
			// 
			// labelPassword
			// 
			this.labelPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelPassword.Location = new System.Drawing.Point(8, 64);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(92, 16);
			this.labelPassword.TabIndex = 26;
			this.labelPassword.Text = "Kennwort";
			this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxUsername
			// 
			this.jcTextBoxUsername.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxUsername.Location = new System.Drawing.Point(108, 44);
			this.jcTextBoxUsername.Name = "jcTextBoxUsername";
			this.jcTextBoxUsername.QualifiedName = "";
			this.jcTextBoxUsername.Size = new System.Drawing.Size(104, 20);
			this.jcTextBoxUsername.TabIndex = 25;
			this.jcTextBoxUsername.Tag = null;
			// 
			// labelUser
			// 
			this.labelUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelUser.Location = new System.Drawing.Point(4, 44);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size(96, 16);
			this.labelUser.TabIndex = 24;
			this.labelUser.Text = "Benutzer";
			this.labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxPassword
			// 
			this.jcTextBoxPassword.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.jcTextBoxPassword.Location = new System.Drawing.Point(108, 64);
			this.jcTextBoxPassword.Name = "jcTextBoxPassword";
			this.jcTextBoxPassword.PasswordChar = '*';
			this.jcTextBoxPassword.QualifiedName = "";
			this.jcTextBoxPassword.Size = new System.Drawing.Size(104, 20);
			this.jcTextBoxPassword.TabIndex = 27;
			this.jcTextBoxPassword.Tag = null;
			// 
			// labelDb
			// 
			this.labelDb.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDb.Location = new System.Drawing.Point(4, 24);
			this.labelDb.Name = "labelDb";
			this.labelDb.Size = new System.Drawing.Size(96, 16);
			this.labelDb.TabIndex = 23;
			this.labelDb.Text = "Datenbank";
			this.labelDb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxDatabase
			// 
			this.jcTextBoxDatabase.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxDatabase.Location = new System.Drawing.Point(108, 24);
			this.jcTextBoxDatabase.Name = "jcTextBoxDatabase";
			this.jcTextBoxDatabase.QualifiedName = "";
			this.jcTextBoxDatabase.Size = new System.Drawing.Size(191, 20);
			this.jcTextBoxDatabase.TabIndex = 22;
			this.jcTextBoxDatabase.Tag = null;
			// 
			// labelHost
			// 
			this.labelHost.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHost.Location = new System.Drawing.Point(4, 4);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(96, 16);
			this.labelHost.TabIndex = 21;
			this.labelHost.Text = "Server";
			this.labelHost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxHost
			// 
			this.jcTextBoxHost.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxHost.Location = new System.Drawing.Point(108, 4);
			this.jcTextBoxHost.Name = "jcTextBoxHost";
			this.jcTextBoxHost.QualifiedName = "";
			this.jcTextBoxHost.Size = new System.Drawing.Size(191, 20);
			this.jcTextBoxHost.TabIndex = 20;
			this.jcTextBoxHost.Tag = null;
			// 
			// jcDataLabelHost
			// 
			this.jcDataLabelHost.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.jcDataLabelHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.jcDataLabelHost.Location = new System.Drawing.Point(300, 4);
			this.jcDataLabelHost.Name = "jcDataLabelHost";
			this.jcDataLabelHost.QualifiedName = "";
			this.jcDataLabelHost.Size = new System.Drawing.Size(100, 20);
			this.jcDataLabelHost.TabIndex = 29;
			this.jcDataLabelHost.Tag = null;
			this.jcDataLabelHost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// JcDataPanelSqlDbConfiguration0
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "JcDataPanelSqlDbConfiguration0";
			this.Size = new System.Drawing.Size(432, 112);
			this.Load += new System.EventHandler(this.JcDataPanelSqlDbConfiguration_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDatabase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxHost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelHost)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// When false, InputOk fails without message boxes or focus changes; the default is false.
		/// </summary>
		private bool showMessages;
		public bool ShowMessages 
		{
			get
			{
				return showMessages;
			}
			set
			{
				showMessages = value;
			}
		}

		/// <summary>
		/// The getter reads Text while the setter assigns Value on the JcTextBox; all connection
		/// attempts below read these four properties.
		/// </summary>
		public string Host
		{
			get
			{
				return jcTextBoxHost.Text;
			}
			set
			{
				jcTextBoxHost.Value = value;
			}
		}
		public string Database
		{
			get
			{
				return jcTextBoxDatabase.Text;
			}
			set
			{
				jcTextBoxDatabase.Value = value;
			}
		}
		public string Username
		{
			get
			{
				return jcTextBoxUsername.Text;
			}
			set
			{
				jcTextBoxUsername.Value = value;
			}
		}
		public string Password
		{
			get
			{
				return jcTextBoxPassword.Text;
			}
			set
			{
				jcTextBoxPassword.Value = value;
			}
		}

		/// <summary>
		/// Shown as the group box title, whose designer default is "groupBox1".
		/// </summary>
		public string Caption
		{
			get
			{
				return groupBox1.Text;
			}
			set
			{
				groupBox1.Text = value;
			}
		}

		/// <summary>
		/// Public field backing a virtual property; ConnectionOk and CreateDatabase read the
		/// property, so an override takes precedence over this field.
		/// </summary>
		public bool allowCreateDatabase = true;
		public virtual bool AllowCreateDatabase 
		{
			get
			{
				return this.allowCreateDatabase;
			}
			set
			{
				this.allowCreateDatabase = value;
			}
		}

		/// <summary>
		/// Handlers and the binding are attached only on Load, so text set before the panel loads
		/// raises no changed events; the data label shows Host through data binding.
		/// </summary>
		private void JcDataPanelSqlDbConfiguration_Load(object sender, System.EventArgs e)
		{
			this.jcTextBoxHost.TextChanged += new System.EventHandler(this.jcTextBoxHost_TextChanged);
			this.jcTextBoxDatabase.TextChanged += new System.EventHandler(this.jcTextBoxDatabase_TextChanged);
			this.jcTextBoxUsername.TextChanged += new System.EventHandler(this.jcTextBoxUsername_TextChanged);
			this.jcTextBoxPassword.TextChanged += new System.EventHandler(this.jcTextBoxPassword_TextChanged);
			this.jcDataLabelHost.DataBindings.Add("Value",this,"Host");
		}

		private void buttonTestConnection_Click(object sender, System.EventArgs e)
		{
			this.TestConnection();
		}
		/// <summary>
		/// Shows a success message only when ConnectionOk returns true; failures are already
		/// reported inside ConnectionOk.
		/// </summary>
		protected virtual void TestConnection()
		{
			if (this.ConnectionOk()) 
			{
				JcContext.MessageBoxOkInformation("Verbindung erfolgreich hergestellt");
			}
		}

		/// <summary>
		/// Checks host, database and user name in that order and stops at the first empty one; the
		/// password may be empty, and the result is true only when all three are filled.
		/// </summary>
		public bool InputOk()
		{
			bool result = false;
			bool showMessages = this.ShowMessages;
			if (this.Host == "")
			{
				if (showMessages)
				{
					JcContext.MessageBoxOkInformation("Bitte einen Server angeben");
					this.jcTextBoxHost.Focus();
				}
			}
			else if (this.Database == "")
			{
				if (showMessages)
				{
					JcContext.MessageBoxOkInformation("Bitte die Datenbank angeben");
					this.jcTextBoxDatabase.Focus();
				}
			}
			else if (this.Username == "")
			{
				if (showMessages)
				{
					JcContext.MessageBoxOkInformation("Bitte einen Datenbank-Benutzernamen angeben");
					this.jcTextBoxUsername.Focus();
				}
			}
			else
			{
				result = true;
			}
			return result;
		}

		public virtual bool ConnectionOk()
		{
			// Set to true only when the database connection opens, so the method still returns
			// false after a database has been created here.
			bool result = false;
            if (this.InputOk())
            {
                // The wait cursor and Refresh make the change visible before the blocking
                // connection attempts.
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();
                
                // The first probe uses an empty database name, so a failure here concerns the host
                // or credentials rather than the database.
                JcSqlConnection cn = new JcSqlConnection(this.Host, "", this.Username, this.Password);

                try
                {
                    try
                    {
                        // Verbindungsparameter prüfen
                        JcContext.SetStatus("Überprüfe SQL Server auf " + this.Host);
                        cn.Open();
                        cn.Close();
                    }
                    catch (System.Data.SqlClient.SqlException sqlError)
                    {
                        jcTextBoxHost.Focus();
                        // Wrapped so the outer catch reports it; exceptions other than
                        // SqlException are not caught and leave the method after the finally block
                        // runs.
                        throw new JcException(JcErrorLevel.Warning, "", sqlError, "");
                    }

                    // Ggf. Fenster für Datenbank-Erstellung anzeigen
                    DialogResult dialogResult = DialogResult.Cancel;

                    // Datenbankverbindung für spätere Anwendungen aufbauen
                    JcContext.SetStatus("SQL Server auf " + this.Host + " gefunden, überprüfe Datenbank " + this.Database);
                    // The first connection is disposed before it is replaced; the last one
                    // assigned to cn is disposed in finally.
                    cn.Dispose();
                    // The second probe names the database, so a failure here means the server
                    // answered but this database could not be opened.
                    cn = new JcSqlConnection(this.Host, this.Database, this.Username, this.Password);
                    try
                    {
                        cn.Open();
                        cn.Close();
                        JcContext.SetStatus("Datenbank " + this.Database + " auf " + this.Host + " überprüft");
                        result = true;
                    }
                    catch (System.Data.SqlClient.SqlException sqlError)
                    {
                        string status = "Datenbank " + this.Database + " auf " + this.Host + " nicht gefunden";
                        JcContext.SetStatus(status);
                        // Only this error number, read from the first SQL error, leads to the
                        // create-database question; any other failure focuses the database box and
                        // is reported as a warning.
                        if (this.AllowCreateDatabase && sqlError.Errors[0].Number == 4060)
                        {
                            status += "\nSoll versucht werden, die Datenbank zu erstellen?";
                            dialogResult = JcContext.MessageBoxOkCancelQuestion(status);
                        }
                        else
                        {
                            jcTextBoxDatabase.Focus();
                            throw new JcException(JcErrorLevel.Warning, "", sqlError, "");
                        }
                    }

                    // Ggf. Datenbank erstellen
                    if (dialogResult == DialogResult.OK)
                    {
                        // CreateDatabase wraps its SqlException in a JcException, which the catch
                        // below reports.
                        this.CreateDatabase();
                    }
                }
                catch (JcException error)
                {
                    JcContext.SetStatus(error.Message);
                    JcContext.MessageBoxOkWarning(error.FullMessage);
                }
                finally
                {
                    // Runs on success, on a reported error and on a propagating exception alike,
                    // restoring the cursor and disposing whichever connection cn holds.
                    this.Cursor = Cursors.Default;
                    this.Refresh();
                    if (cn != null)
                    {
                        cn.Dispose();
                    }
                }
            }
			return result;
		}

		/// <summary>
		/// Does nothing when creation is not allowed. It connects without a database, creates the
		/// database, then tries to open it up to ten times. Attempt i, counting from 0, waits until
		/// about i+1 seconds after the start, so a slow attempt shortens the next wait. Failed
		/// attempts are swallowed, and the method returns normally even if none succeeds.
		/// </summary>
		public void CreateDatabase()
		{
			if (this.AllowCreateDatabase)
			{
				try
				{
					using (JcSqlConnection cn = new JcSqlConnection(this.Host, "", this.Username, this.Password))
                    {
                        // Brackets quote the name as an identifier, and each ] is doubled, so a]b
                        // becomes [a]]b].
                        string sql = "CREATE DATABASE [" + this.Database.Replace("]", "]]") + "]";
                        cn.Open();
                        cn.ExecuteNonQuery(sql);
                        cn.Close();

                        bool dbCreated = false;
                        int maxConnectionTries = 10;
                        DateTime endTime = System.DateTime.Now;
                        TimeSpan interval = new TimeSpan(0, 0, 0, 1);
                        JcContext.SetStatus("Datenbank erstellt; bitte haben Sie einen Augenblick Geduld, bis die neue Datenbank angesprochen werden kann");

                        // Prüfung, ob die vorhergehende Datenbankoperation schon durchgefürt wurde
                        // maximal maxConnectionTries-Mal und dann jeweils 1 Sekunde warten
                        for (int i = 0; i < maxConnectionTries; i++)
                        {
                            endTime = endTime + interval;
                            DateTime currentTime = DateTime.Now;

                            // Waits by reading DateTime.Now repeatedly until the deadline passes.
                            while (currentTime < endTime)
                            {
                                currentTime = DateTime.Now;
                            }

                            try
                            {
                                using (JcSqlConnection cn1 = new JcSqlConnection(this.Host, this.Database, this.Username, this.Password))
                                {
                                    cn1.Open();
                                    cn1.Close();
                                }

                                dbCreated = true;
                                JcContext.SetStatus("Erstellung erfolgreich");
                            }
                            catch
                            {
                            }
                            if (dbCreated == true) break;
                        }
                    }
				}
				catch (System.Data.SqlClient.SqlException sqlError)
				{
					// Only SqlException is wrapped; a caller outside ConnectionOk has to handle
					// this JcException itself.
					throw new JcException(JcErrorLevel.Warning, "Datenbank konnte nicht erstellt werden", sqlError, "");
				}
			}
		}

		/// <summary>
		/// Returns null when input or the test connection fails; otherwise the caller gets a new
		/// JcSqlConnection for the four fields and is responsible for disposing it. ConnectionOk
		/// calls InputOk again, so input is checked twice.
		/// </summary>
		public JcSqlConnection CreateConnection()
		{
			JcSqlConnection result=null;
			if (this.InputOk() && this.ConnectionOk())
			{
				result = new JcSqlConnection(this.Host,this.Database,this.Username,this.Password);
			}
			return result;
		}
		/// <summary>
		/// Each changed event passes the box's new text as the sender argument instead of the
		/// panel.
		/// </summary>
		public event System.EventHandler PasswordChanged;
		private void jcTextBoxPassword_TextChanged(object sender, System.EventArgs e)
		{
			if (this.PasswordChanged != null) 
			{
				this.PasswordChanged(this.jcTextBoxPassword.Text,new EventArgs());
			}
		}
		public event System.EventHandler UsernameChanged;
		private void jcTextBoxUsername_TextChanged(object sender, System.EventArgs e)
		{
			if (this.UsernameChanged != null) 
			{
				this.UsernameChanged(this.jcTextBoxUsername.Text,new EventArgs());
			}
		}
		public event System.EventHandler HostChanged;
		private void jcTextBoxHost_TextChanged(object sender, System.EventArgs e)
		{
			if (this.HostChanged != null) 
			{
				this.HostChanged(this.jcTextBoxHost.Text,new EventArgs());
			}
		}
		public event System.EventHandler DatabaseChanged;
		private void jcTextBoxDatabase_TextChanged(object sender, System.EventArgs e)
		{
			if (this.DatabaseChanged != null) 
			{
				this.DatabaseChanged(this.jcTextBoxDatabase.Text,new EventArgs());
			}
		}

		/// <summary>
		/// Lädt die Einstellungen (User-Settings im User- beziehungsweise Server-Profil gespeichert) nach QualifiedName
		/// </summary>
		/// <param name="loadDefaults">Keine User-Settings laden, sondern die Default-Werte aus der aktuellen Konfiguration (wichtig nach Initialize())</param>
		/// <param name="qualifiedName">Gibt dafür den Namen des Panels an</param>
		public override void LoadDataFromSettings(bool loadDefaults,string qualifiedName)
		{
			// nix zu tun...
		}

		/// <summary>
		/// Speichert die Einstellungen (User-Settings im User- beziehungsweise Server-Profil) nach QualifiedName
		/// </summary>
		/// <param name="saveDefaults">Ersetzt bei aktivierter Option die aktuelle Konfiguration anstelle einer User-Setting</param>
		/// <param name="qualifiedName"></param>
		public override void SaveDataToSettings(bool saveDefaults,string qualifiedName)
		{
			// auch hier: nix zu tun...
		}
	}
}
