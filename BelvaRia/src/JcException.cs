/*
 * Builds the exceptions BelvaRia throws. Each one carries an error level and a FullMessage that
 * joins the caller's text with details from an inner exception or from a SQL Server, Oracle or
 * OleDb provider exception. Each constructor calls an InitProperties overload, which first sets
 * the level and message and then appends the provider details made by the matching static
 * ErrorMessage helper. Message is overridden to return FullMessage once it is set, so code that
 * reads Message sees the combined text. The helpers add sources, error numbers and the SQL text
 * only when the current user reports Sysadmin.
 */
namespace BelvaRia {

  /// <summary>
  /// Exceptions in BelvaRia
  /// </summary>
  public class JcException :System.ApplicationException {     

    public JcException(JcErrorLevel level, string message) : base(message) {
      InitProperties(level, message);
    }

    /// <summary>
    /// The base call reads inner.Message, so inner must not be null here. The inner text ends up
    /// both in base.Message and in FullMessage, and Message returns only the latter.
    /// </summary>
    public JcException(JcErrorLevel level, string message, System.Exception inner) : base(message + "\n" +inner.Message, inner) {
      InitProperties(level, message, inner);
    }

    /// <summary>
    /// For the three provider constructors, base.Message holds only the caller's text, while
    /// FullMessage, and so Message, also holds the formatted provider details.
    /// </summary>
    public JcException(JcErrorLevel level, string message, System.Data.SqlClient.SqlException e, string sql) : base(message) {
      InitProperties(level, message, e, sql);
    }

    public JcException(JcErrorLevel level, string message, System.Data.OracleClient.OracleException e, string sql) : base(message) {
      InitProperties(level, message, e, sql);
    }

    public JcException(JcErrorLevel level, string message, System.Data.OleDb.OleDbException e, string sql ) :base(message) {
      InitProperties(level, message, e, sql);
    }

    private void InitProperties(JcErrorLevel level, string message) {
      this.ErrorLevel = level;
      this.FullMessage = message;
    }

    private void InitProperties(JcErrorLevel level, string message, System.Exception inner) {
      InitProperties(level, message);
      if(inner !=null) {
        this.FullMessage +="\r\n"+ inner.Message;
      }
    }

    private void InitProperties(JcErrorLevel level, string message, System.Data.SqlClient.SqlException e, string sql) {
      InitProperties(level, message);
      this.FullMessage += SqlErrorMessage(e, sql);
    }

    private void InitProperties(JcErrorLevel level, string message, System.Data.OracleClient.OracleException e, string sql) {
      InitProperties(level, message);
      this.FullMessage += OracleErrorMessage(e, sql);
    }

    private void InitProperties(JcErrorLevel level, string message, System.Data.OleDb.OleDbException e, string sql) {
      InitProperties(level, message);
      this.FullMessage += OleDbErrorMessage(e, sql);
    }

    /// <summary>
    /// Defaults to Error, so a level is set even if InitProperties never runs.
    /// </summary>
    private JcErrorLevel errorLevel = JcErrorLevel.Error;
    public JcErrorLevel ErrorLevel {
      get {return errorLevel;}
      set {errorLevel=value;}
    }

    private string fullMessage;
    public string FullMessage {
      get {
        // The field is filled lazily from Message, which falls back to base.Message while the
        // field is null. The first read therefore fixes the value, and later reads return it
        // unchanged.
        if(fullMessage == null) {
          fullMessage = Message;
        }
        return fullMessage;
      }
      set {
        this.fullMessage = value;
      }
    }

    /// <summary>
    /// Once fullMessage is set, it replaces the text passed to the base constructor for every
    /// reader of Message.
    /// </summary>
    public override string Message {
      get {
        string res = base.Message;
        if(fullMessage != null) {
          res = fullMessage;
        }
        return res;
      }
      // set keine Angabe, damit nicht geändert werden kann?!
    }

    public static string SqlErrorMessage(System.Data.SqlClient.SqlException e, string sql) {
      const string LF = "\r\n";
      string msg = LF+"SQL-Server Fehler:";
      // If the current user or context cannot be read, the exception is swallowed and the extended
      // details stay hidden.
      bool sysadmin = false;
      try {
        sysadmin = JcContext.CurrentUser.Sysadmin;
      }
      catch {}
      
      for(int i =0; i < e.Errors.Count; i++) {
        int ErrorNumber = e.Errors[i].Number;
        // Numbers defined in JcSqlErrorNumber are replaced by fixed German texts. All other
        // numbers keep the provider's own message text.
        if(System.Enum.IsDefined(typeof(JcSqlErrorNumber), ErrorNumber)) {
          JcSqlErrorNumber p = (JcSqlErrorNumber) ErrorNumber;
          JcSqlErrorNumber sqlError = p;
          switch(sqlError) {
            case JcSqlErrorNumber.ServerNotFound:
              msg += LF+"Server nicht gefunden";
              break;
            case JcSqlErrorNumber.DatabaseNotFound:
              msg += LF+"Datenbank existiert nicht oder Zugriff verweigert";
              break;
            case JcSqlErrorNumber.InvalidLogin:
              msg += LF+"Ungültiger Benutzername oder ungültiges Kennwort";
              break;
            // A number that is defined in the enum but has no case adds no line at all. Only the
            // sysadmin block below would report it.
            default:
              break;
          }
        }
        else {
          msg = msg + LF + e.Errors[i].Message;
        }
        // For sysadmins, every error in the collection adds its source, line number, error number,
        // procedure and state after its message.
        if(sysadmin) {
          msg = msg
            + LF+"Source: "+e.Errors[i].Source
            + LF+"Zeilennummer: "+e.Errors[i].LineNumber.ToString()
            + LF+"Fehlernummer: "+e.Errors[i].Number.ToString()
            + LF+"Procedure: "+ e.Errors[i].Procedure
            + LF+"SQLState: "+ e.Errors[i].State;
        }
      }
      // The statement text is appended only for sysadmins, and only when it is not empty.
      if(sql != "") {
        if(sysadmin) {
          msg += LF+"SQL:"+LF+sql;
        }
      }
      return msg;
    }

    public static string OracleErrorMessage(System.Data.OracleClient.OracleException e, string sql) {
      const string LF = "\r\n";
      string msg = LF+"Oracle Fehler:";
      bool sysadmin = false;
      try {
        sysadmin = JcContext.CurrentUser.Sysadmin;
      }
      catch {}
      
        msg = msg + LF + e.Message;
        if(sysadmin) {
          msg = msg+LF+"Fehlercode: "+ e.Code;
          // Codes of 20000 or more get the "(Anwendungsfehler)" label shown here. Lower codes show
          // the number alone.
          if(e.Code >=20000) {
            msg += " (Anwendungsfehler)";
          }
        }
      if(sql != "") {
        if(sysadmin) {
          msg += LF+"SQL:"+LF+sql;
        }
      }
      return msg;
    }

    public static string OleDbErrorMessage(System.Data.OleDb.OleDbException e, string sql) {
      const string LF = "\r\n";
      string msg = LF+"OleDb Fehler:";
      bool sysadmin = false;
      try {
        sysadmin = JcContext.CurrentUser.Sysadmin;
      }
      catch {}
      
      // Unlike the SQL Server helper, this one always uses the provider message and does no
      // translation by number.
      for(int i =0; i < e.Errors.Count; i++) {
        msg = msg + LF + e.Errors[i].Message;
        if(sysadmin) {
          msg = msg
            + LF+"NativeError: "+e.Errors[i].NativeError.ToString()
            + LF+"Source: "+e.Errors[i].Source
            + LF+"SQLState: "+ e.Errors[i].SQLState;
        }
      }
      if(sql != "") {
        if(sysadmin) {
          msg += LF+"SQL:"+LF+sql;
        }
      }
      return msg;
    }
  }
}
