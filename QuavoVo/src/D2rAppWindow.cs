/*
 * Main window of the import tool, built on the framework's single-document window, with one
 * import-options panel filling the lower area. Loading the window prepares the panel's race
 * database. InitializeJcForm runs its set-up once and then turns on login. The OK button asks the
 * panel for an import process, runs it, and saves the panel's options back to settings only when
 * the run was not cancelled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BelvaRia;

namespace QuavoVo
{
    /// <summary>
    /// Summary description for D2rAppWindow.
    /// </summary>
    public class D2rAppWindow : JcAppWindowSdi
    {
        private D2rDataPanelImportOptions d2rDataPanelImportOptions1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the running import only for the duration of OnButtonOkClicked and is null
        /// otherwise. Execute calls Application.DoEvents, so a second OK click can arrive during a
        /// run; the null check makes that click do nothing.
        /// </summary>
        private D2rImportProcess importProcess;

        public D2rAppWindow()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.ShowStatusPanelConnection2 = false;


        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(D2rAppWindow));
            this.d2rDataPanelImportOptions1 = new QuavoVo.D2rDataPanelImportOptions();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBottom1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1LabelLizenz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1ToolBar1
            // 
            this.c1ToolBar1.Name = "c1ToolBar1";
            this.c1ToolBar1.Size = new System.Drawing.Size(552, 24);
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(552, 600);
            // 
            // panelBottom
            // 
            this.panelBottom.Location = new System.Drawing.Point(0, 568);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(552, 32);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 564);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(552, 4);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(408, 4);
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(480, 4);
            this.buttonCancel.Name = "buttonCancel";
            // 
            // panelTop
            // 
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(552, 564);
            // 
            // panelTop1
            // 
            this.panelTop1.Name = "panelTop1";
            this.panelTop1.Size = new System.Drawing.Size(552, 4);
            // 
            // splitter2
            // 
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(552, 3);
            // 
            // panelBottom1
            // 
            this.panelBottom1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.d2rDataPanelImportOptions1});
            this.panelBottom1.Name = "panelBottom1";
            this.panelBottom1.Size = new System.Drawing.Size(552, 557);
            // 
            // c1LabelLizenz
            // 
            this.c1LabelLizenz.Location = new System.Drawing.Point(0, 4);
            this.c1LabelLizenz.Name = "c1LabelLizenz";
            this.c1LabelLizenz.Size = new System.Drawing.Size(404, 28);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 630);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(552, 24);
            // 
            // statusBarPanelStatus
            // 
            this.statusBarPanelStatus.Width = 118;
            // 
            // imageList1616
            // 
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            // 
            // imageList2424
            // 
            this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
            // 
            // d2rDataPanelImportOptions1
            // 
            this.d2rDataPanelImportOptions1.AllowUpdate = true;
            this.d2rDataPanelImportOptions1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.d2rDataPanelImportOptions1.BaseKey = "JcAppWindowSdi";
            this.d2rDataPanelImportOptions1.ControlName = "D2rDataPanelImportOptions";
            this.d2rDataPanelImportOptions1.ImportPilotsAttributes = false;
            this.d2rDataPanelImportOptions1.ImportPilotsGlider = false;
            this.d2rDataPanelImportOptions1.ImportPilotsNumber = false;
            this.d2rDataPanelImportOptions1.ImportPilotsOrigin = false;
            this.d2rDataPanelImportOptions1.Initialised = false;
            this.d2rDataPanelImportOptions1.InsertOnly = false;
            this.d2rDataPanelImportOptions1.Location = new System.Drawing.Point(4, 4);
            this.d2rDataPanelImportOptions1.Name = "d2rDataPanelImportOptions1";
            this.d2rDataPanelImportOptions1.Size = new System.Drawing.Size(544, 552);
            this.d2rDataPanelImportOptions1.SourceDataTable = null;
            this.d2rDataPanelImportOptions1.TabIndex = 0;
            // 
            // D2rAppWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(552, 654);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "D2rAppWindow";
            this.Load += new System.EventHandler(this.D2rAppWindow_Load);
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelBottom1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1LabelLizenz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public override void SetStatusBarPanels()
        {
            base.SetStatusBarPanels();
            // The user panel is added to the status bar only while DoLogin is false.
            if (!this.DoLogin)
            {
                this.statusBar1.Panels.Add(this.statusBarPanelUser);
            }
        }

        protected override void InitializeJcForm()
        {
            // The Initialised guard keeps the base set-up and the panel's InitializeJcControl from
            // running twice; DoLogin is switched on only after both have run.
            if (!this.Initialised)
            {
                base.InitializeJcForm();
                this.d2rDataPanelImportOptions1.InitializeJcControl(this.QualifiedName);
                this.DoLogin = true;
            }
        }

        protected override string DefaultUserName()
        {
            return "Nicht eingeloggt";
        }


        private void D2rAppWindow_Load(object sender, System.EventArgs e)
        {
            this.d2rDataPanelImportOptions1.InitRaceDb();
        }

        protected override void OpenAboutForm()
        {
            using (JcAboutForm form = new JcAboutForm())
                form.ShowDialog();
        }

        #region OnButtonOkClicked

        protected override void OnButtonOkClicked(object sender, System.EventArgs e)
        {
            // if there's currently no active process
            if (importProcess == null)
            {
                // The panel can return null, for example when its options do not yield a process;
                // then nothing runs.
                D2rImportProcess newimportProcess = this.d2rDataPanelImportOptions1.CreateImportProcess();
                if (newimportProcess != null)
                {
                    importProcess = newimportProcess;
                    importProcess.Execute();
                    // Execute sets Cancel when the user declines or when any exception occurs, so
                    // a failed or aborted import leaves the stored options unchanged.
                    if (!importProcess.Cancel)
                    {
                        this.d2rDataPanelImportOptions1.SaveDataToSettings();
                    }
                }
                // Reset on every path, including when no process was created, so the next click
                // starts a new import.
                importProcess = null;
            }
        }

        #endregion OnButtonOkClicked

        #region NewUser

        public override JcUser NewUser()
        {
            return new D2rUser();
        }

        #endregion
    }
}
