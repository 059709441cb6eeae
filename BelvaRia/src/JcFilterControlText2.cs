/*
 * A single-line text filter: a right-aligned label on the left and a text box on the right inside
 * one docked panel. The overridden filter properties Locked, MaxLength, FilterDataType and
 * WhereValue all read and write through the text box. WhereValue turns an empty entry into null,
 * LabelWidth moves the split between label and box, and after the control loads a double-click on
 * the box empties it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;


namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcFilterControlText2.
	/// </summary>
	public class JcFilterControlText2 : BelvaRia.JcFilterControl
	{
		private System.Windows.Forms.Panel panel1;
		private BelvaRia.JcTextBox jcTextBoxFilterValue;
		private C1.Win.C1Input.C1Label c1Label1;
    private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created on first use by SetToolTipText and owned by components, so Dispose also disposes
		/// it.
		/// </summary>
		private ToolTip toolTip;

		public JcFilterControlText2()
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
      this.components = new System.ComponentModel.Container();
      this.panel1 = new System.Windows.Forms.Panel();
      this.c1Label1 = new C1.Win.C1Input.C1Label();
      this.jcTextBoxFilterValue = new BelvaRia.JcTextBox(this.components);
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxFilterValue)).BeginInit();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.c1Label1);
      this.panel1.Controls.Add(this.jcTextBoxFilterValue);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(376, 20);
      this.panel1.TabIndex = 1;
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
      // jcTextBoxFilterValue
      // 
      this.jcTextBoxFilterValue.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.jcTextBoxFilterValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
      this.jcTextBoxFilterValue.Location = new System.Drawing.Point(160, 0);
      this.jcTextBoxFilterValue.Name = "jcTextBoxFilterValue";
      this.jcTextBoxFilterValue.Size = new System.Drawing.Size(212, 20);
      this.jcTextBoxFilterValue.TabIndex = 1;
      this.jcTextBoxFilterValue.Tag = null;
      // 
      // JcFilterControlText2
      // 
      this.Controls.Add(this.panel1);
      this.Name = "JcFilterControlText2";
      this.Size = new System.Drawing.Size(376, 20);
      this.Load += new System.EventHandler(this.JcFilterControlText2_Load);
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.jcTextBoxFilterValue)).EndInit();
      this.ResumeLayout(false);

    }
		#endregion

		public override bool Locked
		{
			get
			{
				bool proplocked = false;
				// Locked is true exactly when the text box is disabled; the setter disables the
				// box to lock it.
				proplocked = !jcTextBoxFilterValue.Enabled;
				return proplocked;
			}
			set
			{
				jcTextBoxFilterValue.Enabled = !value;
			}
		}

		public override int MaxLength
		{
			get
			{
				int maxlen = 0;
				maxlen = jcTextBoxFilterValue.MaxLength;
				return maxlen;
			}
			set
			{
				jcTextBoxFilterValue.MaxLength = value;
			}
		}

		public override System.Type FilterDataType
		{
			get
			{
				System.Type vartype = typeof(string);
				// The typeof(string) default is always replaced by the text box's DataType.
				vartype = jcTextBoxFilterValue.DataType;
				return vartype;
			}
			set
			{
				jcTextBoxFilterValue.DataType = value;
			}
		}

		public override string WhereValue
		{
			get
			{
				// A null value and an empty string both give null, so a cleared box never yields
				// ""; any other value is returned through ToString().
				string rValue = null;
				if(jcTextBoxFilterValue.Value!=null)
				{
					rValue = jcTextBoxFilterValue.Value.ToString();
					if(rValue.Length==0)
						rValue =null;
				}
				return rValue;
			}
			set
			{
				jcTextBoxFilterValue.Value = value;
			}
		}

		public int LabelWidth
		{
			get
			{
				return c1Label1.Width;
			}
			set
			{
				try
				{
					this.SuspendLayout();
					c1Label1.Width=value;
					// The box takes the width left after the label, less 8 px of gaps, and starts
					// 4 px after the label: with Width 376 and value 156 it gets width 212 at left
					// 160, matching the designer layout.
					jcTextBoxFilterValue.Width=this.Width-value-8;
					jcTextBoxFilterValue.Left=value+4;
					this.ResumeLayout();
				}
				catch
				{}
			}
		}

		public string LabelText
		{
			get
			{
				// A null label value reads as an empty string.
				if (c1Label1.Value!=null)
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
				c1Label1.Value=value;
			}
		}


		public override void SetToolTipText(string text)
		{
			// An empty text adds no tooltip; one ToolTip is created on first use and reused afterwards.
			if (text.Length>0)
			{
				if (toolTip==null)
					toolTip=new ToolTip(this.components);
				// A later call replaces the tooltip text on the same text box.
				toolTip.SetToolTip(jcTextBoxFilterValue,text);
			}
		}

		public override void Clear()
		{
			// After this, WhereValue reports null.
			jcTextBoxFilterValue.Value = null;
		}


		private void JcFilterControlText2_Load(object sender, System.EventArgs e)
		{
			// The double-click handler is attached only here, so before Load a double-click does
			// nothing.
			jcTextBoxFilterValue.DoubleClick += new System.EventHandler(jcTextBoxFilterValue_DoubleClick);
		}

		private void jcTextBoxFilterValue_DoubleClick(object sender, System.EventArgs e)
		{
			// Sets Text rather than Value, unlike Clear.
			jcTextBoxFilterValue.Text= "";
		}
	}
}
