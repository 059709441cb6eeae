/*
 * Dialog for editing and testing a database connection. On initialisation it asks the overridable
 * CreateDbConfigurationPanel for a panel matching DbType, docks that panel in panelMain and loads
 * its settings for DbKey. Both DbType and DbKey must therefore be set before the form is
 * initialised. Pressing OK closes the dialog only when the panel reports a working connection; the
 * configuration is then saved and the new connection is available through Connection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Dialogformular zum Erfassen einer Datenbankverbindung
	/// </summary>
	public class JcDialogFormDbConfiguration : JcDialogForm
	{
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelMain;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Datenbankverbindung
        /// </summary>
        private JcDbConnection connection;

        /// <summary>
        /// Datenbankeditor-Panel
        /// </summary>
        private JcDataPanelDbConfigurationBase dbConfigurationPanel;

        /// <summary>
        /// Datenbanktyp
        /// </summary>
        private JcDbType dbType = JcDbType.MsSql;

        /// <summary>
        /// Key of the connection settings, handed to the panel before it is initialised and loaded.
        /// </summary>
        private string dbKey = "";

        #region Konstruktor und Dispose

		public JcDialogFormDbConfiguration()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

        /// <summary>
        /// Bereinigt alle verwendeten Ressourcen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion

		#region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Methode fur die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDialogFormDbConfiguration));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelMain = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(192, 128);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(264, 128);
            this.buttonCancel.Name = "buttonCancel";
            // 
            // c1CommandLinkSaveSettings
            // 
            this.c1CommandLinkSaveSettings.Text = "Formulareinstellungen speichern";
            this.c1CommandLinkSaveSettings.ToolTipText = "";
            // 
            // c1CommandLinkResetForm
            // 
            this.c1CommandLinkResetForm.Text = "Formulareinstellungen zurücksetzen";
            this.c1CommandLinkResetForm.ToolTipText = "";
            // 
            // c1CommandLinkSaveDefaults
            // 
            this.c1CommandLinkSaveDefaults.Text = "Formulareinstellungen als Standard speichern";
            this.c1CommandLinkSaveDefaults.ToolTipText = "";
            // 
            // c1CommandLinkClose
            // 
            this.c1CommandLinkClose.Text = "Schliessen";
            this.c1CommandLinkClose.ToolTipText = "";
            // 
            // imageList1616
            // 
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            // 
            // imageList2424
            // 
            this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.panelMain);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(332, 120);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // panelMain
            // 
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelMain.Location = new System.Drawing.Point(3, 16);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(326, 101);
            this.panelMain.TabIndex = 0;
            // 
            // JcDialogFormDbConfiguration
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(338, 160);
            this.Controls.Add(this.groupBox1);
            this.Name = "JcDialogFormDbConfiguration";
            this.Text = "JcDialogFormDbConfiguration";
            this.Load += new System.EventHandler(this.JcDialogFormDbConfiguration_Load);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		#region Initialisierung Formular
		/// <summary>
		/// Initialisierung des Formulars
		/// </summary>
		protected override void InitializeJcForm()
		{
			// This runs only while Initialised is false, and the panel is built before
			// base.InitializeJcForm is called.
			if (!Initialised)
			{
				InitDbConfigurationPanel();
				// This replaces the designer placeholder text of the group box.
				groupBox1.Text = "Verbindungsparameter";
				base.InitializeJcForm();
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Datenbanktyp
		/// </summary>
		public JcDbType DbType
		{
			get
			{
				return dbType;
			}
			set
			{
				dbType=value;
			}
		}

		/// <summary>
		/// Datenbankverbindung
		/// </summary>
		public JcDbConnection Connection
		{
			get
			{
				return connection;
			}
			set
			{
				connection=value;
			}
		}

		/// <summary>
		/// Schlüssel der Datenbankverbindung
		/// </summary>
		public string DbKey
		{
			get
			{
				return dbKey;
			}
			set
			{
				dbKey=value;
			}
		}

		/// <summary>
		/// DatenbankPanel: 
		/// Datenbanktypspezifisches Control
		/// für die Eingabe von Datenbankverbindungsdaten.
		/// </summary>
		public JcDataPanelDbConfigurationBase DbConfigurationPanel
		{
			get
			{
				return dbConfigurationPanel;
			}
			set
			{
				dbConfigurationPanel=value;
			}
		}
		#endregion

		#region CreateDbConfigurationPanel
		/// <summary>
		/// Erzeugen des datenbanktypspezifischen DbConfigurationPanels
		/// </summary>
		protected virtual JcDataPanelDbConfigurationBase CreateDbConfigurationPanel()
		{
			// Only MsSql gets a panel and every other DbType throws, so a subclass must override
			// this method to support further types. If an override returns null, panelMain stays
			// empty.
			JcDataPanelDbConfigurationBase result =null;
			switch(DbType)
			{
				case JcDbType.MsSql: 
				{
					result = new JcDataPanelSqlDbConfiguration();    
					result.AllowCreateDatabase=true;  
					// The window title is set here rather than in InitializeJcForm, so it follows
					// the chosen database type.
					this.Text = "MS Sql Server Verbindung bearbeiten";
					break;             
				}
				default:
				{
					throw new JcException(JcErrorLevel.Error, "InitDbConfigurationPanel für Datenbank-Typ "+DbType.ToString()+" nicht definiert");
				}
			
			}
			return result;
		}
		#endregion

		#region InitDbConfigurationPanel
		/// <summary>
		/// PanelMain mit JcDataPanelDbConfiguration initialisieren
		/// </summary>
		private void InitDbConfigurationPanel()
		{
			JcDataPanelDbConfigurationBase dbPanel =CreateDbConfigurationPanel();
			if (dbPanel!=null)
			{
				// Layout is suspended on the form and on panelMain while the panel is added and
				// configured, and it is resumed in reverse order afterwards.
				SuspendLayout();
				panelMain.SuspendLayout();
				DbConfigurationPanel =dbPanel;
				panelMain.Controls.Add(dbPanel);
				// DbKey must be passed on before InitializeJcControl and LoadDataFromSettings are
				// called, because changing DbKey on the form later does not reach the panel.
				dbPanel.DbKey = DbKey;
				dbPanel.InitializeJcControl(QualifiedName);
				dbPanel.Location = new Point(4, 4);
				dbPanel.Dock = DockStyle.Fill; 
				dbPanel.ShowMessages=true; 
				// The edit and save buttons are hidden because the dialog saves through
				// buttonOK_Click instead.
				dbPanel.ShowEditButton=false;
				dbPanel.ShowSaveButton=false;
				dbPanel.SetViewmode(true);
				dbPanel.LoadDataFromSettings();

				panelMain.ResumeLayout();
				ResumeLayout();
			}

		}
		#endregion

		#region  JcDialogFormDbConfiguration_Load
		/// <summary>
		/// Programm in Entwurfsansicht von Visual Studio wird zugelassen
		/// </summary>
		private void JcDialogFormDbConfiguration_Load(object sender, System.EventArgs e)
		{
			// The check skips LoadLayout in the Visual Studio designer, so the layout is loaded
			// only at run time.
			if (!DesignMode)
			{
				// Formularlayout von Datenbank laden
				LoadLayout();    
			}         
		}
		#endregion

		#region  buttonOK_Click
		/// <summary>
		/// OK Button wurde geklickt
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// DialogResult is reset first so that a failed connection test leaves the dialog open
			// for correction.
			DialogResult =DialogResult.None;
			if (DbConfigurationPanel !=null && DbConfigurationPanel.ConnectionOk())
			{
				DbConfigurationPanel.SaveConfiguration();
				// The new connection is stored in the field behind Connection, which the caller
				// reads after DialogResult.OK.
				connection = DbConfigurationPanel.CreateConnection();
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		#endregion
	}
}
