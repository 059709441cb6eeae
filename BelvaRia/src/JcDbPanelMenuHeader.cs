/*
 * Shows a header control above a resizable content area inside the inherited data panel, with a
 * top-docked header, a splitter and a filling bottom panel, in that order. Caption and Explanation
 * are routed to the header control. On first initialization the header height is read from user or
 * server configuration, and SaveLayout writes it back under the same key. The header is
 * initialized before the base panel.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDbPanelMenuHeader.
	/// </summary>
	public class JcDbPanelMenuHeader : BelvaRia.JcDbPanelMenu
	{
		/// <summary>
		/// Header at the top of panelData; it holds the text of Caption and Explanation.
		/// </summary>
		protected BelvaRia.JcDataPanelHeader jcDataPanelHeader1;
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Public, so callers can place their own controls in the area below the splitter.
		/// </summary>
		public System.Windows.Forms.Panel panelDataBottom;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public JcDbPanelMenuHeader()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDbPanelMenuHeader));
			this.jcDataPanelHeader1 = new JcDataPanelHeader();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelDataBottom = new System.Windows.Forms.Panel();
			this.panelMain.SuspendLayout();
			this.panelData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Size = new System.Drawing.Size(471, 326);
			// 
			// c1ToolBar1
			// 
			this.c1ToolBar1.Size = new System.Drawing.Size(480, 24);
			// 
			// panelData
			// 
			this.panelData.Controls.Add(this.panelDataBottom);
			this.panelData.Controls.Add(this.splitter1);
			this.panelData.Controls.Add(this.jcDataPanelHeader1);
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuPanel);
			this.c1CommandHolder1.Commands.Add(this.c1CommandMenuEdit);
			// 
			// jcDataPanelHeader1
			// 
			this.jcDataPanelHeader1.AllowUpdate = true;
			this.jcDataPanelHeader1.BaseKey = "undefined_JcDbPanelMenu";
			this.jcDataPanelHeader1.Caption = "";
			this.jcDataPanelHeader1.CaptionFromSettings = true;
			this.jcDataPanelHeader1.CaptionHeight = 32;
			this.jcDataPanelHeader1.ControlName = "JcDataPanelHeader";
			this.jcDataPanelHeader1.Dock = System.Windows.Forms.DockStyle.Top;
			this.jcDataPanelHeader1.Explanation = "";
			this.jcDataPanelHeader1.ExplanationFromSettings = true;
			this.jcDataPanelHeader1.Initialised = false;
			this.jcDataPanelHeader1.Location = new System.Drawing.Point(0, 0);
			this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
			this.jcDataPanelHeader1.Size = new System.Drawing.Size(416, 60);
			this.jcDataPanelHeader1.SourceDataTable = null;
			this.jcDataPanelHeader1.TabIndex = 2;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 60);
			this.splitter1.MinExtra = 2;
			this.splitter1.MinSize = 2;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(416, 3);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// panelDataBottom
			// 
			this.panelDataBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDataBottom.Location = new System.Drawing.Point(0, 63);
			this.panelDataBottom.Name = "panelDataBottom";
			this.panelDataBottom.Size = new System.Drawing.Size(416, 225);
			this.panelDataBottom.TabIndex = 7;
			// 
			// JcDbPanelMenuHeader
			// 
			this.Name = "JcDbPanelMenuHeader";
			this.Size = new System.Drawing.Size(480, 355);
			this.panelMain.ResumeLayout(false);
			this.panelData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads and writes the header's caption, so text set on the panel appears in the header.
		/// </summary>
		public override string Caption
		{
			get {return jcDataPanelHeader1.Caption;}
			set {jcDataPanelHeader1.Caption = value;}
		}

		public override string Explanation
		{
			get {return jcDataPanelHeader1.Explanation;}
			set {jcDataPanelHeader1.Explanation = value;}
		}

		public override void InitializeJcControl()
		{
			if (!Initialised)
			{
				// Fill is set again here, so the bottom panel takes all space left under header
				// and splitter.
				panelDataBottom.Dock = DockStyle.Fill;
				this.AutoUpdate = false;
				// Ausdehnung, wenn möglich, aus der Config übernehmen
				string value = JcContext.UserOrServerConfig(this.QualifiedKey("headerPanel", "Height", ""), jcDataPanelHeader1.Height.ToString());
				// The configured height is used if present; a missing or non-numeric value leaves
				// the designer height of 60, because the current height is the fallback and
				// conversion errors are swallowed.
				try
				{
					jcDataPanelHeader1.Height = Convert.ToInt32(value);
				}
				catch {}

				// The header gets its own settings before the base panel initializes and sets
				// Initialised.
				jcDataPanelHeader1.InitializeJcControl();
				base.InitializeJcControl();
			}
		}


		public override void SaveLayout (JcDomain domain)
		{
			// Uses the same key that InitializeJcControl reads, so a height dragged with the
			// splitter is restored next time.
			JcContext.SaveConfig(domain, this.QualifiedKey("headerPanel", "Height", ""), jcDataPanelHeader1.Height.ToString());
			if (jcDataPanelHeader1 != null) jcDataPanelHeader1.SaveLayout(domain);
			base.SaveLayout(domain);
		}


		public override void SetPanelCaption()
		{
			base.SetPanelCaption();
			// The base computes PanelCaption first; it is then copied into the header.
			jcDataPanelHeader1.Caption = this.PanelCaption;
		}
	}
}
