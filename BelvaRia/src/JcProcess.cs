/*
 * Base class for database processes: a derived class overrides Execute and runs work through
 * Connection. RunSqlBatch finds a stored SQL text by key and SqlDomain, fills in the variables and
 * runs it as a batch. It sets the shared Cancel flag when the batch reports failure or throws, so
 * callers can check Cancel afterwards. TableRowCount and ToSqlSafeString help with building simple
 * queries.
 */
using System;
using System.Data.SqlClient;
using System.Collections;

namespace BelvaRia
{
  /// <summary>
  /// Summary description for JcProcess.
  /// </summary>
  public class JcProcess
	{
    private bool cancel = false;
    private JcDbConnection connection;
    //Mit property SqlDomain im derived class kann von irgendwoher Domain gesetzt werden, von der Sql-Statements geholt werden.
    //Entweder Programm oder local/settings
    private string sqlDomain = "";

/// <summary>
/// Constructor
/// </summary>
    public JcProcess()
		{

		}

    public JcProcess(JcDbConnection connection)
    {
      // Goes through the property, so the connection is kept the same way as when Connection is
      // set later.
      this.Connection = connection;
    }

    public virtual string SqlDomain
    {
      get
      {
        return sqlDomain;
      }
      set
      {
        sqlDomain = value;
      }
    }

    public bool Cancel
    {
      get
      {
        return cancel;
      }
      set
      {
        cancel = value;
      }

    }

    //internal programming
    public virtual void Execute()
    {

    }

    public JcDbConnection Connection
    {
      get
      {
        return connection;
      }
      set
      {
        connection = value;
      }
    }

#region Containments
    //Acessing SQL batches
    protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments)
    {
      // The shorter overloads fill in SqlDomain and Connection from this instance.
      return RunSqlBatch(key, vars, showComments, SqlDomain, Connection);
    }

    protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments, string sqlDomain)
    {
      return RunSqlBatch(key, vars, showComments, sqlDomain, Connection);
    }

    protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments, string sqlDomain, JcDbConnection connection)
    {
      ArrayList result = new ArrayList();
      JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, sqlDomain);
      // When no builder exists for the key, an empty list is returned; nothing is run and Cancel
      // is left as it is.
      if (builder != null)
      {
        try
        {
          builder.Variables = vars;
          string sql = builder.ToString();
          result = connection.ExecuteNonQueryBatch(sql, JcErrorLevel.Warning, showComments);
          // A batch that ran no statements counts as an error; the catch below then sets Cancel
          // and rethrows it.
          if (result.Count == 0)
          {
            throw new JcException(JcErrorLevel.Error, "Es wurden keine Abfragen von SQL Batch " + key + " ausgeführt");
          }
          bool ok = JcLib.QueryBatchResultsToBoolean(result);
          if (!ok)
          {
            // A reported failure only sets Cancel and returns the results; it throws nothing.
            this.Cancel = true;
          }
        }
        catch
        {
          this.Cancel = true;
          throw;
        }
      }
      return result;
    }

    protected int TableRowCount(string table)
    {
      return TableRowCount(table, "");
    }

    protected int TableRowCount(string table, string where)
    {
      return TableRowCount(table, where, this.Connection);
    }

    protected int TableRowCount(string table, string where, JcDbConnection con)
    {
      if (where != "")
      {
        where = where.Trim();
      }
      // Example: table "Orders" with where " id > 5 " gives "select count(*) from Orders WHERE id
      // > 5"; an empty where leaves out the WHERE clause.
      string sql = "select count(*) from " + table;
      if (where != "")
      {
        sql += " WHERE " + where.Trim();
      }
      int result = (int)con.ExecuteScalar(sql, false, JcErrorLevel.Error);
      return result;
    }

    protected virtual string ToSqlSafeString(string s)
    {
      string result = "";
      if (s != null && s.Length > 0)
      {
        // Trims the text and removes every single quote, so "  O'Neil " becomes "ONeil". Null or
        // empty input gives "".
        result = s.Trim().Replace("'", "");
      }
      return result;
    }
#endregion

  }
}
