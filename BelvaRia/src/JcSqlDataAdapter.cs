/*
 * Wraps a SqlDataAdapter with saving and loading behaviour driven by flags from JcDataAdapter.
 * Update splits the pending changes of a DataSet into deleted, added and modified subsets, and can
 * ask the user to confirm. It sends the subsets in that order, then merges the results back,
 * reloads through Fill, or rolls back after errors. Fill reloads either one named table or the
 * whole set through a temporary DataSet, rebuilding the select text from WhereClause when one is
 * set. JcContext supplies the default connection, status-bar text and message boxes.
 */
using System;
using System.Data;

using System.Data.SqlClient;


namespace BelvaRia
{
    /// <summary>
    /// Summary description for SqlDataAdapter.
    /// </summary>
    public class JcSqlDataAdapter: JcDataAdapter
    {
        private SqlDataAdapter sqlDataAdapter = null;

        /// <summary>
        /// Without a table name or connection, these default to "" (whole set) and JcContext's
        /// current data connection.
        /// </summary>
        public JcSqlDataAdapter( SqlDataAdapter adapter)
        {
            SqlDataAdapter = adapter;
            InitProperties(adapter, "", JcContext.DataConnection.Connection);
        }
        
        public JcSqlDataAdapter(SqlDataAdapter adapter, string sourceTable)
        {
            SqlDataAdapter = adapter;
            InitProperties( adapter, sourceTable, JcContext.DataConnection.Connection);
        }
    
        public JcSqlDataAdapter(SqlDataAdapter adapter, string sourceTable, IDbConnection connection)
        {
            SqlDataAdapter = adapter;
            InitProperties( adapter, sourceTable, connection);
        }

        /// <summary>
        /// Disposes only the wrapped adapter, if there is one.
        /// </summary>
        public override void Dispose()
        {
            if (sqlDataAdapter != null)
            {
                sqlDataAdapter.Dispose();
            }
        }

        public SqlDataAdapter SqlDataAdapter
        {
            set
            {
                sqlDataAdapter = value;
            }
            get
            {
                return sqlDataAdapter;
            }

        }

        /// <summary>
        /// Only inserts cause a reload through Fill after saving. Deleted and modified rows are
        /// merged back instead.
        /// </summary>
        protected override void InitProperties(IDbDataAdapter adapter, string sourceTable, System.Data.IDbConnection connection)
        {
            base.InitProperties( adapter, sourceTable, connection);
            this.RequeryAfterUpdate = false;
            this.RequeryAfterInsert = true;
            this.RequeryAfterDelete = false;
        }

        public override event System.EventHandler SourceUpdated;

        /// <summary>
        /// Returns the total rows affected. It returns 0 when there is nothing to save or the user
        /// cancels, and -1 when an error is flagged, which also sets HasUpdateErrors.
        /// </summary>
        public override int Update(DataSet dataSet)
        {
            int t_updated = 0;
            this.HasUpdateErrors= false;
            DataSet deletedSet = null;
            DataSet insertedSet = null;
            DataSet updatedSet = null;

            SqlDataAdapter adapter = this.SqlDataAdapter;

            // GetChanges returns null when no row is in that state. A disabled kind of change is
            // treated the same way, so its rows are never sent.
            if (this.CanDelete)
                deletedSet = dataSet.GetChanges(DataRowState.Deleted);

            if (this.CanInsert)
                insertedSet = dataSet.GetChanges(DataRowState.Added);

            if (this.CanUpdate)
                updatedSet = dataSet.GetChanges(DataRowState.Modified);

            if ((deletedSet != null) || (insertedSet != null) || (updatedSet != null))
            {

                System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.OK;
                if (this.PromptUser)
                {
                    // The question lists only the kinds of change whose prompt flag is set. For
                    // example, modified rows plus added rows ask "Geänderte Daten speichern und
                    // neue Daten anfügen?".
                    string options = "";
                    if ((deletedSet !=  null) && this.PromptUserDelete)
                    {
                        options += options.Length ==0? "Daten löschen": "";
                    }
                    if ((updatedSet != null) && this.PromptUserUpdate)
                    {
                        options += (options.Length == 0) ? "Geänderte Daten speichern" : " und geänderte Daten speichen";
                    }
                    if ((insertedSet != null) && this.PromptUserInsert)
                    {
                        options += (options.Length == 0) ? "Neue Daten anfügen" : " und neue Daten anfügen";
                    }
                    // If no flagged kind of change is pending, nobody is asked and result stays
                    // OK.
                    if (options.Length > 0)
                    {
                        result = JcContext.MessageBoxOkCancelQuestion(options + "?");
                    }
                }
                // Cancelling rejects every pending change in the DataSet, and 0 is returned.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Problem exceptions
                    bool sqlError = false;
                    bool requery = false;
                    try
                    {
                        // Air bag for user defined data provider exceptions
                        int x = 0;
                        try
                        {
                            JcContext.SetStatus("Änderungen werden übernommen...");
                            x++;
                            // Deletes go first, then inserts, then updates. Each phase has its own
                            // try block, so an error in one phase is reported and the next phase
                            // still runs.
                            if (deletedSet != null)
                            {
                                try
                                {
                                    try
                                    {
                                        t_updated += adapter.Update(deletedSet);
                                        // Merge changes, only if not requerying 
                                        //('requerey' will regenerate the entire
                                        // contents of the DataSet, the same way 
                                        // the Fill method does).
                                        if (!this.RequeryAfterDelete)
                                        {
                                            // Merging the saved subset back updates the original
                                            // rows with their post-save state without a full
                                            // reload.
                                            dataSet.Merge(deletedSet);
                                        }
                                        else
                                        {
                                            requery = true;
                                        }
                                    }
                                    catch (SqlException ex)
                                    {
                                        sqlError = true;
                                        // The wrapped exception carries the delete command text so
                                        // the message box can show the failing SQL. It is caught
                                        // and shown just below.
                                        throw new JcException(JcErrorLevel.Warning, "", ex, this.DataAdapter.DeleteCommand.CommandText);
                                    }
                                    catch (DBConcurrencyException dbcex)
                                    {
                                        // Only users with the sysadmin privilege see a concurrency
                                        // failure on delete. This case does not set sqlError, so
                                        // the later commit or reload still happens.
                                        if (JcContext.CurrentUser.HasPrivilege( "sysadmin"))
                                        {
                                            JcContext.SetStatus(dbcex.Message);
                                            JcContext.MessageBoxOkWarning(dbcex.Message);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        JcContext.SetStatus(ex.Message);
                                        throw new JcException(JcErrorLevel.Error, "Problem bei Delete", ex);
                                    }
                                }
                                catch (JcException ex)
                                {
                                    // Errors from a phase are shown here and not rethrown, so the
                                    // remaining phases continue.
                                    JcContext.MessageBoxOkError(ex.FullMessage);
                                }
                            }
                            x++;
                            if (insertedSet != null)
                            {
                                try
                                {
                                    try
                                    {
                                        t_updated += adapter.Update(insertedSet);
                                        // Merge changes, only if not requerying 
                                        //('requerey' will regenerate the entire
                                        // contents of the DataSet, the same way 
                                        // the Fill method does).
                                        if (!this.RequeryAfterInsert)
                                        {
                                            dataSet.Merge(insertedSet);
                                        }
                                        else
                                        {
                                            // With RequeryAfterInsert set, the subset is not
                                            // merged, and the whole DataSet is reloaded after all
                                            // phases instead.
                                            requery = true;
                                        }
                                    }
                                    catch (SqlException ex)
                                    {
                                        sqlError = true;
                                        throw new JcException(JcErrorLevel.Warning, "", ex, this.DataAdapter.InsertCommand.CommandText);
                                    }
                                    catch (DBConcurrencyException dbcex)
                                    {
                                        // Unlike on delete, a concurrency failure on insert or
                                        // update flags the whole save as failed.
                                        sqlError = true;
                                        JcContext.SetStatus(dbcex.Message);
                                        JcContext.MessageBoxOkWarning(dbcex.Message);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        JcContext.SetStatus(ex.Message);
                                        throw new JcException(JcErrorLevel.Error, "Problem bei Insert", ex);
                                    }
                                }
                                catch (JcException ex)
                                {
                                    JcContext.MessageBoxOkError(ex.FullMessage);
                                }
                            }
                            x++;
                            if (updatedSet != null)
                            {
                                try
                                {
                                    try
                                    {
                                        t_updated += adapter.Update(updatedSet);
                                        // Merge changes, only if not requerying 
                                        //('requerey' will regenerate the entire
                                        // contents of the DataSet, the same way 
                                        // the Fill method does).
                                        if (!this.RequeryAfterUpdate)
                                        {
                                            dataSet.Merge(updatedSet);
                                        }
                                        else
                                        {
                                            requery = true;
                                        }
                                    }
                                    catch (SqlException ex)
                                    {
                                        sqlError = true;
                                        throw new JcException(JcErrorLevel.Warning, "", ex, this.DataAdapter.UpdateCommand.CommandText);
                                    }
                                    catch (DBConcurrencyException dbcex)
                                    {
                                        JcContext.SetStatus(dbcex.Message);
                                        sqlError = true;
                                        // Row[0], the first column of the failing row, is added to
                                        // the message to identify the record.
                                        JcContext.MessageBoxOkWarning(dbcex.Message + "\nDatensatz-ID: " + dbcex.Row[0].ToString());
                                    }
                                    catch (System.Exception ex)
                                    {
                                        JcContext.SetStatus(ex.Message);
                                        throw new JcException(JcErrorLevel.Error, "Problem bei Update", ex);
                                    }
                                }
                                catch (JcException ex)
                                {
                                    JcContext.MessageBoxOkError(ex.FullMessage);
                                }
                            }
                            // Only SqlException and concurrency failures set sqlError. Other
                            // exceptions are shown but still lead to the reload or commit below.
                            if (! sqlError )
                            {
                                if (requery)
                                {
                                    // Fill clears and reloads the table, or the whole set, and
                                    // that also discards the remaining change states.
                                    Fill(dataSet);
                                }
                                else
                                {
                                    // Commit changes, so IsDirty will be false
                                    dataSet.AcceptChanges();
                                }
                                // SourceUpdated is raised only when at least one row was affected.
                                if (t_updated > 0)
                                {
                                    if (SourceUpdated != null)
                                        SourceUpdated(this, new System.EventArgs());
                                    JcContext.SetStatus("Änderungen übernommen");
                                }
                                else
                                {
                                    JcContext.SetStatus("Nichts geändert");
                                }
                            }
                            else
                            {
                                t_updated = -1;
                                this.HasUpdateErrors = true;
                                // Reject changes
                                if (deletedSet != null)
                                {
                                    // On failure, changes are rolled back only when deletes were
                                    // pending. Other failed rows keep their pending state.
                                    dataSet.RejectChanges();
                                }
                                JcContext.SetStatus("Fehler ...");
                            }
                        }

                        catch (SqlException ex)
                        {
                            string message = "";
                            message = "Problem beim Speichern";
                            // Errors that escape the phase handlers are wrapped with the update
                            // command text, whichever phase was running.
                            JcException jcex = new JcException(JcErrorLevel.Error, message, ex, this.DataAdapter.UpdateCommand.CommandText);
                            throw jcex;
                        }
                        catch (JcException ex)
                        {
                            throw ex;
                        }
                        catch (System.Exception ex)
                        {
                            JcContext.SetStatus(ex.Message);
                            throw new JcException(JcErrorLevel.Error, "Allgemeines Problem bei Update", ex);
                        }
                    }

                    // Trap problems arising  in user defined data provider code
                    catch (JcException ex)
                    {
                        // Every JcException that leaves the save block ends here and is shown
                        // instead of being thrown to the caller.
                        JcContext.SetStatus(ex.FullMessage);
                        JcContext.MessageBoxOkError(ex.FullMessage);
                    }
                }
                else
                {
                    // Reject changes
                    dataSet.RejectChanges();
                } // if ok
            }

            return t_updated;
        }


        public override event JcFilterEventHandler FilterRequired;

        public override event System.EventHandler DataSetFilled;

        /// <summary>
        /// Returns the number of rows loaded, or 0 if the query threw a SqlException.
        /// </summary>
        public override int Fill(DataSet dataSet)
        {
            // Turn constraint enforcement off to enable loading child data rows 
            // before parent rows (this removes the need for relations/active key
            // issues etc. when loading a dataset from different tables in 
            // separate loads).
            dataSet.EnforceConstraints= false;
            // With a SourceTable, only that table is emptied, and other tables keep their rows.
            // Otherwise every table is cleared.
            if (this.SourceTable != "")
            {
                dataSet.Tables[this.SourceTable].Clear();
            }
            else
            {
                dataSet.Clear();
            }
            // Rows are loaded into a separate set first and merged afterwards, so a failed merge
            // does not leave a partly loaded target.
            DataSet tempSet = new DataSet(dataSet.DataSetName);
            int recordCount = 0;
            SqlDataAdapter adapter = this.SqlDataAdapter;
            if (WhereClause != null)
            {
                // FilterRequired is raised with the current WhereClause before the select text is
                // rebuilt from SelectBuilder.
                if (FilterRequired != null)
                {
                    FilterRequired(this, new JcFilterEventArgs(WhereClause));
                }
                JcSqlTextBuilder sb = (JcSqlTextBuilder)this.SelectBuilder;
                sb.WhereClause = WhereClause;
                adapter.SelectCommand.CommandText = sb.ToString();
            }

            try
            {
                if (this.SourceTable != "")
                    recordCount = adapter.Fill(tempSet, this.SourceTable);
                else
                    recordCount = adapter.Fill(tempSet);
                try
                {
                    // Merging with preserveChanges false takes the loaded values. Constraints are
                    // switched back on only if the merge succeeds.
                    dataSet.Merge(tempSet, false);
                    dataSet.EnforceConstraints = true;
                }
                catch (System.Exception ex)
                {
                    // A merge or constraint failure is only shown. DataSetFilled is still raised
                    // and the loaded count is still returned.
                    JcContext.MessageBoxOkError(JcContext.ErrorMessage(ex));
                }
                if (this.DataSetFilled != null)
                {
                    this.DataSetFilled(this, new System.EventArgs());
                }
            }
            catch (SqlException ex)
            {
                // A failed query is reported as a warning. recordCount stays 0 and DataSetFilled
                // is not raised.
                JcContext.SetStatus(ex.Message);
                JcContext.MessageBoxOkWarning(ex.Message);
            }
            return recordCount;
        }
    }
}
