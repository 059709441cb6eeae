using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Text.RegularExpressions;
using System.Collections;
using System.Windows.Forms;
using BelvaRia;

namespace BelvaRia
{
    ///<summary>
    ///Kapselt eine IDbConnection
    ///Entscheidend ist die Methode CreateCommand, die von folgenden Klassen überschrieben wird:
    ///  JcOleDbConnection
    ///  JcSqlDbConnection
    ///  JcOracleDbConnection
    ///  JcMySqlDbConnection
    /// 
    /// Aufruf immer von einer Child-Klasse aus, also nicht:
    ///     JcDbConnection dbCon = new JcDbConnection(..)
    /// sondern nur
    ///     JcSqlDbConnection dbCon = new JcSqlDbConnection(..)
    ///</summary> 
    public class JcDbConnection: IDbConnection 
	{
		private IDbConnection connection;
        private JcTextBuilder connectionStringBuilder=null;
        private int commandTimeout=0;
        private string username=null;
        private string password=null;

        public JcDbConnection() : base()
        {
        }

        public JcDbConnection(JcDbParameterSet parSet) : base()
		{
            InitConnection (parSet);
		}
		public JcDbConnection(IDbConnection conn) : base()
		{
			this.Connection = conn;
		}

		///<summary>
		///Ein evtl. vorhandener IDbConnection
		///</summary>
		public IDbConnection Connection
		{
			get {return connection;}
			set {connection = value;}
		}
        public virtual JcDbType DbType
        {
            get { return JcDbType.Unknown;}
        }

        ///<summary>
        ///Prüft bei einer neuen Verbindung ob der DbType und die ConnectionParameter(database und host) übereinstimmen
        ///Ist nur wichtig im MaintenanceTool, weil die Datenbank evolutionär aufgebaut wird
        ///</summary>
        public virtual bool ParametersEqual(JcDbConnection con)
        {
            bool rc=false;
            return(rc);
        }


		///<summary>
		///InitConnection soll die protected Variablen der abgeleiteten Klassen dbname, host, dbtype inkl. Connectionstring besetzen.
		///</summary>
        protected virtual void InitConnection(JcDbParameterSet parSet)
		{
		}

        public static string OleDbErrorMessage(OleDbException e)
        {
            string rc = "OleDb Fehler:\n";
            for (int i = 0; i < e.Errors.Count; i++)
            {
                rc += "\tIndex #" + i + "\r\n" +
                    "\t\tMessage: " + e.Errors[i].Message + "\r\n" +
                    "\t\tNativeError: " + e.Errors[i].NativeError + "\r\n" +
                    "\t\tSource: " + e.Errors[i].Source + "\r\n" +
                    "\t\tSQLState: " + e.Errors[i].SQLState + "\r\n";
            }
            return (rc);
        }
        public virtual JcTextBuilder ConnectionStringBuilder
        {
            get { return connectionStringBuilder; }
            set { connectionStringBuilder = value;}
        }
        public string ConnectionString
        {
            get {return connection.ConnectionString;}
            set {connection.ConnectionString = value;}
        }
        public int ConnectionTimeout
        {
            get {return connection.ConnectionTimeout;}
        }
        public ConnectionState State
        {
            get {return connection.State;}
        }
        public virtual string Database
        {
            get 
            {
                if (Connection != null)
                {
                    return (Connection.Database); 
                }
                else
                {
                    return ("");
                }
            }
        }
        public virtual string Host
        {
            get {return "";}
        }
        public IDbTransaction BeginTransaction()
        {
            return (connection.BeginTransaction()); 
        }

        public IDbTransaction BeginTransaction (IsolationLevel Il)
        {
            return (connection.BeginTransaction(Il)); 
        }

        public void ChangeDatabase(string databaseName)
        {
            connection.ChangeDatabase(databaseName); 
        }

        public void Close()
        {
            connection.Close();
        }


        public virtual IDbCommand CreateCommand()
        {
            return (null);
        }

        public void Open()
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }
        
        public void Dispose()
        {
            connection.Dispose();
        }

        public int CommandTimeout
        {
            get 
            { 
                // Zero means unset, so it is loaded lazily from client config with 30 as fallback;
                // setting 0 reloads it.
                if (commandTimeout == 0)
                {
                    commandTimeout = Convert.ToInt32(JcContext.ClientConfig("CommandTimeout", "30"));
                }
                return (commandTimeout);
            }
            set {commandTimeout = value;}
        }

        public virtual JcDbParameterSet CreateParameterSet()
        {
            JcSqlParameterSet ps = new JcSqlParameterSet();
            ps.Username = Username;
            ps.Password = Password;
            return (ps);
        }
        public string Username
        {
            get 
            { 
                // Cached on first read; an empty result is cached as "" and never re-read from a
                // changed ConnectionString.
                if (username == null)
                {
                    username = ConnectionParameter("user id"); 
                }
                return(username);
            }
        }

        public string Password
        {
            get
            {
                if (password == null)
                {
                    password = ConnectionParameter("password");
                }
                return(password);
            }
        }

        public string ConnectionParameter(string key)
        {
            string s = ConnectionString;
            string rc="";
            // Empty connection string yields "" without running the regex; a missing key also
            // yields "".
            if (s.Length > 0)
            {
                // Value runs up to the next semicolon, e.g. "User Id = scott ;Password=x" gives
                // "scott" after trimming.
                string keyMatch = key+@"\s*=\s*([^;]+);*";
                Regex r=new Regex(keyMatch,RegexOptions.IgnoreCase);
                Match m=r.Match(s);
                if (m.Success && m.Groups.Count > 1)
                {
                    rc=m.Groups[1].Value.Trim();
                }
            }       
            return (rc);   
        }

        ///<summary>
        ///macht die abgeleiteten Klassen abstrakt
        ///Code wurde hierher verschoben, weil diese Methoden für alle Connectiontypen passen
        ///Zusätzliche Exception Handlings wurden aus den abgeleiteten Klassen hierher verschoben
        ///</summary>
        public virtual object ExecuteScalar(string sql, IDbCommand cmd)
        {
            cmd.CommandText=sql;
            Object value = cmd.ExecuteScalar(); 
            return(value);
        }
        ///<summary>
        ///macht die abgeleiteten Klassen abstrakt (Code wurde hierher verschoben, weil diese Methoden für alle Connectiontypen passen)
        ///</summary>
        public virtual int ExecuteNonQuery(string sql, IDbCommand cmd)
        {
            int rc=-2;
            // Statements of four characters or fewer are skipped and report 0 rows instead of
            // executing.
            if (sql.Length > 4) 
            {
                // A leading "CALL " switches to stored procedure mode and strips those five
                // characters, e.g. "CALL MY_PROC" runs "MY_PROC".
                if (sql.Substring(0,5).ToUpper() == "CALL ")
                {
                    cmd.CommandType=CommandType.StoredProcedure;
                    cmd.CommandText=sql.Substring(5);
                }
                else
                {
                    cmd.CommandType=CommandType.Text;
                    cmd.CommandText=sql;
                }
                rc = Convert.ToInt32(cmd.ExecuteNonQuery());
            }
            else
            {
                rc=0;
            }
            return(rc);
        }

        ///<summary>
        ///Zerlegt einen SQL Text anhand der Zeilen-Separatoren in einzelne SQL Statements
        ///Produziert für leere Statements 0 Zeilen (und Wert -2)
        ///</summary>
        public virtual string[] SqlCommands(string source)
        {
            // Splits only on GO standing alone on its own line with newlines on both sides; a GO
            // on the first or last line stays in its piece.
            string[] rc = Regex.Split(source,"\\n\\s*GO\\s*\\n");
            return (rc);
        }
        public virtual IDataReader ExecuteReader(string sql)
        {
            IDbCommand cmd = CreateCommand();
            cmd.CommandText = sql;
            IDataReader rc = null;
            try
            {
                // Opens the connection and leaves it open, since the reader needs it until the
                // caller closes the reader.
                Open();
                rc = cmd.ExecuteReader();
            }
            catch (SqlException e)
            {
                throw new JcException(JcErrorLevel.Error,"ExecuteReader-Problem",e,sql);
            }
            catch (OracleException e)
            {
                throw new JcException(JcErrorLevel.Error,"ExecuteReader-Problem",e,sql);
            }
            catch (OleDbException e)
            {
                throw new JcException(JcErrorLevel.Error,"ExecuteReader-Problem",e,sql);
            }
            return(rc);
        }
        ///<summary>
        ///Wird kaum verwendet. Sieht der Implementierung von ExecuteNonQuery(string sql)  sehr ähnlich
        ///</summary>
        public object ExecuteScalar(string sql)
        {
            return (ExecuteScalar(sql,false,JcErrorLevel.Error));
        }
        ///<summary>
        ///Wird kaum verwendet. Sieht der Implementierung von ExecuteNonQuery(string sql)  sehr ähnlich
        ///</summary>
        public object ExecuteScalar(string sql, bool keepConnection)
        {
            return(ExecuteScalar(sql, keepConnection, JcErrorLevel.Error));
        }
        ///<summary>
        ///Führt das angegebene SQL statement aus, schliesst ggf. die Connection und gibt das Ergebnis zurück.
        ///</summary>
        public object ExecuteScalar(string sql, bool keepConnection, JcErrorLevel errorLevel)
        {
            IDbCommand cmd = CreateCommand();
            cmd.CommandText = sql;
            object rc = null;
            try
            {
                // With keepConnection the caller must already have opened the connection; it is
                // not opened here.
                if (! keepConnection) Open();
                rc = ExecuteScalar(sql, cmd);

            }
            catch (SqlException e)
            {
                throw new JcException(errorLevel, "", e, sql);
            }
            catch (OracleException e)
            {
                throw new JcException(errorLevel, "", e, sql);
            }
            catch (OleDbException e)
            {
                throw new JcException(errorLevel, "", e, sql);
            }
            finally
            {
                // Closed and disposed on success and on a provider exception alike.
                if (! keepConnection) Close();
                cmd.Dispose();
            }
            return(rc);
        }
        ///<summary>
        ///Führt das angegebene SQL statement aus und gibt die Anzahl betroffener Datensätze zurück. 
        ///</summary>
        public virtual int ExecuteNonQuery(string sql)
        {
            return (ExecuteNonQuery(sql,false,JcErrorLevel.Error));
        }
        ///<summary>
        ///Führt das angegebene SQL statement aus und gibt die Anzahl betroffener Datensätze zurück. 
        ///Der zweite Parameter gibt an, ob die Connection geschlossen oder geöffnet gelassen werden soll
        ///</summary>
        public virtual int ExecuteNonQuery(string sql, bool keepConnection)
        {
            return(ExecuteNonQuery(sql, keepConnection, JcErrorLevel.Error));
        }
        ///<summary>
        ///Führt das angegebene SQL statement aus und gibt die Anzahl betroffener Datensätze zurück. 
        ///Der zweite Parameter gibt an, ob die Connection geschlossen oder geöffnet gelassen werden soll.
        ///Der dritte Parameter gibt die Fehlerschwere an.
        ///</summary>
        public virtual int ExecuteNonQuery(string sql, bool keepConnection, JcErrorLevel errorLevel)
        {
            IDbCommand cmd = CreateCommand();
            // -2 stays as the result only if no execution assigned a count.
            int rc = -2; //rc == -1 bedeutet vermutlich, dass ein ExecuteBatch ohne EventHandler aufgerufen wurde
            try
            { 
                if (! keepConnection) Open();
                rc = ExecuteNonQuery(sql, cmd);
            }
            catch (SqlException e)
            {
                throw new JcException(errorLevel, "", e, sql);
            }
            catch (OracleException e)
            {
                throw new JcException(errorLevel, "", e, sql);
            }
            catch (OleDbException e)
            {
                throw new JcException(errorLevel, "", e, sql);
            }
            finally
            {
                if (! keepConnection) Close();
                cmd.Dispose();
            }
            return(rc);
        }

        ///<summary>
        ///Führt die übergebene StringListe mit SQLC-Befehlen aus  
        ///wird von den drei Überladungen verwendet
        ///</summary>
        public virtual ArrayList ExecuteNonQueryBatch(string[] sqls, JcErrorLevel errorLevel, bool showComments, bool continueOnError, bool keepConnection)
        {
            ArrayList rc = new ArrayList();
            // The batch always opens the connection itself, regardless of keepConnection.
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            // One command object is reused for every statement in the batch.
            IDbCommand cmd =  CreateCommand();
            foreach (string ssql in sqls)
            {
                string comment="";
                string sql="";
                // Empty pieces add no entry to the result list.
                if (ssql.Length > 0)
                {
                    if (showComments)
                    {
                        // parties evtl vorhandene Kommentare
                        string[] lines = ssql.Split('\n');
                        sql="";
                        foreach (string l in lines)
                        {
                            // Lines of three characters or fewer are always kept as SQL, even if
                            // they start with "--".
                            if (l.Length > 3)
                            {
                                if (l.Substring(0,2) == "--")
                                {
                                    // Lines starting with "--=" are dropped entirely; other "--"
                                    // lines become the status comment.
                                    if (l.Substring(0,3) != "--=") 
                                    {
                                        comment += l.Substring(2)+" ";
                                    }
                                }
                                else
                                {
                                    sql += l + "\n";
                                }
                            }
                            else
                            {
                                sql += l + "\n";
                            }
                        }
                    }
                    else
                    {
                        sql = ssql;
                    }
                    // letztes GO muss ich dranlassen, sonst sind die aufeinanderfolgenden SQL-Statements falsch!!!!
                    sql=sql.Trim();
                    if (sql.Length > 1)
                    {
                        // Strips any number of trailing GO tokens, e.g. "UPDATE t SET a=1\nGO\nGO"
                        // becomes "UPDATE t SET a=1".
                        while (sql.Length > 1 && sql.Substring(sql.Length-2,2).ToUpper() == "GO" && (sql.Length == 2 || char.IsWhiteSpace(sql[sql.Length-3])))
                        {
                            sql=sql.Substring(0,sql.Length-2);
                            sql=sql.Trim();
                        }
                    }
                    // A piece that was only comments or GO adds no entry to the result list.
                    if (sql.Length > 0)
                    {
                        if ((showComments) && (comment.Length > 0))
                        {
                            comment=comment.TrimEnd('\n',' ');
                            JcContext.SetStatus(comment);
                            comment += "\n";
                        }
                        int count = -2;
                        bool proceed = true;
                        // The inner catches wrap every failure in JcException so the outer catch
                        // handles all errors the same way.
                        try
                        { 
                            try
                            {
                                count = ExecuteNonQuery(sql,cmd);
                            }
                            catch (SqlException e)
                            {
                                throw new JcException(errorLevel, "", e, comment+sql);
                            }
                            catch (OracleException e)
                            {
                                throw new JcException(errorLevel, "", e, comment+sql);
                            }
                            catch (OleDbException e)
                            {
                                throw new JcException(errorLevel, "", e, comment+sql);
                            }
                            catch (Exception e)
                            {
                                throw new JcException(errorLevel, e.Message + "\n"+ comment+sql);
                            }
                        }
                        catch (JcException e)
                        {
                            JcContext.SetStatus(e.FullMessage);
                            if (continueOnError)
                            {
                                // Asks the user; OK adds this statement's count, still -2, and
                                // goes on with the next statement.
                                proceed = JcContext.MessageBoxOkCancelQuestion(e.FullMessage+"\n\nFortsetzen?") == DialogResult.OK;
                                if (! proceed) 
                                {
                                    // -3 in the result marks that the user stopped the batch;
                                    // later statements are not run.
                                    rc.Add(-3); // Ausführung vorzeitig abgebrochen
                                    break;
                                }
                            }
                            else
                            {
                                // Before rethrowing, the connection is closed unless keepConnection
                                // is set.
                                if (! keepConnection) Connection.Close();
                                cmd.Dispose();
                                throw new JcException(errorLevel,e.FullMessage);
                            }
                        }
                        rc.Add(count);
                    }
                }
            }
            // Closed when the loop finishes or the user cancels.
            if (! keepConnection) Connection.Close();
            cmd.Dispose();
            return(rc);
        }
        public virtual ArrayList ExecuteNonQueryBatch(string[] sqls)
        {
            return (ExecuteNonQueryBatch(sqls, JcErrorLevel.Error, true, false, false));
        }
        ///<summary>
        ///Führt die in der übergebenen Zeichenkette enthaltenen SQL-Befehle aus
        ///Verwendet das Standard Zeilenende
        ///</summary>
        public ArrayList ExecuteNonQueryBatch (string sql)
        {
            string[] sqlCommands=SqlCommands(sql);
            return (ExecuteNonQueryBatch(sqlCommands));
        }
        ///<summary>
        ///Führt die in der übergebenen Zeichenkette enthaltenen SQL-Befehle aus
        ///Verwendet das Standard Zeilenende
        ///</summary>
        public ArrayList ExecuteNonQueryBatch (string sql, JcErrorLevel errorLevel)
        {
            string[] sqlCommands=SqlCommands(sql);
            return (ExecuteNonQueryBatch(sqlCommands,errorLevel,true,false,false));
        }
        ///<summary>
        ///Führt die in der übergebenen Zeichenkette enthaltenen SQL-Befehle aus
        ///Verwendet das Standard-Zeilenende
        ///</summary>
        public ArrayList ExecuteNonQueryBatch (string sql, JcErrorLevel errorLevel, bool showComments)
        {
            string[] sqlCommands=SqlCommands(sql);
            return (ExecuteNonQueryBatch(sqlCommands,errorLevel,showComments,false,false));
        }
        ///<summary>
        ///Führt die in der übergebenen Zeichenkette enthaltenen SQL-Befehle aus
        ///Verwendet das Standard Zeilenende
        ///</summary>
        public ArrayList ExecuteNonQueryBatch (string sql, JcErrorLevel errorLevel, bool showComments, bool continueOnError)
        {
            string[] sqlCommands=SqlCommands(sql);
            return (ExecuteNonQueryBatch(sqlCommands,errorLevel,showComments,continueOnError,false));
        }
        ///<summary>
        ///Führt die in der übergebenen Zeichenkette enthaltenen SQL-Befehle aus
        ///</summary>
        public ArrayList ExecuteNonQueryBatch (string sql, JcErrorLevel errorLevel, bool showComments, bool continueOnError, bool keepConnection)
        {
            string[] sqlCommands=SqlCommands(sql);
            return (ExecuteNonQueryBatch(sqlCommands,errorLevel,showComments,continueOnError,keepConnection));
        }
        public virtual int DropTable(string tablename, bool keepConnection)
        {
            throw new JcException(JcErrorLevel.Error,"Basismethode DropTable() darf nicht aufgerufen werden");
        }
        public virtual bool TableExists(string tablename, bool keepConnection)
        {
            throw new JcException(JcErrorLevel.Error,"Basismethode TableExists() darf nicht aufgerufen werden");
        }
        public virtual int CreateDatabase(string dbName, bool keepConnection)
        {
            return(-2);
        }

        public virtual object MinValue(string tablename, string fieldname, bool keepConnection)
        {
            throw new JcException(JcErrorLevel.Error,"Basismethode MinValue() darf nicht aufgerufen werden");
        }


        public virtual object MaxValue(string tablename, string fieldname, bool keepConnection)
        {
            throw new JcException(JcErrorLevel.Error,"Basismethode MaxValue() darf nicht aufgerufen werden");
        }



        public virtual string WrappedSqlObject(string objectName)
        {
            return (objectName);
        }

        public virtual string CloneConnectionString(string dataSource, string database)
        {
            throw new JcException(JcErrorLevel.Error,"Basismethode CloneConnectionString darf nicht aufgerufen werden");
        }

        public virtual bool VersionAtLeast(string version, bool raiseError)
        {
            return(true);
        }

        public virtual string DbVersion()
        {
            return("");
        }
        protected double ToVersionDouble(string version)
        {
            double rc=0;
            // An empty version string gives 0 instead of a parse error.
            if (version.Length > 0)
            {
                System.Globalization.NumberFormatInfo formatInfo = new System.Globalization.NumberFormatInfo();
                formatInfo.CurrencyDecimalSeparator = ".";
                rc = Convert.ToDouble(version,formatInfo);
            }
            return(rc);
        }
        public event StateChangeEventHandler StateChange;

        /// <summary>
        /// Forwards state changes of the wrapped connection to subscribers of this wrapper.
        /// </summary>
        protected void connection_StateChange (object sender, StateChangeEventArgs e)
        {
            if (StateChange != null)
            {
                this.StateChange(sender, e);
            }
        }
    }
}
