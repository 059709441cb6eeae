using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Data.Odbc;
using C1.Win.C1List;

namespace BelvaRia
{
	/// <summary>
	/// Diese Klasse stellt Methoden zur Verfügung, um bestimmte Prüfungen auf gültige
	/// Konfiguration der Applikationsdatenbank durchzuführen.
	/// </summary>
	public class JcConfigCheck
	{

		private bool configureSysDb;
		private bool configureDataDb;
		private JcDbConnection sysConnection;
		private JcDbConnection dataConnection;
		private bool userNotified;
		private bool sysDataSameConnection;
		private bool sysDataDifferentConnection;
		private bool sysDataSameUser;
		private JcDbParameterSet sysParameterSet;
		private JcDbParameterSet dataParameterSet;
		private string dumpFileName = "";
		private bool quiet;
		private bool setupMode;
		private bool allowUserConfig;
		private int requiredSysDbBuild;
		private int requiredDataDbBuild;
		private int currentSysDbBuild;
		private int currentDataDbBuild;
		private int sysDbRevision = -1;
		private int dataDbRevision = -1;
		private string sysDbKey = "SysDb";
		private string dataDbKey = "DataDb";
		private JcDbType sysDbType = JcDbType.Unknown;
		private JcDbType dataDbType = JcDbType.Unknown;
		private JcConfigStatus sysDbConfigStatus;
		private JcConfigStatus dataDbConfigStatus;
		private ArrayList configMessages = new ArrayList();
		private ArrayList  connectionRuleErrors = new ArrayList();
		
		private JcErrorLevel configErrorLevel;
		private string sysDbText = "System-Datenbank";
		private string dataDbText = "Anwendungsdatenbank";
		
		/// <summary>
		/// Parameterloser Konstruktor der Klasse.
		/// </summary>
		public JcConfigCheck()
		{
			// Includes the system database, and the data database only when the context uses it.
			InitProperties(true, JcContext.UseDataDb);
		}
		/// <summary>
		/// Konstruktor mit einer Gruppe von Parametern, die System- bzw. Applikationsdatenbank einschließen bzw. ausschließen.
		/// </summary>
		/// <param name="configureSys">gibt an, ob die Systemdatenbank geprüft werden soll</param>
		/// <param name="configureData">gibt an, ob die Applikationsdatenbank geprüft werden soll</param>
		public JcConfigCheck(bool configureSys, bool configureData)
		{
			InitProperties(configureSys, configureData);
		}

		/// <summary>
		/// Initialisiert die wichtigsten Eigenschaften der JcConfigCheck-Instanz.
		/// </summary>
		/// <param name="configureSys">gibt an, ob die Systemdatenbank geprüft werden soll</param>
		/// <param name="configureData">gibt an, ob die Applikationsdatenbank geprüft werden soll</param>
		protected virtual void InitProperties(bool configureSys, bool configureData)
		{
			// Defaults: user configuration is allowed, dialogs are shown, and the required builds
			// come from the license version information.
			bool allowUserConfig = true;
			bool quiet = false;
			int requiredSysDbBuild =	JcContext.License.VersionInfo.DbBuild;
			int requiredDataDbBuild = JcContext.License.VersionInfo.DataDbBuild;

			InitProperties(configureSys, configureData, allowUserConfig, 
							quiet, requiredSysDbBuild, requiredDataDbBuild, "");
		}

		/// <summary>
		/// Konstruktor mit einer Gruppe von Parametern, die System- bzw. Applikationsdatenbank einschließen bzw. ausschließen
		/// sowie eine Vielzahl weiterer, ausführlich dokumentierter Parameterwerte hat.
		/// </summary>
		/// <param name="configureSys">gibt an, ob die Systemdatenbank geprüft werden soll</param>
		/// <param name="configureData">gibt an, ob die Applikationsdatenbank geprüft werden soll</param>
		/// <param name="allowUserConfig">gibt an, ob der Benutzer über den Konfigurationsdialog Datenbankverbindungsinformationen eingeben darf</param>
		/// <param name="quiet">gibt an, ob alle Dialoge unterdrückt werden sollen.</param>
		/// <param name="requiredSysDbBuild">die Buildnummer der zur Anwendungsversion gehörigen System-DB</param>
		/// <param name="requiredDataDbBuild">die Buildnummer der zur Anwendungsversion gehörigen Applikations-DB</param>
		/// <param name="dumpFileName">Falls der Anwender die Datenbankinformationen dumpen will, kann über diese Eigenschaft ein Pfad und Dateiname vorgesehen werden.</param>
		public JcConfigCheck(bool configureSys, bool configureData, bool allowUserConfig, 
			bool quiet, int requiredSysDbBuild, int requiredDataDbBuild, string dumpFileName)
		{
			InitProperties(configureSys, configureData, allowUserConfig, 
				quiet, requiredSysDbBuild, requiredDataDbBuild, dumpFileName);
		}

		/// <summary>
		/// Initialisiert die vielfältigen Eigenschaften der JcConfigCheck-Instanz.
		/// Wichtig: InitProperties() zu überschreiben und von der geerbten Methode aufzurufen.
		/// </summary>
		/// <param name="configureSys">gibt an, ob die Systemdatenbank geprüft werden soll</param>
		/// <param name="configureData">gibt an, ob die Applikationsdatenbank geprüft werden soll</param>
		/// <param name="allowUserConfig">gibt an, ob der Benutzer über den Konfigurationsdialog Datenbankverbindungsinformationen eingeben darf</param>
		/// <param name="quiet">gibt an, ob alle Dialoge unterdrückt werden sollen.</param>
		/// <param name="requiredSysDbBuild">die Buildnummer der zur Anwendungsversion gehörigen System-DB</param>
		/// <param name="requiredDataDbBuild">die Buildnummer der zur Anwendungsversion gehörigen Applikations-DB</param>
		/// <param name="dumpFileName">Falls der Anwender die Datenbankinformationen dumpen will, kann über diese Eigenschaft ein Pfad und Dateiname vorgesehen werden.</param>
		protected virtual void InitProperties(bool configureSys, bool configureData, bool allowUserConfig, 
			bool quiet, int requiredSysDbBuild, int requiredDataDbBuild, string dumpFileName)
		{
			// Context switches take priority over the caller's wishes, so a database the context
			// does not use is never checked.
			if (!JcContext.UseSystemConnection) 
			{
				configureSys = false;
			}
			if (!JcContext.UseDataDb && !JcContext.UseDataConnection) 
			{
				configureData = false;
			}

			this.configureSysDb = configureSys;
			this.configureDataDb = configureData;
			this.allowUserConfig = allowUserConfig;
			this.quiet = quiet;
			// An excluded database always gets a required build of zero, and a zero there means
			// only the connection is tested.
			this.requiredSysDbBuild = configureSys ? requiredSysDbBuild : 0;
			this.requiredDataDbBuild = configureData ? requiredDataDbBuild : 0;
			// A dump file name is only derived when at least one build check will run; otherwise
			// it stays empty.
			if (this.requiredSysDbBuild > 0 || this.requiredDataDbBuild > 0) 
			{
				this.dumpFileName = (dumpFileName == "") ? this.GetDumpFileName() : dumpFileName;
			}
		}

		/// <summary>
		/// Definiert das Verhalten der Klasse bezüglich der Systemdatenbank.
		/// </summary>
		public bool ConfigureSysDb
		{
			get
			{
				return this.configureSysDb;
			}
		}
		/// <summary>
		/// Definiert das Verhalten der Klasse bezüglich der Applikationsdatenbank.
		/// </summary>
		public bool ConfigureDataDb 
		{
			get 
			{
				return this.configureDataDb;
			}
		}

		/// <summary>
		/// Definiert die Datenbankverbindung bezüglich der Systemdatenbank.
		/// </summary>
		public virtual JcDbConnection SysConnection 
		{
			get 
			{
				return this.sysConnection;
			}
			// A new connection resets the notification flag and replaces the parameter set with
			// one taken from the connection, so the two stay in step. Assigning null also drops
			// the parameter set.
			set 
			{
				this.sysConnection = value;
				if (value != null) 
				{
					this.UserNotified = false;
					JcDbParameterSet parSet = value.CreateParameterSet();
					this.SysParameterSet = parSet;
				} 
				else 
				{
					this.SysParameterSet = null;
				}
			}
		}
		/// <summary>
		/// Definiert die Datenbankverbindung bezüglich der Applikationsdatenbank.
		/// </summary>
		public virtual JcDbConnection DataConnection 
		{
			get 
			{
				return this.dataConnection;
			}
			set 
			{
				this.dataConnection = value;
				if (value != null) 
				{
					this.UserNotified = false;
					JcDbParameterSet parSet = value.CreateParameterSet();
					this.DataParameterSet = parSet;
				} 
				else 
				{
					this.DataParameterSet = null;
				}
			}
		}

		/// <summary>
		/// Gibt an, ob der Anwender über eine vorliegende Fehlkonfiguration unterrichtet wurde.
		/// </summary>
		public bool UserNotified
		{
			get{ return this.userNotified;}
			set{ this.userNotified = value;}
		}

		/// <summary>
		/// Gibt an, ob System- und Applikationsdatenbank vom Typ SQL Server auf ein und demselben
		/// Server untergebracht sein sollen. Es muss <c>ConfigureDataDb == true</c> sein.
		/// Anwendungsbeispiel: sys.asset, data.asset
		/// </summary>
		public bool SysDataSameConnection
		{
			get
			{
				return this.sysDataSameConnection;
			}
			set
			{
				this.sysDataSameConnection = value;
			}
		}

		/// <summary>
		/// Gibt an, ob System- und Applikationsdatenbank vom Typ SQL Server auf verschiedenen
		/// Servern untergebracht sein dürfen. Es muss <c>ConfigureDataDb == true</c> sein.
		/// </summary>
		public bool SysDataDifferentConnection
		{
			get
			{
				return this.sysDataDifferentConnection;
			}
			set
			{
				this.sysDataDifferentConnection = value;
			}
		}

		/// <summary>
		/// Gibt an, ob der Datenbank-User, der auf die Systemdatenbank zugreift, derselbe sein muss
		/// wie für die Applikationsdatenbank vom Typ SQL Server.
		/// Es muss <c>ConfigureDataDb == true</c> sein.
		/// </summary>
		public bool SysDataSameUser
		{
			get
			{
				return this.sysDataSameUser;
			}
			set
			{
				this.sysDataSameUser = value;
			}
		}

		/// <summary>
		/// Erzeugt eine Instanz von JcDbParameterSet.
		/// Wichtig: überschreibe NewParameterSet(), falls Instanzen eigener Klassen benötigt werden.
		/// </summary>
		/// <param name="type">Bezeichnet den Datenbanktyp, für den ein Klasseninstanz nach
		/// dem Stratagy-Pattern erzeugt werden muss.</param>
		/// <returns>eine neue Instanz von <see cref="JcDbParameterSet">JcDbParameterSet</see></returns>
		protected virtual JcDbParameterSet NewParameterSet(JcDbType type)
		{
			JcDbParameterSet result;
			switch (type) 
			{
				case JcDbType.MsSql:
					result = new JcSqlParameterSet();
					break;
				case JcDbType.MySql:
					result = new JcMySqlParameterSet();
					break;
				case JcDbType.OleDb:
					result = new JcOleDbParameterSet();
					break;
				case JcDbType.Oracle:
					result = new JcOracleParameterSet();
					break;
				default:
					throw new JcException(JcErrorLevel.Error, 
						"Der Datenbanktyp wurde für die gewählte Verbindung nicht gesetzt.");
			}
			return result;
		}
		/// <summary>
		/// Erzeugt eine Instanz von JcDbParameterSet.
		/// </summary>
		/// <param name="sysDb">bezeichnet, ob der Connection String für die Systemdatenbank erzeugt werden soll</param>
		/// <param name="loadFromSettings">Jeder DB-Param-Key wird mittels next Parameterposition aus der applikationsabhängigen App.config geladen.</param>
		/// <param name="readFromRegistry">Jeder DB-Param-Key wird aus der Registry geladen (Konfigdb - Custom Layer wird überlagert)</param>
		/// <returns>ParameterSet</returns>
		public virtual JcDbParameterSet CreateParameterSet(bool sysDb, bool loadFromSettings, bool readFromRegistry)
		{
			// Returns null for a database that is not included. An unset database type throws in
			// NewParameterSet.
			JcDbParameterSet result = null;
			bool createSet = true;
			if (sysDb && !this.ConfigureSysDb) 
			{
				createSet = false;
			} 
			else if (!sysDb && !this.ConfigureDataDb) 
			{
				createSet = false;
			}
			if (createSet) 
			{
				JcDbType dbType = sysDb ? this.SysDbType : this.dataDbType;
                // Uses the dataDbType field directly; this differs from the system branch only in
                // bypassing the virtual-free property.
                result = NewParameterSet(dbType);
				if (result != null) 
				{
					result.DbKey = sysDb ? this.SysDbKey : this.DataDbKey;
					if (loadFromSettings) 
					{	
						result.ReadFromRegistry = readFromRegistry;
						result.LoadFromSettings();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Definiert die vollständige Sammlung der Datenbankparameter für die Systemdatenbank.
		/// </summary>
		public JcDbParameterSet SysParameterSet
		{
			get
			{
				return this.sysParameterSet;
			}
			set
			{
				this.sysParameterSet = value;
			}
		}

		/// <summary>
		/// Definiert die vollständige Sammlung der Datenbankparameter für die Applikationsdatenbank.
		/// </summary>
		public JcDbParameterSet DataParameterSet
		{
			get
			{
				return this.dataParameterSet;
			}
			set
			{
				this.dataParameterSet = value;
			}
		}

		/// <summary>
		/// Gibt an, ob ein Dialog angezeigt wird, der darauf hinweist, dass die Datenbankkonfiguration verbessert werden soll.
		/// </summary>
		public bool Quiet
		{
			get
			{
				return this.quiet;
			}
			set
			{
				this.quiet = value;
			}
		}

		/// <summary>
		/// Gibt an, ob der Modus SetupMode=true unterstützt wird.
		/// </summary>
		public bool SetupMode
		{
			get
			{
				return this.setupMode;
			}
			set
			{
				this.setupMode = value;
			}
		}

		/// <summary>
		/// Diese Methode wird innerhalb von InitProperties() aufgerufen, sobald beim Ersteinstieg in
		/// die Anwendung anhand eines positiven RequiredDbBuildNumbers entschieden wird,
		/// dass eine möglicherweise nicht konsistente Datenbank vorliegt. Der Fällung einer
		/// Entscheidung geht ein automatischer Konfigurationscheck voraus.
		/// </summary>
		protected virtual string GetDumpFileName()
		{
			// Replaces the extension in the executable's full path, so a path such as
			// C:\App\Tool.exe becomes C:\App\Tool.dump.xml. Replace acts on every occurrence of
			// the extension text in the path, not only the last one.
			FileInfo info = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
			string ext = info.Extension;
			string name = info.FullName.Replace(ext, "");
			string result = name + ".dump.xml";
			return result;
		}
		/// <summary>
		/// Gibt an, ob der Anwender Datenbankinformationen erfassen und/oder korrigierne darf.
		/// </summary>
		public bool AllowUserConfig
		{
			get
			{
				return this.allowUserConfig;
			}
			set
			{
				this.allowUserConfig = value;
			}
		}
		/// <summary>
		/// Falls der Anwender die Datenbankinformationen dumpen will, kann
		/// über diese Eigenschaft der Pfad und Dateiname des Dumpfiles angegeben werden.
		/// </summary>
		public string DumpFileName
		{
			get
			{
				return this.dumpFileName;
			}
			set 
			{
				this.dumpFileName = value;
			}
		}
		/// <summary>
		/// Gibt die Buildnummer der System-DB an, die zur Anwendungsversion gehört.
		/// </summary>
		public int RequiredSysDbBuild
		{
			get
			{
				return this.requiredSysDbBuild;
			}
			set
			{
				this.requiredSysDbBuild = value;
			}
		}
		/// <summary>
		/// Gibt die Buildnummer der Daten-DB an, die zur Anwendungsversion gehört.
		/// </summary>
		public int RequiredDataDbBuild
		{
			get
			{
				return this.requiredDataDbBuild;
			}
			set
			{
				this.requiredDataDbBuild = value;
			}
		}
		/// <summary>
		/// Gibt die aktuelle Buildnummer der System-DB an.
		/// </summary>
		public int CurrentSysDbBuild
		{
			get
			{
				return this.currentSysDbBuild;
			}
			set
			{
				this.currentSysDbBuild = value;
			}
		}
		/// <summary>
		/// Gibt die aktuelle Buildnummer der Daten-DB an.
		/// </summary>
		public int CurrentDataDbBuild
		{
			get
			{
				return this.currentDataDbBuild;
			}
			set
			{
				this.currentDataDbBuild = value;
			}
		}
		/// <summary>
		/// Endversion der System-DB-Objekte im gleichen Format wie die Buildnummer (x.x.x)
		/// </summary>
		public int SysDbRevision 
		{
			get 
			{
				return this.sysDbRevision;
			}
			set 
			{
				this.sysDbRevision = value;
			}
		}
		/// <summary>
		/// Endversion der DB-Objekte im gleichen Format wie die Buildnummer (x.x.x)
		/// </summary>
		public int DataDbRevision 
		{
			get 
			{
				return this.dataDbRevision;
			}
			set 
			{
				this.dataDbRevision = value;
			}
		}

		/// <summary>
		/// Bestimmt den TAG, den die JcDbParameterSet-Instanz enthalten muss.
		/// Ist in der Klasse JcConfigCheck vorbelegt.
		/// </summary>
		public string SysDbKey
		{
			get
			{
				return this.sysDbKey;
			}
			set
			{
				this.sysDbKey = value;
			}
		}
		/// <summary>
		/// Bestimmt den Parameter-TAG für ParameterSets,
		/// die jeder Datenbankkonfiguration zugeordnet sind - hier Applikationsdatenbank.
		/// Ist in der Klasse JcConfigCheck vorbelegt.
		/// </summary>
		public string DataDbKey
		{
			get
			{
				return this.dataDbKey;
			}
			set
			{
				this.dataDbKey = value;
			}
		}
		/// <summary>
		/// Tatsächlicher Typ der Systemdatenbank.
		/// </summary>
		public JcDbType SysDbType
		{
			get
			{
				return this.sysDbType;
			}
			set
			{
				this.sysDbType = value;
			}
		}
		/// <summary>
		/// Tatsächlicher Typ der Applikationsdatenbank.
		/// </summary>
		public JcDbType  DataDbType
		{
			get
			{
				return this.dataDbType;
			}
			set
			{
				this.dataDbType = value;
			}
		}

		/// <summary>
		/// Konfigurationsstatus der Systemdatenbank.
		/// </summary>
		public JcConfigStatus SysDbConfigStatus
		{
			get
			{
				return this.sysDbConfigStatus;
			}
			set
			{
				this.sysDbConfigStatus = value;
			}
		}
		/// <summary>
		/// Konfigurationsstatus der Applikationsdatenbank.
		/// </summary>
		public JcConfigStatus DataDbConfigStatus
		{
			get
			{
				return this.dataDbConfigStatus;
			}
			set
			{
				this.dataDbConfigStatus = value;
			}
		}
		/// <summary>
		/// Schlechtester Konfigurationszustand für das CheckObjekt unter Berücksichtigung
		/// eventueller Ausschlüsse!
		/// </summary>
		public virtual JcConfigStatus ConfigStatus
		{
			// For each included database, returns the worse status: a data status other than OK
			// replaces the system status, and an OK data status is used only if nothing else was
			// set. Returns Unknown when neither database is included.
			get
			{
				JcConfigStatus result = JcConfigStatus.Unknown;
				if (this.ConfigureSysDb) 
				{
					result = this.SysDbConfigStatus;
				}
				if (this.ConfigureDataDb) 
				{
					JcConfigStatus tmp = this.DataDbConfigStatus;
					if ((tmp != JcConfigStatus.OK) || (result == JcConfigStatus.Unknown)) 
					{
						result = tmp;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Falls der Konfigurationsstatus nicht in Ordnung ist, stehen hier Beschreibungen der einzelnen
		/// Problempunkte zu Verfügung.
		/// </summary>
		public ArrayList ConfigMessages
		{
			get
			{
				return this.configMessages;
			}
			set
			{
				this.configMessages = value;
			}
		}

		/// <summary>
		/// Löscht alle Tmp-Eigenschaften, die zur Konfigurations-
		/// kontrolle notwendig sind.
		/// </summary>
		protected virtual void ResetConfigStatus()
		{
			// Must run before each check, because messages, rule errors and the error level
			// accumulate during CheckDbStatus.
			this.ConfigMessages.Clear();
			this.ConnectionRuleErrors.Clear();
			this.SysDbConfigStatus = JcConfigStatus.Unknown;
			this.DataDbConfigStatus = JcConfigStatus.Unknown;
			this.ConfigErrorLevel = JcErrorLevel.Quiet;
			this.SysDbRevision = -1;
			this.DataDbRevision = -1;
			this.UserNotified = false;
		}

		/// <summary>
		/// Ermittelt den Konfigurationsstatus für den Check. Evtl. will der Benutzer die
		/// Konfiguration vornehmen - dann wird ein modaler Dialog in Gang gesetzt.
		/// </summary>
		public void CheckStatus()
		{
			bool runDialog = this.AllowUserConfig;
			this.CheckStatus(runDialog);
		}
		/// <summary>
		/// Ermittelt den Konfigurationsstatus für den Check. Evtl. will der Benutzer die
		/// Konfiguration vornehmen - dann wird ein modaler Dialog in Gang gesetzt.
		/// </summary>
		/// <param name="runDialog">Falls Fehler festgestellt wurden, zeige den Konfigurationsdialog.</param>
		public virtual void CheckStatus(bool runDialog)
		{
			this.ResetConfigStatus();

			if (this.ConfigureSysDb)
			{
				this.CheckSysDbStatus();
			}

			if (this.ConfigureDataDb) 
			{
				this.CheckDataDbStatus();
			}

			this.HandleMisconfiguration(runDialog);
		}

		/// <summary>
		/// Prüft den Konfigurationszustand der System-Datenbank.
		/// </summary>
		public void CheckSysDbStatus() 
		{
			this.CheckDbStatus(true);
		}

		/// <summary>
		/// Prüft den Konfigurationszustand der Applikations-Datenbank.
		/// </summary>
		public void CheckDataDbStatus() 
		{
			this.CheckDbStatus(false);
		}

		/// <summary>
		/// Gibt den schlechtesten Prüfstatus für die Datenbankkonfiguration an.
		/// </summary>
		protected JcErrorLevel ConfigErrorLevel 
		{
			get 
			{
				return this.configErrorLevel;
			}
			set 
			{
				this.configErrorLevel = value;
			}
		}

		/// <summary>
		/// Kontrolliert die Connection zu einer Datenbank.
		/// </summary>
		/// <param name="sysDb">gibt an, ob die System- oder Anwendungsdatenbank zu prüfen ist</param>
		protected void CheckDbStatus(bool sysDb) 
		{

			bool newConnection = false;
			if (sysDb) 
			{
				if (this.SysConnection == null) 
				{
					newConnection = true;
				}
			} 
			else 
			{
				if (this.DataConnection == null) 
				{
					newConnection = true;
				}
			}
			if (newConnection) 
			{
				this.InitConnection(sysDb, false);
			}
			// Opens and closes the connection once; a connection built here that cannot be reached
			// gets a second attempt below with parameters read from the registry.
			JcConfigStatus status = this.ConnectionStatus(sysDb);
			// The old parameter set is cleared first so that InitConnection creates a new set
			// instead of reusing the one that just failed. Status is measured again after this
			// retry with the registry parameters.
			if (newConnection && (status == JcConfigStatus.NoConnection)) 
			{
				if (sysDb) 
				{
					this.SysParameterSet = null;
				} 
				else 
				{
					this.DataParameterSet = null;
				}
				this.InitConnection(sysDb, true);
				status = this.ConnectionStatus(sysDb);
			}
			// The connection rules compare the system and data connections, so they are only
			// checked for the data database and only once it is reachable.
			if (!sysDb && (status == JcConfigStatus.OK)) 
			{
				status = this.ConnetionRuleStatus();
			}
			int requiredBuild = sysDb ? this.RequiredSysDbBuild : this.RequiredDataDbBuild;
			// A required build of zero means only the connection is tested; the schema query runs
			// only when a positive build is expected.
			if ((status == JcConfigStatus.OK) && (requiredBuild > 0)) 
			{
				status = this.DatabaseStatus(sysDb);
			}
			if (sysDb) 
			{
				this.SysDbConfigStatus = status;
			} 
			else 
			{
				this.DataDbConfigStatus = status;
			}
			if (status != JcConfigStatus.OK) 
			{
				string msg = "";
				JcErrorLevel msgLevel = JcErrorLevel.Quiet;
				string dbText = sysDb ? this.SysDbText : this.DataDbText;
				switch (status) 
				{
					case JcConfigStatus.NewerStructure:
						msg = String.Format("Sie greifen mit einer älteren Programmversion auf die {0} zu.", dbText);
						msgLevel = JcErrorLevel.Error;
						break;
					case JcConfigStatus.OlderStructure:
						if (!sysDb) 
						{
							msg = "Bevor Sie die Datenbank verwenden können, müssen Sie die Datenbankobjekte auf die aktuelle Version aktualisieren.";
						} 
						else 
						{
							msg = "Bevor Sie mit der Anwendung arbeiten können, müssen Sie die erforderlichen Datenbankobjekte auf die aktuelle Version aktualisieren.";
						}
						msgLevel = JcErrorLevel.Warning;
						break;
					case JcConfigStatus.NotConfigured:
						msg = String.Format("Die {0} ist noch nicht konfiguriert.", dbText);
						msgLevel = JcErrorLevel.Information;
						break;
					case JcConfigStatus.NoConnection:
						msg = String.Format("Die Verbindung mit der {0} konnte nicht hergestellt werden.", dbText);
						msgLevel = JcErrorLevel.Warning;
						break;
					case JcConfigStatus.ConnectionRuleViolation:
						// The individual rule failures are kept in ConnectionRuleErrors and
						// appended after these messages when the user is notified.
						msg = "Die Verbindungen sind nicht richtig konfiguriert.\n";
						msgLevel = JcErrorLevel.Warning;
						break;
					case JcConfigStatus.NoStructure:
						msg = String.Format("Die {0} muss installiert werden.", dbText);
						msgLevel = JcErrorLevel.Warning;
						break;
					case JcConfigStatus.Unknown:
						msg = String.Format("Konfigurationsstatus der {0} konnte nicht ermittelt werden!", dbText);
						break;
				}
				if (msg.Length > 0) 
				{
					this.ConfigMessages.Add(msg);
				}
				// Keeps the worst level across both databases, because HandleMisconfiguration
				// chooses the message box type from it. Unknown adds a message but leaves the
				// level unchanged.
				if (msgLevel > this.ConfigErrorLevel) 
				{
					this.ConfigErrorLevel = msgLevel;
				}
			}
		}

		/// <summary>
		/// Wenn die Konfiguration Schwachstellen hat, wird in dieser Methode
		/// für Abhilfe gesorgt.
		/// </summary>
		/// <param name="runDialog">Soll der Dialog mit den Konfigurationsmöglichkeiten direkt etabliert werden?</param>
		protected virtual void HandleMisconfiguration(bool runDialog) 
		{
			// Notifies the user at most once per check; ResetConfigStatus clears UserNotified, and
			// so does assigning a new connection.
			if (this.ConfigStatus != JcConfigStatus.OK) 
			{
				if (!this.UserNotified) 
				{
					string msg = "Nicht identifizierte Fehlkonfiguration!";
					if (this.ConfigMessages.Count > 0) 
					{
						msg = "";
						foreach (object o in this.ConfigMessages) 
						{
							msg += o.ToString() + "\n";
						}
						// Rule errors are appended only when there is at least one message, which
						// is always the case for a rule violation because CheckDbStatus adds one.
						foreach (object o in this.ConnectionRuleErrors) 
						{
							msg += o.ToString() + "\n";
						}
					}
					DialogResult dlgRes;
					// With runDialog, the wizard opens right away in quiet mode; otherwise the
					// user is asked first. Without runDialog, only a message box of the matching
					// level is shown.
					if (runDialog) 
					{
						dlgRes = DialogResult.OK;
						if (!this.Quiet && !this.UserNotified) 
						{
							if (msg != "") 
							{
								msg += "\nSoll der Konfigurationsassistent geöffnet werden?";
								dlgRes = JcContext.MessageBoxOkCancelQuestion(msg);
							} 
							else 
							{
								dlgRes = DialogResult.OK;
							}
						}
						if (dlgRes == DialogResult.OK) 
						{
                            this.EditConfiguration();
						}
					} 
					else 
					{
						if (!this.Quiet && !this.UserNotified) 
						{
							switch (this.ConfigErrorLevel) 
							{
								case JcErrorLevel.Error:
									JcContext.MessageBoxOkError(msg);
									break;
								case JcErrorLevel.Warning:
									JcContext.MessageBoxOkWarning(msg);
									break;
								case JcErrorLevel.Information:
									JcContext.MessageBoxOkInformation(msg);
									break;
							}
						}
					}
					// Set even when nothing was shown, such as in quiet mode, so the same check
					// does not notify twice.
					this.UserNotified = true;
				}
			}
		}

		/// <summary>
		/// Falls notwendig, erzeugt diese Methode eine neue Instanz der Klasse JcDbConnection oder Subklasse 
		/// anhand des als JcParameterSet übergebenen Setzung,
		/// ohne dabei die Datenbankverbindung zu öffnen.
		/// </summary>
		/// <param name="parSet">gibt die zu verwendenden Verbindungsparamater an</param>
		protected virtual JcDbConnection NewConnection(JcDbParameterSet parSet)
		{
			JcDbConnection result;
			if (parSet is JcSqlParameterSet) 
			{
				// The MySQL check comes first inside the SQL branch, because a MySQL parameter set
				// is also accepted as a SQL Server parameter set here.
				if (parSet is JcMySqlParameterSet) 
				{
					result = new JcMySqlConnection(parSet);
				} 
				else 
				{
					result = new JcSqlConnection(parSet);
				}
			} 
			else if (parSet is JcOracleParameterSet) 
			{
				result = new JcOracleConnection(parSet);
			} 
			else if (parSet is JcOleDbParameterSet) 
			{
				result = new JcOleDbConnection(parSet);
			} 
			else 
			{
				result = new JcDbConnection(parSet);
			}
			return result;
		}

		/// <summary>
		/// Falls notwendig, erzeugt diese Methode eine neue Instanz von SqlConnection bzw.
		/// OleDbConnection anhand eines als JcParameterSet übergebenen Setzung,
		/// ohne dabei die Datenbankverbindung zu öffnen.
		/// </summary>
		/// <param name="sysDb">gibt an, ob die Verbindungsparameter zur Systemdatenbank gehören</param>
		/// <param name="readFromRegistry">gibt an, ob die Verbindungsparameter in der Registry vorliegen und geholt werden sollen</param>
		protected virtual void InitConnection(bool sysDb, bool readFromRegistry) 
		{
			// CreateParameterSet returns null for an excluded database, so this method assumes it
			// is only called for included databases.
			JcDbParameterSet parSet = sysDb ? this.SysParameterSet : this.DataParameterSet;
			if (parSet == null) 
			{
				parSet = this.CreateParameterSet(sysDb, true, readFromRegistry);
				if (parSet != null) 
				{
					if (sysDb) 
					{
						this.SysParameterSet = parSet;
					} 
					else 
					{
						this.DataParameterSet = parSet;
					}
				}
			}
			// An incomplete set yields no connection, but the set is kept so ConnectionStatus can
			// report NotConfigured and the wizard can fill it in.
			if (parSet.Complete()) 
			{
                JcDbConnection newConnection = this.NewConnection(parSet);
				if (newConnection != null) 
				{
					if (sysDb) 
					{
						this.SysConnection = newConnection;
					} 
					else 
					{
						this.DataConnection = newConnection;
					}
				}
			}
			else 
			{
				if (sysDb) 
				{
					this.SysConnection = null;
					this.SysParameterSet = parSet;
				} 
				else 
				{
					this.DataConnection = null;
					this.DataParameterSet = parSet;
				}
			}
		}

		/// <summary>
		/// Falls notwendig, erzeugt diese Methode eine neue Instanz von SqlConnection bzw.
		/// OleDbConnection für die für System- und Applikationsdatenbank zu verwendenden
		/// Verbindungsparameter,
		/// ohne dabei die Datenbankverbindung zu öffnen.
		/// </summary>
		protected virtual void InitConnection() 
		{
			if (this.ConfigureSysDb) 
			{
				this.InitConnection(true, false);
			}
			if (this.ConfigureDataDb) 
			{
				this.InitConnection(false, false);
			}
		}

		/// <summary>
		/// Ermittelt den Verbindungsstatus für eine Datenbank.
		/// </summary>
		/// <param name="sysDb">gibt an, ob die System- oder Anwendungsdatenbank zu prüfen ist</param>
		/// <returns>Fehlermeldung</returns>
		public virtual JcConfigStatus ConnectionStatus(bool sysDb)
		{
			JcConfigStatus result = JcConfigStatus.Unknown;
			try 
			{
				JcDbConnection con;
				if (sysDb) 
				{
					con = this.SysConnection;
				} 
				else 
				{
					con = this.DataConnection;
				}
				// With no connection and complete parameters, the result stays Unknown.
				if (con == null) 
				{
					JcDbParameterSet parSet = sysDb ? this.SysParameterSet : this.DataParameterSet;
					if ((parSet == null) || (!parSet.Complete())) 
					{
						result = JcConfigStatus.NotConfigured;
					}
				}
				if (con != null) 
				{
						con.Open();
						con.Close();
						result = JcConfigStatus.OK;
				}
			} 
			catch (Exception e) 
			{
				result = JcConfigStatus.NoConnection;
				JcContext.MessageBoxOkWarning(e.Message);
			}
			return result;
		}

		/// <summary>
		/// Listen - in der alle Fehler bei der Konfigurationskontrolle protokolliert werden.
		/// </summary>
		public ArrayList ConnectionRuleErrors
		{
            get
			{
				return this.connectionRuleErrors;
			}
			set
			{
				this.connectionRuleErrors = value;
			}
		}

		/// <summary>
		/// Validiert die Konfiguration bezüglich verschiedener, von außen setzbarer Rules
		/// und gibt einen von JcConfigStatus abgeleiteten Konfigurationsstatus zurück.
		/// </summary>
		/// <returns>Konfigurationsstatus</returns>
		public JcConfigStatus ConnetionRuleStatus()
		{
			JcConfigStatus result = JcConfigStatus.OK;
			JcDbConnection dataCon = null;
			// For a database that is not included, the connection already held by the context
			// stands in, so rules still apply against the live connection.
			if (this.ConfigureDataDb) 
			{
				if (this.DataConnection != null) 
				{
					dataCon = this.DataConnection;
				}
			}
			else 
			{
				if (JcContext.DataConnection != null) 
				{
					dataCon = JcContext.DataConnection;
				}
			}
			if (dataCon != null) 
			{
				JcDbConnection sysCon = null;
				if (this.ConfigureSysDb) 
				{
					if (this.SysConnection != null) 
					{
						sysCon = this.SysConnection;
					}
				}
				else 
				{
					sysCon = JcContext.Connection;
				}
				if (sysCon != null) 
				{
					if (!this.ConnectionRulesMatched(sysCon, dataCon)) 
					{
						result = JcConfigStatus.ConnectionRuleViolation;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Applies every enabled rule and records one message per rule that fails, so several
		/// failures are all reported. If both SysDataSameConnection and SysDataDifferentConnection
		/// are set, they contradict each other and the result is always false.
		/// </summary>
		protected virtual bool ConnectionRulesMatched(JcDbConnection sysCon, JcDbConnection dataCon) 
		{
			bool result = true;
			bool matched;
			if (this.SysDataSameConnection) 
			{
				matched = (sysCon.ParametersEqual(dataCon));
				if (!matched) 
				{
					this.ConnectionRuleErrors.Add("Es wird dieselbe Datenbank für Daten und Systemverbindung erwartet.");
				}
				result = result && matched;
			}
			if (this.SysDataDifferentConnection) 
			{
				matched = (!sysCon.ParametersEqual(dataCon));
				if (!matched) 
				{
					this.ConnectionRuleErrors.Add("Es müssen getrennte Datenbanken für System- und Anwendungsdaten verwendet werden.");
				}
				result = result && matched;
			}
			if (this.SysDataSameUser) 
			{
				// Compares both user name and password, so the same user with a different password
				// still counts as a violation.
				matched = (sysCon.Username == dataCon.Username) &&
					(sysCon.Password == dataCon.Password);
				if (!matched) 
				{
					this.ConnectionRuleErrors.Add("Es muss derselbe Datenbank-User für System- und Anwendungsdaten verwendet werden.");
				}
				result = result && matched;
			}
			return result;
		}

		/// <summary>
		/// Stellt fest, ob die Build-Nummer der betrachteten Datenbank zu der Build-Nummer
		/// der Applikation passt.
		/// </summary>
		/// <param name="sysDb">gibt an, ob die System- oder Anwendungsdatenbank zu prüfen ist</param>
		/// <returns>Konfigurationszustand der Datenbank</returns>
		public virtual JcConfigStatus DatabaseStatus(bool sysDb) 
		{
			JcConfigStatus result = JcConfigStatus.Unknown;
			JcDbConnection con = sysDb ? this.SysConnection : this.DataConnection;
			int requiredBuild = sysDb ? this.RequiredSysDbBuild : this.RequiredDataDbBuild;
			int currentBuild = sysDb ? this.CurrentSysDbBuild : this.CurrentDataDbBuild;
			int revisionNo = -1;
			if (con != null) 
			{
				result = JcConfigStatus.Unknown;
				JcSqlTextBuilder sqlBuilder = JcContext.SqlCollection.Builder(
					"configcheck01", "System");
				// Selects which database the shared check statements refer to: 0 for the system
				// database, 1 for the data database.
				string db_index = sysDb ? "0" : "1";
				sqlBuilder.Variables.Add("DbIndex", db_index);
				string sql = sqlBuilder.ToString();
				int currentExistentBuild = 0;
				string errMsg = "Problem mit Konfigurationscheck 01";
				object objRes = null;
				try
				{
					objRes = con.ExecuteScalar(sql, false, JcErrorLevel.Warning);
				}
				catch (JcException jcExcept) 
				{
					JcContext.MessageBoxOkWarning(errMsg + "\n" + jcExcept.FullMessage);
				}
				catch (Exception e) 
				{
					JcContext.MessageBoxOkWarning(errMsg + "\n" + e.Message);
				}
				if (objRes != null) 
				{
					currentExistentBuild = Convert.ToInt32(objRes);
				}

				bool alt = false;
				// A result of zero means the primary query found no build; the alternative query
				// is tried next. Its builder may be null, in which case the database counts as
				// having no structure.
				if (currentExistentBuild == 0) 
				{
					sqlBuilder = JcContext.SqlCollection.Builder("configcheck01alt", "System", false);
					if (sqlBuilder != null) 
					{
						sqlBuilder.Variables.Add("DbIndex", db_index);
						sql = sqlBuilder.ToString();
						errMsg = "Problem mit Konfigurationscheck 01-alternativ";
						try
						{
							objRes = con.ExecuteScalar(sql, false, JcErrorLevel.Warning);
						}
						catch (JcException jcExcept) 
						{
							JcContext.MessageBoxOkWarning(errMsg + "\n" + jcExcept.FullMessage);
						}
						catch (Exception e) 
						{
							JcContext.MessageBoxOkWarning(errMsg + "\n" + e.Message);
						}
						if (objRes != null) 
						{
							currentExistentBuild = Convert.ToInt32(objRes);
							if (currentExistentBuild > 0) 
							{
								alt = true;
							}
						}
					}
				}
				if (currentExistentBuild == 0) 
				{
					result = JcConfigStatus.NoStructure;
				} 
				else 
				{
					// With no required build, currentBuild is set to zero so it matches
					// requiredBuild and the result below becomes OK.
					if (requiredBuild == 0) 
					{
						// nur Connection-Test
						currentBuild = 0;
					} 
					else 
					{
						if (!alt) 
						{
							sqlBuilder = JcContext.SqlCollection.Builder("configcheck02", "System");
						}
						else 
						{
							sqlBuilder = JcContext.SqlCollection.Builder("configcheck02alt", "System");
						}
						sqlBuilder.Variables.Add("DbIndex", db_index);
						sql = sqlBuilder.ToString();
						// Starts at 1, so if the build query fails or returns null, a required
						// build above 1 is reported as an older structure instead of leaving the
						// status unknown.
						int build = 1;
						objRes = null;
						errMsg = "Problem mit Konfigurationscheck 02";
						if (alt) 
						{
							errMsg += " (alternativ)";
						}
						try
						{
							objRes = con.ExecuteScalar(sql, false, JcErrorLevel.Warning);
						}
						catch (JcException jcExcept) 
						{
							JcContext.MessageBoxOkWarning(errMsg + "\n" + jcExcept.FullMessage);
						}
						catch (Exception e) 
						{
							JcContext.MessageBoxOkWarning(errMsg + "\n" + e.Message);
						}
						if (objRes != null) 
						{
							build = Convert.ToInt32(objRes);
						}
						currentBuild = build;
						// Any mismatch is classified first, and an exact match is turned into OK
						// just below. For example, required 120 with current 118 gives
						// OlderStructure, and with 125 it gives NewerStructure.
						if (build < requiredBuild) 
						{
							result = JcConfigStatus.OlderStructure;
						} 
						else 
						{
							result = JcConfigStatus.NewerStructure;
						}
					}
					if (currentBuild == requiredBuild) 
					{
						result = JcConfigStatus.OK;
					}
					// ggf. Endversion der DB feststellen
					if ((requiredBuild > 0) && (result == JcConfigStatus.OK)) 
					{
						objRes = null;
						try 
						{
							sqlBuilder = JcContext.SqlCollection.Builder("get_dbrevision", "System");
							sqlBuilder.Variables.Add("DbIndex", db_index);
							objRes = con.ExecuteScalar(sqlBuilder.ToString(), false, JcErrorLevel.Warning);
						}
						catch (JcException jcExcept) 
						{
							// No line break separates the prefix from the exception text here,
							// unlike the earlier queries.
							JcContext.MessageBoxOkWarning(errMsg + jcExcept.FullMessage);
						}
						catch (Exception e) 
						{
							JcContext.MessageBoxOkWarning(errMsg + e.Message);
						}
						if (objRes != null) 
						{
							revisionNo = Convert.ToInt32(objRes);
						}
					}
				}
			} 
			// Always writes the current build and revision back, including when there is no
			// connection, so stale values from an earlier check are overwritten.
			if (sysDb) 
			{
				this.CurrentSysDbBuild = currentBuild;
				this.SysDbRevision = revisionNo;
			} 
			else 
			{
				this.CurrentDataDbBuild = currentBuild;
				this.DataDbRevision = revisionNo;
			}
			return result;
		}

		/// <summary>
		/// Bezeichnung, die als technischer Begriff für die Systemdatenbank bei Meldungen Anzeige auftaucht.
		/// </summary>
		public string SysDbText
		{
			get
			{
				return this.sysDbText;
			}
			set
			{
				this.sysDbText = value;
			}
		}

		/// <summary>
		/// Bezeichnung, die als technischer Begriff für die Anwendungsdatenbank bei Meldungen Anzeige auftaucht.
		/// </summary>
		public string DataDbText
		{
			get
			{
				return this.dataDbText;
			}
			set
			{
				this.dataDbText = value;
			}
		}

		/// <summary>
		/// Erzeugt eine Instanz des für die JcConfigCheck-Instanz zuständigen Konfigurtionwizards.
		/// </summary>
		/// <returns></returns>
		protected virtual JcChildForm NewConfigurationForm()
		{
			JcChildForm result = new JcWizardFormDbConfiguration();
			return result;
		}

		/// <summary>
		/// Startet den Konfigurationswizard und liefert true, falls eine Korrektur der
		/// Verbindungsparameter vorgenommen wurde.
		/// </summary>
		/// <returns>Änderung</returns>
		public virtual bool EditConfiguration()
		{
			bool result = false;
			// Builds connections from the current parameters before cloning, so the wizard starts
			// from the present settings. The wizard's copy may not configure itself again, which
			// prevents a nested wizard.
			this.InitConnection();
			JcChildForm  dlg = this.NewConfigurationForm();
			if (dlg is JcWizardFormDbConfigurationBase) 
			{
				JcWizardFormDbConfigurationBase wizard = (JcWizardFormDbConfigurationBase)dlg;
				wizard.SetConfigCheck(this.CloneConfigCheck());
				wizard.ConfigCheck.AllowUserConfig = false;
				DialogResult dlgRes = dlg.ShowDialog();
				if (dlgRes == DialogResult.OK) 
				{
					result = this.CopyConfiguration(wizard.ConfigCheck);
				}
				dlg.Dispose();
			}
			else 
			{
				// Only wizard forms derived from JcWizardFormDbConfigurationBase are supported; a
				// subclass returning another form must override this method.
				throw new JcException(JcErrorLevel.Error, "Basismethode EditConfiguration() nicht aufrufen!");
			}
			return result;
		}

		/// <summary>
		/// Kopiert Verbindungsparameter, die das aktuelle Objekt nutzt von einem anderen Objekt.
		/// </summary>
		/// <param name="check"></param>
		/// <returns></returns>
		public virtual bool CopyConfiguration(JcConfigCheck check)
		{
			bool result = false;
			if (this.ConfigureSysDb && check.ConfigureSysDb) 
			{
				// Clearing the connection before taking the edited parameters makes CheckDbStatus
				// build a new connection from them. Resetting the context connection afterwards
				// makes later users reconnect with the new settings.
				this.SysConnection = null;
				this.SysParameterSet = check.SysParameterSet;
				this.CheckSysDbStatus();
				JcContext.Connection = null;
				result = true;
			}
			if (this.ConfigureDataDb && check.ConfigureDataDb) 
			{
				this.DataConnection = null;
				this.DataParameterSet = check.DataParameterSet;
				this.CheckDataDbStatus();
				JcContext.DataConnection = null;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Erzeugt eine neue Instanz der Klasse JcConfigCheck.
		/// <br></br>Wichtigste Methode zur Weiterleitung an die Konfigurationsklassen.
		/// Überschreibe sie in derivierten Klassen, damit neue Instanzen vom richtigen Typ erzeugt werden.
		/// </summary>
		/// <param name="configureSys"></param>
		/// <param name="configureData"></param>
		/// <returns></returns>
		public virtual JcConfigCheck NewConfigCheck(bool configureSys, bool configureData) 
		{
			JcConfigCheck result = new JcConfigCheck(configureSys, configureData);
			return result;
		}

		/// <summary>
		/// Klont eine vorbelegte Instanz von JcConfigCheck. Die zurückgegebene
		/// Instanz wird mit den Connection String-Parities und Default-
		/// Buildzahlen ausgestattet.
		/// </summary>
		/// <param name="configureSys"></param>
		/// <param name="configureData"></param>
		/// <returns></returns>
		public virtual JcConfigCheck CloneConfigCheck(bool configureSys, bool configureData) 
		{
			JcConfigCheck result = null;
			// The clone can never include a database that this instance excludes.
			if (!this.ConfigureSysDb) 
			{
				configureSys = false;
			}
			if (!this.ConfigureDataDb) 
			{
				configureData = false;
			}
			if (configureSys || configureData) 
			{
				result = this.NewConfigCheck(configureSys, configureData);
				JcDbParameterSet param = null;
				result.DumpFileName = this.DumpFileName;
				// SysDataDifferentConnection is not passed to the clone.
				result.SysDataSameConnection = this.SysDataSameConnection;
				result.SysDataSameUser = this.SysDataSameUser;
				if (this.configureSysDb) 
				{
					// The parameter set is shared by reference with the clone, not copied.
					param = this.SysParameterSet;
					if (param == null) 
					{
						// A set created here is not loaded from settings, so the wizard starts
						// from an empty set.
						param = this.CreateParameterSet(true, false, false);
					}
					result.SysParameterSet = param;
					result.RequiredSysDbBuild = this.RequiredSysDbBuild;
					result.SysDbText = this.SysDbText;
				}
				if (this.configureDataDb) 
				{
					param = this.DataParameterSet;
					if (param == null) 
					{
						param = this.CreateParameterSet(false, false, false);
					}
					result.DataParameterSet = param;
					result.RequiredDataDbBuild = this.RequiredDataDbBuild;
					result.DataDbText = this.DataDbText;
				}
			}

			return result;
		}

		/// <summary>
		/// Gibt eine Vorbelegte Instanz von JcConfigCheck aus.
		/// Die Datenbankverbindungsparameter werden je nach KonfigurationsSwitch angepasst,
		/// die Buildnummern wiederum an die Datenbank.
		/// </summary>
		/// <returns>Klon</returns>
		public JcConfigCheck CloneConfigCheck() 
		{
			return this.CloneConfigCheck(this.ConfigureSysDb, this.ConfigureDataDb);
		}
	}

	/// <summary>
	/// Erweiterungen für die Unterstützung einer Oracle-Konfiguration.
	/// </summary>
	public class JcOracleConfigCheck : JcConfigCheck 
	{

		/// <summary>
		/// Parameterloser Konstruktor.
		/// </summary>
		public JcOracleConfigCheck() : base(true, false) 
		{
			SysDbKey = "OraDb";
			SysDbType = JcDbType.Oracle;
		}
		/// <summary>
		/// <param name="allowUserConfig">gibt an, ob der Benutzer über den Konfigurationsdialog Datenbankverbindungsinformationen eingeben darf</param>
		/// <param name="quiet">gibt an, ob alle Dialoge unterdrückt werden sollen.</param>
		/// <param name="requiredBuild">die Buildnummer der zur Anwendungsversion gehörigen Oracle-System-DB</param>
		/// <param name="dumpFileName">Falls der Anwender die Datenbankinformationen dumpen will, kann über diese Eigenschaft ein Pfad und Dateiname vorgesehen werden.</param>
		/// </summary>
		public JcOracleConfigCheck(bool allowUserConfig, bool quiet, 
			int requiredBuild, string dumpFileName) : base(
			true, false, allowUserConfig, quiet, requiredBuild, 0, dumpFileName) 
		{
			SysDbKey = "OraDb";
			SysDbType = JcDbType.Oracle;
		}

		/// <summary>
		/// Verbindungsinstanz zur System-Datenbankverbindung, gekapselt in JcOracleConnection.
		/// </summary>
		public JcOracleConnection SysOracleConnection 
		{
			get 
			{
				if (this.SysConnection is JcOracleConnection) 
				{
					return (JcOracleConnection)this.SysConnection;
				}
				return null;
			}
			set 
			{
                this.SysConnection = value;
			}
		}

		/// <summary>
		/// Always builds an Oracle connection, whatever type of parameter set is passed in.
		/// </summary>
		protected override JcDbConnection NewConnection(JcDbParameterSet parSet) 
		{
			JcOracleConnection result = new JcOracleConnection(parSet);
			return result;
		}

		public override JcDbParameterSet CreateParameterSet(bool sysDb, bool loadFromSettings, bool readFromRegistry) 
		{
			// The cast throws if the base returns a set of another type; the constructors set the
			// system type to Oracle to prevent that. It returns null when the database is
			// excluded.
			JcOracleParameterSet result = (JcOracleParameterSet)base.CreateParameterSet(sysDb, loadFromSettings, readFromRegistry);
			return result;
		}

		public override JcConfigCheck NewConfigCheck(bool configureSys, bool configureData) 
		{
			// Ignores both flags; the instance always includes only the system database.
			return new JcOracleConfigCheck();
		}

		public override JcConfigCheck CloneConfigCheck(bool configureSys, bool configureData) 
		{
			JcOracleConfigCheck result = (JcOracleConfigCheck)base.CloneConfigCheck (configureSys, configureData);
			return result;
		}
	}
}
