/*
 * A single-window application form built on JcAppWindowBase: a docked toolbar sits above a main
 * panel that holds nested top and bottom areas, and a bottom strip carries a license label and
 * OK/Cancel buttons. InitializeJcForm does its work only while Initialised is false. It fills the
 * license text, wires the about command and then calls the base. RedrawMenu rebuilds the toolbar
 * through InsertMainToolBar, which lets subclasses add buttons via InsertApplicationButtons.
 * Button clicks are forwarded to virtual hooks, and Cancel exits the application by default.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.C1PrintDocument;

namespace BelvaRia
{
	public class JcAppWindowSdi : BelvaRia.JcAppWindowBase
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JcAppWindowSdi()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit einem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcAppWindowSdi));
			this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.panelBottom1 = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panelTop1 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.c1LabelLizenz = new C1.Win.C1Input.C1Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.c1CommandAbout = new C1.Win.C1Command.C1Command();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelLizenz)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 318);
			this.statusBar1.Size = new System.Drawing.Size(584, 24);
			// 
			// statusBarPanelStatus
			// 
			this.statusBarPanelStatus.Width = 149;
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			this.imageList1616.Images.SetKeyName(0, "");
			this.imageList1616.Images.SetKeyName(1, "");
			this.imageList1616.Images.SetKeyName(2, "");
			this.imageList1616.Images.SetKeyName(3, "");
			this.imageList1616.Images.SetKeyName(4, "");
			this.imageList1616.Images.SetKeyName(5, "");
			this.imageList1616.Images.SetKeyName(6, "");
			this.imageList1616.Images.SetKeyName(7, "");
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// c1ToolBar1
			// 
			this.c1ToolBar1.BackColor = System.Drawing.SystemColors.Control;
			this.c1ToolBar1.CommandHolder = null;
			this.c1ToolBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
			this.c1ToolBar1.Movable = false;
			this.c1ToolBar1.Name = "c1ToolBar1";
			this.c1ToolBar1.Size = new System.Drawing.Size(584, 24);
			this.c1ToolBar1.Text = "c1ToolBar1";
			// 
			// panelMain
			// 
			this.panelMain.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.panelMain.Controls.Add(this.panelTop);
			this.panelMain.Controls.Add(this.splitter1);
			this.panelMain.Controls.Add(this.panelBottom);
			this.panelMain.Location = new System.Drawing.Point(0, 28);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(584, 288);
			this.panelMain.TabIndex = 2;
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.panelBottom1);
			this.panelTop.Controls.Add(this.splitter2);
			this.panelTop.Controls.Add(this.panelTop1);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(584, 252);
			this.panelTop.TabIndex = 2;
			// 
			// panelBottom1
			// 
			this.panelBottom1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBottom1.Location = new System.Drawing.Point(0, 7);
			this.panelBottom1.Name = "panelBottom1";
			this.panelBottom1.Size = new System.Drawing.Size(584, 245);
			this.panelBottom1.TabIndex = 2;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(0, 4);
			this.splitter2.MinExtra = 2;
			this.splitter2.MinSize = 2;
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(584, 3);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// panelTop1
			// 
			this.panelTop1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop1.Location = new System.Drawing.Point(0, 0);
			this.panelTop1.Name = "panelTop1";
			this.panelTop1.Size = new System.Drawing.Size(584, 4);
			this.panelTop1.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 252);
			this.splitter1.MinExtra = 2;
			this.splitter1.MinSize = 2;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(584, 4);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.c1LabelLizenz);
			this.panelBottom.Controls.Add(this.buttonOK);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 256);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(584, 32);
			this.panelBottom.TabIndex = 0;
			// 
			// c1LabelLizenz
			// 
			this.c1LabelLizenz.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.c1LabelLizenz.Location = new System.Drawing.Point(0, 8);
			this.c1LabelLizenz.Name = "c1LabelLizenz";
			this.c1LabelLizenz.Size = new System.Drawing.Size(436, 24);
			this.c1LabelLizenz.TabIndex = 5;
			this.c1LabelLizenz.Tag = null;
			this.c1LabelLizenz.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.ImageIndex = 3;
			this.buttonOK.ImageList = this.imageList1616;
			this.buttonOK.Location = new System.Drawing.Point(440, 4);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 28);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImageIndex = 4;
			this.buttonCancel.ImageList = this.imageList1616;
			this.buttonCancel.Location = new System.Drawing.Point(512, 4);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 28);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// c1CommandAbout
			// 
			this.c1CommandAbout.Name = "c1CommandAbout";
			// 
			// JcAppWindowSdi
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(584, 342);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.c1ToolBar1);
			this.Name = "JcAppWindowSdi";
			this.Load += new System.EventHandler(this.JcAppWindowSdi_Load);
			this.Controls.SetChildIndex(this.c1ToolBar1, 0);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.Controls.SetChildIndex(this.statusBar1, 0);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1LabelLizenz)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void JcAppWindowSdi_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Overrides the base redraw hook so that every menu refresh rebuilds the toolbar's command
		/// links.
		/// </summary>
		protected override void RedrawMenu()
		{
			InsertMainToolBar();
		}

		/// <summary>
		/// Subclasses override this to put their own commands on tb. This default adds only the
		/// about command, so an override that wants to keep it must call the base.
		/// </summary>
		protected virtual void InsertApplicationButtons(C1ToolBar tb)
		{
			JcLib.InsertToolBarCommand(tb, c1CommandAbout);
		}

		protected void InsertMainToolBar()
		{
			this.SuspendLayout();
            
			try
			{
				// Clearing first keeps repeated redraws from appending the same links again.
				c1ToolBar1.CommandLinks.Clear();

				// A user id of 0 is treated as nobody logged in, so the toolbar is hidden instead
				// of filled.
				if(JcContext.CurrentUser.UserId != 0)
				{
					InsertApplicationButtons(c1ToolBar1);
					c1ToolBar1.Visible = true;
				}
				else
				{
					c1ToolBar1.Visible = false;
				}
			}
			catch
			{
				throw;
			}

			this.ResumeLayout();
		}

		protected override void InitializeJcForm()
		{
			if(!Initialised)
			{
			
				JcLicense license = JcContext.License;
				if(license != null)
				{
					// Example: holder "X" and number "42" give "Lizenziert für X, Nr.42", with no
					// space after "Nr.".
					c1LabelLizenz.Value = "Lizenziert für " + license.Lizenzinhaber + ", Nr." + license.Lizenznummer;
					c1LabelLizenz.ForeColor = System.Drawing.Color.DarkGray;
				}
				else
				{
					c1LabelLizenz.Value = "Nicht lizenziert";
					c1LabelLizenz.ForeColor = System.Drawing.Color.Red;
				}

				// Menüsteuerung
				c1CommandAbout.Click += new ClickEventHandler(c1CommandAbout_Click);
				c1CommandAbout.Text = "?";

				// The base initialization sits inside the guard, so it also runs only while
				// Initialised is false.
				base.InitializeJcForm();
			}
		}

		private void c1CommandAbout_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			OpenAboutForm();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			OnButtonCancelClicked(sender, e);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			OnButtonOkClicked(sender, e);
		}

		/// <summary>
		/// Empty by default. buttonOK also carries DialogResult.OK.
		/// </summary>
		protected virtual void OnButtonOkClicked(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The default Cancel ends the whole application, so subclasses that should only close a
		/// view must override this.
		/// </summary>
		protected virtual void OnButtonCancelClicked(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		public C1ToolBar c1ToolBar1;
		protected Panel panelMain;
		protected Panel panelBottom;
		protected Panel panelTop;
		protected Panel panelTop1;
		protected Splitter splitter2;
		protected Panel panelBottom1;
		protected Splitter splitter1;
		public Button buttonOK;
		public Button buttonCancel;
		protected C1.Win.C1Input.C1Label c1LabelLizenz;
		private C1.Win.C1Command.C1Command c1CommandAbout;
	}
}
