/*
 * Wraps a JcDataPanelHeader above a fill panel, with a splitter between them, and forwards the
 * header's caption, explanation and height settings. InitializeJcControl reads a stored total
 * header height before initializing the header and then the base panel. SaveLayout writes the same
 * key back and then lets the header save its own layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDataPanelHeaderContainer.
	/// </summary>
	public class JcDataPanelHeaderContainer : JcDataPanel
	{
		private System.Windows.Forms.Panel panelMain;
		private BelvaRia.JcDataPanelHeader jcDataPanelHeader1;
		private System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.Panel panelBottom;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public JcDataPanelHeaderContainer()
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
			this.panelMain = new System.Windows.Forms.Panel();
			this.jcDataPanelHeader1 = new BelvaRia.JcDataPanelHeader();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelBottom);
			this.panelMain.Controls.Add(this.splitter1);
			this.panelMain.Controls.Add(this.jcDataPanelHeader1);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(356, 128);
			this.panelMain.TabIndex = 0;
			// 
			// jcDataPanelHeader1
			// 
			this.jcDataPanelHeader1.BaseKey = "undefined_JcDataPanel";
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
			this.jcDataPanelHeader1.Size = new System.Drawing.Size(356, 48);
			this.jcDataPanelHeader1.SourceDataTable = null;
			this.jcDataPanelHeader1.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 48);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(356, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panelBottom
			// 
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBottom.Location = new System.Drawing.Point(0, 51);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(356, 77);
			this.panelBottom.TabIndex = 2;
			// 
			// JcDataPanelHeaderContainer
			// 
			this.Controls.Add(this.panelMain);
			this.Name = "JcDataPanelHeaderContainer";
			this.Size = new System.Drawing.Size(356, 128);
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		public string Caption
		{
			get
			{
				return jcDataPanelHeader1.Caption;
			}
			set
			{
				jcDataPanelHeader1.Caption = value;
			}
		}
		public string Explanation
		{
			get
			{
				return jcDataPanelHeader1.Explanation;
			}
			set
			{
				jcDataPanelHeader1.Explanation = value;
			}
		}
		/// <summary>
		/// The setter silently ignores values not strictly between 0 and panelMain.Height. With the
		/// designer height of 128, a value of 48 is applied, while 0 or 128 leaves the header
		/// unchanged.
		/// </summary>
		public int CaptionTotalHeight
		{
			get
			{
				return jcDataPanelHeader1.Height;
			}
			set
			{
				if (value > 0 && value < panelMain.Height)
				{
					jcDataPanelHeader1.Height = value;
				}
			}
		}
		/// <summary>
		/// Uses the same range check as CaptionTotalHeight, measured against panelMain rather than
		/// against the header's own height.
		/// </summary>
		public int CaptionHeight
		{
			get
			{
				return jcDataPanelHeader1.CaptionHeight;
			}
			set
			{
				if (value > 0 && value < panelMain.Height)
				{
					jcDataPanelHeader1.CaptionHeight = value;
				}
			}
		}
		public bool CaptionFromSettings
		{
			get
			{
				return jcDataPanelHeader1.CaptionFromSettings;
			}
			set
			{
				jcDataPanelHeader1.CaptionFromSettings = value;
			}
		}
		public bool ExplanationFromSettings
		{
			get
			{
				return jcDataPanelHeader1.ExplanationFromSettings;
			}
			set
			{
				jcDataPanelHeader1.ExplanationFromSettings = value;
			}
		}
		public override void InitializeJcControl()
		{
			if (!Initialised)
			{
				panelBottom.Dock = DockStyle.Fill;
				string captionHeight = "";
				// The current header height, 48 from the designer, is passed as the second
				// argument. The key must match the one written in SaveLayout.
				captionHeight = JcContext.UserOrServerConfig(QualifiedKey("CaptionTotalHeight", "", ""), CaptionTotalHeight.ToString());
				// A non-numeric setting shows a warning and keeps the current height. A numeric
				// but out-of-range value passes parsing and is then dropped by the setter without
				// any warning.
				try
				{
					CaptionTotalHeight = Convert.ToInt32(captionHeight);
				}
				catch (Exception e)
				{
					JcContext.MessageBoxOkWarning("Einstellung für CaptionHeight konnte nicht interpretiert werden\n" + e.Message);
				}

				// The header is initialized after its height has been set, and the base panel is
				// initialized last.
				jcDataPanelHeader1.InitializeJcControl ();
				base.InitializeJcControl ();
			}
		}
		public override void SaveLayout(JcDomain domain)
		{
			JcContext.SaveConfig(domain, QualifiedKey("CaptionTotalHeight", "", ""), CaptionTotalHeight.ToString());
			jcDataPanelHeader1.SaveLayout (domain);
		}
	}
}
