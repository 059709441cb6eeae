/*
 * A filter control array whose container is a docked main panel topped by an image label and a
 * bold caption label. FilterContainer reports panelMain to the base class as the container for
 * filter controls. InitFilterControls runs the base setup only while no filter controls exist,
 * then sets the default caption "Filter bearbeiten" and empties the image label. SetAppStyle
 * recolours both labels from the current application style after the base styling.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcFilterControlContainer.
	/// </summary>
	public class JcFilterControlContainer: JcFilterControlArray
	{
		/// <summary>
		/// The caption sits to the right of the 40 px image label and is anchored to stretch with
		/// the control's width.
		/// </summary>
		public C1.Win.C1Input.C1Label c1LabelCaption;
    public System.Windows.Forms.Panel panelMain;
    public C1.Win.C1Input.C1Label c1LabelImage;
    private System.ComponentModel.IContainer components;

		public JcFilterControlContainer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcFilterControlContainer));
      this.panelMain = new System.Windows.Forms.Panel();
      this.c1LabelImage = new C1.Win.C1Input.C1Label();
      this.c1LabelCaption = new C1.Win.C1Input.C1Label();
      this.panelMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.c1LabelImage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.c1LabelCaption)).BeginInit();
      this.SuspendLayout();
      // 
      // panelMain
      // 
      this.panelMain.Controls.Add(this.c1LabelImage);
      this.panelMain.Controls.Add(this.c1LabelCaption);
      this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelMain.Location = new System.Drawing.Point(0, 0);
      this.panelMain.Name = "panelMain";
      this.panelMain.Size = new System.Drawing.Size(440, 176);
      this.panelMain.TabIndex = 1;
      // 
      // c1LabelImage
      // 
      this.c1LabelImage.BackColor = System.Drawing.Color.White;
      this.c1LabelImage.Image = ((System.Drawing.Image)(resources.GetObject("c1LabelImage.Image")));
      this.c1LabelImage.Location = new System.Drawing.Point(0, 0);
      this.c1LabelImage.Name = "c1LabelImage";
      this.c1LabelImage.Size = new System.Drawing.Size(40, 24);
      this.c1LabelImage.TabIndex = 14;
      this.c1LabelImage.Tag = null;
      this.c1LabelImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // c1LabelCaption
      // 
      this.c1LabelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.c1LabelCaption.BackColor = System.Drawing.Color.White;
      this.c1LabelCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.c1LabelCaption.Location = new System.Drawing.Point(40, 0);
      this.c1LabelCaption.Name = "c1LabelCaption";
      this.c1LabelCaption.Size = new System.Drawing.Size(400, 24);
      this.c1LabelCaption.TabIndex = 12;
      this.c1LabelCaption.Tag = null;
      this.c1LabelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // JcFilterControlContainer
      // 
      this.Controls.Add(this.panelMain);
      this.Name = "JcFilterControlContainer";
      this.Size = new System.Drawing.Size(440, 176);
      this.panelMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.c1LabelImage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.c1LabelCaption)).EndInit();
      this.ResumeLayout(false);
    }
		#endregion

		protected override Control FilterContainer
		{
			get
			{
				return this.panelMain;
			}
		}

		protected override void InitFilterControls()
		{
			// The guard makes a second call do nothing, so a caption set after the first call is
			// kept.
			if (FilterControls.Count==0)
			{
				base.InitFilterControls();
				this.c1LabelCaption.Value="Filter bearbeiten";
				this.c1LabelImage.Value="";
			}
		}

		public virtual string FilterCaption
		{
			get
			{
				// Returns the caption label's current value as text, by default the string set in
				// InitFilterControls.
				return this.c1LabelCaption.Value.ToString();
			}
			set
			{
				this.c1LabelCaption.Value=value;
			}
		}

		protected override void SetAppStyle()
		{
			base.SetAppStyle ();
			// Base styling runs first so these header colours take effect on the labels; only the
			// image label's background is changed, not its foreground.
			c1LabelCaption.BackColor = Styles.JcAppStyleHandler.CurrentStyle.HeaderBackColor;
			c1LabelCaption.ForeColor = Styles.JcAppStyleHandler.CurrentStyle.HeaderForeColor;
			c1LabelImage.BackColor = Styles.JcAppStyleHandler.CurrentStyle.HeaderBackColor;
		}
	}
}
