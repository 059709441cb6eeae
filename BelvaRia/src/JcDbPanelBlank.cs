/*
 * A data panel whose whole content is a header control filling a docked main panel. Initialization
 * and layout saving go to that header first, then to the base panel.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDbPanelBlank.
	/// </summary>
	public class JcDbPanelBlank : BelvaRia.JcDbPanel
	{
		private System.Windows.Forms.Panel panelMain;


		/// <summary>
		/// Required designer variable.
		/// </summary>
    private BelvaRia.JcDataPanelHeader jcDataPanelHeader1;
    private System.ComponentModel.IContainer components;

		public JcDbPanelBlank()
		{
			// This call is required by the Windows.Forms Designer.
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
			// The base class gets the dispose call whether or not disposing is true.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent()
    {
      this.panelMain = new System.Windows.Forms.Panel();
      this.jcDataPanelHeader1 = new BelvaRia.JcDataPanelHeader();
      ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
      this.panelMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelMain
      // 
      this.panelMain.Controls.Add(this.jcDataPanelHeader1);
      this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelMain.Location = new System.Drawing.Point(0, 0);
      this.panelMain.Name = "panelMain";
      this.panelMain.Size = new System.Drawing.Size(460, 76);
      this.panelMain.TabIndex = 0;
      // 
      // jcDataPanelHeader1
      // 
      this.jcDataPanelHeader1.BaseKey = "JcDbPanel";
      this.jcDataPanelHeader1.Caption = "";
      this.jcDataPanelHeader1.CaptionFromSettings = false;
      this.jcDataPanelHeader1.CaptionHeight = 28;
      this.jcDataPanelHeader1.ControlName = "JcDataPanelHeader";
      this.jcDataPanelHeader1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.jcDataPanelHeader1.Explanation = "";
      this.jcDataPanelHeader1.ExplanationFromSettings = true;
      this.jcDataPanelHeader1.Initialised = false;
      this.jcDataPanelHeader1.Location = new System.Drawing.Point(0, 0);
      this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
      this.jcDataPanelHeader1.Size = new System.Drawing.Size(460, 76);
      this.jcDataPanelHeader1.SourceDataTable = null;
      this.jcDataPanelHeader1.TabIndex = 0;
      // 
      // JcDbPanelBlank
      // 
      this.Controls.Add(this.panelMain);
      this.Name = "JcDbPanelBlank";
      this.Size = new System.Drawing.Size(460, 76);
      ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
      this.panelMain.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion

		/// <summary>
		/// Returns the header created in InitializeComponent; it is the same instance for the
		/// panel's whole lifetime.
		/// </summary>
		public JcDataPanelHeader HeaderPanel
		{
			get
			{
				return this.jcDataPanelHeader1;
			}
		}

		public override void InitializeJcControl()
		{
			if (!this.Initialised)
			{
				// The header is initialized with this panel's qualified name before the base
				// initialization runs, and both steps are skipped while Initialised is true.
				this.jcDataPanelHeader1.InitializeJcControl(this.QualifiedName);
				base.InitializeJcControl();
			}
		}

		public override void SaveLayout(BelvaRia.JcDomain domain)
		{
			// The header saves its layout to the same domain first, then the base panel saves its
			// own.
			this.jcDataPanelHeader1.SaveLayout(domain);
			base.SaveLayout (domain);
		}
	}
}
