using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcLicense.
	/// </summary>
	public class JcLicense
	{
		// EigeneZuordnung der Properties:
		private JcVersionInfo versionInfo;
		private string lizenzpfad;

		/// <summary>
		/// Lizenzzustand
		/// </summary>
		/// <remarks>
		/// Wenn keine gültige Lizen gefundne wird, gilt das Produkt als Demo
		/// </remarks>
		private bool demo = true;

		/// <summary>
		/// Verhalten, wenn keine gültige Lizenz gefunden wurde
		/// </summary>
		private JcNoLicenseBehaviour noLicenseBehaviour = JcNoLicenseBehaviour.MessageAndQuit;

		/// <summary>
		/// Wenn der Dateidialog angezeigt werden darf, wird bei beim Laden
		/// einer nicht gefundenen Lizenzdatei aufgefordert den Pfad zur Datei zu bestimmen
		/// </summary>
		private bool allowOpenFileDialog = true;

		/// <summary>
		/// Werte merken, die aus dem Assembly ausgelesen werden
		/// </summary>
		private string version = "";

		/// <summary>
		/// Ermöglicht das Einlesen einer Lizenz, die im Installationsordner der Appliaktion liegen muss
		/// </summary>
		private string lizenzdatei = "";

		/// <summary>
		/// Wird der Lizenzdatei keine Pfadinformation zugeordnet wird dieser Pfad ergänzt.
		/// </summary>
		/// <remarks>Muss bei der Ausführung die Umgebungsvariable %AppData% beinhalten!</remarks>
		private string lizenzdateiAlternative = "";

		// Eigenschafteninhalte zur Lizenz
		private string lizenzinhaber = "";
		private string lizenznummer = "";
		private string lizenzText = ""; // für Lizenzdialoge, Abouts etc.
		
		/// <summary>
		/// Hinweis auf die Freie Version (no Licende Found)
		/// </summary>
		/// Kann vom Programmer daher angepasst werden. 
		private string noLicenseText = "Demo-Lizenz\n(Datensatz-beschränkte Vollversion)";

		/// <summary>
		/// Auflistung der Lizensierten Produktoptionen
		/// </summary>
		private ArrayList licenseOptions = new ArrayList();

		/// <summary>
		/// Instanziert ein JcLicense-Objekt mit den version und Produktinformationen
		/// </summary>
		/// <param name="versionInfo">Versionsdaten (inkl. Produktdaten)</param>
		/// <param name="dateiname">Name der Lizenzdatei</param>
		public JcLicense(JcVersionInfo versionInfo, string dateiname)
		{
			this.VersionInfo = versionInfo;
			this.Lizenzdatei = dateiname;
		}

		/// <summary>
		/// Gibt das Produktshort für die Produktkennung des Versionsobjekts zurück.
		/// </summary>
		public virtual string ProduktName
		{
			get
			{
				return VersionInfo.ProduktName;
			}
		}

		/// <summary>
		/// Produkttitel für Couptitles usw.
		/// </summary>
		public virtual string ProduktTitel
		{
			get
			{
				return VersionInfo.ProduktTitel;
			}
		}

		public bool Demo
		{
			get
			{
				return demo;
			}
			set
			{
				demo = value;
			}
		}
		
		public JcNoLicenseBehaviour NoLicenseBehaviour
		{
			get
			{
				return noLicenseBehaviour;
			}
			set
			{
				noLicenseBehaviour = value;
			}
		}                                         

		public bool AllowOpenFileDialog
		{
			get
			{
				return allowOpenFileDialog;
			}
			set
			{
				allowOpenFileDialog = value;
			}
		}
		
		public virtual JcVersionInfo VersionInfo
		{
			get
			{
				return versionInfo;
			}
			set
			{
				versionInfo = value;
			}
		}

		/// <summary>
		/// Gibt die interne Assembly-Version als std. Versionsstring zurück (3 Stellen).
		/// </summary>
		public virtual string Version
		{
			get
			{
				if(version == "")
				{
					version = VersionInfo.AssemblyShortVersion;
				}
				return version;
			}
		}

		/// <summary>
		/// Name der Lizenzdatei (Wird im Programm-AppData-Ordner gesucht)
		/// </summary>
		public virtual string Lizenzdatei
		{
			get
			{
				return lizenzdatei;
			}
			set
			{
				lizenzdatei = value;
			}
		}

		/// <summary>
		/// Wenn LizenzdateiAlternative gesetzt ist, wird diese gesucht, wenn lizenzdatei nichts findet.
		/// </summary>
		public virtual string LizenzdateiAlternative
		{
			get
			{
				return lizenzdateiAlternative;
			}
			set
			{
				lizenzdateiAlternative = value;
			}
		}
		
		/// <summary>
		/// vollständiger Pfadname der bereitgestellten Lizenzdatei
		/// </summary>
		public virtual string Lizenzpfad
		{
			get
			{
				if(lizenzpfad == null)
				{
					lizenzpfad = "";
					string[] lizenzPfade;
					lizenzPfade = new string[] {Lizenzdatei, LizenzdateiAlternative};
					foreach(string lizenzPfad in lizenzPfade)
					{
						if(lizenzPfad != "")
						{
							FileInfo lizenzFi = new FileInfo(lizenzPfad);
							if(lizenzFi.Exists)
							{
								lizenzpfad = lizenzPfad;
								break;
							}
						}
					}
				}
				return lizenzpfad;
			}
			set
			{
				lizenzpfad = value;
			}
		}

		/// <summary>
		/// Überprüft, ob eine gültige Lizenzdatei vorhanden ist (.lic-Datei verzeichnis.
		/// </summary>
		/// <param name="fi">Fileinfo mit Informationen zum Lizenzdateipfad</param>
		/// <returns></returns>
		protected virtual string GetLizenz(FileInfo fi)
		{
			string lizenz = fi.FullName;
			if(!fi.Exists)
			{
				// Fordere zur Angabe der Lizenzdatei im neuen Pfad auf
				//
				if(AllowOpenFileDialog)
				{
					// soll versucht werden nach der vorhandenen Lizenzdatei zu suchen?
					//
					try
					{
						JcContext.MessageBoxOkInformation("Bitte geben Sie die Position der Lizenzdatei an!");

						OpenFileDialog dlg = new OpenFileDialog();
						dlg.Title = "Lizenzdatei öffnen";
						dlg.FileName = fi.FullName;
						dlg.Multiselect = false;

						bool lizenzpruefung = false;

						while(!lizenzpruefung)
						{
							if(dlg.ShowDialog() == DialogResult.OK)
							{
								FileInfo fiNeu = new FileInfo(dlg.FileName);
								if(fiNeu.Exists)
								{
									// Die Lizenz überprüfen (kann eine Exception werfen und aufgefangen werden)
									//
									JcLicense license = new JcLicense(VersionInfo, "");
									license.AllowOpenFileDialog = false;
									license.Lizenzdatei = fiNeu.Name;
									license.Lizenzpfad = fiNeu.FullName;
									try
									{
										lizenzpruefung = license.CheckLicense();
										// ist die Lizenz ok, wird diese in den Pfad kopiert
										if(lizenzpruefung)
										{
											File.Copy(fiNeu.FullName, lizenz);
											fi = new FileInfo(lizenz);
											break;
										}
									}
									catch(JcException jcEx)
									{
										JcContext.MessageBoxJcException(jcEx);
									}
								}
								else
								{
									break;
								}
							}
							else
							{
								break;
							}
						}
					}
					catch(System.Exception exc)
					{
						JcContext.MessageBoxOkWarning(exc.Message);
					}
				}
				
				// wenn die neue Lizenz nicht ausgewählt wurde, um die Nutzung ist immer noch nichts im Programmpfad
				if(!fi.Exists)
				{
					lizenz = "";
					JcContext.MessageBoxOkError("Ohne Lizenz kann das Programm nicht ausgeführt werden!");
				}
			}
			return lizenz;
		}

		public virtual string Lizenzinhaber
		{
			get
			{
				if(Demo)
				{
					return "Demo-Lizenz";
				}
				else
				{
					return lizenzinhaber; 
				}
			}
			set
			{
				lizenzinhaber = value;
			}
		}

		public virtual string Lizenznummer
		{
			get
			{
				if(Demo)
				{
					return "";
				}
				else
				{
					return lizenznummer;
				}
			}
			set
			{
				lizenznummer = value;
			}
		}

		/// <summary>
		/// Gibt den Text zur Lizenzinformation für Aboutdialoge usw. zurück.
		/// </summary>
		public virtual string LizenzText
		{
			get
			{
				if(lizenzText == "") 
				{
					if(Demo)
					{
						lizenzText = noLicenseText;
					}
					else
					{
						lizenzText = "Lizenz-Name:\n" + JcContext.License.Lizenzinhaber + "\n" + JcContext.License.Lizenznummer;
					}
				}
				return lizenzText;
			}
		}

		/// <summary>
		/// Gibt den Hinweis auf die Freie Version zurück (Wenn keine Lizenz gefunden wurde)
		/// </summary>
		public string NoLicenseText
		{
			get
			{
				return noLicenseText;
			}
			set
			{
				noLicenseText = value;
			}
		}                                                        

		/// <summary>
		/// für weitergehende Spezialbehandlung vor LizenzPrüfungen in speziellen Anwendungen
		/// </summary>
		/// virtual, damit die Resourcen eines parallelen Assemblys genutzt werden können
		protected virtual string ProduktChecked(string produkt)
		{
			return produkt;
		}


		/// <summary>
		/// Die für den Lizensierten Kunden zugelassenden Produkt-Optionen
		/// </summary>
		public virtual ArrayList LicenseOptions
		{
			get
			{
				return licenseOptions;
			}
			set
			{
				licenseOptions = value;
			}
		}

		/// <summary>
		/// Liefert true, wenn die übergebene Option für die Lizenz/Anwendung zugelassen ist.
		/// </summary>
		/// <param name="option">Die abzufragende Option</param>
		/// <returns>ist die Option lizensiert</returns>
		public bool OptionLicensed(string option)
		{
			return LicenseOptions.Contains(option);
		}

		/// <summary>
		/// Ein komma+leerzeichengetreennter String mit den lizensierten Optionen.
		/// </summary>
		/// <returns></returns>
		public string OptionString()
		{
			string options = "";
			foreach(object option in LicenseOptions)
			{
				options += option.ToString() + ", ";
			}
			options = options.TrimEnd(new Char[] {',', ' '});
			return options;
		}


		/// <summary>
		/// Überprüft die Lizenz auf Gültigkeit
		/// </summary>
		/// <returns>true: wenn die Lizenz gültig ist.</returns>
		public virtual bool CheckLicense()
		{
			bool lizenzErteilt = true;
			
			if(Lizenzdatei != "")
			{
				lizenzErteilt = false;
				if(Lizenzpfad != "")
				{
					XmlDocument xmlLizenz = new XmlDocument();
					xmlLizenz.Load(Lizenzpfad);

					string lizenzinhaber = "";
					string produkt = "";
					string version = "";
					string lizenznummer = "";

					string xPath = "license/item";
					XmlNode licenseNode = xmlLizenz.SelectSingleNode(xPath);

					XPathNavigator licenseNavigator = null;
					XPathNodeIterator licenseIterator = null;
					bool is_18Plus = licenseNode != null;

					if(!is_18Plus)
					{
						xPath = "license";
						licenseNode = xmlLizenz.SelectSingleNode(xPath);
						if(licenseNode == null)
						{
							throw new JcException(JcErrorLevel.Error, "Die Datei " + Lizenzpfad + " ist keine gültige Lizenzdatei");
						}

						licenseNavigator = licenseNode.CreateNavigator();
						licenseIterator = licenseNavigator.SelectChildren("", "");

					}
					else
					{
						xPath = "license";
						licenseNode = xmlLizenz.SelectSingleNode(xPath);
						licenseNavigator = licenseNode.CreateNavigator();
						licenseIterator = licenseNavigator.SelectChildren("item", "");
					}

					if(licenseIterator != null)
					{
						// abgelegten Lizenzoptionen auslesen...
						ArrayList licenseOptions = new ArrayList();

						// zu lesende Nodenamen/Key der Binary-Lizenzdaten
						//
						string key, value;
						XPathNodeIterator optionenIterator;

						while(licenseIterator.MoveNext())
						{

							key = !is_18Plus ? licenseIterator.Current.Name : licenseIterator.Current.GetAttribute("key", "");
							value = !is_18Plus ? licenseIterator.Current.Value : licenseIterator.Current.GetAttribute("value", "");

							switch (key)
							{
									
								case "lizenzinhaber":
									lizenzinhaber = value;
									break;
								case "produkt":
									produkt = value;
									break;
								case "version":
									version = value;
									break;
								case "lizenznummer":
									lizenznummer = value;
									break;
								case "optionen":
									optionenIterator =  licenseIterator.Current.SelectChildren("option", "");
									while(optionenIterator.MoveNext())
									{
										string option = optionenIterator.Current.Value;
										licenseOptions.Add(option);
									}
									break;
							}
						}

						// Lizenzprodukt muss mit dem benutzten Produkt übereinstimmen
						string produktGeprueft = ProduktChecked(produkt);
						if(ProduktName != produktGeprueft)
						{
							JcContext.MessageBoxOkWarning("Die Lizenz ist nicht für dieses Produkt vorgesehen!");
						}
						else

							// Lizenzversion muss mit der benutzten Produktversion übereinstimmen
							if(!Version.StartsWith(version))
							{
								JcContext.MessageBoxOkWarning("Die Lizenz ist nicht für diese Version des Produktes vorgesehen!");
							}
							else

							{
								string lizenzTest = ToLicenseNumber(lizenzinhaber, produkt, version, licenseOptions);

								string lizenzTestAbl = ToLicenseNumber(lizenzinhaber, produkt, Version.Substring(0, version.Length), licenseOptions);

								if(lizenznummer == lizenzTest)
								{
									if (lizenzTest == lizenzTestAbl)
									{
										lizenzErteilt = true;
										this.Lizenznummer = lizenznummer;
										this.Lizenzinhaber = lizenzinhaber;
										this.LicenseOptions = licenseOptions;
									}
									else
									{
										JcContext.MessageBoxOkWarning("Die Lizenz ist ungültig! (Fehlercode 33)");
									}
								}
								else
								{
									JcContext.MessageBoxOkWarning("Die Lizenz ist ungültig! (Fehlercode 34)");
								}
							}
					}
				}
			}
			
			// Option auf die einzuleitende Aktivität im Falle eines fehlenden Lizenzschlüssels
			demo = !lizenzErteilt;
			if(!lizenzErteilt)
			{
				switch (NoLicenseBehaviour)
				{
						case JcNoLicenseBehaviour.Run:
						lizenzErteilt = true;
						break;
						case JcNoLicenseBehaviour.MessageAndQuit:
						JcContext.MessageBoxOkWarning("Das Programm kann nicht ausgeführt werden, weil keine gültige Lizenz gefunden wurde!");
						break;
						case JcNoLicenseBehaviour.MessageAndRun:
						JcContext.MessageBoxOkWarning("Das Programm wird im Demo-Modus ausgeführt, weil keine gültige Lizenz gefunden wurde.\nEinige Programmfunktionen sind nur eingeschränkt verfügbar.");
						lizenzErteilt = true;
						break;
				}
			}

			return lizenzErteilt;
		}

		/// <summary>
		/// Liefert die Methode die der Anbieter verwendet, um eine Lizenznummer zu erzeugen.
		/// </summary>
		/// <param name="lizenzinhaber">Name wie er in die Lizenzdatei eingegeben wurde</param>
		/// <param name="produkt">produkt, wie es in der Lizenzdatei eingegeben wurde</param>
		/// <param name="version">version, wie es in der eigenen Lizenzdatei eingegeben wurde</param>
		/// <returns>MD5-basierte Lizenznummer in vier Blöcken zu je sechs Zeichen</returns>
		private string ToLicenseNumber(string lizenzinhaber, string produkt, string version, ArrayList optionen)
		{
			string lizenzString = produkt + version + lizenzinhaber; 

			foreach(object option in optionen)
			{
				lizenzString += option.ToString();
			}

			string md5 = JcLib.ToMd5String(lizenzString);

			// laut Anbieter aufbereiten
			string lizenzTest = "";
			lizenzTest += md5.Substring(0, 6);
			lizenzTest += "-";
			lizenzTest += md5.Substring(6, 6);
			lizenzTest += "-";
			lizenzTest += md5.Substring(12, 6);
			lizenzTest += "-";
			lizenzTest += md5.Substring(18, 6);

			lizenzTest = lizenzTest.ToUpper();
			return lizenzTest;
		}
		

	} // class
} // namespace
