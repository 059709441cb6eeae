/*
 * An about panel that shows the product name as the title of its group box, the maker and version
 * in two labels, and a website link. A caller sets VersionInfo and then calls InitializeJcControl,
 * which attaches the link handler, sets the link and fills the labels from VersionInfo. When
 * VersionInfo is null, the labels stay empty and the group box keeps its designer text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using C1.Win.C1Input;
using System.Diagnostics;


namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcDataPanelAppInfo.
	/// </summary>
	public class JcDataPanelAppInfo : JcDataPanel
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.LinkLabel linkLabelUrl;
		private JcVersionInfo versionInfo;
		public C1.Win.C1Input.C1Label c1LabelCopyright;
		public C1.Win.C1Input.C1Label c1LabelVersion;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public JcDataPanelAppInfo()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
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

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.c1LabelCopyright = new C1.Win.C1Input.C1Label();
			this.linkLabelUrl = new System.Windows.Forms.LinkLabel();
			this.c1LabelVersion = new C1.Win.C1Input.C1Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelCopyright)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelVersion)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(224, 144);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.c1LabelCopyright);
			this.panel1.Controls.Add(this.linkLabelUrl);
			this.panel1.Controls.Add(this.c1LabelVersion);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(218, 125);
			this.panel1.TabIndex = 0;
			// 
			// c1LabelCopyright
			// 
			this.c1LabelCopyright.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.c1LabelCopyright.Location = new System.Drawing.Point(4, 32);
			this.c1LabelCopyright.Name = "c1LabelCopyright";
			this.c1LabelCopyright.Size = new System.Drawing.Size(212, 68);
			this.c1LabelCopyright.TabIndex = 8;
			this.c1LabelCopyright.Tag = null;
			// 
			// linkLabelUrl
			// 
			this.linkLabelUrl.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.linkLabelUrl.Location = new System.Drawing.Point(4, 104);
			this.linkLabelUrl.Name = "linkLabelUrl";
			this.linkLabelUrl.Size = new System.Drawing.Size(208, 16);
			this.linkLabelUrl.TabIndex = 11;
			this.linkLabelUrl.TabStop = true;
			this.linkLabelUrl.Text = "linkLabel1";
			// 
			// c1LabelVersion
			// 
			this.c1LabelVersion.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.c1LabelVersion.Location = new System.Drawing.Point(4, 4);
			this.c1LabelVersion.Name = "c1LabelVersion";
			this.c1LabelVersion.Size = new System.Drawing.Size(212, 24);
			this.c1LabelVersion.TabIndex = 9;
			this.c1LabelVersion.Tag = null;
			// 
			// JcDataPanelAppInfo
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "JcDataPanelAppInfo";
			this.Size = new System.Drawing.Size(224, 144);
			this.Load += new System.EventHandler(this.JcDataPanelAppInfo_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1LabelCopyright)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelVersion)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	
		private void JcDataPanelAppInfo_Load(object sender, EventArgs e)
		{
		
		}

		#region Public Properties

		public JcVersionInfo VersionInfo
		{
			get {return this.versionInfo;}
			set {this.versionInfo = value;}
		}
		#endregion
		
		#region Private Methods
		private void linkLabelUrl_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				string linkData = e.Link.LinkData as string;

				if (linkData != null && linkData.StartsWith("http://"))
				{
					Process.Start(linkData);
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Obvato-Panel Interface

		public override void InitializeJcControl()
		{
			// The work runs only while Initialised is false, so the LinkClicked handler is
			// attached only on a call made in that state.
			if (!this.Initialised)
			{
				this.linkLabelUrl.LinkClicked +=new LinkLabelLinkClickedEventHandler(linkLabelUrl_LinkClicked);
				this.linkLabelUrl.Text = "www.torrarel.example";
				// Setting Text leaves the LinkLabel with one link that covers all of the text, so
				// Links[0] exists here.
				this.linkLabelUrl.Links[0].LinkData = "http://www.torrarel.example";

				if (this.VersionInfo != null)
				{
					// The "\n" puts each value on its own line under its caption.
					this.c1LabelCopyright.Value = "Hersteller:\n" + this.VersionInfo.Copyright;
					this.c1LabelVersion.Value = "Version:\n" + this.VersionInfo.AssemblyShortVersion;
					this.groupBox1.Text = this.VersionInfo.ProduktName;
				}

				base.InitializeJcControl();
			}
		}
		#endregion
	}
}
