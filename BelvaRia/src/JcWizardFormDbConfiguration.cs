/*
 * A database configuration wizard form that puts a multi-database configuration panel onto the
 * first step panel of its base wizard. InitializeJcForm gives that panel to the base class through
 * DbConfigurationPanel and then runs the base initialization, doing both only while the form is
 * not yet initialised.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace BelvaRia
{
	/// <summary>
	/// Wizard zur Konfiguration von Datenbanken
	/// </summary>
  public class JcWizardFormDbConfiguration : BelvaRia.JcWizardFormDbConfigurationBase
  {	
  	/// <summary>
  	/// Created in InitializeComponent and added to panelStep0; this same instance becomes
  	/// DbConfigurationPanel.
  	/// </summary>
  	private BelvaRia.JcDataPanelMultiDbConfiguration jcDataPanelMultiDbConfiguration1;
    private System.ComponentModel.IContainer components;

	  public JcWizardFormDbConfiguration()
		{
            // Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcWizardFormDbConfiguration));
			this.jcDataPanelMultiDbConfiguration1 = new BelvaRia.JcDataPanelMultiDbConfiguration();
			this.panelStep0.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.panelSteps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();

			this.SuspendLayout();		

			this.panelStep0.Controls.Add(jcDataPanelMultiDbConfiguration1);
			this.panelStep0.Name = "panelStep0";
			this.panelStep1.Name = "panelStep1";
			this.panelStep2.Name = "panelStep2";
			this.panelStep2.Size = new System.Drawing.Size(356, 120);
			this.panelMain.Name = "panelMain";
			this.panelSteps.Name = "panelSteps";
			this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
			this.buttonCancel.Name = "buttonCancel";
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonNext.Name = "buttonNext";
			this.statusBar1.Name = "statusBar1";
			this.c1CommandLinkSaveSettings.ToolTipText = "";
			this.c1CommandLinkResetForm.ToolTipText = "";
			this.c1CommandLinkSaveDefaults.ToolTipText = "";
			this.c1CommandLinkClose.ToolTipText = "";
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			// 
			// jcDataPanelMultiDbConfiguration1
			// 
			this.jcDataPanelMultiDbConfiguration1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcDataPanelMultiDbConfiguration1.BaseKey = "JcWizardFormDbConfigurationBase";
			this.jcDataPanelMultiDbConfiguration1.ControlName = "JcDataPanelMultiDbConfiguration";
			this.jcDataPanelMultiDbConfiguration1.Initialised = false;
			this.jcDataPanelMultiDbConfiguration1.Location = new System.Drawing.Point(16, 0);
			this.jcDataPanelMultiDbConfiguration1.Name = "jcDataPanelMultiDbConfiguration1";
			this.jcDataPanelMultiDbConfiguration1.ReferenceConnection = null;
			this.jcDataPanelMultiDbConfiguration1.Size = new System.Drawing.Size(348, 152);
			this.jcDataPanelMultiDbConfiguration1.SourceDataTable = null;
			this.jcDataPanelMultiDbConfiguration1.SysDataDifferentConnection = false;
			this.jcDataPanelMultiDbConfiguration1.SysDataDifferentDatabase = false;
			this.jcDataPanelMultiDbConfiguration1.SysDataSameConnection = false;
			this.jcDataPanelMultiDbConfiguration1.SysDataSameDatabase = false;
			this.jcDataPanelMultiDbConfiguration1.SysDataSameHost = false;
			this.jcDataPanelMultiDbConfiguration1.SysDataSameUser = false;
			this.jcDataPanelMultiDbConfiguration1.TabIndex = 0;
			// 
			// JcWizardFormDbConfiguration
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(476, 338);
			this.Name = "JcWizardFormDbConfiguration";
			this.panelStep0.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.panelSteps.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void InitializeJcForm()
		{
			if (!this.Initialised)
			{
				// Assigned before the base call so the base initialization already runs with this
				// panel set.
				this.DbConfigurationPanel= jcDataPanelMultiDbConfiguration1;
				base.InitializeJcForm ();
			}

		}

	}
}
