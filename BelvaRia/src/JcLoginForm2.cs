/*
 * Adds a "remember login" checkbox between the password field and the buttons, which move down 24
 * pixels as the client area grows from 88 to 112. RememberLogin is overridden to read and write
 * that checkbox, so code holding a JcLoginForm gets the user's choice. Everything else comes from
 * the base dialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcLoginForm2 : JcLoginForm
	{
		private System.Windows.Forms.CheckBox checkBoxRememberLogin;
		private System.ComponentModel.Container components = null;

		public JcLoginForm2()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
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
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcLoginForm2));
			this.checkBoxRememberLogin = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.textPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(116, 80);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(188, 80);
			// 
			// c1ContextMenuForm
			// 
			this.c1ContextMenuForm.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
																								   this.c1CommandLinkSaveSettings,
																								   this.c1CommandLinkResetForm,
																								   this.c1CommandLinkSaveDefaults,
																								   this.c1CommandLinkClose});
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1CommandClose);
			this.c1CommandHolder1.Commands.Add(this.c1CommandResetForm);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveSettings);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveDefaults);
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuForm);
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			this.imageList1616.Images.SetKeyName(0, "");
			this.imageList1616.Images.SetKeyName(1, "");
			this.imageList1616.Images.SetKeyName(2, "");
			this.imageList1616.Images.SetKeyName(3, "");
			this.imageList1616.Images.SetKeyName(4, "");
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// checkBoxRememberLogin
			// 
			this.checkBoxRememberLogin.Location = new System.Drawing.Point(116, 56);
			this.checkBoxRememberLogin.Name = "checkBoxRememberLogin";
			this.checkBoxRememberLogin.Size = new System.Drawing.Size(144, 20);
			this.checkBoxRememberLogin.TabIndex = 8;
			this.checkBoxRememberLogin.Text = "Logindaten merken";
			this.checkBoxRememberLogin.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// JcLoginForm2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(270, 112);
			this.Controls.Add(this.checkBoxRememberLogin);
			this.Name = "JcLoginForm2";
			this.Text = " Login";
			this.Controls.SetChildIndex(this.checkBoxRememberLogin, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.textUsername, 0);
			this.Controls.SetChildIndex(this.textPassword, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			((System.ComponentModel.ISupportInitialize)(this.textPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// While the checkbox does not exist yet, the getter reports false and the setter does
        /// nothing, matching the base behaviour.
        /// </summary>
        public override bool RememberLogin
        {
            get { return checkBoxRememberLogin != null && checkBoxRememberLogin.Checked; }
            set { if (checkBoxRememberLogin != null) checkBoxRememberLogin.Checked = value; }
        }

        /// <summary>
        /// Runs the base initialisation only while Initialised is still false, so repeated calls do
        /// not redo it.
        /// </summary>
        protected override void InitializeJcForm()
        {
            if (! Initialised)
            {
                base.InitializeJcForm ();

            }
        }

    }
}
