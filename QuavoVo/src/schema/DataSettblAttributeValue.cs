/*
 * Defines a DataSet with one table, tblAttributeValue. Its columns avaPk, avaValue and attPk match
 * the select text of D2rAdaptertblAttributeValue.
 */
using System;
using System.Data;

namespace QuavoVo.schema
{
	/// <summary>
	/// DataSet der Attributwerte (tblAttributeValue) einer Race-Datenbank.
	/// </summary>
	public class DataSettblAttributeValue : DataSet
	{
		public DataSettblAttributeValue()
		{
			DataTable table = new DataTable("tblAttributeValue");
			table.Columns.Add("avaPk", typeof(int));
			table.Columns.Add("avaValue", typeof(string));
			table.Columns.Add("attPk", typeof(int));
			this.DataSetName = "DataSettblAttributeValue";
			this.Tables.Add(table);
		}
	}
}
