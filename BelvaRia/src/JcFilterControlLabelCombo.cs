/*
 * Labelled filter control built around a combo box. The combo's selected value is exposed as
 * WhereValue, with empty values and, when ZeroAsNull is set, "0" turned into null. Double-clicking
 * the combo clears the selection. InitializeJcControl limits the combo to its list and passes its
 * value changes on through SelectedValueChanged. The data-binding properties pass through to the
 * combo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1Input;
using C1.Win.C1List;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcFilterControlLabelCombo.
	/// </summary>
	public class JcFilterControlLabelCombo : JcFilterControlLabelBase
	{
		private JcComboBox jcComboBox1;
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool zeroAsNull;

		public JcFilterControlLabelCombo()
		{
			// Erforderlich für die Windows.Forms-Klassenunterstützung
			InitializeComponent();
			// Hooked in the constructor, so clearing by double-click works even before
			// InitializeJcControl.
			jcComboBox1.DoubleClick +=new EventHandler(jcComboBox1_DoubleClick);

			this.FilterControl = jcComboBox1;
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

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.jcComboBox1 = new BelvaRia.JcComboBox(this.components);
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.jcComboBox1);
			this.panel1.Name = "panel1";
			this.panel1.Controls.SetChildIndex(this.jcComboBox1, 0);
			this.panel1.Controls.SetChildIndex(this.c1Label1, 0);
			// 
			// c1Label1
			// 
			this.c1Label1.Name = "c1Label1";
			// 
			// jcComboBox1
			// 
			this.jcComboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.jcComboBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcComboBox1.Location = new System.Drawing.Point(176, 0);
			this.jcComboBox1.Name = "jcComboBox1";
			this.jcComboBox1.QualifiedName = "";
			this.jcComboBox1.Size = new System.Drawing.Size(180, 21);
			this.jcComboBox1.TabIndex = 5;
			this.jcComboBox1.Text = "jcComboBox1";
			// 
			// JcFilterControlLabelCombo
			// 
			this.Name = "JcFilterControlLabelCombo";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public override bool Locked
		{
			get
			{
				// Locked is the inverse of the combo's Enabled state.
				return !jcComboBox1.Enabled;
			}
			set
			{
				jcComboBox1.Enabled = !value;
			}
		}

		/// <summary>
		/// only for LOVs, 0 (or 0.00) selected item is returned as null
		/// </summary>
		public bool ZeroAsNull
		{
			get { return zeroAsNull;}
			set { zeroAsNull = value;}
		}

		public override string WhereValue
		{
			get
			{
				string result = null;
				if(jcComboBox1 != null && jcComboBox1.SelectedValue != null)
				{
					// Example: a selected value of 0 gives "0", which becomes null only with
					// ZeroAsNull; 5 gives "5"; an empty string always becomes null.
					result = jcComboBox1.SelectedValue.ToString();
					// sets "" values to null
					if(ZeroAsNull && result == "0")
					{
						result = null;
					}
					else if(result.Length == 0)
					{
						result = null;
					}
				}
				return result;
			}
			set
			{
				if(jcComboBox1 != null)
				{
					if(value == null)
					{
						// Null clears the selection, matching what the getter returns for no
						// selection.
						jcComboBox1.SelectedIndex = -1;
					}
					else
					{
						jcComboBox1.SelectedValue = value;
					}
				}
			}
		}

		public Object DataSource
		{
			get
			{
				if(jcComboBox1 != null)
					return jcComboBox1.DataSource;
				return null;
			}
			set
			{
				if(jcComboBox1 != null)
					jcComboBox1.DataSource = value;
			}
		}

		public string DisplayMember
		{
			get
			{
				if(jcComboBox1 != null)
					return jcComboBox1.DisplayMember;
				return "";
			}
			set
			{
				if(jcComboBox1 != null)
					jcComboBox1.DisplayMember = value;
			}
		}

		public string ValueMember
		{
			get
			{
				if(jcComboBox1 != null)
					return jcComboBox1.ValueMember;
				return "";
			}
			set
			{
				if(jcComboBox1 != null)
					jcComboBox1.ValueMember = value;
			}
		}

		// resets this Control (and its Ancestor classes)
		public override void Clear()
		{
			// After this the combo has no selection, so WhereValue returns null.
			jcComboBox1.SelectedIndex = -1;
		}

		// loads stored column layout
		public void LoadColumnLayout()
		{
			jcComboBox1.QualifiedName = this.QualifiedName;
    }

		public JcComboBox ComboBox
		{
			get
			{
				return jcComboBox1;
			}
		}

		private void jcComboBox1_DoubleClick(object sender, EventArgs e)
		{
			Clear();
		}

		public override void InitializeJcControl()
		{
			if (!Initialised)
			{
				// DropDownList lets the user pick only listed items, and it overrides any
				// DropDownStyle set earlier through the property.
				jcComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
				jcComboBox1.SelectedValueChanged +=new EventHandler(jcComboBox1_SelectedValueChanged);
				base.InitializeJcControl();
			}
		}

		public ComboBoxStyle DropDownStyle
		{
			get
			{
				return jcComboBox1.DropDownStyle;
			}

			set
			{
				jcComboBox1.DropDownStyle = value;
			}
		}

		public event EventHandler SelectedValueChanged;

		private void jcComboBox1_SelectedValueChanged(object sender, EventArgs e)
		{
			if(SelectedValueChanged != null)
				SelectedValueChanged(jcComboBox1, new System.EventArgs());
    }
	}
}
