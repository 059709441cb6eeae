/*
 * Lays out a tree screen as a navigation strip on top and, below it, a left column and a right
 * area separated by splitters. The left column is itself split into a top, a main and a bottom
 * panel. LoadLayout restores the left width and three panel heights from per-form settings.
 * InitializeJcForm hooks Resize handlers on the same four panels, which pass each change to
 * OnControlResize as either a width or a height change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDbTreeFormNavbar.
	/// </summary>
	public class JcDbTreeFormNavbar : JcDbTreeFormBase
	{
		protected System.Windows.Forms.Panel panelMain;
		protected System.Windows.Forms.Panel panelMainBottom;
		protected System.Windows.Forms.Splitter splitterNavbar;
		protected System.Windows.Forms.Panel panelMainNavbar;
		protected System.Windows.Forms.Panel panelLeft;
		protected System.Windows.Forms.Panel panelLeftBottom1;
		protected System.Windows.Forms.Panel panelLeftMain;
		private System.Windows.Forms.Splitter splitterLeft2;
		protected System.Windows.Forms.Panel panelLeftBottom2;
		protected System.Windows.Forms.Splitter splitterLeft1;
		private System.Windows.Forms.Panel panelLeftTop1;
		protected System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.Panel panelRight;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public JcDbTreeFormNavbar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		#region Windows Form Designer generated code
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDbTreeFormNavbar));
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelMainBottom = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panelLeftBottom1 = new System.Windows.Forms.Panel();
			this.panelLeftMain = new System.Windows.Forms.Panel();
			this.splitterLeft2 = new System.Windows.Forms.Splitter();
			this.panelLeftBottom2 = new System.Windows.Forms.Panel();
			this.splitterLeft1 = new System.Windows.Forms.Splitter();
			this.panelLeftTop1 = new System.Windows.Forms.Panel();
			this.splitterNavbar = new System.Windows.Forms.Splitter();
			this.panelMainNavbar = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.panelMainBottom.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.panelLeftBottom1.SuspendLayout();
			this.SuspendLayout();
			this.c1CommandLinkSaveSettings.ToolTipText = "";
			this.c1CommandLinkResetForm.ToolTipText = "";
			this.c1CommandLinkSaveDefaults.ToolTipText = "";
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
			this.panelMain.Controls.Add(this.panelMainBottom);
			this.panelMain.Controls.Add(this.splitterNavbar);
			this.panelMain.Controls.Add(this.panelMainNavbar);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(687, 405);
			this.panelMain.TabIndex = 1;
			// 
			// panelMainBottom
			// 
			this.panelMainBottom.Controls.Add(this.panelRight);
			this.panelMainBottom.Controls.Add(this.splitter1);
			this.panelMainBottom.Controls.Add(this.panelLeft);
			this.panelMainBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMainBottom.Location = new System.Drawing.Point(0, 28);
			this.panelMainBottom.Name = "panelMainBottom";
			this.panelMainBottom.Size = new System.Drawing.Size(687, 377);
			this.panelMainBottom.TabIndex = 2;
			// 
			// panelRight
			// 
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRight.Location = new System.Drawing.Point(258, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(429, 377);
			this.panelRight.TabIndex = 3;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(250, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 377);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.panelLeftBottom1);
			this.panelLeft.Controls.Add(this.splitterLeft1);
			this.panelLeft.Controls.Add(this.panelLeftTop1);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(250, 377);
			this.panelLeft.TabIndex = 1;
			// 
			// panelLeftBottom1
			// 
			this.panelLeftBottom1.Controls.Add(this.panelLeftMain);
			this.panelLeftBottom1.Controls.Add(this.splitterLeft2);
			this.panelLeftBottom1.Controls.Add(this.panelLeftBottom2);
			this.panelLeftBottom1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeftBottom1.Location = new System.Drawing.Point(0, 1);
			this.panelLeftBottom1.Name = "panelLeftBottom1";
			this.panelLeftBottom1.Size = new System.Drawing.Size(250, 376);
			this.panelLeftBottom1.TabIndex = 3;
			// 
			// panelLeftMain
			// 
			this.panelLeftMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeftMain.Location = new System.Drawing.Point(0, 0);
			this.panelLeftMain.Name = "panelLeftMain";
			this.panelLeftMain.Size = new System.Drawing.Size(250, 368);
			this.panelLeftMain.TabIndex = 3;
			// 
			// splitterLeft2
			// 
			this.splitterLeft2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterLeft2.Location = new System.Drawing.Point(0, 368);
			this.splitterLeft2.MinExtra = 0;
			this.splitterLeft2.MinSize = 0;
			this.splitterLeft2.Name = "splitterLeft2";
			this.splitterLeft2.Size = new System.Drawing.Size(250, 8);
			this.splitterLeft2.TabIndex = 2;
			this.splitterLeft2.TabStop = false;
			// 
			// panelLeftBottom2
			// 
			this.panelLeftBottom2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelLeftBottom2.Location = new System.Drawing.Point(0, 376);
			this.panelLeftBottom2.Name = "panelLeftBottom2";
			this.panelLeftBottom2.Size = new System.Drawing.Size(250, 0);
			this.panelLeftBottom2.TabIndex = 1;
			// 
			// splitterLeft1
			// 
			this.splitterLeft1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterLeft1.Location = new System.Drawing.Point(0, 0);
			this.splitterLeft1.MinExtra = 0;
			this.splitterLeft1.MinSize = 0;
			this.splitterLeft1.Name = "splitterLeft1";
			this.splitterLeft1.Size = new System.Drawing.Size(250, 1);
			this.splitterLeft1.TabIndex = 2;
			this.splitterLeft1.TabStop = false;
			// 
			// panelLeftTop1
			// 
			this.panelLeftTop1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelLeftTop1.Location = new System.Drawing.Point(0, 0);
			this.panelLeftTop1.Name = "panelLeftTop1";
			this.panelLeftTop1.Size = new System.Drawing.Size(250, 0);
			this.panelLeftTop1.TabIndex = 1;
			// 
			// splitterNavbar
			// 
			this.splitterNavbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterNavbar.Location = new System.Drawing.Point(0, 24);
			this.splitterNavbar.MinExtra = 0;
			this.splitterNavbar.MinSize = 0;
			this.splitterNavbar.Name = "splitterNavbar";
			this.splitterNavbar.Size = new System.Drawing.Size(687, 4);
			this.splitterNavbar.TabIndex = 1;
			this.splitterNavbar.TabStop = false;
			// 
			// panelMainNavbar
			// 
			this.panelMainNavbar.BackColor = System.Drawing.Color.White;
			this.panelMainNavbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelMainNavbar.Location = new System.Drawing.Point(0, 0);
			this.panelMainNavbar.Name = "panelMainNavbar";
			this.panelMainNavbar.Size = new System.Drawing.Size(687, 24);
			this.panelMainNavbar.TabIndex = 0;
			// 
			// JcDbTreeFormNavbar
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(687, 405);
			this.Controls.Add(this.panelMain);
			this.Name = "JcDbTreeFormNavbar";
			this.Text = "JcDbTreeFormNavbar";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelMainBottom.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.panelLeftBottom1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Runs base.LoadLayout first and then overrides four sizes. Each lookup passes the current
		/// size as text as its second argument, for example "250" for panelLeft.Width. The result
		/// is parsed with Convert.ToInt32, which throws on non-numeric text.
		/// </summary>
		public override void LoadLayout()
		{
			base.LoadLayout ();
			// RememberControlSizes is false exactly while the four assignments below run, and each
			// of them can raise the Resize handlers hooked in InitializeJcForm.
			RememberControlSizes = false;
			panelLeft.Width = Convert.ToInt32(FormSetting(QualifiedKey("panelLeft", "Width", ""), panelLeft.Width.ToString()));
			panelLeftTop1.Height = Convert.ToInt32(FormSetting(QualifiedKey("panelLeftTop1", "Height", ""), panelLeftTop1.Height.ToString()));
			panelLeftBottom2.Height = Convert.ToInt32(FormSetting(QualifiedKey("panelLeftBottom2", "Height", ""), panelLeftBottom2.Height.ToString()));
			panelMainNavbar.Height = Convert.ToInt32(FormSetting(QualifiedKey("panelMainNavbar", "Height", ""), panelMainNavbar.Height.ToString()));
			RememberControlSizes = true;
		}
		protected override void InitializeJcForm()
		{
			// Handlers are attached only while Initialised is false, and before
			// base.InitializeJcForm is called.
			if (!Initialised) 
			{
				panelLeft.Resize += new System.EventHandler(panel_HorizontalResize);
				panelLeftTop1.Resize += new System.EventHandler(panel_VerticalResize);
				panelLeftBottom2.Resize += new System.EventHandler(panel_VerticalResize);
				panelMainNavbar.Resize += new System.EventHandler(panel_VerticalResize);
				base.InitializeJcForm ();
			}
		}
		/// <summary>
		/// Only panelLeft reports through this handler, and its width is what changes when
		/// splitter1 is dragged.
		/// </summary>
		void panel_HorizontalResize(object sender, System.EventArgs e)
		{
			OnControlResize (sender, "", false, true);
		}
		void panel_VerticalResize(object sender, System.EventArgs e)
		{
			OnControlResize (sender, "", true, false);
		}
	}
}
