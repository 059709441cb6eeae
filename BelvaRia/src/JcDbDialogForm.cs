/*
 * Extends JcDbForm into a dialog with a fill panel for content and OK and Cancel buttons anchored
 * bottom right. InitializeJcForm wires the clicks once and forwards them to virtual hooks, which
 * subclasses override to react. The buttons' DialogResult values end a modal dialog by themselves;
 * the Cancel hook also closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcDbDialogForm : JcDbForm
	{
		public System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.Button buttonCancel;
		protected System.Windows.Forms.Panel panelMain;
		private System.ComponentModel.IContainer components;

		public JcDbDialogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDbDialogForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelMain = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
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
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.ImageIndex = 3;
			this.buttonOK.ImageList = this.imageList1616;
			this.buttonOK.Location = new System.Drawing.Point(320, 256);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 28);
			this.buttonOK.TabIndex = 2;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImageIndex = 4;
			this.buttonCancel.ImageList = this.imageList1616;
			this.buttonCancel.Location = new System.Drawing.Point(392, 256);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 28);
			this.buttonCancel.TabIndex = 3;
			// 
			// panelMain
			// 
			this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(472, 256);
			this.panelMain.TabIndex = 4;
			// 
			// JcDbDialogForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(472, 290);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Name = "JcDbDialogForm";
			this.Text = "JcDbDialogForm";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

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

		protected override void InitializeJcForm()
		{
			// Wiring only before initialisation avoids attaching the handlers twice, which would
			// run each hook twice per click.
			if (!Initialised)
			{
				buttonOK.Click += new EventHandler(this.buttonOK_Click);
				buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

				if (components == null)
				{
					components = new System.ComponentModel.Container();
				}
				System.Windows.Forms.ToolTip tooltip = new System.Windows.Forms.ToolTip(this.components);
				tooltip.SetToolTip(buttonCancel, "Abbrechen");

				base.InitializeJcForm();
			}
		}

        private void buttonOK_Click(object sender, EventArgs e)
        {
            OnButtonOkClicked(sender, e);
        }
        /// <summary>
        /// virtuelle Methode für untergeordnete Form, bei Klick auf Button 'buttonOK' wird diese Methode ausgelöst
        /// </summary>
        protected virtual void OnButtonOkClicked(object sender, EventArgs e)
        {

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OnButtonCancelClicked(sender, e);
        }
        /// <summary>
        /// virtuelle Methode für untergeordnete Form, bei Klick auf Button 'buttonCancel' wird diese Methode ausgelöst
        /// </summary>
        protected virtual void OnButtonCancelClicked(object sender, EventArgs e)
        {
            // Closing explicitly also ends the form when shown modeless, where DialogResult alone
            // does not close it.
            this.Close();
        }
	}
}
