/*
 * Dialog that shows the current style definition's code in a multiline monospaced text box. On
 * Load it restores the saved layout, then fills the text from
 * JcAppStyleHandler.CurrentStyle.DefinitionCode(). A hidden button throws an exception when
 * clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia.Styles
{
	/// <summary>
	/// Zeigt den Code der aktuellen Style-Definition an
	/// </summary>
	public class JcDialogFormStyleCode : JcSizeableDialogForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private TextBox textBox1;
		private Button button1;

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDialogFormStyleCode));
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(638, 439);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(710, 439);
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
			this.imageList1616.Images.SetKeyName(5, "");
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			this.imageList2424.Images.SetKeyName(0, "");
			this.imageList2424.Images.SetKeyName(1, "");
			this.imageList2424.Images.SetKeyName(2, "");
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBox1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(0, 4);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(787, 431);
			this.textBox1.TabIndex = 2;
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.Location = new System.Drawing.Point(508, 440);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(128, 28);
			this.button1.TabIndex = 3;
			this.button1.Text = "Testfehler auslösen";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// JcDialogFormStyleCode
			// 
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(790, 471);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox1);
			this.Name = "JcDialogFormStyleCode";
			this.Text = "Style Code";
			this.Load += new System.EventHandler(this.JcDialogFormStyleCode_Load);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.textBox1, 0);
			this.Controls.SetChildIndex(this.button1, 0);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public JcDialogFormStyleCode()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs once; the base sets up the form before the title is set.
		/// </summary>
		protected override void InitializeJcForm()
		{
			if (!Initialised)
			{
				base.InitializeJcForm();

				this.FormText = "Style Code";
			}
		}


		private void JcDialogFormStyleCode_Load(object sender, System.EventArgs e)
		{
			this.LoadLayout();
			writeCode();
		}

		private void writeCode()
		{
			// Adds a line break after the definition text.
			string values = JcAppStyleHandler.CurrentStyle.DefinitionCode()+"\r\n";
			this.textBox1.Text = values;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// The button is hidden, so this handler only runs if it is made visible; the exception
			// then goes to Windows Forms' unhandled exception handling.
			throw new Exception("Testfehler");
		}
	}
}
