/*
 * Wraps one database record as a primary-key value plus a name-to-value collection of its columns,
 * and fills it from an id query, a DataRow, a data reader or an existing collection. Subclasses
 * call InitProperties in every constructor to set the key field, table, SQL key and domain before
 * any loading happens. SourceSql and DeleteSql turn those settings into statements, either through
 * a named SQL builder or by building them from the table name. Copy places a record in the
 * application-wide JcContext.DataObjectContainer, and Paste later reads it back through DragDrop
 * and OnPasteRefresh. The Allow* flags decide which copy, paste and delete menu entries
 * InsertMenuCommand offers for the record.
 */
namespace BelvaRia
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using C1.Win.C1Command;

    public class JcDataClass
    {
        // Fields
        private bool allowCopy = true;
        /// <summary>
        /// Not read by Copy2 in this class; both copy variants are gated by AllowCopy.
        /// </summary>
        private bool allowCopy2 = true;
        private bool allowDelete = true;
        private bool allowEdit = true;
        private bool allowPaste = true;
        /// <summary>
        /// The alternative paste path is off by default, so Paste2 returns false unless a subclass
        /// or caller enables it.
        /// </summary>
        private bool allowPaste2 = false;
        /// <summary>
        /// Stays null until the Connection getter first runs, which then takes the shared
        /// JcContext.DataConnection.
        /// </summary>
        private JcDbConnection connection;
        private string deleteSqlKey = "";
        /// <summary>
        /// -1 marks Id as not yet computed; the Id getter replaces it with 0 or the converted
        /// PkValue on first read.
        /// </summary>
        private long id = -1L;
        /// <summary>
        /// Holds the column values of the loaded record under their column names, and is what the
        /// Get* accessors read from.
        /// </summary>
        private JcNameObjectCollection fields = new JcNameObjectCollection();
        private string pkField = "";
        /// <summary>
        /// Fallback key column used by InitFromDataRow and InitFromCollection when PkField is
        /// absent.
        /// </summary>
        private string pkField2 = "";
        private object pkValue = null;
        private bool refreshParentTreeNode = true;
        private string shortText = "";
        /// <summary>
        /// The UI element showing this record (a JcTreeNode or a JcDbPanel); OnPasteRefresh
        /// refreshes it after a successful paste.
        /// </summary>
        private object sourceObject = null;
        private string sourceSqlKey = "";
        private string sourceTable = "";
        private string sqlDomain = "";
        private string text = "";
        /// <summary>
        /// Part of the identity used by Equals and GetHashCode, so records with the same key but
        /// different tree keys are treated as different.
        /// </summary>
        private string treeNodeObjectKey = "";
        /// <summary>
        /// Default label put in front of the record text in menu captions and in the delete
        /// confirmation.
        /// </summary>
        private string classText = "Objekt";

        // Methods
        public JcDataClass()
        {
            this.InitProperties();
        }

        /// <summary>
        /// Passing a non-null id runs a database query at once through InitFromId, so PkField and
        /// the SQL settings must be in place after InitProperties.
        /// </summary>
        public JcDataClass(object id)
        {
            this.InitProperties();
            if (id != null)
            {
                this.InitFromId(id);
            }
        }

        /// <summary>
        /// Takes the key and every column value from the row; a null row leaves the object empty.
        /// </summary>
        public JcDataClass(DataRow dr)
        {
            this.InitProperties();
            if (dr != null)
            {
                this.InitFromDataRow(dr);
            }
        }

        /// <summary>
        /// Adopts the given collection itself as Fields when it contains the key column.
        /// </summary>
        public JcDataClass(JcNameObjectCollection fields)
        {
            this.InitProperties();
            if (fields != null)
            {
                this.InitFromCollection(fields);
            }
        }

        /// <summary>
        /// Called first in every constructor and before any Init* call, so overrides should set
        /// PkField, SourceTable, SourceSqlKey and SqlDomain here. It runs before the subclass
        /// constructor body, so values assigned there are not yet set when loading starts.
        /// </summary>
        protected virtual void InitProperties()
        {
        }

        // Properties
        public object SourceObject
        {
            get
            {
                return this.sourceObject;
            }
            set
            {
                this.sourceObject = value;
            }
        }
        /// <summary>
        /// Full display text; ToString(false) returns it, and it appears in captions and messages.
        /// </summary>
        protected virtual string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }
        protected virtual string ShortText
        {
            get
            {
                return this.shortText;
            }
            set
            {
                this.shortText = value;
            }
        }
        public virtual string ClassText
        {
            get
            {
                return this.classText;
            }
            set
            {
                this.classText = value;
            }
        }

        /// <summary>
        /// Returns the full text, the same as ToString(false).
        /// </summary>
        public override string ToString()
        {
            return this.ToString(false);
        }

        /// <summary>
        /// With minimal set, ShortText wins unless it is empty; for example, Text "Anlage 12 Nord"
        /// with ShortText "A12" gives "A12" when minimal and the full text otherwise.
        /// </summary>
        public virtual string ToString(bool minimal)
        {
            if (!minimal)
            {
                return this.Text;
            }
            if (this.ShortText == "")
            {
                return this.Text;
            }
            return this.ShortText;
        }


        /// <summary>
        /// Two records match only when both have a non-null PkValue with the same string form and
        /// the same TreeNodeObjectKey. So an int 5 and a long 5 count as equal, and a record with a
        /// null PkValue never equals anything, itself included.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool flag = false;
            if (obj is JcDataClass)
            {
                JcDataClass class2 = (JcDataClass)obj;
                if ((class2.PkValue != null) && (this.PkValue != null) && (class2.PkValue.ToString() == this.PkValue.ToString()) && (class2.TreeNodeObjectKey == this.TreeNodeObjectKey))
                {
                    flag = true;
                }
            }
            return flag;
        }
        /// <summary>
        /// Hashes the concatenation of tree key, key field name and key text, or the constant "0"
        /// when PkValue is null.
        /// </summary>
        public override int GetHashCode()
        {
            string toGet = "0";
            if (PkValue != null)
            {
                toGet = TreeNodeObjectKey + PkField + PkValue.ToString();
            }
            return toGet.GetHashCode();
        }
        /// <summary>
        /// Returns defaultValue when the field lookup yields null or DBNull; otherwise the value's
        /// ToString.
        /// </summary>
        public string GetString(string fieldName, string defaultValue)
        {
            string ret = defaultValue;
            object value = this.Fields[fieldName];
            if (value != null)
            {
                if (value != DBNull.Value)
                {
                    ret = value.ToString();
                }
            }
            return ret;
        }
        /// <summary>
        /// Null or DBNull gives defaultValue. A value that Convert.ToInt64 rejects, such as "abc",
        /// shows a warning naming the field and record and then also returns defaultValue.
        /// </summary>
        public Int64 GetInt64(string fieldName, Int64 defaultValue)
        {
            Int64 ret = defaultValue;
            object value = this.Fields[fieldName];
            if (value != null)
            {
                if (value != DBNull.Value)
                {
                    try
                    {
                        ret = Convert.ToInt64(value);
                    }
                    catch (Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("Wert von " + fieldName + " in \n" + ToString(false) + "\nkonnte nicht zu Int64 umgewandelt werden.\n" + ex.Message);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Same pattern as GetInt64. Convert.ToInt32 also throws on values outside the Int32 range,
        /// such as 3000000000, which then shows a warning and returns defaultValue.
        /// </summary>
        public int GetInt32(string fieldName, int defaultValue)
        {
            int ret = defaultValue;
            object value = this.Fields[fieldName];
            if (value != null)
            {
                if (value != DBNull.Value)
                {
                    try
                    {
                        ret = Convert.ToInt32(value);
                    }
                    catch (Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("Wert von " + fieldName + " in \n" + ToString(false) + "\nkonnte nicht zu Int32 umgewandelt werden.\n" + ex.Message);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Convert.ToBoolean accepts the strings "True" and "False" and numbers (non-zero gives
        /// true), but a string like "1" fails, which leads to a warning and defaultValue.
        /// </summary>
        public bool GetBoolean(string fieldName, bool defaultValue)
        {
            bool ret = defaultValue;
            object value = this.Fields[fieldName];
            if (value != null)
            {
                if (value != DBNull.Value)
                {
                    try
                    {
                        ret = Convert.ToBoolean(value);
                    }
                    catch (Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("Wert von " + fieldName + " in \n" + ToString(false) + "\nkonnte nicht zu Boolean umgewandelt werden.\n" + ex.Message);
                    }
                }
            }
            return ret;
        }
        public double GetDouble(string fieldName, double defaultValue)
        {
            double ret = defaultValue;
            object value = this.Fields[fieldName];
            if (value != null)
            {
                if (value != DBNull.Value)
                {
                    try
                    {
                        ret = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("Wert von " + fieldName + " in \n" + ToString(false) + "\nkonnte nicht zu Double umgewandelt werden.\n" + ex.Message);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns object rather than DateTime so that callers can pass null as the default for a
        /// missing date; a successful conversion returns a boxed DateTime.
        /// </summary>
        public object GetDateTime(string fieldName, object defaultValue)
        {
            object ret = defaultValue;
            object value = this.Fields[fieldName];
            if (value != null)
            {
                if (value != DBNull.Value)
                {
                    try
                    {
                        ret = Convert.ToDateTime(value);
                    }
                    catch (Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("Wert von " + fieldName + " in \n" + ToString(false) + "\nkonnte nicht zu DateTime umgewandelt werden.\n" + ex.Message);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Checked by InsertMenuCommand before the delete entry is offered; Delete itself does not
        /// read it.
        /// </summary>
        public virtual bool AllowDelete
        {
            get
            {
                return this.allowDelete;
            }
            set
            {
                this.allowDelete = value;
            }
        }
        public virtual bool AllowEdit
        {
            get
            {
                return this.allowEdit;
            }
            set
            {
                this.allowEdit = value;
            }
        }
        public virtual bool AllowCopy
        {
            get
            {
                return this.allowCopy;
            }
            set
            {
                this.allowCopy = value;
            }
        }
        public virtual bool AllowCopy2
        {
            get
            {
                return this.allowCopy2;
            }
            set
            {
                this.allowCopy2 = value;
            }
        }
        public virtual bool AllowPaste
        {
            get
            {
                return this.allowPaste;
            }
            set
            {
                this.allowPaste = value;
            }
        }
        public virtual bool AllowPaste2
        {
            get
            {
                return this.allowPaste2;
            }
            set
            {
                this.allowPaste2 = value;
            }
        }
        /// <summary>
        /// Name of the key column; SourceSql, DeleteSql and every Init* method need it, and the SQL
        /// methods throw when it is empty.
        /// </summary>
        public string PkField
        {
            get
            {
                return this.pkField;
            }
            set
            {
                this.pkField = value;
            }
        }
        public string PkField2
        {
            get
            {
                return this.pkField2;
            }
            set
            {
                this.pkField2 = value;
            }
        }
        public object PkValue
        {
            get
            {
                return this.pkValue;
            }
            set
            {
                this.pkValue = value;
            }
        }
        /// <summary>
        /// The setter swaps the whole collection; InitFromCollection uses it to adopt the caller's
        /// collection.
        /// </summary>
        public JcNameObjectCollection Fields
        {
            get
            {
                return this.fields;
            }
            set
            {
                this.fields = value;
            }
        }
        /// <summary>
        /// Domain used to look up named SQL in JcContext.SqlCollection; required whenever a SQL key
        /// is set.
        /// </summary>
        public virtual string SqlDomain
        {
            get
            {
                return this.sqlDomain;
            }
            set
            {
                this.sqlDomain = value;
            }
        }
        public string SourceTable
        {
            get
            {
                return this.sourceTable;
            }
            set
            {
                this.sourceTable = value;
            }
        }
        public string SourceSqlKey
        {
            get
            {
                return this.sourceSqlKey;
            }
            set
            {
                this.sourceSqlKey = value;
            }
        }
        /// <summary>
        /// A SourceSqlKey takes precedence over SourceTable. The named builder gets the variable
        /// "Id"; otherwise the text is formed directly, e.g. table "Kunde", PkField "KundeId" and
        /// id 7 give "SELECT * FROM Kunde WHERE KundeId=7". The id is inserted as text without
        /// quotes, and a null id throws on ToString.
        /// </summary>
        public string SourceSql(object id)
        {
            string toRet = "";

            string table = this.SourceTable;
            string key = this.SourceSqlKey;
            string domain = this.SqlDomain;
            string pkField = this.PkField;

            // The key field is required even on the SQL-key path, where it is not part of the
            // generated text.
            if (pkField == "")
            {
                throw new JcException(JcErrorLevel.Error, "Pk-Feldname der Datenklasse nicht definiert!");
            }
            if (key != "")
            {
                if (domain == "")
                {
                    throw new JcException(JcErrorLevel.Error, "SQL-Domain der Datenklasse nicht definiert!");
                }

                JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, domain);
                builder.Variables.Add("Id", id.ToString());
                toRet = builder.ToString();
            }
            else if (table != "")
            {
                toRet = "SELECT * FROM " + table + " WHERE " + pkField + "=" + id.ToString();
            }
            else
            {
                throw new JcException(JcErrorLevel.Error, "Datenklasse kann nicht initialisiert werden, da weder Table noch SQL-Key definiert sind.");
            }
            return toRet;
        }
        /// <summary>
        /// Named delete statement; when set, it takes precedence over a table-based DELETE in
        /// DeleteSql.
        /// </summary>
        public string DeleteSqlKey
        {
            get
            {
                return this.deleteSqlKey;
            }
            set
            {
                this.deleteSqlKey = value;
            }
        }
        /// <summary>
        /// Supplies the builder variables for DeleteSql; the base adds "Id" from PkValue only when
        /// PkValue is set, and overrides can add more variables for their statements.
        /// </summary>
        protected virtual JcNameValueCollection DeleteSqlVariables()
        {
            JcNameValueCollection jcNameValueCollection = new JcNameValueCollection();
            if (this.PkValue != null)
            {
                jcNameValueCollection.Add("Id", this.PkValue.ToString());
            }
            return jcNameValueCollection;
        }
        /// <summary>
        /// On the key path, the variables come from DeleteSqlVariables, which reads PkValue rather
        /// than the id argument; the id argument is used only for the table-based DELETE.
        /// </summary>
        public string DeleteSql(object id)
        {
            string toRet = "";

            string table = this.SourceTable;
            string key = this.DeleteSqlKey;
            string domain = this.SqlDomain;
            string pkField = this.PkField;

            if (pkField == "")
            {
                throw new JcException(JcErrorLevel.Error, "Pk-Feldname der Datenklasse nicht definiert!");
            }
            if (key != "")
            {
                if (domain == "")
                {
                    throw new JcException(JcErrorLevel.Error, "SQL-Domain der Datenklasse nicht definiert!");
                }

                JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, domain);
                // Replaces the builder's variable collection instead of adding to it.
                builder.Variables = this.DeleteSqlVariables();
                toRet = builder.ToString();
            }
            else
            {
                if (table == "")
                {
                    throw new JcException(JcErrorLevel.Error, "Weder DeleteSqlKey noch SourceTable der Datenklasse definiert!");
                }
                toRet = "DELETE FROM " + table + " WHERE " + pkField + "=" + id.ToString();
            }
            return toRet;
        }
        /// <summary>
        /// Computed once and cached: a null PkValue gives 0, otherwise Convert.ToInt64 of it, so
        /// "42" gives 42. Later changes to PkValue are not reflected, and a non-numeric key throws
        /// on first read.
        /// </summary>
        public virtual long Id
        {
            get
            {
                if (this.id == -1L)
                {
                    this.id = 0L;
                    if (this.PkValue != null)
                    {
                        this.id = Convert.ToInt64(this.PkValue);
                    }
                }
                return this.id;
            }
        }

        /// <summary>
        /// A null id only clears PkValue. Otherwise the SourceSql query runs and only the first
        /// returned row is loaded. When no row comes back, Fields and PkValue keep their earlier
        /// contents.
        /// </summary>
        public virtual void InitFromId(object id)
        {
            if (id == null)
            {
                this.PkValue = null;
            }
            else
            {
                string sql = SourceSql(id);
                if (sql != "")
                {
                    JcDbConnection connection = Connection;
                    connection.Open();
                    try
                    {
                        using (IDataReader reader = connection.ExecuteReader(sql))
                        {
                            if (reader.Read())
                            {
                                this.InitFromDataReader(reader);
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when the query or InitFromDataReader throws, so the connection
                        // is not left open.
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to PkField2 when the table has no PkField column, and throws if neither
        /// exists. Column values are added to the existing Fields without clearing them first,
        /// unlike InitFromDataReader.
        /// </summary>
        public virtual void InitFromDataRow(DataRow dr)
        {
            if (dr != null)
            {
                string pkField = this.PkField;
                if (dr.Table.Columns.IndexOf(pkField) < 0)
                {
                    pkField = this.PkField2;
                    if (pkField == "")
                    {
                        throw new JcException(JcErrorLevel.Error, "DataRow enthält weder " + this.PkField + " noch ist eine Alternative definiert");
                    }
                    if (dr.Table.Columns.IndexOf(pkField) < 0)
                    {
                        throw new JcException(JcErrorLevel.Error, "DataRow enthält weder " + this.PkField + " noch " + this.PkField2);
                    }
                }
                if (dr[pkField] != null)
                {
                    this.PkValue = dr[pkField];
                    foreach (DataColumn column in dr.Table.Columns)
                    {
                        string columnName = column.ColumnName;
                        this.Fields.Add(columnName, dr[columnName]);
                    }
                }
            }
        }

        /// <summary>
        /// Tries PkField first, then PkField2. The collection is adopted by reference, so changes
        /// made through either reference are seen by both. When neither key is present, the object
        /// stays as it was.
        /// </summary>
        public virtual void InitFromCollection(JcNameObjectCollection fields)
        {
            if (fields != null)
            {
                if (fields[this.PkField] != null)
                {
                    this.PkValue = fields[this.PkField];
                    this.Fields = fields;
                }
                else if (fields[this.PkField2] != null)
                {
                    this.PkValue = fields[this.PkField2];
                    this.Fields = fields;
                }
            }
        }

        /// <summary>
        /// Clears Fields and copies the reader's current row; the caller must have called Read.
        /// PkValue is set only when a column name matches PkField exactly, otherwise it keeps its
        /// earlier value.
        /// </summary>
        public virtual void InitFromDataReader(IDataReader reader)
        {
            if (reader != null)
            {
                string  pkField = this.PkField;
                JcNameObjectCollection fields = this.Fields;
                fields.Clear();
                for (int itField = 0; itField < reader.FieldCount; itField++)
                {
                    string name = reader.GetName(itField);
                    object value = reader.GetValue(itField);
                    if (name == pkField)
                    {
                        this.PkValue = value;
                    }
                    fields.Add(name, value);
                }
            }
        }

        /// <summary>
        /// Returns -1 when PkValue is null, when the user cancels the confirmation, or when a
        /// JcException is caught. Otherwise it returns the last entry of the batch result list,
        /// cast to int.
        /// </summary>
        public virtual int Delete()
        {
            int numRowsAffected = -1; 
            if(PkValue != null)
            {
                string sql = DeleteSql(PkValue);
                if (sql.Length > 0)
                {
                    try
                    {
                        JcDbConnection connection = this.Connection;
                        // Asks for confirmation before any statement runs; the question is built
                        // from ClassText and the full text.
                        if (JcContext.MessageBoxOkCancelQuestion("Wollen Sie " + ClassText + " " + ToString(false) + " wirklich löschen?") == DialogResult.OK)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            ArrayList list = connection.ExecuteNonQueryBatch(sql, JcErrorLevel.Warning, true);
                            numRowsAffected = (int)list[list.Count - 1];
                        }
                    }
                    catch (JcException exc)
                    {
                        JcContext.MessageBoxOkWarning(exc.FullMessage);
                    }
                    finally
                    {
                        // The cursor is reset whether or not the delete ran or failed.
                        Cursor.Current = Cursors.Default;
                    }
                }
                else
                {
                    JcContext.MessageBoxOkWarning("Für das Objekt " + ToString() + " ist kein delete-SQL definiert");
                }
            }
            return numRowsAffected;
        }

        /// <summary>
        /// The base returns this record when AllowCopy is set; overrides can return a different
        /// record to place on the clipboard.
        /// </summary>
        protected virtual JcDataClass ObjectToCopy()
        {
            JcDataClass objctToCopy = null;
            if (AllowCopy)
            {
                objctToCopy = this;
            }
            return objctToCopy;
        }

        /// <summary>
        /// The base always returns null, so Copy2 puts nothing on the clipboard unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual JcDataClass ObjectToCopy2()
        {
            JcDataClass objctToCopy = null;
            return objctToCopy;
        }

        /// <summary>
        /// Both variants require AllowCopy. On success the shared JcContext.DataObjectContainer is
        /// replaced, and the sourceParent is kept so that the later paste can refresh where the
        /// object came from.
        /// </summary>
        protected bool Copy(bool alternative, object sourceParent)
        {
            bool copyOk = false;
            if (this.AllowCopy)
            {
                JcDataClass dataObjectToCopy = !alternative ? this.ObjectToCopy() : this.ObjectToCopy2();
                if (dataObjectToCopy != null)
                {
                    JcContext.DataObjectContainer = new JcDataObjectContainer(dataObjectToCopy);
                    if (sourceParent != null)
                    {
                        JcContext.DataObjectContainer.SourceParent = sourceParent;
                    }
                    copyOk = true;
                }
            }
            return copyOk;
        }
        public bool Copy(object sourceParent)
        {
            bool copyOk = false;
            copyOk = Copy(false, sourceParent);
            return copyOk;
        }
        public bool Copy2(object sourceParent)
        {
            bool copyOk = false;
            copyOk = this.Copy(true, sourceParent);
            return copyOk;
        }
        /// <summary>
        /// Hands over the clipboard record only when AllowPaste is set; overrides can refuse or
        /// substitute a record.
        /// </summary>
        protected virtual JcDataClass ObjectToPaste(JcDataObjectContainer containerToPaste)
        {
            JcDataClass objctToPaste = null;
            if (this.AllowPaste)
            {
                if (containerToPaste != null)
                {
                    objctToPaste = containerToPaste.DataObject;
                }
            }
            return objctToPaste;
        }

        protected virtual JcDataClass ObjectToPaste2(JcDataObjectContainer containerToPaste)
        {
            JcDataClass objctToPaste = null;
            if (this.AllowPaste2)
            {
                if (containerToPaste != null)
                {
                    objctToPaste = containerToPaste.DataObject;
                }
            }
            return objctToPaste;
        }

        public bool Paste(JcDataObjectContainer containerToPaste)
        {
            return this.Paste(containerToPaste, DragDropEffects.Copy);
        }
        /// <summary>
        /// The default effect is Copy when none is given. AllowPaste is checked here and again in
        /// ObjectToPaste.
        /// </summary>
        public bool Paste(JcDataObjectContainer containerToPaste, DragDropEffects effect)
        {
            return this.AllowPaste && this.Paste(false, containerToPaste, effect);
        }

        public bool Paste2(JcDataObjectContainer containerToPaste)
        {
            return this.Paste2(containerToPaste, DragDropEffects.Copy);
        }
        public bool Paste2(JcDataObjectContainer containerToPaste, DragDropEffects effect)
        {
            return this.AllowPaste2 && this.Paste(true, containerToPaste, effect);
        }
        /// <summary>
        /// Chooses the normal or the alternative paste source, lets DragDrop do the actual work,
        /// and refreshes the UI only when DragDrop reports success. With the base DragDrop, which
        /// always returns false, nothing is refreshed.
        /// </summary>
        protected bool Paste(bool alternative, JcDataObjectContainer containerToPaste, DragDropEffects effect)
        {
            bool pasteOk = false;
            if (containerToPaste != null)
            {
                JcDataClass dataObjectToPaste = !alternative ? this.ObjectToPaste(containerToPaste) : this.ObjectToPaste2(containerToPaste);
                if (dataObjectToPaste != null)
                {
                    pasteOk = this.DragDrop(dataObjectToPaste, effect);
                    if (pasteOk)
                    {
                        this.OnPasteRefresh(containerToPaste.SourceParent, dataObjectToPaste);
                    }
                }
            }
            return pasteOk;
        }

        /// <summary>
        /// Chooses whether OnPasteRefresh reloads the parent of the target tree node (true, the
        /// default) or only the node itself.
        /// </summary>
        protected virtual bool RefreshParentTreeNode
        {
            get
            {
                return this.refreshParentTreeNode;
            }
            set
            {
                this.refreshParentTreeNode = value;
            }
        }
        /// <summary>
        /// Refreshes the drag source first (its tree parent, or by reloading its panel), then the
        /// target held in SourceObject. Other object types are ignored on both sides.
        /// </summary>
        protected virtual void OnPasteRefresh(object dragSource, object dragDc)
        {
            object target = this.SourceObject;
            if (dragSource is JcTreeNode)
            {
                JcTreeNode sourceNode = (JcTreeNode) dragSource;
                ((JcTreeView)(object)sourceNode.TreeView).RefreshParentNode(sourceNode);
            }
            else if (dragSource is JcDbPanel)
            {
                ((JcDbPanel) dragSource).LoadData();
            }

            if (target is JcTreeNode)
            {
                if (this.RefreshParentTreeNode)
                {
                    JcTreeView treeView = (JcTreeView)(object)((JcTreeNode)target).TreeView;
                    treeView.RefreshParentNode((JcTreeNode)target);
                }
                else
                {
                    ((JcTreeView)(object)((JcTreeNode)target).TreeView).RefreshNode((JcTreeNode)target);
                }
            }
            else if (target is JcDbPanel)
            {
                ((JcDbPanel) target).LoadData();
            }
        }

        /// <summary>
        /// Lazy: the first get takes JcContext.DataConnection, and setting null makes the next get
        /// fetch it again.
        /// </summary>
        public JcDbConnection Connection
        {
            get
            {
                if (this.connection == null)
                {
                    this.connection = JcContext.DataConnection;
                }
                return this.connection;
            }
            set
            {
                this.connection = value;
            }
        }


        /// <summary>
        /// Returns the ArrayList from the batch when executeBatch is set, otherwise the boxed row
        /// count. Returns null if the key is not found in the domain. The connection is closed
        /// even on an exception.
        /// </summary>
        protected object ExecuteSql(string key, JcNameValueCollection vars, bool showComments, bool executeBatch)
        {
            // Resolves the key in this record's SqlDomain, not in a domain passed by the caller.
            object returnValue = null;
            JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, this.SqlDomain);
            if (builder != null)
            {
                builder.Variables = vars;
                string sql = builder.ToString();
                JcDbConnection connection = this.Connection;
                connection.Open();
                try
                {
                    // The batch path passes showComments on; the single-statement path does not
                    // use it.
                    if (executeBatch)
                    {
                        ArrayList list = connection.ExecuteNonQueryBatch(sql, JcErrorLevel.Warning, showComments);
                        return list;
                    }
                    int numRowsAffected = connection.ExecuteNonQuery(sql, true, JcErrorLevel.Warning);
                    return numRowsAffected;
                }
                finally
                {
                    connection.Close();
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Each overload fills in one default: this record's SqlDomain, then the Warning error
        /// level, then the Connection property.
        /// </summary>
        protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments)
        {
            return this.RunSqlBatch(key, vars, showComments, this.SqlDomain);
        }
        protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments, string sqlDomain)
        {
            return this.RunSqlBatch(key, vars, showComments, sqlDomain, JcErrorLevel.Warning);
        }
        protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments, string sqlDomain, JcErrorLevel errorLevel)
        {
            return this.RunSqlBatch(key, vars, showComments, sqlDomain, errorLevel, Connection);
        }
        /// <summary>
        /// Returns an empty list when the key is not found in the domain. It does not open or close
        /// con itself, and exceptions from the batch are rethrown after the cursor has been reset.
        /// </summary>
        protected ArrayList RunSqlBatch(string key, JcNameValueCollection vars, bool showComments, string sqlDomain, JcErrorLevel errorLevel, JcDbConnection con)
        {
            ArrayList liste = new ArrayList();
            JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, sqlDomain);
            if (builder != null)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    builder.Variables = vars;
                    string sql = builder.ToString();
                    liste = con.ExecuteNonQueryBatch(sql, errorLevel, showComments);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            return liste;
        }
        protected object ExecuteScalar(string key, JcNameValueCollection vars, bool showHourglass)
        {
            return this.ExecuteScalar(key, vars, this.SqlDomain, showHourglass);
        }
        /// <summary>
        /// Failures are shown in a message box instead of being thrown, so a null result can mean
        /// that the query returned nothing, that it failed, or that the key was not found.
        /// </summary>
        protected object ExecuteScalar(string key, JcNameValueCollection vars, string sqlDomain, bool showHourglass)
        {
            object returnValue = null;
            ArrayList array1 = new ArrayList();
            JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, sqlDomain);
            if (builder != null)
            {

                if (showHourglass)
                {
                    // The wait cursor is optional here and is reset only when it was set.
                    Cursor.Current = Cursors.WaitCursor;
                }
                builder.Variables = vars;
                string sql = builder.ToString();
                try
                {
                    JcDbConnection connection = this.Connection;
                    returnValue = connection.ExecuteScalar(sql, false, JcErrorLevel.Warning);
                }
                catch (JcException ex)
                {
                    JcContext.MessageBoxJcException(ex);
                }
                catch (Exception ex)
                {
                    JcContext.MessageBoxJcException(new JcException(JcErrorLevel.Error, "", ex), true);
                }
                finally
                {
                    if (showHourglass)
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            return returnValue;
        }
        protected IDataReader ExecuteReader(string key, JcNameValueCollection vars)
        {
            string sqlDomain = this.SqlDomain;
            return this.ExecuteReader(key, vars, sqlDomain);
        }
        /// <summary>
        /// Returns null when the key is not found in the domain. The returned reader belongs to the
        /// caller, who must dispose of it; this method does not open the connection.
        /// </summary>
        protected IDataReader ExecuteReader(string key, JcNameValueCollection vars, string sqlDomain)
        {
            IDataReader toRet = null;
            string keyToUse;
            JcSqlTextBuilder builder = JcContext.SqlCollection.Builder(key, sqlDomain);
            if (builder != null)
            {
                builder.Variables = vars;
                keyToUse = builder.ToString();
                toRet = Connection.ExecuteReader(keyToUse);
            }
            return toRet;
        }

        public virtual string TreeNodeObjectKey
        {
            get
            {
                return this.treeNodeObjectKey;
            }
            set
            {
                this.treeNodeObjectKey = value;
            }
        }

        /// <summary>
        /// The base has no parent and returns null.
        /// </summary>
        public virtual JcDataClass ParentObject()
        {
            return null;
        }

        /// <summary>
        /// Offers each command to InsertMenuCommand and returns how many it accepted.
        /// </summary>
        public virtual int InsertMenuCommands(C1CommandMenu mnu, JcC1CommandCollection commands)
        {
            int itemsAdded = 0;
            foreach (C1.Win.C1Command.C1Command cmd in commands)
            {
                if (InsertMenuCommand(mnu, cmd))
                {
                    itemsAdded++;
                }
            }
            return itemsAdded;
        }
        /// <summary>
        /// The delete entry is skipped for a key of "0" and when PkValue is null.
        /// Paste is not offered when the clipboard object equals this record, which prevents
        /// pasting an item onto itself.
        /// </summary>
        public virtual bool InsertMenuCommand(C1CommandMenu mnu, C1.Win.C1Command.C1Command cmd)
        {
            bool bRetVal = false;
            switch (cmd.Name)
            {
                case "c1CommandDeleteNode":
                case "c1CommandDelete":
                    // Comparing with "0" uses the text form, so a key stored as the number 0 is
                    // skipped as well.
                    if ((PkValue != null) && (PkValue.ToString() != "0") && this.AllowDelete)
                    {
                        cmd.Text = this.ClassText + " " + this.ToString(false) + " löschen";
                        JcLib.InsertMenuCommand(mnu, cmd, 0, false);
                        bRetVal = true;
                    }
                    break;


                case "c1CommandCopy":
                    if (this.AllowCopy)
                    {
                        cmd.Text = this.ClassText + " " + this.ToString(false) + " kopieren";
                        JcLib.InsertMenuCommand(mnu, cmd, 0, false);
                        bRetVal = true;
                    }
                    break;

                case "c1CommandPaste":
                    if (this.AllowPaste)
                    {
                        if (JcContext.DataObjectContainer != null)
                        {
                            JcDataClass objectToPaste = JcContext.DataObjectContainer.DataObject;
                            if (objectToPaste != null)
                            {
                                if (!objectToPaste.Equals(this))
                                {
                                    // The caption names the clipboard record, using its ClassText,
                                    // rather than the target record.
                                    cmd.Text = objectToPaste.ClassText + " " + objectToPaste.ToString(false) + " einfügen";
                                    JcLib.InsertMenuCommand(mnu, cmd, 0, false);
                                    bRetVal = true;
                                }
                            }
                        }
                    }
                    break;
            }
            return bRetVal;
        }


        /// <summary>
        /// The base performs no drop. It only tells members of "sysadmins" that the pair of types
        /// has no implementation, and always returns false, which makes Paste fail until a subclass
        /// overrides this.
        /// </summary>
        public virtual bool DragDrop(JcDataClass draggedObject, DragDropEffects effect)
        {
            if (draggedObject != null)
            {
                if (JcContext.CurrentUser.HasPrivilege("sysadmins"))
                {
                    JcContext.MessageBoxOkInformation("Drag & Drop (" + effect.ToString() + ") von \n" +
                        draggedObject.GetType().ToString() + "\nauf\n" +
                        this.GetType().ToString() + "\nist nicht implementiert.");
                }
            }
            return false;
        }
    }
}
