/*
 * Keeps process-wide application state in static members: the license and config-check objects,
 * the system and data database connections, the current user, open forms, SQL builders, timing
 * records and three settings caches. Settings reads go through Config, which picks a source by
 * domain. Client settings come from their cache, then the exe's appSettings, then HKLM. User and
 * server settings come from caches that InitConfig fills from the system database, or from the
 * registry when no system database is used, and a missing value that has a default is written back
 * through SaveConfig. Message helpers show dialogs interactively, but in batch mode they return OK
 * and may write to the event log. CanRun needs License and ConfigCheck assigned beforehand and
 * takes the caption and project key from the license before running its checks.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Xml;
using System.Security;
using System.Security.Principal;
using System.Diagnostics;
using Microsoft.Win32;


namespace BelvaRia
{
	/// <summary>
	/// Every member except the constructor is static, so all instances share one set of state. The
	/// constructor only makes sure the runtime flags have been loaded.
	/// </summary>
	public class JcContext : ApplicationContext
	{
		/// <summary>
		/// Guards SetRuntimeConfig so the four client flags are read only once per process. It
		/// becomes true only after all four reads have finished.
		/// </summary>
		private static bool runtimeConfigSet = false;

		private static JcLicense license = null;
		private static JcConfigCheck   configCheck = null;
		/// <summary>
		/// Set by the "setup" start argument. CanRun then opens configuration editing and returns
		/// false instead of checking the license.
		/// </summary>
		private static bool setupMode = false;

		/// <summary>
		/// While true, the message helpers show no dialogs. They return OK and send warnings and
		/// errors to MessageLog.
		/// </summary>
		private static bool batchMode = false;

		/// <summary>
		/// Filled from the "uid=" and "pwd=" start arguments. Both stay empty when those arguments
		/// are not given.
		/// </summary>
		private static String startUpUser = "";
		private static String startUpPassword = "";

		/// <summary>
		/// Starts as "0" and is replaced in CanRun by the project key from the license version
		/// info. It is passed as the ProjectKey SQL variable and is the last segment of
		/// RegistryPath.
		/// </summary>
		private static String projectKey = "0";

		/// <summary>
		/// A null value means the next read of the matching property tries again to take the
		/// connection from ConfigCheck.
		/// </summary>
		private static JcDbConnection connection     = null;
		private static JcDbConnection dataConnection = null;


		/// <summary>
		/// Maps each key to the milliseconds that had passed since TimeOffset when RecordTime was
		/// called, stored as text.
		/// </summary>
		private static JcNameValueCollection timeRecords = new JcNameValueCollection();
		private static DateTime timeOffset;

		public JcContext()
		{
			SetRuntimeConfig();
		}

		/// <summary>
		/// Each flag is read through ConfigToBoolean with the Client domain. That goes through
		/// ClientConfig: first the cache, then appSettings, then HKLM only while UseRegistry is
		/// already on. UseRegistry is assigned second, so the LogErrors lookup cannot reach the
		/// registry, and its setter reloads the two registry-writable flags.
		/// </summary>
		private static void SetRuntimeConfig()
		{
			if (!runtimeConfigSet)
			{
				LogErrors   = ConfigToBoolean(JcDomain.Client, "LogErrors", true);
				UseRegistry = ConfigToBoolean(JcDomain.Client, "UseRegistry", false);
				DebugMode   = ConfigToBoolean(JcDomain.Client, "DebugMode", false);
				EditStyles  = ConfigToBoolean(JcDomain.Client, "EditStyles", false);
				runtimeConfigSet = true;
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// Properties and Methods for initialisation and connection handling
		// -------------------------------------------------------------------------------------------------------

		public static JcLicense License
		{
			get {return license;}
			set {license = value;}
		}

		public static JcConfigCheck ConfigCheck
		{
			get {return configCheck;}
			set {configCheck = value;}
		}

		public static bool SetupMode
		{
			get {return setupMode;}
			set {setupMode = value;}
		}

		public static bool BatchMode
		{
			get {return batchMode;}
			// Turning batch mode on also loads the runtime flags, so LogErrors, which MessageLog
			// checks, is set even when no JcContext instance has been constructed.
			set
			{
				batchMode = value;
				if (batchMode)
				{
					SetRuntimeConfig();
				}
			}
		}


		public static String StartUpUser
		{
			get {return startUpUser;}
			set {startUpUser = value;}
		}

		public static String StartUpPassword
		{
			get {return startUpPassword;}
			set {startUpPassword = value;}
		}


		public static String ProjectKey
		{
			get {return projectKey;}
			set {projectKey = value;}
		}

		/// <summary>
		/// Takes the system connection from ConfigCheck only when ConfigCheck exists, is set up for
		/// the system database and reports status OK. Otherwise it returns null and retries on the
		/// next read. Assigning null, as Reset does, forces the connection to be fetched again.
		/// </summary>
		public static JcDbConnection Connection
		{
			get
			{
				if (connection == null)
				{
					if (ConfigCheck != null)
					{
						if (ConfigCheck.ConfigureSysDb)
						{
							if (ConfigCheck.SysDbConfigStatus == JcConfigStatus.OK)
							{
								connection = ConfigCheck.SysConnection;
							}
						}
					}
				}
				return connection;
			}
			set {connection = value;}
		}

		/// <summary>
		/// When neither UseDataDb nor UseDataConnection is set, this returns Connection, so callers
		/// can always use DataConnection. With either flag set, the data connection is fetched from
		/// ConfigCheck under the same three conditions that Connection uses.
		/// </summary>
		public static JcDbConnection DataConnection
		{
			get
			{
				if (UseDataDb || UseDataConnection)
				{
					if (dataConnection == null)
					{
						if (ConfigCheck != null)
						{
							if (ConfigCheck.ConfigureDataDb)
							{
								if (ConfigCheck.DataDbConfigStatus == JcConfigStatus.OK)
								{
									dataConnection = ConfigCheck.DataConnection;
								}
							}
						}
					}
					return dataConnection;
				}
				else
				{
					return Connection;
				}
			}
			// When neither data flag is set, the assigned value is not stored. For a non-null
			// value, InitDataConnection runs on a JcAppWindowBase application form before
			// dataConnection is assigned.
			set
			{
				if (UseDataDb || UseDataConnection)
				{
					if (value != null)
					{
						if (ApplicationForm is JcAppWindowBase)
						{
							((JcAppWindowBase)ApplicationForm).InitDataConnection();
						}
					}
					dataConnection = value;
				}
			}
		}

		public static JcNameValueCollection TimeRecords
		{
			get {return timeRecords;}
			set {timeRecords = value;}
		}

		public static DateTime TimeOffset
		{
			get {return timeOffset;}
			set {timeOffset = value;}
		}

		/// <summary>
		/// Call this before RecordTime. Otherwise TimeOffset still holds the default DateTime and
		/// the recorded values count from that date.
		/// </summary>
		public static void InitTimeRecords()
		{
			TimeRecords.Clear();
			TimeOffset = DateTime.Now;
		}

		/// <summary>
		/// Example: TimeOffset 10:00:00.000 and now 10:00:01.250 give d = 1250.4 ms or so, which
		/// the cast to long truncates and stores as "1250".
		/// </summary>
		public static void RecordTime(String key)
		{
			DateTime n = DateTime.Now;
			TimeSpan d = n - TimeOffset;
			TimeRecords.Add(key, ((long)d.TotalMilliseconds).ToString());
		}

		/// <summary>
		/// Each entry adds a line "\nkey: ms", so the text begins with a newline. An empty
		/// collection shows the fixed "no times recorded" text instead. In batch mode nothing is
		/// shown, because MessageBoxOkInformation just returns OK.
		/// </summary>
		public static void ShowTimeRecords()
		{
			JcNameValueCollection tr = TimeRecords;
			
			String dispLine = "";
			
			if (tr.Count == 0)
			{
				dispLine = "Keine Zeiten aufgezeichnet";
			}
			else
			{
				String[] keys = tr.AllKeys;
				
				foreach(String key in keys)
				{
					String val = tr[key];
					dispLine = dispLine + "\n" + key + ": " + val;
				}
			}
			
			MessageBoxOkInformation(dispLine);
		}

		// -------------------------------------------------------------------------------------------------------
		// Data Object Container
		// -------------------------------------------------------------------------------------------------------

		private static JcDataObjectContainer dataObjectContainer = null;

		public static JcDataObjectContainer DataObjectContainer
		{
			get {return dataObjectContainer;}
			set {dataObjectContainer = value;}
		}

		// -------------------------------------------------------------------------------------------------------
		// User object
		// -------------------------------------------------------------------------------------------------------

		protected static JcUser NewUser()
		{
			return new JcUser();
		}

		/// <summary>
		/// Both events pass a user as sender and empty EventArgs. BeforeUserChanged receives the
		/// outgoing user, and UserChanged receives the incoming one, which can be null.
		/// </summary>
		public static event EventHandler UserChanged;
		public static event EventHandler BeforeUserChanged;

		private static JcUser currentUser = null;

		/// <summary>
		/// The getter creates a default JcUser through NewUser when none is set. So reading it
		/// after assigning null returns a fresh object, not null.
		/// </summary>
		public static JcUser CurrentUser
		{
			get
			{
				try
				{
					if (currentUser == null)
					{
						currentUser = NewUser();
					}
				}
				catch
				{
					throw;
				}

				return currentUser;
			}
			// Order of steps: BeforeUserChanged fires only if a user exists, then all forms close
			// when the new user is null or has UserId 0, then the field changes, then UserChanged
			// fires. SaveConfig writes database settings only while UserId is not 0.
			set
			{
				try
				{
					if (currentUser != null && BeforeUserChanged != null)
					{
						BeforeUserChanged.Invoke(currentUser, new EventArgs());
					}

					if (value == null || value.UserId == 0)
					{
						CloseForms();
					}
					currentUser = value;

					if (UserChanged != null)
					{
						UserChanged.Invoke(currentUser, new EventArgs());
					}
				}
				catch
				{
					throw;
				}
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// Forms
		// -------------------------------------------------------------------------------------------------------

		private static JcFormCollection forms = new JcFormCollection();
		public static JcFormCollection Forms
		{
			get {return forms;}
		}

		private static JcForm applicationForm;

		/// <summary>
		/// The DataConnection setter calls InitDataConnection on this form when it is a
		/// JcAppWindowBase.
		/// </summary>
		public static JcForm ApplicationForm
		{
			get {return applicationForm;}
			set {applicationForm = value;}
		}

		/// <summary>
		/// The forms are first copied into a separate collection, so Close runs while Forms itself
		/// is not being enumerated. An exception ends the loop, and the remaining forms stay open.
		/// The exception is shown, not rethrown.
		/// </summary>
		public static void CloseForms()
		{
			try
			{
				JcFormCollection fc = new JcFormCollection();

				foreach(JcForm f in Forms)
				{
					fc.Add(f);
				}

				foreach(Form f in fc)
				{
					f.Close();
				}
			}
			catch (JcException e)
			{
				MessageBoxOkError("Problem beim Schliessen aller Formulare.\n" + e.FullMessage);
			}
			catch (Exception e)
			{
				MessageBoxOkError("Problem beim Schliessen aller Formulare.\n" + e.Message);
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// Xml-SQL-Handling
		// -------------------------------------------------------------------------------------------------------

		private static JcXmlSqlSourceEnum xmlSqlSource = JcXmlSqlSourceEnum.Unknown;

		public static JcXmlSqlSourceEnum XmlSqlSource
		{
			get {return xmlSqlSource;}
			set {xmlSqlSource = value;}
		}

		/// <summary>
		/// Holds the SQL text builders. SqlCollection.Builder(id, "System") looks them up for the
		/// settings queries, and Reset clears them.
		/// </summary>
		private static JcSqlTextBuilderCollection sqlCollection = new JcSqlTextBuilderCollection();

		public static JcSqlTextBuilderCollection SqlCollection
		{
			get {return sqlCollection;}
		}

		// -------------------------------------------------------------------------------------------------------
		// Text-Handling
		// -------------------------------------------------------------------------------------------------------

		public static String TextRessource(String textKey)
		{
			// The key doubles as the default text, so a missing text shows the key itself. Config
			// may also save that key as the text for later lookups.
			String defaultText = textKey;

			String textRessource = TextRessource(textKey, defaultText);

			return textRessource;
		}

		/// <summary>
		/// Looks up the server setting "global_text_" + textKey. Example: key "Title" reads
		/// "global_text_Title", which in the registry lands under settings\global\text as the value
		/// "Title".
		/// </summary>
		public static String TextRessource(String textKey, String defaultText)
		{
			String textRessource = ServerConfig("global_text_" + textKey, defaultText);

			return textRessource;
		}

		/// <summary>
		/// An empty default falls back to the field name. Example: FieldAlias("Kunde", "") looks up
		/// "FieldAlias_Kunde" with the default "Kunde".
		/// </summary>
		public static String FieldAlias(String fieldName, String defaultAlias)
		{
			String fieldAlias = fieldName;

			if (defaultAlias == "")
			{
				defaultAlias = fieldName;
			}

			fieldAlias = ServerConfig("FieldAlias_" + fieldName, defaultAlias);

			return fieldAlias;
		}

		/// <summary>
		/// Stored as a server setting under the same "FieldAlias_" prefix that FieldAlias reads.
		/// </summary>
		public static void SaveFieldAlias(String fieldName, String fieldAlias)
		{
			SaveServerConfig("FieldAlias_" + fieldName, fieldAlias);
		}

		// -------------------------------------------------------------------------------------------------------
		// Message-Dialog-Handling
		// -------------------------------------------------------------------------------------------------------

		public static DialogResult MessageBoxYesNoQuestion(String text)
		{
			// In batch mode the result is OK, which is neither Yes nor No. A caller that tests for
			// Yes therefore takes its negative branch.
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}
			else
			{
				return DialogResult.OK;
			}
		}

		/// <summary>
		/// In batch mode OK is returned, so batch runs carry on as if the user had confirmed.
		/// </summary>
		public static DialogResult MessageBoxOkCancelQuestion(String text)
		{
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
			}
			else
			{
				return DialogResult.OK;
			}
		}

		/// <summary>
		/// In batch mode the text goes to MessageLog as a warning, and OK is returned, so the
		/// caller continues.
		/// </summary>
		public static DialogResult MessageBoxOkCancelWarning(String text)
		{
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			}
			else
			{
				return MessageLog(JcErrorLevel.Warning, text);
			}
		}

		/// <summary>
		/// In batch mode the text is logged as an error, and OK is returned instead of asking.
		/// </summary>
		public static DialogResult MessageBoxOkCancelError(String text)
		{
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
			}
			else
			{
				return MessageLog(JcErrorLevel.Error, text);
			}
		}

		public static DialogResult MessageBoxOkError(String text)
		{
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				return MessageLog(JcErrorLevel.Error, text);
			}
		}

		public static DialogResult MessageBoxOkWarning(String text)
		{
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				return MessageLog(JcErrorLevel.Warning, text);
			}
		}

		/// <summary>
		/// In batch mode nothing is shown or logged, because MessageLog is not called.
		/// </summary>
		public static DialogResult MessageBoxOkInformation(String text)
		{
			if (!BatchMode)
			{
				return MessageBox(text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				return DialogResult.OK;
			}
		}

		/// <summary>
		/// Interactive calls forward with allowEnd false. In batch mode the full message is logged
		/// at the exception's level, and MessageLog writes only Error and Warning levels.
		/// </summary>
		public static DialogResult MessageBoxJcException(JcException e)
		{
			if (!BatchMode)
			{
				return MessageBoxJcException(e, false);
			}
			else
			{
				return MessageLog(e.ErrorLevel, e.FullMessage);
			}
		}

		/// <summary>
		/// Error with allowEnd offers OK or Cancel. Cancel calls Application.Exit and still returns
		/// Cancel to the caller. Quiet shows nothing. A level not listed in the switch returns
		/// DialogResult.None.
		/// </summary>
		public static DialogResult MessageBoxJcException(JcException e, Boolean allowEnd)
		{
			DialogResult result = DialogResult.None;

			// This overload returns OK in batch mode before doing anything else, so nothing is
			// logged on this path.
			if (BatchMode)
			{
				return DialogResult.OK;
			}

			switch (e.ErrorLevel)
			{
				case JcErrorLevel.Error:
					if (allowEnd)
					{
						result = MessageBoxOkCancelError(e.FullMessage + "\n\nWenn Sie auf Abbrechen klicken, wird die Anwendung beendet.");
						
						if (result == DialogResult.Cancel)
						{
							Application.Exit();
						}
					}
					else
					{
						result = MessageBoxOkError(e.FullMessage);
					}
					break;
				case JcErrorLevel.Warning:
					result = MessageBoxOkWarning(e.FullMessage);
					break;
				case JcErrorLevel.Information:
					result = MessageBoxOkInformation(e.FullMessage);
					break;
				case JcErrorLevel.Quiet:
					result = DialogResult.OK;
					break;
			}

			return result;
		}

		/// <summary>
		/// The caption is ApplicationCaption, which stays empty until CanRun sets it from the
		/// license.
		/// </summary>
		protected static DialogResult MessageBox(String text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			String caption = ApplicationCaption;
			return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon);
		}

		/// <summary>
		/// Writes to the event log only while LogErrors is set, and only for Error and Warning. It
		/// returns OK on every path, so batch callers proceed as if the user had agreed.
		/// </summary>
		protected static DialogResult MessageLog(JcErrorLevel errorLevel, String text)
		{
			if (LogErrors)
			{
				switch (errorLevel)
				{
					case JcErrorLevel.Error:
						LogMessage(text, EventLogEntryType.Error);
						break;

					case JcErrorLevel.Warning:
						LogMessage(text, EventLogEntryType.Warning);
						break;
				}
			}

			return DialogResult.OK;
		}

		// -------------------------------------------------------------------------------------------------------
		// Directory Handling
		// -------------------------------------------------------------------------------------------------------

		private static String applicationCaption = "";
		public static String ApplicationCaption
		{
			get {return applicationCaption;}
			set {applicationCaption = value;}
		}

		//
		// Path of executeable application's main assembly
		// 
		// If the application is running from the network share then the actual
		// assembly location is never cached by the loader, so we get the location
		// of the .exe file that start the app, which will be correct since it is running.
		//

		private static String applicationExePath = "";
		/// <summary>
		/// An empty string marks "not yet computed". After the first read the directory of the
		/// executable is cached.
		/// </summary>
		public static String ApplicationExePath
		{
			get
			{
				if (applicationExePath == "")
				{
					applicationExePath = Path.GetDirectoryName(Application.ExecutablePath);
				}

				return applicationExePath;
			}
		}

		/// <summary>
		/// The only test is whether the name contains a backslash anywhere. Example: "a.xml"
		/// becomes "&lt;exe dir&gt;\a.xml", while "sub\a.xml" and "C:\a.xml" are returned
		/// unchanged.
		/// </summary>
		public static String AddApplicationExePath(String filename)
		{
			if (filename.IndexOf("\\", 0) < 0)
			{
				filename = ApplicationExePath + "\\" + filename;
			}

			return filename;
		}

		// -------------------------------------------------------------------------------------------------------
		// Settings-Handling
		// -------------------------------------------------------------------------------------------------------

		private static Boolean useSystemDb = true;

		/// <summary>
		/// Defaults to true. While set, settings are read from and written to the system database,
		/// and registry settings are used only for the LocalMachine and CurrentUser domains.
		/// </summary>
		public static Boolean UseSystemDb
		{
			get {return useSystemDb;}
			set {useSystemDb = value;}
		}

		private static Boolean useSystemConnection = false;

		/// <summary>
		/// The getter reports true whenever useSystemDb is set. Assigning false also clears
		/// useSystemDb, but assigning true leaves it unchanged. Example: with the defaults the
		/// getter gives true. After setting false, both are false, and setting true again makes the
		/// getter true while UseSystemDb stays false.
		/// </summary>
		public static Boolean UseSystemConnection
		{
			get
			{
				if (useSystemDb)
				{
					return true;
				}

				return useSystemConnection;
			}
			set
			{
				useSystemConnection = value;

				if (!value)
				{
					useSystemDb = false;
				}
			}
		}

		private static Boolean useDataDb = false;

		/// <summary>
		/// Together with UseDataConnection, this decides whether DataConnection keeps its own
		/// connection or falls back to Connection.
		/// </summary>
		public static Boolean UseDataDb
		{
			get {return useDataDb;}
			set {useDataDb = value;}
		}

		private static Boolean useDataConnection = false;

		public static Boolean UseDataConnection
		{
			get {return useDataConnection;}
			set {useDataConnection = value;}
		}

		private static Boolean useRegistry = false;

		/// <summary>
		/// useRegistry is assigned before WriteToHklm and WriteToHkcu are read, so with the flag on
		/// those two lookups can reach HKLM. Turning it off clears both writable flags.
		/// </summary>
		public static Boolean UseRegistry
		{
			get {return useRegistry;}
			set
			{
				useRegistry = value;

				if (!value)
				{
					hklmWritable = false;
					hkcuWritable = false;
				}
				else
				{
					hklmWritable = ConfigToBoolean(JcDomain.Client, "WriteToHklm", true);
					hkcuWritable = ConfigToBoolean(JcDomain.Client, "WriteToHkcu", true);
				}
			}
		}

		/// <summary>
		/// Starts as true, but OpenRegistryKey checks it only after UseRegistry has allowed
		/// registry access at all.
		/// </summary>
		private static Boolean hklmWritable = true;

		public static Boolean HklmWritable
		{
			get {return hklmWritable;}
			set {hklmWritable = value;}
		}

		private static Boolean hkcuWritable = true;

		public static Boolean HkcuWritable
		{
			get {return hkcuWritable;}
			set {hkcuWritable = value;}
		}

		private static Boolean editStyles = false;

		public static Boolean EditStyles
		{
			get {return editStyles;}
			set {editStyles = value;}
		}

		/// <summary>
		/// Client settings cache. ClientConfig also stores the values it found, or the defaults it
		/// used, so SaveClientConfig writes those too.
		/// </summary>
		private static JcNameValueCollection clientConfigCollection = new JcNameValueCollection();

		public static JcNameValueCollection ClientConfigCollection
		{
			get {return clientConfigCollection;}
			set {clientConfigCollection = value;}
		}

		/// <summary>
		/// Server settings cache. Config treats an empty collection as not yet loaded and refills
		/// it from the database through InitConfig.
		/// </summary>
		private static JcNameValueCollection serverConfigCollection = new JcNameValueCollection();

		public static JcNameValueCollection ServerConfigCollection
		{
			get {return serverConfigCollection;}
			set {serverConfigCollection = value;}
		}

		/// <summary>
		/// User settings cache, loaded the same way as the server cache. ResetUserConfig empties it
		/// so the next read reloads it.
		/// </summary>
		private static JcNameValueCollection userConfigCollection = new JcNameValueCollection();

		public static JcNameValueCollection UserConfigCollection
		{
			get {return userConfigCollection;}
			set {userConfigCollection = value;}
		}

		private static string configFileName = null;
		/// <summary>
		/// The name of the config file that will be saved.
		/// Defaults to the System.Windows.Forms.Application.ExecutablePath plus ".config"
		/// </summary>
		public static string ConfigFileName
		{
			// Computed on first read. Assigning null makes the next read fall back to the
			// executable path plus ".config" again.
			get
			{
				if (configFileName == null)
				{
					configFileName = System.Windows.Forms.Application.ExecutablePath + ".config";
				}
				return configFileName;
			}
			set
			{
				configFileName = value;
			}
		}


		/// <summary>
		/// Lookup order: cache, then ConfigurationManager.AppSettings, then HKLM when UseRegistry
		/// is on, where a missing value yields defaultValue. The result, even a default, goes into
		/// the cache, so later calls return it whatever default they pass. Example:
		/// ClientConfig("X", "a") with X found nowhere caches "a", and a later ClientConfig("X",
		/// "b") returns "a".
		/// </summary>
		public static String ClientConfig(String key, String defaultValue)
		{
			String v = defaultValue;

			try
			{
				JcNameValueCollection cfg = ClientConfigCollection;
				Boolean isInCollection = false;
				
				String cv = cfg[key];

				if (cv != null)
				{
					isInCollection = true;
				}
				else
				{
					cv = ConfigurationManager.AppSettings[key];

					if (cv == null && UseRegistry)
					{
						cv = RegistryConfig(JcDomain.LocalMachine, key, defaultValue);
					}
				}

				if (cv != null)
				{
					v = cv;
				}

				if (!isInCollection)
				{
					cfg.Set(key, v);
				}
			}
			catch (Exception e)
			{
				MessageBoxOkError("Unerwartetes Problem beim Lesen einer Client-Einstellung.\n" + e.Message);
			}

			return v;
		}

		/// <summary>
		/// A null or empty key is ignored. Only the cache changes here, and SaveClientConfig writes
		/// it to the file.
		/// </summary>
		public static void SetClientConfig(string key, string settingValue)
		{
			if (key != null && key.Length > 0)
			{
				ClientConfigCollection.Add(key, settingValue);
			}
		}

		public static void SaveClientConfig()
		{
			SaveClientConfig(false);
		}

		/// <summary>
		/// Every cached client entry is copied into the config file and saved. When the file has no
		/// XML, nothing is saved and saveOK stays false. Inner exceptions are wrapped in a
		/// JcException that names the file. The outer catch shows it, so this method does not
		/// throw.
		/// </summary>
		public static void SaveClientConfig(Boolean promptUser)
		{
			try
			{
				try
				{

					Boolean saveOK = false;
					JcConfigFile cfgFile = new JcConfigFile(ConfigFileName);
					XmlDocument cfg = cfgFile.Xml;

					if (cfg != null)
					{
						JcNameValueCollection cl = ClientConfigCollection;
						foreach (String key in cl.AllKeys)
						{
							cfgFile.SetSetting(key, cl[key]);
						}

						saveOK = cfgFile.Save();
					}

					if (promptUser)
					{
						if (saveOK)
						{
							MessageBoxOkInformation("Konfiguration gespeichert");
						}
						else
						{
							MessageBoxOkWarning("Konfiguration nicht gespeichert");
						}
					}
				}
				catch (Exception e)
				{
					throw new JcException(JcErrorLevel.Error, "Problem beim Speichern der Konfigurationseinstellungen nach \"" + ConfigFileName + "\"", e);
				}
			}
			catch (JcException e)
			{
				MessageBoxJcException(e, false);
			}
		}

		public static void InitClientConfig()
		{
			String cn = ConfigFileName;
			InitClientConfig(cn);
		}

		/// <summary>
		/// Replaces the client cache with every setting in the given file, so values cached earlier
		/// or set through SetClientConfig are dropped.
		/// </summary>
		public static void InitClientConfig(String configFileName)
		{
			JcConfigFile cf = new JcConfigFile(configFileName);
			ClientConfigCollection = cf.AllSettings();
		}

		/// <summary>
		/// Only the domain "user" selects user settings, and any other string deletes server
		/// settings. allUsers chooses between the user statements. The connection is opened here
		/// and closed in finally. The settings caches are not changed, so cached values remain
		/// until the cache is reset.
		/// </summary>
		public static void DeleteSettings(String domain, String baseKey, Boolean allUsers)
		{
			if (UseSystemDb)
			{

				try
				{
					String sqlId;
					if (domain == "user")
					{
						sqlId = allUsers ? "usercontext_delete_all_usersettings" : "usercontext_delete_usersettings";
					}
					else
					{
						sqlId = "usercontext_delete_serversettings";
					}

					JcSqlTextBuilder sql = SqlCollection.Builder(sqlId, "System");
					sql.Variables.Add("BaseKey", baseKey);

					String sqlText = sql.ToString();
					JcDbConnection con = Connection;
					con.Open();
					try
					{
						con.ExecuteNonQueryBatch(sqlText);
					}
					finally
					{
						con.Close();
					}
				}
				catch (Exception e)
				{
					MessageBoxOkError(ErrorMessage("Problem beim Zurücksetzen von Einstellungen.", e));
				}
			}
		}

		/// <summary>
		/// An empty or missing client value falls through to HKLM with the caller's default.
		/// ClientConfig may already have asked HKLM with a null default.
		/// </summary>
		public static String ClientOrRegistryConfig(String key, String defaultValue)
		{
			String v = Config(JcDomain.Client, key, null);

			if (v == null || v == "")
			{
				v = Config(JcDomain.LocalMachine, key, defaultValue);
			}

			return v;
		}

		/// <summary>
		/// The user lookup passes a null default, so nothing is saved for the user. The server
		/// lookup passes the real default, and Config may store it as a server setting. An empty
		/// user value also falls through.
		/// </summary>
		public static String UserOrServerConfig(String key, String defaultValue)
		{
			String v = Config(JcDomain.User, key, null);

			if (v == null || v == "")
			{
				v = Config(JcDomain.Server, key, defaultValue);
			}

			return v;
		}

		/// <summary>
		/// defaultValue.ToString() gives "True" or "False", which Convert.ToBoolean accepts. A
		/// stored "1" or "yes" throws, and the default is kept. Only a Sysadmin user sees the
		/// warning.
		/// </summary>
		public static Boolean UserOrServerConfigToBoolean(String key, Boolean defaultValue)
		{
			Boolean v = defaultValue;

			try
			{
				String svalue = UserOrServerConfig(key, defaultValue.ToString());
				v = Convert.ToBoolean(svalue);
			}
			catch
			{
				if (CurrentUser.Sysadmin)
				{
					MessageBoxOkWarning("Konvertierung der Einstellung " + key + " nach Boolean ist fehlgeschlagen");
				}
			}

			return v;
		}

		/// <summary>
		/// Example: a stored "abc" makes Convert.ToInt32 throw, so the default is returned, with a
		/// warning only for Sysadmin users.
		/// </summary>
		public static Int32 UserOrServerConfigToInt32(String key, Int32 defaultValue)
		{
			Int32 v = defaultValue;

			try
			{
				String svalue = UserOrServerConfig(key, defaultValue.ToString());
				v = Convert.ToInt32(svalue);
			}
			catch
			{
				if (CurrentUser.Sysadmin)
				{
					MessageBoxOkWarning("Konvertierung der Einstellung " + key + " nach Int32 ist fehlgeschlagen");
				}
			}

			return v;
		}

		/// <summary>
		/// Gets the setting value from the server configuration
		/// </summary>
		/// <param name="key">The name of the setting to retrieve from the config file.</param>
		/// <param name="defaultValue">If the setting is not found or configuration file not readable, return this value</param>
		/// <returns>The config value, or the default value if not found.</returns>
		public static String ServerConfig(String key, String defaultValue)
		{
			return Config(JcDomain.Server, key, defaultValue);
		}

		/// <summary>
		/// Gets the setting value from the user configuration
		/// </summary>
		/// <param name="key">The name of the setting to retrieve from the config file.</param>
		/// <param name="defaultValue">If the setting is not found or configuration file not readable, return this value</param>
		/// <returns>The config value, or the default value if not found.</returns>
		public static String UserConfig(String key, String defaultValue)
		{
			return Config(JcDomain.User, key, defaultValue);
		}

		public static void InitServerConfig()
		{
			InitConfig(JcDomain.Server);
		}

		public static void InitUserConfig()
		{
			InitConfig(JcDomain.User);
		}

		public static void SaveServerConfig(String key, String settingValue)
		{
			SaveConfig(JcDomain.Server, key, settingValue);
		}

		public static void SaveServerConfig(string key, string pKey, string settingValue)
		{
			SaveConfig(JcDomain.Server, key, settingValue);
		}

		public static void SaveUserConfig(String key, String settingValue)
		{
			SaveConfig(JcDomain.User, key, settingValue);
		}

		public static void SaveUserConfig(string key, string pKey, string settingValue)
		{
			SaveConfig(JcDomain.User, key, settingValue);
		}

		public static void ResetServerConfig()
		{
			ResetConfig(JcDomain.Server);
		}

		public static void ResetUserConfig()
		{
			ResetConfig(JcDomain.User);
		}

		/// <summary>
		/// Only "server" maps to the Server domain. Any other string, including "client", resets
		/// the user cache.
		/// </summary>
		public static void ResetConfig(String domain)
		{
			JcDomain d = (domain == "server"?JcDomain.Server:JcDomain.User);
			ResetConfig(d);
		}

		/// <summary>
		/// Replaces the cache with an empty collection. For User and Server, the next Config read
		/// then sees Count 0 and reloads from the database when UseSystemDb is set. Registry
		/// domains throw.
		/// </summary>
		public static void ResetConfig(JcDomain domain)
		{
			switch (domain)
			{
				case JcDomain.User:
					UserConfigCollection = new JcNameValueCollection();
					break;
				case JcDomain.Server:
					ServerConfigCollection = new JcNameValueCollection();
					break;
				case JcDomain.Client:
					ClientConfigCollection = new JcNameValueCollection();
					break;
				default:
					throw (new ArgumentOutOfRangeException("Config-Domain " + domain + " nicht behandelt"));
			}
		}

		/// <summary>
		/// Clears the SQL builders and the user and server caches and drops both connections, so
		/// the next reads fetch them again. The client cache is kept. Assigning null to
		/// DataConnection is ignored when neither data flag is set.
		/// </summary>
		public static void Reset()
		{
			SqlCollection.Clear();
			ResetUserConfig();
			ResetServerConfig();
			Connection     = null;
			DataConnection = null;
		}

		/// <summary>
		/// Sets the entry to null. Config then treats the key as missing, returns the caller's
		/// default and saves it where SaveConfig allows.
		/// </summary>
		public static void ResetConfigValue(JcDomain domain, String key)
		{
			JcNameValueCollection c = null;

			switch (domain)
			{
				case JcDomain.User:
					c = UserConfigCollection;
					break;
				case JcDomain.Server:
					c = ServerConfigCollection;
					break;
				case JcDomain.Client:
					c = ClientConfigCollection;
					break;
				default:
					throw (new ArgumentOutOfRangeException("Config-Domain " + domain + " nicht behandelt"));
			}

			if (c[key] != null)
			{
				c[key] = null;
			}
		}

		/// <summary>
		/// Parameter order is key then domain, the reverse of the JcDomain overload. Only "server"
		/// selects the Server domain.
		/// </summary>
		public static void ResetConfigValue(String key, String domain)
		{
			JcDomain d = (domain == "server"?JcDomain.Server:JcDomain.User);
			ResetConfigValue(d, key);
		}

		/// <summary>
		/// Shows or logs a warning on every call, then delegates to the three-argument overload.
		/// </summary>
		public static string Config(String domain, String key, string pKey, String defaultValue)
		{
			MessageBoxOkWarning("Config(String domain, String key, String pKey, String defaultValue) sollte nicht mehr verwendet werden!");
			return Config(domain, key, defaultValue);
		}

		/// <summary>
		/// "server" maps to Server, and every other string maps to User.
		/// </summary>
		public static string Config(String domain, String key, String defaultValue)
		{
			JcDomain d = (domain == "server"?JcDomain.Server:JcDomain.User);
			return Config(d, key, defaultValue);
		}

		/// <summary>
		/// Client goes to ClientConfig, and LocalMachine and CurrentUser go straight to
		/// RegistryConfig. User and Server are read from their cache when UseSystemDb is set, or
		/// from the cache and then the registry when only UseRegistry is set. With neither flag
		/// set, the default is returned.
		/// </summary>
		public static string Config(JcDomain domain, String key, String defaultValue)
		{
			String value = defaultValue;

			try
			{
				JcNameValueCollection cfg;

				switch (domain)
				{
					case JcDomain.User:
						cfg = UserConfigCollection;
						break;
					case JcDomain.Server:
						cfg = ServerConfigCollection;
						break;
					case JcDomain.Client:
						return ClientConfig(key, defaultValue);
					case JcDomain.LocalMachine:
					case JcDomain.CurrentUser:
						String sv = RegistryConfig(domain, key, defaultValue);
						return sv;
					default:
						throw (new ArgumentOutOfRangeException("Config-Domain " + domain + " in JcContext::Config nicht behandelt"));
				}


				String ov = null;

				// If the database returns no rows, the cache stays empty, and every later read of
				// that domain queries the database again.
				if (UseSystemDb)
				{
					if (cfg.Count == 0)			// Hier kommen wir zum Zuge, wenn der User gewechselt wird
					{				//  oder User und Server null gesetzt werden.
						InitConfig(domain);	//  -> Neu mit der Datenbank synchronisieren.
					}

					ov = cfg[key];
				}
				else if (UseRegistry)
				{
					ov = cfg[key];
					
					if (UseRegistry && ov == null)
					{
						ov = RegistryConfig(domain, key, defaultValue);
					}
				}

				// A missing value with a non-null default is saved through SaveConfig, so the
				// default becomes the stored setting. Example: UserConfig("Theme", "blue") with no
				// stored value returns "blue" and, for a logged-in user, inserts and caches
				// "blue".
				if (ov != null)
				{
					value = ov;
				}
				else
				{
					if (defaultValue != null)
					{
						SaveConfig(domain, key, defaultValue);
					}
				}
			}
			catch (Exception e)
			{
				MessageBoxOkError(ErrorMessage("Problem beim Zugriff auf die Einstellung " + key + ".", e));
			}

			return value;
		}

		/// <summary>
		/// Conversion errors keep the default. The warning appears only for users with the
		/// "sysadmins" privilege. Reading CurrentUser here creates a default user if none exists.
		/// </summary>
		public static Int32 ConfigToInt32(JcDomain domain, String key, Int32 defaultValue)
		{
			Int32 v = defaultValue;

			try
			{
				String svalue = Config(domain,key, defaultValue.ToString());
				v = Convert.ToInt32(svalue);
			}
			catch
			{
				if (CurrentUser.HasPrivilege("sysadmins"))
				{
					MessageBoxOkWarning("Konvertierung der Einstellung " + key + " nach Int32 ist fehlgeschlagen");
				}
			}

			return v;
		}

		/// <summary>
		/// SetRuntimeConfig uses this method. A conversion failure during startup therefore reads
		/// CurrentUser, which creates a default JcUser.
		/// </summary>
		public static Boolean ConfigToBoolean(JcDomain domain, String key, Boolean defaultValue)
		{
			Boolean v = defaultValue;

			try
			{
				String svalue = Config(domain,key, defaultValue.ToString());
				v = Convert.ToBoolean(svalue);
			}
			catch
			{
				if (CurrentUser.HasPrivilege("sysadmins"))
				{
					MessageBoxOkWarning("Konvertierung der Einstellung " + key + " nach Boolean ist fehlgeschlagen");
				}
			}

			return v;
		}

		/// <summary>
		/// Only User and Server are valid, and any other domain throws inside the try and is shown.
		/// The cache is cleared before the query, so after a failure it stays empty and the next
		/// Config read tries again. With no connection, nothing is loaded.
		/// </summary>
		private static void InitConfig(JcDomain domain)
		{
			if (UseSystemDb)
			{
				try
				{
					String sqlId;

					JcNameValueCollection cfg = null;

					switch (domain)
					{
						case JcDomain.User:
							cfg = UserConfigCollection;
							sqlId = "usercontext_user_settings";
							break;
						case JcDomain.Server:
							cfg = ServerConfigCollection;
							sqlId = "usercontext_server_settings";
							break;
						default:
							throw (new ArgumentOutOfRangeException("Config-Domain " + domain + " in JcContext::InitConfig nicht behandelt"));
					}

					if (cfg != null)
					{
						cfg.Clear();

						JcSqlTextBuilder sql = SqlCollection.Builder(sqlId, "System");
						sql.Variables.Add("ProjectKey", projectKey);
						String sqlText = sql.ToString();
					
						JcDbConnection con = Connection;

						if (con != null)
						{
							try
							{
								IDataReader r = con.ExecuteReader(sqlText);

								try
								{
									while (r.Read())
									{
										// Column 0 is the value, with DBNull read as "", and
										// column 1 is the key. Rows with an empty key are skipped.
										// Set lets a later row with the same key replace an
										// earlier one.
										String value = r.IsDBNull(0) ? "" : r.GetString(0);
										String key   = r.GetString(1);

										if (key != "")
										{
											cfg.Set(key, value);
										}
									}
								}
								finally
								{
									if (r != null)
									{
										r.Dispose();
									}
								}
							}
							finally
							{
								// The connection is closed on every path, also when the query fails.
								con.Close();
							}
						}
					}
				}
				catch (Exception e)
				{
					MessageBoxOkError(ErrorMessage("Problem beim Initialisieren der " + domain + "-Einstellungen.", e));
				}
			}
		}

		/// <summary>
		/// "server" maps to Server, and any other string maps to User.
		/// </summary>
		private static void InitConfig(String domain)
		{
			JcDomain d = (domain == "server"?JcDomain.Server:JcDomain.User);
			InitConfig(d);
		}

		public static void SaveConfig(String domain, String key, String settingValue)
		{
			JcDomain d = (domain == "server"?JcDomain.Server:JcDomain.User);
			SaveConfig(d, key, settingValue);
		}

		/// <summary>
		/// Shows or logs a warning on every call before saving.
		/// </summary>
		public static void SaveConfig(String domain, string key, string pKey, String settingValue)
		{
			MessageBoxOkWarning("SaveConfig(String domain, String key, String pKey, String settingValue) sollte nicht mehr verwendet werden");
			JcDomain d = (domain == "server"?JcDomain.Server:JcDomain.User);
			SaveConfig(d, key, settingValue);
		}

		/// <summary>
		/// The cache is updated and the database written only while a real user is logged in
		/// (UserId not 0). A Client setting goes to the cache and to HKLM, where ClientConfig
		/// reads it when the exe's appSettings lack the key.
		/// </summary>
		public static void SaveConfig(JcDomain domain, String key, String settingValue)
		{
			// A Client setting is put into the cache and then handled as LocalMachine. Under
			// UseSystemDb the two registry domains are written to the registry and the method
			// returns. When only UseRegistry is set, User and Server are also written to the
			// registry.
			if (domain == JcDomain.Client)
			{
				ClientConfigCollection.Set(key, settingValue);
				domain = JcDomain.LocalMachine;
			}

			if (UseSystemDb)
			{
				try
				{
					String sqlId;

					JcNameValueCollection cfg;

					switch (domain)
					{
						case JcDomain.User:
							cfg = UserConfigCollection;
							sqlId = "usercontext_insert_user_setting";
							break;
						case JcDomain.Server:
							cfg = ServerConfigCollection;
							sqlId = "usercontext_insert_server_setting";
							break;
						case JcDomain.LocalMachine:
						case JcDomain.CurrentUser:
							SaveRegistryConfig(domain, key, settingValue);
							return;
						default:
							throw (new Exception("JcContext::SaveConfig: Domain " + domain + " nicht behandelt"));
					}

					if (CurrentUser.UserId != 0)
					{
						JcSqlTextBuilder sql = SqlCollection.Builder(sqlId, "System");

						sql.Variables.Add("ProjectKey", ProjectKey);
						sql.Variables.Add("Key", key);
						sql.Variables.Add("Value", settingValue);

						// The cache is updated before the SQL runs, so a failed insert still
						// leaves the new value cached.
						if (cfg[key] == null)
						{
							cfg.Add(key, settingValue);
						}
						else
						{
							cfg.Set(key, settingValue);
						}

						String sqlText = sql.ToString();

						JcDbConnection con = Connection;

						if (con != null)
						{
							sqlText = sql.ToString();
							con.ExecuteNonQuery(sqlText);
						}
					}
				}
				catch (Exception e)
				{
					MessageBoxOkError(ErrorMessage("Problem beim Speichern der Einstellung " + key + ".", e));
				}
			}
			else if (UseRegistry)
			{
				SaveRegistryConfig(domain, key, settingValue);
			}
		}

		//
		// Handling of Registry settingd
		//

		private static String registryPath = "";
		/// <summary>
		/// Built once as RegistryBasePath + "\" + ProjectKey and cached. Later changes to
		/// ProjectKey take effect only after this is set back to "". Example: base "Base" and key
		/// "7" give "Base\7", so keys open under Software\Base\7\.... An empty base throws.
		/// </summary>
		public static String RegistryPath
		{
			get
			{
				if (registryPath == "")
				{
					if (RegistryBasePath.Length == 0)
					{
						throw new JcException(JcErrorLevel.Error, "RegistryBasePath darf nicht leer sein!");
					}

					registryPath = RegistryBasePath + "\\" + ProjectKey;
				}

				return registryPath;
			}
			set {registryPath = value;}
		}

		/// <summary>
		/// Also used as a folder name by DirectoryName under the common program files and app data
		/// directories.
		/// </summary>
		private static String registryBasePath = "examplevendor";
		public static String RegistryBasePath
		{
			get {return registryBasePath;}
			set {registryBasePath = value;}
		}

		private static RegistryKey OpenRegistryKey(JcDomain domain, String path)
		{
			return OpenRegistryKey(domain, path, false);
		}

		/// <summary>
		/// Returns null when UseRegistry is off, or when a write is asked for and the hive's
		/// writable flag is off. For writes, Server and LocalMachine map to HKLM, and User and
		/// CurrentUser map to HKCU. The hive is HKLM only for LocalMachine and HKCU otherwise. For
		/// any other domain, the JcException thrown for Sysadmin users comes from outside the try
		/// and reaches the caller.
		/// </summary>
		private static RegistryKey OpenRegistryKey(JcDomain domain, String path, Boolean writable)
		{
			RegistryKey result = null;
			Boolean ok = UseRegistry;
			
			if (ok)
			{
				if (writable)
				{
					switch (domain)
					{
						case JcDomain.Server:
						case JcDomain.LocalMachine:
							ok = HklmWritable;
							domain = JcDomain.LocalMachine;
							break;
						case JcDomain.User:
						case JcDomain.CurrentUser:
							ok = HkcuWritable;
							domain = JcDomain.CurrentUser;
							break;
						default:
							ok = false;
							if (CurrentUser.Sysadmin)
							{
								throw (new JcException(JcErrorLevel.Error, "OpenRegistryKey würde für die Einstellungs-Domain " + domain + " aufgerufen, was nicht zulässig ist."));
							}
							break;
					}
				}
			}
			
			if (ok)
			{
				try
				{
					// A path that is empty or starts or ends with a backslash throws here. The
					// outer catch shows the error, and null is returned.
					if (path.Length == 0)
					{
						throw new JcException(JcErrorLevel.Error, "OpenRegistryKey wurde mit leerem key aufgerufen");
					}

					if (path.Substring(path.Length-1, 1) == "\\" || path.Substring(0, 1) == "\\")
					{
						throw new JcException(JcErrorLevel.Error, "Pfad im Aufruf von OpenRegistryKey darf am Anfang und am Ende keine Slashes haben.");
					}

					String regPath = "Software\\" + RegistryPath + "\\" + path;
					
					try
					{
						RegistryKey hk = null;

						if (domain == JcDomain.LocalMachine)
						{
							hk = Registry.LocalMachine;
						}
						else
						{
							hk = Registry.CurrentUser;
						}
						
						result = hk.OpenSubKey(regPath, writable);

						// A missing key is created whenever the hive is writable, even when only
						// read access was asked for. CreateSubKey returns a writable key.
						if (result == null)
						{
							Boolean create = ((domain == JcDomain.LocalMachine) && HklmWritable)
											 ||
											 ((domain == JcDomain.CurrentUser) && HkcuWritable);

							if (create)
							{
								result = hk.CreateSubKey(regPath);
							}
						}
					}
					catch (Exception e)
					{
						// Registry errors go to HandleRegistryAccessError, which can turn registry
						// access off. The result then stays null.
						HandleRegistryAccessError(domain, writable, "", e, regPath);
					}
				}
				catch (Exception e)
				{
					String msg = "Problem beim Öffnen der Registry-Einstellung " + path;

					if (writable)
					{
						msg = msg + " mit Schrifzugriff";
					}

					msg = msg + ((e is JcException) ? ((JcException)e).FullMessage : e.Message);

					MessageBoxOkError(msg);
				}
			}

			return result;
		}

		public static String RegistryConfig(String key, String defaultValue)
		{
			JcDomain domain = JcDomain.LocalMachine;
			return RegistryConfig(domain, key, defaultValue);
		}

		/// <summary>
		/// An empty key or UseRegistry off returns the default. A stored value is returned through
		/// ToString, so a DWORD comes back as decimal text. A missing value yields the default. The
		/// key is closed after reading.
		/// </summary>
		public static String RegistryConfig(JcDomain domain, String key, String defaultValue)
		{
			String result = defaultValue;

			if (UseRegistry && key != "")
			{
				String regPath = "";
				
				SettingKeyToRegistryPath(out regPath, ref key);

				RegistryKey rk = OpenRegistryKey(domain, regPath);

				if (rk != null)
				{
					Object o = null;

					try
					{
						o = rk.GetValue(key);
					}
					catch (Exception e)
					{
						String msg = "Problem beim Zugriff auf einen Registry Wert.";
						HandleRegistryAccessError(domain, false, msg, e, regPath + "\\" + key);
					}

					if (o != null)
					{
						result = o.ToString();
					}

					rk.Close();
				}
			}

			return result;
		}

		public static void SaveRegistryConfig(String key, String settingValue)
		{
			JcDomain domain = JcDomain.LocalMachine;
			SaveRegistryConfig(domain, key, settingValue);
		}

		/// <summary>
		/// The value is written with SetValue as a string. A null settingValue makes SetValue
		/// throw, which goes to HandleRegistryAccessError like any other write error.
		/// </summary>
		public static void SaveRegistryConfig(JcDomain domain, String key, String settingValue)
		{
			if (UseRegistry && key != "")
			{
				String regPath = "";
				
				SettingKeyToRegistryPath(out regPath, ref key);

				RegistryKey rk = OpenRegistryKey(domain, regPath, true);

				if (rk != null)
				{
					try
					{
						rk.SetValue(key, settingValue);
					}
					catch (Exception e)
					{
						String msg = "Problem beim Speichern eines Registry Wertes:";
						HandleRegistryAccessError(domain, true, msg, e, regPath + "\\" + key);
					}

					rk.Close();
				}
			}
		}

		/// <summary>
		/// The last underscore splits the key, and earlier underscores become subkeys. Examples:
		/// "FieldAlias_Kunde" gives path "settings\FieldAlias" and name "Kunde",
		/// "global_text_Title" gives "settings\global\text" and "Title", and "LogErrors" stays a
		/// name under "settings". A leading underscore yields "settings\", which OpenRegistryKey
		/// rejects.
		/// </summary>
		private static void SettingKeyToRegistryPath(out String regPath, ref String key)
		{
			int li = key.LastIndexOf('_');

			regPath = "settings";

			if (li > -1)
			{
				regPath = regPath + "\\" + key.Substring(0, li).Replace("_", "\\");
				key     = key.Substring(li+1);
			}
		}

		/// <summary>
		/// A SecurityException disables access without asking. Other errors ask OK or Cancel, and
		/// in batch mode the answer is always OK. A write error clears only that hive's writable
		/// flag. A read error turns UseRegistry off, which also clears both writable flags. The key
		/// path is shown only to Sysadmin users.
		/// </summary>
		private static void HandleRegistryAccessError(JcDomain domain, Boolean writable, String msg, Exception e, String regPath)
		{
			if (msg.Length > 0)
			{
				msg = msg + "\n";
			}

			String dom = (domain == JcDomain.LocalMachine) ? "HKLM" : "HKCU";
			String acc = writable ? "Schreib" : "Lese";

			DialogResult r = DialogResult.OK;
			msg = msg + "\n" + acc + "zugriffsproblem auf die Registry (" + dom + "):\n";
			
			if (regPath.Length > 0 && CurrentUser.Sysadmin)
			{
				msg = msg + "(Schlüssel " + regPath + ")\n\n";
			}
			
			msg = msg + e.Message + "\n\n";

			if (e is SecurityException)
			{
				msg = msg + acc + "zugriff wird abgeschaltet.";
				MessageBoxOkWarning(msg);
			}
			else
			{
				msg = msg + "Soll der " + acc + "zugriff abgeschaltet werden?";
				r = MessageBoxOkCancelWarning(msg);
			}
			
			if (r == DialogResult.OK)
			{
				if (writable)
				{
					if (domain == JcDomain.LocalMachine)
					{
						HklmWritable = false;
					}
					else
					{
						HkcuWritable = false;
					}
				}
				else
				{
					UseRegistry = false;
				}
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// Directory Handling
		// -------------------------------------------------------------------------------------------------------

		private static Dictionary<JcDirectoryEnum,String> directoryNames = new Dictionary<JcDirectoryEnum, String>();

		/// <summary>
		/// Each directory is computed once and cached, including when creating it failed, which is
		/// only reported. Example: UserAppData is %APPDATA%\&lt;RegistryBasePath&gt;\&lt;product
		/// name&gt;. The two product directories read License.ProduktName, so License must be set
		/// first. The ApplicationExePath entry is never created.
		/// </summary>
		public static String DirectoryName(JcDirectoryEnum directory)
		{
			String name = "";
			
			if (directoryNames.ContainsKey(directory))
			{
				name = directoryNames[directory];
			}
			else
			{
				Boolean create = false;
				
				switch (directory)
				{
					case JcDirectoryEnum.ApplicationExePath:
						FileInfo fi = new FileInfo(Application.ExecutablePath);
						name = fi.Directory.FullName;
						break;
					case JcDirectoryEnum.CommonAppDataBase:
						name = System.Environment.GetEnvironmentVariable("commonprogramfiles") + "\\" + RegistryBasePath;
						create = true;
						break;
					case JcDirectoryEnum.CommonAppData:
						name = System.Environment.GetEnvironmentVariable("commonprogramfiles") + "\\" + RegistryBasePath + "\\" + License.ProduktName;
						create = true;
						break;
					case JcDirectoryEnum.UserAppDataBase:
						name = System.Environment.GetEnvironmentVariable("appdata") + "\\" + RegistryBasePath;
						create = true;
						break;
					case JcDirectoryEnum.UserAppData:
						name = System.Environment.GetEnvironmentVariable("appdata") + "\\" + RegistryBasePath + "\\" + License.ProduktName;
						create = true;
						break;
					default:
						throw new JcException(JcErrorLevel.Error, "Directory-Key " + directory + " nicht behandelt.");
				}
				
				if (create)
				{
					DirectoryInfo di = new DirectoryInfo(name);

					if (!di.Exists)
					{
						try
						{
							di.Create();
						}
						catch (Exception e)
						{
							String msg2 = "Das Verzeichnis \n" + name + "\nkonnte nicht angelegt werden.";
							MessageBoxOkError(ErrorMessage(msg2, e));
						}
					}
				}
				
				directoryNames.Add(directory, name);
			}
			
			return name;
		}



		// -------------------------------------------------------------------------------------------------------
		// Status handling
		// -------------------------------------------------------------------------------------------------------

		public static event EventHandler StatusChanged;

		/// <summary>
		/// The message travels as the sender, not in the EventArgs, so handlers must cast sender to
		/// String.
		/// </summary>
		public static void SetStatus(String msg)
		{
			if (StatusChanged != null)
			{
	            StatusChanged(msg, new EventArgs());
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// Debug and Logging
		// -------------------------------------------------------------------------------------------------------

		private static Boolean logErrors = false;
		public static Boolean LogErrors
		{
			get {return logErrors;}
			set {logErrors = value;}
		}

		/// <summary>
		/// Loaded once by SetRuntimeConfig from the client setting DebugMode, defaulting to false.
		/// </summary>
		private static Boolean debugMode = false;
		public static Boolean DebugMode
		{
			get {return debugMode;}
			set {debugMode = value;}
		}

		/// <summary>
		/// Error and Warning map to their event log types, and every other level is written as
		/// Information.
		/// </summary>
		public static void LogMessage(String msg, JcErrorLevel errorLevel)
		{
			EventLogEntryType eventLogEntryType = EventLogEntryType.Information;

			switch (errorLevel)
			{
				case JcErrorLevel.Error:
					eventLogEntryType = EventLogEntryType.Error;
					break;
				case JcErrorLevel.Warning:
					eventLogEntryType = EventLogEntryType.Warning;
					break;
			}

			LogMessage(msg, eventLogEntryType);
		}

		/// <summary>
		/// ApplicationCaption is the event source, and it stays empty until CanRun sets it. A
		/// failed write is reported through MessageBoxOkError and not thrown.
		/// </summary>
		public static void LogMessage(String msg, EventLogEntryType type)
		{
			EventLog log	 = new EventLog();
			log.Source		 = ApplicationCaption;

			try
			{
				log.WriteEntry(msg, type);
			}
			catch (Exception e)
			{
				MessageBoxOkError(e.Message);
			}
		}

		public static void LogMessage(String msg)
		{
			LogMessage(msg, EventLogEntryType.Information);
		}

		public static String ErrorMessage(Exception e)
		{
			return ErrorMessage("", e);
		}

		/// <summary>
		/// A JcException contributes its FullMessage only. Other exceptions add their message and
		/// each inner message on its own line. Example: "Problem X." with Exception("A") wrapping
		/// Exception("B") gives "Problem X.\nA\nB". An empty msg adds no leading newline.
		/// </summary>
		public static String ErrorMessage(String msg, Exception e)
		{
			if (msg.Length > 0)
			{
				msg = msg + "\n";
			}

			if (e is JcException)
			{
				msg = msg + ((JcException)e).FullMessage;
			}
			else
			{
				msg = msg + e.Message;
				Exception p = e;

				while (p.InnerException != null)
				{
					p = p.InnerException;
					msg = msg + "\n" + p.Message;
				}
			}

			return msg;
		}

		// -------------------------------------------------------------------------------------------------------
		// Licence and Start
		// -------------------------------------------------------------------------------------------------------

		public static Boolean CanRun()
		{
			// In resource mode, CanRun builds XmlSql.resources and returns false. Otherwise it
			// loads the runtime flags, throws if License or ConfigCheck is not assigned, and sets
			// the caption and project key from the version info. Setup mode edits the
			// configuration and returns false. Otherwise the license check must pass and
			// ConfigCheck.CheckStatus(true) must leave status OK.
			Boolean canRun = true;
			
			if (CreateResourceMode)
			{
				canRun = false;
				CreateResources();
			}
			else
			{
				SetRuntimeConfig();
				
				JcLicense lic = License;

				if (lic == null)
				{
					throw new JcException(JcErrorLevel.Error, "License Objekt wurde nicht initialisiert");
				}

				ApplicationCaption = lic.VersionInfo.ProduktName;
				ProjectKey         = lic.VersionInfo.ProjectKey;

				JcConfigCheck cnf = ConfigCheck;
				
				if (cnf == null)
				{
					throw new JcException(JcErrorLevel.Error, "Config-Check wurde nicht initialisiert");
				}

				if (SetupMode)
				{
					cnf.EditConfiguration();
					canRun = false;
				}
				else
				{
					canRun = lic.CheckLicense();
				}

				if (canRun)
				{
					cnf.CheckStatus(true);

					if (cnf.ConfigStatus != JcConfigStatus.OK)
					{
						canRun = false;
					}
				}
			}

			return canRun;
		}

		private static JcNameValueCollection startUpParameters = new JcNameValueCollection();
		public static JcNameValueCollection StartUpParameters
		{
			get {return startUpParameters;}
		}

		protected static void ParseStartParameters(String[] args)
		{
			// The parameter collection is replaced on every call. "setup" and "batchmode" are
			// exact, case-sensitive words. "uid=" and "pwd=" fill the start-up credentials. Any
			// other argument is split at its first '='. Example: "Mandant = 3" stores "mandant" →
			// "3", "a=b=c" stores "a" → "b=c", and "UID=x" lands in the collection as "uid". A
			// bare word throws and stops parsing, while earlier entries remain.
			startUpParameters = new JcNameValueCollection();

			if (args.Length > 0)
			{
				foreach (String arg in args)
				{
					if (arg == "setup")
					{
						SetupMode = true;
					}
					else if (arg == "batchmode")
					{
						BatchMode = true;
					}
					else if (arg.StartsWith("uid="))
					{
						StartUpUser = arg.Substring(4);
					}
					else if (arg.StartsWith("pwd="))
					{
						StartUpPassword = arg.Substring(4);
					}
					else
					{
						String[] parmValue = arg.Split(new Char[1] {'='}, 2);
						
						if (parmValue.Length == 2)
						{
							startUpParameters.Add(parmValue[0].Trim().ToLower(), parmValue[1].Trim());
						}
						else
						{
							throw new JcException(JcErrorLevel.Error, "Der Startparameter \"" + arg + "\" ist ungültig; es wird das Format Parameter=Wert erwartet.");
						}
					}
				}
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// Resource-Handling
		// -------------------------------------------------------------------------------------------------------

		//
		// XML-Sql-Ressource
		//

		private static String xmlPath = "";
		/// <summary>
		/// Read once from the client setting XmlPath, defaulting to "xml". A value without a
		/// backslash is taken relative to the exe folder, so the default becomes &lt;exe
		/// dir&gt;\xml.
		/// </summary>
		public static String XmlPath
		{
			get
			{
				if (xmlPath == "")
				{
					xmlPath = ClientConfig("XmlPath", "xml");

					if (xmlPath.IndexOf("\\") == -1)
					{
						FileInfo fi = new FileInfo(Application.ExecutablePath);
						xmlPath = fi.Directory.FullName + "\\" + xmlPath;
					}
				}

				return xmlPath;
			}

			set {xmlPath = value;}
		}

		private static String xmlSqlRessourceName = "";
		/// <summary>
		/// Built once as &lt;AssemblyName&gt;.Resources.XmlSql, from the license version info. It
		/// throws when that info is missing.
		/// </summary>
		public static String XmlSqlRessourceName
		{
			get
			{
				if (xmlSqlRessourceName == "")
				{
					JcVersionInfo vi = License.VersionInfo;
					
					if (vi == null)
					{
						throw new JcException(JcErrorLevel.Error, "Version Info ist nicht initialisiert.");
					}

					String am = vi.AssemblyName;
					xmlSqlRessourceName = am + "." + ResourceFolder + "." + XmlSqlRessourceBaseName;
				}

				return xmlSqlRessourceName;
			}

			set {xmlSqlRessourceName = value;}
		}

		public static String XmlSqlRessourceBaseName
		{
			get {return "XmlSql";}
		}



		public static String ResourceFolder
		{
			get
			{
				return "Resources";
			}
		}

		private static String imageRessourceName = "";
		/// <summary>
		/// Built once as &lt;AssemblyName&gt;.Resources.Images. GetImageResource uses it as the
		/// ResourceManager base name in the entry assembly.
		/// </summary>
		public static String ImageRessourceName
		{
			get
			{
				if(imageRessourceName == "")
				{
					JcVersionInfo vi = License.VersionInfo;

					if (vi == null)
					{
						throw new JcException(JcErrorLevel.Error, "Version Info ist nicht initialisiert.");
					}

					String am=vi.AssemblyName;
					imageRessourceName = am + "." + ResourceFolder + "." + ImageRessourceBaseName;
				}
				
				return imageRessourceName;
			}
		}

		public static String ImageRessourceBaseName
		{
			get {return "Images";}
		}

		//
		// Styles
		//

		private static String stylesPath = null;
		/// <summary>
		/// "xyz" serves as the unset marker: without the setting, the user app-data base folder is
		/// used and created. A value with no backslash and no '%' is relative to the exe folder,
		/// and empty means the exe folder itself. Example: "styles" becomes &lt;exe dir&gt;\styles.
		/// After an error "" is cached, so it is not retried.
		/// </summary>
		public static String StylesPath
		{
			get
			{
				if (stylesPath == null)
				{
					try
					{
						stylesPath = ClientConfig("StylesPath", "xyz");;
						if (stylesPath == "xyz")
						{
							stylesPath = DirectoryName(JcDirectoryEnum.UserAppDataBase);
						}
						if (stylesPath.IndexOf("\\") == -1 && stylesPath.IndexOf("%") == -1)
						{
							FileInfo fi = new FileInfo(Application.ExecutablePath);
							if (stylesPath.Length > 0)
							{
								stylesPath = fi.Directory.FullName + "\\" + stylesPath;
							}
							else
							{
								stylesPath = fi.Directory.FullName;
							}
						}
					}
					catch (Exception e)
					{
						stylesPath = "";
						MessageBoxOkWarning(ErrorMessage(e));
					}
				}

				return stylesPath;
			}

			set {stylesPath = value;}
		}

		//
		// Images
		//

		public static Icon GetIcon(String name)
		{
			// Returns null when the resource is missing, is not an Icon, or could not be read.
			Object o = GetImageResource(name);
			Icon r = null;
			if (o is Icon)
			{
				r = (Icon)o;
			}

			return r;
		}

		/// <summary>
		/// Returns null when the resource is missing, is not an Image, or could not be read.
		/// </summary>
		public static Image GetImage(String name)
		{
			Object o = GetImageResource(name);
			Image r = null;

			if (o is Image)
			{
				r = (Image)o;
			}

			return r;
		}

		/// <summary>
		/// A new ResourceManager is created on each call. GetObject gives null for an unknown name.
		/// Other failures, such as a missing resource file, are shown as a warning, and null is
		/// returned.
		/// </summary>
		private static Object GetImageResource(String name)
		{
			Object img = null;
			
			try
			{
				ResourceManager rm = new ResourceManager(ImageRessourceName, System.Reflection.Assembly.GetEntryAssembly());

				img = rm.GetObject(name);
			}
			catch (Exception e)
			{
				MessageBoxOkWarning("Problem mit Images-Resource beim Lesen von " + name + ".\n" + e.Message);
			}

			return img;
		}

		// -------------------------------------------------------------------------------------------------------
		// Resource Erzeugung fuer Deployment
		// -------------------------------------------------------------------------------------------------------

		protected static bool createResourceMode = false;

		/// <summary>
		/// When set, CanRun only builds the XmlSql resources and then returns false, so the
		/// application does not start.
		/// </summary>
		public static bool CreateResourceMode
		{
			get
			{
				return createResourceMode;
			}
			set
			{
				createResourceMode = value;
			}
		}

		/// <summary>
		/// Each key k is read from Sql&lt;k&gt;.xml under XmlPath and stored as resource k.
		/// </summary>
		protected static string[] xmlSqlKeys = {};
		public static string[] XmlSqlKeys
		{
			get {return xmlSqlKeys;}
			set {xmlSqlKeys = value;}
		}


		/// <summary>
		/// Packs every Sql&lt;key&gt;.xml from XmlPath into XmlSql.resources. The ResourceWriter
		/// writes the file to the exe folder. It is then moved
		/// from the exe folder to Resources two levels above it. A missing xml file throws out of this method.
		/// </summary>
		private static void CreateResources()
		{
			// Example: an exe in Proj\bin\Debug gives the target Proj\Resources\XmlSql.resources.
			// With no keys, only a warning is shown. The writer is closed in finally, so a missing
			// XML file leaves a partial file in the exe folder, and the move is not reached.
			if (CreateResourceMode)
			{
				if (XmlSqlKeys.Length == 0)
				{
					MessageBoxOkWarning("Keine XmlSql-Keys definiert.");
					return;
				}

				FileInfo fi = new FileInfo(Application.ExecutablePath);
				string curPath = fi.Directory.FullName;
				string resFileName = XmlSqlRessourceBaseName + ".resources";
				string resFile = curPath + "\\" + resFileName;

				DirectoryInfo di = new DirectoryInfo(fi.Directory.FullName);
				di = di.Parent;
				di = di.Parent;

				string target = di.FullName + "\\" + ResourceFolder + "\\" + resFileName;
				ResourceWriter rw = new ResourceWriter(resFile);

				try
				{
					foreach (String sk in XmlSqlKeys)
					{
						String fn = XmlPath + "\\Sql" + sk + ".xml";
						String content = "";

						using (StreamReader srd = new StreamReader(fn))
						{
							content  = srd.ReadToEnd();
						};

						rw.AddResource(sk, content);
					}
				}
				finally
				{
					rw.Close();
				}

				// Any existing target is deleted first, because File.Move throws when the
				// destination file already exists.
				if (File.Exists(target))
				{
					File.Delete(target);
				}

				File.Move(resFile, target);
				
				if (File.Exists(target))
				{
					MessageBoxOkInformation(target + " erzeugt.");
				}
				else
				{
					MessageBoxOkWarning(target + " nicht erzeugt.");
				}
			}
		}

	}
}
