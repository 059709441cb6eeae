// Stand-in for ComponentOne C1Excel: a workbook of sheets and cells, saved and loaded as
// SpreadsheetML 2003 XML (cell values, row heights and column widths; no styles).
// Only the members the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace C1.C1Excel
{
	public class C1XLBook : Component
	{
		private const string Ns = "urn:schemas-microsoft-com:office:spreadsheet";
		private XLSheetCollection sheets;

		public C1XLBook()
		{
			DefaultFont = new Font("Arial", 10);
			sheets = new XLSheetCollection(this);
		}

		public Font DefaultFont { get; set; }

		public XLSheetCollection Sheets
		{
			get { return sheets; }
		}

		public static int PixelsToTwips(double pixels)
		{
			return (int)(pixels * 15);
		}

		/// <summary>
		/// Whatever the file name, this writes SpreadsheetML XML, whereas ComponentOne C1XLBook
		/// writes a binary Excel workbook.
		/// </summary>
		public void Save(string fileName)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter w = XmlWriter.Create(fileName, settings))
			{
				w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
				w.WriteStartElement("ss", "Workbook", Ns);
				for (int s = 0; s < sheets.List.Count; s++)
				{
					XLSheet sheet = (XLSheet)sheets.List[s];
					w.WriteStartElement("Worksheet", Ns);
					w.WriteAttributeString("Name", Ns, "Sheet" + (s + 1));
					w.WriteStartElement("Table", Ns);
					for (int c = 0; c < sheet.Columns.Count; c++)
					{
						w.WriteStartElement("Column", Ns);
						if (sheet.Columns[c].Width >= 0)
						{
							w.WriteAttributeString("Width", Ns, (sheet.Columns[c].Width / 20.0).ToString(CultureInfo.InvariantCulture));
						}
						w.WriteEndElement();
					}
					for (int r = 0; r < sheet.Rows.Count; r++)
					{
						XLRow row = sheet.Rows[r];
						w.WriteStartElement("Row", Ns);
						if (row.Height >= 0)
						{
							w.WriteAttributeString("Height", Ns, (row.Height / 20.0).ToString(CultureInfo.InvariantCulture));
						}
						foreach (XLCell cell in row.Cells)
						{
							w.WriteStartElement("Cell", Ns);
							WriteData(w, cell == null ? null : cell.Value);
							w.WriteEndElement();
						}
						w.WriteEndElement();
					}
					w.WriteEndElement();
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}

		private static void WriteData(XmlWriter w, object value)
		{
			if (value == null || value is DBNull)
			{
				return;
			}
			TypeCode code = Type.GetTypeCode(value.GetType());
			string type = "String";
			string text = value.ToString();
			if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
			{
				type = "Number";
				text = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			else if (code == TypeCode.DateTime)
			{
				type = "DateTime";
				text = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			}
			w.WriteStartElement("Data", Ns);
			w.WriteAttributeString("Type", Ns, type);
			w.WriteString(text);
			w.WriteEndElement();
		}

		/// <summary>
		/// Only reads SpreadsheetML laid out as Save writes it, with cells in order and no skipped
		/// positions; ComponentOne C1XLBook.Load reads binary Excel workbooks.
		/// </summary>
		public void Load(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
			nsm.AddNamespace("ss", Ns);
			sheets = new XLSheetCollection(this);
			sheets.List.Clear();
			foreach (XmlElement ws in doc.SelectNodes("/ss:Workbook/ss:Worksheet", nsm))
			{
				XLSheet sheet = new XLSheet(this);
				sheets.List.Add(sheet);
				int c = 0;
				foreach (XmlElement col in ws.SelectNodes("ss:Table/ss:Column", nsm))
				{
					sheet.Columns[c++].Width = Twips(col.GetAttribute("Width", Ns));
				}
				int r = 0;
				foreach (XmlElement row in ws.SelectNodes("ss:Table/ss:Row", nsm))
				{
					sheet.Rows[r].Height = Twips(row.GetAttribute("Height", Ns));
					c = 0;
					foreach (XmlElement cell in row.SelectNodes("ss:Cell", nsm))
					{
						XmlElement data = (XmlElement)cell.SelectSingleNode("ss:Data", nsm);
						if (data != null)
						{
							sheet[r, c].Value = ReadData(data.GetAttribute("Type", Ns), data.InnerText);
						}
						c++;
					}
					r++;
				}
			}
		}

		private static object ReadData(string type, string text)
		{
			if (type == "Number")
			{
				return double.Parse(text, CultureInfo.InvariantCulture);
			}
			if (type == "DateTime")
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture);
			}
			return text;
		}

		private static int Twips(string points)
		{
			if (points.Length == 0)
			{
				return -1;
			}
			return (int)(double.Parse(points, CultureInfo.InvariantCulture) * 20);
		}
	}

	public class XLSheetCollection
	{
		internal ArrayList List = new ArrayList();

		internal XLSheetCollection(C1XLBook book)
		{
			List.Add(new XLSheet(book));
		}

		public XLSheet this[int index]
		{
			get { return (XLSheet)List[index]; }
		}
	}

	public class XLSheet
	{
		private C1XLBook book;
		private XLRowCollection rows = new XLRowCollection();
		private XLColumnCollection columns = new XLColumnCollection();

		internal XLSheet(C1XLBook book)
		{
			this.book = book;
		}

		public C1XLBook Book
		{
			get { return book; }
		}

		public XLRowCollection Rows
		{
			get { return rows; }
		}

		public XLColumnCollection Columns
		{
			get { return columns; }
		}

		public XLCell this[int row, int col]
		{
			get
			{
				XLColumn column = columns[col];
				ArrayList cells = rows[row].Cells;
				while (cells.Count <= col)
				{
					cells.Add(null);
				}
				if (cells[col] == null)
				{
					cells[col] = new XLCell();
				}
				return (XLCell)cells[col];
			}
		}
	}

	public class XLRowCollection
	{
		private ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public XLRow this[int index]
		{
			get
			{
				while (list.Count <= index)
				{
					list.Add(new XLRow());
				}
				return (XLRow)list[index];
			}
		}
	}

	public class XLRow
	{
		internal ArrayList Cells = new ArrayList();

		internal XLRow()
		{
			Height = -1;
		}

		public int Height { get; set; }
	}

	public class XLColumnCollection
	{
		private ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public XLColumn this[int index]
		{
			get
			{
				while (list.Count <= index)
				{
					list.Add(new XLColumn());
				}
				return (XLColumn)list[index];
			}
		}
	}

	public class XLColumn
	{
		internal XLColumn()
		{
			Width = -1;
		}

		public int Width { get; set; }
	}

	public class XLCell
	{
		public object Value { get; set; }
		public XLStyle Style { get; set; }
	}

	public class XLStyle
	{
		public XLStyle(C1XLBook book)
		{
			Format = "";
		}

		public Font Font { get; set; }
		public Color BackColor { get; set; }
		public string Format { get; set; }

		public static string FormatXLToDotNet(string fmt)
		{
			// Returns the format unchanged, whereas C1Excel converts Excel number format codes
			// into .NET format strings.
			return fmt;
		}
	}
}
