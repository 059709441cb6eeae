/*
 * A labelled filter that wraps a JcFilterControlFromTo and places it in panel1 beside the
 * inherited label. Nearly every filter member forwards to that inner control. The properties
 * Locked, BaseKey, MaxLength, FilterDataType and WhereValue guard against a null inner control and
 * fall back to false, "", 0, typeof(string) and null. The methods call the inner control without
 * such a check. FilterControl always hands out the inner control and ignores assignments.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterControlLabelFromTo : JcFilterControlLabelBase
	{
		private JcFilterControlFromTo jcFilterControlFromTo1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JcFilterControlLabelFromTo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Exposes the inner from-to control as this filter's control. The setter does nothing, so
		/// the wrapped control cannot be swapped from outside.
		/// </summary>
		public override Control FilterControl
		{
			get
			{
				return this.jcFilterControlFromTo1;
			}
			set
			{
			}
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
			this.jcFilterControlFromTo1 = new JcFilterControlFromTo();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.jcFilterControlFromTo1);
			this.panel1.Name = "panel1";
			this.panel1.Controls.SetChildIndex(this.jcFilterControlFromTo1, 0);
			this.panel1.Controls.SetChildIndex(this.c1Label1, 0);
			// 
			// c1Label1
			// 
			this.c1Label1.Name = "c1Label1";
			// 
			// jcFilterControlFromTo1
			// 
			this.jcFilterControlFromTo1.Active = true;
			this.jcFilterControlFromTo1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.jcFilterControlFromTo1.BaseKey = "";
			this.jcFilterControlFromTo1.ControlName = "JcFilterControlFromTo";
			this.jcFilterControlFromTo1.FilterControlCount = 0;
			this.jcFilterControlFromTo1.FilterDataType = typeof(string);
			this.jcFilterControlFromTo1.Initialised = false;
			this.jcFilterControlFromTo1.InnerMargin = 0;
			this.jcFilterControlFromTo1.Location = new System.Drawing.Point(176, 0);
			this.jcFilterControlFromTo1.LogicType = BelvaRia.JcWhereNodeLogicType.AND;
			this.jcFilterControlFromTo1.MaxLength = 0;
			this.jcFilterControlFromTo1.Name = "jcFilterControlFromTo1";
			this.jcFilterControlFromTo1.RequiredControlHeight = 20;
			this.jcFilterControlFromTo1.Size = new System.Drawing.Size(180, 20);
			this.jcFilterControlFromTo1.TabIndex = 5;
			this.jcFilterControlFromTo1.WhereTemplate = "";
			this.jcFilterControlFromTo1.WhereValue = null;
			// 
			// JcFilterControlLabelFromTo
			// 
			this.Name = "JcFilterControlLabelFromTo";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1Label1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public override bool Locked
		{
			get
			{
				// Reports false while the inner control does not exist yet.
				return (this.jcFilterControlFromTo1 != null ? this.jcFilterControlFromTo1.Locked : false);
			}
			set
			{
				if(this.jcFilterControlFromTo1 != null)
				{
					this.jcFilterControlFromTo1.Locked = value;
				}
			}
		}

		public override string BaseKey
		{
			get
			{
				return (this.jcFilterControlFromTo1 != null ? this.jcFilterControlFromTo1.BaseKey : "");
			}
			set
			{
				if(this.jcFilterControlFromTo1 != null)
				{
					this.jcFilterControlFromTo1.BaseKey = value;
				}
			}
		}

		/// <summary>
		/// Adds the inner control's where nodes to nodeCollection. Like the other forwarding
		/// methods, it assumes the inner control exists, unlike the guarded properties.
		/// </summary>
		public override void AddNode(JcWhereNodeCollection nodeCollection)
		{
			this.jcFilterControlFromTo1.AddNode(nodeCollection);
		}

		public override void AddValue(JcNameObjectCollection values)
		{
			this.jcFilterControlFromTo1.AddValue(values);
		}
		public override int MaxLength
		{
			get
			{
				// Starts at 0, so a missing inner control reports no length limit value.
				int i = 0;
				if(this.jcFilterControlFromTo1 != null)
				{
					i = this.jcFilterControlFromTo1.MaxLength;
				}
				return i;
			}
			set
			{
				if(this.jcFilterControlFromTo1 != null)
				{
					this.jcFilterControlFromTo1.MaxLength = value;
				}
			}
		}

		public override System.Type FilterDataType
		{
			get
			{
				System.Type type = typeof(string);
				if(this.jcFilterControlFromTo1!=null)
				{
					type = this.jcFilterControlFromTo1.FilterDataType;
				}
				return type;
			}
			set
			{
				// In design mode the assignment is dropped, so the designer cannot push a type
				// into the inner control. The getter still reads the inner value.
				if(!this.DesignMode && this.jcFilterControlFromTo1 != null )
				{
					this.jcFilterControlFromTo1.FilterDataType = value;
				}
			}
		}

		public override string WhereValue
		{
			get
			{
				// Returns null in design mode instead of reading the inner control.
				return (!this.DesignMode && this.jcFilterControlFromTo1 != null ? this.jcFilterControlFromTo1.WhereValue : null);
			}
			set
			{
				if(!this.DesignMode && this.jcFilterControlFromTo1 != null )
				{
					this.jcFilterControlFromTo1.WhereValue = value;
				}
			}
		}

		public override void SetWhereCriterion(string nodeTemplate, JcWhereCriterionDataType dataType)
		{
			this.jcFilterControlFromTo1.SetWhereCriterion(nodeTemplate, dataType);
		}

		public override void Clear()
		{
			this.jcFilterControlFromTo1.Clear();
		}

		public override string GetFilterValues()
		{
			return this.jcFilterControlFromTo1.GetFilterValues();
		}

		public override void SetFilterValues(string valueString)
		{
			this.jcFilterControlFromTo1.SetFilterValues(valueString);
		}

		public override void InitializeJcControl()
		{
			// Initializes the inner control before the base class. Both steps happen only while
			// Initialised is false.
			if(!Initialised)
			{
				this.jcFilterControlFromTo1.InitializeJcControl();
				base.InitializeJcControl();
			}
		}

		protected override void InitFilterControls()
		{
			// BaseKey resolves to the override above and reads the inner control's own BaseKey
			// back, so this assignment leaves that value as it was. ControlName, by contrast,
			// comes from this wrapper.
			this.jcFilterControlFromTo1.BaseKey = BaseKey;
			this.jcFilterControlFromTo1.ControlName = ControlName;
			this.jcFilterControlFromTo1.InitializeJcControl();
		}
	}
}
