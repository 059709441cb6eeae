/*
 * Windows Forms panel that adds an Oracle service field to the base database-configuration panel
 * and checks service, username and password in that order. InputOk checks that the fields are
 * filled, ConnectionOk adds a test open of the connection, and CreateConnection combines both.
 * When a connection is not mandatory, CreateConnection can still return a connection after one
 * confirmation, tracked by UserNotified, which edits to the service text reset. Parameter sets
 * carry the service next to the base values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace BelvaRia {
	/// <summary>
	/// Helper component class for creating and configurating databases.
	/// </summary>
	public class JcDataPanelOracleDbConfiguration : JcDataPanelDbConfigurationBase {

		protected Label labelService;
		protected JcTextBox jcTextBoxService;

		private System.ComponentModel.IContainer components;

		public JcDataPanelOracleDbConfiguration(){
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			this.labelService = new System.Windows.Forms.Label();
			this.jcTextBoxService = new JcTextBox(this.components);
			this.panelMain.SuspendLayout();
			this.panelEdit.SuspendLayout();
			this.panelView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxService)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(540, 92);
			// 
			// panelEdit
			// 
			this.panelEdit.Controls.Add(this.labelService);
			this.panelEdit.Controls.Add(this.jcTextBoxService);
			this.panelEdit.Name = "panelEdit";
			this.panelEdit.Size = new System.Drawing.Size(384, 72);
			this.panelEdit.Controls.SetChildIndex(this.buttonTestConnection, 0);
			this.panelEdit.Controls.SetChildIndex(this.buttonSave, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxPassword, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelUser, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxUsername, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelPassword, 0);
			this.panelEdit.Controls.SetChildIndex(this.jcTextBoxService, 0);
			this.panelEdit.Controls.SetChildIndex(this.labelService, 0);
			// 
			// panelView
			// 
			this.panelView.Location = new System.Drawing.Point(132, 24);
			this.panelView.Name = "panelView";
			// 
			// buttonTestConnection
			// 
			this.buttonTestConnection.Location = new System.Drawing.Point(216, 44);
			this.buttonTestConnection.Name = "buttonTestConnection";
			// 
			// buttonEdit
			// 
			this.buttonEdit.Name = "buttonEdit";
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(296, 44);
			this.buttonSave.Name = "buttonSave";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(8, 52);
			this.labelPassword.Name = "labelPassword";
			// 
			// jcTextBoxUsername
			// 
			this.jcTextBoxUsername.Location = new System.Drawing.Point(104, 28);
			this.jcTextBoxUsername.Name = "jcTextBoxUsername";
			this.jcTextBoxUsername.Size = new System.Drawing.Size(108, 20);
			// 
			// labelUser
			// 
			this.labelUser.Location = new System.Drawing.Point(4, 28);
			this.labelUser.Name = "labelUser";
			// 
			// jcTextBoxPassword
			// 
			this.jcTextBoxPassword.Location = new System.Drawing.Point(104, 48);
			this.jcTextBoxPassword.Name = "jcTextBoxPassword";
			this.jcTextBoxPassword.Size = new System.Drawing.Size(108, 20);
			// 
			// labelUserV
			// 
			this.labelUserV.Name = "labelUserV";
			// 
			// jcDataLabelUsername
			// 
			this.jcDataLabelUsername.Name = "jcDataLabelUsername";
			// 
			// labelService
			// 
			this.labelService.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelService.Location = new System.Drawing.Point(4, 8);
			this.labelService.Name = "labelService";
			this.labelService.Size = new System.Drawing.Size(96, 16);
			this.labelService.TabIndex = 40;
			this.labelService.Text = "Service";
			this.labelService.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// 
			// jcTextBoxService
			// 
			this.jcTextBoxService.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxService.Location = new System.Drawing.Point(104, 4);
			this.jcTextBoxService.Name = "jcTextBoxService";
			this.jcTextBoxService.QualifiedName = "";
			this.jcTextBoxService.Size = new System.Drawing.Size(192, 20);
			this.jcTextBoxService.TabIndex = 39;
			this.jcTextBoxService.Tag = null;

			// 
			// JcDataPanelOracleDbConfiguration
			// 
			this.Name = "JcDataPanelOracleDbConfiguration";

			this.ShowEditButton = true;
			this.ShowSaveButton = true;
			this.Size = new System.Drawing.Size(540, 92);

			this.panelMain.ResumeLayout(false);
			this.panelEdit.ResumeLayout(false);
			this.panelView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcDataLabelUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxService)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties

		public override JcDbType DbType {
			get { return BelvaRia.JcDbType.Oracle; }
			// The assigned value is ignored; the base type is always set to Oracle.
			set { base.DbType = BelvaRia.JcDbType.Oracle; }
		}
		
		public string Service {
			get { return this.jcTextBoxService.Text; }
			set { jcTextBoxService.Value = value; }
		}
		#endregion

		#region Initialization
		public override void InitializeJcControl () {
			// The guard attaches the handler and runs the base initialization only once, with the
			// tab order service, username, password.
			if (!Initialised) {
				jcTextBoxService.TextChanged += new EventHandler(jcTextBoxService_TextChanged);
				jcTextBoxService.TabIndex = 0;
				jcTextBoxUsername.TabIndex = 1;
				jcTextBoxPassword.TabIndex = 2;
				base.InitializeJcControl ();
			}
		}
		public event EventHandler ServiceChanged;
		private void jcTextBoxService_TextChanged(Object sender, System.EventArgs e) {
			// Clearing the flag makes CreateConnection ask for confirmation again after the
			// service changes; the event's sender is the service string.
			UserNotified = false;
			if (ServiceChanged != null) {
				ServiceChanged (Service, new EventArgs());
			}
		}
		#endregion

		#region Connection
		public override bool InputOk () {
			bool rtn = false; // default
			// When the connection is optional, missing fields still return false, but no message
			// is shown and focus does not move.
			bool concern = this.ConnectionMandatory;

			if (Service == "") {
				if (concern) {
					JcContext.MessageBoxOkInformation ("Bitte den Oracle-Dienst angeben");
					jcTextBoxService.Focus();
				}
			} 
			else {
				if (Username == "") {
					if (concern) {
						JcContext.MessageBoxOkInformation ("Bitte einen (Schema-)Benutzernamen für die " + this.DatabaseText + " angeben");
						jcTextBoxUsername.Focus();
					}
				} 
				else {
					if (Password == "") {
						if (concern) {
							JcContext.MessageBoxOkInformation ("Bitte das Kennwort von " + Username + " angeben");
							jcTextBoxPassword.Focus();
						}
					} 
					else {
						rtn = true;
					}
				}
			}
			return rtn;
		}

		/// <summary>
		/// Do the infos in the panel representg an active and correct connection to the database?
		/// </summary>
		/// <returns>yes or no</returns>
		public override bool ConnectionOk () {
			bool inputOk = InputOk();
			bool checkOk = inputOk;
			// Incomplete input on an optional connection counts as ok without any connection
			// attempt, e.g. an empty service with ConnectionMandatory false returns true.
			if  (!checkOk && !this.ConnectionMandatory) {
				// undefined information of oracle are ok
				checkOk = true; 
			}
			if (inputOk) {
				// With complete input, only a successful test open can make the result true.
				checkOk = false; // default
				this.Cursor = Cursors.WaitCursor;
				// Repainting shows the wait cursor before the blocking open.
				this.Refresh(); // shows new cursor
				JcOracleConnection con = new JcOracleConnection (Service, Username, Password);
				try {
					try {
						TryConnection(con);
						checkOk = true;
					}
					catch (System.Data.OracleClient.OracleException x) {
						jcTextBoxService.Focus();
						// Oracle errors are rewrapped as a warning with the connection string so
						// the outer catch reports them; other exception types pass through after
						// the finally block.
						throw new JcException(JcErrorLevel.Warning, "", x, con.ConnectionString);
					}
				}
				catch (JcException x) {
					JcContext.SetStatus (x.Message);
					JcContext.MessageBoxOkWarning (x.FullMessage);
				}
				finally {
					this.Cursor = Cursors.Default;
					this.Refresh(); // shows new cursor
					if (con != null) {
						con.Dispose();
					}

				}
			}
			return checkOk;
		}

		private void TryConnection (JcOracleConnection con) {
			JcContext.SetStatus ("Überprüfe Verbindung zu " + Service);
			// The connection is only opened and closed here; the caller disposes it.
			con.Open();
			con.Close();
			JcContext.SetStatus ("Verbindung zu " + Service + " überprüft");
		}

		public override bool CreateDatabase () {
			// No database is created here; the result is always false.
			bool rtn = false;
			return rtn;
		}
		public override JcDbConnection CreateConnection () {
			JcOracleConnection rtn = null;

			// Complete input with a failed test returns null, as does incomplete input on a
			// mandatory connection.
			if (InputOk()) {
				if (ConnectionOk()) {
					rtn = new JcOracleConnection (Service, Username, Password);
				}
			}
			else {
				if (!this.ConnectionMandatory) {
					bool createIt = true;
					// The prompt appears only while UserNotified is false; OK sets it, so later
					// calls skip the prompt, and Cancel returns null.
					if (!this.UserNotified) {
						createIt = (JcContext.MessageBoxOkCancelWarning (
						"Die Verbindung mit der " + this.DatabaseText + 
						" ist noch nicht konfiguriert.\nWollen Sie dennoch fortesetzen?")
							== DialogResult.OK);
						if (createIt) {
							this.UserNotified = true;
						}
					}
					if (createIt) {
						rtn = new JcOracleConnection (Service, Username, Password);
					}
				}
			}

			return rtn;
		}

		#endregion

		#region Parameter Sets
		public override void SetParameterSet (JcDbParameterSet parSet) {
			// Only Oracle parameter sets carry a service; for other sets the current service text
			// stays.
			if (parSet is JcOracleParameterSet) {
				JcOracleParameterSet ps = (JcOracleParameterSet)parSet;

				this.Service = ps.Service;
			}
			base.SetParameterSet (parSet);
		}

		protected override JcDbParameterSet NewParameterSet () {
			JcDbParameterSet rtn = new JcSqlParameterSet ();
			return rtn;
		}

		public override JcDbParameterSet CreateParameterSet() {
			JcOracleParameterSet rtn = (JcOracleParameterSet)this.NewParameterSet();

			rtn.Username = this.Username;
			rtn.Password = this.Password;
			rtn.Service = this.Service;
			rtn.DbKey = this.DbKey;

			return rtn;
		}
		#endregion

	}

}
