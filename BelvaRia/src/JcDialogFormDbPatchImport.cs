/*
 * Dialog that imports a database patch. It hosts a dump panel switched to patch mode, loads the
 * panel's content when the form is initialised and again when OK is pressed, then executes the
 * patch and reports the outcome in a message box. The OK handler never sets a result other than
 * None, so the dialog stays open after an import attempt.
 */
using System;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Formular zum Importieren einer DB-Patch-Datei
	/// </summary>
    public class JcDialogFormDbPatchImport : JcSizeableDialogFormHeader
    {
        private JcDataPanelXmlDump jcDataPanelXmlDump1;
        private System.ComponentModel.IContainer components;

        public JcDialogFormDbPatchImport()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDialogFormDbPatchImport));
            this.jcDataPanelXmlDump1 = new BelvaRia.JcDataPanelXmlDump();
            this.panelMain.SuspendLayout();
            this.panelMainBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(540, 260);
            // 
            // jcDataPanelHeader1
            // 
            this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
            this.jcDataPanelHeader1.Size = new System.Drawing.Size(540, 72);
            // 
            // panelMainBottom
            // 
            this.panelMainBottom.Controls.Add(this.jcDataPanelXmlDump1);
            this.panelMainBottom.Location = new System.Drawing.Point(0, 76);
            this.panelMainBottom.Name = "panelMainBottom";
            this.panelMainBottom.Size = new System.Drawing.Size(540, 184);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(388, 266);
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(460, 266);
            this.buttonCancel.Name = "buttonCancel";
            // 
            // c1CommandLinkSaveSettings
            // 
            this.c1CommandLinkSaveSettings.ToolTipText = "";
            // 
            // c1CommandLinkResetForm
            // 
            this.c1CommandLinkResetForm.ToolTipText = "";
            // 
            // c1CommandLinkSaveDefaults
            // 
            this.c1CommandLinkSaveDefaults.ToolTipText = "";
            // 
            // c1CommandLinkClose
            // 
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
            // jcDataPanelXmlDump1
            // 
            this.jcDataPanelXmlDump1.AllowUpdate = true;
            this.jcDataPanelXmlDump1.BaseKey = "JcSizeableDialogFormHeader";
            this.jcDataPanelXmlDump1.Caption = "Datenbankobjekte";
            this.jcDataPanelXmlDump1.ControlName = "JcDataPanelXmlDump";
            this.jcDataPanelXmlDump1.DumpType = BelvaRia.JcXmlDumpType.Dump;
            this.jcDataPanelXmlDump1.FileName = "";
            this.jcDataPanelXmlDump1.Filter = "";
            this.jcDataPanelXmlDump1.Initialised = false;
            this.jcDataPanelXmlDump1.Location = new System.Drawing.Point(12, 16);
            this.jcDataPanelXmlDump1.Name = "jcDataPanelXmlDump1";
            this.jcDataPanelXmlDump1.Size = new System.Drawing.Size(420, 164);
            this.jcDataPanelXmlDump1.SourceDataTable = null;
            this.jcDataPanelXmlDump1.TabIndex = 0;
            this.jcDataPanelXmlDump1.XmlDump = null;
            // 
            // JcDialogFormDbPatchImport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
            this.ClientSize = new System.Drawing.Size(540, 298);
            this.Name = "JcDialogFormDbPatchImport";
            this.Load += new System.EventHandler(this.JcDialogFormDbPatchImport_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMainBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Initialisierung des Formulars
        /// </summary>
        protected override void InitializeJcForm()
        {
            // The setup runs only while Initialised is false, and base.InitializeJcForm is called
            // last, after the panel is configured.
            if (!Initialised)
            {
                FormText = "Datenbank Patch importieren";

				Text = FormText;
				jcDataPanelHeader1.CaptionFromSettings=false;
				jcDataPanelHeader1.Caption="Datenbank Patch importieren";
				jcDataPanelHeader1.ExplanationFromSettings =false;
				jcDataPanelHeader1.Explanation =
					"Um den erfolgreichen Import zu gewährleisten, stellen bitte Sie sicher, dass "+
					"ausser Ihnen niemand mit dem System arbeitet.\n";
				jcDataPanelXmlDump1.InitializeJcControl(QualifiedName);	
				// This replaces the Dump type set in InitializeComponent, and the cast to
				// JcXmlSqlPatch in OnButtonOkClicked relies on the panel being in patch mode.
				jcDataPanelXmlDump1.DumpType =JcXmlDumpType.Patch;			
				jcDataPanelXmlDump1.Dock =DockStyle.Fill;
				// Alle Objekte werden geladen
				jcDataPanelXmlDump1.InitDump(JcContext.ConfigCheck);

				base.InitializeJcForm();
            }
        }

        private void JcDialogFormDbPatchImport_Load(object sender, System.EventArgs e)
        {
			// Formularlayout von Datenbank laden
			LoadLayout();
        }

		protected override void OnButtonOkClicked(object sender, EventArgs e)
		{
			// Resetting to None cancels any result the click would set, which keeps the dialog
			// open whatever the outcome.
			DialogResult =DialogResult.None;

			// Alle Objekte werden geladen
			jcDataPanelXmlDump1.InitDump(JcContext.ConfigCheck);
			JcXmlSqlPatch patch =(JcXmlSqlPatch)jcDataPanelXmlDump1.XmlDump;
			
			// A patch that already has fatal errors after loading is neither executed nor reported
			// here.
			if (patch !=null && !patch.HasFatalErrors)
			{
				patch.Execute(JcErrorLevel.Warning);	
				if (patch!= null && !patch.HasFatalErrors)
				{
					JcContext.MessageBoxOkInformation("Der Patch wurde erfolgreich importiert.");
				}
				else
				{
					if (patch!= null)
					{
						JcContext.MessageBoxOkWarning("Der Patchimport war nicht erfplgreich.");
					}
				}
			}


		}            

	}
}
