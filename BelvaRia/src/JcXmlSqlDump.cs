using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Base class providing SQL specific functionality for XML based dumps.
	/// </summary>
	/// <remarks>
	/// This class cares in particular about database configurations 
	/// (System and Data database) and database versions. 
	/// It contains  
	/// <list type="bullet">
	/// <item><description>SQL statements to be executed in the System database </description></item>
	/// <item><description>SQL statements to be executed in the Data database</description></item>
	/// <item><description>revision and version information for both databases</description></item>
	/// </list>
	/// It adds XML parsing for these items to the base class features.
	/// 
	/// XML based dumps supported by this class are
	/// <list type="bullet">
	/// <item><description>(generic) Dumps (storing database definitions and data)</description></item>
	/// <item><description>Patches (holding database definitions and version information to
	/// change the target database and to keep it appropriately versioned)</description></item>
	/// </list>
	/// The type of a dump is controlled by its property DumpType.
	/// </remarks>
	public class JcXmlSqlDumpBase : JcXmlFile
	{
		/// <summary>
		/// XML structural format version of this class,currently  2.
		/// </summary>
		public int XmlDumpVersion
		{
			get 
			{ 
				return 2; 
			}
		}
		/// <summary>
		/// Provides the type of the Xml dump represented by the object.
		/// </summary>
		/// <returns>
		/// <para><see cref="JcXmlDumpType">Dump</see> for complete definition(and/or data) dumps.</para>
		/// <para><see cref="JcXmlDumpType">Patch</see> for incremental definition and/or data updates.</para>
		/// </returns>
		public virtual JcXmlDumpType DumpType
		{
			get 
			{
				return JcXmlDumpType.Dump; 
			}
		}
		/// <summary>
		/// Provides the XML Root element name matching the dump type.
		/// </summary>
		/// <value>
		/// <para><b>XmlDump</b> for complete definition(and/or data) dumps.</para>
		/// <para><b>XmlPatch</b> for incremental definition and/or data updates.</para>
		/// </value>
		protected virtual String RootElement
		{
			get 
			{
				if ( DumpType == JcXmlDumpType.Dump )
					return "XmlDump";
				else
					return "XmlPatch";
			}
		}
		/// <summary>
		/// <see cref="JcConfigCheck">JcConfigCheck</see> providing extensive information about 
		/// access to various resources of the framework as used by the XmlDump.
		/// </summary>
		public JcConfigCheck ConfigCheck
		{
			get
			{
				return configCheck;
			}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fileName">
		/// Provides the full path to the xml file holding the dump i.e. the patch to be imported.
		/// </param>
		/// <param name="check">
		/// Provides the <see cref="JcConfigCheck">JcConfigCheck</see> providing extensive information 
		/// about access to various resources of the framework as used by the target application.
		/// </param>
		public JcXmlSqlDumpBase(string fileName, JcConfigCheck check)
			: base(fileName)
		{
			if (check == null)
				throw new JcException(JcErrorLevel.Error, "Dump kann nicht initialisiert werden, weil der ConfigCheck null ist");

			configCheck = check;

			// Must run before any XML is read: it sets WorkOnSysDb/WorkOnDataDb and the required
			// and current builds and revisions that ReadVersionInfo and ReadSql compare against.
			InitVersionRequirements();

			try
			{
				XmlDocument doc = Xml;

				// use XPath to select the relevant child nodes from the xml file
				XPathNavigator root = doc.CreateNavigator();

				// Only the first root element named after RootElement is read, so a patch file
				// opened as a dump (or the reverse) yields zero nodes and fails here instead of
				// being half-parsed.
				XPathNodeIterator nodes = root.SelectChildren(RootElement, "");

				int total = nodes.Count;
				if (total == 0)
					throw new JcException(JcErrorLevel.Error, "XML Datei ist Kein gültiger XML-SQL " + DumpType.ToString() + ".");

				nodes.MoveNext();

				string ver = nodes.Current.GetAttribute("Version", "");
				if (ver.Length == 0)
					throw new JcException(JcErrorLevel.Error, "Wurzelelement Element enthält keine Versionsangabe!");

				int iver = -1;
				try
				{
					// Convert.ToInt32 throws on non-numeric text such as "2a"; that is rewrapped
					// so the message names the root version value.
					iver = Convert.ToInt32(ver);
				}
				catch(Exception ex)
				{
					throw new JcException(JcErrorLevel.Error, "Ungültige Versionsangabe " + ver + " des Wurzelelements.\n" + ex.Message);
				}
				if (iver != XmlDumpVersion)
					throw new JcException(JcErrorLevel.Error, "Ungültige Versionsangabe " + ver + " des Wurzelelements.\nErwartet wurde Version " + XmlDumpVersion.ToString());

				// The Version element is read before the Sql sections because ReadVersionInfo sets
				// SysDbBuild/DataDbBuild and, for patches, WorkOnSysDb/WorkOnDataDb, which the
				// batch filtering below depends on.
				XPathNodeIterator selectedNodes = nodes.Current.SelectChildren("Version", "");
				total = selectedNodes.Count;
				if (total == 0)
					throw new JcException(JcErrorLevel.Error, "Kein Version-Element gefunden.");

				if (total > 1)
					throw new JcException(JcErrorLevel.Error, "XML Datei enthält mehr als ein Version-Element.");

				selectedNodes.MoveNext();

				ReadVersionInfo(selectedNodes);

				selectedNodes = nodes.Current.SelectChildren("Sql", "");
				total = selectedNodes.Count;
				if (total == 0)
				{
					throw new JcException(JcErrorLevel.Error, "XML Datei enthält keinen Sql-Abschnitt!");
				}

				while (selectedNodes.MoveNext())
				{
					string Db = selectedNodes.Current.GetAttribute("Db", "");
					if (Db == "")
						throw new JcException(JcErrorLevel.Error, "XML-Datei enthält einen Sql-Abschnitt ohne Db-Attribut.");

					if (Db != "System" && Db != "Data")
						throw new JcException(JcErrorLevel.Error, "XML-Datei enthält einen Sql-Abschnitt mit ungültigem Db-Attribut " + Db + ".");

					// Sql sections for a database not targeted are skipped silently, so a dump may
					// carry batches for both databases while only one is configured.
					if ( (WorkOnSysDb && Db == "System") || (WorkOnDataDb && Db == "Data")  )
					{
						XPathNodeIterator blocks = selectedNodes.Current.SelectChildren("", "");
						bool sysdb = (Db == "System");
						ReadSql(blocks,  sysdb);
					}
				}

			}
			catch(JcException ex)
			{
				// Any failure during parsing marks the dump fatal so that a later Execute call
				// does nothing.
				HasFatalErrors = true;
				throw ex;
			}
			catch(Exception ex)
			{
				HasFatalErrors = true;
				throw new JcException(JcErrorLevel.Error, "Unerwartetes Problem beim Einlesen einer XML-SQL Datei\n" + ex.Message);
			}
		}
		private string projectKey = "";
		private bool workOnSysDb = false;
		private bool workOnDataDb = false;

		/// <summary>
		/// Determines if the Sys database is part of the target of the dump.
		/// </summary>
		public bool WorkOnSysDb
		{
			get 
			{ 
				return workOnSysDb; 
			}
			set 
			{ 
				workOnSysDb = value; 
			}
		}
		/// <summary>
		/// Determines if the Data database is part of the target of the dump.
		/// </summary>
		public bool WorkOnDataDb
		{
			get 
			{ 
				return workOnDataDb; 
			}
			set 
			{ 
				workOnDataDb = value; 
			}
		}
		/// <summary>
		/// XmlPatches may (for valid reasons) only be applied to matching databases.
		/// These requirements which differ for Sys and Data databases are compared to the
		/// information provided in the XML file.
		/// </summary>
		/// <remarks>
		/// Here following requirements are declared:
		/// <list type="bullet">
		/// <item>Project Key</item>
		/// <item>Db Type</item>
		/// <item>Db-Version</item>
		/// <item>Db Revision</item>
		/// <item>Db Build</item>
		/// </list>
		/// </remarks>
		protected virtual void InitVersionRequirements()
		{
		}
		/// <summary>
		/// Provides the SQLs or process specific statements needed to alter the target database
		/// so that it complies to a certain target version and revision.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The following task are executed:
		/// <list type="bullet">
		/// <item>import SQLs from <see cref="SysSqls">SysSqls</see> to target Sys database 
		/// and <see cref="DataSqls">DataSqls</see> to target Data database</item>
		/// <item>finally update versions records and revision records in the databases</item>
		/// </list>
		/// </para>
		/// </remarks>
		/// <param name="errorLevel">Provides an absolute manual override of how strict execution should be performed.
		/// <list type="bullet">
		/// <item>
		/// <para><b>JcErrorLevel.None</b> Unconditionally continue processing whenever possible</para>
		/// </item>
		/// <item>
		/// <para><b>JcErrorLevel.Warning</b> Ignore any warnings, but terminate on any other error.</para>
		/// </item>
		/// <item>
		/// <para><b>JcErrorLevel.Error</b> Ignore errors and warnings, but terminate on fatal errors.</para>
		/// </item>
		/// <item>
		/// <para><b>JcErrorLevel.ForceAutomaticRollback</b> Terminate any  error, if possible.</para>
		/// </item>
		/// </list>
		/// </param>
		public void Execute(JcErrorLevel errorLevel)
		{
			// The System database is processed first; a fatal error there keeps the Data database
			// untouched.
			if (WorkOnSysDb && !HasFatalErrors)
				Execute(true, SysConnection, errorLevel);

			if (WorkOnDataDb && !HasFatalErrors)
				Execute(false, DataConnection, errorLevel);

			// Executed is set only when both targeted databases finished without a fatal error.
			if (!HasFatalErrors)
				Executed = true;
		}
		///
		/// <summary>Provides an <see cref="JcDbConnection" /> for the Sys-Db.</summary>
		///
		public JcDbConnection SysConnection
		{
			get 
			{
				if (ConfigCheck != null)
					return ConfigCheck.SysConnection;
				else
					return null;
			}
		}
		///
		/// <summary>Provides an <see cref="JcDbConnection" /> for the Data-Db.</summary>
		///
		public JcDbConnection DataConnection
		{
			get 
			{
				if (ConfigCheck != null)
					return ConfigCheck.DataConnection;
				else
					return null;
			}
		}
		/// <summary>
		/// Internal worker for <see cref="Execute(JcErrorLevel)">Execute</see>.
		/// for the Sys resp. Data database.
		/// </summary>
		/// <param name="sysDb">Determines if records / Sqls in <see cref="SysSqls">SysSqls</see> or 
		/// <see cref="DataSqls">DataSqls</see> are to be treated.</param>
		/// <param name="con">Provides the database connection in which the operation is to be performed.</param>
		/// <param name="errorLevel">Provides an absolute manual override of how strict execution should be performed.
		///	<list type="bullet">
		///   <item>
		///	    <para><b>JcErrorLevel.None</b> Unconditionally continue processing whenever possible</para>
		///   </item>
		///	  <item>
		///	    <para><b>JcErrorLevel.Warning</b> Ignore any warnings, but terminate on any other error.</para>
		///	  </item>
		///	  <item>
		///	    <para><b>JcErrorLevel.Error</b> Ignore errors and warnings, but terminate on fatal errors.</para>
		///	  </item>
		///	  <item>
		///	    <para><b>JcErrorLevel.ForceAutomaticRollback</b> Terminate any  error, if possible.</para>
		///	  </item>
		///	</list>
		/// </param>
		private void Execute(bool sysDb, JcDbConnection con, JcErrorLevel errorLevel)
		{
			try
			{
				string  ex = sysDb ? "System" : "Daten";
				if (con == null)
					throw new JcException(JcErrorLevel.Error, ex + "-Connection des XmlDumps nicht intialisiert");

				if ( sysDb)
					con.VersionAtLeast ( SysDbVersion, true);
				else
					con.VersionAtLeast (DataDbVersion, true);

				// Each list entry is one Batch element's text, run in document order as one batch
				// call.
				ArrayList list = sysDb ? SysSqls : DataSqls;
				long cntIgnored = 0;
				long cntErrors = 0;
				bool finalErrors = false;
				ArrayList errors = null;
				if (list.Count == 0)
				{
					ex += "-Datenbank";
					JcContext.MessageBoxOkWarning("Gegen die " + ex + " sind keine Abfragen auszuführen!");
				}
				else
				{
					foreach (object obj in list)
					{
						string statements = obj.ToString();
						errors = con.ExecuteNonQueryBatch(statements, errorLevel, true, true);

						// An empty error list from ExecuteNonQueryBatch is treated as a fatal
						// stop, and all remaining batches are skipped.
						if (errors.Count == 0)
						{
							finalErrors = true;
							break;
						}
						else
						{
							// Each returned index is classified: below -2 is fatal, exactly -2
							// counts as an error, and anything from -1 upward counts as ignored.
							// For example, errors {-1, -2, 3} give cntErrors 1 and cntIgnored 2.
							foreach ( int index in errors)
							{
								if (index < -2)
								{
									finalErrors = true;
									break;
								}
								else if (index < -1)
								{
									cntErrors++;
								}
								else
								{
									cntIgnored++;
								}
							}
							if (finalErrors)
								break;
						}
					}
				}
				if (finalErrors)
				{
					HasFatalErrors = true;
				}
				else
				{
					// Non-fatal errors still let the version be recorded, but only when the user
					// confirms; Cancel turns them into a fatal error.
					if (cntErrors > 0 && JcContext.MessageBoxOkCancelWarning(
						"Es sind Fehler aufgetreten. Wollen Sie dennoch die Änderungen an der Datenbank bestätigen?") != DialogResult.OK)
							HasFatalErrors = true;

					// The build and revision are written only after all batches were accepted, so
					// a failed run leaves the stored version at its old value.
					if (!HasFatalErrors)
					{
						int build = sysDb ? SysDbBuild : DataDbBuild;
						int revision = -1;
						if (sysDb)
						{
							revision = SysDbRevision;
							// ConfigCheck is updated before the database row is written; if that
							// update then fails, ConfigCheck still holds the new revision.
							ConfigCheck.SysDbRevision = revision;
						}
						else
						{
							revision = DataDbRevision;
							ConfigCheck.DataDbRevision = revision;
						}
						// The version update always comes from the "System" SQL collection, but it
						// runs on con, so for the Data database it runs on the Data connection;
						// DbIndex 0 marks System and 1 marks Data.
						JcSqlTextBuilder updateProjversion = JcContext.SqlCollection.Builder("update_projectversion", "System");
						updateProjversion.Variables.Add("DbBuild", build.ToString());
						updateProjversion.Variables.Add("DbRevision", revision.ToString());
						updateProjversion.Variables.Add("ProjectName", JcContext.ApplicationCaption);

						if (sysDb)
							updateProjversion.Variables.Add("DbIndex", "0");
						else
							updateProjversion.Variables.Add("DbIndex", "1");

						string statements = updateProjversion.ToString();

						try
						{
							errors = con.ExecuteNonQueryBatch(statements, JcErrorLevel.Error, true, true);
						}
						catch(JcException ex1)
						{
							HasFatalErrors = true;
							JcContext.MessageBoxOkError(ex1.FullMessage);
						}
						catch(Exception ex2)
						{
							HasFatalErrors = true;
							JcContext.MessageBoxOkError(ex2.Message);
						}
					}
				}
			}
			catch(JcException exc)
			{
				JcContext.MessageBoxOkError(exc.FullMessage);
				HasFatalErrors = true;
			}
			catch(Exception ex)
			{
				JcContext.MessageBoxOkError(ex.Message);
				HasFatalErrors = true;
			}
		}
		#region dumpData/targetInfo
		/// <summary>
		/// Stores the currently required Build of the Sys database as taken from 
		/// the target application configuration.
		/// </summary>
		/// <remarks>
		/// This is an operational variable
		/// </remarks>
		protected int currentSysDbBuild = 0;
		/// <summary>
		/// Stores the currently required Build of the Data database as taken from 
		/// the target application configuration.
		/// </summary>
		/// <remarks>
		/// This is an operational variable
		/// </remarks>
		protected int currentDataDbBuild = 0;
		/// <summary>
		/// Stores the currently required Revision of the Sys database as taken from 
		/// the target application configuration.
		/// </summary>
		/// <remarks>
		/// This is an operational variable
		/// </remarks>
		protected int currentSysDbRevision = -1;
		/// <summary>
		/// Stores the currently required Revision of the Data database as taken from 
		/// the target application configuration.
		/// </summary>
		/// <remarks>
		/// This is an operational variable
		/// </remarks>
		protected int currentDataDbRevision = -1;

		/// <summary>
		/// Stores the minimum required Build of the Sys database as specified by this object.
		/// </summary>
		/// <remarks>
		/// This is an operational variable
		/// </remarks>
		protected int requiredSysDbBuild = 0;
		/// <summary>
		/// Stores the minimum required Build of the Data database as specified by this object.
		/// </summary>
		/// <remarks>
		/// This is an operational variable
		/// </remarks>
		protected int requiredDataDbBuild = 0;

		private int sysDbBuild = 0;
		private int sysDbRevision = 0;
		private JcDbType sysDbType = JcDbType.Unknown;
		private string sysDbVersion = "";
		private string sysDescription = "";
		
		private int dataDbBuild = 0;
		private int dataDbRevision = 0;
		private JcDbType dataDbType = JcDbType.Unknown;
		private string dataDbVersion = "";
		private string dataDescription = "";


		private ArrayList sysSqls = new ArrayList();
		private ArrayList dataSqls = new ArrayList();
		private bool hasErrors = false;
		private bool hasFatalErrors = false;
		private bool executed = false;

		/// <summary>
		/// Stores the 
		/// <see cref="JcConfigCheck">JcConfigCheck</see> providing extensive information 
		/// about access to various resources of the framework as used by the target application.
		/// </summary>
		protected JcConfigCheck configCheck;

		/// <summary>
		/// Provides the Key of the applicable project.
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
		/// Provides the applicable Build of the Sys database.
		/// </summary>
		/// <example>
		/// For version 5.06.27, Build would be 506
		/// If the dump is supposed to updated the given build, its still called SysDbBuild</example>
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
		/// Provides the applicable Revision of the Sys database. Any dump operation is supposed to 
		/// bring the database up to this revision.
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
		/// Provides the applicable <see cref="JcDbType">type</see> of the Sys database. 
		/// Any dump operation is supposed to bring the database to this type.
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
		/// Provides the applicable version of the Sys database. 
		/// Any dump operation is supposed to bring the database up to this revision.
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
		/// Provides a free edit descripion of the target of the Sys database. 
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
		/// Provides the applicable Build of the Data database.
		/// </summary>
		/// <example>
		/// For version 5.06.27, Build would be 506
		/// If the dump is supposed to updated the given build, its still called DataDbBuild</example>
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
		/// Provides the applicable Revision of the Data database. Any dump operation is supposed to 
		/// bring the database up to this revision.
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
		/// Provides the applicable <see cref="JcDbType">type</see> of the Data database. 
		/// Any dump operation is supposed to bring the database to this type.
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
		/// Provides the applicable version of the Data database. 
		/// Any dump operation is supposed to bring the database up to this revision.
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
		/// Stores a free edit descripion of the target of the Data database. 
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
		/// Provides a description core description of the dump, suitable to be displayed 
		/// e.g. in error messages.
		/// </summary>
		/// <returns>
		/// A string composed from:
		/// <list type="bullet">
		/// <item><description>depending on target Db(s) <see cref="SysDescription">SysDescription</see> or 
		/// <see cref="DataDescription">DataDescription</see> or both.</description></item>
		/// <item><description>depending on target Db(s) <see cref="SysDbBuild">SysDbBuild</see>&lt;
		/// <see cref="SysDbRevision">SysDbRevision</see> or 
		/// <see cref="DataDbBuild">DataDbBuild</see>/<see cref="DataDbRevision">DataDbRevision</see> or both.</description></item>
		/// </list>
		/// </returns>
		public string Description()
		{
			string retVal = "";
			if (WorkOnSysDb)
			{
				retVal += SysDescription + "\n";
				retVal += "Build: " + SysDbBuild.ToString() + " Revision: " + SysDbRevision.ToString() + "\n";
			}
			if (WorkOnDataDb)
			{
				retVal += DataDescription + "\n";
				retVal += "Build: " + DataDbBuild.ToString() + " Revision: " + DataDbRevision.ToString() + "\n";
			}
			return retVal;
		}
		/// <summary>
		/// Provides an ArrayList holding the SQL(s) to execute inside the target Sys database.
		/// </summary>
		///
		public ArrayList SysSqls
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
		/// Provides an ArrayList holding the SQL(s) to execute inside the target Data database.
		/// </summary>
		///
		public ArrayList DataSqls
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
		/// Provides an alternative way to specify if a failure occurred
		/// in executing the dump (<see cref="HasFatalErrors">HasFatalErrors</see> is also a 
		/// straight forward way to check for this condition).
		/// </summary>
		///
		public bool HasErrors
		{
			get 
			{ 
				return hasErrors; 
			}
			set 
			{ 
				hasErrors = value; 
				// Clearing HasErrors also clears HasFatalErrors, and setting HasFatalErrors sets
				// HasErrors, so a fatal error never stands without an error. The two setters call
				// each other only when the flags are inconsistent, so the recursion ends.
				if (!hasErrors)
					HasFatalErrors = false;
			}
		}
		/// <summary>
		/// Provides a straight forward way to specify if a fatal failure occurred
		/// in executing the dump (<see cref="HasFatalErrors">HasFatalErrors</see> also a 
		/// non fatal failures as indicated by <see cref="HasErrors">HasErrors</see> will be indicated).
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
				if (hasFatalErrors)
					HasErrors = true;
			}
		}
		/// <summary>
		/// Stores if the dump has been attempted to be imported.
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
		#endregion dumpData/targetInfo

		#region XML 
		/// <summary>
		/// Reads the version information (project key and database meta information) of the dump.
		/// </summary>
		/// <param name="i">Provides an iterator positioned on the Version element.</param>
		protected void ReadVersionInfo(XPathNodeIterator i)
		{
			// Children are matched by element name; unknown elements are ignored, and if a name
			// repeats, the last one wins.
			XPathNodeIterator nodes = i.Current.SelectChildren("", "");
			if (nodes.Count == 0) 
				throw new JcException(JcErrorLevel.Error,"Das Version-Element de XmlDumps enthält keine Versionsinformation!");

			while(nodes.MoveNext())
			{
				string name = nodes.Current.Name;
				string val = nodes.Current.Value;
				switch(name)
				{
					case "ProjectKey":
						// The project key must match the running application exactly, or the whole
						// file is rejected.
						if(JcContext.ProjectKey != val)
							throw new JcException(JcErrorLevel.Error, "Der Xml" + DumpType.ToString() + " ist für Projekt " + val + " vorgesehen, diese Anwendung erfordert jedoch " + JcContext.ProjectKey );

						ProjectKey = val;
						break;
					case "Dbs":
						XPathNodeIterator dbnodes = nodes.Current.SelectChildren("Db", "");

						if (dbnodes.Count == 0)
							throw new JcException(JcErrorLevel.Error,"Das Dbs-Element des XmlDumps enthält keine Datenbank-Metainformationen!");

						bool hasSys = false;
						bool hasData = false;
						bool isSysDb = false;
						while(dbnodes.MoveNext())
						{
							string key = dbnodes.Current.GetAttribute("Key", "");
							switch(key)
							{
								case "System":
									isSysDb = true;
									hasSys = true;
									break;
								case "Data":
									isSysDb = false;
									hasData = true;
									break;
								default:
									throw new JcException(JcErrorLevel.Error, "Unbekannter Key des Db-Elementes " + key + "!");
							}

							// A dump reads metadata only for the databases chosen in
							// InitVersionRequirements; a patch reads every Db element it holds.
							if (DumpType == JcXmlDumpType.Dump)
							{
								if ((WorkOnSysDb && isSysDb) || (WorkOnDataDb && !isSysDb))
									ReadDbInfo(dbnodes, isSysDb);
							}
							else
							{
								// Patches are applied to all databases having meta data in the dump
								ReadDbInfo(dbnodes, isSysDb);
							}
						}

						if (DumpType == JcXmlDumpType.Dump)
						{
							if (WorkOnSysDb && !hasSys)
								throw new JcException(JcErrorLevel.Error,"XmlDump enthält keine Meta-Informationen zur Sys-Db");

							if (WorkOnDataDb  && !hasData)
								throw new JcException(JcErrorLevel.Error,"XmlDump enthält keine Meta-Informationen zur Data-Db");
						}
						else
						{
							// any patch is applicable to any database which is supplied with info
							WorkOnSysDb = hasSys;
							WorkOnDataDb = hasData;
						}
						break;
					default:
						break;
				}
			}

			// A Version element without a ProjectKey child fails here, because projectKey starts
			// out empty.
			if (ProjectKey == "")
				throw new JcException(JcErrorLevel.Error,"XML-SQL Datei enthält nicht alle erforderlichen Parameter.");

		}

		/// <summary>
		/// Reads the version (and other meta) information of a Db element from
		/// the XML dump file.
		/// </summary>
		/// <param name="source">Provides an iterator positioned on the Db element.</param>
		/// <param name="sysDb">Indicates if data better fall into the (target) Sys database's or the Data database's version info.</param>
		protected void ReadDbInfo(XPathNodeIterator source, bool sysDb)
		{
			// provides nodes below a specific Db node
			XPathNodeIterator nodes = source.Current.SelectChildren("", "");
			if (nodes.Count == 0) 
				throw new JcException(JcErrorLevel.Error,"Db-Element enthält keine Datenbank-Metainformation!");

			// go through all nodes below the passed source
			while (nodes.MoveNext())
			{
				string name = nodes.Current.Name;
				string val = nodes.Current.Value;
				switch(name)
				{
					case "DbBuild":
						// Convert.ToInt32 throws on non-numeric text; that escapes as a plain
						// exception, and the constructor's general catch wraps it.
						int ibuild = Convert.ToInt32(val);
						if (ibuild <= 0)
							throw new JcException(JcErrorLevel.Error,"Der Xml-" + DumpType.ToString() + " enthält einen den ungültugen Db-build Wert " + ibuild.ToString());
						
						if (sysDb)
							SysDbBuild = ibuild;
						else
							DataDbBuild = ibuild;

						int required = sysDb ? requiredSysDbBuild : requiredDataDbBuild;
						// do build checking, only if required build != 0
						if (required > 0 && ibuild != required)
						{
							string tgt = sysDb ? "Systemdaten" : "Anwendungsdaten";
							throw new JcException(JcErrorLevel.Error, tgt + " Build-Nummer der Datei (" + ibuild.ToString() + ") passt nicht zur aktuellen Programmversion (" + required.ToString() + ").");
						}
						break;
					case "DbRevision":
						int irevision = Convert.ToInt32(val);
						if (sysDb)
							SysDbRevision = irevision;
						else
							DataDbRevision = irevision;

						// A revision that is not above the current one means the patch was already
						// imported. For example, if the current revision is 12, patch revision 12
						// is rejected and 13 passes. A revision of 0 or less skips this check.
						if ( DumpType == JcXmlDumpType.Patch && irevision > 0)
						{
							int current = sysDb ? currentSysDbRevision : currentDataDbRevision;
							if (current >= irevision)
							{
								string tgt = sysDb ? "Systemdatenbank" : "Anwendungsdatenbank";
								throw new JcException(JcErrorLevel.Error, "Die Revisions-Nummer des Patches (" + irevision.ToString() + ") ist kleiner oder gleich der Revisionsnummer der " + tgt + " (" + current.ToString() + ").\nOffensichtlich wurde der Patch bereits importiert.");
							}
						}
						break;
					case "Description":
						string desc = val;
						if (sysDb)
							SysDescription = desc;
						else
							DataDescription = desc;

						break;
					case "DbType":
						JcDbType dbType = JcDbType.Unknown;
						try
						{
							// The type name is matched against JcDbType without regard to case.
							dbType = (JcDbType)Enum.Parse(typeof(JcDbType), val,true);
						}
						catch(Exception ex)
						{
							throw new JcException(JcErrorLevel.Error, "Der Xml" + DumpType.ToString() + " enthält eine ungültige Datenbank-Typangabe\n" + ex.Message);
						}
						if (sysDb)
							SysDbType = dbType;
						else
							DataDbType = dbType;
						break;
					case "DbVersion":
						string dbVersion = val;
						if (sysDb)
							SysDbVersion = dbVersion;
						else
							DataDbVersion = dbVersion;
						break;
					default:
						break;

				}
			}
		}
		private void ReadSql(XPathNodeIterator source, bool sysDb)
		{
			// expecting Batches or Sqls
			// Batch:	child of a Sql element of a certain Db attributed, which may have a DbBuild attribute
			//			indicating the Build of its context.
			// Sql:	child of a Batch element of a  certain Db attributed having no child elements at all
			while(source.MoveNext())
			{
				string name = source.Current.Name;
				if (name != "Batch")
						throw new JcException(JcErrorLevel.Error, "Sql-Abschnitt des XmlDumps enthält das ungültige Element " + name + "!");
					
				// The DbBuild attribute is required. Text that is missing or not a number leaves
				// build at -1 and is rejected below; 0 is a valid value.
				string buildText = source.Current.GetAttribute("DbBuild", "");
				int  build = -1;
				if (buildText != "") 
				{
					try 
					{
						build = Convert.ToInt32 (buildText); 
					} 
					catch {}
				}

				if (build < 0)
					throw new JcException(JcErrorLevel.Error, "Batch-Element enthält keinen oder einen einen ungültigen Db-Build Wert.");

				int dumpBuild = sysDb ? SysDbBuild : DataDbBuild;
				int currentBuild = sysDb ? currentSysDbBuild : currentDataDbBuild;

				// dumping requires checking context information
				if (DumpType == JcXmlDumpType.Dump)
				{
					// only for build values between current build 
					// required to dump build and  dump build 
					// 0 indicates that statements have unconditional relevance 
					if ( build == 0 || (build > currentBuild && build <= dumpBuild))
					{
						string sql = source.Current.Value;
						if (sysDb)
							SysSqls.Add(sql);
						else
							DataSqls.Add(sql);
					}
					else if (build > dumpBuild)
					{
						JcContext.MessageBoxOkWarning("Der XmlDump enthält Abfragen mit höherem Build als die Build-Nummer des Dumps!");
					}
				}
				// patches are context free
				else if (build == 0 || build == dumpBuild)
				{
					string sql = source.Current.Value;
					if (sysDb)
						SysSqls.Add(sql);
					else
						DataSqls.Add(sql);
				}
				else
					throw new JcException(JcErrorLevel.Error, "Sql-Abschnitt mit Buildnummer ungleich 0 oder " + dumpBuild.ToString() + " gefunden.");
			}
		}
		#endregion
	}

	/// <summary>
	/// XML based dump holding complete database definitions and/or data.
	/// </summary>
	public class JcXmlSqlDump : JcXmlSqlDumpBase
	{
		/// <summary>
		/// Provides the type of the Xml dump, always <see cref="JcXmlDumpType">Dump</see>.
		/// </summary>
		public override JcXmlDumpType DumpType
		{
			get 
			{
				return JcXmlDumpType.Dump; 
			}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fileName">Provides the full path to the xml file holding the dump.</param>
		/// <param name="check">
		/// Provides the <see cref="JcConfigCheck">JcConfigCheck</see> providing extensive information 
		/// about access to various resources of the framework as used by the target application.
		/// </param>
		public JcXmlSqlDump(string fileName, JcConfigCheck check)
			: base(fileName, check)
		{
		}
		/// <summary>
		/// Targets the databases which are to be configured and not yet configured properly,
		/// and takes their required and current builds and revisions from the configuration check.
		/// </summary>
		protected override void InitVersionRequirements()
		{
			JcConfigCheck check = ConfigCheck;
			// Only databases that are meant to be configured and whose status is not yet OK are
			// targeted.
			bool sysDb = check.ConfigureSysDb && !(check.SysDbConfigStatus == JcConfigStatus.OK);
			bool dataDb = check.ConfigureDataDb && !(check.DataDbConfigStatus == JcConfigStatus.OK);
			WorkOnSysDb = sysDb;
			WorkOnDataDb = dataDb;

			if (sysDb)
			{
				requiredSysDbBuild = check.RequiredSysDbBuild;
				currentSysDbBuild = check.CurrentSysDbBuild;
				currentSysDbRevision = check.SysDbRevision;
			}
			if (dataDb)
			{
				requiredDataDbBuild = check.RequiredDataDbBuild;
				currentDataDbBuild = check.CurrentDataDbBuild;
				currentDataDbRevision = check.DataDbRevision;
			}
		}
	}
}
