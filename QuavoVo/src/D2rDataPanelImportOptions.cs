/*
 * Collects the options for importing competition data into a local race database and builds the
 * import process from them. The user picks a database path; FileTextChanged drops any old
 * connection and calls InitRaceDb, which refuses paths inside the application directory, can
 * create a missing file from the template database, probes a connection, stores it in
 * JcContext.Connection, reads the database version and fills the three attribute selectors. The
 * data source is either a remote request or a local XML file, chosen by the selected tab.
 * CreateImportProcess runs InputValid, then ReadData, then hands the connection, document,
 * checkbox states and attribute key pairs to D2rImportProcess. InitializeJcControl must run before
 * use, because it sets the captions and wires the event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using BelvaRia;

namespace QuavoVo
{
	/// <summary>
	/// Panel, um die Importoptionen für den Transfer zu spezifizieren.
	/// </summary>
	public class D2rDataPanelImportOptions : JcDataPanel
	{
		/// <summary>
		/// Version number read by CheckRaceVersion; 0 means no usable database is connected, and
		/// RaceDbValid accepts a database only when this is above 0.
		/// </summary>
		private int raceVersion;

		/// <summary>
		/// Gibt die aktuelle Race-Version wieder.
		/// </summary>
		public int RaceVersion
		{
			get
			{
				return raceVersion;
			}
		}

		/// <summary>
		/// Stores the version and rebuilds the description label; for 0 or below, only the default
		/// text is shown.
		/// </summary>
		private void SetRaceVersion(int version)
		{
			// Assigned before the label is built, because RaceVersionString reads this field
			// rather than the parameter.
			raceVersion = version;

			if (version>0)
				c1LabelDescriptionRaceDb.Value = "Version " + RaceVersionString + "\n"+this.raceDbDescriptionDefaulttext;
			else
				c1LabelDescriptionRaceDb.Value = this.raceDbDescriptionDefaulttext;
		}

		/// <summary>
		/// Gibt die aktuelle Race-Version in lesbarer Form wieder.
		/// </summary>
		public string RaceVersionString
		{
			get
			{
				String strRaceVersion ="";

				// Zero or negative gives an empty string. Three version numbers have fixed labels;
				// any other, for example 700, yields "Race Version 700".
				if (raceVersion>0)
				{
					switch (raceVersion)
					{
						case 400: strRaceVersion="Race 2000"; break;
						case 600: strRaceVersion="Race 2003"; break;
						case 620: strRaceVersion="Race 6.2"; break;

						default: strRaceVersion="Race Version " + raceVersion.ToString(); break;
					}
				}

				return strRaceVersion;
			}
		}

		/// <summary>
		/// Id der gewählten Veranstaltung
		/// </summary>
		public long IdVeranstaltung
		{
			get
			{
				// Stays 0 when the combobox is missing or has no selected value; callers treat 0
				// as "no competition chosen".
				long id = 0;
				if(jcComboBoxWettkaempfe!=null)
				{
					object valueComboBox = jcComboBoxWettkaempfe.SelectedValue;
					if (valueComboBox!=null)
					{
						// The bound DataTable columns have no DataType set, so they hold strings
						// and the value is parsed here, for example "4711" becomes 4711.
						id = Convert.ToInt64(valueComboBox);
					}
				}
				return id;
			}
		}

		/// <summary>
		/// Der im combobox angezeigte Text.
		/// </summary>
		public string Veranstaltungsname
		{
			get 
			{
				string name = "";
				if (jcComboBoxWettkaempfe!=null)
				{
					// Shows the Veranstaltungsname column of the selected row, because that is the
					// DisplayMember; this is empty when nothing is selected.
					name = jcComboBoxWettkaempfe.Text;
				}
				return name;
			}
		}

		/// <summary>
		/// Liegt vor, ob die Race-Tabellen vor dem Import geleert werden sollen.
		/// </summary>
		public bool ClearDb
		{
			get
			{
				// The click handlers keep this linked to ClearRegions: unchecking it clears
				// ClearRegions, and checking ClearRegions sets it.
				return this.checkBoxClearDb.Checked;
			}
		}

		/// <summary>
		/// Liegt vor, ob auch Regionen und Turnpoints geleert werden sollen.
		/// </summary>
		public bool ClearRegions
		{
			get
			{
				return this.checkBoxClearRegions.Checked;
			}
		}

		/// <summary>
		/// Liegt vor, ob die Daten in eine lokale XML-Datei geschrieben werden sollen.
		/// </summary>
		public bool SaveXml
		{
			get
			{
				return this.checkBoxSaveXml.Checked;
			}
		}

		/// <summary>
		/// Liegt vor, ob nur die Racedaten, die noch nicht existieren, eingefügt werden sollen,
		/// Bestehende jedoch nicht geändert werden.
		/// </summary>
		public bool InsertOnly
		{
			get
			{
				return this.checkBoxInsertOnly.Checked;
			}
			set
			{
				// Writes to the checkbox only outside design mode; the same guard applies to the
				// other option setters below.
				if (!DesignMode)
				{
					this.checkBoxInsertOnly.Checked=value;
				}
			}
		}

		/// <summary>
		/// Liegt vor, ob die Pilot-Startnummern importiert werden sollen.
		/// </summary>
		public bool ImportPilotsNumber
		{
			get
			{
				return this.checkBoxImportPilotsNumber.Checked;
			}
			set
			{
				if (!DesignMode)
				{
					this.checkBoxImportPilotsNumber.Checked=value;
				}
			}
		}

		/// <summary>
		/// Liegt vor, ob die Geräte der Piloten importiert werden sollen.
		/// </summary>
		public bool ImportPilotsGlider
		{
			get
			{
				return this.checkBoxImportPilotsGlider.Checked;
			}
			set
			{
				if (!DesignMode)
				{
					this.checkBoxImportPilotsGlider.Checked=value;
				}
			}
		}

		/// <summary>
		/// Liegt vor, ob die Regionen der Piloten importiert werden sollen.
		/// </summary>
		public bool ImportPilotsOrigin
		{
			get
			{
				return this.checkBoxImportPilotsOrigin.Checked;
			}
			set
			{
				if (!DesignMode)
				{
					this.checkBoxImportPilotsOrigin.Checked=value;
				}
			}
		}

		/// <summary>
		/// Liegt vor, ob Attribute gesetzt werden sollen (Ligapiloten, Güsis, Nichtgüsis)
		/// </summary>
		public bool ImportPilotsAttributes
		{
			get 
			{
				return this.checkBoxImportPilotsAttributes.Checked;
			}
			set
			{
				if (!DesignMode)
				{
					this.checkBoxImportPilotsAttributes.Checked=value;
				}
			}
		}

		/// <summary>
		/// The order Liga, Guesi, Offen fixes index i, which AttributeParameters maps to its keys
		/// and the settings code uses in AttributePk0..2 and AttributeValuePk0..2.
		/// </summary>
		private D2rDataPanelAttributeSelection[] attributeSelectors;

		/// <summary>
		/// Array über alle Attribute-Panels.
		/// </summary>
		protected D2rDataPanelAttributeSelection[] AttributeSelectors
		{
			get
			{
				// Built on first access and cached, so every caller sees the same array in the
				// same order.
				if (attributeSelectors==null)
				{
					this.attributeSelectors = new D2rDataPanelAttributeSelection[]{
						this.d2rDataPanelAttributeSelectionLiga
						,this.d2rDataPanelAttributeSelectionGuesi
						,this.d2rDataPanelAttributeSelectionOffen
					};
				}

				return this.attributeSelectors;
			}
		}

		/// <summary>
		/// Returns one entry per selector, keyed "liga", "guesi" or "offen" by position and holding
		/// {AttributePk, AttributeValuePk}. For example, a Liga selector with attribute 3 and value
		/// 7 gives "liga" → {3, 7}. The cases array must stay as long as AttributeSelectors and in
		/// the same order.
		/// </summary>
		private JcNameObjectCollection AttributeParameters()
		{
			JcNameObjectCollection paras = new JcNameObjectCollection();

			String[] cases = new String[]{
											  "liga"
											 ,"guesi"
											 ,"offen"
			};

			for (int i=0; i<AttributeSelectors.Length; i++)
			{
				D2rDataPanelAttributeSelection selector = AttributeSelectors[i];
				int attPk = selector.AttributePk;
				int attValPk = selector.AttributeValuePk;
				int[] row = new int[]{attPk, attValPk};
				paras.Add(cases[i], row);
			}

			return paras;
		}

		/// <summary>
		/// Exposes the shared context connection cast to JcOleDbConnection, or null when no
		/// database is connected.
		/// </summary>
		public JcOleDbConnection Connection
		{
			get
			{
				if (JcContext.Connection==null)
					return null;
				else
					return (JcOleDbConnection)JcContext.Connection;
			}
		}

		/// <summary>
		/// Builds connection parameters from the "OleDb" settings and replaces only the data source
		/// with the given file. It returns null after showing a message when either setup or the
		/// test open fails. A returned connection is closed.
		/// </summary>
		private JcOleDbConnection CreateConnection(string dbPath)
		{
			JcOleDbConnection con = null;
			try
			{
				JcOleDbParameterSet paras = new JcOleDbParameterSet();
				paras.DbKey="OleDb";
				paras.LoadFromSettings();
				paras.DataSource = dbPath;

				con = new JcOleDbConnection(paras);

				try
				{
					// Opening and closing once is only a probe, so an unreadable file is caught
					// here before the connection becomes the shared one.
					con.Open();
					con.Close();
				}
				catch (Exception x)
				{
					con=null;
					JcContext.MessageBoxOkWarning("Verbindung mit " + dbPath + " konnte nicht geöffnet werden.\n" + x.Message);
				}
			}
			catch (Exception x)
			{
				string strMsg="Datenbank-Verbindung konnte nicht initialisiert werden.\n";
				// JcException carries a fuller message than Message, so it is preferred when
				// available; the same pattern recurs below.
				if (x is JcException)
					strMsg+=((JcException)x).FullMessage;
				else
					strMsg+=x.Message;

				JcContext.MessageBoxOkError(strMsg);
			}
			return con;
		}

		/// <summary>
		/// Initialisiert die RaceDatenbank bzgl. Versionsstand, Attributfilllung, etc.
		/// </summary>
		public void InitRaceDb()
		{
			// Does nothing for an empty file name; otherwise it delegates to the private overload.
			if (this.jcDataPanelFileSelectionRaceDb.FileName!="")
			{
 				this.InitRaceDb(this.jcDataPanelFileSelectionRaceDb.FileName);
			}
		}

		/// <summary>
		/// Prüft, ob der Pfad des angegebenen Files auf den Speicherort der Anwendung 
		/// zeigt, also auf die Vorlage-db.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		private bool isTemplateDb(string filename)
		{
			bool isRaceVorlageMdb=false;

			// Any file at or below the application directory counts as a template. StartsWith is
			// case-sensitive here, so the path must begin with exactly the text of
			// ApplicationExePath.
			if (filename.StartsWith(JcContext.ApplicationExePath))
			{
				isRaceVorlageMdb=true;
			}

			return isRaceVorlageMdb;
		}	
		
		/// <summary>
		/// Initialisiert die angegebene Race Datenbank.
		/// </summary>
		/// <param name="filename"></param>
		private void InitRaceDb(string filename)
		{
			// Returns early when the path is empty or is already the connected raceDb, so
			// reselecting the same file does not reconnect. DisconnectRaceDb clears raceDb first
			// when the path changes.
			if (filename!="" && filename!=raceDb)
			{
				// ok records whether a usable file exists at the path; every failure branch below
				// leaves it false.
				bool ok = !this.isTemplateDb(filename);

				if (!ok)
				{
					JcContext.MessageBoxOkError("Datenbanken im Anwendungsverzeichnis werden als Vorlage-Datenbanken interpretiert und dürfen nicht aktualisiert werden.\nBitte ein anderes Verzeichnis wählen.");
				}
				else if (!File.Exists(filename))
				{
					ok=false;
					// The template path comes from client configuration; with no backslash it is
					// taken as relative to the application directory, for example "Vorlage.mdb"
					// becomes ApplicationExePath + "\Vorlage.mdb".
					string raceVorlageMdb = JcContext.ClientConfig("RaceDbVorlage", "");

					// Fix, wenn für den Pfad der Vorlage-Datenbank kein Pfad angegeben ist, 
					// wird Anwendungsverzeichnis genutzt.
					if (raceVorlageMdb.IndexOf("\\")<0 )
					{
						raceVorlageMdb=JcContext.ApplicationExePath + '\\' + raceVorlageMdb;
					}
				
					if (!File.Exists(raceVorlageMdb))
					{
						JcContext.MessageBoxOkError("Die Vorlage-Datenbank " + raceVorlageMdb + " existiert nicht.");
					}
					else if (raceVorlageMdb==filename)
					{
						JcContext.MessageBoxOkError("Die Vorlage-Datenbank " + raceVorlageMdb + " darf nicht aktualisiert werden.");
					}
					else
					{
						// Creates the missing database only after the user confirms; cancelling
						// leaves ok false from above.
						string question = "Soll die Datei " + filename + " neu angelegt werden?";
						DialogResult result = JcContext.MessageBoxOkCancelQuestion(question);
						if (result == DialogResult.OK)
						{
							try
							{
								System.IO.File.Copy(raceVorlageMdb, filename);
							}
							catch (Exception x)
							{
								JcContext.MessageBoxOkError("Die Vorlage-Datenbank\n" + raceVorlageMdb + "\nkonnte nicht nach\n" + filename + "\nkopiert werden.\n" + x.Message);
							}
							// Existence is checked again rather than assumed, so a failed copy
							// keeps ok false.
							ok=File.Exists(filename);
						}
					}
				}
				
				// On failure, every piece of connection state is reset together: the shared
				// connection, the status display, raceDb, the selected path and the shown version.
				if (!ok)
				{
					JcContext.Connection=null;
					((JcAppWindowBase)JcContext.ApplicationForm).SetConnectionStatus();
					this.raceDb = "";
					this.jcDataPanelFileSelectionRaceDb.FileName="";
					this.SetRaceVersion(0);
				}
				else
				{				
					JcOleDbConnection con = CreateConnection(filename);
					if (con==null)
					{
						JcContext.SetStatus("Keine Verbindung mit " + filename + " hergestellt.");
					}
					else
					{
						FileInfo f = new FileInfo(filename);

						JcContext.SetStatus("Verbindung mit " + f.Name + " hergestellt.");

						try
						{				
							bool newConnection=false;
							// InitSystemConnection is called only when no connection existed
							// before this one. Because a path change disconnects first, switching
							// databases normally counts as new.
							if (JcContext.Connection==null)
								newConnection=true;

							JcContext.Connection=con;
							// raceDb is recorded before the version check. If the check then
							// fails, the same path returns early on the next call, and RaceDbValid
							// still rejects it because raceVersion stays 0.
							raceDb = filename;

							if (newConnection)
							{
								((JcAppWindowBase)JcContext.ApplicationForm).InitSystemConnection();
							}
							// Each step runs only if the previous one succeeded. Options are
							// loaded and the path is saved to settings only when the version check
							// and all three fills pass.
							bool success = CheckRaceVersion(con);

							if (success)
								success = this.d2rDataPanelAttributeSelectionLiga.Fill();
							if (success)
								success = this.d2rDataPanelAttributeSelectionGuesi.Fill();
							if (success)
								success = this.d2rDataPanelAttributeSelectionOffen.Fill();
							if (success)
							{
								// Runs after the fills, so the stored attribute keys are applied
								// to selectors that already hold this database's attributes.
								LoadOptionsFromSettings();
								this.jcDataPanelFileSelectionRaceDb.SaveDataToSettings();
							}
						}
						catch (Exception x)
						{
							string strMsg="Datenbank-Verbindung konnte nicht initialisiert werden.\n";
							if (x is JcException)
								strMsg+=((JcException)x).FullMessage;
							else
								strMsg+=x.Message;

							JcContext.MessageBoxOkError(strMsg);
						}
					}
				}
			}
		}		

		/// <summary>
		/// Opens the connection, runs the "get_version" SQL and reads the first row. A dbiType
		/// other than 1 or an empty result raises a JcException, which is rethrown to the outer
		/// catch; other errors show a hint that the file may not be a race database. The connection
		/// is closed in every case. The method returns true only after the version is set.
		/// </summary>
		private bool CheckRaceVersion(JcOleDbConnection con)
		{
			bool success = false;

			try
			{

				con.Open();

				JcSqlTextBuilder sqlbuilder = (JcSqlTextBuilder)JcContext.SqlCollection.Builder("get_version", "QuavoVo");

				string sqlText = sqlbuilder.ToString();

				try
				{
					OleDbCommand command = new OleDbCommand(sqlText, (OleDbConnection)con.Connection);

					using (IDataReader dr = command.ExecuteReader())
					{
						if (dr.Read())
						{
							// GetInt32 needs both columns to be 32-bit integers; any other type
							// throws and ends in the inner generic catch.
							int dbtype = dr.GetInt32(dr.GetOrdinal("dbiType"));
							int dbversion = dr.GetInt32(dr.GetOrdinal("dbiVersion"));

							if (dbtype != 1)
							{
								throw new JcException(JcErrorLevel.Error, "Der Typ der Race Datenbank ist \"Catalog\", nicht \"Competition\".");
							}

							this.SetRaceVersion(dbversion);
							success=true;
						}
						else
						{
							throw new JcException(JcErrorLevel.Error, "Abfrage nach der Race Version hat keine Daten zurückgeliefert.");
						}
					}
				}
				catch (JcException ix)
				{
					throw ix;
				}
				catch (Exception x)
				{
					JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem beim Zugriff auf " + con.DataSource + ".\nMöglicherweise ist die Datei keine Race-Datenbank.", x));
				}
			}
			catch (Exception x)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage("",x));
			}
			finally
			{
				con.Close();
			}

			return success;
		}

		private DataSet		dataSetWettkampf;
		private DataTable	dataTableWettkampf;
		private DataColumn	dataColumn1;
		private DataColumn	dataColumn2;
		private TabControl	tabControl1;
		private TabPage		tabPageLocal;
		private GroupBox	groupBox1;
		private Panel		panel1;
		/// <summary>
		/// Bound to dataTableWettkampf, with DisplayMember Veranstaltungsname and ValueMember
		/// IDVeranstaltung.
		/// </summary>
		JcComboBox			jcComboBoxWettkaempfe;
		private Button		buttonUpdateWettkaempfe;
		JcDataPanelFileSelection jcDataPanelFileSelectionRaceDb;
		JcDataPanelFileSelection jcDataPanelFileSelectionLocalXml;
		private TabPage		tabPageRemote;
		private GroupBox	groupBoxOptions;
		private Panel		panel2;
		private CheckBox	checkBoxSaveXml;
		private C1Label		c1LabelDescriptionRemote;
		private CheckBox	checkBoxClearDb;
		private CheckBox	checkBoxClearRegions;
		private C1Label		c1LabelDescriptionRaceDb;
		private C1Label		c1LabelLiga;
		private CheckBox	checkBoxImportPilotsAttributes;
		private C1Label		c1LabelGuesi;
		private C1Label		c1LabelOffen;
		private D2rDataPanelAttributeSelection d2rDataPanelAttributeSelectionLiga;
		private D2rDataPanelAttributeSelection d2rDataPanelAttributeSelectionGuesi;
		private D2rDataPanelAttributeSelection d2rDataPanelAttributeSelectionOffen;
		private CheckBox checkBoxInsertOnly;
		private CheckBox checkBoxImportPilotsGlider;
		private CheckBox checkBoxImportPilotsOrigin;
		private CheckBox checkBoxImportPilotsNumber;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public D2rDataPanelImportOptions()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are disposed when disposing is true; the base class handles
			// the rest.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QuavoVo.D2rDataPanelImportOptions));
			this.jcDataPanelFileSelectionRaceDb = new BelvaRia.JcDataPanelFileSelection();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageRemote = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.c1LabelDescriptionRemote = new C1.Win.C1Input.C1Label();
			this.checkBoxSaveXml = new System.Windows.Forms.CheckBox();
			this.buttonUpdateWettkaempfe = new System.Windows.Forms.Button();
			this.jcComboBoxWettkaempfe = new BelvaRia.JcComboBox(this.components);
			this.dataTableWettkampf = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.tabPageLocal = new System.Windows.Forms.TabPage();
			this.jcDataPanelFileSelectionLocalXml = new BelvaRia.JcDataPanelFileSelection();
			this.dataSetWettkampf = new System.Data.DataSet();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.checkBoxImportPilotsNumber = new System.Windows.Forms.CheckBox();
			this.checkBoxImportPilotsOrigin = new System.Windows.Forms.CheckBox();
			this.checkBoxImportPilotsGlider = new System.Windows.Forms.CheckBox();
			this.checkBoxInsertOnly = new System.Windows.Forms.CheckBox();
			this.d2rDataPanelAttributeSelectionOffen = new D2rDataPanelAttributeSelection();
			this.d2rDataPanelAttributeSelectionGuesi = new D2rDataPanelAttributeSelection();
			this.d2rDataPanelAttributeSelectionLiga = new D2rDataPanelAttributeSelection();
			this.c1LabelOffen = new C1.Win.C1Input.C1Label();
			this.c1LabelGuesi = new C1.Win.C1Input.C1Label();
			this.checkBoxImportPilotsAttributes = new System.Windows.Forms.CheckBox();
			this.c1LabelLiga = new C1.Win.C1Input.C1Label();
			this.checkBoxClearRegions = new System.Windows.Forms.CheckBox();
			this.checkBoxClearDb = new System.Windows.Forms.CheckBox();
			this.c1LabelDescriptionRaceDb = new C1.Win.C1Input.C1Label();
			this.tabControl1.SuspendLayout();
			this.tabPageRemote.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescriptionRemote)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableWettkampf)).BeginInit();
			this.tabPageLocal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataSetWettkampf)).BeginInit();
			this.groupBoxOptions.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelOffen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelGuesi)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelLiga)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescriptionRaceDb)).BeginInit();
			this.SuspendLayout();
			// 
			// jcDataPanelFileSelectionRaceDb
			// 
			this.jcDataPanelFileSelectionRaceDb.AllowUpdate = true;
			this.jcDataPanelFileSelectionRaceDb.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.jcDataPanelFileSelectionRaceDb.BaseKey = "JcDataPanel";
			this.jcDataPanelFileSelectionRaceDb.Caption = "groupBox1";
			this.jcDataPanelFileSelectionRaceDb.CheckFileExists = true;
			this.jcDataPanelFileSelectionRaceDb.ControlName = "JcDataPanelFileSelection";
			this.jcDataPanelFileSelectionRaceDb.DefaultFileName = "";
			this.jcDataPanelFileSelectionRaceDb.FileFilter = "Race Datenbanken  (*.mdb)|*.mdb|Alle Dateien (*.*)|*.*";
			this.jcDataPanelFileSelectionRaceDb.FileName = "";
			this.jcDataPanelFileSelectionRaceDb.Initialised = false;
			this.jcDataPanelFileSelectionRaceDb.Location = new System.Drawing.Point(0, 168);
			this.jcDataPanelFileSelectionRaceDb.Name = "jcDataPanelFileSelectionRaceDb";
			this.jcDataPanelFileSelectionRaceDb.OpenMode = true;
			this.jcDataPanelFileSelectionRaceDb.Size = new System.Drawing.Size(480, 116);
			this.jcDataPanelFileSelectionRaceDb.SourceDataTable = null;
			this.jcDataPanelFileSelectionRaceDb.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tabControl1.Controls.Add(this.tabPageRemote);
			this.tabControl1.Controls.Add(this.tabPageLocal);
			this.tabControl1.Location = new System.Drawing.Point(4, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(472, 156);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPageRemote
			// 
			this.tabPageRemote.Controls.Add(this.groupBox1);
			this.tabPageRemote.Location = new System.Drawing.Point(4, 22);
			this.tabPageRemote.Name = "tabPageRemote";
			this.tabPageRemote.Size = new System.Drawing.Size(464, 130);
			this.tabPageRemote.TabIndex = 1;
			this.tabPageRemote.Text = "Daten von verband.example herunterladen";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(4, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 116);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Wettkampf wählen";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.c1LabelDescriptionRemote);
			this.panel1.Controls.Add(this.checkBoxSaveXml);
			this.panel1.Controls.Add(this.buttonUpdateWettkaempfe);
			this.panel1.Controls.Add(this.jcComboBoxWettkaempfe);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(450, 97);
			this.panel1.TabIndex = 3;
			// 
			// c1LabelDescriptionRemote
			// 
			this.c1LabelDescriptionRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.c1LabelDescriptionRemote.Location = new System.Drawing.Point(8, 60);
			this.c1LabelDescriptionRemote.Name = "c1LabelDescriptionRemote";
			this.c1LabelDescriptionRemote.Size = new System.Drawing.Size(372, 36);
			this.c1LabelDescriptionRemote.TabIndex = 5;
			this.c1LabelDescriptionRemote.Tag = null;
			// 
			// checkBoxSaveXml
			// 
			this.checkBoxSaveXml.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxSaveXml.Location = new System.Drawing.Point(8, 32);
			this.checkBoxSaveXml.Name = "checkBoxSaveXml";
			this.checkBoxSaveXml.Size = new System.Drawing.Size(436, 20);
			this.checkBoxSaveXml.TabIndex = 4;
			this.checkBoxSaveXml.Text = "checkBox1";
			// 
			// buttonUpdateWettkaempfe
			// 
			this.buttonUpdateWettkaempfe.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonUpdateWettkaempfe.Image = ((System.Drawing.Image)(resources.GetObject("buttonUpdateWettkaempfe.Image")));
			this.buttonUpdateWettkaempfe.Location = new System.Drawing.Point(380, 4);
			this.buttonUpdateWettkaempfe.Name = "buttonUpdateWettkaempfe";
			this.buttonUpdateWettkaempfe.Size = new System.Drawing.Size(68, 24);
			this.buttonUpdateWettkaempfe.TabIndex = 3;
			this.buttonUpdateWettkaempfe.Click += new System.EventHandler(this.buttonUpdateWettkaempfe_Click);
			// 
			// jcComboBoxWettkaempfe
			// 
			this.jcComboBoxWettkaempfe.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.jcComboBoxWettkaempfe.BackColor = System.Drawing.Color.White;
			this.jcComboBoxWettkaempfe.DataSource = this.dataTableWettkampf;
			this.jcComboBoxWettkaempfe.DisplayMember = "Veranstaltungsname";
			this.jcComboBoxWettkaempfe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.jcComboBoxWettkaempfe.Location = new System.Drawing.Point(8, 4);
			this.jcComboBoxWettkaempfe.MaxDropDownItems = 25;
			this.jcComboBoxWettkaempfe.Name = "jcComboBoxWettkaempfe";
			this.jcComboBoxWettkaempfe.QualifiedName = "";
			this.jcComboBoxWettkaempfe.Size = new System.Drawing.Size(372, 21);
			this.jcComboBoxWettkaempfe.TabIndex = 2;
			this.jcComboBoxWettkaempfe.ValueMember = "IDVeranstaltung";
			// 
			// dataTableWettkampf
			// 
			this.dataTableWettkampf.Columns.AddRange(new System.Data.DataColumn[] {
																					  this.dataColumn1,
																					  this.dataColumn2});
			this.dataTableWettkampf.Constraints.AddRange(new System.Data.Constraint[] {
																						   new System.Data.UniqueConstraint("Constraint1", new string[] {
																																							 "IDVeranstaltung"}, false)});
			this.dataTableWettkampf.TableName = "Wettkampf";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "IDVeranstaltung";
			// 
			// dataColumn2
			// 
			this.dataColumn2.ColumnName = "Veranstaltungsname";
			// 
			// tabPageLocal
			// 
			this.tabPageLocal.Controls.Add(this.jcDataPanelFileSelectionLocalXml);
			this.tabPageLocal.Location = new System.Drawing.Point(4, 22);
			this.tabPageLocal.Name = "tabPageLocal";
			this.tabPageLocal.Size = new System.Drawing.Size(464, 130);
			this.tabPageLocal.TabIndex = 0;
			this.tabPageLocal.Text = "Lokale XML Datei importieren";
			// 
			// jcDataPanelFileSelectionLocalXml
			// 
			this.jcDataPanelFileSelectionLocalXml.AllowUpdate = true;
			this.jcDataPanelFileSelectionLocalXml.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.jcDataPanelFileSelectionLocalXml.BaseKey = "JcDataPanel";
			this.jcDataPanelFileSelectionLocalXml.Caption = "groupBox1";
			this.jcDataPanelFileSelectionLocalXml.CheckFileExists = true;
			this.jcDataPanelFileSelectionLocalXml.ControlName = "JcDataPanelFileSelection";
			this.jcDataPanelFileSelectionLocalXml.DefaultFileName = "";
			this.jcDataPanelFileSelectionLocalXml.FileFilter = "xml Dateien (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
			this.jcDataPanelFileSelectionLocalXml.FileName = "";
			this.jcDataPanelFileSelectionLocalXml.Initialised = false;
			this.jcDataPanelFileSelectionLocalXml.Location = new System.Drawing.Point(0, 8);
			this.jcDataPanelFileSelectionLocalXml.Name = "jcDataPanelFileSelectionLocalXml";
			this.jcDataPanelFileSelectionLocalXml.OpenMode = true;
			this.jcDataPanelFileSelectionLocalXml.Size = new System.Drawing.Size(464, 64);
			this.jcDataPanelFileSelectionLocalXml.SourceDataTable = null;
			this.jcDataPanelFileSelectionLocalXml.TabIndex = 0;
			// 
			// dataSetWettkampf
			// 
			this.dataSetWettkampf.DataSetName = "DataSetWettkampf";
			this.dataSetWettkampf.Locale = new System.Globalization.CultureInfo("de-DE");
			this.dataSetWettkampf.Tables.AddRange(new System.Data.DataTable[] {
																				  this.dataTableWettkampf});
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxOptions.Controls.Add(this.panel2);
			this.groupBoxOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxOptions.Location = new System.Drawing.Point(4, 288);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(472, 268);
			this.groupBoxOptions.TabIndex = 2;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = "Importoptionen";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.checkBoxImportPilotsNumber);
			this.panel2.Controls.Add(this.checkBoxImportPilotsOrigin);
			this.panel2.Controls.Add(this.checkBoxImportPilotsGlider);
			this.panel2.Controls.Add(this.checkBoxInsertOnly);
			this.panel2.Controls.Add(this.d2rDataPanelAttributeSelectionOffen);
			this.panel2.Controls.Add(this.d2rDataPanelAttributeSelectionGuesi);
			this.panel2.Controls.Add(this.d2rDataPanelAttributeSelectionLiga);
			this.panel2.Controls.Add(this.c1LabelOffen);
			this.panel2.Controls.Add(this.c1LabelGuesi);
			this.panel2.Controls.Add(this.checkBoxImportPilotsAttributes);
			this.panel2.Controls.Add(this.c1LabelLiga);
			this.panel2.Controls.Add(this.checkBoxClearRegions);
			this.panel2.Controls.Add(this.checkBoxClearDb);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel2.Location = new System.Drawing.Point(3, 16);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(466, 249);
			this.panel2.TabIndex = 1;
			// 
			// checkBoxImportPilotsNumber
			// 
			this.checkBoxImportPilotsNumber.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxImportPilotsNumber.Location = new System.Drawing.Point(12, 76);
			this.checkBoxImportPilotsNumber.Name = "checkBoxImportPilotsNumber";
			this.checkBoxImportPilotsNumber.Size = new System.Drawing.Size(436, 20);
			this.checkBoxImportPilotsNumber.TabIndex = 8;
			this.checkBoxImportPilotsNumber.Text = "checkBox1";
			// 
			// checkBoxImportPilotsOrigin
			// 
			this.checkBoxImportPilotsOrigin.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxImportPilotsOrigin.Location = new System.Drawing.Point(12, 124);
			this.checkBoxImportPilotsOrigin.Name = "checkBoxImportPilotsOrigin";
			this.checkBoxImportPilotsOrigin.Size = new System.Drawing.Size(436, 20);
			this.checkBoxImportPilotsOrigin.TabIndex = 10;
			this.checkBoxImportPilotsOrigin.Text = "checkBox1";
			// 
			// checkBoxImportPilotsGlider
			// 
			this.checkBoxImportPilotsGlider.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxImportPilotsGlider.Location = new System.Drawing.Point(12, 100);
			this.checkBoxImportPilotsGlider.Name = "checkBoxImportPilotsGlider";
			this.checkBoxImportPilotsGlider.Size = new System.Drawing.Size(436, 20);
			this.checkBoxImportPilotsGlider.TabIndex = 9;
			this.checkBoxImportPilotsGlider.Text = "checkBox1";
			// 
			// checkBoxInsertOnly
			// 
			this.checkBoxInsertOnly.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxInsertOnly.Location = new System.Drawing.Point(12, 52);
			this.checkBoxInsertOnly.Name = "checkBoxInsertOnly";
			this.checkBoxInsertOnly.Size = new System.Drawing.Size(436, 20);
			this.checkBoxInsertOnly.TabIndex = 7;
			this.checkBoxInsertOnly.Text = "checkBox1";
			// 
			// d2rDataPanelAttributeSelectionOffen
			// 
			this.d2rDataPanelAttributeSelectionOffen.AllowUpdate = true;
			this.d2rDataPanelAttributeSelectionOffen.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.d2rDataPanelAttributeSelectionOffen.BaseKey = "JcDataPanel";
			this.d2rDataPanelAttributeSelectionOffen.ControlName = "D2rDataPanelAttributeSelection";
			this.d2rDataPanelAttributeSelectionOffen.Initialised = false;
			this.d2rDataPanelAttributeSelectionOffen.Location = new System.Drawing.Point(196, 220);
			this.d2rDataPanelAttributeSelectionOffen.Name = "d2rDataPanelAttributeSelectionOffen";
			this.d2rDataPanelAttributeSelectionOffen.Size = new System.Drawing.Size(260, 24);
			this.d2rDataPanelAttributeSelectionOffen.SourceDataTable = null;
			this.d2rDataPanelAttributeSelectionOffen.TabIndex = 14;
			// 
			// d2rDataPanelAttributeSelectionGuesi
			// 
			this.d2rDataPanelAttributeSelectionGuesi.AllowUpdate = true;
			this.d2rDataPanelAttributeSelectionGuesi.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.d2rDataPanelAttributeSelectionGuesi.BaseKey = "JcDataPanel";
			this.d2rDataPanelAttributeSelectionGuesi.ControlName = "D2rDataPanelAttributeSelection";
			this.d2rDataPanelAttributeSelectionGuesi.Initialised = false;
			this.d2rDataPanelAttributeSelectionGuesi.Location = new System.Drawing.Point(196, 196);
			this.d2rDataPanelAttributeSelectionGuesi.Name = "d2rDataPanelAttributeSelectionGuesi";
			this.d2rDataPanelAttributeSelectionGuesi.Size = new System.Drawing.Size(260, 24);
			this.d2rDataPanelAttributeSelectionGuesi.SourceDataTable = null;
			this.d2rDataPanelAttributeSelectionGuesi.TabIndex = 13;
			// 
			// d2rDataPanelAttributeSelectionLiga
			// 
			this.d2rDataPanelAttributeSelectionLiga.AllowUpdate = true;
			this.d2rDataPanelAttributeSelectionLiga.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.d2rDataPanelAttributeSelectionLiga.BaseKey = "JcDataPanel";
			this.d2rDataPanelAttributeSelectionLiga.ControlName = "D2rDataPanelAttributeSelection";
			this.d2rDataPanelAttributeSelectionLiga.Initialised = false;
			this.d2rDataPanelAttributeSelectionLiga.Location = new System.Drawing.Point(196, 172);
			this.d2rDataPanelAttributeSelectionLiga.Name = "d2rDataPanelAttributeSelectionLiga";
			this.d2rDataPanelAttributeSelectionLiga.Size = new System.Drawing.Size(260, 24);
			this.d2rDataPanelAttributeSelectionLiga.SourceDataTable = null;
			this.d2rDataPanelAttributeSelectionLiga.TabIndex = 12;
			// 
			// c1LabelOffen
			// 
			this.c1LabelOffen.Location = new System.Drawing.Point(28, 220);
			this.c1LabelOffen.Name = "c1LabelOffen";
			this.c1LabelOffen.Size = new System.Drawing.Size(168, 23);
			this.c1LabelOffen.TabIndex = 13;
			this.c1LabelOffen.Tag = null;
			this.c1LabelOffen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// c1LabelGuesi
			// 
			this.c1LabelGuesi.Location = new System.Drawing.Point(28, 196);
			this.c1LabelGuesi.Name = "c1LabelGuesi";
			this.c1LabelGuesi.Size = new System.Drawing.Size(168, 23);
			this.c1LabelGuesi.TabIndex = 11;
			this.c1LabelGuesi.Tag = null;
			this.c1LabelGuesi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxImportPilotsAttributes
			// 
			this.checkBoxImportPilotsAttributes.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxImportPilotsAttributes.Location = new System.Drawing.Point(12, 148);
			this.checkBoxImportPilotsAttributes.Name = "checkBoxImportPilotsAttributes";
			this.checkBoxImportPilotsAttributes.Size = new System.Drawing.Size(440, 20);
			this.checkBoxImportPilotsAttributes.TabIndex = 11;
			this.checkBoxImportPilotsAttributes.Text = "checkBox1";
			// 
			// c1LabelLiga
			// 
			this.c1LabelLiga.Location = new System.Drawing.Point(28, 172);
			this.c1LabelLiga.Name = "c1LabelLiga";
			this.c1LabelLiga.Size = new System.Drawing.Size(168, 23);
			this.c1LabelLiga.TabIndex = 8;
			this.c1LabelLiga.Tag = null;
			this.c1LabelLiga.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxClearRegions
			// 
			this.checkBoxClearRegions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxClearRegions.Location = new System.Drawing.Point(44, 28);
			this.checkBoxClearRegions.Name = "checkBoxClearRegions";
			this.checkBoxClearRegions.Size = new System.Drawing.Size(404, 20);
			this.checkBoxClearRegions.TabIndex = 6;
			this.checkBoxClearRegions.Text = "checkBox1";
			// 
			// checkBoxClearDb
			// 
			this.checkBoxClearDb.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxClearDb.Location = new System.Drawing.Point(12, 8);
			this.checkBoxClearDb.Name = "checkBoxClearDb";
			this.checkBoxClearDb.Size = new System.Drawing.Size(436, 20);
			this.checkBoxClearDb.TabIndex = 5;
			this.checkBoxClearDb.Text = "checkBox1";
			// 
			// c1LabelDescriptionRaceDb
			// 
			this.c1LabelDescriptionRaceDb.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.c1LabelDescriptionRaceDb.Location = new System.Drawing.Point(12, 216);
			this.c1LabelDescriptionRaceDb.Name = "c1LabelDescriptionRaceDb";
			this.c1LabelDescriptionRaceDb.Size = new System.Drawing.Size(384, 48);
			this.c1LabelDescriptionRaceDb.TabIndex = 4;
			this.c1LabelDescriptionRaceDb.Tag = null;
			// 
			// D2rDataPanelImportOptions
			// 
			this.Controls.Add(this.c1LabelDescriptionRaceDb);
			this.Controls.Add(this.groupBoxOptions);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.jcDataPanelFileSelectionRaceDb);
			this.Name = "D2rDataPanelImportOptions";
			this.Size = new System.Drawing.Size(480, 556);
			this.tabControl1.ResumeLayout(false);
			this.tabPageRemote.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescriptionRemote)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableWettkampf)).EndInit();
			this.tabPageLocal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataSetWettkampf)).EndInit();
			this.groupBoxOptions.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1LabelOffen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelGuesi)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelLiga)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescriptionRaceDb)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set in InitializeJcControl; SetRaceVersion shows it alone or below the version line.
		/// </summary>
		private string raceDbDescriptionDefaulttext="";

		/// <summary>
		/// Ist die zum Transfer ausgewählte Datenbank auf der Festplatte.
		/// </summary>
		private string raceDb="";
		/// <summary>
		/// Filled by XmlFileValid and read by ReadData for the local tab, so validation must run
		/// before reading; CreateImportProcess keeps that order.
		/// </summary>
		private string xmlSourceFile="";	

		/// <summary>
		/// Initialisiert das JcDataPanel. 
		/// (Kann programmatisch aufgerufen werden, wenn die Initialisierung verzögert werden soll, 
		/// beispielsweise, bis der Basispfad gesetzt ist.) 
		/// </summary>
		public override void InitializeJcControl()
		{
			// The Initialised guard keeps the event handlers from being attached twice on repeated
			// calls.
			if (!this.Initialised)
			{
				base.InitializeJcControl ();

				this.jcDataPanelFileSelectionRaceDb.OpenMode=true;
				// Turns off the existence check set in the designer, so a new file name can be
				// entered; InitRaceDb then offers to create it from the template.
				this.jcDataPanelFileSelectionRaceDb.CheckFileExists=false;
				this.jcDataPanelFileSelectionRaceDb.Caption="Bestehende Race-Datenbank wählen oder neue anlegen";
				this.jcDataPanelFileSelectionRaceDb.LoadDataFromSettings();
				this.jcDataPanelFileSelectionRaceDb.FileSelected+=new EventHandler(jcDataPanelFileSelectionRaceDb_FileSelected);
				this.jcDataPanelFileSelectionRaceDb.FileTextChanged+=new EventHandler(jcDataPanelFileSelectionRaceDb_FileTextChanged);
				this.jcDataPanelFileSelectionLocalXml.Caption="Lokal gespeicherte XML-Datei wählen";
				this.raceDbDescriptionDefaulttext="Gib hier entweder den Namen einer neu zu erzeugenden Race-Datenbank an oder wähle eine bestehende Race-Datenbank, die Du aktualisieren willst.";
				this.c1LabelDescriptionRaceDb.Value=this.raceDbDescriptionDefaulttext;
	
				this.c1LabelDescriptionRemote.Value="Um Wettkämpfe in das Drop-Down zu laden, den Aktualisieren-Button klicken.\nEine Internetverbindung muss bestehen.";
				this.checkBoxSaveXml.Text="Heruntergeladene Daten lokal speichern";
				this.checkBoxClearDb.Text="Race-Tabellen vorher leeren";
				this.checkBoxClearDb.Click+=new EventHandler(checkBoxClearDb_Click);
				this.checkBoxClearRegions.Text="Auch Regionen und Turnpoints leeren";
				this.checkBoxClearRegions.Click+=new EventHandler(checkBoxClearRegions_Click);
				this.checkBoxInsertOnly.Text="Nur neue Daten importieren, bestehende ungeändert lassen";
				this.checkBoxImportPilotsNumber.Text="Startnummern der Piloten importieren";
				this.checkBoxImportPilotsGlider.Text="Geräte der Piloten importieren";
				this.checkBoxImportPilotsOrigin.Text="Regionen der Piloten importieren";
				this.checkBoxImportPilotsAttributes.Text="Attribute setzen";
				this.checkBoxImportPilotsAttributes.Click+=new EventHandler(checkBoxImportPilotsAttributes_Click);
	
				// Each selector is initialised under this panel's qualified name and reports
				// changes to attributeSelector_AttributeChanged, which keeps the attributes
				// checkbox in step.
				foreach (D2rDataPanelAttributeSelection attselector in this.AttributeSelectors)
				{
					attselector.InitializeJcControl(this.QualifiedName);
					attselector.AttributeChanged+=new EventHandler(attributeSelector_AttributeChanged);
				}
	
				this.d2rDataPanelAttributeSelectionLiga.InitializeJcControl(this.QualifiedName);
				this.d2rDataPanelAttributeSelectionGuesi.InitializeJcControl(this.QualifiedName);
				this.d2rDataPanelAttributeSelectionOffen.InitializeJcControl(this.QualifiedName);
				this.c1LabelLiga.Value="Attribut für Ligapiloten:";
				this.c1LabelGuesi.Value="Attribut für Güsi-Piloten:";
				this.c1LabelOffen.Value="Attribut für Nicht-Güsi-Piloten:";

				// This second load happens after FileTextChanged is subscribed, so if the load
				// raises that event, the stored database is connected through the handler.
				this.jcDataPanelFileSelectionRaceDb.LoadDataFromSettings();
			}
		}
		
		/// <summary>
		/// Lädt die Veranstaltungen in das Drop-Down. 
		/// </summary>
		/// <returns>Anzahl Veranstaltungen</returns>
		private int LoadWettkaempfe()
		{
			// Sends the competition list request. On success, the response fills the bound table,
			// the saved competition is reselected, and the refresh button and hint are hidden. On
			// failure, the error code and message are shown. The wait cursor is reset in both
			// cases.
			int ok = 0; 
	
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		
			D2rRequestWettkampfListe request =new D2rRequestWettkampfListe();

			if (request.Send())
			{
				// XmlDataDocument writes matching elements into dataSetWettkampf, so the combobox
				// shows them through its data binding. A null XmlResolver stops external
				// references in the response from being resolved.
				XmlDataDocument doc = new XmlDataDocument(dataSetWettkampf ); 
				doc.XmlResolver = null;
				doc.LoadXml(request.ResponseXml);
				this.LoadIdFromSettings();

				this.buttonUpdateWettkaempfe.Hide();
				this.c1LabelDescriptionRemote.Hide();
			}
			else
			{
				JcContext.MessageBoxOkWarning("Request fehlgeschlagen:\nFehlercode: "
					+ request.ResponseErrorCode + "\n" 
					+ request.ResponseErrorMsg);
			}

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			return ok;
		}

		/// <summary>
		/// Liest Daten per Request oder aus der gewählten xml-Datei.
		/// </summary>
		/// <returns></returns>
		public XmlDocument ReadData()
		{
			// The selected tab picks the source: the remote tab requests details for the chosen
			// competition and database version, and the other tab loads xmlSourceFile. Null is
			// returned when the request or file load fails.
			XmlDocument doc=null;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			if (this.tabControl1.SelectedTab==this.tabPageRemote)
			{
				JcContext.SetStatus("Starte Prozess für ID " + this.IdVeranstaltung);

				D2rRequestWettkampfDetails request =new D2rRequestWettkampfDetails(this.IdVeranstaltung, this.RaceVersion);
				
				if (request.Send())
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					// DoEvents lets the window repaint after the blocking request before the
					// response is parsed.
					System.Windows.Forms.Application.DoEvents();

					doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(request.ResponseXml);

					// Only the remote path can save; the user is prompted for a file name.
					if (this.SaveXml)
						SaveToFile(doc);
				}
				else
				{
					JcContext.MessageBoxOkError("Request fehlgeschlagen.\n"
						+ request.ResponseErrorMsg + "\n(Fehlercode: " + request.ResponseErrorCode.ToString() + ").");
				}		
			}
			else
			{
				// Open from source file
				try
				{
					doc = new XmlDocument();				
					doc.XmlResolver = null;
					doc.Load(this.xmlSourceFile);
				}
				catch (Exception x)
				{
					doc=null;
					JcContext.MessageBoxOkError("Problem beim Lesen der XML-Datei\n" + x.Message);
				}
			}

			return doc;
		}

		/// <summary>
		/// Cancelling the dialog saves nothing. Exceptions from Save are not caught here and reach
		/// the catch in CreateImportProcess.
		/// </summary>
		private void SaveToFile(XmlDocument doc)
		{
			System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
			
			saveDialog.Filter = "xml Dateien (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
			saveDialog.AddExtension = true;
			saveDialog.RestoreDirectory = true;

			if(saveDialog.ShowDialog() == DialogResult.OK)
			{
				string fileToSave = saveDialog.FileName;
				
				doc.Save(fileToSave);

				JcContext.SetStatus(fileToSave + " gespeichert.");
			}
		}

		/// <summary>
		/// Prüft, ob der gewählte Race-Datenbank-Pfad auf eine Datei zeigt
		/// und ob die Datei eine intakte Race-Datenbank ist.
		/// </summary>
		/// <returns></returns>
		private bool RaceDbValid()
		{
			// An empty path only warns. A changed path, or a missing connection, retries
			// InitRaceDb. The result is true only if a connection exists afterwards and a positive
			// version was read.
			bool ok=false;

			if (this.jcDataPanelFileSelectionRaceDb.FileName=="")
			{
				JcContext.MessageBoxOkWarning("Bitte Namen für eine neue Race-Datenbank angeben oder bestehende Race Datenbank wählen.");
				this.jcDataPanelFileSelectionRaceDb.Focus();
			}
			else if (this.jcDataPanelFileSelectionRaceDb.FileName != this.raceDb || this.Connection == null)
			{
				this.InitRaceDb(this.jcDataPanelFileSelectionRaceDb.FileName);
			}

			if (this.Connection != null && this.raceVersion > 0)
			{
				ok=true;
			}

			return ok;
		}

		/// <summary>
		/// Prüft, ob eine gültige Veranstaltung gewählt wurde.
		/// </summary>
		/// <returns></returns>
		private bool VeranstaltungValid()
		{
			// 0 means no selection; the warning moves focus to the combobox.
			long idVeranstaltung = this.IdVeranstaltung;
			if (idVeranstaltung==0)
			{
				JcContext.MessageBoxOkWarning("Kein Wettkampf gewählt.");
				this.jcComboBoxWettkaempfe.Focus();
			}
			return !(idVeranstaltung==0);
		}

		/// <summary>
		/// Prüft, ob eine gültige xml-Datei ausgewählt wurde.
		/// </summary>
		/// <returns></returns>
		private bool XmlFileValid()
		{
			bool ok=false;
			// The message is passed to GetFileName; an empty result counts as invalid.
			this.xmlSourceFile = this.jcDataPanelFileSelectionLocalXml.GetFileName("Bitte eine von verband.example heruntergeladene XML-Datei auswählen.");

			if (this.xmlSourceFile!="")
			{
				ok=true;
			}
			return ok;
		}

		/// <summary>
		/// Stellt sicher, dass die Eingaben gültig sind, um einen Import zu starten.
		/// </summary>
		/// <returns>Liegt vor, wenn die Eingaben gültig sind.</returns>
		public bool InputValid()
		{
			// The database is checked first, then the source for the selected tab. Any exception
			// is shown and leaves the result false.
			bool ok=false;
			try
			{
				ok = this.RaceDbValid();
				if (ok)
				{
					if (this.tabControl1.SelectedTab==this.tabPageRemote)
					{
						ok = VeranstaltungValid();
					}
					else
					{
						ok = this.XmlFileValid();
					}
				}
			}
			catch (Exception x)
			{
				string strMsg="Es ist ein unerwartetes Problem aufgetreten:\n";
				if (x is JcException)
					strMsg+=((JcException)x).FullMessage;
				else
					strMsg+=x.Message;

				JcContext.MessageBoxOkError(strMsg);
			}

			return ok;
		}

		/// <summary>
		/// Erzeugt einen D2rImportProcess.
		/// </summary>
		/// <returns>Den D2rImportProcess</returns>
		public D2rImportProcess CreateImportProcess()
		{
			// Returns null when validation, reading or construction fails; errors are shown to the
			// user and the cursor is always reset.
			D2rImportProcess process = null;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				if (this.InputValid())
				{
					XmlDocument dok = ReadData();

					System.Windows.Forms.Application.DoEvents();
					if (dok!=null)
					{
						// An empty collection is passed when attributes are off, so the process
						// never receives null for it.
						JcNameObjectCollection attributeParas = new JcNameObjectCollection();
						if (this.ImportPilotsAttributes)
						{
							attributeParas = this.AttributeParameters();
						}
						process = new D2rImportProcess(this.RaceVersion 
							, this.Connection
							, dok
							, this.ClearDb
							, this.ClearRegions
							, this.InsertOnly
							, this.ImportPilotsNumber
							, this.ImportPilotsGlider
							, this.ImportPilotsOrigin
							, this.ImportPilotsAttributes
							, attributeParas);
					}
				}
			}
			catch (Exception x)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage("",x));
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			return process;
		}

		/// <summary>
		/// Wettkampfdaten per Request holen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonUpdateWettkaempfe_Click(object sender, System.EventArgs e)
		{			
			this.LoadWettkaempfe();
		}

		/// <summary>
		/// Wenn Race-Tabellen nicht gelöscht werden, dann auch Regionen nicht löschen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBoxClearDb_Click(object sender, System.EventArgs e)
		{
			// Unchecking ClearDb also unchecks ClearRegions, so regions are never cleared without
			// the race tables.
			CheckBox box = (CheckBox)sender;
			if (!box.Checked)
			{
				this.checkBoxClearRegions.Checked=false;
			}
		}

		/// <summary>
		/// Wenn regionen gelöscht werden , dann auch Race-Tabellen löschen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBoxClearRegions_Click(object sender, System.EventArgs e)
		{
			// Checking ClearRegions also checks ClearDb, the counterpart of the rule above.
			CheckBox box = (CheckBox)sender;
			if (box.Checked)
			{
				this.checkBoxClearDb.Checked=true;
			}
		}	

		/// <summary>
		/// Wenn der Pfad in das Textfeld eingegeben wurde,
		/// ist dies noch kein Auslöser für die Datenbank zu wählen.
		/// FileSelected wird also selbst nur ausgelöst, wenn eine Datei
		/// per Dialog geöffnet wurde. Es bleibt also, den Text zu prüfen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void jcDataPanelFileSelectionRaceDb_FileSelected(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Disconnects as soon as the text differs from the connected path. It then connects only
		/// if the path has a file name part; for example "C:\Daten\" has an empty FileInfo.Name and
		/// starts no connection attempt.
		/// </summary>
		private void jcDataPanelFileSelectionRaceDb_FileTextChanged(object sender, System.EventArgs e)
		{
			// Wird oefter aufgerufen als der eigentliche caller denkt.
			// Es scheint, dass bei OpenFile auch FileTextChanged ausgeloest wird, 
			// auch wenn der Text gleich bleibt. Also hier die 
			// unnoetigen Verbindungs-Checks rausfiltern
			string pathName = this.jcDataPanelFileSelectionRaceDb.FileName;
			if (pathName != this.raceDb)
			{
				DisconnectRaceDb();
			}

			if (pathName.Length>0)
			{
				FileInfo fileInfo = new FileInfo(pathName);
				if (fileInfo.Name.Length>0)
				{
					InitRaceDb(pathName);
				}
			}
		}
		
		/// <summary>
		/// Disconnected von der Datenbank, z.B. wenn eine neue Datenbank gewählt wird.
		/// Setzt internen Datenbankpfad und angezeigte Version zurück.
		/// Setzt JcContext.Connection zurück.
		/// </summary>
		private void DisconnectRaceDb()
		{
			// Clears the path, version and selectors together and drops the shared connection, so
			// RaceDbValid will reconnect on the next validation.
			this.raceDb="";
			this.SetRaceVersion(0);
			this.d2rDataPanelAttributeSelectionGuesi.Clear();
			this.d2rDataPanelAttributeSelectionLiga.Clear();
			this.d2rDataPanelAttributeSelectionOffen.Clear();
			JcContext.Connection=null;
		}
		
		/// <summary>
		/// Liegt vor, wenn Attributes importiert werden sollen,
		/// d.h. mindestens einen Wert haben sollen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBoxImportPilotsAttributes_Click(object sender, System.EventArgs e)
		{
			// Checking the box is undone unless some selector has a nonzero value, so the
			// attributes option can only be on with at least one value.
			CheckBox box = (CheckBox)sender;
			if (box.Checked)
			{
				bool atLeaseOneAttributeValue=false;

				foreach (D2rDataPanelAttributeSelection selector in this.AttributeSelectors)
				{
					if(selector.AttributeValuePk!=0)
					{
						atLeaseOneAttributeValue=true;
						break;
					}
				}

				if (!atLeaseOneAttributeValue)
				{
					box.Checked=false;
				}
			}
		}

		/// <summary>
		/// Liegt vor, wenn mindestens ein AttributeValue gesetzt ist,
		/// dann wird die Checkbox für Attribute gesetzt.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void attributeSelector_AttributeChanged(object sender, System.EventArgs e)
		{
			// A nonzero value turns the attributes option on. A zero value rescans all selectors
			// and turns the option off only when none has a value. Setting Checked from code does
			// not raise Click, so the click check above does not rerun.
			if (sender is D2rDataPanelAttributeSelection)
			{
				D2rDataPanelAttributeSelection selector = (D2rDataPanelAttributeSelection)sender;
				if (selector.AttributeValuePk!=0)
				{
					this.checkBoxImportPilotsAttributes.Checked=true;
				}
				else
				{
					bool atLeaseOneAttributeValue=false;

					foreach (D2rDataPanelAttributeSelection att in this.AttributeSelectors)
					{
						if(att.AttributeValuePk!=0)
						{
							atLeaseOneAttributeValue=true;
							break;
						}
					}
					if (!atLeaseOneAttributeValue)
					{
						this.checkBoxImportPilotsAttributes.Checked=false;
					}
				}
			}			
		}

		/// <summary>
		/// Speichert Programmeinstellungen in Datenbank bzw Registry.
		/// </summary>
		/// <param name="saveDefaults">Ist true, wenn die Einstellungen als Defaults gespeichert werden sollen, 
		/// unabhängig vom aktiven User.</param>
		/// <param name="qualifiedName">Qualifizierter Name des Steuerelements</param>
		public override void SaveDataToSettings(bool saveDefaults, string qualifiedName)
		{
			// The competition id is saved only when nonzero, so an empty selection keeps the
			// previously stored id.
			if (this.IdVeranstaltung!=0)
				JcContext.SaveConfig(JcDomain.Client, "IDVeranstaltung", this.IdVeranstaltung.ToString());

			JcContext.SaveConfig(JcDomain.Client, "InsertOnly", this.InsertOnly.ToString());
			JcContext.SaveConfig(JcDomain.Client, "ImportPilotsNumber", this.ImportPilotsNumber.ToString());
			JcContext.SaveConfig(JcDomain.Client, "ImportPilotsGlider", this.ImportPilotsGlider.ToString());
			JcContext.SaveConfig(JcDomain.Client, "ImportPilotsOrigin", this.ImportPilotsOrigin.ToString());
			
			// Keys carry the selector index, for example AttributePk0 and AttributeValuePk0 for
			// Liga; LoadOptionsFromSettings reads the same keys.
			for (int i=0; i
				<this.AttributeSelectors.Length; i++)
			{
				D2rDataPanelAttributeSelection sel = this.AttributeSelectors[i];
				JcContext.SaveConfig(JcDomain.Client, "AttributePk" + i.ToString(), sel.AttributePk.ToString());
				JcContext.SaveConfig(JcDomain.Client, "AttributeValuePk" + i.ToString(), sel.AttributeValuePk.ToString());
			}

			JcContext.SaveConfig(JcDomain.Client, "ImportPilotsAttributes", this.ImportPilotsAttributes.ToString());
		}

		/// <summary>
		/// Lädt Einstellungen von Datenbank/Registry.
		/// </summary>
		public void LoadOptionsFromSettings()
		{
			// Every option defaults to false when nothing is stored.
			this.InsertOnly = JcContext.ConfigToBoolean(JcDomain.Client, "InsertOnly", false);

			this.ImportPilotsNumber = JcContext.ConfigToBoolean(JcDomain.Client, "ImportPilotsNumber", false);
			this.ImportPilotsGlider = JcContext.ConfigToBoolean(JcDomain.Client, "ImportPilotsGlider", false);
			this.ImportPilotsOrigin = JcContext.ConfigToBoolean(JcDomain.Client, "ImportPilotsOrigin", false);
			
			// A selector counts only when both its keys are nonzero; for example, AttributePk1 = 5
			// with AttributeValuePk1 = 0 does not count.
			bool atLeaseOneAttributeValue=false;
			for (int i=0; i<this.AttributeSelectors.Length; i++)
			{
				int attPk = JcContext.ConfigToInt32(JcDomain.Client, "AttributePk" + i.ToString(),0);
				int attValPk = JcContext.ConfigToInt32(JcDomain.Client, "AttributeValuePk" + i.ToString(),0);
				if (attPk!=0 && attValPk!=0)
				{
					atLeaseOneAttributeValue=true;
				}
				this.AttributeSelectors[i].SetValues(attPk, attValPk);
			}
			
			// The stored attributes flag is restored only if some selector had a full key pair;
			// otherwise the option is forced off.
			if (atLeaseOneAttributeValue)
			{
				this.ImportPilotsAttributes = JcContext.ConfigToBoolean(JcDomain.Client, "ImportPilotsAttributes", false);
			}
			else
			{
				this.ImportPilotsAttributes = false;
			}
		}

		public void LoadIdFromSettings()
		{
			try
			{ 
				// A missing setting gives 0, which clears the selection.
				int id = JcContext.ConfigToInt32(JcDomain.Client, "IDVeranstaltung" , 0);
				if (id==0)
				{
					// first item is always selected, 
					// so set backto dbnull if there is no selection
					this.jcComboBoxWettkaempfe.SelectedValue=System.DBNull.Value;
				}
				else
				{
					// Passed as a string because the bound column holds strings.
					this.jcComboBoxWettkaempfe.SelectedValue=id.ToString();
				}
			}
			catch(Exception x)
			{
				// Selection errors are ignored except in debug mode, where they are shown as a
				// warning.
				if (JcContext.DebugMode)
					JcContext.MessageBoxOkWarning(x.Message);
			}
		}
	}
}
