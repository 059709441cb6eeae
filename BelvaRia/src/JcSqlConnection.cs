/*
 * Adapts a SQL Server SqlConnection to the JcDbConnection base and supplies the server-specific
 * SQL for existence checks, dropping and creating objects, min and max queries and version checks.
 * A connection comes either from an existing SqlConnection or from host, database, user and
 * password. Those four values are filled as variables into a cached connection-string template,
 * which is rendered before the SqlConnection is created. Both paths end in
 * InitProperties(SqlConnection), which hooks the state-change handler and stores the connection.
 * Object names placed into generated SQL go through WrappedSqlObject for brackets and, inside
 * quoted literals, through EscapedText.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace BelvaRia
{
	/// <summary>
	/// Verbindung zu einem MS SQL Server.
	/// </summary>
	public class JcSqlConnection : JcDbConnection
	{
		/// <summary>
		/// Filled lazily from the "mssql_connectionstring" template by ConnectionStringBuilder,
		/// then reused for every connection string this instance renders.
		/// </summary>
		private JcTextBuilder connectionStringBuilder;
		/// <summary>
		/// Matches the first run of digits followed by a dot and any further digits, so "ver
		/// 12.3.4" gives "12.3"; it is compiled once per instance and used by DbVersion.
		/// </summary>
		private Regex regVersion = new Regex("[0-9]+[.][0-9]*", RegexOptions.Compiled);

		public JcSqlConnection(SqlConnection conn)
		{
			InitProperties(conn);
		}

		public JcSqlConnection(JcDbParameterSet parSet) : base(parSet)
		{
		}

		public JcSqlConnection(string host, string db, string username, string password)
		{
			InitProperties(host, db, username, password);
		}

		/// <summary>
		/// Only a JcSqlParameterSet carries the fields needed here; any other parameter set leaves
		/// the connection unset.
		/// </summary>
		protected override void InitConnection(JcDbParameterSet parSet)
		{
			if (parSet is JcSqlParameterSet)
			{
				JcSqlParameterSet sqlParSet = (JcSqlParameterSet)parSet;
				InitProperties(sqlParSet.Host, sqlParSet.Database, sqlParSet.Username, sqlParSet.Password);
			}
		}

		/// <summary>
		/// The four variables are added to the cached template builder and rendered into one
		/// connection string, from which the SqlConnection is built.
		/// </summary>
		private void InitProperties(string host, string db, string username, string password)
		{
			JcTextBuilder builder = ConnectionStringBuilder;
			builder.Variables.Add("Host", host);
			builder.Variables.Add("Database", db);
			builder.Variables.Add("Username", username);
			builder.Variables.Add("Password", password);
			string connectionString = builder.ToString();
			SqlConnection conn = new SqlConnection(connectionString);
			InitProperties(conn);
		}

		private void InitProperties(SqlConnection conn)
		{
			// The handler is attached before the connection is stored, so state changes of the
			// stored connection reach connection_StateChange.
			conn.StateChange += new StateChangeEventHandler(connection_StateChange);
			Connection = conn;
		}

		#region Properties

		public override JcDbType DbType
		{
			get
			{
				return JcDbType.MsSql;
			}
		}

		public SqlConnection SqlConnection
		{
			get
			{
				// Yields null when the stored connection is not a SqlConnection; Host then falls
				// back to an empty string.
				if (Connection is SqlConnection)
				{
					return (SqlConnection)Connection;
				}

				return null;
			}
			set
			{
				Connection = value;
			}
		}

		public override string Host
		{
			get
			{
				if (SqlConnection != null)
				{
					return SqlConnection.DataSource;
				}

				return "";
			}
		}

		/// <summary>
		/// Präfix für SQL-Objekte der aktuellen Datenbank.
		/// </summary>
		public string SqlObjectPrefix
		{
			get
			{
				// For a database named Sales this gives "[Sales].[dbo].", ready to be followed by
				// an object name.
				string prefix = "[" + Database + "].[dbo].";
				return prefix;
			}
		}

		public override JcTextBuilder ConnectionStringBuilder
		{
			get
			{
				if (connectionStringBuilder == null)
				{
					connectionStringBuilder = JcContext.SqlCollection.Builder("mssql_connectionstring", "System");
				}

				return connectionStringBuilder;
			}
		}

		#endregion

		#region Methods

		public override bool ParametersEqual(JcDbConnection con)
		{
			bool retVal = false;

			if (con is JcSqlConnection)
			{
				JcSqlConnection sqlCon = (JcSqlConnection)con;
				// Two connections count as equal when type, host, database, user and password all
				// match as strings; a connection of another class is never equal.
				if (sqlCon.DbType == DbType && sqlCon.Host == Host && sqlCon.Database == Database
					&& sqlCon.Username == Username && sqlCon.Password == Password)
				{
					retVal = true;
				}
			}

			return retVal;
		}

		public override JcDbParameterSet CreateParameterSet()
		{
			JcSqlParameterSet parSet = new JcSqlParameterSet();
			parSet.Username = Username;
			parSet.Password = Password;
			parSet.Database = Database;
			parSet.Host = Host;
			return parSet;
		}

		/// <summary>
		/// Verdoppelt einfache Hochkommas für die Verwendung in SQL-Zeichenketten.
		/// </summary>
		public static string EscapedText(string text)
		{
			if (text.IndexOf("'") > -1)
			{
				// "O'Neil" becomes "O''Neil"; text without a single quote is returned unchanged.
				text = text.Replace("'", "''");
			}

			return text;
		}

		/// <summary>
		/// Baut aus allen Fehlern einer SqlException eine lesbare Meldung zusammen.
		/// </summary>
		public static string SqlErrorMessage(SqlException e)
		{
			string message = "SQL Fehler:\n";

			// Each SqlError adds its own block of six tab-indented lines, so a batch with two
			// errors yields two blocks after the heading.
			foreach (SqlError error in e.Errors)
			{
				message += "\r\n\t\tMessage: " + error.Message
					+ "\r\n\t\tSource: " + error.Source
					+ "\r\n\t\tZeilennummer: " + error.LineNumber.ToString()
					+ "\r\n\t\tFehlernummer: " + error.Number.ToString()
					+ "\r\n\t\tProcedure: " + error.Procedure
					+ "\r\n\t\tSQLState: " + error.State;
			}

			return message;
		}

		public override IDbCommand CreateCommand()
		{
			SqlCommand command = SqlConnection.CreateCommand();
			// The command takes the timeout configured on this connection rather than the
			// SqlCommand default.
			command.CommandTimeout = CommandTimeout;
			return command;
		}

		public override string CloneConnectionString(string dataSource, string database)
		{
			return CloneConnectionString(dataSource, database, "", "");
		}

		public string CloneConnectionString(string dataSource, string database, string userId, string password)
		{
			// An empty string in any argument falls back to the current value: user and password
			// from this connection's properties, server and database from the live SqlConnection.
			// Only a string is returned; no connection is opened or replaced.
			if (userId == "")
			{
				userId = Username;
			}
			if (password == "")
			{
				password = Password;
			}
			if (dataSource == "")
			{
				dataSource = SqlConnection.DataSource;
			}
			if (database == "")
			{
				database = SqlConnection.Database;
			}

			JcTextBuilder builder = ConnectionStringBuilder;
			builder.Variables.Add("Username", userId);
			builder.Variables.Add("Password", password);
			builder.Variables.Add("Host", dataSource);
			builder.Variables.Add("Database", database);
			string connectionString = builder.ToString();
			return connectionString;
		}

		public override bool VersionAtLeast(string version, bool raiseError)
		{
			// Both sides go through ToVersionDouble, so the comparison is numeric on the dotted
			// part that DbVersion extracts; the error text shows that extracted server string.
			double requiredVersion = ToVersionDouble(version);
			string serverVersionText = DbVersion();
			double serverVersion = ToVersionDouble(serverVersionText);

			if (serverVersion >= requiredVersion)
			{
				return true;
			}

			if (raiseError)
			{
				throw new JcException(JcErrorLevel.Error, "Der Datenbank-Server ist nicht kompatibel:\nServer-Version: " + serverVersionText + "\nErforderlich mindestens: " + version);
			}

			return false;
		}

		public override string DbVersion()
		{
			string version = "";
			// @@version returns descriptive text; only the first dotted number in it is kept, and
			// an empty string is returned when the query yields null or no number matches.
			object result = ExecuteScalar("select @@version");

			if (result != null)
			{
				Match match = regVersion.Match(result.ToString());
				if (match.Success)
				{
					version = match.ToString();
				}
			}

			return version;
		}

		public override int DropTable(string tablename, bool keepConnection)
		{
			// Wrapping first means a name that is blank or consists only of brackets reduces to
			// empty and is rejected here.
			tablename = WrappedSqlObject(tablename);
			if (tablename.Length == 0)
			{
				throw new JcException(JcErrorLevel.Error, "DropTable wurde mit leerem Tabellennamen aufgerufen!");
			}

			// The wrapped name is quoted for the object_id literal via EscapedText but used as is
			// after drop table, where the brackets delimit it; the drop runs only if a user table
			// of that name exists.
			string sql = "if exists (select * from dbo.sysobjects where id = object_id(N'" + EscapedText(tablename) + "') and OBJECTPROPERTY(id, N'IsUserTable') = 1) \ndrop table " + tablename;
			return ExecuteNonQuery(sql, keepConnection);
		}

		public override bool TableExists(string tablename, bool keepConnection)
		{
			bool exists = false;

			try
			{
				tablename = WrappedSqlObject(tablename);
				if (tablename.Length == 0)
				{
					throw new JcException(JcErrorLevel.Error, "TableExists wurde mit leerem Tabellennamen aufgerufen!");
				}

				string sql = "select COUNT(*) from dbo.sysobjects where id = object_id(N'" + EscapedText(tablename) + "') and OBJECTPROPERTY(id, N'IsUserTable') = 1";
				// Every failure, including the empty-name check above, is reported in a warning
				// box, and the method then returns false.
				object result = ExecuteScalar(sql, keepConnection, JcErrorLevel.Error);
				if (result != null)
				{
					int count = Convert.ToInt32(result);
					exists = count != 0;
				}
			}
			catch (JcException ex)
			{
				JcContext.MessageBoxOkWarning("Problem mit TableExists()\n" + ex.FullMessage);
			}
			catch (Exception ex)
			{
				JcContext.MessageBoxOkWarning("Problem mit TableExists()\n" + ex.Message);
			}

			return exists;
		}

		public override int CreateDatabase(string dbName, bool keepConnection)
		{
			// -2 stays the result whenever creation fails, because each exception is shown as a
			// warning instead of being thrown.
			int retVal = -2;
			dbName = WrappedSqlObject(dbName);

			try
			{
				string sql = "CREATE DATABASE " + dbName;
				if (!keepConnection)
				{
					// A connection opened here is closed again even when ExecuteNonQuery throws.
					Open();
				}
				// When keepConnection is false, the connection opened above is closed in finally,
				// so it is closed again even if the statement throws.
				try
				{
					retVal = ExecuteNonQuery(sql);
				}
				finally
				{
					if (!keepConnection)
					{
						Close();
					}
				}
			}
			catch (JcException ex)
			{
				JcContext.MessageBoxOkWarning("Datenbank konnte nicht erstellt werden\n" + ex.FullMessage);
			}
			catch (SqlException ex)
			{
				JcContext.MessageBoxOkWarning("Datenbank konnte nicht erstellt werden\n" + ex.Message);
			}
			catch (Exception ex)
			{
				JcContext.MessageBoxOkWarning("Datenbank konnte nicht erstellt werden\n" + ex.Message);
			}

			return retVal;
		}

		public override object MinValue(string tablename, string fieldname, bool keepConnection)
		{
			tablename = WrappedSqlObject(tablename);
			fieldname = WrappedSqlObject(fieldname);
			// Both names are bracket-wrapped before use; failures are reported at warning level by
			// ExecuteScalar.
			string sql = "SELECT MIN(" + fieldname + ") FROM " + tablename;
			return ExecuteScalar(sql, keepConnection, JcErrorLevel.Warning);
		}

		public override object MaxValue(string tablename, string fieldname, bool keepConnection)
		{
			tablename = WrappedSqlObject(tablename);
			fieldname = WrappedSqlObject(fieldname);
			string sql = "SELECT MAX(" + fieldname + ") FROM " + tablename;
			return ExecuteScalar(sql, keepConnection, JcErrorLevel.Warning);
		}

		/// <summary>
		/// Setzt einen (ggf. mehrteiligen) Objektnamen in eckige Klammern.
		/// </summary>
		public override string WrappedSqlObject(string objectName)
		{
			// Outer whitespace and brackets are stripped first, so a name that is already wrapped
			// is not wrapped twice.
			objectName = objectName.Trim();
			objectName = objectName.Trim(new char[] { '[', ']' });

			if (objectName.Length > 0)
			{
				if (objectName.IndexOf(".") > -1)
				{
					// Each dotted part is wrapped recursively and empty parts are dropped:
					// "[dbo].[t]" trims to "dbo].[t", splits into "dbo]" and "[t", and rebuilds as
					// "[dbo].[t]"; "a..b" becomes "[a].[b]".
					string[] parts = objectName.Split(new char[] { '.' });
					objectName = "";
					for (int i = 0; i < parts.Length; i++)
					{
						string part = WrappedSqlObject(parts[i]);
						if (part.Length > 0)
						{
							objectName = objectName + part + ".";
						}
					}
					objectName = objectName.TrimEnd(new char[] { '.' });
					return objectName;
				}

				// A closing bracket inside a name is doubled, so "My]Tab" becomes "[My]]Tab]".
				return "[" + objectName.Replace("]", "]]") + "]";
			}

			return "";
		}

		#endregion
	}
}
