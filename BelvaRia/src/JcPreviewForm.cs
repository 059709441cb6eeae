/*
 * A print preview form built on PrintForm; when loaded it takes the application form's icon and
 * sets a German title, replacing the designer's text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid;

namespace BelvaRia{
	/// <summary>
	/// Summary description for PreviewForm.
	/// </summary>
	public class JcPreviewForm : PrintForm {
		private System.ComponentModel.IContainer components;

		public JcPreviewForm() 
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) 
		{
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 470);
			this.Name = "JcPreviewForm";
			this.Text = "Ich bin ein Preview Form";
			this.Load += new System.EventHandler(this.JcPreviewForm_Load);
		}

		/// <summary>
		/// Runs on Load, when JcContext.ApplicationForm has to be available for the icon.
		/// </summary>
		private void JcPreviewForm_Load(object sender, System.EventArgs e) {
			this.Icon = JcContext.ApplicationForm.Icon;
			this.Text = "Druck-Voransicht";
		}

	}
}
