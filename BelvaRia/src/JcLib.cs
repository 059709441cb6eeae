/*
 * Static helpers for a WinForms MDI application using C1 command menus and toolbars. They hash
 * strings to MD5 hex, clean file names, compute calendar weeks and HTML-encode text, and they
 * insert menu and toolbar links. They also find a control's enclosing form or named parent and
 * create panels, forms and config checks by reflection. Control sizes and locations are kept as
 * comma-separated strings in JcContext configuration under keys ending in "_Size" or "_Location".
 * The save and load methods use the same key rule, so a saved value is found again. Failures in
 * the creating and file methods are shown in message boxes instead of being thrown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;
using System.Reflection;

using C1.Win.C1Command;


namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcLib.
	/// </summary>
	public class JcLib
	{
		/// <summary>
		/// Shared by all callers; defaults to 3 by 3 pixels.
		/// </summary>
		private static Size dragMinSize = new Size(3, 3);

		public static Size DragMinSize
		{
			get
			{
				return dragMinSize;
			}
			set
			{
				dragMinSize = value;
			}
		}

		public JcLib()
		{
		}

		/// <summary>
		/// Returns the MD5 hash as 32 lowercase hex digits.
		/// </summary>
		public static string ToMd5String(string s)
		{
			string ret = "";

			char[] c = s.ToCharArray();
			byte[] b = new byte[c.Length];
			for (int i = 0; i < c.Length; i++)
			{
				// Each character becomes one byte; Convert.ToByte throws OverflowException for
				// characters above 255.
				b[i] = Convert.ToByte(c[i]);
			}

			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] md5Bytes = md5.ComputeHash(b);

			foreach (byte aByte in md5Bytes)
			{
				// PadLeft keeps two digits per byte. Example: byte 10 gives "a", padded to "0a".
				ret += Convert.ToString(aByte, 16).PadLeft(2, '0');
			}

			return ret;
		}


		/// <summary>
		/// Wandelt einen String, der für einen Dateinamen verwendet werden soll, um,
		/// damit er für das Dateisystem valide ist.
		/// Behelfsweise vorhandene Sonderzeichen im String (wie Slashs)
		/// werden durch das jeweilige Sonderzeichen desselben Typs ersetzt.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static string ToFilenameString(string s)
		{
			string newString = "";

			// An empty input returns an empty string; a null input throws at the Length access.
			if (s.Length > 0)
			{
				char[] chars = s.ToCharArray();

				foreach (char c in chars)
				{
					string newChar = "";
					// Example: "a/b:c<d>" becomes "a_bc-d-".
					switch (c)
					{
						//Zeichen einfach weglassen:
						case ':':
						case '*':
						case '?':
						case '"':
						case '\'':
						case '|':
						case '!':
							newChar = "";
							break;
						//Zeichen mit neuem Zeichen ersetzen:
						case '/':
						case '\\':
							newChar = "_";
							break;
						case '<':
						case '>':
						case '#':
							newChar = "-";
							break;
						case '[':
						case '{':
							newChar = "(";
							break;
						case ']':
						case '}':
							newChar = ")";
							break;
						default:
							newChar = c.ToString();
							break;			
					}
					newString += newChar;
				}
			}

			return newString;
		}


		// Kalenderwoche berechnen (analog http://www.vb-tutorial.de/viewtopic.php?p=27197&highlight=Kalenderwoche#27197):
		public static int Kalenderwoche(DateTime datum){
			int jahr = datum.Year;
			DateTime tmpDate = new DateTime(jahr,1,1);

			// DayOfWeek numbers Sunday as 0, so 1 to 4 means 1 January falls on Monday to
			// Thursday.
			int offset = Convert.ToInt32(tmpDate.DayOfWeek);
			int zusatzTag = 0;

			//Bealspiel: Sonntag=0, Montag=1 ... Donnerstag= 4 ... Samstag = 6
			if (offset >0 && offset < 5){
				//Tage werden verwendet, weil Montag = 1_Tag:
				zusatzTag = 1;
			}

			// Example: 1 January on a Sunday gives offset 0 and (0 + 6) / 7 = 0, so the day falls
			// into the previous year's last week; Monday 2 January gives (1 + 6) / 7 = 1.
			int dayOfYear= datum.DayOfYear;
			// The week changes on Monday: the days of the first week before 1 January are counted
			// too ((offset + 6) % 7, Monday = 0). Example: Monday 1 January gives week 1, Monday
			// 8 January week 2.
			int ret = (dayOfYear - 1 + (offset + 6) % 7) / 7;
			int kw = ret + zusatzTag;
			// Days before the first week belong to the last week of the year before; days after
			// the last whole week belong to week 1 of the next year when 31 December is a Monday
			// to Wednesday.
			int lastDay = Convert.ToInt32(new DateTime(jahr,12,31).DayOfWeek);
			// The recursion ends after one step because 31 December of the previous year always
			// lies after its own first week.
			if (kw == 0)
				kw = Kalenderwoche(new DateTime(jahr-1,12,31));
			else if (kw == 53 && lastDay >0 && lastDay < 4)
				kw = 1;
			return kw;
		}

		/// <summary>
		/// '&lt;', '&gt;', '&amp;', '"', the umlauts and 'ß' are turned into entities. Every other
		/// character passes through unchanged.
		/// </summary>
		public static string HtmlEncode(string rawText)
		{
			// Example: "a<ä" becomes "a&lt;&auml;".
			string ret = "";

			for (int i = 0;i < rawText.Length;i++)
			{
				// Each character is turned into a one-character string so the switch can compare
				// strings.
				string ch = Convert.ToString(rawText[i]);
				switch (ch)
				{
					case "<":
						ret += "&lt;";
						break;
					case ">":
						ret += "&gt;";
						break;
					case "&":
						ret += "&amp;";
						break;
					case "\"":
						ret += "&quot;";
						break;
					case "ä":
						ret += "&auml;";
						break;
					case "ö":
						ret += "&ouml;";
						break;
					case "ü":
						ret += "&uuml;";
						break;
					case "Ä":
						ret += "&Auml;";
						break;
					case "Ö":
						ret += "&Ouml;";
						break;
					case "Ü":
						ret += "&Uuml;";
						break;
					case "ß":
						ret += "&szlig;";
						break;
					default:
						ret += ch;
						break;
				}

			}
			return ret;
		}

		public static void InsertMenuCommand(C1CommandMenu menu, C1Command cmd) 
		{
			InsertMenuCommand(menu, cmd, false);
		}

		public static void InsertMenuCommand(C1CommandMenu menu, C1Command cmd, bool delimiter) 
		{
			// Appends at the end of the menu.
			int Pos = menu.CommandLinks.Count;
			// The first entry in an empty menu gets no separator before it.
			if (Pos == 0) 
			{
				delimiter = false;
			}
			InsertMenuCommand(menu, cmd, Pos, delimiter);
		}

		public static void InsertMenuCommand(C1CommandMenu menu, C1Command cmd, int position, bool delimiter) 
		{
			// Out-of-range positions are clamped, so -3 inserts at the front and a position past
			// the end appends.
			if (position < 0) 
			{
				position = 0;
			} 
			else if (position > menu.CommandLinks.Count) 
			{
				position = menu.CommandLinks.Count;
			}
			C1CommandLink link = new C1CommandLink(cmd);
			link.Delimiter = delimiter;

			menu.CommandLinks.Insert(position, link);
		}


		/// <summary>
		/// Position 0 puts the new button at the front of the toolbar.
		/// </summary>
		public static void InsertToolBarCommand(C1ToolBar tb, C1Command cmd) 
		{
			InsertToolBarCommand(tb, cmd, 0);
		}

		public static void InsertToolBarCommand(C1ToolBar tb, C1Command cmd, int position) 
		{
			C1CommandLink link = new C1CommandLink(cmd);
			// A command without an image is shown as text only.
			if (cmd.Image != null) 
			{
				link.ButtonLook = ButtonLookFlags.TextAndImage;
			} 
			else 
			{
				link.ButtonLook = ButtonLookFlags.Text;
			}

			link.ToolTipText = cmd.Text;
			// Every toolbar link starts with a separator.
			link.Delimiter = true;

			// Only the upper bound is clamped here; a position past the end appends.
			if (position > tb.CommandLinks.Count) 
			{
				position = tb.CommandLinks.Count;
			}

			tb.CommandLinks.Insert(position, link);

		}


		// Hilfsmethoden zum Bestimmen des benannten parent-Controls:
		public static Form ParentForm(Control ctl) 
		{
			// Da wir in einer MDI-Umgebung arbeiten, reicht es nicht, die
			// Parents einfach aufsteigend abzuklappern, da der Chain
			// über das MDI-Child hinausgeht (gewünschterweise)
			Form form = null;
			// A null control returns null without throwing; otherwise a control with no Form among
			// its first 20 ancestors throws a JcException.
			if (ctl != null) 
			{
				Control par = ctl.Parent;
				// The counter rises once per ancestor checked, so at most 20 parents are examined.
				for (int i = 0; (i < 20) && (par != null); par = par.Parent) 
				{
					++i;
					if (par is Form) 
					{
						form = (Form)par;
						break;
					}
				}
				if (form == null) 
				{
					throw new JcException(JcErrorLevel.Error, "Parent-Form von " + ctl.Name + " konnte nicht bestimmt werden");
				}
			}
			return form;
		}

		/// <summary>
		/// Returns an empty string for a null control or when no named parent is found.
		/// </summary>
		public static string QualifiedParentName(Control ctl) 
		{
			string parentName = "";
			if (ctl != null) 
			{
				Control parent = QualifiedParentControl(ctl);
				// JcForm is checked before Form because a JcForm is also a Form and should report
				// its QualifiedName.
				if (parent is JcForm) 
				{
					JcForm pForm = (JcForm)parent;
					parentName = pForm.QualifiedName;
				} 
				else if (parent is JcControl) 
				{
					JcControl pCtl = (JcControl)parent;
					parentName = pCtl.QualifiedName;
				} 
				else if (parent is Form) 
				{
					Form pForm = (Form)parent;
					parentName = pForm.Name;
				}
			}
			return parentName;
		}

		/// <summary>
		/// Stops at the first JcForm, JcControl or Form among up to 20 ancestors; returns null if
		/// none is found.
		/// </summary>
		public static Control QualifiedParentControl(Control ctl) 
		{
			Control parent = null;
			if (ctl != null) 
			{
				Control par = ctl.Parent;
				for (int i = 0; (i < 20) && (par != null); par = par.Parent) 
				{
					++i;
					if (par is JcForm || par is JcControl || par is Form) 
					{
						parent = par;
						break;
					}
				}
			}
			return parent;
		}

		/// <summary>
		/// Example: the third table of data set "Orders" gives "Orders_t2". A table outside any
		/// data set throws at the DataSet access.
		/// </summary>
		public static string DataTableKey(DataTable dt) 
		{
			return dt.DataSet.DataSetName + "_t" + dt.DataSet.Tables.IndexOf(dt.TableName).ToString();
		}

		/// <summary>
		/// Returns null after showing the error when the type lacks a parameterless constructor,
		/// the constructor fails or the object is not a JcDbPanel.
		/// </summary>
		public static JcDbPanel CreateDbPanel(Type panelType) 
		{
			JcDbPanel p = null;
			try 
			{
				try 
				{
					// A missing parameterless constructor gives null here, and the Invoke call
					// then throws, which the general catch wraps.
					ConstructorInfo ci = panelType.GetConstructor(new Type[] {});
					object result = ci.Invoke(null);
					if (!(result is JcDbPanel)) 
					{
						throw new JcException(JcErrorLevel.Error, "Der Typ " + panelType.Name + " ist kein JcDbPanel");
					}
					p = (JcDbPanel)result;
				}
				catch (JcException innerJcEx) 
				{
					// Keeps the type-check exception from being wrapped a second time by the
					// general catch below.
					throw innerJcEx;
				}
				catch (Exception e) 
				{
					throw new JcException(JcErrorLevel.Error, "Konstruktor für das DbPanel des Typs " + panelType.Name + " ist fehlgeschlagen", e);
				}
			}
			catch (JcException jcEx) 
			{
				// The error is shown to the user and not rethrown.
				JcContext.MessageBoxJcException(jcEx, true);
			}
			return p;
		}

		/// <summary>
		/// Returns null for a null table; a table with a composite key throws a JcException.
		/// </summary>
		public static DataColumn PkColumn(DataTable dt) 
		{
			DataColumn column = null;
			if (dt != null) 
			{
				if (dt.PrimaryKey.Length > 1) 
				{
					throw new JcException(JcErrorLevel.Error, "Eigenschaft PkColumn darf nur verwendet werden, wenn die Datenherkunft des Grid über einen einfachen Pk verfügt");
				}
				// A table without a primary key makes this index access throw
				// IndexOutOfRangeException.
				column = dt.PrimaryKey[0];
			}
			return column;
		}

		/// <summary>
		/// gibt true zurück, wenn alle QueryResults ungleich der Fehlerconstanten sind.
		/// </summary>
		/// <param name="queryResults"></param>
		/// <returns></returns>
		public static bool QueryBatchResultsToBoolean(ArrayList queryResults) 
		{
			// An empty list counts as failure.
			bool b = false;
			if (queryResults.Count > 0) 
			{
				b = true;
				foreach (object o in queryResults) 
				{
					int anInt = 0;
					try 
					{
						// Values that cannot be converted stay 0 and therefore count as success.
						anInt = Convert.ToInt32(o);
					} 
					catch { }

					// Only values below -1 mark failure. Example: [1, -1, "x"] gives true, [3, -2]
					// gives false.
					if (anInt < -1) 
					{
						b = false;
						break;
					}
				}
			}
			return b;
		}

		public static void OpenExcel(string filename) 
		{
			try 
			{
				// An empty file name does nothing; a start failure is shown as a warning.
				if (filename != "") 
				{
					System.Diagnostics.Process.Start("excel.exe", "\"" + filename + "\"");
				}
			}
			catch (Exception ex) 
			{
				JcContext.MessageBoxOkWarning("Öffnen der Datei in Excel fehlgeschlagen\n" + ex.Message);
			}
		}

		public static void LoadControlSize(Control ctl, string qualifiedKey) 
		{
			LoadControlSize(ctl, qualifiedKey, JcDomain.User, false);
		}

		public static void LoadControlSize(Control ctl, string qualifiedKey, bool sizeOnly) 
		{
			LoadControlSize(ctl, qualifiedKey, JcDomain.User, sizeOnly);
		}

		public static void LoadControlSize(Control ctl, string qualifiedKey, string domain) 
		{
			LoadControlSize(ctl, qualifiedKey, domain, false);
		}
		/// <summary>
		/// Only the exact text "user" maps to the user domain; any other text means Unspecified.
		/// </summary>
		public static void LoadControlSize(Control ctl, string qualifiedKey, string domain, bool sizeOnly) 
		{
			JcDomain configDomain = (domain == "user") ? JcDomain.User : JcDomain.Unspecified;
			LoadControlSize(ctl, qualifiedKey, configDomain, sizeOnly);
		}

		/// <summary>
		/// Reads a user value first and falls back to the server-side configuration, with the
		/// control's current bounds as default. An empty result leaves the control unchanged.
		/// </summary>
		public static void LoadControlSize(Control ctl, string qualifiedKey, JcDomain domain, bool sizeOnly) 
		{
			string controlSize = null;
			// Only CurrentUser is kept for the fallback lookup; User falls back to Unspecified.
			JcDomain srvConfig = (domain == JcDomain.CurrentUser) ? JcDomain.CurrentUser : JcDomain.Unspecified;

			// Wenn domain user oder CurrentUser ist, Größe als UserConfig laden, falls vorhanden;
			if (!qualifiedKey.EndsWith("_Size")) qualifiedKey += "_Size";
			if (domain == JcDomain.User || domain == JcDomain.CurrentUser) 
			{
				// Passing null as default makes a missing user entry distinguishable from a stored
				// value.
				controlSize = JcContext.Config(domain, qualifiedKey, null);
			}
			if (controlSize == null) 
			{
				// Falls kein Userdefault vorhanden, Wert aus der Config holen,
				// mit der aktuellen Control-Größe als Default.
				controlSize = SizeString(ctl, sizeOnly);
				// The current bounds are the default, so a missing key gives the control's own
				// size. Example: sizeOnly false with Left 10, Top 20, Width 300, Height 200 gives
				// "10,20,300,200".
				controlSize = JcContext.Config(srvConfig, qualifiedKey, controlSize);
			}
			if (controlSize != "") 
			{
				SetSize(ctl, controlSize);
			}

		}

		/// <summary>
		/// Always appends "_Location", so the key must be passed without that suffix.
		/// </summary>
		public static void LoadControlLocation(Control ctl, string qualifiedKey, string domain) 
		{
			string controlLocation = null;
			// Wenn domain user ist, Position als UserConfig laden, falls vorhanden;
			string key = qualifiedKey + "_Location";
			// Again only the exact text "user" selects the user lookup.
			if (domain == "user") 
			{
				controlLocation = JcContext.UserOrServerConfig(key, null);
			} 
			else 
			{
				//Im Clientfall immer aus der Config laden on System-Ebene ...
				controlLocation = LocationString(ctl);
				// The current location is the default, so a missing entry leaves the control where
				// it is.
				controlLocation = JcContext.Config("server", key, controlLocation);
			}
			if (controlLocation != null) 
			{
				SetLocation(ctl, controlLocation);
			}
		}

		/// <summary>
		/// Gives "left,top,width,height", or only "width,height" when sizeOnly is set; SetSize
		/// reads both forms.
		/// </summary>
		public static string SizeString(Control ctl, bool sizeOnly) 
		{
			string result = "";
			if (!sizeOnly) 
			{
				result = Convert.ToString(ctl.Left) + "," + Convert.ToString(ctl.Top) + ",";
			}
			result += Convert.ToString(ctl.Width) + "," + Convert.ToString(ctl.Height);			
			return result;
		}

		public static string LocationString(Control ctl) 
		{
			string result = Convert.ToString(ctl.Left) + "," + Convert.ToString(ctl.Top);	
			return result;
		}

		/// <summary>
		/// Any other number of parts is ignored; a non-numeric part makes Convert.ToInt32 throw
		/// FormatException.
		/// </summary>
		public static void SetSize(Control ctl, string sizeString) 
		{
			// Example: "10,20,300,200" sets all four values, "300,200" only width and height.
			string[] sizes = sizeString.Split(",".ToCharArray());
			if (sizes.Length == 4) 
			{
				ctl.Left = Convert.ToInt32(sizes[0]);
				ctl.Top = Convert.ToInt32(sizes[1]);
				ctl.Width = Convert.ToInt32(sizes[2]);
				ctl.Height = Convert.ToInt32(sizes[3]);
			} else if (sizes.Length == 2) 
			{
				ctl.Width = Convert.ToInt32(sizes[0]);
				ctl.Height = Convert.ToInt32(sizes[1]);
			}
		}
		/// <summary>
		/// Only a string with exactly two parts is applied.
		/// </summary>
		public static void SetLocation(Control ctl, string locationString) 
		{
			string[] sizes = locationString.Split(",".ToCharArray());
			if (sizes.Length == 2) 
			{
				ctl.Left = Convert.ToInt32(sizes[0]);
				ctl.Top = Convert.ToInt32(sizes[1]);
			} 
		}

		public static void SaveControlSize(Control ctl, string qualifiedKey) 
		{
			SaveControlSize(ctl, qualifiedKey, JcDomain.User, false);
		}

		public static void SaveControlSize(Control ctl, string qualifiedKey, string domain) 
		{
			JcDomain configDomain = (domain == "user") ? JcDomain.User : JcDomain.Unspecified;
			SaveControlSize(ctl, qualifiedKey, configDomain, false);
		}

		public static void SaveControlSize(Control ctl, string qualifiedKey, bool sizeOnly) 
		{
			SaveControlSize(ctl, qualifiedKey, JcDomain.User, sizeOnly);
		}

		public static void SaveControlSize(Control ctl, string qualifiedKey, string domain, bool sizeOnly) 
		{
			JcDomain configDomain = (domain == "user") ? JcDomain.User : JcDomain.Unspecified;
			SaveControlSize(ctl, qualifiedKey, configDomain, sizeOnly);
		}

		/// <summary>
		/// Writes in the same format and under the same suffixed key that LoadControlSize reads.
		/// </summary>
		public static void SaveControlSize(Control ctl, string qualifiedKey, JcDomain domain, bool sizeOnly)  
		{
			string controlSize = SizeString(ctl, sizeOnly);
			// The suffix is added only once, so "Main" and "Main_Size" name the same entry.
			if (!qualifiedKey.EndsWith("_Size")) qualifiedKey += "_Size";
			JcContext.SaveConfig(domain, qualifiedKey, controlSize);
		}
		public static void SaveControlLocation(Control ctl, string qualifiedKey) 
		{
			SaveControlLocation(ctl, qualifiedKey, JcDomain.User);
		}

		public static void SaveControlLocation(Control ctl, string qualifiedKey, string domain) 
		{
			JcDomain configDomain = (domain == "user") ? JcDomain.User : JcDomain.Unspecified;
			SaveControlLocation(ctl, qualifiedKey, configDomain);
		}

		public static void SaveControlLocation(Control ctl, string qualifiedKey, JcDomain domain)  
		{
			string controlLocation = LocationString(ctl);
			// Unlike LoadControlLocation, this adds the suffix only if it is missing.
			if (!qualifiedKey.EndsWith("_Location")) qualifiedKey += "_Location";
			JcContext.SaveConfig(domain, qualifiedKey, controlLocation);
		}

		public static Form NewForm(string formName) 
		{
			return NewForm(formName, true);
		}

		public static Form GetForm(Type formType) 
		{
			Form form = null;
			// Looks the form up by its short type name among the forms JcContext knows.
			form = JcContext.Forms.Form(formType.Name);
			return form;
		}

		public static Form NewForm(string formName, bool allowCopies) 
		{
			Form form = null;
			// Type.GetType needs a name it can resolve; otherwise null is returned and no form is
			// created.
			Type FormType = Type.GetType(formName);
			if (FormType != null) 
			{
				form = NewForm(FormType, allowCopies);
			}
			return form;
		}

		public static Form NewForm(Type formType, bool allowCopies) 
		{
			Form form = null;
			// Without copies, an open form of that type is reused before a new one is constructed.
			if (!allowCopies) 
			{
				form = GetForm(formType);
			}
			if (allowCopies || form == null) 
			{
				// Needs a parameterless constructor; without one, GetConstructor gives null and
				// Invoke throws.
				ConstructorInfo ci = formType.GetConstructor(new Type[] {});
				form = (Form)ci.Invoke(null);
			}
			// A form that has no MDI parent yet becomes a child of the application form when that
			// form is an MDI container.
			if (form != null && form.MdiParent == null) 
			{
				JcForm ApplicationForm = JcContext.ApplicationForm;
				if (ApplicationForm != null) 
				{
					if (ApplicationForm.IsMdiContainer) 
					{
						form.MdiParent = ApplicationForm;
					}
				}
			}
			return form;
		}

		/// <summary>
		/// Needs a constructor taking two bools; any failure is shown as an error box and null is
		/// returned.
		/// </summary>
		public static JcConfigCheck NewConfigCheck(Type type, bool configureSys, bool configureData) 
		{
			JcConfigCheck cc = null;
			try 
			{
				Type[] types = new Type[] {typeof(bool), typeof(bool)};
				ConstructorInfo ci = type.GetConstructor(types);
				object[] pObjects = new object[] {configureSys, configureData};
				cc = (JcConfigCheck)ci.Invoke(pObjects);
			} 
			catch (Exception e) 
			{
				JcContext.MessageBoxOkError("Config-Check konnte nicht erzeugt werden!\n" + e.Message);
			}
			return cc;
		}

		public static Form NewForm(Type FormType) 
		{
			return NewForm(FormType, true);
		}

		public static void SaveToFile(string text, string filename) 
		{
			// See http://www.csharp-station.com/Tutorials/Lesson15.aspx
			try 
			{
				// StreamWriter replaces an existing file, and the using block disposes it even
				// when Write throws.
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filename)) 
				{
					sw.Write(text);
				}
			}
			catch (Exception e) 
			{
				// Write errors are shown to the user, not rethrown.
				JcContext.MessageBoxOkError(JcContext.ErrorMessage(e));
			}
		}
	}
}
