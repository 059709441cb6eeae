using System;
using System.Data;

namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcEnumDataAdapter.
	/// </summary>
	public class JcEnumDataAdapter
	{
		private Type enumType;
		private string sourceTable = "";

		/// <summary>
		/// Konstruktor für die Daten-Klasse des TypeEditors JcEnumUITypeEditor
		/// Informationen über die Enum-Werte müssen uach ein der Datenbank verfügbar sein!!! 
		/// </summary>
		/// <param name="enumType"></param>
		public JcEnumDataAdapter(Type enumType)
		{
			EnumType = enumType;
		}

		/// <summary>
		/// Konstruktor für die Daten-Klasse des TypeEditors JcEnumUITypeEditor
		/// Informationen über die Enum-Werte müssen uach ein der Datenbank verfügbar sein!!! 
		/// </summary>
		/// <param name="enumType">EnumType, in den geladen wird</param>
		/// <param name="sourceTable">Alternative Source-Tabelle</param>
		public JcEnumDataAdapter(Type enumType, string sourceTable)
		{
			EnumType = enumType;
			SourceTable = sourceTable;
		}

		/// <summary>
		/// Typ, von welchem die Daten-Werte gelesen werden sollen.
		/// </summary>
		public Type EnumType
		{
			get
			{
				return this.enumType;
			}
			set
			{
				this.enumType = value;
			}
		}

		/// <summary>
		/// SourceTable, wird auf die InternalDataCollection.Tables zugegriffen werden soll.
		/// </summary>
		public string SourceTable
		{
			get
			{
				return sourceTable;
			}
			set
			{
				sourceTable = value;
			}
		}

		/// <summary>
		/// Daten von der Datenquelle in ein DataSet kopieren.
		/// </summary>
		/// <param name="dataSet">
		/// Zu ladendes DataSet, in dem die Daten aus dem Enumtype gelesen werden.
		/// Struktur: DataSet.Tables[SourceTable][Value, Name]
		/// </param>
		/// <returns>Die Anzahl der betroffenen Aufzeichnungen.</returns>
		public int Fill(DataSet dataSet)
		{
			dataSet.EnforceConstraints = false;
			DataTable myDt = null;
			if(SourceTable != "")
			{
				myDt = dataSet.Tables[SourceTable];
			}
			else
			{
				myDt = dataSet.Tables[0];
			}

			DataSet ds = new DataSet(dataSet.DataSetName);
			int rec = 0;
 
			// Data=> EnumType
			Type et = EnumType;

			try
			{
				myDt.Clear();
				bool extended = myDt.Columns.Count > 2;
				
				// für die Ressourcen der Enum-Typen:
				string et_prefix = et.ToString();

				foreach(int n in Enum.GetValues(et))
				{
					DataRow dr = myDt.NewRow();
					dr[0] = n;
					 
					string name = Enum.GetName(et, n);
					string key = et_prefix + "_" + name;

					// [_Text] wird erwartet, ansonst wird der Name des EnumType genommen
					//
					string text = JcContext.TextRessource(key, name);
					dr[1] = text;

					// evt. vorhandene [_Beschreibung]
					//
					if(extended)
					{
						name += "_Beschreibung";
						key += "_Beschreibung";
						text = JcContext.TextRessource(key, name);
						dr[2] = text;
					}
					myDt.Rows.Add(dr);

				}
				myDt.AcceptChanges();
				rec = myDt.Rows.Count;
 
				dataSet.Merge(ds, false);
			}
			catch(Exception exc)
			{
				JcContext.SetStatus(exc.Message);
				throw new JcException(JcErrorLevel.Error, "Problem beim Laden der Enum-Werte von " + EnumType.ToString(), exc);
			}
			finally
			{
				dataSet.EnforceConstraints = true;
			}
			return rec;
		}
	}
}
