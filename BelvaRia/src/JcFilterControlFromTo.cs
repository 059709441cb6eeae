/*
 * A range filter built from two text filter controls placed side by side, the "From" half on the
 * left and the "To" half on the right. InitFilterControls adds From and then To to FilterControls.
 * SetWhereCriterion and SetToolTipText split their input at the first " AND " or, failing that, at
 * the first " OR ", and pass the left part to the first control and the right part to the second.
 * A SizeChanged handler keeps both halves the same width, with InnerMargin pixels between them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterControlFromTo : JcFilterControlArray
	{
		private System.ComponentModel.IContainer components;
		JcFilterControlText jcFilterControlTextFrom;
		JcFilterControlText jcFilterControlTextTo;
		int innerMargin = 0;

		public JcFilterControlFromTo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SizeChanged += new EventHandler(JcFilterControlFromTo_SizeChanged);
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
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
			this.jcFilterControlTextFrom = new BelvaRia.JcFilterControlText();
			this.jcFilterControlTextTo = new BelvaRia.JcFilterControlText();
			this.SuspendLayout();
			// 
			// jcFilterControlTextFrom
			// 
			this.jcFilterControlTextFrom.Active = true;
			this.jcFilterControlTextFrom.BaseKey = "JcFilterControlArray";
			this.jcFilterControlTextFrom.ControlName = "f1";
			this.jcFilterControlTextFrom.FilterControlCount = 0;
			this.jcFilterControlTextFrom.FilterDataType = typeof(string);
			this.jcFilterControlTextFrom.Location = new System.Drawing.Point(0, 0);
			this.jcFilterControlTextFrom.LogicType = BelvaRia.JcWhereNodeLogicType.AND;
			this.jcFilterControlTextFrom.MaxLength = 0;
			this.jcFilterControlTextFrom.Name = "jcFilterControlTextFrom";
			this.jcFilterControlTextFrom.Size = new System.Drawing.Size(90, 20);
			this.jcFilterControlTextFrom.TabIndex = 0;
			this.jcFilterControlTextFrom.WhereValue = null;
			// 
			// jcFilterControlTextTo
			// 
			this.jcFilterControlTextTo.Active = true;
			this.jcFilterControlTextTo.BaseKey = "JcFilterControlArray";
			this.jcFilterControlTextTo.ControlName = "f0";
			this.jcFilterControlTextTo.FilterControlCount = 0;
			this.jcFilterControlTextTo.FilterDataType = typeof(string);
			this.jcFilterControlTextTo.Location = new System.Drawing.Point(90, 0);
			this.jcFilterControlTextTo.LogicType = BelvaRia.JcWhereNodeLogicType.AND;
			this.jcFilterControlTextTo.MaxLength = 0;
			this.jcFilterControlTextTo.Name = "jcFilterControlTextTo";
			this.jcFilterControlTextTo.Size = new System.Drawing.Size(90, 20);
			this.jcFilterControlTextTo.TabIndex = 1;
			this.jcFilterControlTextTo.WhereValue = null;
			// 
			// JcFilterControlFromTo
			// 
			this.Controls.Add(this.jcFilterControlTextTo);
			this.Controls.Add(this.jcFilterControlTextFrom);
			this.FilterControlCount = 2;
			this.Name = "JcFilterControlFromTo";
			this.Size = new System.Drawing.Size(180, 20);
			this.Load += new System.EventHandler(this.JcFilterControlFromTo_Load);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Renames the inner controls, gives them this control's QualifiedName as BaseKey and adds
		/// From before To, so SetWhereCriterion can address them as FilterControls[0] and [1].
		/// </summary>
		protected override void InitFilterControls()
		{
			JcFilterControl fc;
			
			fc = jcFilterControlTextFrom;
			fc.ControlName = "From";
			fc.BaseKey = QualifiedName;
			FilterControls.Add(fc);

			fc = jcFilterControlTextTo;
			fc.ControlName = "To";
			fc.BaseKey = QualifiedName;
			FilterControls.Add(fc);
		}

		public override void SetWhereCriterion(string nodeTemplate, JcWhereCriterionDataType dataType)
		{
			// " AND " is looked for first, so "a OR b AND c" is split into "a OR b" and "c"; idx2
			// skips the 5 characters of " AND ", or the 4 of " OR ".
			int idx = nodeTemplate.IndexOf(" AND ");
			int idx2 = 0;
			
			if (idx > -1)
			{
				LogicType = JcWhereNodeLogicType.AND;
				idx2 = idx + 5;
			}
			else
			{
				idx = nodeTemplate.IndexOf(" OR ");
				if (idx > -1)
				{
					LogicType = JcWhereNodeLogicType.OR;
					idx2 = idx + 4;
				}
				else
				{
					// A template without either separator cannot be split into two halves, so it
					// is rejected.
					throw new JcException(JcErrorLevel.Error, "Node-Templates können nicht gesetzt werden, da in der Vorlage " + nodeTemplate + " weder AND noch OR zu finden sind!");
				}
			}
			if (idx2 > 0)
			{
				string temp1 = nodeTemplate.Substring(0, idx);
				string temp2 = nodeTemplate.Substring(idx2);
				FilterControls[0].SetWhereCriterion(temp1, dataType);
				FilterControls[1].SetWhereCriterion(temp2, dataType);
				SetFilterDataType(dataType);
			}
		}
		
		public int InnerMargin
		{
			set { innerMargin = value; }
			get { return innerMargin; }
		}

		private void JcFilterControlFromTo_SizeChanged(object sender, System.EventArgs e)
		{
			UserControl uc = (UserControl)sender;
			int width = uc.Width;
			int im = InnerMargin;
			// Integer division: a width of 180 with InnerMargin 5 gives halves of 87, the To half
			// starts at 92, and one pixel is left at the right edge.
			int width2 = (width - im)/2;

			{
				JcFilterControlText t1 = jcFilterControlTextFrom;
				JcFilterControlText t2 = jcFilterControlTextTo;

				// InnerMargin is read only here, so a new margin shows up only after a size change
				// that alters the half width.
				if (width2 != t1.Width || width2 != t2.Width)
				{
					t1.Width = width2;
					t2.Width = width2;
					t2.Left = width2 + im;
				}
			}
		}

		public override void SetToolTipText(string text)
		{
			// Empty text leaves both tooltips unchanged; otherwise the text is split like a where
			// template, but LogicType is not touched.
			if (text.Length > 0)
			{
				int idx = text.IndexOf(" AND ");
				int idx2 = 0;
			
				if (idx > -1)
				{
					idx2 = idx + 5;
				}
				else
				{
					idx = text.IndexOf(" OR ");
					if (idx > -1)
					{
						idx2 = idx + 4;
					}
					else
					{
						throw new JcException(JcErrorLevel.Error, "Tool Tip Text für Von-Bis Control muss ANd oder OR enthalten!");
					}
				}
				if (idx2 > 0)
				{
					string temp1 = text.Substring(0, idx);
					string temp2 = text.Substring(idx2);
					jcFilterControlTextFrom.SetToolTipText(temp1);
					jcFilterControlTextTo.SetToolTipText(temp2);
				}
			}
		}

		private void JcFilterControlFromTo_Load(object sender, System.EventArgs e)
		{
		}
		
	}
}
