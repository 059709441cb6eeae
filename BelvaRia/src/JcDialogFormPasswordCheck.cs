/*
 * Collects a new password twice in a dialog derived from JcDialogForm. On Load the form turns on
 * AutoSaveSettings and runs LoadLayout, which sets the captions and masks both boxes. Only after
 * that does it hook the OK click check, which keeps the dialog open until both boxes hold the same
 * non-empty text. Callers then read Password, which passes the first box's text to
 * JcLib.ToMd5String.
 */
using System;

namespace BelvaRia
{
	/// <summary>
	/// Dialogform für Kennwortvergabe.
	/// </summary>
	public class JcDialogFormPasswordCheck : BelvaRia.JcDialogForm
	{
		private C1.Win.C1Input.C1Label c1LabelKennwort;
		private BelvaRia.JcTextBox jcTextBoxKennwort;
		private BelvaRia.JcTextBox jcTextBoxKennwort2;
		private C1.Win.C1Input.C1Label c1LabelKennwort2;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Konstruktor DialogFormPassword
		/// </summary>
		public JcDialogFormPasswordCheck()
		{
			//
			// Required für den Windows Form-Designer
			//
			InitializeComponent();
		}

		/// <summary>
		/// Bereinigung nach Ende
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDialogFormPasswordCheck));
			this.c1LabelKennwort = new C1.Win.C1Input.C1Label();
			this.jcTextBoxKennwort = new BelvaRia.JcTextBox(this.components);
			this.jcTextBoxKennwort2 = new BelvaRia.JcTextBox(this.components);
			this.c1LabelKennwort2 = new C1.Win.C1Input.C1Label();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelKennwort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxKennwort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxKennwort2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelKennwort2)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(90, 56);
			this.buttonOK.TabIndex = 3;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(162, 56);
			this.buttonCancel.TabIndex = 0;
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
			this.c1CommandLinkSaveDefaults.Text = "Einstellungen als Standard speichern";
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
			this.imageList1616.Images.SetKeyName(5, "");
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// c1LabelKennwort
			// 
			this.c1LabelKennwort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.c1LabelKennwort.Location = new System.Drawing.Point(0, 8);
			this.c1LabelKennwort.Name = "c1LabelKennwort";
			this.c1LabelKennwort.Size = new System.Drawing.Size(120, 23);
			this.c1LabelKennwort.TabIndex = 2;
			this.c1LabelKennwort.Tag = null;
			this.c1LabelKennwort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// jcTextBoxKennwort
			// 
			this.jcTextBoxKennwort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.jcTextBoxKennwort.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxKennwort.Location = new System.Drawing.Point(128, 8);
			this.jcTextBoxKennwort.Name = "jcTextBoxKennwort";
			this.jcTextBoxKennwort.QualifiedName = "";
			this.jcTextBoxKennwort.Size = new System.Drawing.Size(104, 20);
			this.jcTextBoxKennwort.TabIndex = 1;
			this.jcTextBoxKennwort.Tag = null;
			// 
			// jcTextBoxKennwort2
			// 
			this.jcTextBoxKennwort2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.jcTextBoxKennwort2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxKennwort2.Location = new System.Drawing.Point(128, 32);
			this.jcTextBoxKennwort2.Name = "jcTextBoxKennwort2";
			this.jcTextBoxKennwort2.QualifiedName = "";
			this.jcTextBoxKennwort2.Size = new System.Drawing.Size(104, 20);
			this.jcTextBoxKennwort2.TabIndex = 2;
			this.jcTextBoxKennwort2.Tag = null;
			// 
			// c1LabelKennwort2
			// 
			this.c1LabelKennwort2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.c1LabelKennwort2.Location = new System.Drawing.Point(0, 32);
			this.c1LabelKennwort2.Name = "c1LabelKennwort2";
			this.c1LabelKennwort2.Size = new System.Drawing.Size(120, 23);
			this.c1LabelKennwort2.TabIndex = 4;
			this.c1LabelKennwort2.Tag = null;
			this.c1LabelKennwort2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// JcDialogFormPasswordCheck
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(242, 88);
			this.Controls.Add(this.jcTextBoxKennwort2);
			this.Controls.Add(this.c1LabelKennwort2);
			this.Controls.Add(this.jcTextBoxKennwort);
			this.Controls.Add(this.c1LabelKennwort);
			this.Name = "JcDialogFormPasswordCheck";
			this.Load += new System.EventHandler(this.JcDialogFormPasswordCheck_Load);
			this.Controls.SetChildIndex(this.c1LabelKennwort, 0);
			this.Controls.SetChildIndex(this.jcTextBoxKennwort, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.c1LabelKennwort2, 0);
			this.Controls.SetChildIndex(this.jcTextBoxKennwort2, 0);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelKennwort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxKennwort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxKennwort2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelKennwort2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Kennwort MD5-verschlüsselt.
		/// </summary>
		public string Password
		{
			get{ 
				// Reads only the first box; the match check in buttonOK_Click is what makes it
				// equal to the second.
				return JcLib.ToMd5String( this.jcTextBoxKennwort.Value.ToString() );
			}
		}

		private void JcDialogFormPasswordCheck_Load(object sender, System.EventArgs e)
		{
			//LoadLayout() ist öffentlich, so dass einige Felder nach dem Load initialisiert werden können.
			AutoSaveSettings = true;
			LoadLayout();
			buttonOK.Click += new EventHandler(buttonOK_Click);
		}
			
		/// <summary>
		/// Layout vorbesetzen.
		/// </summary>
		public override void LoadLayout()
		{
			// Base layout runs first, then the fixed caption, label texts and '*' mask characters
			// are applied on top of it.
			base.LoadLayout ();
			
			this.Text = "Kennwort eingeben";
			this.c1LabelKennwort.Value = "Neues Kennwort:";
			this.c1LabelKennwort2.Value = "Kennwort bestätigen:";
			this.jcTextBoxKennwort.PasswordChar = '*';
			this.jcTextBoxKennwort2.PasswordChar = '*';

		}

		/// <summary>
		/// Bestätigung
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if ( this.jcTextBoxKennwort.Value.ToString() == "" )
			{
				JcContext.MessageBoxOkInformation("Bitte ein Kennwort eingeben!");
				this.jcTextBoxKennwort.Focus();
				// Resetting DialogResult to None keeps the modal dialog open after the click, so
				// the user can correct the entry.
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
			else if ( this.jcTextBoxKennwort2.Value.ToString() == "" )
			{
				JcContext.MessageBoxOkInformation("Bitte das Kennwort bestätigen!");
				this.jcTextBoxKennwort2.Focus();
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
			else if ( this.jcTextBoxKennwort.Value.ToString() != 
				this.jcTextBoxKennwort2.Value.ToString() )
			{
				JcContext.MessageBoxOkInformation("Kennwort und Bestätigung stimmen nicht überein!");
				// On a mismatch both boxes are cleared and focus returns to the first one, so the
				// whole pair is typed again.
				this.jcTextBoxKennwort.Value = "";
				this.jcTextBoxKennwort2.Value = "";
				this.jcTextBoxKennwort.Focus();
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}
	}
}
