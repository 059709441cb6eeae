/*
 * A filter control array that creates its own filters and lays them out in columns.
 * InitFilterControls runs when the collection is empty. It builds FilterControlCount instances of
 * FilterControlsType through their parameterless constructor, names them "f0", "f1" and so on,
 * initializes each one and arranges them. ArrangeFilterControls fills the columns top to bottom
 * and derives either the element width or the column gap from the container width and the padding.
 * It runs again on every resize. RequiredControlHeight adds up the first column's heights plus
 * padding and margins.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterControlPanel : JcFilterControlArray
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 0 means no fixed width. ArrangeFilterControls then derives the width from InnerXMargin,
		/// or keeps the first control's width.
		/// </summary>
		private int elementWidth;
		/// <summary>
		/// The type must derive from JcFilterControl and have a public parameterless constructor.
		/// Otherwise GetConstructor returns null or the cast fails when controls are created.
		/// </summary>
		private System.Type filterControlsType = typeof(JcFilterControlText);
		private int filterControlCount = 1;

		private int columnCount = 1;

		private int innerXMargin = 8;
		private int innerYMargin = 4;

		private int paddingLeft = 4;
		private int paddingRight = 4;
		private int paddingTop = 30;
		private int paddingBottom = 4;

		public JcFilterControlPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Every resize lays the controls out again, so the columns follow the container width.
			this.Resize +=new EventHandler(JcFilterControlPanel_Resize);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			components = new System.ComponentModel.Container();
		}
		#endregion
		public virtual Type FilterControlsType
		{
			get
			{
				return filterControlsType;
			}
			set
			{
				filterControlsType = value;
			}
		}

		public override int FilterControlCount
		{
			get
			{
				return filterControlCount;
			}
			set
			{
				filterControlCount = value;
			}
		}

		protected override void InitFilterControls()
		{
			// Controls are built only once. Changing FilterControlsType or FilterControlCount
			// after that has no effect here.
			if(this.FilterControls.Count == 0)
			{
				Type ctrType = this.FilterControlsType;
				if(ctrType !=null)
				{
					int ctrCount = this.FilterControlCount;
					this.FilterContainer.SuspendLayout();

					Type filterControlType = this.FilterControlsType;
					ConstructorInfo constructor = filterControlType.GetConstructor(Type.EmptyTypes);

					for (int i=0; i<ctrCount; i++)
					{
						JcFilterControl ctr = (JcFilterControl)constructor.Invoke(null);

						this.FilterContainer.Controls.Add(ctr);
						// Names are "f" plus the zero-based index: a count of 3 gives f0, f1 and
						// f2.
						this.AddToFilterControls(ctr, "f" + i.ToString());
						ctr.InitializeJcControl();
					}

					ArrangeFilterControls();

					this.FilterContainer.ResumeLayout();
					
				}
			}
		}

		/// <summary>
		/// Creates and registers one control of the given type under controlName. Any failure, such
		/// as a missing parameterless constructor or a type that does not derive from
		/// JcFilterControl, becomes a JcException that names the type. Unlike InitFilterControls,
		/// this method neither initializes nor arranges the control.
		/// </summary>
		protected virtual JcFilterControl CreateFilterControl(string controlName, Type filterControlType)
		{
			JcFilterControl ctr = null;
			try
			{
				ConstructorInfo constructor = filterControlType.GetConstructor(Type.EmptyTypes);
				ctr = (JcFilterControl)constructor.Invoke(null);

				this.FilterContainer.Controls.Add(ctr);
				this.AddToFilterControls(ctr, controlName);
			}
			catch
			{
				throw new JcException(JcErrorLevel.Error, "Control des Typs " + filterControlType.ToString() + " konnte nicht erstellt werden");
			}

			return ctr;
		}

		private void JcFilterControlPanel_Load(object sender, System.EventArgs e)
		{
		}

		public int ColumnCount
		{
			get
			{
				return columnCount;
			}
			set
			{
				columnCount = value;
			}
		}

		public int ElementWidth
		{
			get
			{
				return elementWidth;
			}
			set
			{
				elementWidth = value;
			}
		}

		public int InnerXMargin
		{
			get
			{
				return innerXMargin;
			}
			set
			{
				innerXMargin = value;
			}
		}

		public int InnerYMargin
		{
			get
			{
				return innerYMargin;
			}
			set
			{
				innerYMargin = value;
			}
		}

		public int PaddingLeft
		{
			get
			{
				return paddingLeft;
			}
			set
			{
				paddingLeft = value;
			}
		}

		public int PaddingRight
		{
			get
			{
				return paddingRight;
			}
			set
			{
				paddingRight = value;
			}
		}

		public int PaddingTop
		{
			get
			{
				return paddingTop;
			}
			set
			{
				paddingTop = value;
			}
		}

		public int PaddingBottom
		{
			get
			{
				return paddingBottom;
			}
			set
			{
				paddingBottom = value;
			}
		}

		public override int RequiredControlHeight
		{
			get
			{
				int height = 0;
				int elementCount = this.FilterControls.Count;
				int columnCount = this.ColumnCount;

				if(elementCount > 0 && columnCount > 0)
				{
					// Ceiling division: 5 controls in 2 columns gives 3 per column. Only that many
					// controls, the first column, are summed, because the first column holds the
					// most controls.
					int elementsPerColumn = Convert.ToInt32(System.Math.Ceiling((double)elementCount/(double)columnCount));

					int col = -1;
					foreach(JcFilterControl ctr in this.FilterControls)
					{
						col++;
						if(col >= elementsPerColumn)
						{
							break;
						}

						height += ctr.RequiredControlHeight;
					}

					// Example: three controls of height 20 with the default padding 30 and 4 and a
					// Y margin of 4 give 60 + 34 + 2*4 = 102.
					height += PaddingBottom + PaddingTop + InnerYMargin * (elementsPerColumn - 1);
				}

				// With no controls, or a column count of 0 or less, the height stays 0 and the
				// base value is used.
				if(height <= 0)
				{
					return base.RequiredControlHeight;
				}
				else
				{
					return height;
				}
			}
			// Assignments are ignored because the height is always computed.
			set
			{
			}
		}

		public virtual void ArrangeFilterControls()
		{
			JcFilterControlCollection ar = this.FilterControls;
			int elementCount = ar.Count;
			if(elementCount > 0)
			{
				int columnCount = this.ColumnCount;
				if(columnCount > 0)
				{
					this.SuspendLayout();

					int width = this.FilterContainer.Width;
					int paddingLeft = this.PaddingLeft;
					int paddingRight = this.PaddingRight;
					int paddingTop = this.PaddingTop;
					int paddingBottom = this.PaddingBottom;

					int elementsPerColumn = Convert.ToInt32(System.Math.Ceiling((double)elementCount/(double)columnCount));
					if(elementsPerColumn == 0)
					{
						elementsPerColumn = 1;
					}

					int innerMarginY = this.InnerYMargin;
					int ctrWidth = 0;
					int innerMarginX = 0;
					// An explicit ElementWidth wins and the gap is derived. Otherwise a positive
					// InnerXMargin fixes the gap and the width is derived. Otherwise the first
					// control's current width is kept and the gap is derived.
					if(this.ElementWidth == 0)
					{
						if(this.InnerXMargin > 0)
						{
							innerMarginX = this.InnerXMargin;
						}
						else
						{
							ctrWidth = ar[0].Width;
						}
					}
					else
					{
						ctrWidth = this.ElementWidth;
					}

					if(innerMarginX == 0)
					{
						// Example: width 400, padding 4 and 4, 2 columns of 150 give a gap of
						// (400-8-300)/1 = 92. A single column has no gap.
						innerMarginX = (columnCount == 1 ? 0 : (width - paddingLeft - paddingRight - (columnCount * ctrWidth)) / (columnCount - 1));
					}
					else
					{
						// Example: width 400, padding 4 and 4, a gap of 8 and 2 columns give
						// (400-8-8)/2 = 192 per control.
						ctrWidth = (width - paddingLeft - paddingRight - (columnCount - 1) * innerMarginX) / columnCount;
					}

					int col = -1;
					// The index runs down one column before moving to the next. With 5 controls in
					// 2 columns, f0 to f2 go left and f3 and f4 go right.
					for(int i=0; i<columnCount; i++)
					{
						for(int j=0; j<elementsPerColumn; j++)
						{
							col ++;
							// Slots for which the collection returns null are skipped.
							if(ar[col]!=null)
							{
								JcFilterControl ctr = ar[col];
								ctr.Left = paddingLeft + i * (ctrWidth + innerMarginX);
								// Each later control in a column starts InnerYMargin below the
								// previous control's bottom. That bottom already reflects the
								// height set in the previous pass.
								ctr.Top = (j==0 ? paddingTop : ar[col-1].Bottom + innerMarginY);
								ctr.Height = ctr.RequiredControlHeight;
								ctr.Width = ctrWidth;
							}
						}
					}

					this.ResumeLayout();
				}
			}
		}

		private void JcFilterControlPanel_Resize(object sender, System.EventArgs e)
		{
			ArrangeFilterControls();
		}
	}
}
