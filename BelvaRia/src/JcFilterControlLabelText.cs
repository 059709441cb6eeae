/*
 * Filter input made of the base class's label plus a text box. Each filter property is forwarded
 * to that text box, which is also registered as the base FilterControl, and double-clicking the
 * box clears the filter value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterControlLabelText : JcFilterControlLabelBase
	{
		private JcTextBox jcTextBoxFilterValue;

    private IContainer components;

		#region Konstruktoren
		public JcFilterControlLabelText()
		{
			InitializeComponent();


			this.jcTextBoxFilterValue.DoubleClick +=new EventHandler(jcTextBoxFilterValue_DoubleClick);


			FilterControl = this.jcTextBoxFilterValue;
		}

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

		#endregion

		#region Methoden
		#region Designer-Generiert
		/// <summary>
		/// Designer setup: the text box sits at x=176 beside the label inside panel1 and is
		/// anchored left and right, so it widens with the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
      this.jcTextBoxFilterValue = new JcTextBox(components);
      this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxFilterValue)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.jcTextBoxFilterValue);
			this.panel1.Name = "panel1";
			this.panel1.Controls.SetChildIndex(this.jcTextBoxFilterValue, 0);
			this.panel1.Controls.SetChildIndex(this.c1Label1, 0);
			// 
			// c1Label1
			// 
			this.c1Label1.Name = "c1Label1";
			// 
			// jcTextBoxFilterValue
			// 
			this.jcTextBoxFilterValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.jcTextBoxFilterValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxFilterValue.Location = new System.Drawing.Point(176, 0);
			this.jcTextBoxFilterValue.Name = "jcTextBoxFilterValue";
			this.jcTextBoxFilterValue.QualifiedName = "";
			this.jcTextBoxFilterValue.Size = new System.Drawing.Size(180, 20);
			this.jcTextBoxFilterValue.TabIndex = 5;
			this.jcTextBoxFilterValue.Tag = null;
			// 
			// JcFilterControlLabelText
			// 
			this.Name = "JcFilterControlLabelText";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxFilterValue)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Locked is the inverse of the text box's Enabled; without a text box it reads false and
		/// setting it has no effect.
		/// </summary>
		public override bool	Locked 
		{
			get	
			{
				bool ret = false;

                if (this.jcTextBoxFilterValue != null)
                {
                    ret =  !(this.jcTextBoxFilterValue.Enabled);
                }

				return ret;
			}
			set
			{
                if (this.jcTextBoxFilterValue != null)
                {
                    this.jcTextBoxFilterValue.Enabled = !(value);
                }
			}
		}


		/// <summary>
		/// Reads 0 and ignores writes while no text box exists.
		/// </summary>
		public override int MaxLength 
		{
			get	
			{
				int ret = 0;

                if (this.jcTextBoxFilterValue != null)
                {
                    ret =  this.jcTextBoxFilterValue.MaxLength;
                }

				return ret;
			}
			set
			{
                if (this.jcTextBoxFilterValue != null)
                {
                    this.jcTextBoxFilterValue.MaxLength = value;
                }
			}
		}

		#region Filter-Eigenschaften
		/// <summary>
		/// Defaults to string while no text box exists.
		/// </summary>
		public override	Type FilterDataType 
		{
			get	
			{
				Type	ret = typeof(string);

                if (this.jcTextBoxFilterValue != null)
                {
                    ret =  this.jcTextBoxFilterValue.DataType;
                }

				return ret;
			}
			set
			{
                if (this.jcTextBoxFilterValue != null)
                {
                    this.jcTextBoxFilterValue.DataType = value;
                }
			}
		}
		#endregion

		/// <summary>
		/// Empty text is reported as null, the same as no value at all, so a cleared box gives no
		/// filter value.
		/// </summary>
		public override	string	WhereValue 
		{
			get	
			{
				string	ret = null;
            if (this.jcTextBoxFilterValue.Value != null)
            {
                ret = this.jcTextBoxFilterValue.Value.ToString();

                if ((ret != null) && ret.Length == 0)
                {
                    ret = null;
                }
            }
				return ret;
			}
			set
			{
				this.jcTextBoxFilterValue.Value = value;
			}
		}

		/// <summary>
		/// After this WhereValue returns null.
		/// </summary>
		public override	void Clear()
		{
			this.jcTextBoxFilterValue.Value = null;
		}

		#endregion

        private void jcTextBoxFilterValue_DoubleClick(object sender, EventArgs e)
        {
            this.Clear();
        }
}
}
