/*
 * A resizable dialog base that puts a header panel docked at the top, a splitter, and a fill panel
 * below it inside panelMain. On first initialization the header is set up with the form's
 * qualified name and its height is read from user-or-server config. The header is sized before the
 * base initialization runs. SaveLayout writes the height back under the same key.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace BelvaRia
{
	/// <summary>
	/// Erbt von JcSizeableDialogForm und enthält einen Header
	/// </summary>
	public class JcSizeableDialogFormHeader : JcSizeableDialogForm
	{
		protected System.Windows.Forms.Panel panelMain;
		protected BelvaRia.JcDataPanelHeader jcDataPanelHeader1;
		private System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.Panel panelMainBottom;
		private System.ComponentModel.IContainer components;

		public JcSizeableDialogFormHeader()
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

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcSizeableDialogFormHeader));
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelMainBottom = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.jcDataPanelHeader1 = new BelvaRia.JcDataPanelHeader();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(304, 262);
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(376, 262);
			this.buttonCancel.Name = "buttonCancel";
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
			// panelMain
			// 
			this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panelMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panelMainBottom,
																					this.splitter1,
																					this.jcDataPanelHeader1});
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(456, 256);
			this.panelMain.TabIndex = 2;
			// 
			// jcDataPanelHeader1
			// 
			this.jcDataPanelHeader1.BaseKey = "JcSizeableDialogForm";
			this.jcDataPanelHeader1.Caption = "";
			this.jcDataPanelHeader1.CaptionFromSettings = false;
			this.jcDataPanelHeader1.CaptionHeight = 28;
			this.jcDataPanelHeader1.ControlName = "JcDataPanelHeader";
			this.jcDataPanelHeader1.Dock = System.Windows.Forms.DockStyle.Top;
			this.jcDataPanelHeader1.Explanation = "";
			this.jcDataPanelHeader1.ExplanationFromSettings = true;
			this.jcDataPanelHeader1.Initialised = false;
			this.jcDataPanelHeader1.Location = new System.Drawing.Point(0, 0);
			this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
			this.jcDataPanelHeader1.Size = new System.Drawing.Size(456, 56);
			this.jcDataPanelHeader1.SourceDataTable = null;
			this.jcDataPanelHeader1.TabIndex = 1;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 56);
			this.splitter1.MinExtra = 1;
			this.splitter1.MinSize = 1;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(456, 4);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// panelMainBottom
			// 
			this.panelMainBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMainBottom.Location = new System.Drawing.Point(0, 60);
			this.panelMainBottom.Name = "panelMainBottom";
			this.panelMainBottom.Size = new System.Drawing.Size(456, 196);
			this.panelMainBottom.TabIndex = 3;
			// 
			// JcSizeableDialogFormHeader
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(456, 294);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelMain});
			this.Name = "JcSizeableDialogFormHeader";
			this.Text = "JcSizeableDialogFormHeader";
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		protected override void InitializeJcForm()
		{
			if (!this.Initialised)
			{
				jcDataPanelHeader1.InitializeJcControl(this.QualifiedName);
				// The current designer height (56) is the default, so a missing setting leaves the
				// header unchanged.
				string strH = JcContext.UserOrServerConfig(QualifiedKey("Header","Height",""),jcDataPanelHeader1.Height.ToString());
				try
				{
					// Convert.ToInt32 throws on non-numeric text such as "abc"; the warning is
					// shown, the height stays as it was, and base initialization still runs.
					jcDataPanelHeader1.Height = Convert.ToInt32(strH);
				}
				catch(Exception ex)
				{
					JcContext.MessageBoxOkWarning("Einstellung für CaptionHeight konnte nicht interpretiert werden\n" + ex.Message);
				}
				base.InitializeJcForm();
			}
		}
		public override void SaveLayout(bool saveDefault)
		{
			// The base form layout is saved first, then the header's own layout, then the height.
			base.SaveLayout (saveDefault);
			jcDataPanelHeader1.SaveLayout(saveDefault);
			// Saving as default writes the height at Server level, otherwise at User level, under
			// the same key that InitializeJcForm reads.
			JcDomain level = saveDefault ? JcDomain.Server : JcDomain.User;
			JcContext.SaveConfig(level,QualifiedKey("Header","Height",""),jcDataPanelHeader1.Height.ToString());
		}
	}
}
