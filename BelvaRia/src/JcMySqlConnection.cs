/*
 * Wraps a MySQL client connection for the shared connection base class. It builds a connection
 * string from host, database, user and password, hooks the connection's state changes, and reports
 * host and server version. Parameter sets flow both ways: InitConnection reads a MySQL parameter
 * set and CreateParameterSet writes one. Table helpers build SQL text for drop, existence and
 * column min or max, then run it through the base execute methods with the caller's keepConnection
 * flag.
 */
using System;
using System.Data;
using System.Data.OleDb;

using MySql.Data.MySqlClient;

using BelvaRia;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for DbMySql.
	/// </summary>
	public class JcMySqlConnection : JcDbConnection
    {
        /// <summary>
        /// Matches digits, a dot, then optional digits. A server string such as 5.7.33-log yields
        /// 5.7. The one compiled instance is reused by every DbVersion call.
        /// </summary>
        private System.Text.RegularExpressions.Regex regVersion =
            new System.Text.RegularExpressions.Regex("[0-9]+[.][0-9]*",System.Text.RegularExpressions.RegexOptions.Compiled);

		public JcMySqlConnection(MySqlConnection conn) : base()
		{
			InitProperties(conn);
        }
        /// <summary>
        /// No connection is built here; InitConnection creates one only when given a
        /// JcMySqlParameterSet.
        /// </summary>
        public JcMySqlConnection(JcDbParameterSet parSet) : base(parSet)
        {
        }
        public JcMySqlConnection(string host, string db, string username, string password) : base()
        {
            InitProperties(host, db, username, password);
        }

        protected override void InitConnection(JcDbParameterSet parSet)
        {
            // Any other parameter set type is ignored, and the connection stays unset.
            if (parSet is JcMySqlParameterSet)
            {
                JcMySqlParameterSet mySqlParSet = (JcMySqlParameterSet)parSet;
                this.InitProperties(mySqlParSet.Host, mySqlParSet.Database, mySqlParSet.Username, mySqlParSet.Password);
            }
        }


		private void InitProperties(string host, string db, string username, string password)
		{
			string connString = createConnectionString(host, db, username, password);
			MySqlConnection conn = new MySqlConnection(connString);
			InitProperties(conn);
		}

		private void InitProperties(MySqlConnection conn)
		{
			// Subscribing lets connection_StateChange see the open and close transitions of this
			// connection.
			conn.StateChange += new System.Data.StateChangeEventHandler(connection_StateChange);
			this.Connection = conn;			
		}

        public override JcDbType DbType
        {
            get { return JcDbType.MySql; }
        }
		
		public override bool ParametersEqual(JcDbConnection con)
		{
			bool equal = false;
			if (con is JcMySqlConnection) 
			{
				JcMySqlConnection con2 = (JcMySqlConnection)con;
				// All five values must match. A connection of another class never counts as equal,
				// whatever its values.
				if (con2.DbType == this.DbType && 
					con2.Host == this.Host && 
					con2.Database == this.Database &&
					con2.Username == this.Username &&
					con2.Password == this.Password) 
				{
					equal = true;
				}
			}
			return equal;
		}

		public MySqlConnection MySqlConnection 
		{
            get
            {
                // Returns null when the base Connection holds something other than a
                // MySqlConnection; Host then reports "".
                if (this.Connection is MySqlConnection)
                {
                    return (MySqlConnection)this.Connection;
                }
                else
                {
                    return null;
                }
            }
			set { this.Connection = value;}
        }	

		public override string Host
		{
			get
            {
                if (this.MySqlConnection != null)
                {
                    return this.MySqlConnection.DataSource;
                }
                else
                {
                    return "";
                }
            }
		}

        public override JcDbParameterSet CreateParameterSet()
        {
            JcMySqlParameterSet parSet = new JcMySqlParameterSet();
            parSet.Username = this.Username;
            parSet.Password = this.Password;
            parSet.Database = this.Database;
            parSet.Host = this.Host;
            return parSet;
        }

		public static string EscapedText(string text)
		{
			// Only single quotes change, each gaining a backslash, so it's becomes it\'s.
			if (text.IndexOf("'")>-1) 
			{
				text = text.Replace("'","\\'");
			}
			return text;
		}

		public override System.Data.IDbCommand CreateCommand()
		{
			// Requires a MySQL connection to be set. The timeout comes from the base class
			// CommandTimeout.
			MySqlCommand cmd = MySqlConnection.CreateCommand();
            cmd.CommandTimeout = this.CommandTimeout; 
			return cmd;
		}

		private string createConnectionString(string host,string db,string user, string pass)
		{
			string cs;
			cs = "Persist Security Info=false;Database=" + db +
				";Data Source=" + host +
				";User Id=" + user +
                ";Password=" + pass;
            return cs;
        }

        public override string CloneConnectionString(string dataSource, string database)
        {
            return CloneConnectionString(dataSource, database, "", "");
        }

		public string CloneConnectionString(string dataSource,string database, string userId, string password)
		{
            // Each empty argument falls back to this connection's value. CloneConnectionString("",
            // "otherdb") keeps host, user and password and changes only the database.
            if (userId == "")
            {
                userId = this.Username;
            }
            if (password == "")
            {
                password = this.Password;
            }
            if (dataSource == "")
			{
				dataSource = this.MySqlConnection.DataSource;
			}
			if (database == "")
            {
                database = this.MySqlConnection.Database;
            }

			string cs = createConnectionString(dataSource,database,userId,password);
			return cs;
        }

        public override bool VersionAtLeast(string version, bool raiseError)
        {
            // Both versions go through ToVersionDouble and are compared as numbers, so a required
            // 5.0 against a 5.7 server passes. For an older server, raiseError decides between
            // throwing a JcException and returning false.
            double version1 = this.ToVersionDouble(version);
            string myVersion = this.DbVersion();
            double version2 = this.ToVersionDouble(myVersion);
            if (version2 >= version1) 
            {
                return true;
            }
            else
            {
                if (raiseError) 
                {
                    throw new JcException(JcErrorLevel.Error,
                        "Der Datenbank-Server ist nicht kompatibel:\n" +
                        "Server-Version: " + myVersion + "\n" +
                        "Erforderlich mindestens: " + version);
                }
            }
            return false;
        }

        public override string DbVersion()
        {
            string version = "";
            // Yields "" when the query returns null or the text has no digit-dot pattern.
            object vers = ExecuteScalar("select version()");
            if (vers != null) 
            {
                System.Text.RegularExpressions.Match m = regVersion.Match(vers.ToString());
                if (m.Success) 
                {
                    version = m.ToString();
                }
            }
            return version;
        }

        public override int DropTable(string tablename, bool keepConnection)
        {
            // The name is wrapped before the empty check, so the check sees the wrapped result.
            tablename = this.WrappedSqlObject(tablename);
            if (tablename.Length == 0)
            {
                throw new JcException(JcErrorLevel.Error,
                    "DropTable wurde mit leerem Tabellennamen aufgerufen!");
            }

            // IF EXISTS keeps MySQL from raising an error for a missing table. The count from
            // ExecuteNonQuery is returned.
            string cmd = "drop table if exists " + tablename;

            int cnt = this.ExecuteNonQuery(cmd, keepConnection);
            return cnt;
        }

        public override bool TableExists(string tablename, bool keepConnection)
        {
            bool result = false;
            try
            {
                if (tablename.Length == 0)
                {
                    throw new JcException(JcErrorLevel.Error,
                        "TableExists wurde mit leerem Tabellennamen aufgerufen!");
                }
                // Backslashes are doubled before quotes are escaped, so the name sits inside the
                // string literal. Any non-null scalar means the table exists. Errors, including
                // the empty-name exception, are shown in a box and give false.
                string s = "SHOW TABLES LIKE '" + EscapedText(tablename.Replace("\\", "\\\\")) + "'";
                // returns empty if not found
                object o = this.ExecuteScalar(s, keepConnection, JcErrorLevel.Error);
                if (o != null)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkError(
                    JcContext.ErrorMessage("Problem mit MySQL-TableExists.\n",ex));
            }
            return result;
        }

        public override object MinValue(string tablename, string fieldname, bool keepConnection)
        {
            string s = "SELECT MIN(" + fieldname +") FROM "+tablename;
            // Errors are raised at warning level inside ExecuteScalar; MaxValue below differs only
            // in MIN versus MAX.
            return this.ExecuteScalar(s, keepConnection,JcErrorLevel.Warning);
        }

        public override object MaxValue(string tablename, string fieldname, bool keepConnection)
        {
            string s = "SELECT MAX(" + fieldname + ") FROM " + tablename;
            return this.ExecuteScalar(s, keepConnection, JcErrorLevel.Warning);
        }
	}
}
