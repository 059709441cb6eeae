/*
 * Extends C1XLBook to write a data source into the book's first worksheet as a caption, a row of
 * column headers and one row per record, with optional group header rows. Callers pass the source
 * and columns to SetDataSource, optionally set offsets, caption and flags, then call Build. Build
 * runs the Build* steps in a fixed order, and xlRow and xlCol act as a write cursor shared between
 * them. Each step writes at the cursor and advances it, so the call order sets the layout.
 * Subclasses can override GetStyle, GetRowHeight and the Build* methods, and ShowOptions opens an
 * export dialog bound to this book.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using C1.C1Excel;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace BelvaRia
{
	public class JcExcelBook : C1XLBook
	{
		////////////////////////////////////////////////////////////////////////////
		// Fields
		////////////////////////////////////////////////////////////////////////////

		// Datenquelle für Excel

		private object dataSource;

		// Aktuelle Cursorpositionen für Schreiben & Datenquelle
		private int xlColOffset;
		/// <summary>
		/// Zero-based sheet row and column where Build starts writing; the caption, the headers and
		/// every data row begin at XlColOffset.
		/// </summary>
		private int xlRowOffset;
		/// <summary>
		/// Write cursor shared by the Build steps; Build resets it from the offsets, and each step
		/// leaves it on the next free row.
		/// </summary>
		protected int xlRow;
		protected int xlCol;
		/// <summary>
		/// First row of the data section, set by the DataTable path; AutoSizeColumns measures cells
		/// only from this row down.
		/// </summary>
		private int rowDataStart;

		// Titel der Arbeitsmappe
		private string bookCaption = "Caption nicht gesetzt";

		// Name des Arbeitsblatts
		private string sheetName = "";

		// Kennung im Verzeichnis für Filterung
		private string settingKey = "JcExcelBook";

		// Spaltennamen der datengebundenen Spalten
		private string[] displayColumns = new string[]{};

		// Gruppierungsspalten der datengebundenen Spalten
		private string[] groupByColumns = new string[]{};
		private bool autoSizing = true;
		private bool autoFormat = true;

		private string excelFilename = "ausgabe.xls";
		private string excelFolder = "";
				
		////////////////////////////////////////////////////////////////////////////
		// Constructors
		////////////////////////////////////////////////////////////////////////////	

		
		public JcExcelBook()
		{
		}

		////////////////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////////////////	

		protected virtual object DataSource
		{
			get { return this.dataSource; }
			set { this.dataSource = value; }
		}

		public string BookCaption
		{
			get { return this.bookCaption; }
			set { this.bookCaption = value; }
		}

		public string SheetName
		{
			get { return this.sheetName; }
			set { this.sheetName = value; }
		}

		public string SettingKey
		{
			get { return this.settingKey; }
		}

		public void SetSettingBaseKey(string baseKey)
		{
			// The base key gets a suffix, so "Orders" becomes "Orders_XlBook".
			this.settingKey = baseKey + "_XlBook";
		}

		public string[] DisplayColumns
		{
			get {return this.displayColumns;}
			set {this.displayColumns = value;}
		}

		public string[] GroupByColumns
		{
			get {return this.groupByColumns;}
			set {this.groupByColumns = value;}
		}

		public bool AutoSizing
		{
			get {return this.autoSizing;}
			set {this.autoSizing = value;}
		}

		public bool AutoFormat
		{
			get {return this.autoFormat;}
			set {this.autoFormat = value;}
		}

		public int XlColOffset
		{
			get { return this.xlColOffset; }
			set { this.xlColOffset = value; }
		}

		public int XlRowOffset
		{
			get { return this.xlRowOffset; }
			set { this.xlRowOffset = value; }
		}

		////////////////////////////////////////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////////////////////////////////////////	
		public void SetDataSource(object dataSource, string[] displayCols)
		{
			// Keeps the group columns already set, so an earlier grouping stays in effect.
			SetDataSource(dataSource, displayCols, this.groupByColumns);
		}

		public virtual void SetDataSource(object dataSource, string[] displayCols, string[] groupByColumns)
		{
			this.dataSource = dataSource;
			this.displayColumns = displayCols;
			this.groupByColumns = groupByColumns;
		}

		public void Build()
		{
			Build("");
		}

		/// <summary>
		/// Erstellt ein XLSheet aus der Datenquelle (JcDbGrid oder DataTable)
		/// </summary>
		/// <param name="templateFile"></param>
		public virtual void Build(string templateFile)
		{			
			// Mit Vorlage arbeiten
			if (templateFile.Length > 0)
			{
				// With a template, the book is first loaded from that file, so the output is
				// written onto the template's first sheet.
				this.Load(templateFile);
			}

			// Resetting the cursor here means that every Build call starts writing again at the
			// configured offsets.
			xlRow = XlRowOffset;
			xlCol = XlColOffset;

			XLSheet ws = this.Sheets[0];

			BuildCaption(ws);
			BuildColumnHeaders(ws);
			
			// A JcDbGrid source is checked first. A source that is neither a JcDbGrid nor a
			// DataTable writes no data rows, which leaves only the caption and the headers.
			if (this.DataSource is JcDbGrid)
			{
				BuildDatasection(ws, (JcDbGrid)this.DataSource);
			}
			else if (this.DataSource is DataTable)
			{
				BuildDatasection(ws, (DataTable)this.DataSource);
			}

			if (this.AutoSizing)
			{
				AutoSizeColumns(ws);
			}
		}


		/// <summary>
		/// Creates a new style on each call. An unknown key, for example "GroupHeader3", returns a
		/// style with no font or colour set.
		/// </summary>
		protected virtual XLStyle GetStyle(XLSheet sheet, string styleKey)
		{
			XLStyle style = new C1.C1Excel.XLStyle(sheet.Book);
			switch (styleKey)
			{
				case "BookCaption":
					style.Font = new Font("Tahoma", 14, FontStyle.Bold);
					break;

				case "ColumnHeader":
					style.Font = new Font(sheet.Book.DefaultFont.FontFamily, sheet.Book.DefaultFont.Size, FontStyle.Bold);
					break;

				case "GroupHeader0":
					style.BackColor = Color.Yellow;
					style.Font = new Font(sheet.Book.DefaultFont.FontFamily, sheet.Book.DefaultFont.Size, FontStyle.Bold);
					break;

				case "GroupHeader1":
					style.BackColor = Color.LightYellow;
					style.Font = new Font(sheet.Book.DefaultFont.FontFamily, sheet.Book.DefaultFont.Size, FontStyle.Bold);
					break;

				case "GroupHeader2":
					style.Font = new Font(sheet.Book.DefaultFont.FontFamily, sheet.Book.DefaultFont.Size, FontStyle.Bold);
					break;
			}
			return style;
		}

		protected virtual int GetRowHeight(XLSheet sheet, string styleKey)
		{
			// The default is the current height of the row at the cursor, which makes the result
			// depend on xlRow; "BookCaption" instead gets 30 pixels converted to twips.
			int height = sheet.Rows[xlRow].Height;
			switch (styleKey)
			{
				case "BookCaption":
					height = C1XLBook.PixelsToTwips(30);
					break;
			}
			return height;
		}


		protected virtual void BuildCaption(XLSheet sheet)
		{
			// The caption always goes in the offset column of the current cursor row.
			sheet[xlRow, XlColOffset].Value = BookCaption;

			if (this.AutoFormat)
			{
				sheet[xlRow, XlColOffset].Style = GetStyle(sheet, "BookCaption");
				sheet.Rows[xlRow].Height = GetRowHeight(sheet, "BookCaption");
			}
			

			// Schreibposition ändern
			xlRow++;
			// The two increments leave one empty row: with row offset 0, the caption is on row 0
			// and the headers are on row 2.
			xlRow++;
		}

		protected virtual void BuildColumnHeaders(XLSheet sheet)
		{
			xlCol = XlColOffset;
			XLStyle excelStyleColumnHeader = GetStyle(sheet, "ColumnHeader");
			foreach (string s in DisplayColumns)
			{
				sheet[xlRow,xlCol].Value = JcContext.FieldAlias(s, s);
				
				if (this.AutoFormat)
				{
					sheet[xlRow,xlCol].Style = excelStyleColumnHeader;
				}
				xlCol++;
			}
			// Data or group rows start on the row right after the headers.
			xlRow++;
		}

		/// <summary>
		/// The level picks the style key, so level 0 is yellow and bold. The text goes only into
		/// the first column, but the style covers the width of every display column.
		/// </summary>
		protected virtual void BuildGroupRow(XLSheet sheet, string groupVal, int level)
		{
			sheet[xlRow, XlColOffset].Value = groupVal;
			if (this.AutoFormat)
			{
				XLStyle excelStyleGroupHeader = GetStyle(sheet, "GroupHeader" + level.ToString());
				// Formatieren des Zeilenbereichs
				for (int i = 0; i < DisplayColumns.Length; i++)
				{
					sheet[xlRow, XlColOffset + i].Style = excelStyleGroupHeader;
				}
			}
			xlRow++;
		}

		protected virtual void BuildDataRow(XLSheet sheet, DataRowView dr)
		{
			xlCol = XlColOffset;
			foreach (string s in DisplayColumns)
			{
				// Raw field values are written rather than strings, so Excel receives numbers and
				// dates as typed values.
				sheet[xlRow, xlCol].Value = dr[s];
				xlCol++;
			}
			xlRow++;
		}

		protected virtual void BuildDatasection(XLSheet sheet, DataTable dt)
		{
			// groupValue starts with null entries, so the first record produces a header row at
			// every group level.
			int groupCount = GroupByColumns.Length;
			bool useGroups = groupCount > 0;
			string[] groupValue = new string[groupCount];
			string currentVal = "";

			string[] columns = GroupByColumns;
			rowDataStart = xlRow;
			// Iterating DefaultView applies the view's current sort and filter to the export.
			foreach (DataRowView dr in dt.DefaultView)
			{
				if (useGroups)
				{
					for (int i = 0; i < groupCount; i++)
					{
						currentVal = dr[columns[i]].ToString();
						// Example with group columns A and B and records (x,1), (x,2), (y,3): the
						// first record writes headers x and 1, the second writes only 2, and the
						// third writes y and 3.
						if (currentVal != groupValue[i])
						{
							BuildGroupRow(sheet, currentVal, i);
						}
						groupValue[i] = currentVal;
					}
				}
				
				BuildDataRow(sheet, dr);
			}
		}

		protected virtual void BuildDatasection(XLSheet sheet, JcDbGrid grid)
		{
			// Uses a local row counter, so xlRow and rowDataStart keep the values they had before
			// this method ran.
			int i = 0;
			int row = xlRow;
			int rowMax = grid.RowCount;
			for (i = 0; i < rowMax; i ++)
			{
				ViewRow vr = grid.Splits[grid.SplitIndex].Rows[i];

				// A grid group row takes one extra sheet row for its grouped text before the cells
				// read for that same index.
				if (vr is GroupRow)
				{
					sheet[row, XlColOffset].Value = ((GroupRow)vr).GroupedText;
					row += 1;
				}

				int col = XlColOffset;
				object val;
				foreach (string s in DisplayColumns)
				{
					val = grid[i,s];
					sheet[row, col].Value = val;
					col += 1;
				}
				row += 1;
			}
		}


		// Automatische Spaltenbreite bestimmen
		private void AutoSizeColumns(XLSheet sheet)
		{
			// A Graphics object for the desktop window is used to measure text without needing a
			// visible control.
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				for (int i = 0; i < sheet.Columns.Count; i++)
				{
					// A value of -1 means no cell in the column had a value, and the column width
					// is then left unchanged.
					int w = -1;
					for (int j = rowDataStart; j < sheet.Rows.Count; j++)
					{
						object val = sheet[j, i].Value;
						if (val != null)
						{
							string s = val.ToString();
							XLStyle styl = sheet[j, i].Style;
							// When the cell style has a number format, the text is measured after
							// the Excel format is converted to .NET and applied in the current
							// culture.
							if (styl != null && styl.Format.Length > 0 && val is IFormattable)
							{
								string fmt = C1.C1Excel.XLStyle.FormatXLToDotNet(styl.Format);
								s = ((IFormattable)val).ToString(fmt, CultureInfo.CurrentCulture);
							}
                        
							Font fnt = this.DefaultFont;
							if (styl != null && styl.Font != null)
							{
								fnt = styl.Font;
							}
							// Appending "x" adds about one character of padding, so "Total" is
							// measured as "Totalx".
							Size sz = Size.Ceiling(g.MeasureString(s + "x", fnt));
							if (sz.Width > w)
							{
								w = sz.Width;
							}
						}
					}
					if (w > -1)
					{
						// The measured pixel width is converted to twips before it is stored.
						sheet.Columns[i].Width = C1XLBook.PixelsToTwips(w);
					}
				}
			}
		}

		#region ExcelFilename
		public string ExcelFilename
		{
			get { return this.excelFilename; }
			set { this.excelFilename = value; }
		}

		public string ExcelFolder
		{
			get { return this.excelFolder; }
			set { this.excelFolder = value; }
		}

		/// <summary>
		/// Returns the export dialog bound to this book with its defaults loaded; subclasses can
		/// override it to supply their own dialog.
		/// </summary>
		protected virtual JcDialogFormExcelExport CreateExcelDialog()
		{
			JcDialogFormExcelExport dlg = new JcDialogFormExcelExport();
			dlg.ExcelBook = this;
			dlg.LoadDefaults();
			return dlg;
		}
		#endregion

		public void ShowOptions()
		{
			JcDialogFormExcelExport dlg = CreateExcelDialog();
			dlg.LoadDefaults();
			// Defaults are saved only if the dialog returns OK. The dialog is disposed after it
			// closes, whatever the result.
			DialogResult result = dlg.ShowDialog();
			if (result == DialogResult.OK)
			{
				dlg.SaveDefaults();
			}
			dlg.Dispose();
		}
 

	}
}
