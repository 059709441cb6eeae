/*
 * Lets an administrator enter and check the server, database, user name and password for a SQL
 * database connection. It extends the base configuration panel with host and database fields: text
 * boxes in the edit area and bold read-only data labels in the view area, bound to the Host and
 * Database properties. InitializeJcControl has to run once before use. It places each view label
 * over its edit box, hooks the change handlers and sets the tab order. CreateConnection chains
 * InputOk, ConnectionOk and NewConnection. SetParameterSet and CreateParameterSet copy the same
 * four values into and out of a parameter set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Panel for SQL databases; the database type comes from DbType and decides which connection
	/// class NewConnection builds.
	/// </summary>
	public class JcDataPanelSqlDbConfigurationBase : JcDataPanelDbConfigurationBase
	{
		protected JcTextBox jcTextBoxDatabase;
		protected System.Windows.Forms.Label labelHost;
		protected JcTextBox jcTextBoxHost;
		private JcDataLabel jcDataLabelHost;
		private JcDataLabel jcDataLabelDatabase;
		protected System.Windows.Forms.Label labelDatabaseV;
		protected System.Windows.Forms.Label labelHostV;
		protected System.Windows.Forms.Label labelDatabase;

		/// <summary>
		/// Owns the JcTextBox and JcDataLabel instances created with it, so Dispose releases them
		/// together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Backing delegates for the HostChanged and DatabaseChanged events, invoked from the
		/// text-box change handlers.
		/// </summary>
		private System.EventHandler HostChangedEvent;
		private System.EventHandler DatabaseChangedEvent;
		//
		// Konstruktor
		//
		public JcDataPanelSqlDbConfigurationBase()
			: base()
		{
			InitializeComponent();
		}
		//
		// Finalisation
		//
		protected override void Dispose( bool disposing )
		{
			// The owned components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. Each SetChildIndex(..., 0) moves a control to the front of the z-order,
		/// so the control named last in each sequence ends up topmost.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelDatabase = new System.Windows.Forms.Label();
			this.jcTextBoxDatabase = new JcTextBox(this.components);
			this.labelHost = new System.Windows.Forms.Label();
			this.jcTextBoxHost = new JcTextBox(this.components);
			this.jcDataLabelHost = new JcDataLabel(this.components);
			this.labelDatabaseV = new System.Windows.Forms.Label();
			this.labelHostV = new System.Windows.Forms.Label();
			this.jcDataLabelDatabase = new JcDataLabel(this.components);
			this.panelMain.SuspendLayout();
			this.panelEdit.SuspendLayout();
			this.panelView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDatabase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxHost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelHost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelDatabase)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Size = new System.Drawing.Size(468, 116);
			// 
			// panelEdit
			// 
			this.panelEdit.Controls.Add(this.labelDatabase);
			this.panelEdit.Controls.Add(this.jcTextBoxDatabase);
			this.panelEdit.Controls.Add(this.labelHost);
			this.panelEdit.Controls.Add(this.jcTextBoxHost);
			this.panelEdit.Location = new System.Drawing.Point(8, 8);
			this.panelEdit.Size = new System.Drawing.Size(384, 88);
			this.panelEdit.Controls.SetChildIndex(this.buttonTestConnection, 0);
			this.panelEdit.Controls.SetChildIndex(this.buttonSave, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxPassword, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelUser, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxUsername, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelPassword, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxHost, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelHost, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxDatabase, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelDatabase, 0);
			// 
			// panelView
			// 
			this.panelView.Controls.Add(this.jcDataLabelDatabase);
			this.panelView.Controls.Add(this.labelDatabaseV);
			this.panelView.Controls.Add(this.labelHostV);
			this.panelView.Controls.Add(this.jcDataLabelHost);
			this.panelView.Location = new System.Drawing.Point(64, 20);
			this.panelView.Size = new System.Drawing.Size(388, 88);
			this.panelView.Controls.SetChildIndex(this.jcDataLabelHost, 0);
			this.panelView.Controls.SetChildIndex(this.buttonEdit, 0);
			this.panelView.Controls.SetChildIndex(this.labelUserV, 0);
			this.panelView.Controls.SetChildIndex(this.jcDataLabelUsername, 0);
			this.panelView.Controls.SetChildIndex(this.labelHostV, 0);
			this.panelView.Controls.SetChildIndex(this.labelDatabaseV, 0);
			this.panelView.Controls.SetChildIndex(this.jcDataLabelDatabase, 0);
			// 
			// buttonTestConnection
			// 
			this.buttonTestConnection.Location = new System.Drawing.Point(220, 60);
			// 
			// buttonEdit
			// 
			this.buttonEdit.Location = new System.Drawing.Point(308, 20);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(300, 60);
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(8, 64);
			// 
			// jcTextBoxUsername
			// 
			this.jcTextBoxUsername.Location = new System.Drawing.Point(108, 44);
			this.jcTextBoxUsername.Value = "jcTextBoxUsername";
			// 
			// labelUser
			// 
			this.labelUser.Location = new System.Drawing.Point(4, 44);
			// 
			// jcTextBoxPassword
			// 
			this.jcTextBoxPassword.Location = new System.Drawing.Point(108, 64);
			this.jcTextBoxPassword.Value = "jcTextBoxPassword";
			// 
			// labelDatabase
			// 
			this.labelDatabase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDatabase.Location = new System.Drawing.Point(4, 24);
			this.labelDatabase.Name = "labelDatabase";
			this.labelDatabase.Size = new System.Drawing.Size(96, 16);
			this.labelDatabase.TabIndex = 40;
			this.labelDatabase.Text = "Datenbank";
			this.labelDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxDatabase
			// 
			this.jcTextBoxDatabase.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxDatabase.Location = new System.Drawing.Point(108, 24);
			this.jcTextBoxDatabase.Name = "jcTextBoxDatabase";
			this.jcTextBoxDatabase.QualifiedName = "";
			this.jcTextBoxDatabase.Size = new System.Drawing.Size(191, 20);
			this.jcTextBoxDatabase.TabIndex = 39;
			this.jcTextBoxDatabase.Tag = null;
			// 
			// labelHost
			// 
			this.labelHost.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHost.Location = new System.Drawing.Point(4, 4);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(96, 16);
			this.labelHost.TabIndex = 38;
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
			this.jcTextBoxHost.TabIndex = 37;
			this.jcTextBoxHost.Tag = null;
			// 
			// jcDataLabelHost
			// 
			this.jcDataLabelHost.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.jcDataLabelHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.jcDataLabelHost.ForeColor = System.Drawing.Color.DarkBlue;
			this.jcDataLabelHost.Location = new System.Drawing.Point(108, 24);
			this.jcDataLabelHost.Name = "jcDataLabelHost";
			this.jcDataLabelHost.QualifiedName = "";
			this.jcDataLabelHost.Size = new System.Drawing.Size(104, 20);
			this.jcDataLabelHost.TabIndex = 37;
			this.jcDataLabelHost.Tag = null;
			this.jcDataLabelHost.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelDatabaseV
			// 
			this.labelDatabaseV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDatabaseV.Location = new System.Drawing.Point(8, 48);
			this.labelDatabaseV.Name = "labelDatabaseV";
			this.labelDatabaseV.Size = new System.Drawing.Size(96, 16);
			this.labelDatabaseV.TabIndex = 41;
			this.labelDatabaseV.Text = "Datenbank";
			this.labelDatabaseV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelHostV
			// 
			this.labelHostV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHostV.Location = new System.Drawing.Point(8, 28);
			this.labelHostV.Name = "labelHostV";
			this.labelHostV.Size = new System.Drawing.Size(96, 16);
			this.labelHostV.TabIndex = 40;
			this.labelHostV.Text = "Server";
			this.labelHostV.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcDataLabelDatabase
			// 
			this.jcDataLabelDatabase.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.jcDataLabelDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.jcDataLabelDatabase.ForeColor = System.Drawing.Color.DarkBlue;
			this.jcDataLabelDatabase.Location = new System.Drawing.Point(108, 44);
			this.jcDataLabelDatabase.Name = "jcDataLabelDatabase";
			this.jcDataLabelDatabase.QualifiedName = "";
			this.jcDataLabelDatabase.Size = new System.Drawing.Size(104, 20);
			this.jcDataLabelDatabase.TabIndex = 42;
			this.jcDataLabelDatabase.Tag = null;
			this.jcDataLabelDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// JcDataPanelSqlDbConfigurationBase
			// 
			this.Name = "JcDataPanelSqlDbConfiguration";
			this.Password = "jcTextBoxPassword";
			this.ShowEditButton = true;
			this.ShowSaveButton = true;
			this.Size = new System.Drawing.Size(468, 116);
			this.Username = "jcTextBoxUsername";
			this.panelMain.ResumeLayout(false);
			this.panelEdit.ResumeLayout(false);
			this.panelView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxDatabase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxHost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelHost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelDatabase)).EndInit();
			this.ResumeLayout(false);
		}

		//
		//--- Methoden ----------------------
		//
		public string Host
		{
			get
			{
				// Reads the box's live Text, so it reflects typing at once, while the setter goes
				// through the box's Value property.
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
		//
		// Controls initialisieren
		//
		public override void InitializeJcControl()
		{
			// The Initialised guard keeps the data bindings and event handlers from being added a
			// second time; WinForms rejects a second binding to the same property.
			if (!this.Initialised)
			{
				//
				// Controls im ReadOnly-Bereich
				//
				{
					// Shows Host read-only in view mode at the same position and size as the edit
					// box, so switching modes keeps the layout steady.
					jcDataLabelHost.DataBindings.Add("Value", this, "Host");
					jcDataLabelHost.Location = jcTextBoxHost.Location;
					jcDataLabelHost.Size = jcTextBoxHost.Size;
					jcDataLabelHost.Font = DataLabelFont();
					labelHostV.Location = labelHost.Location;
					labelHostV.Size = labelHost.Size;
					// Edits clear UserNotified and raise HostChanged.
					jcTextBoxHost.TextChanged += jcTextBoxHost_TextChanged;
				}
				{
					jcDataLabelDatabase.DataBindings.Add("Value", this, "Database");
					jcDataLabelDatabase.Location = jcTextBoxDatabase.Location;
					jcDataLabelDatabase.Size = jcTextBoxDatabase.Size;
					jcDataLabelDatabase.Font = DataLabelFont();
					labelDatabaseV.Location = labelDatabase.Location;
					labelDatabaseV.Size = labelDatabase.Size;
					jcTextBoxDatabase.TextChanged += jcTextBoxDatabase_TextChanged;
				}
				//
				// Reihenfolge mit Tab-Taste
				//
				jcTextBoxHost.TabIndex = 0;
				// Tab order follows the visual order: host, database, user, password.
				jcTextBoxDatabase.TabIndex = 1;
				jcTextBoxUsername.TabIndex = 2;
				jcTextBoxPassword.TabIndex = 3;

				// The base initialisation runs after this class's controls are wired.
				base.InitializeJcControl();
			}
		}
		//
		// Überprüft, ob die Konfiguration für die Verbindung komplett ist
		//
		public override bool InputOk()
		{
			// Stays false unless all four fields are filled.
			bool result = false;

			bool connectionMandatory = ConnectionMandatory;
			//
			// Konfiguration verlangt?
			//
			if (Host == "")
			{
				if (connectionMandatory)
				{
					JcContext.MessageBoxOkInformation("Bitte einen Server für die " + this.DatabaseText + " angeben");
					jcTextBoxHost.Focus();
				}
			}
			else if (Database == "")
			{
				if (connectionMandatory)
				{
					JcContext.MessageBoxOkInformation("Bitte die " + this.DatabaseText + " angeben");
					jcTextBoxDatabase.Focus();
				}
			}
			else if (Username == "")
			{
				if (connectionMandatory)
				{
					JcContext.MessageBoxOkInformation("Bitte einen Benutzernamen für die " + this.DatabaseText + " angeben");
					jcTextBoxUsername.Focus();
				}
			}
			else if (Password == "")
			{
				if (connectionMandatory)
				{
					JcContext.MessageBoxOkInformation("Bitte das Kennwort von " + Username + " angeben");
					jcTextBoxPassword.Focus();
				}
			}
			else
			{
				result = true;
			}
			return result;
		}
		//
		// Versuch einer Verbindung zur Datenbank ohne Öffnen einer Client- oder Server-Session
		//
		protected void TryConnection(JcDbConnection con)
		{
			// If Open throws, Close and the status line are skipped and the exception goes to the
			// caller, who also owns disposal.
			con.Open();
			con.Close();
			JcContext.SetStatus("Datenbank " + Database + " auf " + Host + " überprüft");
		}
		//
		// Neue Verbindung (zzt. nur Client-Session)
		//
		protected virtual JcDbConnection NewConnection(string host, string database, string username, string password)
		{
			JcDbConnection result = null;
			// Only MsSql and MySql are handled; any other type throws.
			switch (this.DbType)
			{
				case JcDbType.MsSql: result = new JcSqlConnection(host, database, username, password); break;
				case JcDbType.MySql: result = new JcMySqlConnection(host, database, username, password); break;
				default:
					throw new JcException(JcErrorLevel.Error, "Nicht behandelter DB-Typ " + this.DbType + ".");
			}
			return result;
		}
		//
		// Verbindung zzt. nur Client-Session, falls nicht zwingend noch keine konfiguriert wurde,
		// sonst null
		//
		public override JcDbConnection CreateConnection()
		{
			// Complete input yields a connection only if ConnectionOk passes; otherwise the result
			// is null. Incomplete input on a mandatory connection also gives null, with InputOk
			// having already shown its message.
			JcDbConnection result = null;
			if (InputOk())
			{
				if (ConnectionOk())
				{
					result = NewConnection(Host, Database, Username, Password);
				}
			}
			else if (!ConnectionMandatory)
			{
				bool ask = true;
				// Once the user has confirmed, later calls skip the dialog and build a connection
				// from the incomplete values until a host or database edit clears UserNotified.
				if (!UserNotified)
				{
					ask = JcContext.MessageBoxOkCancelWarning("Die Verbindung mit der " + DatabaseText + " ist noch nicht konfiguriert.\nWollen Sie dennoch fortesetzen?") == DialogResult.OK;
					if (ask)
						UserNotified = true;
				}
				if (ask)
				{
					result = NewConnection(Host, Database, Username, Password);
				}
			}
			return result;
		}

		public override void SetParameterSet(JcDbParameterSet parSet)
		{
			// Only SQL parameter sets carry Host and Database; other kinds go to the base alone.
			if (parSet is JcSqlParameterSet)
			{
				JcSqlParameterSet ps = (JcSqlParameterSet)parSet;
				Host = ps.Host;
				Database = ps.Database;
			}
			base.SetParameterSet(parSet);
		}

		public override JcDbParameterSet CreateParameterSet()
		{
			// The cast throws InvalidCastException if NewParameterSet returns anything but a
			// JcSqlParameterSet.
			JcSqlParameterSet result = (JcSqlParameterSet)NewParameterSet();
			result.Username = Username;
			result.Password = Password;
			result.Host = Host;
			result.Database = Database;
			result.DbKey = DbKey;
			return result;
		}
		//
		//----- Events ---------------------------------------
		//
		public event System.EventHandler HostChanged
		{
			// Synchronized locks the panel instance while handlers are added or removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { HostChangedEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { HostChangedEvent -= value; }
		}

		void jcTextBoxHost_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit makes the next CreateConnection with incomplete input ask the user again.
			UserNotified = false;
			// The sender passed to handlers is the new text, not the panel.
			if (HostChangedEvent != null)
				HostChangedEvent(this.jcTextBoxHost.Text, new System.EventArgs());
		}

		public event System.EventHandler DatabaseChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { DatabaseChangedEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { DatabaseChangedEvent -= value; }
		}

		void jcTextBoxDatabase_TextChanged(object sender, System.EventArgs e)
		{
			UserNotified = false;
			if (DatabaseChangedEvent != null)
				DatabaseChangedEvent(this.jcTextBoxDatabase.Text, new System.EventArgs());
		}
	}
}
