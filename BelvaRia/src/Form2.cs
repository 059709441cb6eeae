/*
 * Designer-built form showing a ComponentOne main menu docked at the top, with one command link
 * resolved through a command holder owned by the form.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class Form2 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		C1.Win.C1Command.C1MainMenu c1MainMenu1;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1CommandLink c1CommandLink1;

		public Form2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.c1MainMenu1 = new C1.Win.C1Command.C1MainMenu();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.components.Add(this.c1CommandHolder1);
			this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// c1MainMenu1
			// 
			this.c1MainMenu1.CommandHolder = this.c1CommandHolder1;
			this.c1MainMenu1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
																							this.c1CommandLink1});
			this.c1MainMenu1.Dock = System.Windows.Forms.DockStyle.Top;
			this.c1MainMenu1.Location = new System.Drawing.Point(0, 0);
			this.c1MainMenu1.Name = "c1MainMenu1";
			this.c1MainMenu1.Size = new System.Drawing.Size(442, 21);
			this.c1MainMenu1.Text = "c1MainMenu1";
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Owner = this;
			// 
			// c1CommandLink1
			// 
			this.c1CommandLink1.Text = "New Command";
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(442, 321);
			this.Controls.Add(this.c1MainMenu1);
			this.Name = "Form2";
			this.Text = "Form2";
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal also disposes the child controls, including the menu.
			base.Dispose( disposing );
		}
	}
}
