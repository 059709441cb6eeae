/*
 * A filter control laid out as a right-aligned label next to the actual input control. The label
 * sits in a panel that fills the control. A subclass assigns the input as FilterControl, so label
 * width and tooltips can reach it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterControlLabelBase : JcFilterControl
	{
		#region private variables
		public System.Windows.Forms.Panel panel1;
		public C1.Win.C1Input.C1Label c1Label1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Control filterControl;
		private ToolTip toolTip;
		#endregion
		#region construktor /destructor
		public JcFilterControlLabelBase()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) 
				{
					components.Dispose();
				}
				if (toolTip != null)
				{
					toolTip.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region component designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.c1Label1 = new C1.Win.C1Input.C1Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.c1Label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(360, 22);
			this.panel1.TabIndex = 0;


			// 
			// c1Label1
			// 
			this.c1Label1.Location = new System.Drawing.Point(0, 0);
			this.c1Label1.Name = "c1Label1";
			this.c1Label1.Size = new System.Drawing.Size(170, 20);
			this.c1Label1.TabIndex = 4;
			this.c1Label1.Tag = null;
			this.c1Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// JcFilterControlLabelBase
			// 
			this.Controls.Add(this.panel1);
			this.Name = "JcFilterControlLabelBase";
			this.Size = new System.Drawing.Size(360, 22);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region properties
		public virtual System.Windows.Forms.Control FilterControl
		{
			get {return filterControl;}
			set {filterControl = value;}
		}
		/// <summary>
		/// If no label exists, 170 is returned, which is the designer width of the label.
		/// </summary>
		public virtual int LabelWidth
		{
			get 
			{
				if (c1Label1 != null) 
				{
					return c1Label1.Width;
				}  
				else 
				{
					return 170;
				}
			}
			// The input is placed 4 pixels right of the label and ends 4 pixels short of the right
			// edge. For example, with Width 360 and a value of 170, it gets Left 174 and Width
			// 182. Any exception in this setter is ignored.
			set 
			{
				try
				{
					this.SuspendLayout();
					c1Label1.Width = value;
					System.Windows.Forms.Control control = FilterControl;
					if (control != null) 
					{
						control.Width = this.Width - value - 8;
						control.Left = value + 4;
					}
					this.ResumeLayout();
				} 
				catch  {}
			}
		}

		public virtual string LabelText
		{
			get 
			{
				if (c1Label1.Value != null) 
				{
					return c1Label1.Value.ToString();
				} 
				else 
				{
					return "";
				}
			}
			set 
			{
				c1Label1.Value = value;
			}
		}
		#endregion
		#region methods
		/// <summary>
		/// Reuses one ToolTip across calls. Empty text or a missing FilterControl does nothing.
		/// </summary>
		public override void SetToolTipText(string text)
		{
			if (FilterControl != null && text.Length > 0) 
			{
				if (toolTip == null)
				{
					toolTip = new ToolTip();
				}
				toolTip.SetToolTip(FilterControl, text);
			}
		}

		#region overrides
		/// <summary>
		/// Uses the same label format as FilterLabelText but writes the result into the label.
		/// </summary>
		public virtual void SetLabelText(string fieldName, string operatorKey) 
		{
			string label = JcContext.FieldAlias(fieldName, fieldName);
			if (operatorKey != "") 
			{
				string opName = JcContext.FieldAlias(operatorKey, operatorKey);
				label += " (" + opName + ")";
			}
			LabelText = label;
		}
		#endregion
		#endregion
	}
}
