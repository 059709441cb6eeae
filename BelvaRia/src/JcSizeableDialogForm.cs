/*
 * A dialog like its base but with a sizable border, a 410x256 client area and OK/Cancel placed for
 * that size. Its form context menu is rebuilt from InsertContextMenu each time it opens, instead
 * of keeping fixed links.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelvaRia;

namespace BelvaRia
{
	public class JcSizeableDialogForm : BelvaRia.JcDialogForm
	{
		#region private variables
		private System.ComponentModel.IContainer components;
		#endregion

		#region construktor /destructor
		public JcSizeableDialogForm()
		{
			InitializeComponent();
		}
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
		#endregion
		#region component designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcSizeableDialogForm));
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(258, 224);
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(330, 224);
			this.buttonCancel.Name = "buttonCancel";
			// 
			// c1CommandLinkSaveSettings
			// 
			this.c1CommandLinkSaveSettings.Text = "Formulareinstellungen speichern";
			this.c1CommandLinkSaveSettings.ToolTipText = "";
			// 
			// c1CommandLinkResetForm
			// 
			this.c1CommandLinkResetForm.Text = "Formulareinstellungen zurücksetzen";
			this.c1CommandLinkResetForm.ToolTipText = "";
			// 
			// c1CommandLinkSaveDefaults
			// 
			this.c1CommandLinkSaveDefaults.Text = "Formulareinstellungen als Standard speichern";
			this.c1CommandLinkSaveDefaults.ToolTipText = "";
			// 
			// c1CommandLinkClose
			// 
			this.c1CommandLinkClose.Text = "Schliessen";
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
			// JcSizeableDialogForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(410, 256);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "JcSizeableDialogForm";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region private functions
		/// <summary>
		/// The Popup handler is attached only while the form is not yet initialised, before base
		/// initialisation runs.
		/// </summary>
		protected override void InitializeJcForm()
		{
			if (!Initialised) 
			{
				c1ContextMenuForm.Popup += new System.EventHandler(this.c1ContextMenuForm_Popup);
				base.InitializeJcForm();
			}
		}

		/// <summary>
		/// Clearing the links first keeps repeated openings from piling up duplicate entries.
		/// </summary>
		private void c1ContextMenuForm_Popup(object sender, System.EventArgs e)
		{
			C1.Win.C1Command.C1CommandMenu contextMenu = c1ContextMenuForm;
			contextMenu.CommandLinks.Clear();
			InsertContextMenu(contextMenu);
		}
		#endregion
	}
}
