using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcOleDbDataAdapter.
	/// </summary>
	public class JcOleDbDataAdapter : JcDataAdapter
	{
		private OleDbDataAdapter oleDbDataAdapter = null;

		#region Costruktoren

		/// <summary>
		/// Initialisiert der JcOleDbDataAdapter mit den Props und Events von OleDbDataAdapter.
		/// </summary>
		/// <param name="adapter">Instanz, von der die Props und Events übernommen werden</param>
		public JcOleDbDataAdapter(OleDbDataAdapter adapter)
		{
			OleDbDataAdapter = adapter;
			InitProperties(adapter, "", JcContext.DataConnection.Connection);
		}

		/// <summary>
		/// Initialisiert der JcOleDbDataAdapter mit den Props und Events von OleDbDataAdapter.
		/// </summary>
		/// <param name="adapter">Instanz, von der die Props und Events übernommen werden</param>
		/// <param name="sourceTable">Ergänzt SourceTable</param>
		public JcOleDbDataAdapter(OleDbDataAdapter adapter, string sourceTable)
		{
			OleDbDataAdapter = adapter;
			InitProperties(adapter, sourceTable, JcContext.DataConnection.Connection);
		}

		/// <summary>
		/// Initialisiert der JcOleDbDataAdapter mit den Props und Events von OleDbDataAdapter.
		/// </summary>
		/// <param name="adapter">Instanz, von der die Props und Events übernommen werden</param>
		/// <param name="sourceTable">Ergänzt SourceTable</param>
		/// <param name="connection">Ergänzt Connection</param>
		public JcOleDbDataAdapter(OleDbDataAdapter adapter, string sourceTable, IDbConnection connection)
		{
			OleDbDataAdapter = adapter;
			InitProperties(adapter, sourceTable, connection);
		}
		#endregion

		#region Methoden
		public override void Dispose()
		{
			if(oleDbDataAdapter != null)
			{
				oleDbDataAdapter.Dispose();
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Instanz auf die Referenz wird durchgereicht.
		/// </summary>
		public OleDbDataAdapter OleDbDataAdapter
		{
			get
			{		
				return oleDbDataAdapter;
			}
			set
			{
				oleDbDataAdapter = value;
			}
		}
		#endregion

		#region Overrides von JcDataAdapter	
		public override int Update(DataSet dataSet)
		{
			int u = 0;
			DataSet db = new DataSet();
			OleDbDataAdapter a = OleDbDataAdapter;
			db = dataSet.GetChanges();
			if(db != null)
			{
				DialogResult dr = DialogResult.OK;
				if(PromptUser)
				{
					dr = JcContext.MessageBoxOkCancelQuestion("Änderungen übernehmen?");
				}
				if(dr == DialogResult.OK)
				{
					try
					{
						JcContext.SetStatus("Änderungen werden gespeichert...");
						u = a.Update(db);
						if(RequeryAfterUpdate)
						{	
							Fill(dataSet);
						}
						else
						{
							dataSet.Merge(db);
							dataSet.AcceptChanges();
						}
						JcContext.SetStatus("Änderungen gespeichert");
					}
					catch(Exception e)
					{	
						JcContext.SetStatus(e.Message);
						dataSet.RejectChanges();
						throw;
					}
				}
				else
				{
					dataSet.RejectChanges();
				}
			}
			return u;
		}

		/// <summary>
		/// Überschreibt die original-Fill-Methode von OleDbDataAdapter.
		/// </summary>
		public override int Fill(DataSet dataSet)
		{
			dataSet.EnforceConstraints = false;
			if(SourceTable != "")
			{
				dataSet.Tables[SourceTable].Clear();
			}
			else
			{
				dataSet.Clear();
			}
			DataSet ds = new DataSet(dataSet.DataSetName);
			int rec = 0;
			OleDbDataAdapter a = OleDbDataAdapter;
			if(WhereClause != null)
			{
				JcSqlTextBuilder sqlb = SelectBuilder;
				sqlb.WhereClause = WhereClause;
				a.SelectCommand.CommandText = sqlb.ToString(); 
			}
			try
			{
				if(SourceTable != "")
				{
					rec = a.Fill(ds, SourceTable);
				}
				else
				{
					rec = a.Fill(ds);
				}
				dataSet.Merge(ds, false);
			}
			catch(OleDbException oleEx)
			{
				JcContext.SetStatus(oleEx.Message);
				string sql = a.SelectCommand.CommandText;
				throw new JcSqlException(sql, JcDbConnection.OleDbErrorMessage(oleEx));
			}
			finally
			{
				dataSet.EnforceConstraints = true;
			}
			return rec;
		}
		#endregion
	}
}
