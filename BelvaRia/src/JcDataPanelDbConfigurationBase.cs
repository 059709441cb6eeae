/*
 * Base panel for entering database credentials. It has an edit sub-panel (username and password
 * boxes with Test and Save buttons) and a view sub-panel (read-only username with an Edit button),
 * and SetViewmode swaps between them. InitializeJcControl wires the buttons, places the view
 * controls over the edit positions and binds the view label to Username. The connection methods
 * return false or null in this class, so Test shows nothing and Save does nothing until a subclass
 * overrides ConnectionOk. Settings go through a JcDbParameterSet chosen by DbType and keyed by
 * DbKey.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcDataPanelDbConfigurationBase : JcDataPanel
	{
		private System.ComponentModel.IContainer components;
		private bool showMessages;
		protected System.Windows.Forms.Panel panelMain;
		protected System.Windows.Forms.Panel panelEdit;
		protected System.Windows.Forms.Panel panelView;
		protected System.Windows.Forms.Button buttonTestConnection;
		protected System.Windows.Forms.Button buttonEdit;
		protected System.Windows.Forms.Button buttonSave;
		protected System.Windows.Forms.Label labelPassword;
		private string caption = "";
		private string databaseText = "";
		protected JcTextBox jcTextBoxUsername;
		protected System.Windows.Forms.Label labelUser;
		protected JcTextBox jcTextBoxPassword;
		protected System.Windows.Forms.Label labelUserV;
		protected JcDataLabel jcDataLabelUsername;
		public bool allowCreateDatabase = true;

		#region Konstruktor
		public JcDataPanelDbConfigurationBase()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }
		#endregion Konstruktor

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	
		#endregion Dispose

		#region Vom JcDataPanelDbConfigurationBase-Designer generierter Code ______________________________________
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelView = new System.Windows.Forms.Panel();
			this.jcDataLabelUsername = new BelvaRia.JcDataLabel(this.components);
			this.labelUserV = new System.Windows.Forms.Label();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.panelEdit = new System.Windows.Forms.Panel();
			this.labelPassword = new System.Windows.Forms.Label();
			this.jcTextBoxUsername = new BelvaRia.JcTextBox(this.components);
			this.labelUser = new System.Windows.Forms.Label();
			this.jcTextBoxPassword = new BelvaRia.JcTextBox(this.components);
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonTestConnection = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			this.panelView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).BeginInit();
			this.panelEdit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelView);
			this.panelMain.Controls.Add(this.panelEdit);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(428, 144);
			this.panelMain.TabIndex = 0;
			// 
			// panelView
			// 
			this.panelView.Controls.Add(this.jcDataLabelUsername);
			this.panelView.Controls.Add(this.labelUserV);
			this.panelView.Controls.Add(this.buttonEdit);
			this.panelView.Location = new System.Drawing.Point(16, 72);
			this.panelView.Name = "panelView";
			this.panelView.Size = new System.Drawing.Size(388, 64);
			this.panelView.TabIndex = 1;
			this.panelView.Visible = false;
			// 
			// jcDataLabelUsername
			// 
			this.jcDataLabelUsername.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.jcDataLabelUsername.Location = new System.Drawing.Point(108, 4);
			this.jcDataLabelUsername.Name = "jcDataLabelUsername";
			this.jcDataLabelUsername.QualifiedName = "";
			this.jcDataLabelUsername.Size = new System.Drawing.Size(104, 20);
			this.jcDataLabelUsername.TabIndex = 36;
			this.jcDataLabelUsername.Tag = null;
			this.jcDataLabelUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelUserV
			// 
			this.labelUserV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelUserV.Location = new System.Drawing.Point(4, 4);
			this.labelUserV.Name = "labelUserV";
			this.labelUserV.Size = new System.Drawing.Size(96, 16);
			this.labelUserV.TabIndex = 35;
			this.labelUserV.Text = "Benutzer";
			this.labelUserV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonEdit
			// 
			this.buttonEdit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonEdit.Location = new System.Drawing.Point(304, 4);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(80, 24);
			this.buttonEdit.TabIndex = 31;
			this.buttonEdit.Text = "Bearbeiten";
			// 
			// panelEdit
			// 
			this.panelEdit.Controls.Add(this.labelPassword);
			this.panelEdit.Controls.Add(this.jcTextBoxUsername);
			this.panelEdit.Controls.Add(this.labelUser);
			this.panelEdit.Controls.Add(this.jcTextBoxPassword);
			this.panelEdit.Controls.Add(this.buttonSave);
			this.panelEdit.Controls.Add(this.buttonTestConnection);
			this.panelEdit.Location = new System.Drawing.Point(16, 8);
			this.panelEdit.Name = "panelEdit";
			this.panelEdit.Size = new System.Drawing.Size(384, 56);
			this.panelEdit.TabIndex = 0;
			this.panelEdit.Visible = false;
			// 
			// labelPassword
			// 
			this.labelPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelPassword.Location = new System.Drawing.Point(8, 24);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(92, 16);
			this.labelPassword.TabIndex = 35;
			this.labelPassword.Text = "Kennwort";
			this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxUsername
			// 
			this.jcTextBoxUsername.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxUsername.Location = new System.Drawing.Point(108, 4);
			this.jcTextBoxUsername.Name = "jcTextBoxUsername";
			this.jcTextBoxUsername.QualifiedName = "";
			this.jcTextBoxUsername.Size = new System.Drawing.Size(104, 20);
			this.jcTextBoxUsername.TabIndex = 34;
			this.jcTextBoxUsername.Tag = null;
			// 
			// labelUser
			// 
			this.labelUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelUser.Location = new System.Drawing.Point(4, 4);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size(96, 16);
			this.labelUser.TabIndex = 33;
			this.labelUser.Text = "Benutzer";
			this.labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxPassword
			// 
			this.jcTextBoxPassword.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.jcTextBoxPassword.Location = new System.Drawing.Point(108, 24);
			this.jcTextBoxPassword.Name = "jcTextBoxPassword";
			this.jcTextBoxPassword.PasswordChar = '*';
			this.jcTextBoxPassword.QualifiedName = "";
			this.jcTextBoxPassword.Size = new System.Drawing.Size(104, 20);
			this.jcTextBoxPassword.TabIndex = 36;
			this.jcTextBoxPassword.Tag = null;
			// 
			// buttonSave
			// 
			this.buttonSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonSave.Location = new System.Drawing.Point(296, 4);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(80, 24);
			this.buttonSave.TabIndex = 32;
			this.buttonSave.Text = "Speichern";
			// 
			// buttonTestConnection
			// 
			this.buttonTestConnection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonTestConnection.Location = new System.Drawing.Point(216, 4);
			this.buttonTestConnection.Name = "buttonTestConnection";
			this.buttonTestConnection.Size = new System.Drawing.Size(80, 24);
			this.buttonTestConnection.TabIndex = 30;
			this.buttonTestConnection.Text = "Testen";
			// 
			// JcDataPanelDbConfigurationBase
			// 
			this.Controls.Add(this.panelMain);
			this.Name = "JcDataPanelDbConfigurationBase";
			this.Size = new System.Drawing.Size(428, 144);
			this.panelMain.ResumeLayout(false);
			this.panelView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).EndInit();
			this.panelEdit.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Vom JcDataPanelDbConfigurationBase-Designer generierter Code

		#region Eigenschaften und Methoden des JcDataPanelDbConfigurationBase ______________________________________

		public bool ShowMessages
		{
			get{return showMessages;}
			set{showMessages = value;}
		}

		protected System.Drawing.Font DataLabelFont()
		{
			return new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		}
		#endregion Eigenschaften und Methoden

		#region Eigenschaften des CaptionPanels

		public virtual string Caption
		{
			get{return caption;}
			set{caption = value;}
		}

		public virtual string DatabaseText
		{
			get{return databaseText;}
			set{databaseText = value;}
		}

		public string Username
		{
			get {return jcTextBoxUsername.Text;}
			// Reads the box's Text but writes through its Value property.
			set {jcTextBoxUsername.Value = value ;}
		}

		public string Password
		{
			get {return jcTextBoxPassword.Text;}
			set {jcTextBoxPassword.Value = value ;}
		}

		public virtual bool AllowCreateDatabase
		{
			get{return allowCreateDatabase;}
			set{allowCreateDatabase = value;}
		}

		private bool connectionMandatory = true;
		public bool ConnectionMandatory
		{
			get{return connectionMandatory;}
			set{connectionMandatory = value;}
		}

		/// <summary>
		/// Set back to false whenever the username or password text changes.
		/// </summary>
		private bool userNotified = false;
		protected bool UserNotified
		{
			get{return userNotified;}
			set{userNotified = value;}
		}

		#endregion
		#region Initialisierung der JcDataPanelDbConfigurationBase 

		public override void InitializeJcControl()
		{
			if (!Initialised)
			{
				buttonEdit.Text = "Bearbeiten";
				buttonEdit.Click += new System.EventHandler(buttonEdit_Click);
				
				buttonTestConnection.Text = "Testen";
				buttonTestConnection.Click += new System.EventHandler(buttonTestConnection_Click);

				buttonSave.Text = "Speichern";
				buttonSave.Click += new System.EventHandler(buttonSave_Click);
				
				// Each button's position is relative to its own sub-panel, so Edit takes the spot
				// that Save has in the edit view. The same applies to the username label pair
				// below.
				buttonEdit.Location = buttonSave.Location;
				buttonEdit.Size = buttonSave.Size;

				jcDataLabelUsername.Location = jcTextBoxUsername.Location;
				jcDataLabelUsername.Size = jcTextBoxUsername.Size;
				labelUserV.Location = labelUser.Location;
				labelUserV.Size = labelUser.Size;

				// The view label shows the Username property of this panel, which reads the edit
				// text box.
				jcDataLabelUsername.DataBindings.Add("Value", this, "Username");
				jcDataLabelUsername.Font = this.DataLabelFont();

				jcTextBoxUsername.TextChanged += new System.EventHandler(jcTextBoxUsername_TextChanged);
				jcTextBoxPassword.TextChanged += new System.EventHandler(jcTextBoxPassword_TextChanged);

				// Both fields are cleared after the TextChanged handlers are attached and before
				// base initialization.
				Username = "";
				Password = "";
				base.InitializeJcControl();
			}

		}

		#endregion Initialisierung der JcDataPanelDbConfigurationBase
		#region Eigene Event-Behandlung ________________________________________________

		public event EventHandler PasswordChanged;
		private void jcTextBoxPassword_TextChanged(object sender, EventArgs e)
		{
			userNotified = false;
			if (PasswordChanged != null)
			{	
				// Handlers receive the new text as the sender, not the text box control.
				PasswordChanged(jcTextBoxPassword.Text, new EventArgs());
			}
		}

		public event EventHandler UsernameChanged;
		private void jcTextBoxUsername_TextChanged(object sender, EventArgs e)
		{
			userNotified = false;
			if (UsernameChanged != null)
			{	
				UsernameChanged(jcTextBoxUsername.Text, new EventArgs());
			}
		}

		#endregion
				
		#region Eigene Methoden

		public virtual bool InputOk()
		{
			bool ok = false;
			return ok;
		}

		public virtual bool ConnectionOk()
		{
			bool ok = false;
			return ok;
		}

		public virtual bool CreateDatabase()
		{
			return false;
		}

		protected virtual void TestConnection()
		{
			if (ConnectionOk())
			{
				// Only success is reported here, so any message about a failure has to come from
				// ConnectionOk.
				JcContext.MessageBoxOkInformation("Verbindung mit der " + DatabaseText + " erfolgreich hergestellt");
			}
		}

		public virtual JcDbConnection CreateConnection()
		{
			return null;
		}	

		public void SetViewmode(bool edit)
		{
			// Layout is suspended so that hiding, showing and docking take effect in one layout
			// pass. The visible panel is docked to fill panelMain.
			panelMain.SuspendLayout();
			if (edit)
			{
				panelView.Hide();
				panelEdit.Show();
				panelEdit.Dock = DockStyle.Fill;
			}
			else
			{
				panelEdit.Hide();
				panelView.Show();
				panelView.Dock = DockStyle.Fill;
			}
			panelMain.ResumeLayout();
		}
		public bool ShowEditButton
		{
			get{return buttonEdit.Visible;}
			set{buttonEdit.Visible = value;}
		}

		public bool ShowSaveButton
		{
			get{return buttonSave.Visible;}
			set{buttonSave.Visible = value;}
		}

		private string dbKey = "SysDb";
		public string DbKey
		{
			get{return dbKey;}
			set{dbKey = value;}
		}

		private JcDbType dbType = JcDbType.Unknown;
		public virtual JcDbType DbType
		{
			get {return dbType;}
			set {dbType = value;}
		}

		public virtual void SetConnectionParameters(JcDbConnection con)
		{
			if (con != null)
			{
				this.Username = con.Username;
				this.Password = con.Password;
			}
		}

		public virtual void SetParameterSet(JcDbParameterSet parSet)
		{
			// Unlike SetConnectionParameters, there is no null check here, so parSet must not be
			// null.
			this.Username = parSet.Username;
			this.Password = parSet.Password;
		}

		public void LoadDataFromParameterSet()
		{
			// An empty DbKey skips loading entirely. CreateParameterSet first copies the current
			// fields, LoadFromSettings then overwrites them, and SetParameterSet writes the result
			// back into the text boxes.
			if (DbKey != "")
			{
				JcDbParameterSet parSet = CreateParameterSet();
				parSet.LoadFromSettings();
				SetParameterSet(parSet);
			}
		}

		protected virtual JcDbParameterSet NewParameterSet()
		{
			JcDbParameterSet parSet;
			// For example, DbType MySql gives a JcMySqlParameterSet. The default value Unknown
			// reaches the throw, so DbType must be set before loading or saving.
			switch(this.DbType)
			{
				case JcDbType.MsSql:
					parSet = new JcSqlParameterSet();
					break;
				case JcDbType.MySql:
					parSet = new JcMySqlParameterSet();
					break;
				case JcDbType.OleDb:
					parSet = new JcOleDbParameterSet();
					break;
				case JcDbType.Oracle:
					parSet = new JcOracleParameterSet();
					break;
				default:
					throw new JcException(JcErrorLevel.Error, "Unbehandelter Datenbank-Typ " + this.DbType.ToString() + ".");
			}
			return parSet;
		}

		public virtual JcDbParameterSet CreateParameterSet()
		{
			JcDbParameterSet parSet = NewParameterSet();
			parSet.Username = this.Username;
			parSet.Password = this.Password;
			parSet.DbKey = this.DbKey;
			parSet.DbType = this.DbType;
			return parSet;
		}

		/// <summary>
		/// Both arguments are ignored, and the data comes only from the parameter set selected by
		/// DbKey and DbType.
		/// </summary>
		public override void LoadDataFromSettings(bool loadDefaults, string qualifiedName)
		{
			LoadDataFromParameterSet();
		}

		public virtual void SaveConfiguration()
		{
			// An empty DbKey skips saving. Otherwise the current username, password, key and type
			// are copied into a new parameter set and saved.
			if (DbKey != "")
			{
				JcDbParameterSet parSet = CreateParameterSet();
				parSet.SaveConfiguration();
			}
		}

		private void buttonTestConnection_Click(object sender, EventArgs e)
		{
			TestConnection();
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			SetViewmode(true);
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			// The panel switches to view mode and saves only when ConnectionOk returns true. With
			// the base implementation, which returns false, clicking Save has no effect.
			if (ConnectionOk())
			{
				SetViewmode(false);
				SaveConfiguration();
			}
		}
		#endregion
	}
}
