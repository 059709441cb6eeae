/*
 * A wizard form variant with a header panel above a fill area where one panel per step is shown.
 * Its Step replaces the base one with its own field: it clamps and records PreviousStep in the
 * same way but calls ConfigureView on every assignment and raises no StepChanged. InitializeJcForm
 * docks each StepPanels entry to fill the area, and ShowPanel hides all panels except the chosen
 * one. Layout loading and saving also cover the header panel's size, and without a database
 * connection loading only sets the title. Subclasses override SetHeader to supply the header text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace BelvaRia
{
	public class JcWizardFormHeaderBase : JcWizardForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Panel panelMain;
		protected System.Windows.Forms.Panel panelSteps;
		private System.Windows.Forms.Splitter splitter1;
		protected JcDataPanelHeader jcDataPanelHeader1;
		/// <summary>
		/// Own step field used by the overriding Step; the base class field is not touched by this
		/// class's Step.
		/// </summary>
		private int step = -1;
		private JcControlCollection stepPanels = new JcControlCollection();

		////////////////////////////////////////////////////////////////////////////
		// Constructor
		////////////////////////////////////////////////////////////////////////////
		public JcWizardFormHeaderBase()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Turned off here, so settings are stored only when SaveLayout is called.
			this.AutoSaveSettings = false;
		}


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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcWizardFormHeaderBase));
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelSteps = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.jcDataPanelHeader1 = new JcDataPanelHeader();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(400, 284);
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Location = new System.Drawing.Point(192, 284);
			this.buttonPrevious.Name = "buttonPrevious";
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(296, 284);
			this.buttonNext.Name = "buttonNext";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 316);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(476, 22);
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Width = 460;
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
			// panelMain
			// 
			this.panelMain.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.panelMain.Controls.Add(this.panelSteps);
			this.panelMain.Controls.Add(this.splitter1);
			this.panelMain.Controls.Add(this.jcDataPanelHeader1);
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(476, 272);
			this.panelMain.TabIndex = 7;
			// 
			// panelSteps
			// 
			this.panelSteps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSteps.Location = new System.Drawing.Point(0, 76);
			this.panelSteps.Name = "panelSteps";
			this.panelSteps.Size = new System.Drawing.Size(476, 196);
			this.panelSteps.TabIndex = 3;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 68);
			this.splitter1.MinExtra = 5;
			this.splitter1.MinSize = 5;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(476, 8);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// jcDataPanelHeader1
			// 
			this.jcDataPanelHeader1.BaseKey = "JcWizardForm";
			this.jcDataPanelHeader1.Caption = "";
			this.jcDataPanelHeader1.CaptionHeight = 28;
			this.jcDataPanelHeader1.ControlName = "JcDataPanelHeader";
			this.jcDataPanelHeader1.Dock = System.Windows.Forms.DockStyle.Top;
			this.jcDataPanelHeader1.Explanation = "";
			this.jcDataPanelHeader1.CaptionFromSettings = false;
			this.jcDataPanelHeader1.ExplanationFromSettings = true;
			this.jcDataPanelHeader1.Initialised = false;
			this.jcDataPanelHeader1.Location = new System.Drawing.Point(0, 0);
			this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
			this.jcDataPanelHeader1.Size = new System.Drawing.Size(476, 68);
			this.jcDataPanelHeader1.SourceDataTable = null;
			this.jcDataPanelHeader1.TabIndex = 1;
			// 
			// JcWizardFormHeaderBase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(476, 338);
			this.Controls.Add(this.panelMain);
			this.Name = "JcWizardFormHeaderBase";
			this.Load += new System.EventHandler(this.JcWizardFormHeaderBase_Load);
			this.Controls.SetChildIndex(this.buttonNext, 0);
			this.Controls.SetChildIndex(this.buttonPrevious, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.statusBar1, 0);
			this.Controls.SetChildIndex(this.panelMain, 0);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////
		// Settings
		////////////////////////////////////////////////////////////////////////////

		public override void LoadLayout()
		{
			// Without a database connection, no stored layout is read and only the title is set.
			if (JcContext.Connection == null)
			{
				// Fallback: Kein Layout laden, wenn keine Datenbankverbindung besteht
				Text = FormText;

			}
			else
			{
				base.LoadLayout();
				LoadControlSize(jcDataPanelHeader1, true);
			}
            
		}

		
		public override void SaveLayout(bool saveDefault)
		{
			base.SaveLayout(saveDefault);


			// Teilelemente speichern...
			string mode = saveDefault ? "server" : "user";
			SaveControlSize(jcDataPanelHeader1, mode, true);
			
		}



		////////////////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////////////////
		public override int Step
		{
			get { return step; }
			set 
			{ 
				if (value > MaxStep) {value = MaxStep;}
				if (value < MinStep) {value = MinStep;}
				// ConfigureView runs even when the value is unchanged, so assigning the same step
				// again refreshes the view.
				if (value != step)
				{
					PreviousStep = step;
				}
				step = value; 
				ConfigureView();
			}
		}
		
		public JcControlCollection StepPanels
		{
			get { return stepPanels; }
			set
			{
				stepPanels = value;
			}
		}

		protected override void InitializeJcForm()
		{
			if (!Initialised) 
			{
				// The header panel is initialised with its own qualified key before the base form
				// initialises.
				jcDataPanelHeader1.InitializeJcControl(QualifiedKey("HeaderPanel"));


				base.InitializeJcForm();

				// Only the panels in StepPanels at first initialisation get fill docking; panels
				// added later are not docked here.
				foreach (Control ctl in this.StepPanels)
				{
					ctl.Dock = DockStyle.Fill;
				}
			}
		}

		////////////////////////////////////////////////////////////////////////////
		// EventHandler
		////////////////////////////////////////////////////////////////////////////
		
		private void JcWizardFormHeaderBase_Load(object sender, System.EventArgs e)
		{
		}


		protected virtual void SetHeader(int step, string explanation)
		{
			// The default caption is a placeholder text, and the step argument is not used.
			string caption = "SetHeader Überschreiben";
			jcDataPanelHeader1.Explanation = explanation;
			jcDataPanelHeader1.Caption = caption;
		}


		protected void ShowPanel(int step)
		{
			JcControlCollection tabs = this.StepPanels;
			foreach (Control c in tabs)
			{
				c.Hide();
			}

	
			// Step numbers are 1-based, so step 2 shows StepPanels[1]; step 0 or a number above
			// Count leaves every panel hidden.
			if ((tabs.Count >= step) && (step > 0))
			{
				Control c = (Control)StepPanels[step - 1];
                c.Show();
			}
		}
	}
}
