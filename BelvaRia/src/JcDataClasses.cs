/*
 * Saves and restores a C1TrueDBGrid column layout (widths, visibility, order and captions) as
 * comma-separated strings stored under keys built from a base key. It also provides a typed list
 * of JcDataClass objects. LoadColumnLayout reads widths from the user profile and falls back to
 * the server profile. When both are empty, it first seeds the server profile from the current grid
 * through SaveColumnLayout, then hides every column and shows, styles and reorders only those
 * named in the visible-columns setting. SaveColumnLayout writes the same "field:width,..." and
 * "field,..." encodings that LoadColumnLayout parses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1Input;
using System.Collections.Specialized;

namespace BelvaRia
{
	/// <summary>
	/// Holds the grid columns plus the settings that loading and saving need: the base key,
	/// group-by fields forced visible on save, and fields drawn as buttons.
	/// </summary>
	public class JcDisplayColumns
	{
		/// <summary>
		/// Grid column collection that is restyled and reordered in place; it stays null with the
		/// single-argument constructor, so DisplayColumns must be set before a layout is loaded or
		/// saved.
		/// </summary>
		private C1.Win.C1TrueDBGrid.C1DisplayColumnCollection displayColumns;
		public JcDisplayColumns(string columnConfigBaseKey)
		{
			this.ColumnConfigBaseKey = columnConfigBaseKey;
		}
		public JcDisplayColumns(string columnConfigBaseKey,C1.Win.C1TrueDBGrid.C1DisplayColumnCollection cols)
		{
			this.ColumnConfigBaseKey=columnConfigBaseKey;
			this.displayColumns=cols;
		}

		/// <summary>
		/// Spalten, die für Gruppierung automatisch verwendet werden
		/// </summary>
		private string[] groupByColumns = new string[]{};
		/// <summary>
		/// When one of these fields is hidden at save time, it is put at the front of the saved
		/// visible list, so it reappears on the next load; defaults to an empty array.
		/// </summary>
		public string[] GroupByColumns
		{
			get
			{
				return this.groupByColumns;
			}
			set
			{
				this.groupByColumns = value;
			}
		}
		/// <summary>
		/// Basisschlüssel für ColumnConfig:
		/// ColumnConfigBaseKey_ColumnWidths,
		/// ColumnConfigBaseKey_VisibleColumns und
		/// ColumnConfigBaseKey_ColumnAliases
		/// </summary>
		private string columnConfigBaseKey="";
		public string ColumnConfigBaseKey
		{
			get
			{
				return this.columnConfigBaseKey;
			}
			set
			{
				this.columnConfigBaseKey=value;
			}
		}
		public C1.Win.C1TrueDBGrid.C1DisplayColumnCollection DisplayColumns
		{
			get
			{
				return this.displayColumns;
			}
			set
			{
				this.displayColumns=value;
			}
		}

		/// <summary>
		/// Spalten, die als Button-Spalten angezeigt werden sollen
		/// </summary>
		private ArrayList buttonFieldnames = new ArrayList();
		/// <summary>
		/// Matched with ArrayList.Contains, so names must match exactly; listed columns get the
		/// button style and skip the stored width, caption and display style.
		/// </summary>
		public ArrayList ButtonFieldnames
		{
			get
			{
				return this.buttonFieldnames;
			}
			set
			{
				this.buttonFieldnames = value;
			}
		}

		/// <summary>
		/// Lädt das Spaltenlayout mit Breiten, Sortierung und Sichtbarkeit der Spalten
		/// </summary>
		public void LoadColumnLayout()
		{
			this.LoadColumnLayout(false);
		}
		/// <summary>
		/// With serverOnly true, the user profile is ignored for both widths and visible columns.
		/// Widths are looked up in the user profile, then the server profile, then a freshly saved
		/// server default. If the result is still empty, for example because the grid has no
		/// columns, nothing in the grid is changed.
		/// </summary>
		public void LoadColumnLayout(bool serverOnly)
		{
			//
			// Widhts
			//
			string columnWidths = this.ColumnConfigBaseKey + "_ColumnWidths";
			string columnWidthsValue = "";

			// An empty string means "not configured", so a stored but empty user value also falls
			// through to the server value.
			if (!serverOnly) columnWidthsValue = JcContext.UserConfig(columnWidths,"");
			if (columnWidthsValue == "")
			{
				columnWidthsValue = JcContext.ServerConfig(columnWidths,"");
				if (columnWidthsValue == "") 
				{
					// Neue Default-Werte auf Server anlegen
					this.SaveColumnLayout("server");
					// Default-Werte nachladen
					columnWidthsValue = JcContext.ServerConfig(columnWidths,"");
				}
			}
            // Breite Spalten zuweisen
            if (columnWidthsValue != "")
            {
                // Maps each field name to its width text, and an entry without a colon gets "0",
                // which later leaves that column's width untouched. A field listed twice is stored
                // by NameValueCollection as "100,120", which Convert.ToInt32 rejects, so its width
                // is also kept.
                System.Collections.Specialized.NameValueCollection prCol = new NameValueCollection();
                string[] columnWidthsAsArray = columnWidthsValue.Split(",".ToCharArray());
                foreach (string fieldNameAndWidth in columnWidthsAsArray)
                {
                    string[] aPair = fieldNameAndWidth.Split(":".ToCharArray());
                    string fieldName = aPair[0];
                    string fieldWidth = "0";
                    if (aPair.Length > 1)
                    {
                        fieldWidth = aPair[1];
                    }
                    prCol.Add(fieldName, fieldWidth.ToString());
                }
                //
                // Aliases
                //
                NameValueCollection alias = new NameValueCollection();
                string columnAliases = this.ColumnConfigBaseKey + "_ColumnAliases";
                // Aliases come only from the server profile, as "field:alias", and an entry
                // without a colon maps the field to its own name.
                string aliasesAsString = JcContext.ServerConfig(columnAliases, null);
                if (aliasesAsString != null && aliasesAsString != "")
                {
                    columnWidthsAsArray = aliasesAsString.Split(",".ToCharArray());

                    foreach (string aFieldNameAndAlias in columnWidthsAsArray)
                    {
                        string[] alPair = aFieldNameAndAlias.Split(":".ToCharArray());
                        string fieldName = alPair[0];
                        string fieldAlias = fieldName;
                        if (alPair.Length > 1)
                        {
                            fieldAlias = alPair[1];
                        }
                        alias.Add(fieldName, fieldAlias);
                    }
                }
                //
                // Sichtbarkeit/Sortierung
                //

                // Erst alle ausblenden
                foreach (C1.Win.C1TrueDBGrid.C1DisplayColumn col in this.displayColumns)
                {
                    // Every column starts hidden so that only fields named in the configuration
                    // end up visible.
                    col.Visible = false;
                }

                ArrayList visibleColumns = new ArrayList();

                string visibleColumnsKey = this.ColumnConfigBaseKey + "_VisibleColumns";
                // When no visible-columns setting exists, every field from the widths string is
                // shown, in its stored order.
                string visibleColumnsValue = serverOnly ? JcContext.ServerConfig(visibleColumnsKey, "") : JcContext.UserOrServerConfig(visibleColumnsKey, "");

                if (visibleColumnsValue.Length == 0)
                {
                    // Keine Konfiguration gefunden, Werte aus den kolonnenbreiten holen
                    visibleColumns = new ArrayList(prCol.Keys);
                }
                else
                {
                    string[] visibleColumnsAsArray = visibleColumnsValue.Split(",".ToCharArray());

                    // was ist überhaupt in der config hinterlegt
                    foreach (string columnEntry in visibleColumnsAsArray)
                    {
                        visibleColumns.Add(columnEntry);
                    }
                }

                // Target index for each listed field; it advances even for names that match no
                // grid column, so each unknown name pushes later columns one place further.
                int currentPosition = -1;
                
                foreach (object obj in visibleColumns)
                {
                    currentPosition++;
                    string fieldName = obj.ToString();
                    C1.Win.C1TrueDBGrid.C1DisplayColumn col = null;
                    // Datenfeld vorhanden?
                    try
                    {
                        // The name indexer may throw for an unknown field; the empty catch leaves
                        // col null and the entry is skipped.
                        col = this.displayColumns[fieldName];
                    }
                    catch { };
                    if (col != null)
                    {
                        col.Visible = true;
                        if (this.ButtonFieldnames.Contains(fieldName))
                        {
                            this.LoadButtonColumnStyle(col);
                        }
                        else
                        {
                            // Feldbreite sofern vorhanden
                            int width = 0;
                            try
                            {
                                // A missing entry yields 0 and a non-numeric one throws; both
                                // leave the column's current width in place.
                                width = Convert.ToInt32(prCol[fieldName]);
                                if (width > 0) col.Width = width;
                            }
                            catch { }

                            // Alias sofern vorhanden
                            if (alias[fieldName] == null)
                            {
                                // Without a server alias, the caption comes from
                                // JcContext.FieldAlias, with the current caption passed as the
                                // second argument.
                                col.DataColumn.Caption = JcContext.FieldAlias(fieldName, col.DataColumn.Caption);
                            }
                            else
                            {
                                col.DataColumn.Caption = alias[fieldName];
                            }
                            // Laden der Style-Settings
                            this.LoadDisplayColumnStyle(col);
                        }

                        // Position in der Liste aktualisieren, sofern erforderlich
                        int indexOfcol = this.displayColumns.IndexOf(col);

                        // Moves the column to its listed position, and Math.Min keeps the insert
                        // index within the shortened collection. Example: with grid order A,B and
                        // visible list "B,A", B sits at index 1 but belongs at position 0, so it
                        // is removed and inserted at 0, giving B,A. A is then at 1, which matches
                        // its position, so it stays.
                        if (indexOfcol != currentPosition)
                        {
                            this.displayColumns.RemoveAt(indexOfcol);
                            this.displayColumns.Insert(Math.Min(currentPosition, this.displayColumns.Count), col);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Hidden columns are left untouched. Cells of columns that have no drop-down and are
		/// neither combo box nor check box keep their current alignment, while text wrapping is set
		/// on every visible column.
		/// </summary>
		public void LoadDisplayColumnStyle(C1.Win.C1TrueDBGrid.C1DisplayColumn col)
		{
			if (col.Visible) 
			{
				//
				// Ausrichtung in der Überschrift
				//
                col.HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;

				//
				// Ausrichtung in den Zellen
				//
				if (col.DataColumn.DropDown != null)
				{
                    col.Style.HorizontalAlignment = AlignHorzEnum.Near;
				}
				else if (col.DataColumn.ValueItems.Presentation == C1.Win.C1TrueDBGrid.PresentationEnum.ComboBox)
				{
                    col.Style.HorizontalAlignment = AlignHorzEnum.Near;
					col.FilterButton = true;
				}
				else if (col.DataColumn.ValueItems.Presentation == C1.Win.C1TrueDBGrid.PresentationEnum.CheckBox)
				{
                    col.Style.HorizontalAlignment = AlignHorzEnum.Center;
				}
				
				col.Style.WrapText=true;
			}
		}
		/// <summary>
		/// Makes a fixed 20-pixel, non-resizable column with an empty caption and the button shown
		/// in every row, using a bold centered font.
		/// </summary>
		public void LoadButtonColumnStyle(C1.Win.C1TrueDBGrid.C1DisplayColumn col)
		{
			col.DataColumn.Caption = "";
			col.Width = 20;
			col.AllowSizing = false;
			col.ButtonAlways = true;
			col.ButtonText = true;
			col.Style.HorizontalAlignment = AlignHorzEnum.Center;
			col.Style.VerticalAlignment = AlignVertEnum.Top;
			col.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
		}
		/// <summary>
		/// Only the exact string "server" selects the server profile; any other value, including
		/// null or "Server", saves to the user profile.
		/// </summary>
		public void SaveColumnLayout(string domain)
		{
			// JcDomain bestimmen
			JcDomain JcDomain=JcDomain.Server;
			if (domain != "server") 
			{
				JcDomain=JcDomain.User;
			}
			this.SaveColumnLayout(JcDomain);
		}
		/// <summary>
		/// Both strings are keyed by DataField in current column order. With no columns nothing is
		/// written, and both settings keep their earlier values.
		/// </summary>
		public void SaveColumnLayout(JcDomain domain)
		{
			string columnWidthsKey = this.ColumnConfigBaseKey + "_ColumnWidths";
			string columnWidthsValue = "";
			string visibleColumnsKey = this.ColumnConfigBaseKey + "_VisibleColumns";
			string visibleColumnsValue = "";
			if (this.DisplayColumns.Count > 0)
			{
				foreach (C1.Win.C1TrueDBGrid.C1DisplayColumn col in this.DisplayColumns)
				{
					string fieldName = col.DataColumn.DataField;
					// Widths are stored for hidden columns too, so a column gets its width back
					// when it is shown again.
					columnWidthsValue += fieldName + ":" + col.Width.ToString() + ",";
					if (col.Visible) 
					{
						visibleColumnsValue += fieldName + ",";
					}
				}

				//
				// ggf. fixe Sichtbarkeit der Gruppenspalten sicherstellen
				//
				string prepend = "";
				foreach (string gFieldName in this.GroupByColumns)
				{
					// Wrapping the list in commas matches whole names only: ",FirstName,City,"
					// does not contain ",Name,", so a group field Name is prepended.
					if (("," + visibleColumnsValue).IndexOf("," + gFieldName + ",") < 0 )
					{
						prepend += gFieldName + ",";
					}
				}
				visibleColumnsValue = prepend + visibleColumnsValue;

                // Drops the trailing comma each appended entry leaves, so "A:100,B:80," becomes
                // "A:100,B:80".
                if (columnWidthsValue.Length > 0 && columnWidthsValue.Substring(columnWidthsValue.Length - 1, 1) == ",")
                {
                    columnWidthsValue = columnWidthsValue.Substring(0, columnWidthsValue.Length - 1);
                }
                if (visibleColumnsValue.Length > 0 && visibleColumnsValue.Substring(visibleColumnsValue.Length - 1, 1) == ",")
                {
                    visibleColumnsValue = visibleColumnsValue.Substring(0, visibleColumnsValue.Length - 1);
                }

				if (domain == JcDomain.User)
				{
					JcContext.SaveUserConfig(columnWidthsKey,columnWidthsValue);
					JcContext.SaveUserConfig(visibleColumnsKey,visibleColumnsValue);
				}
				else
				{
					JcContext.SaveServerConfig(columnWidthsKey,columnWidthsValue);
					JcContext.SaveServerConfig(visibleColumnsKey,visibleColumnsValue);
				}
			}
		}
	}

	/// <summary>
	/// Typed list over CollectionBase whose hooks throw JcException for any value that is not a
	/// JcDataClass, null included.
	/// </summary>
	public class JcDataClassCollection : System.Collections.CollectionBase
	{
		public JcDataClassCollection()
		{
		}
		public JcDataClass this[int index]
		{
			get
			{
				return ((JcDataClass)List[index]);
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(JcDataClass value)
		{
			return List.Add(value);
		}

		public int IndexOf(JcDataClass value)
		{
			return List.IndexOf(value);
		}
		public void Insert(int index, JcDataClass value)
		{
			List.Insert(index, value);
		}

		public void Remove(JcDataClass value)
		{
			List.Remove(value);
		}

		public bool Contains(JcDataClass value)
		{
			// If value is not of type JcDataClass, this will return false.
			return(List.Contains(value));
		}

		/// <summary>
		/// CollectionBase also calls OnValidate before OnInsert, OnSet and OnRemove, so each of
		/// these type checks runs twice for the same value.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
            if (!(value is JcDataClass))
                throw (new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDataClass."));

        }

		protected override void OnRemove(int index, object value)
		{
			if (!(value is JcDataClass))
				throw (new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDataClass."));
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (!(newValue is JcDataClass))
				throw (new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDataClass."));
		}

		protected override void OnValidate(object value)
		{
			if (!(value is JcDataClass))
				throw (new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDataClass."));
		}
	}
}
