/*
 * Lays out the tree form as a left column and a right area separated by a vertical splitter. The
 * left column is divided again into top, main and bottom parts by two horizontal splitters.
 * LoadLayout restores the left width and two left heights from form settings, and InitializeJcForm
 * hooks resize events so that later changes are reported through OnControlResize.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDbTreeForm.
	/// </summary>
	public class JcDbTreeForm : JcDbTreeFormBase
	{
		protected System.Windows.Forms.Panel panelLeft;
		protected System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.Panel panelRight;
		protected System.Windows.Forms.Splitter splitterLeft1;
		private System.Windows.Forms.Panel panelLeftTop1;
		protected System.Windows.Forms.Panel panelLeftBottom1;
		private System.Windows.Forms.Splitter splitterLeft2;
		protected System.Windows.Forms.Panel panelLeftBottom2;
		protected System.Windows.Forms.Panel panelLeftMain;
		private System.ComponentModel.IContainer components;

		#region Initialisierung

		/// <summary>
		/// Initialisiert die Klasse
		/// </summary>
		public JcDbTreeForm()
		{
			//
			// Required for Windows Form Designer support
			//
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDbTreeForm));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelLeftBottom1 = new System.Windows.Forms.Panel();
            this.panelLeftMain = new System.Windows.Forms.Panel();
            this.splitterLeft2 = new System.Windows.Forms.Splitter();
            this.panelLeftBottom2 = new System.Windows.Forms.Panel();
            this.splitterLeft1 = new System.Windows.Forms.Splitter();
            this.panelLeftTop1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.panelLeftBottom1.SuspendLayout();
            this.SuspendLayout();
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
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelLeftBottom1);
            this.panelLeft.Controls.Add(this.splitterLeft1);
            this.panelLeft.Controls.Add(this.panelLeftTop1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(250, 405);
            this.panelLeft.TabIndex = 0;
            // 
            // panelLeftBottom1
            // 
            this.panelLeftBottom1.Controls.Add(this.panelLeftMain);
            this.panelLeftBottom1.Controls.Add(this.splitterLeft2);
            this.panelLeftBottom1.Controls.Add(this.panelLeftBottom2);
            this.panelLeftBottom1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeftBottom1.Location = new System.Drawing.Point(0, 12);
            this.panelLeftBottom1.Name = "panelLeftBottom1";
            this.panelLeftBottom1.Size = new System.Drawing.Size(250, 393);
            this.panelLeftBottom1.TabIndex = 3;
            // 
            // panelLeftMain
            // 
            this.panelLeftMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeftMain.Location = new System.Drawing.Point(0, 0);
            this.panelLeftMain.Name = "panelLeftMain";
            this.panelLeftMain.Size = new System.Drawing.Size(250, 381);
            this.panelLeftMain.TabIndex = 3;
            // 
            // splitterLeft2
            // 
            this.splitterLeft2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterLeft2.Location = new System.Drawing.Point(0, 381);
            this.splitterLeft2.MinExtra = 0;
            this.splitterLeft2.MinSize = 8;
            this.splitterLeft2.Name = "splitterLeft2";
            this.splitterLeft2.Size = new System.Drawing.Size(250, 8);
            this.splitterLeft2.TabIndex = 2;
            this.splitterLeft2.TabStop = false;
            // 
            // panelLeftBottom2
            // 
            this.panelLeftBottom2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelLeftBottom2.Location = new System.Drawing.Point(0, 389);
            this.panelLeftBottom2.Name = "panelLeftBottom2";
            this.panelLeftBottom2.Size = new System.Drawing.Size(250, 4);
            this.panelLeftBottom2.TabIndex = 1;
            // 
            // splitterLeft1
            // 
            this.splitterLeft1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterLeft1.Location = new System.Drawing.Point(0, 4);
            this.splitterLeft1.MinExtra = 0;
            this.splitterLeft1.MinSize = 4;
            this.splitterLeft1.Name = "splitterLeft1";
            this.splitterLeft1.Size = new System.Drawing.Size(250, 8);
            this.splitterLeft1.TabIndex = 2;
            this.splitterLeft1.TabStop = false;
            // 
            // panelLeftTop1
            // 
            this.panelLeftTop1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLeftTop1.Location = new System.Drawing.Point(0, 0);
            this.panelLeftTop1.Name = "panelLeftTop1";
            this.panelLeftTop1.Size = new System.Drawing.Size(250, 4);
            this.panelLeftTop1.TabIndex = 1;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(250, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(8, 405);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(258, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(429, 405);
            this.panelRight.TabIndex = 2;
            // 
            // JcDbTreeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
            this.ClientSize = new System.Drawing.Size(687, 405);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelLeft);
            this.Name = "JcDbTreeForm";
            this.Text = "JcDbTreeForm";
            this.Load += new System.EventHandler(this.JcDbTreeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.panelLeftBottom1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #endregion

        #region Universal

		private void JcDbTreeForm_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Stellt das Layout des Formulars und der Datenbankpanels auf Basis der
		/// Formulareübergreifenden und Formularspezifischen Einstellungen wieder her
		/// </summary>
		public override void LoadLayout()
		{
			// RememberControlSizes stays off while the stored sizes are applied and is switched
			// back on afterwards. Each size passes its current value, as a string, as the default
			// to FormSetting, and Convert.ToInt32 throws if the stored value is not numeric.
			base.LoadLayout ();
		   
			// Bis XP-Style geklärt ist, wird die Größe nicht gesichert,
			RememberControlSizes=false;
			// Anzeigebereiche-Layout testen
			panelLeft.Width=Convert.ToInt32 (FormSetting (QualifiedKey ("panelLeft", "Width", ""), panelLeft.Width.ToString()));
			panelLeftTop1.Height=Convert.ToInt32 (FormSetting (QualifiedKey ("panelLeftTop1", "Height", ""), panelLeftTop1.Height.ToString()));
			panelLeftBottom2.Height=Convert.ToInt32 (FormSetting (QualifiedKey ("panelLeftBottom2", "Height", ""), panelLeftBottom2.Height.ToString()));
			RememberControlSizes=true;
		}

		/// <summary>
		/// Initialisiert das Formular
		/// </summary>
		protected override void InitializeJcForm()
		{
			if (!Initialised)
			{
				// The handlers are attached before the base initialisation and only while the form
				// is not Initialised. panelLeft goes through panel_HorizontalResize and the two
				// left panels through panel_VerticalResize, matching the width and heights
				// restored in LoadLayout.
				panelLeft.Resize+=new EventHandler(panel_HorizontalResize);
				panelLeftTop1.Resize+=new EventHandler(panel_VerticalResize);
				panelLeftBottom2.Resize+=new EventHandler(panel_VerticalResize);

				base.InitializeJcForm ();
			}
		}

		#region Eventhandler

		private void panel_HorizontalResize(object sender, EventArgs e)
		{
			OnControlResize (sender, "", false, true);
		}
		
		private void panel_VerticalResize(object sender, EventArgs e)
		{
			OnControlResize (sender, "", true, false);
		}

		#endregion

        #endregion
	}
}
