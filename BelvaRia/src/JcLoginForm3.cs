/*
 * Extends the remember-login dialog with an "authenticate externally" checkbox at y=76. It pushes
 * the OK and Cancel buttons from y=80 down to y=100, and the client height grows to 132.
 * ExternalLogin is overridden to reflect that checkbox, while RememberLogin still comes from
 * JcLoginForm2, so one form answers both questions.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcLoginForm3 : JcLoginForm2
	{
        protected System.Windows.Forms.CheckBox checkBoxExternalLogin;
		private System.ComponentModel.Container components = null;

		public JcLoginForm3()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcLoginForm3));
			this.checkBoxExternalLogin = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.textPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Name = "label2";
			// 
			// label1
			// 
			this.label1.Name = "label1";
			// 
			// textPassword
			// 
			this.textPassword.Name = "textPassword";
			// 
			// textUsername
			// 
			this.textUsername.Name = "textUsername";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(116, 100);
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(188, 100);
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
			// checkBoxExternalLogin
			// 
			this.checkBoxExternalLogin.Location = new System.Drawing.Point(116, 76);
			this.checkBoxExternalLogin.Name = "checkBoxExternalLogin";
			this.checkBoxExternalLogin.Size = new System.Drawing.Size(144, 20);
			this.checkBoxExternalLogin.TabIndex = 10;
			this.checkBoxExternalLogin.Text = "Extern authentifizieren";
			// 
			// JcLoginForm3
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(266, 132);
			this.Controls.Add(this.checkBoxExternalLogin);
			this.Name = "JcLoginForm3";
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.textUsername, 0);
			this.Controls.SetChildIndex(this.textPassword, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.checkBoxExternalLogin, 0);
			((System.ComponentModel.ISupportInitialize)(this.textPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// While the checkbox is missing, the getter gives false and the setter is ignored, the
        /// same as the base stub.
        /// </summary>
        public override bool ExternalLogin
        {
            get { return checkBoxExternalLogin != null && checkBoxExternalLogin.Checked; }
            set { if (checkBoxExternalLogin != null) checkBoxExternalLogin.Checked = value; }
        }

        /// <summary>
        /// Calls the base initialisation only while Initialised is false, which guards against
        /// repeated setup.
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
