/*
 * Configuration check specialised for Microsoft SQL Server. Both system and data connections get
 * the MsSql type, typed accessors expose them as JcSqlConnection, and three optional rules compare
 * the host and database name of the two connections. Parameter sets for the data database take
 * missing server and login values from the current data connection, and new or cloned checks keep
 * the SQL type and the rule flags.
 */
namespace BelvaRia
{
	public class JcSqlConfigCheck : JcConfigCheck
	{
		/// <summary>
		/// When true, the system and data connections must use the same host.
		/// </summary>
		private bool			sysDataSameHost;

        private bool sysDataSameDatabase;

        /// <summary>
        /// Turning on both this and SysDataDifferentDatabase makes ConnectionRulesMatched fail for
        /// every pair of SQL connections.
        /// </summary>
        private bool sysDataDifferentDatabase;

        public JcSqlConfigCheck(bool configureSys, bool configureData,
                                 bool allowUserConfig, bool quiet,
                                 int requiredSysDbBuild, int requiredDataDbBuild,
                                 string dumpFileName)
            : base(configureSys, configureData, allowUserConfig, quiet, 
                   requiredSysDbBuild, requiredDataDbBuild, dumpFileName)
		{
			
		}

        public JcSqlConfigCheck(bool configureSys, bool configureData)
            : base(configureSys, configureData)		
		{
		}

		public JcSqlConfigCheck()
		 : base()
		{
		
		}

        /// <summary>
        /// The types are set before the base initialisation runs.
        /// </summary>
        protected override void InitProperties(bool configureSys, bool configureData)
        {
            SysDbType = JcDbType.MsSql;
            DataDbType = JcDbType.MsSql;

            base.InitProperties(configureSys,configureData);
        }

		/// <summary>
		/// Returns null when the system connection is not an SQL connection.
		/// </summary>
		public 	JcSqlConnection		SysSqlConnection
		{
			get
			{
                if (SysConnection is JcSqlConnection)
                {
                    return (JcSqlConnection)SysConnection;                    
                }
                else
                {
                    return null;
                }
			}
			set
            {
                SysConnection = value;
            }
		}
	
		
		/// <summary>
		/// Returns null when the data connection is not an SQL connection.
		/// </summary>
		public 	JcSqlConnection		DataSqlConnection
		{
			get
			{
                if (DataConnection is JcSqlConnection)
                {
                    return (JcSqlConnection)DataConnection;
                }
                else
                {
                    return null;
                }
			}
			set
            {
                DataConnection = value;
            }
		}




		public bool SysDataSameHost 
		{
			get {return sysDataSameHost;}
			set {sysDataSameHost = value;}
		}

		public bool SysDataSameDatabase 
		{
			get {return this.sysDataSameDatabase;}
			set {this.sysDataSameDatabase = value;}
		}

		public bool SysDataDifferentDatabase 
		{
			get {return this.sysDataDifferentDatabase;}
			set {this.sysDataDifferentDatabase = value;}
		}

		/// <summary>
		/// Starts from the base result, so a base failure stays a failure, and applies the enabled
		/// rules only when both connections are SQL connections. Each broken rule adds its own
		/// message, so several can be reported together. Example: with SysDataSameHost and
		/// SysDataDifferentDatabase on, hosts A and B both using database X give false with two
		/// messages.
		/// </summary>
		protected override bool ConnectionRulesMatched(JcDbConnection sysCon,JcDbConnection dataCon)
		{
			bool result = base.ConnectionRulesMatched(sysCon, dataCon);

			if (sysCon is JcSqlConnection && dataCon is JcSqlConnection)
			{
				JcSqlConnection	sqlCon = (JcSqlConnection)sysCon;

				JcSqlConnection dataSqlCon = (JcSqlConnection)dataCon;


				if (SysDataSameHost)
				{
					if (sqlCon.Host != dataSqlCon.Host)
					{
						result = false;
						this.ConnectionRuleErrors.Add("Die Datenbanken für System- und Anwendungsdaten müssen sich auf demselben Server befinden.");
					}
				}
		
				if (SysDataSameDatabase)
				{
					if (sqlCon.Database != dataSqlCon.Database)
					{
						result = false;
						this.ConnectionRuleErrors.Add("Es wird derselbe Datenbankname für Daten und Systemverbindung erwartet.");
					}
				}

				if (SysDataDifferentDatabase)
				{
					if (sqlCon.Database == dataSqlCon.Database)
					{
						result = false;
						this.ConnectionRuleErrors.Add("Es werden unterschiedliche Datenbanknamen für Daten und Systemverbindung erwartet.");
					}
				}
			}

			return result;
		}


        /// <summary>
        /// Erzeugt eine typenrichtige Parameter-Objekt
        /// </summary>
        public override JcDbParameterSet CreateParameterSet(bool sysDb, bool loadFromSettings, bool readFromRegistry)
        {
            // The cast expects the base to create an SQL parameter set for this check.
            JcSqlParameterSet result = (JcSqlParameterSet)base.CreateParameterSet(sysDb, loadFromSettings, readFromRegistry);

            if (result != null)
            {
                // Only the data database gets defaults: an empty host is copied from the data
                // connection, and an empty user name brings both user name and password with it.
                if (!sysDb)
                {
                    if (DataSqlConnection != null)
                    {
                        if (result.Host == "")
                        {
                            result.Host = DataSqlConnection.Host;
                        }

                        if (result.Username == "")
                        {
                            result.Username = DataSqlConnection.Username;
                            result.Password = DataSqlConnection.Password;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the SQL variant so a newly created check keeps the MsSql types.
        /// </summary>
        public override JcConfigCheck NewConfigCheck(bool configureSys, bool configureData)
        {
            return new JcSqlConfigCheck(configureSys, configureData);
        }

        public override JcConfigCheck CloneConfigCheck(bool configureSys, bool configureData)
        {
            // The rule flags are copied onto the base clone here.
            JcSqlConfigCheck result = (JcSqlConfigCheck)base.CloneConfigCheck(configureSys, configureData);

            if (result != null)
            {
                result.SysDataSameHost = SysDataSameHost;
                result.SysDataSameDatabase = SysDataSameDatabase;
                result.SysDataDifferentDatabase = SysDataDifferentDatabase;
            }

            return result;
        }
    }
}
