/*
 * Lays out six labelled text boxes for a user record (user name, password, surname, first name,
 * email, phone) on a docked panel. InitializeJcControl hands these controls to the base
 * JcDataPanel lists once. The password box starts disabled and masked, so its value is set through
 * a modal password dialog, opened by the "..." button or by clicking the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDataPanelUser.
	/// </summary>
	public class JcDataPanelUser : JcDataPanel
	{
		private System.Windows.Forms.Panel panel1;
		protected BelvaRia.JcTextBox jcTextBoxTel;
		protected C1.Win.C1Input.C1Label c1LabelTel;
		protected BelvaRia.JcTextBox jcTextBoxEmail;
		protected C1.Win.C1Input.C1Label c1LabelEmail;
		private System.Windows.Forms.Button button1;
		protected BelvaRia.JcTextBox jcTextBoxVorname;
		protected C1.Win.C1Input.C1Label c1LabelVorname;
		protected BelvaRia.JcTextBox jcTextBoxNachname;
		protected C1.Win.C1Input.C1Label c1LabelNachname;
		protected BelvaRia.JcTextBox jcTextBoxKennwort;
		protected C1.Win.C1Input.C1Label c1LabelKennwort;
		protected BelvaRia.JcTextBox jcTextBoxUsername;
		protected C1.Win.C1Input.C1Label c1LabelUsername;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JcDataPanelUser()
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

		#region Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.jcTextBoxTel = new BelvaRia.JcTextBox(this.components);
			this.c1LabelTel = new C1.Win.C1Input.C1Label();
			this.jcTextBoxEmail = new BelvaRia.JcTextBox(this.components);
			this.c1LabelEmail = new C1.Win.C1Input.C1Label();
			this.button1 = new System.Windows.Forms.Button();
			this.jcTextBoxVorname = new BelvaRia.JcTextBox(this.components);
			this.c1LabelVorname = new C1.Win.C1Input.C1Label();
			this.jcTextBoxNachname = new BelvaRia.JcTextBox(this.components);
			this.c1LabelNachname = new C1.Win.C1Input.C1Label();
			this.jcTextBoxKennwort = new BelvaRia.JcTextBox(this.components);
			this.c1LabelKennwort = new C1.Win.C1Input.C1Label();
			this.jcTextBoxUsername = new BelvaRia.JcTextBox(this.components);
			this.c1LabelUsername = new C1.Win.C1Input.C1Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxTel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelTel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxEmail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelEmail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxVorname)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelVorname)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxNachname)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelNachname)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxKennwort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelKennwort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelUsername)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.jcTextBoxTel,
																				 this.c1LabelTel,
																				 this.jcTextBoxEmail,
																				 this.c1LabelEmail,
																				 this.button1,
																				 this.jcTextBoxVorname,
																				 this.c1LabelVorname,
																				 this.jcTextBoxNachname,
																				 this.c1LabelNachname,
																				 this.jcTextBoxKennwort,
																				 this.c1LabelKennwort,
																				 this.jcTextBoxUsername,
																				 this.c1LabelUsername});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 128);
			this.panel1.TabIndex = 1;
			// 
			// jcTextBoxTel
			// 
			this.jcTextBoxTel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBoxTel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxTel.Location = new System.Drawing.Point(95, 104);
			this.jcTextBoxTel.Name = "jcTextBoxTel";
			this.jcTextBoxTel.QualifiedName = "";
			this.jcTextBoxTel.Size = new System.Drawing.Size(138, 20);
			this.jcTextBoxTel.TabIndex = 24;
			this.jcTextBoxTel.Tag = null;
			// 
			// c1LabelTel
			// 
			this.c1LabelTel.Location = new System.Drawing.Point(7, 104);
			this.c1LabelTel.Name = "c1LabelTel";
			this.c1LabelTel.Size = new System.Drawing.Size(84, 20);
			this.c1LabelTel.TabIndex = 23;
			this.c1LabelTel.Tag = null;
			this.c1LabelTel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxEmail
			// 
			this.jcTextBoxEmail.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBoxEmail.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxEmail.Location = new System.Drawing.Point(95, 84);
			this.jcTextBoxEmail.Name = "jcTextBoxEmail";
			this.jcTextBoxEmail.QualifiedName = "";
			this.jcTextBoxEmail.Size = new System.Drawing.Size(138, 20);
			this.jcTextBoxEmail.TabIndex = 22;
			this.jcTextBoxEmail.Tag = null;
			// 
			// c1LabelEmail
			// 
			this.c1LabelEmail.Location = new System.Drawing.Point(7, 84);
			this.c1LabelEmail.Name = "c1LabelEmail";
			this.c1LabelEmail.Size = new System.Drawing.Size(84, 20);
			this.c1LabelEmail.TabIndex = 21;
			this.c1LabelEmail.Tag = null;
			this.c1LabelEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// button1
			// 
			this.button1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.button1.Location = new System.Drawing.Point(206, 24);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(28, 20);
			this.button1.TabIndex = 20;
			this.button1.Text = "...";
			// 
			// jcTextBoxVorname
			// 
			this.jcTextBoxVorname.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBoxVorname.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxVorname.Location = new System.Drawing.Point(96, 64);
			this.jcTextBoxVorname.Name = "jcTextBoxVorname";
			this.jcTextBoxVorname.QualifiedName = "";
			this.jcTextBoxVorname.Size = new System.Drawing.Size(138, 20);
			this.jcTextBoxVorname.TabIndex = 19;
			this.jcTextBoxVorname.Tag = null;
			// 
			// c1LabelVorname
			// 
			this.c1LabelVorname.Location = new System.Drawing.Point(8, 64);
			this.c1LabelVorname.Name = "c1LabelVorname";
			this.c1LabelVorname.Size = new System.Drawing.Size(84, 20);
			this.c1LabelVorname.TabIndex = 18;
			this.c1LabelVorname.Tag = null;
			this.c1LabelVorname.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxNachname
			// 
			this.jcTextBoxNachname.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBoxNachname.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxNachname.Location = new System.Drawing.Point(96, 44);
			this.jcTextBoxNachname.Name = "jcTextBoxNachname";
			this.jcTextBoxNachname.QualifiedName = "";
			this.jcTextBoxNachname.Size = new System.Drawing.Size(138, 20);
			this.jcTextBoxNachname.TabIndex = 17;
			this.jcTextBoxNachname.Tag = null;
			// 
			// c1LabelNachname
			// 
			this.c1LabelNachname.Location = new System.Drawing.Point(8, 44);
			this.c1LabelNachname.Name = "c1LabelNachname";
			this.c1LabelNachname.Size = new System.Drawing.Size(84, 20);
			this.c1LabelNachname.TabIndex = 16;
			this.c1LabelNachname.Tag = null;
			this.c1LabelNachname.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxKennwort
			// 
			this.jcTextBoxKennwort.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBoxKennwort.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxKennwort.Enabled = false;
			this.jcTextBoxKennwort.Location = new System.Drawing.Point(96, 24);
			this.jcTextBoxKennwort.Name = "jcTextBoxKennwort";
			this.jcTextBoxKennwort.PasswordChar = '*';
			this.jcTextBoxKennwort.QualifiedName = "";
			this.jcTextBoxKennwort.Size = new System.Drawing.Size(110, 20);
			this.jcTextBoxKennwort.TabIndex = 13;
			this.jcTextBoxKennwort.Tag = null;
			// 
			// c1LabelKennwort
			// 
			this.c1LabelKennwort.Location = new System.Drawing.Point(8, 24);
			this.c1LabelKennwort.Name = "c1LabelKennwort";
			this.c1LabelKennwort.Size = new System.Drawing.Size(84, 20);
			this.c1LabelKennwort.TabIndex = 12;
			this.c1LabelKennwort.Tag = null;
			this.c1LabelKennwort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxUsername
			// 
			this.jcTextBoxUsername.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBoxUsername.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxUsername.Location = new System.Drawing.Point(96, 4);
			this.jcTextBoxUsername.Name = "jcTextBoxUsername";
			this.jcTextBoxUsername.QualifiedName = "";
			this.jcTextBoxUsername.Size = new System.Drawing.Size(138, 20);
			this.jcTextBoxUsername.TabIndex = 11;
			this.jcTextBoxUsername.Tag = null;
			// 
			// c1LabelUsername
			// 
			this.c1LabelUsername.Location = new System.Drawing.Point(8, 4);
			this.c1LabelUsername.Name = "c1LabelUsername";
			this.c1LabelUsername.Size = new System.Drawing.Size(84, 20);
			this.c1LabelUsername.TabIndex = 10;
			this.c1LabelUsername.Tag = null;
			this.c1LabelUsername.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// JcDataPanelUser
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1});
			this.Name = "JcDataPanelUser";
			this.Size = new System.Drawing.Size(240, 128);
			this.Load += new System.EventHandler(this.JcDataPanelUser_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxTel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelTel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxEmail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelEmail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxVorname)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelVorname)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxNachname)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelNachname)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxKennwort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelKennwort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxUsername)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelUsername)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Load runs after the constructor, so the password box's Click handler is attached only
		/// once the panel is first shown.
		/// </summary>
		private void JcDataPanelUser_Load(object sender, System.EventArgs e)
		{
			jcTextBoxKennwort.Click  +=new EventHandler(jcTextBoxKennwort_Click);
		}

		public override void InitializeJcControl()
		{
			// The Initialised guard keeps repeated calls from adding the controls again or
			// subscribing button1_Click twice.
			if (Initialised == false )
			{
				// The data controls and label controls are added in the same order, so position i
				// in DataControls matches position i in LabelControls.
				DataControls.Add(this.jcTextBoxUsername);
				DataControls.Add(this.jcTextBoxKennwort);
				DataControls.Add(this.jcTextBoxNachname);
				DataControls.Add(this.jcTextBoxVorname);
				DataControls.Add(this.jcTextBoxEmail);
				DataControls.Add(this.jcTextBoxTel);
	
				LabelControls.Add(this.c1LabelUsername);
				LabelControls.Add(this.c1LabelKennwort);
				LabelControls.Add(this.c1LabelNachname);
				LabelControls.Add(this.c1LabelVorname);
				LabelControls.Add(this.c1LabelEmail);
				LabelControls.Add(this.c1LabelTel);

				button1.Click += new EventHandler(button1_Click);
				base.InitializeJcControl ();
			}
		}

		private void jcTextBoxKennwort_Click(object sender, EventArgs e)
		{
			EditPassword();
		}

		/// <summary>
		/// The edit is applied only when the dialog returns OK: its Password goes into the password
		/// box and focus moves to the surname box. On any other result the current value stays. The
		/// dialog is disposed after either outcome.
		/// </summary>
		protected void EditPassword()
		{
			JcDialogFormPasswordCheck d = new JcDialogFormPasswordCheck();
			DialogResult r = d.ShowDialog();
			if (r == DialogResult.OK)
			{
				jcTextBoxKennwort.Value = d.Password;
				jcTextBoxNachname.Focus();
			}
			d.Dispose();
		}

		/// <summary>
		/// The button and the password box click both lead to the same dialog.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			EditPassword();
		}
	}
}
