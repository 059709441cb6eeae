using System;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Collections;
using System.Data;

namespace BelvaRia
{
	/// <summary>
	/// XmlFile class for handling XmlDumps with SQl in a simple XML format.
	/// This can be used as a alternative to other dump mechanisms, especially as it is possible to see into an XmlDump
	/// However, JcXmlDump is rather inefficient, it is also linked against other Obvato component and compiled in the 
	/// BelvaRia so that it is unlikely to be updated or adapted for third party development.
	/// </summary>
	public class JcXmlDump : JcXmlFile
	{
		/// <summary>
		/// Version of the XmlDump format supported by this class.
		/// </summary>
		public int XmlDumpVersion
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Configuration check used by this XmlDump.
		/// </summary>
		public JcConfigCheck ConfigCheck
		{
			get
			{
				return configCheck;
			}
		}

		// internal fields which store the required and currecnt build numbers of the system and data dbs

		private int currentSysDbBuild  = 0;
		private int requiredSysDbBuild = 0;
		private int currentDataDbBuild = 0;
		private int requiredDataDbBuild = 0;
		

		// consideration of db connetions and configuration status

		/// <summary>
		/// Configuration status, which stores the required and found version of the build number of the system and date db.
		/// </summary>
		protected JcConfigCheck configCheck = null;

		/// <summary>
		/// Flag, whether SQL in the system db should be executed.
		/// </summary>
		private bool configureSysDb = false;

		/// <summary>
		/// Flag, whether SQL in the data db should be executed.
		/// </summary>
		private bool configureDataDb = false;


		// constituting elements of an XmlDump file

		/// <summary>
		/// The project key specified by the dump, must match the configured project key
		/// </summary>
		private string projectKey = "";
		
		/// <summary>
		/// Required build number of the system db.
		/// </summary>
		private int sysDbBuild = 0;

		/// <summary>
		/// Required revision number of the system db.
		/// </summary>
		private int sysDbRevision = 0;

		/// <summary>
		/// Required database type of the system db.
		/// </summary>
		private JcDbType sysDbType = JcDbType.Unknown;

		/// <summary>
		/// Required database version of the system db.
		/// </summary>
		private string sysDbVersion = "";

		/// <summary>
		/// Description of the available updates to the system db.
		/// </summary>
		private string sysDescription = "";

		/// <summary>
		/// Required build number of the data db.
		/// </summary>
		private int dataDbBuild = 0;

		/// <summary>
		/// Required revision number of the data db.
		/// </summary>
		private int dataDbRevision = 0;

		/// <summary>
		/// Required database type of the data db.
		/// </summary>
		private JcDbType dataDbType = JcDbType.Unknown;

		/// <summary>
		/// Required database version of the data db.
		/// </summary>
		private string dataDbVersion = "";

		/// <summary>
		/// Description of the available updates to the data db.
		/// </summary>
		private string dataDescription = "";

		/// <summary>
		/// ArrayList of SQL queries to be executed by the system db.<br/>
		/// Depending on the build number of the syb db, SQL calls bay be omitted.<br/>
		/// Depending on the version of the SQL parser, the queries may be stored as strings which can be joined at execution time.
		/// </summary>
		private ArrayList sysSqls = new ArrayList();

		/// <summary>
		/// ArrayList of SQL queries to be executed by the data db.<br/>
		/// Depending on the build number of the syb db, SQL calls bay be omitted.<br/>
		/// Depending on the version of the SQL parser, the queries may be stored as strings which can be joined at execution time.
		/// </summary>
		private ArrayList dataSqls = new ArrayList();

		// control flags

		/// <summary>
		/// Flag which indicates, if any errors occured during the construction and execution of the XML Dump.
		/// </summary>
		private bool hasErrors = false;

		/// <summary>
		/// Flag which indicates, if any fatal errors occured during the construction and execution of the XML Dump.
		/// </summary>
		private bool hasFatalErrors = false;

		/// <summary>
		/// Flag which indicates, if the XML Dump has successfully run at least once.
		/// </summary>
		private bool executed = false;

		/// <summary>
		/// Default constructor of the JcXmlDump class.
		/// </summary>
		/// <param name="fileName">File name of the JcXmlDump, if derived from the working directory.</param>
		/// <param name="check">Database Check of the JcXmlDump</param>
		public JcXmlDump( string fileName, JcConfigCheck check) : base( fileName)
		{
			// construction
			if( check == null)
			{
				throw new JcException( JcErrorLevel.Error, "Dump kann nicht initialisiert werden, weil der ConfigCheck null ist");
			}
			this.configCheck = check;

			// predefine some values
			bool c =  check.ConfigureSysDb;
			bool cs = check.SysDbConfigStatus == JcConfigStatus.OK;
			bool d =  check.ConfigureDataDb;
			bool ds = check.DataDbConfigStatus == JcConfigStatus.OK;

			ConfigureSysDb  = (c && !cs);
			ConfigureDataDb = (d && !ds);

			// if data base opbject requires db update initialize new values
			if( ConfigureSysDb)
			{
				this.requiredSysDbBuild =	check.RequiredSysDbBuild;
				this.currentSysDbBuild =	check.CurrentSysDbBuild;
			}
			else
			{
				// initialize build numbers as 0
				this.requiredSysDbBuild =	0;
				this.currentSysDbBuild =	0;
			}
			// if data db object requires update initialize new vaues
			if( ConfigureDataDb)
			{
				this.requiredDataDbBuild =	check.RequiredDataDbBuild;
				this.currentDataDbBuild =	check.CurrentDataDbBuild;
			}
			else
			{
				// otherwise initialize build numbers as 0
				this.requiredDataDbBuild =	0;
				this.currentDataDbBuild =	0;
			}
			try
			{
				// construct the actual JcXmlDump object
				XPathNavigator nv = Xml.CreateNavigator();
				XPathNodeIterator iter = nv.SelectChildren( "XmlDump", "");
				// definition only contains a XmlDump element
				if( iter.Count == 0)
				{
					throw new JcException( JcErrorLevel.Error, "XML Datei ist Kein gültiger Dump!");
				}
				if( iter.Count > 1)
				{
					throw new JcException( JcErrorLevel.Error, "XML Datei hat mehr als ein XmlDump Element!");
				}
				iter.MoveNext();
				string xmlDumpVersion = iter.Current.GetAttribute( "Version", "");
				if( xmlDumpVersion.Length == 0)
				{
					throw new JcException( JcErrorLevel.Error, "XmlDump Element enthält keine Versionsangabe!");
				}
				int version = -1;
				try
				{
					version = Convert.ToInt32( xmlDumpVersion);
				}
				catch( Exception ex)
				{
					throw new JcException( JcErrorLevel.Error, "Ungültige Versionsangabe " + xmlDumpVersion + " des XmlDumps!\n" + ex.Message);
				}

				// XmlDump must be of the supported version
				if( version != this.XmlDumpVersion)
				{
					throw new JcException( JcErrorLevel.Error, "Ungültige Versionsangabe " + xmlDumpVersion + " des XmlDumps!\nErwartet wurde Version " + XmlDumpVersion.ToString());
				}

				// read version information
				XPathNodeIterator iter2 = iter.Current.SelectChildren( "Version", "");
				if( iter2.Count == 0)
				{
					throw new JcException( JcErrorLevel.Error, "Kein Version-Element gefunden!");
				}
				if( iter2.Count > 1)
				{
					throw new JcException( JcErrorLevel.Error, "XML Datei enthält mehr als ein Version-Element!");
				}
				iter2.MoveNext();
				ReadVersionInfo( iter2);

				// read SQL statement
				iter2 = iter.Current.SelectChildren( "Sql", "");
				if( iter2.Count == 0)
				{
					throw new JcException( JcErrorLevel.Error, "XmlDump enthält keinen Sql Abschnitt!");
				}
				while( iter2.MoveNext())
				{
					string db = iter2.Current.GetAttribute ( "Db", "");
					if( db == "")
					{
						throw new JcException( JcErrorLevel.Error, "XmlDump enthält einen Sql Abschnitt ohne Db-Attribut!");
					}
					if( db != "System" && db != "Data")
					{
						throw new JcException( JcErrorLevel.Error, "XmlDump enthält einen Sql Abschnitt mit ungültigem Db-Attribut " + db + "!");
					}
					if( (ConfigureSysDb && db == "System") || (ConfigureDataDb && db == "Data"))
					{
						XPathNodeIterator iter3 = iter2.Current.SelectChildren( "", "");
						bool sysDb = db == "System";
						ReadSql( iter3, sysDb);
					}
				}
			}
			catch( JcException ex)
			{
				this.HasFatalErrors = true;
				throw ex;
			}
			catch( Exception ex)
			{
				this.HasFatalErrors = true;
				throw new JcException( JcErrorLevel.Error, "Unerwartetes Problem beim Einlesen eines XML-Dumps\n" + ex.Message);
			}
		}

		/// <summary>
		/// Basic function for reading an SQL code element from the XML dump.
		/// </summary>
		/// <param name="i">XPathNodeIterator over the child elements of a "Sql" element.</param>
		/// <param name="sysDb">Flag for either the system or the data db object.</param>
		private void ReadSql( XPathNodeIterator i, bool sysDb)
		{
			while( i.MoveNext())
			{
				string name = i.Current.Name;
				if( name != "Batch")
				{
					throw new JcException( JcErrorLevel.Error, "Sql Anschnitt des XmlDumps enthält das ungültige Element " + name + "!");
				}
				string versionAtt = i.Current.GetAttribute( "DbBuild", "");
				int sqlVersion = Convert.ToInt32( versionAtt);
				if( sqlVersion < 0)
				{
					throw new JcException( JcErrorLevel.Error, "Batch Element des XmlDump enthält den ungültigen Db-build Wert " + sqlVersion.ToString());
				}
				int dbBuild = sysDb? SysDbBuild: DataDbBuild;
				int compBuild = sysDb? this.currentSysDbBuild: this.currentDataDbBuild;
				if( sqlVersion == 0 || (sqlVersion > compBuild && sqlVersion <= dbBuild))
				{
					string queries = i.Current.Value;
					if( sysDb)
					{
						SysSqls.Add( queries);
					}
					else
					{
						DataSqls.Add( queries);
					}
				}
				else if( sqlVersion > dbBuild)
				{
					JcContext.MessageBoxOkWarning( "Der XmlDump enthält Abfragen mit höherem Build als die Build-Nummer des Dumps!");
				}
			}
		}

		/// <summary>
		/// Basic funtion for reading DbInfo contents from the XML dump.
		/// </summary>
		/// <param name="i">XPathNodeIterator which is set at the "Db" element of the XmlDump.</param>
		private void ReadDbInfo( XPathNodeIterator i, bool sysDb)
		{
			XPathNodeIterator iter = i.Current.SelectChildren( "", "");
			if( iter.Count == 0)
			{
				throw new JcException( JcErrorLevel.Error, "Db-Element enthält keine Datenbank-Metainformation!");
			}
			while( iter.MoveNext())
			{
				string node = iter.Current.Name;
				string val = iter.Current.Value;
				
				switch( node)
				{
					case "DbBuild":
						// validate
						int dbBuild1 = Convert.ToInt32( val);
						if( dbBuild1 <= 0)
						{
							throw new JcException( JcErrorLevel.Error, "Der XmlDump enthält einen den ungültugen Db-build Wert " + dbBuild1.ToString());
						}
						if( sysDb)
						{
							this.SysDbBuild = dbBuild1;
						}
						else
						{
							DataDbBuild = dbBuild1;
						}
						int compBuild = sysDb? requiredSysDbBuild: requiredDataDbBuild;
						// reject a build number which does not match the program version
						if( compBuild > 0 && dbBuild1 != compBuild)
						{
							string sysOrData = sysDb? "Systemdaten": "Anwendungsdaten";
							throw new JcException( JcErrorLevel.Error, sysOrData + " Build-Nummer der Datei ("
								+ dbBuild1.ToString() + ") passt nicht zur aktuellen Programmversion (" + compBuild.ToString() + ")!");
						}
						break;
					case "DbRevision":
						int dbRevision = Convert.ToInt32( val);
						if( sysDb)
						{
							this.SysDbRevision = dbRevision;
						}
						else
						{
							DataDbRevision = dbRevision;
						}
						break;
					case "Description":
						string desc = (string)val;
						if( sysDb)
						{
							SysDescription = desc;
						}
						else
						{
							DataDescription = desc;
						}
						break;
					case "DbType":
						JcDbType dbType = JcDbType.Unknown;
						try
						{
							dbType = (JcDbType)Enum.Parse( typeof( JcDbType), val, true);
						}
						catch( Exception ex)
						{
							throw new JcException( JcErrorLevel.Error, "Der XmlDump enthält eine ungültige Datenbank-Typangabe\n" + ex.Message);
						}
						if( sysDb)
						{
							SysDbType = dbType;
						}
						else
						{
							DataDbType = dbType;
						}
						break;
					case "DbVersion":
						string dbv = val;
						if( sysDb)
						{
							SysDbVersion = dbv;
						}
						else
						{
							DataDbVersion = dbv;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Basic function for reading version information form the XML Dump.
		/// This function checks whether the project key of the XML dump is identical to the project key of the program.
		/// </summary>
		/// <param name="i">XPathNodeIterator after moving to a "Version" element.</param>
		private void ReadVersionInfo( XPathNodeIterator i)
		{
			XPathNodeIterator iter = i.Current.SelectChildren( "", "");
			if( iter.Count == 0)
			{
				throw new JcException( JcErrorLevel.Error, "Das Version-Element de XmlDumps enthält keine Versionsinformation!");
			}
			while( iter.MoveNext())
			{
				string node = iter.Current.Name;
				string val = iter.Current.Value;
				switch( node)
				{
					case "ProjectKey":
						if( JcContext.ProjectKey != val)
						{
							throw new JcException( JcErrorLevel.Error, "Der XmlDump ist für Projekt " + val + " vorgesehen, diese Anwendung erfordert jedoch " + JcContext.ProjectKey);
						}
						ProjectKey = val;
						break;
					case "Dbs":
						XPathNodeIterator iter1 = iter.Current.SelectChildren( "Db", "");
						if( iter1.Count == 0)
						{
							throw new JcException( JcErrorLevel.Error, "Das Dbs-Element des XmlDumps enthält keine Datenbank-Metainformationen!");
						}
						
						// flags to check whether the dump contains information about all dbs it is intended to
						bool hasSysDb = false;
						bool hasDataDb = false;
						bool sysDb;
						// now all actual "Db" elements
						while( iter1.MoveNext())
						{
							string key = iter1.Current.GetAttribute( "Key","");
							switch( key)
							{
								case "System":
									sysDb = true;
									hasSysDb = true;
									break;
								case "Data":
									sysDb = false;
									hasDataDb = true;
									break;
								default:
									throw new JcException( JcErrorLevel.Error,  "Unbekannter Key des Db-Elementes " + key + "!");
							}
							// only read charateristics of db ohjects, which must be updated
							if(  (ConfigureSysDb && sysDb != false) || (ConfigureDataDb && sysDb != true))
							{
								ReadDbInfo( iter1, sysDb);
							}
						}
						if( ConfigureSysDb && (!hasSysDb))
						{
							throw new JcException( JcErrorLevel.Error, "XmlDump enthält keine Meta-Informationen zur Sys-Db");
						}
						if( ConfigureDataDb && (!hasDataDb))
						{
							throw new JcException( JcErrorLevel.Error, "XmlDump enthält keine Meta-Informationen zur Data-Db");
						}
						break;
				}
			}
			// check, wether any project key has been read at all
			if( ProjectKey == "")
			{
				throw new JcException( JcErrorLevel.Error, "Der XmlDump enthält nicht alle erforderlichen Parameter");
			}
		}

		/// <summary>
		/// Flag, whether sql processing should include the system db
		/// </summary>
		public bool ConfigureSysDb
		{
			get
			{
				return configureSysDb;
			}
			set
			{
				configureSysDb = value;
			}
		}

		/// <summary>
		/// Flag, whether sql processing should include the data db
		/// </summary>
		public bool ConfigureDataDb
		{
			get
			{
				return configureDataDb;
			}
			set
			{
				configureDataDb = value;
			}
		}

		/// <summary>
		/// Store the project key not just as project parameter.
		/// </summary>
		public string ProjectKey
		{
			get
			{
				return projectKey;
			}
			set
			{
				projectKey = value;
			}
		}

		/// <summary>
		/// Build number of required system db
		/// </summary>
		public int SysDbBuild
		{
			get
			{
				return sysDbBuild;
			}
			set
			{
				sysDbBuild = value;
			}
		}

		/// <summary>
		/// Revision number of required system db.
		/// </summary> 
		public int SysDbRevision
		{
			get
			{
				return sysDbRevision;
			}
			set
			{
				sysDbRevision = value;
			}
		}

		/// <summary>
		/// Database type of required system db.
		/// </summary>
		public JcDbType SysDbType
		{
			get
			{
				return sysDbType;
			}
			set
			{
				sysDbType = value;
			}
		}

		/// <summary>
		/// Database version of required system db.
		/// </summary>
		public string SysDbVersion
		{
			get
			{
				return sysDbVersion;
			}
			set
			{
				sysDbVersion = value;
			}
		}

		/// <summary>
		/// Description of available updates of required system db.
		/// </summary>
		public string SysDescription
		{
			get
			{
				return sysDescription;
			}
			set
			{
				sysDescription = value;
			}
		}

		/// <summary>
		/// Build number of required data db.
		/// </summary>
		public int DataDbBuild
		{
			get
			{
				return dataDbBuild;
			}
			set
			{
				dataDbBuild = value;
			}
		}

		/// <summary>
		/// Revision number of required data db.
		/// </summary> 
		public int DataDbRevision
		{
			get
			{
				return dataDbRevision;
			}
			set
			{
				dataDbRevision = value;
			}
		}

		/// <summary>
		/// Database type of required data db.
		/// </summary>
		public JcDbType DataDbType
		{
			get
			{
				return dataDbType;
			}
			set
			{
				dataDbType = value;
			}
		}

		/// <summary>
		/// Database version of required data db.
		/// </summary>
		public string DataDbVersion
		{
			get
			{
				return dataDbVersion;
			}
			set
			{
				dataDbVersion = value;
			}
		}

		/// <summary>
		/// Description of available updates of required data db.
		/// </summary>
		public string DataDescription
		{
			get
			{
				return dataDescription;
			}
			set
			{
				dataDescription = value;
			}
		}

		/// <summary>
		/// Returns a string representing the available changes to the db objects as specified by this Xml Dump.
		/// </summary>
		/// <returns>Description for available changes to the db's as a string value with new line characters.</returns>
		public string Description()
		{
			string res = "";
			if( ConfigureSysDb)
			{
				res += SysDescription + "\n";
				res += "Build: " + SysDbBuild.ToString() + " Revision: " + SysDbRevision.ToString() + "\n";
			}
			if( ConfigureDataDb)
			{
				res += DataDescription + "\n";
				res += "Build: " + DataDbBuild.ToString() + " Revision: " + DataDbRevision.ToString() + "\n";
			}
			return res;
		}

		/// <summary>
		/// ArrayList of database commands to be executed by the system db at once.
		/// </summary>
		public System.Collections.ArrayList SysSqls
		{
			get
			{
				return sysSqls;
			}
			set
			{
				sysSqls = value;
			}
		}

		/// <summary>
		/// ArrayList of database commands to be executed by the data db at once.
		/// </summary>
		public System.Collections.ArrayList DataSqls
		{
			get
			{
				return dataSqls;
			}
			set
			{
				dataSqls = value;
			}
		}

		/// <summary>
		/// Flag whether any errors have occured.
		/// </summary>
		public bool HasErrors
		{
			get
			{
				return hasErrors;
			}
			set
			{
				hasErrors = value;
				if( !hasErrors)
				{
					HasFatalErrors = false;
				}
			}
		}

		/// <summary>
		/// Flag whether any errors have occured after the execution of database calls.
		/// </summary>
		public bool HasFatalErrors
		{
			get
			{
				return hasFatalErrors;
			}
			set
			{
				hasFatalErrors = value;
				if( hasFatalErrors)
				{
					HasErrors = true;
				}
			}
		}

		/// <summary>
		/// Status information, wether the XmlDump object has been executed one.<br/>
		/// This is important for the configuration manager of BelvaRia, which needs to inform the application about
		/// the changes after an XmlDump has been processed.
		/// </summary>
		public bool Executed
		{
			get
			{
				return executed;
			}
			set
			{
				executed = value;
			}
		}

		/// <summary>
		/// Returns the active database connection to the system db as referenced by the JcConfigCheck object.
		/// </summary>
		/// <returns>Active database connection to the system db.</returns>
		public JcDbConnection SysConnection
		{
			get
			{
				if( ConfigCheck != null)
				{
					return ConfigCheck.SysConnection;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns the active database connection to the data db as referenced by the JcConfigCheck object.
		/// </summary>
		/// <returns>Active database connection to the data db.</returns>
		public JcDbConnection DataConnection
		{
			get
			{
				if( ConfigCheck != null)
				{
					return ConfigCheck.DataConnection;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Executes the database commands as present in the XmlDump, including version updates of the dbs.
		/// </summary>
		/// <param name="errorLevel">The minimum severity of error message, which are to be reported to the user..</param>
		public void Execute( JcErrorLevel errorLevel)
		{
			if( ConfigureSysDb && (!HasFatalErrors))
			{
				Execute( true, SysConnection, errorLevel);
			}
			if( ConfigureDataDb && (!HasFatalErrors))
			{
				Execute( false, DataConnection, errorLevel);
			}
			if( !HasFatalErrors)
			{
				this.Executed = true;
			}
		}

		/// <summary>
		/// Basic function for the execution of XmlDumps for the system and the data db.
		/// </summary>
		/// <param name="sysDb">Flag for either the system or the data db object.</param>
		/// <param name="con">Reference to the database connection used for SQL execution.</param>
		/// <param name="errorLevel">The minimum severity of error message, which are to be reported to the user.</param>
		private void Execute( bool sysDb, JcDbConnection con, JcErrorLevel errorLevel)
		{
			try
			{
				string sysOrData = sysDb? "System": "Daten";
				if( con == null)
				{
					throw new JcException( JcErrorLevel.Error, sysOrData + "-Connection des XmlDumps nicht intialisiert");
				}

				// check the version of the database at its connection.
				if( sysDb)
				{
					con.VersionAtLeast( this.SysDbVersion, true);
				}
				else
				{
					con.VersionAtLeast( this.DataDbVersion, true);
				}
				
				// get the array list of xml dump queries for the db object at connection
				ArrayList xmlDumps = sysDb? this.SysSqls: this.DataSqls;
                long warningCount = 0;
				long checkCount = 0;

				// execute until the end of the queries has been reached, or until a fatal error has occured
				bool fatalError = false;

                ArrayList results = null;
				if( xmlDumps.Count == 0)
				{
					sysOrData += "-Datenbank";
					JcContext.MessageBoxOkWarning( "Gegen die " + sysOrData + " sind keine Abfragen auszuführen!");
				} 
				else
				{
					foreach( object dump in xmlDumps)
					{
                        string queries = dump.ToString();

						// Execute actual queries
                        results = con.ExecuteNonQueryBatch( queries, errorLevel, true, true);
                        if( results.Count == 0)
                        {
                            fatalError = true;
                            break;
                        }
                        else
                        {
                            foreach ( int result in results)
                            {
                                if (result < -2)
                                {
                                    fatalError = true;
                                    break;
                                }
                                else if (result < -1)
                                {
                                    warningCount++;
                                }
                                else
                                {
                                    checkCount++;
                                }
                                if (fatalError)
                                {
                                    break;
                                }
                            }
                            if (fatalError)
                            {
                                break;
                            }
                        } // results returned
					} // loop over database statement
				} // check for queries to be executed at all
				
				// actually change the build number and the version number
				if( fatalError)
				{
					// don't change any version numbers in case of fatal errors
					this.HasFatalErrors = true;
				}
				else
				{
                    if ( warningCount > 0 && JcContext.MessageBoxOkCancelWarning( 
                        "Es sind Fehler aufgetreten. Wollen Sie dennoch die Änderungen an der Datenbank bestätigen?") != DialogResult.OK)
					{
						this.HasFatalErrors = true;
						return;
					}
					// default version changing

					// version Nr
					int dbBuild = sysDb? this.SysDbBuild: this.DataDbBuild;
					int dbRevision = sysDb? this.SysDbRevision: this.DataDbRevision;

					// use ProjectVersion update
					JcSqlTextBuilder builder = JcContext.SqlCollection.Builder( "update_projectversion", "System");
					builder.Variables.Add( "DbBuild", dbBuild.ToString());
					builder.Variables.Add( "DbRevision", dbRevision.ToString());
					builder.Variables.Add( "ProjectName", JcContext.ApplicationCaption);
					if( sysDb)
					{
						builder.Variables.Add( "DbIndex", "0");
					}
					else
					{
						builder.Variables.Add( "DbIndex", "1");
					}
					string dbUpdate = builder.ToString();
                    try
                    {
                        results = con.ExecuteNonQueryBatch( dbUpdate, JcErrorLevel.Error, true, true);
                    }
                    catch (JcException ex)
                    {
                        this.HasFatalErrors = true;
                        JcContext.MessageBoxOkError(ex.FullMessage);
                    }
                    catch( Exception ex)
                    {
                        this.HasFatalErrors = true;
                        JcContext.MessageBoxOkError(ex.Message);
                    }
				}
			}
			catch( JcException ex)
			{
				JcContext.MessageBoxOkError( ex.FullMessage);
				this.HasFatalErrors = true;
			}
			catch( Exception ex)
			{
				JcContext.MessageBoxOkError( ex.Message);
				this.HasFatalErrors = true;
			}
		}
	}
}
