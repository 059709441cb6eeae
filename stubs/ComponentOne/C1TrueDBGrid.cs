// Stand-in for ComponentOne C1TrueDBGrid: a grid on the Windows Forms DataGridView whose data and
// display columns map onto the DataGridView columns; the other settings are only kept.
// Only the members the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	public enum VisualStyle { System, Office2007Black }
	public enum MarqueeEnum { HighlightRowRaiseCell, NoMarquee }
	public enum TabActionEnum { GridNavigation }
	public enum LineStyleEnum { Single }
	public enum CellTipEnum { Floating }
	public enum DataViewEnum { Normal, GroupBy }
	public enum OutlineModeEnum { AutoExpand }
	public enum AddNewModeEnum { NoAddNew }
	public enum PresentationEnum { ComboBox, CheckBox }
	public enum RowTypeEnum { DataRow }
	public enum SortDirEnum { None, Ascending, Descending }
	public enum AlignHorzEnum { Near, Center }
	public enum AlignVertEnum { Top }

	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public delegate void ColEventHandler(object sender, ColEventArgs e);
	public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);
	public delegate void CancelEventHandler(object sender, CancelEventArgs e);
	public delegate void FilterEventHandler(object sender, FilterEventArgs e);
	public delegate void GroupColMoveEventHandler(object sender, GroupColMoveEventArgs e);

	public class ErrorEventArgs : EventArgs
	{
		public Exception Exception { get; set; }
		public bool Handled { get; set; }
		public bool Continue { get; set; }
	}

	public class ColEventArgs : EventArgs
	{
		public int ColIndex { get; set; }
		public C1DisplayColumn Column { get; set; }
	}

	public class FilterEventArgs : EventArgs
	{
		public string Condition { get; set; }
	}

	public class CancelEventArgs : EventArgs
	{
	}

	public class BeforeColUpdateEventArgs : EventArgs
	{
	}

	public class GroupColMoveEventArgs : EventArgs
	{
	}

	public class Style
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public AlignHorzEnum HorizontalAlignment { get; set; }
		public AlignVertEnum VerticalAlignment { get; set; }
		public bool WrapText { get; set; }
		public Font Font { get; set; }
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

	public class GroupInfo
	{
		public OutlineModeEnum OutlineMode { get; set; }
	}

	public class ValueItems
	{
		public PresentationEnum Presentation { get; set; }
	}

	public class PreviewInfo
	{
		public Point Location { get; set; }
		public DockStyle NavigationPaneDockingStyle { get; set; }
		public Size Size { get; set; }
		public double ZoomFactor { get; set; }
	}

	// PrintPreview shows the header, the grid as drawn on screen and the footer on one page.
	public class PrintInfo
	{
		private Control grid;

		internal PrintInfo(Control grid)
		{
			this.grid = grid;
		}

		public PageSettings PageSettings { get; set; }
		public string PreviewFormClassName { get; set; }
		public string PageHeader { get; set; }
		public string PageFooter { get; set; }
		public bool UseGridColors { get; set; }
		public bool RepeatColumnHeaders { get; set; }
		public bool ShowSelection { get; set; }
		public string ProgressCaption { get; set; }

		/// <summary>
		/// Only the part of the grid visible on screen is printed, on a single page, whereas
		/// C1TrueDBGrid prints every row over as many pages as needed. RepeatColumnHeaders,
		/// ShowSelection, UseGridColors, PreviewFormClassName and ProgressCaption are stored but
		/// never read.
		/// </summary>
		public void PrintPreview()
		{
			PrintDocument doc = new PrintDocument();
			if (PageSettings != null)
			{
				doc.DefaultPageSettings = PageSettings;
			}
			doc.PrintPage += new PrintPageEventHandler(PrintPage);
			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = doc;
			dialog.ShowDialog();
			dialog.Dispose();
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle area = e.MarginBounds;
			using (Bitmap bmp = new Bitmap(grid.Width, grid.Height))
			{
				grid.DrawToBitmap(bmp, new Rectangle(0, 0, grid.Width, grid.Height));
				e.Graphics.DrawString(PageHeader, grid.Font, Brushes.Black, area.Left, area.Top);
				e.Graphics.DrawImage(bmp, area.Left, area.Top + 2 * grid.Font.Height);
				e.Graphics.DrawString(PageFooter, grid.Font, Brushes.Black, area.Left, area.Bottom - grid.Font.Height);
			}
		}
	}

	// Wraps one DataGridView column, which need not belong to a grid (C1TrueDBDropdown).
	public class C1DataColumn
	{
		private DataGridViewColumn column;
		private GroupInfo groupInfo = new GroupInfo();
		private ValueItems valueItems = new ValueItems();

		internal C1DataColumn(DataGridViewColumn column)
		{
			this.column = column;
			NumberFormat = "";
			FilterOperator = "";
			FilterText = "";
			DefaultValue = "";
		}

		internal DataGridViewColumn Column
		{
			get { return column; }
		}

		/// <summary>
		/// NumberFormat, FilterOperator, FilterText, DefaultValue, DropDown and SortDirection are
		/// only stored. Nothing here formats, filters, sorts, fills new rows or opens a drop-down
		/// from them, as C1TrueDBGrid does.
		/// </summary>
		public string NumberFormat { get; set; }
		public string FilterOperator { get; set; }
		public string FilterText { get; set; }
		public string DefaultValue { get; set; }
		public C1TrueDBDropdown DropDown { get; set; }
		public SortDirEnum SortDirection { get; set; }

		public string DataField
		{
			get { return column.DataPropertyName; }
			set { column.DataPropertyName = value; }
		}

		public string Caption
		{
			get { return column.HeaderText; }
			set { column.HeaderText = value; }
		}

		public GroupInfo GroupInfo
		{
			get { return groupInfo; }
		}

		public ValueItems ValueItems
		{
			get { return valueItems; }
		}

		// The value in the grid's current row.
		public object Value
		{
			get
			{
				DataGridView view = column.DataGridView;
				if (view == null || view.CurrentRow == null)
				{
					return null;
				}
				return view.CurrentRow.Cells[column.Index].Value;
			}
			set
			{
				DataGridView view = column.DataGridView;
				if (view != null && view.CurrentRow != null)
				{
					view.CurrentRow.Cells[column.Index].Value = value;
				}
			}
		}
	}

	public class C1DisplayColumn
	{
		private C1DataColumn dataColumn;
		private Style headingStyle = new Style();
		private Style style = new Style();

		internal C1DisplayColumn(C1DataColumn dataColumn)
		{
			this.dataColumn = dataColumn;
		}

		public C1DataColumn DataColumn
		{
			get { return dataColumn; }
		}

		public bool Visible
		{
			get { return dataColumn.Column.Visible; }
			set { dataColumn.Column.Visible = value; }
		}

		public int Width
		{
			get { return dataColumn.Column.Width; }
			set { dataColumn.Column.Width = value; }
		}

		public bool Locked
		{
			get { return dataColumn.Column.ReadOnly; }
			set { dataColumn.Column.ReadOnly = value; }
		}

		/// <summary>
		/// These flags and the two styles never reach the DataGridView column, so no cell or filter
		/// button appears, sizing is not restricted, and headings and cells keep the grid's default
		/// look.
		/// </summary>
		public bool Button { get; set; }
		public bool FilterButton { get; set; }
		public bool AllowSizing { get; set; }
		public bool ButtonAlways { get; set; }
		public bool ButtonText { get; set; }

		public Style HeadingStyle
		{
			get { return headingStyle; }
		}

		public Style Style
		{
			get { return style; }
		}
	}

	public class C1DataColumnCollection
	{
		internal ArrayList List = new ArrayList();

		public int Count
		{
			get { return List.Count; }
		}

		public C1DataColumn this[string name]
		{
			get
			{
				foreach (C1DataColumn col in List)
				{
					if (string.Equals(col.DataField, name, StringComparison.OrdinalIgnoreCase))
					{
						return col;
					}
				}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}

	// The order of the list is the display order of the grid's columns.
	public class C1DisplayColumnCollection
	{
		internal ArrayList List = new ArrayList();

		public int Count
		{
			get { return List.Count; }
		}

		public C1DisplayColumn this[int index]
		{
			get { return (C1DisplayColumn)List[index]; }
		}

		public C1DisplayColumn this[string name]
		{
			get
			{
				foreach (C1DisplayColumn col in List)
				{
					if (string.Equals(col.DataColumn.DataField, name, StringComparison.OrdinalIgnoreCase))
					{
						return col;
					}
				}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}

		public int IndexOf(C1DisplayColumn col)
		{
			return List.IndexOf(col);
		}

		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}

		public void Insert(int index, C1DisplayColumn col)
		{
			List.Insert(index, col);
			C1TrueDBGrid grid = col.DataColumn.Column.DataGridView as C1TrueDBGrid;
			if (grid != null)
			{
				grid.Arrange(List);
			}
		}
	}

	public class ViewRow
	{
		public RowTypeEnum RowType
		{
			get { return RowTypeEnum.DataRow; }
		}
	}

	public class GroupRow : ViewRow
	{
		public string GroupedText { get; set; }
	}

	public class ViewRowCollection
	{
		private C1TrueDBGrid grid;

		internal ViewRowCollection(C1TrueDBGrid grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get { return grid.RowCount; }
		}

		public ViewRow this[int index]
		{
			// Every row is reported as a data row because this stub never groups rows; in the
			// GroupBy view C1TrueDBGrid returns GroupRow items for the group headings.
			get { return new ViewRow(); }
		}
	}

	public class Split
	{
		private C1DisplayColumnCollection displayColumns = new C1DisplayColumnCollection();
		private ViewRowCollection rows;

		internal Split(C1TrueDBGrid grid)
		{
			rows = new ViewRowCollection(grid);
		}

		public ViewRowCollection Rows
		{
			get { return rows; }
		}

		public C1DisplayColumnCollection DisplayColumns
		{
			get { return displayColumns; }
		}

		public int ColumnCaptionHeight { get; set; }
		public bool FilterActive { get; set; }
		public MarqueeEnum MarqueeStyle { get; set; }
	}

	public class SplitCollection
	{
		private ArrayList list = new ArrayList();

		internal SplitCollection(C1TrueDBGrid grid)
		{
			list.Add(new Split(grid));
		}

		public Split this[int index]
		{
			get { return (Split)list[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public class GroupedColumnCollection
	{
		private ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public C1DataColumn this[int index]
		{
			get { return (C1DataColumn)list[index]; }
		}

		public int Add(C1DataColumn col)
		{
			return list.Add(col);
		}

		public void Clear()
		{
			list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	// Enumerates the indexes of the grid's selected rows.
	public class SelectedRowCollection
	{
		private DataGridView grid;

		internal SelectedRowCollection(DataGridView grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get { return grid.SelectedRows.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList rows = new ArrayList();
			foreach (DataGridViewRow row in grid.SelectedRows)
			{
				rows.Add(row.Index);
			}
			rows.Sort();
			return rows.GetEnumerator();
		}

		public void Clear()
		{
			grid.ClearSelection();
		}
	}

	// Row, Bookmark and Col are the current cell's row index and display index.
	public class C1TrueDBGrid : DataGridView
	{
		private C1DataColumnCollection columns = new C1DataColumnCollection();
		private SplitCollection splits;
		private SelectedRowCollection selectedRows;
		private ImageCollection images = new ImageCollection();
		private PreviewInfo previewInfo = new PreviewInfo();
		private PrintInfo printInfo;
		/// <summary>
		/// The row, highlight and editor styles, AlternatingRows, VisualStyle and MarqueeStyle are
		/// only stored. Rows are drawn in the DataGridView's own colors, unlike C1TrueDBGrid.
		/// </summary>
		private Style oddRowStyle = new Style();
		private Style evenRowStyle = new Style();
		private Style highLightRowStyle = new Style();
		private Style editorStyle = new Style();
		private GroupedColumnCollection groupedColumns = new GroupedColumnCollection();
		private bool arranging;

#pragma warning disable 67 // the grid's events are declared only
		public event ErrorEventHandler Error;
		public event ColEventHandler ValueItemError;
		public event EventHandler OnAddNew;
		public event BeforeColUpdateEventHandler BeforeColUpdate;
		public event CancelEventHandler BeforeUpdate;
		public event CancelEventHandler BeforeDelete;
		public event CancelEventHandler BeforeInsert;
		public event EventHandler AfterUpdate;
		public event EventHandler AfterDelete;
		public event ColEventHandler AfterColUpdate;
		public event ColEventHandler ButtonClick;
		public event FilterEventHandler AfterSort;
		public event GroupColMoveEventHandler GroupColMove;
#pragma warning restore 67

		public C1TrueDBGrid()
		{
			splits = new SplitCollection(this);
			selectedRows = new SelectedRowCollection(this);
			printInfo = new PrintInfo(this);
		}

		public int SplitIndex { get; set; }
		public bool AllowDrag { get; set; }
		public bool AllowFilter { get; set; }
		public int CaptionHeight { get; set; }
		public string GroupByCaption { get; set; }
		public bool GroupByAreaVisible { get; set; }
		public VisualStyle VisualStyle { get; set; }
		public string PropBag { get; set; }
		public bool TabAcrossSplits { get; set; }
		public TabActionEnum TabAction { get; set; }
		public bool FilterBar { get; set; }
		public bool WrapCellPointer { get; set; }
		public CellTipEnum CellTips { get; set; }
		public MarqueeEnum MarqueeStyle { get; set; }
		public bool AlternatingRows { get; set; }
		/// <summary>
		/// Setting DataView to GroupBy, filling GroupedColumns, or turning on FilterBar or
		/// AllowFilter changes nothing the DataGridView shows; C1TrueDBGrid groups the rows or
		/// shows a filter bar.
		/// </summary>
		public DataViewEnum DataView { get; set; }

		public new C1DataColumnCollection Columns
		{
			get { return columns; }
		}

		public SplitCollection Splits
		{
			get { return splits; }
		}

		public new SelectedRowCollection SelectedRows
		{
			get { return selectedRows; }
		}

		public GroupedColumnCollection GroupedColumns
		{
			get { return groupedColumns; }
		}

		public ImageCollection Images
		{
			get { return images; }
		}

		public PreviewInfo PreviewInfo
		{
			get { return previewInfo; }
		}

		public PrintInfo PrintInfo
		{
			get { return printInfo; }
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

		public Style EditorStyle
		{
			get { return editorStyle; }
		}

		/// <summary>
		/// Always NoAddNew, even while the new-entry row is being edited; C1TrueDBGrid reports
		/// AddNewCurrent or AddNewPending at such times.
		/// </summary>
		public AddNewModeEnum AddNewMode
		{
			get { return AddNewModeEnum.NoAddNew; }
		}

		public bool AllowAddNew
		{
			get { return AllowUserToAddRows; }
			set { AllowUserToAddRows = value; }
		}

		public bool AllowDelete
		{
			get { return AllowUserToDeleteRows; }
			set { AllowUserToDeleteRows = value; }
		}

		public bool AllowUpdate
		{
			get { return !ReadOnly; }
			set { ReadOnly = !value; }
		}

		/// <summary>
		/// DataGridView applies RowTemplate only to rows created afterwards, so rows already shown
		/// keep their height, whereas C1TrueDBGrid resizes every row.
		/// </summary>
		public int RowHeight
		{
			get { return RowTemplate.Height; }
			set { RowTemplate.Height = value; }
		}

		// Data rows, without the row for new entries.
		public new int RowCount
		{
			get { return AllowUserToAddRows && Rows.Count > 0 ? Rows.Count - 1 : Rows.Count; }
		}

		public int Row
		{
			get { return CurrentCellAddress.Y; }
			set { MoveTo(value, Col); }
		}

		public int Bookmark
		{
			get { return Row; }
			set { Row = value; }
		}

		public int Col
		{
			get { return CurrentCell == null ? -1 : CurrentCell.OwningColumn.DisplayIndex; }
			set { MoveTo(Row, value); }
		}

		public int FirstRow
		{
			get { return FirstDisplayedScrollingRowIndex; }
			set { FirstDisplayedScrollingRowIndex = value; }
		}

		public int VisibleRows
		{
			get { return DisplayedRowCount(false); }
		}

		public bool EditActive
		{
			get { return IsCurrentCellInEditMode; }
			set
			{
				if (value)
				{
					BeginEdit(false);
				}
				else
				{
					EndEdit();
				}
			}
		}

		public bool DataChanged
		{
			get { return IsCurrentCellDirty || IsCurrentRowDirty; }
			set
			{
				if (!value)
				{
					CancelEdit();
				}
			}
		}

		public object this[int row, string col]
		{
			get { return Rows[row].Cells[columns[col].Column.Index].Value; }
			set { Rows[row].Cells[columns[col].Column.Index].Value = value; }
		}

		public bool CellContaining(int x, int y, out int row, out int col)
		{
			HitTestInfo hit = HitTest(x, y);
			row = hit.RowIndex;
			col = hit.ColumnIndex < 0 ? -1 : base.Columns[hit.ColumnIndex].DisplayIndex;
			return hit.Type == DataGridViewHitTestType.Cell;
		}

		public int RowContaining(int y)
		{
			return HitTest(0, y).RowIndex;
		}

		public void UpdateData()
		{
			EndEdit();
			CurrencyManager cm = BindingManager();
			if (cm != null)
			{
				cm.EndCurrentEdit();
			}
		}

		/// <summary>
		/// holdFields is ignored. Only the currency manager is refreshed and the columns are never
		/// rebuilt from the data source, unlike Rebind(false) in C1TrueDBGrid.
		/// </summary>
		public void Rebind(bool holdFields)
		{
			CurrencyManager cm = BindingManager();
			if (cm != null)
			{
				cm.Refresh();
			}
		}

		public void SuspendBinding()
		{
			BindingManager().SuspendBinding();
		}

		public void ResumeBinding()
		{
			BindingManager().ResumeBinding();
		}

		// Deletes the current record of the data source.
		public virtual void Delete()
		{
			CurrencyManager cm = BindingManager();
			if (cm != null && CurrentRow != null && !CurrentRow.IsNewRow)
			{
				cm.RemoveAt(cm.Position);
			}
		}

		/// <summary>
		/// Both do nothing because this stub has no group rows to expand or collapse.
		/// </summary>
		public void ExpandGroupRow(int row)
		{
		}

		public void CollapseGroupRow(int row)
		{
		}

		// Puts the grid's columns in the order of the display columns. Columns are moved in the
		// collection and DisplayIndex is then set to match, which both .NET and Mono follow.
		internal void Arrange(ArrayList displayColumns)
		{
			arranging = true;
			for (int i = 0; i < displayColumns.Count; i++)
			{
				DataGridViewColumn column = ((C1DisplayColumn)displayColumns[i]).DataColumn.Column;
				if (column.Index != i)
				{
					base.Columns.Remove(column);
					base.Columns.Insert(i, column);
				}
			}
			for (int i = 0; i < base.Columns.Count; i++)
			{
				base.Columns[i].DisplayIndex = i;
			}
			arranging = false;
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			base.OnColumnAdded(e);
			if (arranging)
			{
				return;
			}
			C1DataColumn col = new C1DataColumn(e.Column);
			columns.List.Add(col);
			splits[0].DisplayColumns.List.Add(new C1DisplayColumn(col));
		}

		protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
		{
			base.OnColumnRemoved(e);
			if (arranging)
			{
				return;
			}
			ArrayList displayColumns = splits[0].DisplayColumns.List;
			for (int i = columns.List.Count - 1; i >= 0; i--)
			{
				if (((C1DataColumn)columns.List[i]).Column == e.Column)
				{
					columns.List.RemoveAt(i);
				}
			}
			for (int i = displayColumns.Count - 1; i >= 0; i--)
			{
				if (((C1DisplayColumn)displayColumns[i]).DataColumn.Column == e.Column)
				{
					displayColumns.RemoveAt(i);
				}
			}
		}

		private void MoveTo(int row, int col)
		{
			DataGridViewColumn column = base.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			foreach (DataGridViewColumn c in base.Columns)
			{
				if (c.DisplayIndex == col && c.Visible)
				{
					column = c;
				}
			}
			if (column != null && row >= 0 && row < Rows.Count)
			{
				CurrentCell = Rows[row].Cells[column.Index];
			}
		}

		private CurrencyManager BindingManager()
		{
			if (DataSource == null || BindingContext == null)
			{
				return null;
			}
			return (CurrencyManager)BindingContext[DataSource, DataMember];
		}
	}

	// Keeps its display columns from the bound list; it is not drawn.
	public class C1TrueDBDropdown : Control, ISupportInitialize
	{
		private object dataSource;
		private C1DisplayColumnCollection displayColumns = new C1DisplayColumnCollection();
		private ImageCollection images = new ImageCollection();
		private GridLines rowDivider = new GridLines();
		private Style oddRowStyle = new Style();
		private Style evenRowStyle = new Style();

		public bool AlternatingRows { get; set; }
		public int RowHeight { get; set; }
		public string ValueMember { get; set; }
		public string DisplayMember { get; set; }

		public object DataSource
		{
			get { return dataSource; }
			set { SetDataBinding(value, ""); }
		}

		public C1DisplayColumnCollection DisplayColumns
		{
			get { return displayColumns; }
		}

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

		public void SetDataBinding(object dataSource, string dataMember)
		{
			this.dataSource = dataSource;
			displayColumns.List.Clear();
			if (dataSource == null)
			{
				return;
			}
			object list = ListBindingHelper.GetList(dataSource, dataMember);
			foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(list))
			{
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Name = property.Name;
				column.DataPropertyName = property.Name;
				column.HeaderText = property.Name;
				displayColumns.List.Add(new C1DisplayColumn(new C1DataColumn(column)));
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class PrintForm : Form
	{
	}
}

// Namespaces the program only names in `using` directives; each needs a type to exist.
namespace C1.Win.C1TrueDBGrid.Design
{
	internal class NamespaceMarker
	{
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	internal class NamespaceMarker
	{
	}
}

namespace C1.C1PrintDocument
{
	internal class NamespaceMarker
	{
	}
}
