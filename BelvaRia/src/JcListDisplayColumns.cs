/*
 * Loads and saves the layout of a C1List display column collection as configuration strings named
 * after a base key. LoadColumnLayout reads widths from the user config, then from the server
 * config, and if neither has any, it first writes the current layout to the server with
 * SaveColumnLayout and reads it back. It then applies captions, widths, style and the
 * visible-column list, removing hidden columns and keeping the remaining ones in order.
 * SaveColumnLayout writes the widths and the visible field names to the user or server config.
 */
namespace BelvaRia
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using C1.Win.C1List;

	/// <summary>
	/// Summary description for JcListDisplayColumn.
	/// </summary>
	public class JcListDisplayColumns
	{
		/// <summary>
		/// Leaves DisplayColumns null; it must be assigned before either layout method is called,
		/// since both enumerate it.
		/// </summary>
		public JcListDisplayColumns(string columnConfigBaseKey)
		{
			ColumnConfigBaseKey=columnConfigBaseKey;
		}

		public JcListDisplayColumns(string columnConfigBaseKey,C1DisplayColumnCollection cols)
		{
			ColumnConfigBaseKey=columnConfigBaseKey;
			displayColumns=cols;
		}

		#region Properties

		private C1.Win.C1List.C1DisplayColumnCollection displayColumns;

		private string columnConfigBaseKey="";
		public  string ColumnConfigBaseKey
		{
			get { return columnConfigBaseKey; }
			set { columnConfigBaseKey=value; }
		}


		public C1.Win.C1List.C1DisplayColumnCollection DisplayColumns
		{
			get { return displayColumns; }
			set { displayColumns = value; }
		}

		#endregion

		#region Methods



		public void LoadColumnLayout()
		{
			LoadColumnLayout(false);
		}

		/// <summary>
		/// With serverOnly true, the user config is skipped for widths and visible columns, so the
		/// server layout is applied; aliases come from the server in both cases.
		/// </summary>
		public void LoadColumnLayout(bool serverOnly)
		{
			// Grid aktualisieren
			string cfgKeyWidth=String.Format("{0}_ColumnWidths",ColumnConfigBaseKey);
			string cfgValWidth="";
			if (!serverOnly) cfgValWidth=JcContext.UserConfig(cfgKeyWidth,"");
			
			if (cfgValWidth=="")
			{
				// nicht gefunden im Client, Suche im Server
				cfgValWidth=JcContext.ServerConfig(cfgKeyWidth,"");
				if (cfgValWidth=="")
				{
					// auch noch nicht auf dem Server vorhanden, also anlegen
					SaveColumnLayout("server");
					cfgValWidth=JcContext.ServerConfig(cfgKeyWidth,"");
				}
			}
			if(cfgValWidth!="")
			{
				// Widths are stored as name:width pairs joined by commas, and an entry without a
				// width gets 0: "Name:120,City" gives Name=120 and City=0, and a width of 0 is
				// later ignored.
				NameValueCollection nvCol=new NameValueCollection();
				char[] mainSep={','};
				string[] mains=cfgValWidth.Split(mainSep);
				char[] subSep={':'};
				foreach (string main in mains)
				{
					string[] subs=main.Split(subSep);
					string key=subs[0];
					string value="0";
					if (subs.Length>1) value=subs[1];
					nvCol.Add(key,value.ToString());
				}

				// Spaltenbezeichnungen aus BaseKey_ColumnAliases
				NameValueCollection aliasCol=new NameValueCollection();
				string cfgKeyColumnAliases=String.Format("{0}_ColumnAliases",ColumnConfigBaseKey);
				string cfgValAliases=JcContext.ServerConfig(cfgKeyColumnAliases,null);
				if (cfgValAliases!=null && cfgValAliases!="")
				{
					mains=cfgValAliases.Split(mainSep);
					foreach (string main in mains)
					{
						string[] subs=main.Split(subSep);
						string key=subs[0];
						// An alias entry without a caption maps the column to its own name.
						string value=key;
						if (subs.Length>1) value=subs[1];
						aliasCol.Add(key,value);
					}
				}
				
				// Gezielt anzuzeigende Spalten aus Client- oder Serverconfig
				ArrayList visibleColumns=new ArrayList();
				string cfgKeyVisibleColumns=String.Format("{0}_VisibleColumns",ColumnConfigBaseKey);
				string cfgValVisibleColumns=serverOnly ? JcContext.ServerConfig(cfgKeyVisibleColumns,"") : JcContext.UserOrServerConfig(cfgKeyVisibleColumns,"");
				// With no visible list, every name from the width string counts as visible.
				if (cfgValVisibleColumns.Length==0) // nichts übergeben
				{
					// alle IDEs
					visibleColumns=new ArrayList(nvCol.Keys);	
				}
				else
				{
					mains=cfgValVisibleColumns.Split(mainSep);
					foreach (string main in mains)
					{
						visibleColumns.Add(main);
					}
				}


					// alle Spalten durchgehen
					int index=-1;
					ArrayList delList=new ArrayList();
					// Names are copied first because columns are removed and reinserted during the
					// loop, which would break an enumeration over the live collection; index
					// counts positions in this snapshot, including hidden columns.
					foreach(C1.Win.C1List.C1DisplayColumn col in DisplayColumns) delList.Add(col.Name);
					foreach(string colname in delList)
					{
						index++;
						string spalte=colname;
						// choose column,
						C1.Win.C1List.C1DisplayColumn col=null;
						try
						{
							// An unknown name makes the indexer throw; the empty catch leaves col
							// null, so the column is skipped.
							col=displayColumns[spalte];
						}
						catch
						{
						}
						if (col!=null)
						{
							if(visibleColumns.Contains(spalte))
							{
								// change caption
								if (aliasCol[spalte]==null)
								{
									col.DataColumn.Caption=JcContext.FieldAlias(spalte,col.DataColumn.Caption);
								}
								else
									col.DataColumn.Caption=aliasCol[spalte];

								// set width
								try
								{
									// A non-numeric width throws, and so does a duplicated key,
									// whose values the collection returns joined by commas; either
									// way the current width is kept.
									int width=Convert.ToInt32(nvCol[spalte]);
									if (width>0) col.Width=width;
								}
								catch
								{
								}

								// style
								LoadDisplayColumnStyle(col);
							
								// ordering
								int columnIndex=displayColumns.IndexOf(col);
								if (columnIndex!=index) 
								{
									displayColumns.RemoveAt(columnIndex);
									int insertIndex=index;
									// Clamping is needed because index also counts removed
									// columns: for A, B, C with B hidden, C reaches index 2 while
									// only A remains, so it is reinserted at position 1.
									if (insertIndex>displayColumns.Count) insertIndex=displayColumns.Count;
									if (insertIndex<0) insertIndex=0;
									displayColumns.Insert(insertIndex,col);
								}
							}
							else 
							{
								// unsichtbar machen
								int columnIndex=displayColumns.IndexOf(col);
								displayColumns.RemoveAt(columnIndex);
							}
						}
					}//foreach
			}

			
		}

		public void LoadDisplayColumnStyle(C1.Win.C1List.C1DisplayColumn col)
		{
			// Hidden columns keep their existing heading alignment and wrapping.
			if (col.Visible)
			{
				col.HeadingStyle.HorizontalAlignment=C1.Win.C1List.AlignHorzEnum.Near;
				col.Style.WrapText=true;
			}
		}
		
		/// <summary>
		/// Any domain other than "user", including "server", writes to the server config.
		/// </summary>
		public void SaveColumnLayout(string domain)
		{
			// Grid aktualisieren
			string cfgKeyWidth=String.Format("{0}_ColumnWidths",ColumnConfigBaseKey);
			string cfgValWidth="";
			string cfgKeyVisible=String.Format("{0}_VisibleColumns",ColumnConfigBaseKey);
			string cfgValVisible="";

			// An empty collection saves nothing and leaves existing config values untouched.
			if (DisplayColumns.Count>0)
			{

				// Spaltenbreite zu columnWidth hinzufügen
				foreach (C1.Win.C1List.C1DisplayColumn col in DisplayColumns)
				{
					// Entries are keyed by the data field name: Name (width 120, visible) and Id
					// (width 40, hidden) give the widths "Name:120,Id:40" and the visible list
					// "Name".
					string fieldname=col.DataColumn.DataField;

					cfgValWidth+=String.Format("{0}:{1},",fieldname,col.Width);

					// visible-Status zu visibleColumns hinzufügen
					if (col.Visible) cfgValVisible+=fieldname+",";
				}
				
				// letztes Komma abknapsen
				if (cfgValWidth.Length>0 && cfgValWidth.Substring(cfgValWidth.Length-1,1)==",")
					cfgValWidth=cfgValWidth.Substring(0,cfgValWidth.Length-1);
				if (cfgValVisible.Length>0 && cfgValVisible.Substring(cfgValVisible.Length-1,1)==",")
					cfgValVisible=cfgValVisible.Substring(0,cfgValVisible.Length-1);
			
				// ConfigStrings anpassen
				if (domain=="user") 
				{
					JcContext.SaveUserConfig(cfgKeyWidth,cfgValWidth);
					JcContext.SaveUserConfig(cfgKeyVisible,cfgValVisible);
				}
				else
				{
					JcContext.SaveServerConfig(cfgKeyWidth,cfgValWidth);
					JcContext.SaveServerConfig(cfgKeyVisible,cfgValVisible);
				}
			}

		}

		#endregion
		
		
	}
}
