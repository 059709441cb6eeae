/*
 * Wraps an OracleDataAdapter to write DataSet changes back and reload data. Update takes the
 * deleted, added and modified rows (each only if allowed) and may ask the user to confirm. It then
 * sends deletes, inserts and updates in that order. Afterwards it either reloads through Fill or
 * accepts the changes, and raises SourceUpdated when rows were affected. Fill can rebuild the
 * select text from WhereClause, loads into a temporary set and merges it into the target. It
 * raises DataSetFilled on success.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Data adapter for Oracle data sources.
	/// </summary>
	public class JcOracleDataAdapter : JcDataAdapter
	{
		private OracleDataAdapter oracleDataAdapter;

		public JcOracleDataAdapter (OracleDataAdapter adapter) 
		{
			OracleDataAdapter = adapter;
			// Without an explicit connection the application-wide JcContext connection is used; an
			// empty sourceTable makes Fill clear and load the whole set.
			InitProperties(adapter, "", JcContext.DataConnection.Connection);
		}

		public JcOracleDataAdapter (OracleDataAdapter adapter, string sourceTable) 
		{
			OracleDataAdapter = adapter;
			InitProperties(adapter, sourceTable, JcContext.DataConnection.Connection);
		}

		public JcOracleDataAdapter (OracleDataAdapter adapter, string sourceTable, IDbConnection connection) 
		{
			OracleDataAdapter = adapter;
			InitProperties(adapter, sourceTable, connection);
		}

		/// <summary>
		/// Disposes only the wrapped adapter.
		/// </summary>
		public override void Dispose()
		{
			if (oracleDataAdapter != null) oracleDataAdapter.Dispose();
		}

		#region properties

		public OracleDataAdapter OracleDataAdapter
		{
			get {return oracleDataAdapter;}
			set {oracleDataAdapter = value;}
		}

		#endregion

		#region protected virtual methods

		protected override void InitProperties(IDbDataAdapter adapter, string sourceTable, IDbConnection connection) 
		{
			base.InitProperties(adapter, sourceTable, connection);
			// With all three flags on, each successful kind of change leads to a reload through
			// Fill instead of merging the change sets back.
			RequeryAfterInsert = true;
			RequeryAfterUpdate = true;
			RequeryAfterDelete = true;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Backing delegates for the overridden events; this class raises them itself.
		/// </summary>
		private event EventHandler sourceUpdated;
		public override event EventHandler SourceUpdated
		{
			add {sourceUpdated += value;}
			remove {sourceUpdated -= value;}
		}


		public override Int32 Update(DataSet dataSet)
		{
			// Sums the rows affected by the three adapter calls; becomes -1 when a problem is
			// flagged.
			Int32 result = 0;
			HasUpdateErrors = false;

			DataSet deleted = null;
			DataSet added = null;
			DataSet updated = null;

			OracleDataAdapter aAdapter = (OracleDataAdapter)DataAdapter;

			// GetChanges returns null when no row has that state, so a null set means either
			// nothing changed or that kind of change is not allowed.
			if (CanDelete)
			{
				deleted = dataSet.GetChanges(DataRowState.Deleted);
			}
			if (CanInsert)
			{
				added = dataSet.GetChanges(DataRowState.Added);
			}
			if (CanUpdate)
			{
				updated = dataSet.GetChanges(DataRowState.Modified);
			}
			if (deleted != null || added != null || updated != null)
			{
				DialogResult userResponse = DialogResult.OK;

				// The question is assembled from parts; with only added rows it reads "Neue Daten
				// anfügen?". If no part applies, no dialog is shown and the response stays OK.
				if (this.PromptUser)
				{
					string message = "";
					if (deleted != null && PromptUserDelete)
					{
						message += (message.Length == 0) ? "Daten löschen":"";
					}
					if (updated != null && PromptUserUpdate)
					{
						message += (message.Length == 0) ? "Geänderte Daten speichern": " und geänderte Daten speichen";
					}
					if (added != null && PromptUserInsert)
					{
						message += (message.Length == 0) ? "Neue Daten anfügen": " und neue Daten anfügen";
					}
					if (message.Length > 0)
					{
						userResponse = JcContext.MessageBoxOkCancelQuestion(message + "?");
					
					}
				}

				// Any answer other than OK rejects all pending changes in the set.
				if (userResponse == DialogResult.OK)
				{

					bool hasProblem = false;
					bool requery = false;

					try
					{
						Int32 section = 0; 
						try 
						{
							JcContext.SetStatus("Änderungen werden übernommen...");

							section ++;
							#region delete
							if (deleted != null) 
							{
								try
								{
									try
									{
										// Deletes go first, each batch through the adapter's own
										// commands.
										result += aAdapter.Update(deleted);
										if (!RequeryAfterDelete)
										{
											dataSet.Merge(deleted);
										}
										else
										{
											requery = true;
										}
									}
									catch (OracleException ex)
									{
										// An Oracle error flags a problem and carries the delete
										// SQL; the catch below shows it, and the insert step still
										// runs.
										hasProblem = true;
										throw new JcException(JcErrorLevel.Warning, "", ex, DataAdapter.DeleteCommand.CommandText);
									}
									catch (DBConcurrencyException ex)
									{
										// A concurrency conflict on delete only warns and does not
										// set hasProblem, so the set can still be accepted or
										// reloaded.
										JcContext.SetStatus(ex.Message);
										JcContext.MessageBoxOkWarning(ex.Message);
									}
									catch (Exception ex)
									{
										JcContext.SetStatus(ex.Message);
										throw new JcException(JcErrorLevel.Error, "Problem bei Delete", ex);
									}
								}
								catch (JcException ex)
								{
									// Shows the error and continues with the next step instead of
									// leaving Update.
									JcContext.MessageBoxOkError(ex.FullMessage);
								}
							}
							#endregion

							section ++;
							#region insert
							if (added != null) 
							{
								try
								{
									try
									{
										// Inserts run second; the same error handling applies, but
										// here a concurrency conflict does set hasProblem.
										result += aAdapter.Update(added);
										if (!RequeryAfterInsert)
										{
											dataSet.Merge(added);
										}
										else
										{
											requery = true;
										}
									}
									catch (OracleException ex)
									{
										hasProblem = true;
										throw new JcException(JcErrorLevel.Warning, "", ex, DataAdapter.InsertCommand.CommandText);
									}
									catch (DBConcurrencyException ex)
									{
										hasProblem = true;
										JcContext.SetStatus(ex.Message);
										JcContext.MessageBoxOkWarning(ex.Message);
									}
									catch (Exception ex)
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
							#endregion

							section ++;
							#region update
							if (updated != null) 
							{
								try
								{
									try
									{
										// Updates run last.
										result += aAdapter.Update(updated);
										if (!RequeryAfterUpdate)
										{
											dataSet.Merge(updated);
										}
										else
										{
											requery = true;
										}

									}
									catch (OracleException ex)
									{
										hasProblem = true;
										throw new JcException(JcErrorLevel.Warning, "", ex, DataAdapter.UpdateCommand.CommandText);
									}
									catch (DBConcurrencyException ex)
									{
										hasProblem = true;
										JcContext.SetStatus(ex.Message);
										// Adds the value of the conflicting row's first column to
										// the warning.
										JcContext.MessageBoxOkWarning(ex.Message + "\nDatensatz-ID: " + ex.Row[0].ToString());
									}
									catch (Exception ex)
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
							#endregion
							// Changes are only accepted or reloaded when no Oracle error and no conflict on insert
							// or update happened; otherwise the set keeps its pending changes for another try.
							if (!hasProblem)
							{
								// A reload replaces local rows with database state, including
								// generated values; otherwise the local changes are simply
								// accepted.
								if (requery)
								{
									Fill(dataSet);
								}
								else
								{
									dataSet.AcceptChanges();
								}
								if (result > 0)
								{
									// SourceUpdated fires only when at least one row was affected.
									if (sourceUpdated != null)
									{
										sourceUpdated(this, new EventArgs());
									}

									JcContext.SetStatus("Änderungen übernommen");
								}
								else
								{
									JcContext.SetStatus("Nichts geändert");
								}
							}
							else
							{
								result = -1;
								HasUpdateErrors = true;
								if (deleted != null)
								{
									// Changes are rolled back only when deletes were part of this
									// run; otherwise they stay pending.
									dataSet.RejectChanges();
								}
								JcContext.SetStatus("Fehler ...");
							}
						}
						catch (OracleException ex)
						{
							// Errors from this block, including Fill, are turned into a
							// JcException and handled by the outer catch, which shows them, so
							// Update itself does not throw them.
							String message = "Problem beim Speichern";
							JcException jcEx = new JcException(JcErrorLevel.Error, message, ex);
						
							throw jcEx;
						}
						catch (JcException jcEx)
						{
							throw jcEx;
						}
						catch (Exception ex) 
						{
							JcContext.SetStatus(ex.Message);
							throw new JcException(JcErrorLevel.Error,"Allgemeines Problem bei Update", ex);
						}
					}
					catch (JcException jcEx)
					{
						JcContext.SetStatus(jcEx.FullMessage);
						JcContext.MessageBoxOkError(jcEx.FullMessage);
					}
				}
				else
				{
					//Wenn OK nicht gedrückt wird die Änderung "abgelehnt"
					dataSet.RejectChanges();
				}
			}
			// 0 when nothing changed, nothing was allowed or the user cancelled.
			return result;
		}

		
		/// <summary>
		/// Raised before the select text is rebuilt, with the current WhereClause in its arguments.
		/// </summary>
		private event JcFilterEventHandler filterRequired;
		public override event JcFilterEventHandler FilterRequired
		{
			add {filterRequired += value;}
			remove {filterRequired -= value;}
		}


		private event EventHandler dataSetFilled;
		public override event EventHandler DataSetFilled
		{
			add {dataSetFilled += value;}
			remove {dataSetFilled -= value;}
		}

		public override Int32 Fill(DataSet dataSet)
		{
			bool hold = false;
			HasUpdateErrors = false;
			// Constraints are off while clearing and merging; hold turns true only after a
			// successful merge, so after an Oracle error they stay off.
			dataSet.EnforceConstraints = hold;

			if (SourceTable != "")
			{
				// With a source table only that table is cleared; otherwise the whole set.
				dataSet.Tables[SourceTable].Clear();
			}
			else
			{
				dataSet.Clear();
			}
			// Loads into a fresh set of the same name and merges it in with preserveChanges false,
			// so loaded values override.
			DataSet tempData = new DataSet(dataSet.DataSetName);
			int result = 0;

			OracleDataAdapter aAdapter = this.OracleDataAdapter;

			// A null WhereClause keeps the current select text; otherwise the command text is
			// replaced and stays replaced for later fills.
			if (WhereClause != null)
			{
				if (filterRequired != null)
				{
					filterRequired(this, new JcFilterEventArgs(WhereClause));
				}

				JcSqlTextBuilder builder = this.SelectBuilder;
				builder.WhereClause = this.WhereClause;
				aAdapter.SelectCommand.CommandText = builder.ToString();
			}

			try
			{
				if (SourceTable != "")
				{
					result = aAdapter.Fill(tempData, SourceTable);
				}
				else
				{
					result = aAdapter.Fill(tempData);
				}
				dataSet.Merge(tempData, false);
				hold = true;
				if (dataSetFilled != null)
				{
					dataSetFilled(this, new EventArgs());
				}
			}
			catch (OracleException ex)
			{
				// Oracle errors are shown as a warning; result stays 0.
				JcContext.SetStatus(ex.Message);
				JcContext.MessageBoxOkWarning(ex.Message);
			}
			dataSet.EnforceConstraints = hold;
			return result;
		}

		#endregion

	}
}
