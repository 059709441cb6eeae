/*
 * Holds the connection settings for one database and moves them to and from the client
 * configuration, with the local-machine registry as a fallback source and a second target. Every
 * value is stored under a key built from DbKey plus a suffix, so DbKey has to be set before
 * LoadFromSettings or SaveConfiguration do anything. The base class handles Username and Password.
 * Each subclass adds its own fields, reads or writes its own keys first, and then calls the base
 * method. That order matters because the base SaveConfiguration is the step that persists the
 * client configuration, so subclass values must already be set in it.
 */
using System.Windows.Forms;

namespace BelvaRia
{
    /// <summary>
    /// Summary description for JcDbParameterSet.
    /// </summary>
    public class JcDbParameterSet
    {
        /// <summary>
        /// When true, LoadFromSettings reads a key from the local-machine registry whenever its
        /// client configuration value is empty.
        /// </summary>
        private bool useRegistry = false;
        private JcDbType dbType = JcDbType.Unknown;
        /// <summary>
        /// Prefix for every settings key. For example, "OraDb" gives the keys "OraDb_Username" and
        /// "OraDb_Password". While it is "", loading does nothing and saving only shows a warning.
        /// </summary>
        private string dbKey = "";
        private string username = "";
        private string password = "";

        public JcDbParameterSet()
        {

        }

        public JcDbType DbType
        {
            set
            {
                dbType = value;
            }
            get
            {
                return dbType;
            }
        }

        public bool ReadFromRegistry
        {
            set
            {
                useRegistry = value;
            }
            get
            {
                return useRegistry;
            }
        }

        public string DbKey
        {
            set
            {
                dbKey = value;
            }
            get
            {
                return dbKey;
            }
        }

        public string Username
        {
            set
            {
                username = value;
            }
            get
            {
                return username;
            }
        }

        public string Password
        {
            set
            {
                password = value;
            }
            get
            {
                return password;
            }
        }

        /// <summary>
        /// With a connection, copies its credentials. With null, both credentials become null
        /// rather than "", so Empty() then returns false, because null does not equal "".
        /// </summary>
        public virtual void SetConnectionParameters(JcDbConnection con)
        {
            if (con != null)
            {
                this.Username = con.Username;
                this.Password = con.Password;
                return;
            }
            this.Username = null;
            this.Password = null;
            return;
        }

        /// <summary>
        /// The base class never counts as complete; each subclass decides which of its fields are
        /// required.
        /// </summary>
        public virtual bool Complete()
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// True only when both credentials are exactly "", so a null Username or Password makes
        /// this false.
        /// </summary>
        public virtual bool Empty()
        {
            return this.Username == "" && this.Password == "";
        }

        /// <summary>
        /// Each value comes from the client configuration first. The registry is read only if that
        /// value is "" and ReadFromRegistry is set. A key that is missing from both sources leaves
        /// the property as "", which overwrites any value it had before.
        /// </summary>
        public virtual void LoadFromSettings()
        {

            if (this.DbKey != "")
            {
                string key = this.DbKey + "_Username";
                string value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.Username = value;

                key = this.DbKey + "_Password";
                value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.Password = value;
            }
        }

        /// <summary>
        /// Saves and lets the client configuration save prompt the user.
        /// </summary>
        public void SaveConfiguration()
        {
            this.SaveConfiguration( true);
        }

        /// <summary>
        /// Writes the credential keys into the client configuration, then persists it with
        /// SaveClientConfig. Subclass overrides set their own keys before calling this, so their
        /// values go out in the same save.
        /// </summary>
        public virtual void SaveConfiguration( bool promptUser)
        {
            if (this.DbKey != "")
            {
                JcContext.SetClientConfig(this.DbKey + "_Username", this.Username);
                JcContext.SetClientConfig(this.DbKey + "_Password", this.Password);

                    JcContext.SaveClientConfig( promptUser);
                // Only MsSql mirrors the credentials into the registry. JcMySqlParameterSet
                // changes DbType to MySql and so takes the default branch, while its Host and
                // Database still go to the registry through JcSqlParameterSet.
                switch (this.DbType)
                {
                    case JcDbType.MsSql:
                        JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_Username", this.Username);
                        JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_Password", this.Password);
                        break;
                    default:
                        break;
                }
                return;
            }
            // Reached only when DbKey is "". Nothing is written in that case.
            JcContext.MessageBoxOkWarning( "Verbindungsparameter können nicht gespeichert werden, weil der Db-Key nicht definiert ist!");
        }
    }



    /// <summary>
    /// Adds host and database name. The constructor sets no DbKey, so callers must set one before
    /// loading or saving.
    /// </summary>
    public class JcSqlParameterSet : JcDbParameterSet
    {
        private string host = "";
        private string database = "";

        public JcSqlParameterSet()
        {
            base.DbType = JcDbType.MsSql;
        }
        
        public string Host
        {
            set
            {
                host = value;
            }
            get
            {
                return host;
            }
        }

        public string Database
        {
            set
            {
                database = value;
            }
            get
            {
                return database;
            }
        }

        public override bool Complete()
        {
            // All four fields must be non-empty. Empty() below needs all four to be "".
            return this.Host != "" && this.Database != "" && this.Username != "" && this.Password != "";
        }

        public override bool Empty()
        {
            return this.Host == "" && this.Database == "" && this.Username == "" && this.Password == "";
        }

        /// <summary>
        /// Loads Host and Database with the same client-then-registry fallback, then lets the base
        /// load the credentials. The whole method is skipped while DbKey is "".
        /// </summary>
        public override void LoadFromSettings()
        {

            if (this.DbKey != "")
            {
                string key = this.DbKey + "_Host";
                string value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.Host = value;

                key = this.DbKey + "_Database";
                value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.Database = value;
                base.LoadFromSettings();
            }
        }

        /// <summary>
        /// Writes Host and Database to both the client configuration and the registry for any
        /// DbType. It then calls the base, which adds the credentials and persists. If DbKey is "",
        /// only the base runs and it shows the warning.
        /// </summary>
        public override void SaveConfiguration(bool promptUser)
        {
            if (this.DbKey != "")
            {
                JcContext.SetClientConfig(this.DbKey + "_Host", this.Host);
                JcContext.SetClientConfig(this.DbKey + "_Database", this.Database);

                JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_Host", this.Host);
                JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_Database", this.Database);
            }
            base.SaveConfiguration(promptUser);
        }
    }



    /// <summary>
    /// The constructor presets DbKey to "OraDb", so loading and saving work without setting a key,
    /// and the keys become "OraDb_Service", "OraDb_Username" and so on.
    /// </summary>
    public class JcOracleParameterSet : JcDbParameterSet
    {
        private string service = "";

        public JcOracleParameterSet()
        {
            base.DbType = JcDbType.Oracle;
            this.DbKey = "OraDb";
        }

        public string Service
        {
            set
            {
                service = value;
            }
            get
            {
                return service;
            }
        }
        public override bool Complete()
        {
            // An Oracle set needs Service, Username and Password. Empty() below needs all three to
            // be "".
            return this.Service != "" && this.Username != "" && this.Password != "";
        }

        public override bool Empty()
        {
            return this.Service == "" && this.Username == "" && this.Password == "";
        }

        /// <summary>
        /// Loads Service with the registry fallback, then the base loads the credentials.
        /// </summary>
        public override void LoadFromSettings()
        {

            if (this.DbKey != "")
            {
                string key = this.DbKey + "_Service";
                string value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.Service = value;
                base.LoadFromSettings();
            }
        }

        public override void SaveConfiguration(bool promptUser)
        {
            if (this.DbKey != "")
            {
                JcContext.SetClientConfig(this.DbKey + "_Service", this.Service);

                JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_Service", this.Service);
            }
            base.SaveConfiguration(promptUser);
        }
    }

    /// <summary>
    /// Adds the provider, the data source and a connection string base, each stored under its own
    /// key.
    /// </summary>
    public class JcOleDbParameterSet : JcDbParameterSet
    {
        private string provider = "";

        private string dataSource = "";

        private string connectionStringBase = "";

        public JcOleDbParameterSet()
        {
            base.DbType = JcDbType.OleDb;
        }

        public string Provider
        {
            set
            {
                provider = value;
            }
            get
            {
                return provider;
            }
        }
        public string DataSource
        {
            set
            {
                dataSource = value;
            }
            get
            {
                return dataSource;
            }
        }
        public string ConnectionStringBase
        {
            set
            {
                connectionStringBase = value;
            }
            get
            {
                return this.connectionStringBase;
            }
        }
        public override bool Complete()
        {
            // Password is not required, so a set with an empty password still counts as complete.
            // Empty() ignores Provider, so a set with only a preset provider still counts as
            // empty.
            return this.Provider != "" && this.DataSource != "" && this.Username != "";
        }

        public override bool Empty()
        {
            return this.DataSource == "" && this.Username == "" && this.Password == "";
        }

        /// <summary>
        /// Loads Provider, DataSource and ConnectionStringBase in turn, each with the
        /// client-then-registry fallback, then the base loads the credentials.
        /// </summary>
        public override void LoadFromSettings()
        {

            if (this.DbKey != "")
            {
                string key = this.DbKey + "_Provider";
                string value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.Provider = value;

                key = this.DbKey + "_DataSource";
                value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.DataSource = value;

                key = this.DbKey + "_ConnectionStringBase";
                value = JcContext.ClientConfig(key, "");
                if (value == "" && this.ReadFromRegistry)
                {
                    value = JcContext.RegistryConfig(JcDomain.LocalMachine, key, "");
                }
                this.ConnectionStringBase = value;
                base.LoadFromSettings();
            }
        }

        /// <summary>
        /// Writes all three OleDb keys to the client configuration and the registry before the base
        /// adds the credentials and persists.
        /// </summary>
        public override void SaveConfiguration(bool promptUser)
        {
            if (this.DbKey != "")
            {
                JcContext.SetClientConfig(this.DbKey + "_Provider", this.Provider);
                JcContext.SetClientConfig(this.DbKey + "_DataSource", this.DataSource);
                JcContext.SetClientConfig(this.DbKey + "_ConnectionStringBase", this.ConnectionStringBase);

                JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_Provider", this.Provider);
                JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_DataSource", this.DataSource);
                JcContext.SaveRegistryConfig(JcDomain.LocalMachine, this.DbKey + "_ConnectionStringBase", this.ConnectionStringBase);
            }
            base.SaveConfiguration(promptUser);
        }
    }


    public class JcJetDbParameterSet : JcOleDbParameterSet
    {
        public JcJetDbParameterSet()
        {
            // This preset only lasts until LoadFromSettings runs with a DbKey set. That call
            // replaces Provider with the stored value, which is "" when no key is found.
            this.Provider = "Microsoft.Jet.OLEDB.4.0";
        }
    }


    public class JcMySqlParameterSet : JcSqlParameterSet
    {

        public JcMySqlParameterSet()
        {
            // Keeps every JcSqlParameterSet field and rule and changes only DbType.
            base.DbType = JcDbType.MySql;
        }

    }
}
