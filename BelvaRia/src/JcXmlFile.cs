using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcXmlFile.
	/// </summary>
	public class JcXmlFile
	{
		private string fileName;
		private XmlDocument xml;

		public JcXmlFile (string filename)
		{
			InitFilename (filename);
		}

		private void InitFilename(string filename)
		{
			if (File.Exists (filename)) 
			{
				this.FileName = filename;
			}
			else 
			{
				// The file must already exist at construction time; a missing file throws instead
				// of creating a new document.
				throw new JcException (JcErrorLevel.Error, "Datei \"" + filename + "\" konnte nicht gefunden werden!");
			}
		}
    

		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}

		/// <summary>
		/// Loaded lazily on first access and cached, so later changes to the file on disk are not
		/// seen. Returns null while no file name is set.
		/// </summary>
		public XmlDocument Xml
		{
			get
			{
				if (this.FileName != null) 
				{
					if (xml == null) 
					{
						xml = new XmlDocument ();
						// Disables resolving external resources such as DTDs and entities while
						// loading.
						xml.XmlResolver = null;
						xml.Load (this.FileName);
					}
					return xml;
				}
				else 
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Saves the XML document tree to a file on disk.
		/// </summary>
		public virtual bool Save(string fileName) 
		{
			bool rtn = false; // default
			XmlDocument xdoc = this.Xml;

			// Without a loaded document nothing is written and false is returned. Write errors are
			// reported to the user instead of thrown.
			if (xdoc != null) 
			{
				try 
				{
					xdoc.Save(fileName);
					rtn = true;
					JcContext.SetStatus(fileName + " gespeichert");
				} 
				catch (Exception x) 
				{
					string msg = "Problem beim Speichern von" + "\n" + fileName + "\n" + x.Message;
					JcContext.SetStatus(x.Message);
					JcContext.MessageBoxOkWarning(msg);
				}
			}
			return rtn;
		}

		/// <summary>
		/// Saves the XML document tree to the document file.
		/// </summary>
		public bool Save() {
			return Save(FileName);
		}

		/// <summary>
		/// Zeigt die Attribute von Knoten unter der übergebenen Pfadangabe als Debug-Ausgabe.
		/// </summary>
		/// <param name="path"></param>
		public void ShowNodes (string path)
		{
			// Shows one message box per matched node; an attribute that is missing shows as empty
			// text.
			XmlDocument doc = this.Xml;
			XPathNavigator nav = doc.CreateNavigator();
			XPathNodeIterator it = nav.Select (path);
			while (it.MoveNext()) {
				string s1 = it.Current.Name;
				string s2 = it.Current.GetAttribute ("key", ""); 
				string s3 = it.Current.GetAttribute ("value", ""); 
				JcContext.MessageBoxOkInformation (s1 + ": key=" + s2 + ", value=" + s3);
			}				
		}

	}

}
