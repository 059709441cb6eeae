/*
 * A label that applies a fixed 3D border, dark blue text and middle-left alignment when
 * constructed. At run time it also caches its parent form and a qualified name built from its
 * parents and its own name. In design mode neither cache is filled.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1Input;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDataLabel.
	/// </summary>
	public class JcDataLabel : C1.Win.C1Input.C1Label
	{
		private System.ComponentModel.Container components;

		public JcDataLabel(System.ComponentModel.IContainer container) : base()
		{
			// Adding the label to the container lets the container dispose it along with its other
			// components.
			container.Add(this);

			InitializeComponent();
        }
		public JcDataLabel() : base()
		{
			InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            
            if (disposing)
                if (components != null) 
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ForeColor = System.Drawing.Color.DarkBlue;
			this.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			((System.ComponentModel.ISupportInitialize)this).EndInit();
		}


		private System.Windows.Forms.Form parentForm = null;
		/// <summary>
		/// Formular, das diese Control enthaelt
		/// </summary>
		public System.Windows.Forms.Form ParentForm
		{
			get
			{
				// Looked up once at run time and then cached, so later reads skip
				// JcLib.ParentForm.
				if (this.parentForm == null && !this.DesignMode)
				{
					this.parentForm = JcLib.ParentForm(this);
				}
				return this.parentForm;
			}
		}
		
		private string qualifiedName = "";

		public string QualifiedName
		{
			get 
			{
				// An empty string means not yet built. A label named lblA gets the parent part, an
				// underscore, then lblA. Setting the property to "" forces a rebuild on the next
				// read.
				if (this.qualifiedName == "" && !this.DesignMode)
				{
					this.qualifiedName = JcLib.QualifiedParentName(this);
					this.qualifiedName = this.qualifiedName + "_" + this.Name;
				}
				return this.qualifiedName; 
			}
			set { this.qualifiedName = value;}
		}
	}
}
