/*
 * Fills a text template by applying each replacement in list order. Each one swaps its Search text
 * for a value picked by its Action: current user or id, project key, a client, user or server
 * setting, the current database name, a named variable, a static string or the where clause.
 * Unknown actions, unset variables and a missing where clause throw. The result is trimmed.
 */
using System;
using System.Text;
using System.Collections;

namespace BelvaRia
{
  public class JcTextBuilder
  {
    private JcWhereClause whereClause = null;
    private string        template = "";
    /// <summary>
    /// Holds JcTextReplacement items; the foreach cast throws on any other element type.
    /// </summary>
    private ArrayList     replacements = new ArrayList();
    /// <summary>
    /// Adding a name that already exists overwrites it, so a builder can be refilled between
    /// ToString calls.
    /// </summary>
    private JcNameValueCollection  variables = new JcNameValueCollection();

    public JcTextBuilder()
    {
    }

    public JcTextBuilder(string s)
    {
      this.Template = s;
    }

    public string Template
    {
      get { return template; }
      set { template = value; }
    }

    public ArrayList Replacements
    {
      get { return replacements; }
      set { replacements = value; }
    }

    public JcNameValueCollection Variables
    {
      get { return variables; }
      set { variables = value; }
    }

    public JcWhereClause  WhereClause
    {
      get { return whereClause; }
      set { whereClause = value; }
    }

    public  void ClearVariables()
    {
      Variables.Clear();
    }
    
    public override string ToString()
    {
      // StringBuilder.Replace replaces every occurrence, and later replacements also act on text
      // inserted by earlier ones.
      StringBuilder  result = new StringBuilder(this.Template);
      try
      {
        string replaceString;
        string variableName;
        foreach (JcTextReplacement trpl in replacements)
        {
          // With an empty template nothing is evaluated, so no exception is thrown and the result
          // is "".
          if (this.Template != "")
          {
            switch (trpl.Action)
            {
              case "CurrentUser":
                replaceString = JcContext.CurrentUser.Username;
                break;
              case "CurrentUserId":
                replaceString = JcContext.CurrentUser.UserId.ToString();
                break;
              case "CurrentProjectKey":
                replaceString = JcContext.ProjectKey;
                break;
              case "StaticReplace":
                replaceString = trpl.Parameter;
                break;
              case "ClientSetting":
                replaceString = JcContext.ClientConfig(trpl.Parameter, "");
                break;
              case "UserSetting":
                replaceString = JcContext.UserConfig(trpl.Parameter, "");
                break;
              case "ServerSetting":
                replaceString = JcContext.ServerConfig(trpl.Parameter, "");
                break;
              case "DbParameter":
                switch (trpl.Parameter)
                {
                  // Only "Db" is accepted; it yields the database name of the current data
                  // connection.
                  case "Db":
                    replaceString = JcContext.DataConnection.Connection.Database;
                    break;
                  case "Host":
                    throw new System.ApplicationException("Variable Host ist zzt nicht erlaubt!");
                  default:
                    throw new System.ArgumentException("Variable DbParameter: Parameter \"" + trpl.Parameter + "\" ist unbekannt");
                }
                break;
              case "Variable":
                variableName = trpl.Parameter;
                if (variableName == "")
                  throw new System.ArgumentException("Parameter darf bei \"variable\" nicht leer sein");

                // The indexer gives null for an unknown name, which is reported as uninitialised.
                replaceString = Variables[variableName];
                if (replaceString == null)
                  throw new System.ArgumentException("Variable \"" + variableName + "\" wurde nicht initialisiert");
                break;
              case "WhereClause":
                if (this.whereClause == null)
                  throw new JcException(JcErrorLevel.Error, "WhereClause wurde nicht initialisiert");
                replaceString = whereClause.ToString();
                // Parameter serves as a keyword prefix. Parameter "WHERE" with clause "a = 1"
                // gives " WHERE a = 1", while an empty clause gives "" with no keyword.
                variableName = trpl.Parameter;
                if (replaceString != "" && variableName != "")
                {
                  replaceString = " " + variableName + " " + replaceString;
                }
                break;
              default:
                throw new System.ArgumentException("Zu \"" + trpl.Action + "\" ist keine Aktion definiert");
            }
            // Search must be non-empty; StringBuilder.Replace throws on an empty or null search
            // string.
            result.Replace(trpl.Search, replaceString);
          }
        }
      }
      catch
      {
        throw;
      }
      // Trim removes the leading space a where-clause prefix leaves at the start of the text.
      return result.ToString().Trim();
    }

  }

}
