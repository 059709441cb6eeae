/*
 * A login dialog on top of JcDialogForm that adds two labelled JcTextBox fields, one for the user
 * name and one with a masked password. The inherited OK button is the AcceptButton, so Enter
 * presses it. RememberLogin and ExternalLogin are virtual stubs that subclasses bind to
 * checkboxes, so callers can query every login form the same way.
 */
using System;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcLoginForm : JcDialogForm
	{
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.Label label1;
		public JcTextBox textPassword;
		public JcTextBox textUsername;

        private System.ComponentModel.Container components = null;
		public JcLoginForm()
		{
			InitializeComponent();
            AutoSaveSettings = false;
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcLoginForm));
			this.label2 = new System.Windows.Forms.Label();
			this.textPassword = new JcTextBox(this.components);
			this.textUsername = new JcTextBox(this.components);
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textUsername)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.Location = new System.Drawing.Point(116, 56);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.Location = new System.Drawing.Point(188, 56);
			this.buttonCancel.TabIndex = 3;
			// 
			// c1ContextMenuForm
			// 
			this.c1ContextMenuForm.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
																								   this.c1CommandLinkSaveSettings,
																								   this.c1CommandLinkResetForm,
																								   this.c1CommandLinkSaveDefaults,
																								   this.c1CommandLinkClose});
			// 
			// c1CommandLinkSaveSettings
			// 
			this.c1CommandLinkSaveSettings.Text = "Formulareinstellungen speichern";
			// 
			// c1CommandLinkResetForm
			// 
			this.c1CommandLinkResetForm.Text = "Formulareinstellungen zurücksetzen";
			// 
			// c1CommandLinkSaveDefaults
			// 
			this.c1CommandLinkSaveDefaults.Text = "Formulareinstellungen als Standard speichern";
			// 
			// c1CommandLinkClose
			// 
			this.c1CommandLinkClose.Text = "Schliessen";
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
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 20);
			this.label2.TabIndex = 7;
			this.label2.Text = "Kennwort";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textPassword
			// 
			this.textPassword.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.textPassword.Location = new System.Drawing.Point(116, 32);
			this.textPassword.Name = "textPassword";
			this.textPassword.PasswordChar = '*';
			this.textPassword.QualifiedName = "";
			this.textPassword.Size = new System.Drawing.Size(144, 20);
			this.textPassword.TabIndex = 1;
			this.textPassword.Tag = null;
			this.textPassword.TextDetached = true;
			// 
			// textUsername
			// 
			this.textUsername.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.textUsername.Location = new System.Drawing.Point(116, 8);
			this.textUsername.Name = "textUsername";
			this.textUsername.QualifiedName = "";
			this.textUsername.Size = new System.Drawing.Size(144, 20);
			this.textUsername.TabIndex = 0;
			this.textUsername.Tag = null;
			this.textUsername.TextDetached = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 20);
			this.label1.TabIndex = 5;
			this.label1.Text = "Benutzername";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// JcLoginForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(270, 88);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textPassword);
			this.Controls.Add(this.textUsername);
			this.Controls.Add(this.label1);
			this.Name = "JcLoginForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Login";
			this.Load += new System.EventHandler(this.JcLoginForm_Load);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.textUsername, 0);
			this.Controls.SetChildIndex(this.textPassword, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textUsername)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// In this base form the getter always returns false and the setter discards the value.
        /// </summary>
        public virtual bool RememberLogin
        {
            get { return false; }
            set {}
        }

        public virtual bool ExternalLogin
        {
            get { return false; }
            set {}
        }


		/// <summary>
		/// On Return, finds the focused control by its index in Controls and focuses the next one,
		/// wrapping to index 0 after the last. Other keys, or no focused child, do nothing. The
		/// order is that of the Controls collection as rearranged by SetChildIndex, not TabIndex.
		/// </summary>
		private void UserLogin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				for (int i = 0; i < this.Controls.Count; i++)
				{
					if (this.Controls[i].Focused)
					{
						// 
						// es wurde der letzte Control erreicht
						//
						if (i == this.Controls.Count - 1)
						{
							this.Controls[0].Focus();
							return;
						}
						//
						// der naechste Control soll den Fokus bekommen
						//
						this.Controls[i+1].Focus();
						return;
					}
				}
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			
		}

		private void JcLoginForm_Load(object sender, System.EventArgs e)
		{
		}
	}
}
