/*
 * A filter criteria group: a GroupBox whose caption check box switches the group on and off, with
 * a description label and a clear button above the filter controls that the base class places in
 * panelMain. Active keeps the check box, the clear button and the base state in step. On every
 * resize the base class arranges the filter controls first; the button is then pinned to the top
 * right and the label fills the space to its left, down to PaddingTop.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Input;


namespace BelvaRia
{
	/// <summary>
	/// Steuerelementpalette zur Erfassung von Filterkriterien.
	/// </summary>
	public class JcFilterControlGroup : JcFilterControlPanel
	{
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.Panel panelMain;
		protected System.Windows.Forms.CheckBox checkBoxActive;
		private System.Windows.Forms.ImageList imageList1;
		protected System.Windows.Forms.Button buttonClear;
		protected C1.Win.C1Input.C1Label c1LabelDescription;
		private System.ComponentModel.IContainer components;

		public JcFilterControlGroup() {
			// Zeichnungsunterstützung erfordert diesen Aufruf.
			InitializeComponent();

			this.Resize += new System.EventHandler(this.JcFilterControlGroup_Resize);
		}
				
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcFilterControlGroup));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxActive = new System.Windows.Forms.CheckBox();
			this.panelMain = new System.Windows.Forms.Panel();
			this.c1LabelDescription = new C1.Win.C1Input.C1Label();
			this.buttonClear = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1.SuspendLayout();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescription)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.checkBoxActive);
			this.groupBox1.Controls.Add(this.panelMain);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(412, 196);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// checkBoxActive
			// 
			this.checkBoxActive.Checked = true;
			this.checkBoxActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxActive.Location = new System.Drawing.Point(0, 0);
			this.checkBoxActive.Name = "checkBoxActive";
			this.checkBoxActive.Size = new System.Drawing.Size(116, 24);
			this.checkBoxActive.TabIndex = 1;
			this.checkBoxActive.Text = "checkBox1";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.c1LabelDescription);
			this.panelMain.Controls.Add(this.buttonClear);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelMain.Location = new System.Drawing.Point(3, 16);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(406, 177);
			this.panelMain.TabIndex = 0;
			// 
			// c1LabelDescription
			// 
			this.c1LabelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.c1LabelDescription.Location = new System.Drawing.Point(4, 8);
			this.c1LabelDescription.Name = "c1LabelDescription";
			this.c1LabelDescription.Size = new System.Drawing.Size(372, 20);
			this.c1LabelDescription.TabIndex = 1;
			this.c1LabelDescription.Tag = null;
			// 
			// buttonClear
			// 
			this.buttonClear.ImageIndex = 0;
			this.buttonClear.ImageList = this.imageList1;
			this.buttonClear.Location = new System.Drawing.Point(380, 4);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(24, 24);
			this.buttonClear.TabIndex = 0;
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// JcFilterControlGroup
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "JcFilterControlGroup";
			this.Size = new System.Drawing.Size(416, 196);
			this.Load += new System.EventHandler(this.JcFilterControlGroup_Load);
			this.groupBox1.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescription)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		// public interface 

		public override bool Active {
			// The getter reads the check box, not the base class.
			get { 	return checkBoxActive.Checked; }
			// After Load, a change of Checked raises CheckedChanged, which calls this setter again
			// with the same value; the second pass leaves Checked unchanged and so stops there.
			set	{ 	checkBoxActive.Checked = value; 
					buttonClear.Enabled = value;
					base.Active = value;
				}
		}

		/// <summary>
		/// Rückgabe des Fassungsobjektes für Filterkriteriensteuerelement
		/// </summary>
		/// <returns>Fassungsobjekt für Filterkriteriensteuerelemente</returns>
		protected override Control FilterContainer {
			get { return panelMain; }
		}

		public string Caption {
			get { return checkBoxActive.Text; }
			set { checkBoxActive.Text = value; }
		}

		public int CaptionWidth {
			get { return checkBoxActive.Width; }
			set { checkBoxActive.Width = value; }
		}

		public string Description {
			get { return this.c1LabelDescription.Value.ToString(); }
			set { this.c1LabelDescription.Value = value; }
		}

		public bool AllowClear {
			get { return buttonClear.Visible; }
			set { buttonClear.Visible = value; }
		}

		// control events

		/// <summary>
		/// Behandeln der Load-Ereignisses dieser Steuerelementgruppe
		/// </summary>
		private void JcFilterControlGroup_Load(object sender, System.EventArgs e)
		{
			// Hooked on Load, so Checked changes made before the control loads don't run
			// checkBoxActive_CheckedChanged.
			this.checkBoxActive.CheckedChanged += new System.EventHandler(this.checkBoxActive_CheckedChanged);
			ToolTip tip = new ToolTip(this.components);
			tip.SetToolTip(this.buttonClear,"Filterkriterien löschen");
		}


		/// <summary>
		/// Anordnen von Filterkriterien in der Steuerelementpalette
		/// </summary>
		public override void ArrangeFilterControls() {
			JcFilterControlCollection fcs = FilterControls;
			int fcc = fcs.Count;
			// With no filter controls or no columns nothing moves, and the button and label keep
			// their designer positions.
			if (fcc > 0) {
				int columnCount = this.ColumnCount;
				if (columnCount >0) {
					SuspendLayout();					
					base.ArrangeFilterControls();

					int h = this.FilterContainer.Height;
					int w = this.FilterContainer.Width;
					int paddingLeft = this.PaddingLeft;
					int paddingRight = this.PaddingRight;
					int paddingTop = this.PaddingTop;
					int paddingBottom = this.PaddingBottom;

					// For example, with a panel width of 406, PaddingLeft and PaddingRight of 4
					// and a 24-wide button, Left becomes 378 and the label width 374.
					buttonClear.Left = w - paddingRight - buttonClear.Width;
					buttonClear.Top = 0;
					
					c1LabelDescription.Left = paddingLeft;
					c1LabelDescription.Width = w - paddingLeft - paddingRight - buttonClear.Width;
					// The label reaches from its top down to PaddingTop, the band above the filter
					// controls.
					c1LabelDescription.Height = paddingTop - c1LabelDescription.Top;

					ResumeLayout();
				}
			}

		}
    
		private void JcFilterControlGroup_Resize(object sender, System.EventArgs e)
		{
			this.ArrangeFilterControls();
		}

		private void checkBoxActive_CheckedChanged(object sender, System.EventArgs e)
		{
			Active = checkBoxActive.Checked;
			// The repaint shows the new enabled state of the clear button at once.
			this.Refresh();
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			// Clearing is ignored while the group is switched off.
			if (Active) {
				Clear();
			}
		}

	}


}
