/*
 * Holds the application's current JcAppStyle in a static field, reads and writes it as
 * AppStyle.<name>.xml under JcContext.StylesPath, and informs StyleLoaded subscribers when a style
 * has been loaded. The first read of CurrentStyle takes the style name from the client config key
 * "AppStyle", defaulting to Stil1, and loads that style. ChangeStyle reloads only when the
 * requested style differs from the current one. LoadStyle deserializes the file if it exists and
 * otherwise builds a new JcAppStyle; it raises StyleLoaded only on success. Errors in these
 * methods are shown in message boxes rather than passed to the caller.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace BelvaRia.Styles
{
	/// <summary>
	/// Zentrale Behandlung globaler Einstellungen für eine Wert Anwenderoberfläche.
	/// </summary>
	[ComVisible(false)]
	public class JcAppStyleHandler
	{
		private static EventHandler styleLoaded;
		/// <summary>
		/// Null until CurrentStyle is first read; each successful LoadStyle replaces it.
		/// </summary>
		private static JcAppStyle currentStyle = null;

		static JcAppStyleHandler()
		{
		}

		public static JcAppStyleEnum AppStyle { get { return JcAppStyleHandler.CurrentStyle.AppStyle; } }

		public static string AppStyleKey { get { return JcAppStyleHandler.CurrentStyle.AppStyle.ToString(); } }

		public static event System.EventHandler StyleLoaded
		{
			// Synchronized locks on the type for these static accessors, so handlers added or
			// removed at the same time from several threads are not lost.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add { styleLoaded += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove { styleLoaded -= value; }
		}

		public static void ChangeStyle(JcAppStyleEnum style)
		{
			// Reading CurrentStyle here may itself trigger the first load.
			if (JcAppStyleHandler.CurrentStyle.AppStyle != style)
			{
				JcAppStyleHandler.LoadStyle(style);
			}
		}

		public static void ChangeStyle(string styleKey)
		{
            try
            {
                // Surrounding whitespace is trimmed; an unknown name makes Enum.Parse throw, and
                // the outer catch reports it.
                JcAppStyleEnum newStyle = (JcAppStyleEnum)Enum.Parse(typeof(JcAppStyleEnum), styleKey.Trim());
                try
                {
                    JcAppStyleHandler.ChangeStyle(newStyle);
                }
                catch (Exception x)
                {
                    JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem beim Setzen des Styles " + styleKey + ".", x));
		    }
            }
            catch (Exception x)
            {
                JcContext.MessageBoxOkError(JcContext.ErrorMessage("Unbekannter Style-Key " + styleKey + ".", x));
            }
		}

		public static void NotifyStyleLoaded()
		{
			// The sender passed to handlers is the current style object.
			if (styleLoaded != null)
				styleLoaded(JcAppStyleHandler.CurrentStyle, new EventArgs());
		}

		public static JcAppStyle CurrentStyle
		{
			get
			{
				if (currentStyle == null)
				{
					// If the configured name is not a valid style, a warning is shown and Stil1 is
					// used.
					JcAppStyleEnum style = JcAppStyleEnum.Stil1;
					string styleString = JcContext.ClientConfig("AppStyle", style.ToString());
					try
					{
						style = (JcAppStyleEnum)Enum.Parse(typeof(JcAppStyleEnum), styleString);
					}
					catch
					{
						JcContext.MessageBoxOkWarning("Unbekannter Style-Key " + styleString + "\n" +
							"Bitte überprüfen Sie die Konfigurationseinstellungen.");
					}
					// If this load fails, currentStyle can still be null and the getter then
					// returns null.
					JcAppStyleHandler.LoadStyle(style);
				}
				return currentStyle;
			}
		}

		private static string styleFileName(JcAppStyleEnum appStyle)
		{
			// For Stil1 the path is StylesPath + "\AppStyle.Stil1.xml".
			string fileName = "AppStyle." + appStyle.ToString() + ".xml";
			string result = JcContext.StylesPath + "\\" + fileName;
			return result;
		}

		public static void SaveStyle()
		{
			JcAppStyleEnum style = JcAppStyleHandler.AppStyle;
			JcAppStyleHandler.SaveStyle(style);
		}

		public static void SaveStyle(JcAppStyleEnum appStyle)
		{
			try
			{
				string fileName = styleFileName(appStyle);
				JcAppStyle style = JcAppStyleHandler.CurrentStyle;
				// Always writes the current style; appStyle only chooses the file name.
				XmlSerializer xmlSer = new XmlSerializer(typeof(JcAppStyle));
				StreamWriter writer = new StreamWriter(fileName);
				xmlSer.Serialize(writer, style);
				writer.Close();
			}
			catch (Exception x)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(x));
			}
		}

		public static void LoadStyle()
		{
			JcAppStyleEnum style = JcAppStyleHandler.AppStyle;
			JcAppStyleHandler.LoadStyle(style);
		}

		public static void LoadStyle(JcAppStyleEnum appStyle)
		{
			string fileName = "";
			bool loaded = false;
			try
			{
				fileName = styleFileName(appStyle);
				if (System.IO.File.Exists(fileName))
				{
					XmlSerializer xmlSer = new XmlSerializer(typeof(JcAppStyle));
					using (FileStream fs = new FileStream(fileName, FileMode.Open))
					{
						XmlReaderSettings settings = new XmlReaderSettings();
						// With a null XmlResolver, no external resources are resolved while the
						// file is read.
						settings.XmlResolver = null;
						XmlReader reader = XmlReader.Create(fs, settings);
						currentStyle = (JcAppStyle)xmlSer.Deserialize(reader);
						// The key comes from the argument, not from the file contents.
						currentStyle.SetAppStyleKey(appStyle);
						loaded = true;
						fs.Close();
					}
				}
				else
				{
					// When the file does not exist, a new JcAppStyle is built for this key
					// instead.
					currentStyle = new JcAppStyle(appStyle);
					loaded = true;
				}
			}
			catch (Exception x)
			{
				string message = fileName.Length > 0 ? "Problem beim Lesen der Style-Informationen aus\n" + fileName : "";
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(message, x));
			}

			// Subscribers are told only when currentStyle was actually replaced.
			if (loaded)
				JcAppStyleHandler.NotifyStyleLoaded();
		}
	}
}
