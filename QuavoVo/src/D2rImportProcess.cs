/*
 * Imports one competition, described by an XML document, into a race database over an OLE DB
 * connection. The constructor accepts only race versions 400, 600 and 620 and derives the SQL
 * domain from the version; every SQL text comes from named templates looked up in that domain.
 * Execute reads the single Competition element and asks the user to confirm. It then optionally
 * clears tables and saves the competition, then the Manufacturers, Gliders, Nations, Origins and
 * Pilots sections in that order, and then optional pilot-attribute sections. Save picks insert or
 * update per record by comparing the record's first value with the IDs already stored. A shared
 * Cancel flag, set by a refusal, a declined warning or any exception, stops every later step;
 * per-section counts are collected in resultMessages and shown at the end.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using BelvaRia;

namespace QuavoVo
{
    /// <summary>
    /// Summary description for D2rImportProcess.
    /// </summary>
    public class D2rImportProcess: JcProcess
    {
        #region private members

        /// <summary>
        /// Always one of 400, 600 or 620; the constructor throws for any other value.
        /// </summary>
        private int raceVersion;

        private bool clearDb;
        private bool clearRegions;
        private bool insertOnly;
        private bool importPilotsNumber;
        private bool importPilotsGlider;
        private bool importPilotsOrigin;
        private bool importPilotsAttributes;
        /// <summary>
        /// Keys "liga", "guesi" or "offen"; each value is an int array whose element 0 is the
        /// attribute key and element 1 the attribute-value key, as SaveAttributes reads them.
        /// </summary>
        private JcNameObjectCollection attributeParameters;

        /// <summary>
        /// One line per section that inserted, updated or tagged at least one row; Execute joins
        /// them into the closing message.
        /// </summary>
        private ArrayList resultMessages = new ArrayList();
        private XmlDocument xmlDoc;
        /// <summary>
        /// Stays 0 until the user confirms and the Competition's comPk value is parsed;
        /// InitCompetitionAttributes refuses 0.
        /// </summary>
        private int comPk;
        /// <summary>
        /// Empty means not loaded yet; InitCompetitionAttributes replaces it with four entries the
        /// first time SaveAttributes needs it.
        /// </summary>
        private int[] competitionAttributes = new int[] {};

        /// <summary>
        /// Rebuilt by GetInsertSqlBuilder and GetUpdateSqlBuilder at the start of each Save, and
        /// added to every record's variables before its SQL is built.
        /// </summary>
        private JcNameValueCollection insertVars;
        private JcNameValueCollection updateVars;

        #endregion private members

        /// <summary>
        /// Initializes a new instance of the <see cref="D2rImportProcess"/> class.
        /// Creates a JcProcess object with a Db connection.
        /// </summary>
        public D2rImportProcess(
            int version
            , JcOleDbConnection con
            , XmlDocument xmlDoc
            , bool clearDb
            , bool clearRegions
            , bool insertOnly
            , bool importPilotsNumber
            , bool importPilotsGlider
            , bool importPilotsOrigin
            , bool importPilotsAttributes
            , JcNameObjectCollection attributeParameters
            )
            :base((JcDbConnection)con)
        {
            this.clearDb = clearDb;
            this.clearRegions = clearRegions;
            this.insertOnly = insertOnly;
            this.importPilotsNumber = importPilotsNumber;
            this.importPilotsGlider = importPilotsGlider;
            this.importPilotsOrigin = importPilotsOrigin;
            this.importPilotsAttributes = importPilotsAttributes;
            this.attributeParameters = attributeParameters;
            this.xmlDoc = xmlDoc;

            // Any unsupported version throws here, before raceVersion and SqlDomain are set.
            switch (version)
            {
                case 400:
                case 600:
                case 620:
                    break;
                default:
                    throw new JcException(
                        JcErrorLevel.FatalNoReport
                        , "Race Version " + version.ToString() + " wird nicht unterstützt.");
            }
            
            this.raceVersion = version;
            // For example, version 600 gives the domain "QuavoVo600", so "insert_pilots" resolves
            // to that version's template.
            this.SqlDomain = "QuavoVo" + raceVersion.ToString();
        }

        public override void Execute()
        {
            try
            {
                if (this.xmlDoc == null)
                {
                    throw new JcException(
                        JcErrorLevel.FatalNoReport
                        , "Xml Objekt ist nicht initialisiert.");
                }
                XmlElement elements = xmlDoc.DocumentElement;
                XmlNode node = null;
                XmlNodeList nodes = null;

                if (!this.Cancel)
                {
                    // Exactly one Competition element directly under the root is required; zero or
                    // several abort the import through the catch block.
                    nodes = elements.SelectNodes("Competition");
                    if (nodes.Count == 0)
                    {
                        throw new JcException(
                            JcErrorLevel.FatalNoReport
                            , "Der Abschnitt Competition fehlt.");
                    }
                    if (nodes.Count > 1)
                    {
                        throw new JcException(
                            JcErrorLevel.FatalNoReport
                            , "XML enthält mehr als einen Competition Abschnitt.");
                    }

                    // Maps each child element name of Competition to its text; comName feeds the
                    // prompt and comPk is read after confirmation.
                    JcNameValueCollection vars = Variables(nodes[0]);

                    String comName = vars["comName"];
                    string prompt = "Wettkampf " + comName + " importieren?";

                    // The prompt gets one line per active option; the regions line appears only
                    // together with clearDb, the same condition ClearRaceDb uses.
                    if (this.clearDb)
                    {
                        prompt += "\nDie Wettkampf-, Wertungs-, Piloten- und Gerätetabellen werden vorher geleert.";
                        if (this.clearRegions)
                        {
                            prompt += "\nRegionen, Nationen und Turnpoints werden ebenfalls geleert.";
                        }
                    }

                    if (this.insertOnly)
                    {
                        prompt += "\nEs werden nur neue Datensätze angefügt, bestehende Datensätze werden nicht geändert.";
                    }

                    if (this.importPilotsNumber)
                    {
                        prompt += "\nPiloten-Startnummern werden gesetzt.";
                    }

                    if (this.importPilotsGlider)
                    {
                        prompt += "\nGeräte der Piloten werden gesetzt.";
                    }

                    if (this.importPilotsOrigin)
                    {
                        prompt += "\nRegionen (Origins) der Piloten werden gesetzt.";
                    }

                    if (this.importPilotsAttributes)
                    {
                        prompt += "\nPiloten-Attribute werden gesetzt.";
                    }

                    // Declining sets Cancel, so every later section is skipped and no SQL is run.
                    if (JcContext.MessageBoxOkCancelQuestion(prompt) == DialogResult.OK)
                    {
                        // Convert.ToInt32 yields 0 for a missing (null) comPk and throws
                        // FormatException for non-numeric text, which the catch below reports.
                        comPk = Convert.ToInt32(vars["comPk"]);
                        // Lets pending window messages run, such as repainting after the dialog
                        // closes, before the wait cursor is set.
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        
                        if (this.clearDb)
                        {
                            // Tables are emptied before the competition row is written, so the
                            // later ID lookups see only what this import adds.
                            ClearRaceDb();
                        }
                        JcContext.SetStatus("Importiere den Wettkampf ...");
                        Connection.Open();
                        // The Competition nodes themselves are passed, so the competition row is
                        // built from the same variables as vars.
                        Save(nodes, "competitions");
                    }
                    else
                    {
                        this.Cancel = true;
                    }
                }

                // Processed in this fixed order. A missing section asks the user whether to go on,
                // and declining cancels all remaining sections.
                string[] defaultImportObjects = new string[] {"Manufacturers", "Gliders", "Nations", "Origins", "Pilots"};
                foreach (string xmlKey in defaultImportObjects)
                {
                    if (!this.Cancel)
                    {
                        node = elements.SelectSingleNode (xmlKey);
                        if (node == null)
                        {
                            PromptContinue("Der Abschnitt " + xmlKey + " fehlt.");
                        }
                        else
                        {
                            // Each child element of a section is one record for Save.
                            nodes = node.ChildNodes;
                            Cursor.Current = Cursors.WaitCursor;
                            JcContext.SetStatus("Importiere " + xmlKey + " ...");
                            // The key is lowercased, so "Gliders" selects the templates
                            // "insert_gliders", "update_gliders" and "select_gliders_ids".
                            Save(nodes, xmlKey.ToLower());
                        }
                    }
                }

                if (this.importPilotsAttributes && !this.Cancel)
                {
                    foreach (string key in attributeParameters.Keys)
                    {
                        string xmlKey = "";
                        // An unknown key sets Cancel and throws; the outer catch turns that into
                        // an error message.
                        switch (key)
                        {
                            case "liga":
                                xmlKey = "Ligapiloten";
                                break;
                            case "guesi":
                                xmlKey = "GuesiPiloten";
                                break;
                            case "offen":
                                xmlKey = "NichtGuesiPiloten";
                                break;
                            default:
                                this.Cancel = true;
                                throw new JcException(
                                    JcErrorLevel.FatalNoReport
                                    , "Attribut-Parameter Key " + key + " nicht behandelt.");
                        }

                        // Non-empty for every key the switch handles, since the default branch
                        // throws.
                        if (xmlKey.Length > 0)
                        {
                            node = elements.SelectSingleNode(xmlKey);
                            if (node == null)
                            {
                                PromptContinue("Der Abschnitt " + xmlKey + " fehlt.");
                            }
                            else
                            {
                                nodes = node.ChildNodes;
                                Cursor.Current = Cursors.WaitCursor;
                                JcContext.SetStatus("Importiere " + xmlKey + " ...");
                                int[] attributeObject = (int[])attributeParameters[key];
                                // Both keys must be non-zero; otherwise the section is skipped
                                // without a message.
                                if ((attributeObject[0] != 0) && (attributeObject[1] != 0))
                                {
                                    SaveAttributes(nodes, key, attributeObject);
                                }
                            }
                        }

                        // A declined warning inside this iteration stops the remaining attribute
                        // keys.
                        if (this.Cancel)
                        {
                            break;
                        }
                    }
                }

                // The summary is shown only for a run that was not cancelled. When nothing
                // changed, a plain information message is shown instead.
                if (!this.Cancel)
                {
                    // Start messages
                    if (resultMessages.Count > 0)
                    {
                        string resultMessage = "Import abgeschlossen:" + "\n";
                        foreach (object message in resultMessages)
                        {
                            resultMessage += message.ToString() + "\n";
                        }
                        JcContext.MessageBoxOkInformation(resultMessage);
                    }
                    else
                    {
                        JcContext.MessageBoxOkInformation("Nichts geändert.");
                    }
                    // End messages
                }
            }
            catch (Exception e)
            {
                // Marking the run cancelled also tells OnButtonOkClicked in the app window not to
                // save the options.
                this.Cancel = true;
                string exceptionMessage = "Problem beim Import." + "\n";
                if (e is JcException)
                {
                    exceptionMessage += ((JcException)e).FullMessage;
                }
                else
                {
                    exceptionMessage += e.Message;
                }
                JcContext.MessageBoxOkError(exceptionMessage);
            }
            finally
            {
                // Runs on every path, including a refused prompt or an early throw where
                // Connection.Open was never reached.
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                if (!this.Cancel)
                {
                    JcContext.SetStatus("Daten importiert.");
                }
                else
                {
                    JcContext.SetStatus("Abgebrochen.");
                }
            }
        }

        #region private methods

        /// <summary>
        /// Runs the "clear_tables" batch, plus "clear_regions" only when both flags are set.
        /// </summary>
        private void ClearRaceDb()
        {
            if (this.clearDb)
            {
                this.RunSqlBatch("clear_tables", new JcNameValueCollection(), true);
                if (this.clearRegions)
                {
                    this.RunSqlBatch("clear_regions", new JcNameValueCollection(), true);
                }
            }
        }

        /// <summary>
        /// Returns true on OK. On Cancel it sets the Cancel flag, so callers that ignore the return
        /// value still stop at their next Cancel check.
        /// </summary>
        private bool PromptContinue(string msg)
        {
            msg += "\nTrotzdem fortsetzen?";
            bool doContinue = (JcContext.MessageBoxOkCancelWarning(msg) == DialogResult.OK);
            if (!doContinue)
            {
                this.Cancel = true;
            }
            return doContinue;
        }

        private string ItemText(string key)
        {
            JcNameValueCollection vars = new JcNameValueCollection();
            return ItemText(key, vars);
        }

        private string ItemText(string key, bool plural)
        {
            JcNameValueCollection vars = new JcNameValueCollection();
            return ItemText(key, vars, plural);
        }

        private string ItemText(string key, JcNameValueCollection vars)
        {
            return ItemText(key, vars, false);
        }

        /// <summary>
        /// Builds the label used in messages. The singular form appends the value of one field, for
        /// example "nations" with natName "Austria" gives "Nation Austria". A pilot gives "Pilot
        /// &lt;last&gt;, &lt;first&gt;" from whichever names are present. The plural form appends
        /// nothing. The three attribute keys return the same text in both forms, and an unknown key
        /// throws.
        /// </summary>
        private string ItemText(string key, JcNameValueCollection vars, bool plural)
        {
            string itemText = "";
            string prompt = "";
            switch (key)
            {
                case "competitions":
                    if (plural)
                    {
                        itemText = "Wettkämpfe";
                        break;
                    }
                    itemText = "Wettkampf"; prompt = "comName"; break;
                case "manufacturers":
                    if (plural)
                    {
                        itemText = "Hersteller";
                        break;
                    }
                    itemText = "Hersteller"; prompt = "manName"; break;
                case "gliders":
                    if (plural)
                    {
                        itemText = "Geräte";
                        break;
                    }
                    itemText = "Gerät"; prompt = "manName"; break;
                case "nations":
                    if (plural)
                    {
                        itemText = "Nationen";
                        break;
                    }
                    itemText = "Nation"; prompt = "natName"; break;
                case "origins":
                    if (plural)
                    {
                        itemText = "Origins";
                        break;
                    }
                    itemText = "Origin"; prompt = "oriRegion"; break;
                case "pilots":
                    if (plural)
                    {
                        itemText = "Piloten";
                        break;
                    }
                    itemText = "Pilot";
                    if (vars["pilLastName"] != null)
                    {
                        itemText += " " + vars["pilLastName"];
                    }
                    if (vars["pilFirstName"] != null)
                    {
                        itemText += ", " + vars["pilFirstName"];
                    }

                    break;
                case "liga":
                    itemText = "Liga-Piloten";
                    break;
                case "guesi":
                    itemText = "Gütesiegel-Piloten";
                    break;
                case "offen":
                    itemText = "Nicht-Gütesiegel-Piloten";
                    break;
                default:
                    throw new JcException(
                        JcErrorLevel.FatalNoReport
                        , "Kein ItemText für " + key + " definiert.");
            }

            // prompt is empty for plural labels, pilots and attribute keys, so no value is
            // appended for them.
            if (prompt.Length > 0 && vars[prompt] != null)
            {
                itemText += " " + vars[prompt];
            }

            return itemText;
        }

        /// <summary>
        /// Resets insertVars. For pilots, each optional column gets either its SQL fragment from
        /// the domain or the literal "NULL,", so the insert template has a value for that slot
        /// either way.
        /// </summary>
        private JcSqlTextBuilder GetInsertSqlBuilder(string key)
        {
            insertVars = new JcNameValueCollection();
            JcSqlTextBuilder insbld =  JcContext.SqlCollection.Builder("insert_" + key, this.SqlDomain);
            if (key == "pilots")
            {
                // Startnummer
                string numberStr = "NULL,";
                if (this.importPilotsNumber)
                {
                    JcSqlTextBuilder numberbld =  JcContext.SqlCollection.Builder("insert_pilots_number", this.SqlDomain);
                    numberStr = numberbld.ToString();
                }
                insertVars.Add("SqlNumber", numberStr);

                // Gerät
                string gliderStr = "NULL,";
                if (this.importPilotsGlider)
                {
                    JcSqlTextBuilder gliderbld =  JcContext.SqlCollection.Builder("insert_pilots_glider", this.SqlDomain);
                    gliderStr = gliderbld.ToString();
                }
                insertVars.Add("SqlGlider", gliderStr);

                // Origin
                string originStr = "NULL,";
                if (this.importPilotsOrigin)
                {
                    JcSqlTextBuilder originbld =  JcContext.SqlCollection.Builder("insert_pilots_origin", this.SqlDomain);
                    originStr = originbld.ToString();
                }
                insertVars.Add("SqlOrigin", originStr);
            }
            return insbld;
        }

        /// <summary>
        /// Returns null when insertOnly is set, so Save skips records that already exist. For
        /// pilots, a disabled option becomes an empty fragment, so the update leaves that column
        /// out.
        /// </summary>
        private JcSqlTextBuilder GetUpdateSqlBuilder(string key)
        {
            updateVars = new JcNameValueCollection();
            JcSqlTextBuilder updatebld = null;
            if (!this.insertOnly)
            {
                updatebld =  JcContext.SqlCollection.Builder("update_" + key, this.SqlDomain);
                if (key == "pilots")
                {

                    // Startnummer
                    string numberStr = "";
                    if (this.importPilotsNumber)
                    {
                        JcSqlTextBuilder numberbld =  JcContext.SqlCollection.Builder("update_pilots_number", this.SqlDomain);
                        numberStr = numberbld.ToString();
                    }
                    updateVars.Add("SqlNumber", numberStr);

                    // Gerät
                    string gliderStr = "";
                    if (this.importPilotsGlider)
                    {
                        JcSqlTextBuilder gliderbld =  JcContext.SqlCollection.Builder("update_pilots_glider", this.SqlDomain);
                        gliderStr = gliderbld.ToString();
                    }
                    updateVars.Add("SqlGlider", gliderStr);

                    // Origin
                    string originStr = "";
                    if (this.importPilotsOrigin)
                    {
                        JcSqlTextBuilder originbld =  JcContext.SqlCollection.Builder("update_pilots_origin", this.SqlDomain);
                        originStr = originbld.ToString();
                    }
                    updateVars.Add("SqlOrigin", originStr);
                }
            }
            return updatebld;
        }

        /// <summary>
        /// Writes every child of nodes as one row. A record whose first value is among the stored
        /// IDs is updated and any other is inserted. For example, with stored IDs "12" and "15", a
        /// node starting with 15 is updated and one starting with 20 is inserted. With insertOnly
        /// set, matching records are skipped and not counted.
        /// </summary>
        private void Save(XmlNodeList nodes, string key)
        {
            JcSqlTextBuilder insbld = GetInsertSqlBuilder(key);
            JcSqlTextBuilder updatebld = GetUpdateSqlBuilder(key);
            // IDs come back as strings so they compare directly with the XML text.
            ArrayList existIds = existingIds(key);
            int numNew = 0;
            int numUpdated = 0;

            // An empty table skips the lookup and inserts every record.
            bool ignoreExisting = existIds.Count > 0;

            foreach(System.Xml.XmlNode node in nodes)
            {
                JcSqlTextBuilder bld = null;
                JcNameValueCollection nodeVars = Variables(node);             
                // A node without children yields no variables and is skipped.
                if (nodeVars.Count > 0)
                {
                    // nodeVars enthält die Variablen des XML-Objektes, die den Variablen im Textfragment entsprechen

                    string sqlString = "";

                    bool updateRecord = false;
                    if (ignoreExisting)
                    {
                        // The value of the node's first child element is taken as its ID, so the
                        // XML must list the key field first.
                        string id = nodeVars[0];
                        if (existIds.Contains(id))
                        {
                            updateRecord = true;
                        }
                    }

                    if (updateRecord)
                    {
                        if (updatebld != null)
                        {
                            bld = updatebld;
                        }
                    }
                    else if (insbld != null)
                    {
                        bld = insbld;
                    }

                    if (bld != null)
                    {
                        // The node's values are set first, and then the SqlNumber, SqlGlider and
                        // SqlOrigin fragments are added to them for the chosen statement.
                        bld.Variables = nodeVars;

                        if (updateRecord)
                        {
                            foreach (string keyName in updateVars)
                            {
                                bld.Variables.Add(keyName, (string)updateVars[keyName]);
                            }

                        }
                        else
                        {
                            foreach (string keyName in insertVars)
                            {
                                bld.Variables.Add(keyName, (string)insertVars[keyName]);
                            }

                        }

                        sqlString = bld.ToString();

                        try
                        {
                            // A failing row does not stop the section. The user sees the item
                            // label and error; OK continues with the next node and Cancel leaves
                            // the loop with Cancel set.
                            Connection.ExecuteNonQuery(sqlString, true, JcErrorLevel.FatalNoReport);
                            if (updateRecord)
                            {
                                numUpdated++;
                            }
                            else
                            {
                                numNew++;
                            }
                        }
                        catch(Exception e)
                        {
                            string exceptionMessage = "Problem mit " + ItemText(key, nodeVars) + ":" + "\n";
                            if (JcContext.DebugMode)
                            {
                                if (e is JcException)
                                {
                                    exceptionMessage += ((JcException) e).FullMessage;
                                }
                                else
                                {
                                    exceptionMessage += e.Message;
                                }
                            }
                            else
                            {
                                exceptionMessage += e.Message;
                            }
                            if (!PromptContinue(exceptionMessage))
                            {
                                break;
                            }
                        } // try
                    } // if (bld != null)
                } // if recordcount
            } // foreach

            // For example, 3 inserts and 2 updates of pilots add the line "Piloten: 3 angefügt, 2
            // aktualisiert".
            if (!this.Cancel)
            {
                if (numNew > 0 || numUpdated > 0)
                {
                    string resultMessage = "";
                    if (numNew > 0)
                    {
                        resultMessage += numNew.ToString() + " angefügt";
                    }
                    if (numUpdated > 0)
                    {
                        if (resultMessage.Length > 0)
                        {
                            resultMessage += ", ";
                        }

                        resultMessage += numUpdated.ToString() + " aktualisiert";
                    }

                    resultMessage = ItemText(key, true) + ": " + resultMessage;
                    this.resultMessages.Add(resultMessage);
                }
            }
        }

        /// <summary>
        /// Reads the competition's four attribute keys from the first row of
        /// "select_competition_attributes". NULL columns stay 0, and a missing row throws.
        /// </summary>
        private void InitCompetitionAttributes()
        {
            if (comPk == 0)
            {
                throw new JcException(
                    JcErrorLevel.FatalNoReport
                    , "Die ID des Wettkampfes ist nicht gegeben.");
            }
            JcSqlTextBuilder builder = JcContext.SqlCollection.Builder("select_competition_attributes", this.SqlDomain);
            builder.Variables.Add("comPk", comPk.ToString());
            string sql = builder.ToString();

            using(OleDbDataReader dbReader = (OleDbDataReader)this.Connection.ExecuteReader(sql))
            {
                if (dbReader.Read())
                {
                    this.competitionAttributes = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        if (!dbReader.IsDBNull(i))
                        {
                            competitionAttributes[i] = dbReader.GetInt32(i);
                        }
                    }
                }
                else
                {
                    throw new JcException(
                        JcErrorLevel.FatalNoReport
                        , "Der Wettkampf konnte nicht gelesen werden.");
                }
            }
        }

        /// <summary>
        /// Finds which of the competition's four attribute slots holds avaPk and sets that slot's
        /// pilot column to atvaPk for every pilot ID listed under nodes.
        /// </summary>
        private void SaveAttributes(XmlNodeList nodes, string key, int[] pks)
        {
            if (competitionAttributes.Length == 0)
            {
                InitCompetitionAttributes();
            }

            // After a successful InitCompetitionAttributes the array always has four entries,
            // because a failed read throws instead.
            if (competitionAttributes.Length == 4)
            {
                int avaPk = pks[0];
                int atvaPk = pks[1];
                if ((avaPk != 0) && (atvaPk != 0))
                {
                    int numRecords = 0;
                    int attNum = -1;
                    // The first matching slot wins. For example, with attributes {0, 7, 3, 0} and
                    // avaPk 3, i is 2 and the column becomes "avaPk3".
                    for (int i = 0; i < 4; i++)
                    {
                        if (competitionAttributes[i] == avaPk)
                        {
                            attNum = i;
                            break;
                        }
                    }

                    if (attNum < 0)
                    {
                        // When the user continues, no pilots get this attribute, and the summary
                        // below adds nothing because numRecords stays 0.
                        PromptContinue("Das Attribut " + avaPk.ToString() + " ist in der Pilotenkonfiguration des Wettkampfes nicht berücksichtigt.\n" +
                            "Die Attribute für " +  ItemText(key) +  " werden nicht gesetzt.");
                    }
                    else
                    {
                        attNum += 1;
                        string attCol = "avaPk" + attNum.ToString();

                        JcSqlTextBuilder bld = JcContext.SqlCollection.Builder("update_pilot_attribute", this.SqlDomain);
                        bld.Variables.Add("FieldnameAttribute", attCol);
                        bld.Variables.Add("AttributeValue", atvaPk.ToString());

                        foreach(System.Xml.XmlNode node in nodes)
                        {
                            string pilIDGlobal = node.InnerText;
                            // Set replaces the previous node's ID, so each statement targets one
                            // pilot. Single quotes are doubled as in Variables.
                            bld.Variables.Set("pilIDGlobal", pilIDGlobal.Replace("'", "''"));
                            string sqlString = bld.ToString();

                            try
                            {
                                Connection.ExecuteNonQuery(sqlString, true, JcErrorLevel.FatalNoReport);
                                numRecords++;
                            }
                            catch (Exception e)
                            {
                                string exceptionMessage = "Problem beim Aktualisieren von " + ItemText(key) +
                                    " bei Piloten-ID " + pilIDGlobal + ":" + "\n";
                                if (JcContext.DebugMode)
                                {
                                    if (e is JcException)
                                    {
                                        exceptionMessage += ((JcException) e).FullMessage;
                                    }
                                    else
                                    {
                                        exceptionMessage += e.Message;
                                    }
                                }
                                else
                                {
                                    exceptionMessage += e.Message;
                                }
                                if (!PromptContinue(exceptionMessage))
                                {
                                    break;
                                }
                            } // try
                        } // foreach
                    }

                    if (!this.Cancel)
                    {
                        if (numRecords > 0)
                        {
                            // Reads, for example, "12 Liga-Piloten erhielten das Attribut"
                            // followed by the value's stored text.
                            string resultMessage = numRecords + " " + ItemText(key, true) +
                                " erhielten das Attribut " + AttributeValue(atvaPk);

                            this.resultMessages.Add(resultMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the display text for the given key, falling back to "Attributwert" plus the
        /// number when there is no row or the column is NULL.
        /// </summary>
        private string AttributeValue(int avaPk)
        {
            string value = "Attributwert " + avaPk.ToString();

            JcSqlTextBuilder bld = JcContext.SqlCollection.Builder("select_attributevalue", this.SqlDomain);
            bld.Variables.Add("avaPk", avaPk.ToString());
            string sqlString = bld.ToString();

            using(OleDbDataReader dbReader = (OleDbDataReader)this.Connection.ExecuteReader(sqlString))
            {
                if (dbReader.Read())
                {
                    if (!dbReader.IsDBNull(0))
                    {
                        value = dbReader.GetString(0);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Collects the first column of every row from the "select_&lt;key&gt;_ids" template,
        /// converted to strings.
        /// </summary>
        private ArrayList existingIds(string key)
        {
            ArrayList idList = new ArrayList();
            JcSqlTextBuilder bld = JcContext.SqlCollection.Builder("select_" + key + "_ids", this.SqlDomain);
            string sql = bld.ToString();
            using(OleDbDataReader dbReader = (OleDbDataReader)this.Connection.ExecuteReader(sql))
            {
                while (dbReader.Read())
                {
                    object val = dbReader.GetValue(0);
                    idList.Add(val.ToString());
                }
            }
            return idList;
        }


        /// <summary>
        /// Maps each child's name to its inner text, with single quotes doubled as SQL string
        /// literals require; for example O'Neil becomes O''Neil. Duplicate child names are all
        /// passed to Add.
        /// </summary>
        private JcNameValueCollection Variables(XmlNode node)
        {            
            JcNameValueCollection nvc = new JcNameValueCollection();
            XmlNodeList nodes = node.ChildNodes;
            foreach (XmlNode item in nodes)
            {
                string newValue = item.InnerText;
                if (newValue.IndexOf("'") > -1) // ' Strings
                {
                    newValue = newValue.Replace("'", "''");
                }
                nvc.Add(item.Name, newValue);
            }
            return nvc;
        }

        #endregion private methods
    }
}
