// Stand-in for ComponentOne C1List: list and combo controls hosting a Windows Forms ListBox or
// ComboBox; the layout properties are only kept. Only the members the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	public enum VisualStyle { Custom }
	public enum LineStyleEnum { None }
	public enum AlignHorzEnum { Near }
	public enum FlatModeEnum { System }
	public enum CellTipEnum { Anchored }

	public class Style
	{
		public AlignHorzEnum HorizontalAlignment { get; set; }
		public bool WrapText { get; set; }
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
	}

	public class GridLines
	{
		public Color Color { get; set; }
		public LineStyleEnum Style { get; set; }
	}

	public class ImageCollection
	{
		private ArrayList list = new ArrayList();

		public int Add(Image img)
		{
			return list.Add(img);
		}
	}

	public class C1DataColumn
	{
		public string Caption { get; set; }
		public string DataField { get; set; }
	}

	public class C1DisplayColumn
	{
		private Style headingStyle = new Style();
		private Style style = new Style();

		public string Name { get; set; }
		public C1DataColumn DataColumn { get; set; }
		public int Width { get; set; }
		public bool Visible { get; set; }

		public Style HeadingStyle
		{
			get { return headingStyle; }
		}

		public Style Style
		{
			get { return style; }
		}
	}

	public class C1DisplayColumnCollection
	{
		private ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public C1DisplayColumn this[string name]
		{
			get
			{
				foreach (C1DisplayColumn col in list)
				{
					if (col.Name == name)
					{
						return col;
					}
				}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		public int IndexOf(C1DisplayColumn col)
		{
			return list.IndexOf(col);
		}

		public void Insert(int index, C1DisplayColumn col)
		{
			list.Insert(index, col);
		}

		public void RemoveAt(int index)
		{
			list.RemoveAt(index);
		}
	}

	public class Split
	{
		private C1DisplayColumnCollection displayColumns = new C1DisplayColumnCollection();

		public C1DisplayColumnCollection DisplayColumns
		{
			get { return displayColumns; }
		}
	}

	public class SplitCollection
	{
		private ArrayList list = new ArrayList();

		internal SplitCollection()
		{
			list.Add(new Split());
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class ListBase : Control, ISupportInitialize
	{
		private Control inner;
		private ImageCollection images = new ImageCollection();
		private GridLines rowDivider = new GridLines();
		private Style oddRowStyle = new Style();
		private Style evenRowStyle = new Style();
		private Style highLightRowStyle = new Style();
		private SplitCollection splits = new SplitCollection();

		internal ListBase(Control inner)
		{
			this.inner = inner;
			inner.Dock = DockStyle.Fill;
			Controls.Add(inner);
		}

		public FlatModeEnum FlatStyle { get; set; }
		public CellTipEnum CellTips { get; set; }
		public bool AlternatingRows { get; set; }
		/// <summary>
		/// ItemHeight, the row styles, RowDivider, Images and Splits never reach the hosted ListBox
		/// or ComboBox, which keeps its own item height and look, unlike C1List, which draws its
		/// rows with these settings.
		/// </summary>
		public int ItemHeight { get; set; }

		public ImageCollection Images
		{
			get { return images; }
		}

		public GridLines RowDivider
		{
			get { return rowDivider; }
		}

		public Style OddRowStyle
		{
			get { return oddRowStyle; }
		}

		public Style EvenRowStyle
		{
			get { return evenRowStyle; }
		}

		public Style HighLightRowStyle
		{
			get { return highLightRowStyle; }
		}

		public SplitCollection Splits
		{
			get { return splits; }
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			inner.ContextMenuStrip = ContextMenuStrip;
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class C1List : ListBase
	{
		public C1List() : base(new ListBox())
		{
		}
	}

	public class C1Combo : ListBase
	{
		public C1Combo() : base(new ComboBox())
		{
		}
	}
}
