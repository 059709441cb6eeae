/*
 * A filter field that pairs a right-aligned label with a drop-down list, both inside a panel that
 * fills the control. It overrides the base filter control's Locked, WhereValue, SetToolTipText and
 * Clear by passing each one to the combo box. Callers fill the list through DataSource,
 * DisplayMember and ValueMember, and then read the chosen value back as text through WhereValue.
 * LabelWidth moves the border between the label and the list.
 */
using System;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcFilterControlCombo.
	/// </summary>
	public class JcFilterControlCombo : BelvaRia.JcFilterControl
	{
		private System.Windows.Forms.Panel panel1;
		private C1.Win.C1Input.C1Label c1Label1;
		private BelvaRia.JcComboBox jcComboBox1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip;

		public JcFilterControlCombo() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.jcComboBox1 = new BelvaRia.JcComboBox(this.components);
			this.c1Label1 = new C1.Win.C1Input.C1Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.jcComboBox1);
			this.panel1.Controls.Add(this.c1Label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(376, 21);
			this.panel1.TabIndex = 1;
			// 
			// jcComboBox1
			// 
			this.jcComboBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcComboBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.jcComboBox1.Location = new System.Drawing.Point(160, 0);
			this.jcComboBox1.Name = "jcComboBox1";
			this.jcComboBox1.QualifiedName = "";
			this.jcComboBox1.Size = new System.Drawing.Size(216, 21);
			this.jcComboBox1.TabIndex = 3;
			// 
			// c1Label1
			// 
			this.c1Label1.Location = new System.Drawing.Point(0, 0);
			this.c1Label1.Name = "c1Label1";
			this.c1Label1.Size = new System.Drawing.Size(156, 20);
			this.c1Label1.TabIndex = 2;
			this.c1Label1.Tag = null;
			this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// JcFilterControlCombo
			// 
			this.Controls.Add(this.panel1);
			this.Name = "JcFilterControlCombo";
			this.Size = new System.Drawing.Size(376, 21);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public override bool Locked
		{
			get { return !this.jcComboBox1.Enabled; }
			set {this.jcComboBox1.Enabled = !value;}
		}

		/// <summary>
		/// The getter reports null both when nothing is selected and when the selected value's text
		/// is empty, so callers test for one case only. The setter hands the value to
		/// SelectedValue, which the combo box matches against ValueMember.
		/// </summary>
		public override string WhereValue
		{
			get { 
				string result = null;
				if (this.jcComboBox1.SelectedValue != null)
				{
					result = this.jcComboBox1.SelectedValue.ToString();
					if (result.Length == 0)
					{
						result = null;
					}
				}
				return result;
			}
			set 
			{
				this.jcComboBox1.SelectedValue = value;
			}
		}

		/// <summary>
		/// The list keeps a 4-pixel gap on each side and fills the rest of the control. For a width
		/// of 376 and a label width of 156, the list gets width 376 - 156 - 8 = 212 and left 160.
		/// </summary>
		public int LabelWidth
		{
			get {return this.c1Label1.Width;}
			set 
			{
				try
				{
					this.SuspendLayout();
					this.c1Label1.Width = value;
					this.jcComboBox1.Width = this.Width - value - 8;
					this.jcComboBox1.Left = value + 4;
					this.ResumeLayout();
				}
				catch
				{
				}
			}
		}

		public string LabelText
		{
			get
			{
				// A label with no value yields an empty string, never null.
				if (this.c1Label1.Value != null)
				{
					return this.c1Label1.Value.ToString();
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.c1Label1.Value = value;
			}
		}

		public object DataSource
		{
			get {return this.jcComboBox1.DataSource;}
			set {this.jcComboBox1.DataSource = value;}
		}

		public string DisplayMember
		{
			get {return this.jcComboBox1.DisplayMember;}
			set {this.jcComboBox1.DisplayMember = value;}
		}

		public string ValueMember
		{
			get {return this.jcComboBox1.ValueMember;}
			set {this.jcComboBox1.ValueMember = value;}
		}

		#region Public Methods
		/// <summary>
		/// Empty text leaves the list without a tooltip, and text must not be null because Length
		/// is read. All calls share one ToolTip.
		/// </summary>
		public override void SetToolTipText(string text)
		{
			if (text.Length > 0)
			{
				if (this.toolTip == null)
				{
					this.toolTip = new System.Windows.Forms.ToolTip(this.components);
				}
				this.toolTip.SetToolTip(this.jcComboBox1, text);
			}
		}
		#endregion

		#region Public Methods
		public override void Clear()
		{
			// An index of -1 removes the selection.
			this.jcComboBox1.SelectedIndex = -1;
		}
		#endregion

	}
}
