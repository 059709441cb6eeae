/*
 * Imports a delimited text file row by row through overridable hooks. ImportFromFile checks that
 * the file exists, optionally asks the user, calls InitialiseImport, probes the file with CanOpen,
 * and then lets InitFieldnames read the header line into FieldNames. Each following line is split
 * by FieldValues, lines with too few fields are joined to the next line, and each complete row
 * goes through GetData and, if that yields any pairs, SaveRow. FinaliseImport runs once the file
 * has been opened. The Cancel flag is shared by all these steps: any of them can set it, and the
 * reading loops stop as soon as it is true.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcCsvFile.
	/// </summary>
	public class JcCsvFile
	{
		/// <summary>
		/// Target file; null when the parameterless constructor is used and nothing is assigned, in
		/// which case Exists is false.
		/// </summary>
		private FileInfo			fileInfo;

        /// <summary>
        /// The import code here only ever sets this to true, never back to false.
        /// </summary>
        private bool cancel;

		
		/// <summary>
		/// Starts at -1 so that reading the header line in ImportFromFile brings it to 0; after
		/// that it counts logical data rows, and continuation lines joined to a previous line are
		/// not counted.
		/// </summary>
		private int					rowCount = -1;

		/// <summary>
		/// Only read by this class, for the status text.
		/// </summary>
		private int					rowCountSaved;

		/// <summary>
		/// Not changed anywhere in this class.
		/// </summary>
		private int					errCount;


		/// <summary>
		/// Tab by default; the header and the data lines are both split on this single character
		/// with String.Split, so a separator inside quotes still splits.
		/// </summary>
		private char fieldSeparator = '\t';

		/// <summary>
		/// Trimmed header names; replaced only when InitFieldnames accepts a header line, otherwise
		/// left as they were (empty for a new instance).
		/// </summary>
		private ArrayList fieldNames = new ArrayList();

		/// <summary>
		/// Empty by default, which turns the mandatory-field check off.
		/// </summary>
		private string[] requiredFields = new string[0];

        private int maxCountEmptyRows = 0;

		/// <summary>
		/// Only stores the file info; the file is not touched until Exists, CanOpen or
		/// ImportFromFile is used.
		/// </summary>
		public JcCsvFile(string fileName)
		{
			FileInfo = new FileInfo(fileName);
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public JcCsvFile()
		{
		}

		#region Properties
		#region Datei Properties
		public FileInfo FileInfo 
		{
			get {return this.fileInfo;}
			set {this.fileInfo = value;}
		}
	
        /// <summary>
        /// Virtual so a subclass can change what counts as present; false when no FileInfo has been
        /// set.
        /// </summary>
        public virtual bool Exists
        {
            get
			{
				return ((this.FileInfo != null) && (this.FileInfo.Exists));
			}
        }

        /// <summary>
        /// Probes whether the file can be opened for reading by opening it and closing it again.
        /// Only an IOException is handled: with showError the user may retry as often as wanted,
        /// and choosing Cancel sets Cancel and returns false; without showError the first failure
        /// does the same. Returns false without touching Cancel when the file does not exist.
        /// </summary>
        public bool CanOpen(bool showError)
        {
            bool result = false;

            if (this.Exists)
            {
                StreamReader sr = null;
                
                while (!result)
                {
                    try
                    {
                        // The reader only proves that the open works; it is closed right after the
                        // loop.
                        sr = new StreamReader(this.FileInfo.OpenRead(), System.Text.Encoding.Default);
                        result = true;
                    }
                    catch (IOException e)
                    {
                        if (showError)
                        {
                            // OK leaves result false, so the loop tries to open the file again.
                            if (JcContext.MessageBoxOkCancelWarning(e.Message + "\nEventuell ist die Datei geöffnet.\nKlicken Sie OK wenn Sie die Datei geschlossen haben und es nochmals versuchen wollen,\nklicken Sie Abbrechen um den Import abzubrechen")
                                == DialogResult.OK)
                            {
                            }
                            else
                            {
                                this.Cancel = true;
                                break;
                            }
                        }
                        else
                        {
                            this.Cancel = true;
                            break;
                        }
                    }
                }

                if (sr != null)
                {
                    sr.Close();
                }
            }

            return result;
        }

        public bool Cancel
        {
            get {return this.cancel;}
            set {this.cancel = value;}
        }

		
		public int RowCount
		{
			get {return this.rowCount;}
			set {this.rowCount = value;}
		}

		public int RowCountSaved
		{
			get {return this.rowCountSaved;}
			set {this.rowCountSaved = value;}
		}

		public int ErrCount
		{
			get {return this.errCount;}
			set {this.errCount = value;}
		}
		
		public char FieldSeparator
		{
			get {return this.fieldSeparator;}
			set {this.fieldSeparator = value;}
		}

		public ArrayList FieldNames
		{
			get {return this.fieldNames;}
			set {this.fieldNames = value;}
		}

		/// <summary>
		/// Virtual with no setter, so required columns are supplied by overriding; each one must
		/// match a trimmed header name exactly, case included.
		/// </summary>
		public virtual string[]	RequiredFields
		{
			get {return this.requiredFields;}
		}
		#endregion
		#endregion

		#region Methods
        /// <summary>
        /// Hook run after the user agrees and before the file is opened; an override can set Cancel
        /// to stop the import before anything is read.
        /// </summary>
        protected virtual void InitialiseImport()
        {
        }

        /// <summary>
        /// Hook that receives each row for which GetData returned at least one entry; the base
        /// version discards it. Setting Cancel here suppresses the status update and ends the loop
        /// after this row.
        /// </summary>
        protected virtual void SaveRow(JcNameValueCollection vars)
        {
            return;
        }

        /// <summary>
        /// Hook run after reading whenever the file was opened, also when the header was rejected
        /// or the import was cancelled; it is not reached when an exception leaves ImportFromFile.
        /// </summary>
        protected virtual void FinaliseImport()
        {
        }

        /// <summary>
        /// Number of leading lines that may fail the header check before the import is cancelled.
        /// With the default 0 the very first line must be the header; with 2, up to two lines that
        /// have fewer than two fields or lack a required field are skipped, and the third must fit.
        /// </summary>
        protected virtual int MaxCountEmptyRows
        {
            get
            {
                return this.maxCountEmptyRows;
            }
        }
		
        /// <summary>
        /// Searches for the header starting at the first line. A line with fewer than two fields,
        /// or one lacking a required field, is skipped while rowsExamined is within
        /// MaxCountEmptyRows, and after that it cancels the import with a message. The first line
        /// that passes becomes FieldNames and the reader stays positioned right after it, so
        /// ImportFromFile continues with the data lines. If the file ends first without a cancel,
        /// FieldNames and Cancel stay unchanged.
        /// </summary>
        protected virtual void InitFieldnames(StreamReader sr)
        {
            string oneRow = "";

            #region Erste Zeile einlesen
            // An empty file cancels at once, whatever MaxCountEmptyRows is.
            if ( (oneRow = sr.ReadLine()) == null )
            {
                JcContext.MessageBoxOkWarning("Datei ist leer.");
                this.Cancel = true;
                return;
            }
            #endregion

            int maxEmptyRows = this.MaxCountEmptyRows;

            int rowsExamined = 0;

            // Keeps the last missing-field message, so a later line with too few fields reports
            // that cause instead of the generic text.
            string error = "";

            while ((oneRow != null) && (!this.Cancel))
            {
                rowsExamined++;

                char[] charFieldSeps = new char[]{this.FieldSeparator};

                string[] fieldValues = oneRow.Split(charFieldSeps);

                #region  wenn Zeile zu wenig Felder enthält, ist sie sicher ungültig, sonst weiter mit Check
                // Split always yields at least one element, so a line without any separator lands
                // here.
                if (fieldValues.Length < 2)
                {
                    if (rowsExamined > maxEmptyRows)
                    {
                        this.Cancel = true;

                        #region ggf. Meldung
                        if (error.Length == 0)
                        {
                            error = "Erste Zeile mit Feldnamen konnte nicht interpretiert werden";
                        }

                        JcContext.MessageBoxOkWarning(error);
                        #endregion
                    }
                }
                else
                {
                    #region importierte Feldnamen trimmmen und in eine ArrayList schreiben
                    ArrayList tempFieldNames = new ArrayList(fieldValues.Length);

                    foreach (string s in fieldValues)
                    {
                        tempFieldNames.Add(s.Trim());
                    }
                    #endregion

                    bool allRequiredFieldsFound = true;

                    #region prüfen, ob alle geforderten (Pflicht-) Felder vorhanden sind, wenn nicht - ggfs. Meldung
                    if (this.RequiredFields.Length > 0)
                    {
                        foreach (string s in this.RequiredFields)
                        {
                            // ArrayList.IndexOf compares with Equals, so names are case-sensitive;
                            // the first missing field ends the check.
                            if (tempFieldNames.IndexOf(s) < 0)
                            {
                                allRequiredFieldsFound = false;

                                error = "In der Importdatei fehlt zumindest das Pflichtfeld " + s;

                                if (rowsExamined > maxEmptyRows)
                                {
                                    this.Cancel = true;
                                    JcContext.MessageBoxOkWarning(error);
                                }
                                break;
                            }
                        }
                    }

                    #endregion

                    if (! this.Cancel)
                    {
                        if (allRequiredFieldsFound)
                        {
                            // Leaving here keeps the reader right after the header line.
                            this.FieldNames = tempFieldNames;
                            break;
                        }
                    }
                }
                #endregion

                oneRow = sr.ReadLine();
            }
        }

        /// <summary>
        /// Splits a data line and, for each bound that is positive, checks the field count; 0 means
        /// no limit on that side. Too many or too few fields raise a warning JcException, which the
        /// row loop in ImportFromFile catches, offering to go on. Example: with minLength 5 and
        /// maxLength 5, the line a, b, c with tabs between gives 3 fields and throws the message
        /// about at least 5 fields.
        /// </summary>
        protected virtual string[] FieldValues(string oneRow, int minLength, int maxLength)
        {
            string[] fieldValues;
            fieldValues = oneRow.Split(this.FieldSeparator);

            #region Check dass genau richtige Anzahl Felder vorhanden sind

            if ((minLength > 0) || (maxLength > 0))
            {
                int theLength = fieldValues.Length;

                if (theLength == 0)
                {
                    this.Cancel = true;
                    throw new JcException(JcErrorLevel.Warning, "Datenzeile \"" + oneRow + "\" konnte nicht interpretiert werden");

                }

                if (maxLength > 0)
                {
                    if (theLength > maxLength)
                    {
                        throw new JcException(JcErrorLevel.Warning, "Datenzeile \"" + oneRow + "\" enthält " + theLength.ToString() + " Felder, es werden jedoch höchstens " + maxLength.ToString() + " erwartet");
                    }
                }

                if (minLength > 0)
                {
                    if (theLength < minLength)
                    {
                        throw new JcException(JcErrorLevel.Warning, "Datenzeile \"" + oneRow + "\" enthält " + theLength.ToString() + " Felder, es werden jedoch mindestens " + minLength.ToString() + " erwartet");
                    }
                }
            }
            #endregion

            return fieldValues;
        }

        /// <summary>
        /// The base version returns an empty collection, so no row is saved until an override maps
        /// the line to name/value pairs.
        /// </summary>
        protected virtual JcNameValueCollection GetData(string oneRow)
        {
            JcNameValueCollection result = new JcNameValueCollection();

            return result;
        }

        /// <summary>
        /// Imports with the confirmation prompt.
        /// </summary>
        public void ImportFromFile()
        {
            this.ImportFromFile(true);
        }

		/// <summary>
		/// A missing file shows a message and sets Cancel. JcExceptions raised outside the row loop
		/// end the import with a warning box; any other exception sets Cancel and is rethrown
		/// wrapped as an Error JcException. The reader is closed in every case.
		/// </summary>
		public virtual void ImportFromFile(bool promptUser)
		{
            if (!this.Exists)
            {
                JcContext.MessageBoxOkWarning("Datei " + ((this.FileInfo != null) ? this.FileInfo.FullName : "") + " existiert nicht.!");
                this.Cancel = true;
                return;
            }

            string fileName = this.FileInfo.FullName;

            StreamReader sr = null;

            try
            {
                bool procede = true;

                if (promptUser)
                {
                    procede = (JcContext.MessageBoxOkCancelQuestion("Wollen Sie die Datei " + fileName + " importieren?") == DialogResult.OK);
                }

                if (procede)
                {
                    this.InitialiseImport();

                    if (!this.Cancel)
                    {
                        #region Datei öffnen für weiteren Zugriff
                        // CanOpen shows the retry dialog while the file is locked; if the user
                        // gives up, sr stays null and the import ends without FinaliseImport.
                        if (this.CanOpen(true))
                        {
                            // FileShare.Read lets other readers open the file as well but refuses
                            // concurrent writers.
                            sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), System.Text.Encoding.Default);
                        }
                        #endregion

                        if(sr != null)
                        {
                            #region FeldNamen aus Datei holen

                            this.InitFieldnames(sr);
                                
                            #endregion

                            if (!this.Cancel)
                            {
                                // Moves RowCount from -1 to 0 for the header line.
                                this.RowCount += 1;

                                // Header width, used below to detect data rows that are split
                                // across lines.
                                int tempUnprocessedLinesCount = this.FieldNames.Count;

                                string oneRow = "";

                                string tempUnprocessedLine = "";

                                while (((oneRow = sr.ReadLine()) != null) && (!this.Cancel))
                                {
                                    #region eine Datenzeile... einlesen

                                    #region  wenn bisher noch kein Auffangstring für Datenzeilenreste existierte...
                                    // Only a line that starts a new logical row is counted;
                                    // continuation lines are not.
                                    if (tempUnprocessedLine.Length == 0)
                                    {
                                        #region Zeilenzähler fortschreiben
                                        this.RowCount += 1;
                                        #endregion
                                    }
                                        #region anderenfales, Rest aus dem Puffer der eben gelesenenen Zeile voranstellen (CR bleibt erhalten)
                                    else
                                    {
                                        // The line break stays inside the joined text; since it is
                                        // not the separator, the last field of the held part and
                                        // the first field of the new line become one field.
                                        oneRow = tempUnprocessedLine + "\n" + oneRow;
                                    }
                                    #endregion
                                    #endregion

                                    try
                                    {
                                        int thisLength = this.FieldValues(oneRow, 0, 0).Length;

                                        // Holds a line back when it has more than three fields
                                        // fewer than the header and more input follows, or when it
                                        // is empty. Example: with 10 header fields, a line of 5
                                        // fields is held (5 < 7), and the next line of 6 fields is
                                        // joined into 5 + 6 - 1 = 10 fields and processed. An
                                        // empty held line is an empty buffer, so with five or more
                                        // header fields empty lines are skipped; at end of file a
                                        // short line is processed as it is.
                                        if ((thisLength < tempUnprocessedLinesCount - 3) && ((sr.Peek() >= 0) || (oneRow.Length == 0)))
                                        {
                                            tempUnprocessedLine = oneRow;
                                        }
                                        else
                                        {
                                            tempUnprocessedLine = "";

                                            #region Adresse auslesen und, wenn vorhanden, in die Datenbank schreiben
                                            // GetData may throw; the catch below then asks whether
                                            // to go on with the next line.
                                            JcNameValueCollection vars = this.GetData(oneRow);

                                            if (vars.Count > 0)
                                            {
                                                this.SaveRow(vars);

                                                if (!this.Cancel)
                                                {
                                                    JcContext.SetStatus(this.RowCount.ToString() + " Datensätze eingelesen, " + this.RowCountSaved.ToString() + " gespeichert");
                                                }
                                            }

                                            #endregion
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // The message names the logical row number; Cancel ends
                                        // the loop, OK continues with the next line.
                                        if (JcContext.MessageBoxOkCancelWarning("Problem beim Verarbeiten der Quell-Zeile Nr." + this.RowCount.ToString() + "\n" + e.Message + "\n\nDennoch fortsetzen?") != DialogResult.OK)
                                        {
                                            this.Cancel = true;
                                        }
                                    }

                                    #endregion
                                }

                                if (this.Cancel)
                                {
                                    JcContext.SetStatus("Abgebrochen");
                                }
                            }
                            this.FinaliseImport();
                        }
                    }
                }
            }
            catch (JcException e)
            {
                // Only reached from steps outside the row loop, since errors in single rows are
                // caught inside it.
                this.Cancel = true;

                JcContext.MessageBoxOkWarning(e.FullMessage);
            }
            catch (Exception e)
            {
                this.Cancel = true;
                throw new JcException(JcErrorLevel.Error, "Fehler beim CSV-Import", e);

            }
            finally
            {
                #region File wieder schließen

                if (sr != null)
                {
                    sr.Close();
                }
                #endregion
            }
		}

		#region Convert-Routinen
		/// <summary>
		/// Returns defVal for null or empty input, otherwise the trimmed text with all single and
		/// double quotes removed, e.g. "  'abc' " becomes abc. A string of blanks only is not
		/// empty, so it yields an empty string rather than defVal.
		/// </summary>
		protected string ToStringString(string s, string defVal)
        {
            string result = defVal;

            if (s != null)
            {
                if (s.Length > 0)
                {
                    result = s.Trim().Replace("'", "");
                    result = result.Replace("\"", "");
                }
            }

            return result;
        }

        /// <summary>
        /// Checks that s parses as Int32 and returns s itself rather than the parsed number; null
        /// or empty yields defVal as text. Text that is not numeric or lies outside the Int32 range
        /// throws a warning JcException.
        /// </summary>
        protected string ToIntString(string s, int defVal)
        {
            string result = defVal.ToString();

            if (s != null)
            {
                if (s.Length > 0)
                {
                    try
                    {
                        Convert.ToInt32(s);
                        result = s.ToString();
                    }
                    catch (Exception e)
                    {
                        throw new JcException(JcErrorLevel.Warning, "Der Wert " + s + " konnte nicht in eine ganze Zahl konvertiert werden\n" + e.Message);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Parses with the number format of the named culture, e.g. "1,5" gives 1.5 under de-DE but
        /// 15 under en-US, where the comma is a group separator. An unknown culture name or
        /// unparsable text throws a warning JcException; null or empty returns defVal.
        /// </summary>
        protected double ToDouble(string s, string cultureString, double defVal)
        {
            double result = defVal;
            
            if ((s == null) || (s.Length == 0))
            {
                return result;
            }

            try
            {
                System.Globalization.NumberFormatInfo nfi=new System.Globalization.CultureInfo(cultureString).NumberFormat;

                result = Convert.ToDouble(s, nfi);
            }
            catch (Exception e)
            {
                throw new JcException(JcErrorLevel.Warning, "Der Wert " + s + " konnte nicht in eine Dezimalzahl konvertiert werden\n" + e.Message);
            }

            return result;
        }

		#endregion

		#endregion
	}
}
