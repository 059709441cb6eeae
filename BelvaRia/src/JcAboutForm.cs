/*
 * A small about dialog built on JcDialogForm: its designer setup moves the inherited OK button,
 * hides Cancel, centres the form over its parent and keeps it on top. When the form loads, the
 * title becomes "Über " plus the licensed product name, and OK closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace BelvaRia
{
	public class JcAboutForm : JcDialogForm
	{
		private System.ComponentModel.IContainer components;

		
		////////////////////////////////////////////////////////////////////////////
		// Constructor
		////////////////////////////////////////////////////////////////////////////
		public JcAboutForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base form
		/// release its own resources.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcAboutForm));
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(296, 120);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(296, 96);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.Visible = false;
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
			this.c1CommandLinkSaveDefaults.Text = "Einstellungen als Standard speichern";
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
			// JcAboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(378, 152);
			this.Name = "JcAboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FormAbout";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.JcFormAbout_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		////////////////////////////////////////////////////////////////////////////
		// Event handling
		////////////////////////////////////////////////////////////////////////////

		private void JcFormAbout_Load(object sender, System.EventArgs e)
		{
			// If reading the licence product name throws, the exception is swallowed and the title
			// keeps the designer text "FormAbout".
			try
			{
				this.Text = "Über " + JcContext.License.ProduktName;
			}
			catch
			{
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
