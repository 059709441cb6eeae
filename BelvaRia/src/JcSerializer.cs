using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Drawing;

namespace BelvaRia
{
	/// <summary>
	/// Verwaltung von Klassen-Objekten in XML-Datei
	/// </summary>
	public class JcSerializer
	{
		private Type objectType;
		private string filePath = "";
		/// <summary>
		/// Instanziierung mit Objekttyp und Dateiname
		/// </summary>
		public JcSerializer(Type objectType, string fileName, JcDirectoryEnum directory)
		{
			// The directory and file name are joined with a backslash, so fileName should not
			// begin with one.
			this.filePath = JcContext.DirectoryName(directory) + "\\" + fileName;
			this.objectType = objectType;
		}

		/// <summary>
		/// Instanziierung mit pathName
		/// </summary>
		public JcSerializer(Type objectType, string filePath)
		{
			this.filePath = filePath;
			this.objectType = objectType;
		}

		/// <summary>
		/// Instanziierung nur init des Typs
		/// </summary>
		public JcSerializer(Type objectType)
		{
			this.filePath = "";
			this.objectType = objectType;
		}

		/// <summary>
		/// Einlesen eines gesammelten Objektes aus einer Datei
		/// </summary>
		public object LoadObject()
		{
			// Null is returned when reading fails, after an error message box.
			object obj = null;
			try
			{
				// Objekt aus der Datei lesen
				if (filePath.Length > 0 && File.Exists(filePath))
				{
					XmlSerializer mySerializer = new XmlSerializer(objectType);
										
					// Opened in a using block, so the stream is closed even if Deserialize throws.
					using (FileStream myFileStream = new FileStream(filePath, FileMode.Open))
					{
						obj = mySerializer.Deserialize(myFileStream);
						myFileStream.Close();
					}
				}
				else
				{
					// ansonsten neues Objekt anlegen
					ConstructorInfo ci = objectType.GetConstructor(Type.EmptyTypes);
					// Requires a public parameterless constructor; without one ci is null, and the
					// exception ends in the error box with null returned.
					obj = ci.Invoke(null);
				}
			}
			catch(Exception e)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(e));
			}
			return obj;
					
		}

		/// <summary>
		/// Speichern eines gesammelten Objektes in einer Datei
		/// </summary>
		public void SaveObject(object obj)
		{
			try
			{
				// An empty path or a null object is skipped without notice.
				if (filePath.Length > 0 && obj != null)
				{
					// Objekt in der Datei speichern
					XmlSerializer mySerializer = new XmlSerializer(objectType);
										
					// Overwrites an existing file.
					using (StreamWriter myWriter = new StreamWriter(filePath))
					{
						mySerializer.Serialize(myWriter, obj);
						myWriter.Close();
					}
				}
			}
			catch(Exception e)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(e));
			}
		}

		/// <summary>
		/// Objekt-Rekonstruktion aus einem XML-String  
		/// </summary>
		/// <param name="xml">XML im String enkodiert</param>
		/// <returns>Zugehöriges Objekt</returns>
		public object ToObject(string xml)
		{
			object obj = null;
			try
			{
				// Objekt aus einem XML-String dekodieren
				if (xml.Length > 0)
				{
					XmlSerializer mySerializer = new XmlSerializer(objectType);
										
					StringReader sr = new StringReader(xml);
					obj = mySerializer.Deserialize(sr);
					sr.Close();
				}
				else
				{
					// ansonsten neues Objekt anlegen
					ConstructorInfo ci = objectType.GetConstructor(Type.EmptyTypes);
					obj = ci.Invoke(null);
				}
			}
			catch(Exception e)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(e));
			}
			return obj;
			
		}

		/// <summary>
		/// XML-Serialisierung eines Objektes in einen paketierbaren String
		/// </summary>
		/// <param name="obj">Zu serialisierendes Objekt</param>
		/// <returns>XML-String</returns>
		public string ToString(object obj)
		{
			string xml = "";
			try
			{
				if (obj != null)
				{
					// Objekt in einem XML-String kodieren
					XmlSerializer mySerializer = new XmlSerializer(objectType);
					
					StringWriter sw = new StringWriter();
					mySerializer.Serialize(sw, obj);
					// Closing a StringWriter keeps its buffer, so ToString afterwards still
					// returns the XML.
					sw.Close();
					xml = sw.ToString();
				}
			}
			catch(Exception e)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(e));
			}
			return xml;
		}

		/// <summary>
		/// Serialisiert ein Color-Objekt.
		/// Zulässige SerializerString-Formen sind:
		///		* System-Farbnamen aus der xml-Doku unter "KnownColor Enumeration".
		///		* Die Farbe als Int32-Wert
		/// </summary>
		/// <returns>Verständlicher DB-String</returns>
		public static string ColorSerialized(System.Drawing.Color color)
		{
			string serColor = "";
			// An empty colour serialises to "", which ColorDeserialized maps back to Color.Empty.
			if (!color.IsEmpty)
			{
				// Known colours keep their name so a system colour still follows the theme; others
				// become a signed ARGB integer.
				if (color.IsKnownColor)
				{
					serColor = color.Name;
				}
				else
				{
					serColor = color.ToArgb().ToString();
				}
			}

			return serColor;

		}

		/// <summary>
		/// Deserialisiert ein Color-Objekt; nicht erkennbare Namen werden ignoriert.
		/// Zulässige SerializerString-Formen sind:
		///		* System-Farbnamen aus der xml-Doku unter "KnownColor Enumeration".
		///		* Die Farbe als ARGB-Wert
		/// </summary>
		/// <returns>Color</returns>
		public static System.Drawing.Color ColorDeserialized(string colorString)
		{
			System.Drawing.Color color = System.Drawing.Color.Empty;
			if (colorString != "")
			{
				int argb;
				// Numbers are checked first; an enum name is never purely numeric.
				if (int.TryParse(colorString, out argb))
				{
					color = System.Drawing.Color.FromArgb(argb);
				}
				else
				{
					// An unparseable name falls back to White after the warning.
					System.Drawing.KnownColor knownColor = System.Drawing.KnownColor.White;
					try
					{
						knownColor = (System.Drawing.KnownColor) System.Enum.Parse(typeof(System.Drawing.KnownColor),  colorString);
					}
					catch
					{
						JcContext.MessageBoxOkWarning("Ungültige Farbspezifikation " + colorString + ".");
					}
					color = System.Drawing.Color.FromKnownColor(knownColor);
				}
			}
			return color;
		}
	}

	/// <summary>
	/// Hilfsklasse für Font-Serialisierung
	/// </summary>
	public class XmlFont
	{
		private string	fontFamily;
		private GraphicsUnit	unit;
		private float	size;
		private FontStyle	style;
		/// <summary>
		/// Parameterless constructor required by XmlSerializer.
		/// </summary>
		public XmlFont()
		{
			
		}
		
		public XmlFont(Font f)
		{
			SetFont(f);
		}

		public void SetFont(Font f)
		{
			fontFamily = f.FontFamily.Name;
			unit = f.Unit;
			size = f.Size;
			style = f.Style;
		}

		public string FontFamily
		{
			set { fontFamily = value; }
			get { return fontFamily; }
		}

		public GraphicsUnit Unit
		{
			set {unit = value;}
			get {return unit;}
		}
		public float Size
		{
			set {size = value;}
			get {return size;}
		}
		public FontStyle Style
		{
			set {style = value;}
			get {return style;}
		}

		public Font ToFont()
		{
			// Throws on an unset or unknown family name or a size of 0 or below.
			return new Font(fontFamily, size, style, unit);
		}
	}
}
