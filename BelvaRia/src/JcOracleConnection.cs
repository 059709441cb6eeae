/*
 * Wraps an OracleConnection as a JcDbConnection and builds its connection string from the
 * "oracle_connectionstring" template in the "System" SQL collection, filled with service, user
 * name and password. Every connection it creates or receives gets the StateChange handler before
 * being stored as Connection. Commands and scalar queries have carriage returns stripped before
 * execution. SqlCommands splits script text into single statements, and CloneConnectionString
 * derives a string for other credentials by text substitution.
 */
using System;
using System.Data;
using System.Data.OracleClient;

using System.Text.RegularExpressions;

namespace BelvaRia
{
	/// <summary>Enthält die Verbindungsparameter zur Datenbank.
	/// Verwendet wird der .Net-Oracle-Data-Provider.
	/// Die Verwendung des Provider im File "System.config.txt".
	/// </summary>
	public class JcOracleConnection : JcDbConnection
	{
        /// <summary>
        /// Created lazily from the SQL collection on first use and kept, so every InitProperties
        /// call adds its variables to the same builder.
        /// </summary>
        private JcTextBuilder connectionStringBuilder;

        public JcOracleConnection(OracleConnection con)
            : base(con)
		{
            InitProperties(con);
		}
        public JcOracleConnection(JcDbParameterSet parSet)
            : base(parSet)
        {
            // A parameter set of another type leaves only what the base constructor set up.
            if (parSet is JcOracleParameterSet)
            {
                JcOracleParameterSet os = ((JcOracleParameterSet)parSet);
                InitProperties(os.Service, os.Username, os.Password);
            }
        }
        public JcOracleConnection(string service, string username, string password)
		{
            InitProperties(service, username, password);
		}

        protected override void InitConnection(JcDbParameterSet parSet)
        {
            if (parSet is JcOracleParameterSet)
            {
                JcOracleParameterSet os = ((JcOracleParameterSet)parSet);
                InitProperties(os.Service, os.Username, os.Password);
            }
        }
        private void InitProperties(string service, string username, string password)
        {
            JcTextBuilder textBuilder = ConnectionStringBuilder;

            textBuilder.Variables.Add("Service", service);
            textBuilder.Variables.Add("Username", username);
            textBuilder.Variables.Add("Password", password);

            string connectionString = textBuilder.ToString();

            OracleConnection con = new OracleConnection(connectionString);
            InitProperties(con);
        }
        private void InitProperties(OracleConnection con)
        {
            // Attached to each new connection object, so a connection replaced by Refresh carries
            // its own subscription.
            con.StateChange += new StateChangeEventHandler(connection_StateChange);
            OracleConnection = con;
        }

        public void Refresh()
        {
            // Builds a new OracleConnection from the current data source and credentials and
            // replaces the stored one.
            InitProperties(DataSource, Username, Password);
        }

        public override JcDbType DbType
        {
            get { return JcDbType.Oracle; }
        }

        public override bool ParametersEqual(JcDbConnection con)
        {
            bool res = false;
            if (con is JcOracleConnection)
            {
                JcOracleConnection con2 = (JcOracleConnection)con;
                // Compares Host rather than DataSource; equal when type, host, user name and
                // password all match.
                if (con2.DbType == this.DbType && con2.Host == this.Host && con2.Username == this.Username && con2.Password == this.Password)
                    res = true;
            }

            return res;
        }

        public OracleConnection OracleConnection
        {
            get
            {
                // Null when the base connection is absent or not an OracleConnection.
                if (this.Connection is OracleConnection)
                    return (OracleConnection)this.Connection;
                else
                    return null;
            }
            set { this.Connection = value; }
        }
        public string DataSource
        {
            get
            {
                // Empty when no Oracle connection is set.
                string ds = "";
                if (OracleConnection != null)
                {
                    ds = this.OracleConnection.DataSource;
                }

                return ds;
            }
        }

        public override JcDbParameterSet CreateParameterSet()
        {
            JcOracleParameterSet var = new JcOracleParameterSet();
            var.Username = Username;
            var.Password = Password;
            var.Service = DataSource;
            return var;
        }

        /// <summary>
        /// liefert den Resource-Bezeichner des Query-Objekts vom SQL-Collection-Manager,
        /// mit dem der Verbindungs-Connection-String zusammengebaut wird
        /// </summary>
        public override JcTextBuilder ConnectionStringBuilder
        {
            get
            {
                if (this.connectionStringBuilder == null)
                    this.connectionStringBuilder = JcContext.SqlCollection.Builder("oracle_connectionstring", "System");

                return this.connectionStringBuilder;
            }
        }

        /// <summary>
        /// liefert eine formatierte Meldung zur übergebenen Exception
        /// </summary>
        public static string OracleErrorMessage(OracleException e)
        {
            // Result has the form "Oracle Fehler:\nCode: <code>\nMessage: <text>".
            string msg = "Oracle Fehler:\n";
            msg += "Code: " + e.Code + "\nMessage: " + e.Message;
            return msg;
        }

        /// <summary>
        /// erzeugt ein IDbCommand-Objekt, verwendet die Connection der Verbindung
        /// </summary>
        public override System.Data.IDbCommand CreateCommand()
        {
            IDbCommand com = this.OracleConnection.CreateCommand();

            return com;
        }

        public override object ExecuteScalar(string sql, IDbCommand cmd)
        {
            // Removing "\r" turns Windows line ends into "\n", e.g. "SELECT 1\r\nFROM dual"
            // becomes "SELECT 1\nFROM dual".
            sql = sql.Replace("\r", "");

            return base.ExecuteScalar(sql, cmd);
        }

        /// <summary>
        /// führt den String als SQL-Statment aus
        /// wird von Methoden verwendet, die ein IDbCommand-Objekt nicht übergeben bekommen
        /// </summary>
        public override int ExecuteNonQuery(string sql, IDbCommand cmd)
        {
            sql = sql.Replace("\r", "");

            return base.ExecuteNonQuery(sql, cmd);
        }

        /// <summary>
        /// liefert die einzelnen SQL-Kommandos aus einem SQL-Scriptcode, der getrennt nach den einzelnen Kommandos ist
        /// Zur Zerlegung werden '/' am Begin einer Zeile und das Ausführungskommando 'commit;' verwendet
        /// </summary>
        public override string[] SqlCommands(string source)
        {
            // Splits at a slash at the start of a line followed only by whitespace up to a newline,
            // or at the text "COMMIT;" in any letter case; separators are dropped. E.g.
            // "A;\n/\nB;\nCOMMIT;" gives "A;", "B;\n" and a trailing "".
            string[] s = Regex.Split(source,
                @"(?im)\s*^[ \t]*/[ \t]*\r?\n|commit;");

            return s;
        }

        /// <summary>
        /// liefert einen ConnectionString mit der Connection als Kopie des Originals
        /// aber mit der übergebenen Service, dem Usernamen und Password
        /// </summary>
        public string CloneConnectionString(string dataSource, string userId, string password)
        {
            string cs = this.ConnectionString;

            // An empty connection string is returned unchanged.
            if (cs.Length > 0)
            {
                // Each value is replaced only where it stands after its key, so a user name or
                // password that also occurs elsewhere, or is empty, leaves the rest alone; e.g.
                // "Data Source=a;User Id=a;Password=b" with ("","c","d") gives "Data
                // Source=a;User Id=c;Password=d". The service is replaced only when a new one is
                // given. A "$" in a value is doubled, so that Regex.Replace keeps it as it is.

                // substituiert Service-Bezeichnung
                if (dataSource != "")
                    cs = Regex.Replace(cs, @"(?<=(^|;)\s*data source\s*=)[^;]*", dataSource.Replace("$", "$$"), RegexOptions.IgnoreCase); // Service neu eintragen

                // substituiert Username
                cs = Regex.Replace(cs, @"(?<=(^|;)\s*user id\s*=)[^;]*", userId.Replace("$", "$$"), RegexOptions.IgnoreCase); // try alternative user

                // substituiert Password
                cs = Regex.Replace(cs, @"(?<=(^|;)\s*password\s*=)[^;]*", password.Replace("$", "$$"), RegexOptions.IgnoreCase); // try another password
            }

            return cs;
        }
	}
}
