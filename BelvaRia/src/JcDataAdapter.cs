/*
 * Wraps an ADO.NET IDbDataAdapter and adds filter, fill and update events plus per-operation
 * prompt and requery flags. The constructors pass the adapter, source table and connection to
 * InitProperties, which derives the insert, update and delete abilities from the adapter's
 * commands, reads the prompt settings from configuration and then assigns the connection.
 * Assigning the connection hands it to every command the adapter has, so the adapter must be in
 * place first. SelectBuilder rewrites the adapter's select text once into a template with a
 * {WhereClause} placeholder. Fill and Update in this class only raise their events; Update then
 * throws.
 */
using System;
using System.Data;

namespace BelvaRia
{
	/// <summary>
	/// Stellt die Funktionalität Embedded SQL und der .NET-Datenadapter bereit.
	/// </summary>
	public class JcDataAdapter : IDisposable
	{
		//Attribute
		private IDbDataAdapter dataAdapter;
		/// <summary>
		/// Holds the unwrapped connection: the Connection setter stores the inner connection of a
		/// JcDbConnection, never the wrapper itself.
		/// </summary>
		private IDbConnection connection;

		private bool hasUpdateErrors = false;

		// EVENTS:
		public virtual event JcFilterEventHandler FilterRequired;
		/// <summary>
		/// Raised at the end of Fill, after FilterRequired.
		/// </summary>
		public virtual event EventHandler DataSetFilled;
		/// <summary>
		/// Raised at the start of Update, before the base implementation throws.
		/// </summary>
		public virtual event EventHandler SourceUpdated;

		/// <summary>
		/// Leaves the adapter, connection and ability flags unset, so DataAdapter has to be
		/// assigned before Connection.
		/// </summary>
		public JcDataAdapter() 
		{
		}
		/// <summary>
		/// Uses an empty source table and the application's shared data connection.
		/// </summary>
		public JcDataAdapter(IDbDataAdapter adapter) 
		{
			this.InitProperties(adapter, "", JcContext.DataConnection.Connection);
		}
		public JcDataAdapter(IDbDataAdapter adapter, string sourceTable) 
		{
			this.InitProperties(adapter, sourceTable, JcContext.DataConnection.Connection);
		}
		public JcDataAdapter(IDbDataAdapter adapter, string sourceTable, IDbConnection connection) 
		{
			this.InitProperties(adapter, sourceTable, connection);
		}

		public IDbDataAdapter DataAdapter
		{
			get { return dataAdapter; }
			set { dataAdapter = value; }
		}

		/// <summary>
		/// Reassigning the connection also rebinds the adapter's commands, so a connection swapped
		/// at run time reaches all existing commands.
		/// </summary>
		public IDbConnection Connection
		{
			get { return connection; }
			set 
			{ 
				// A JcDbConnection is unwrapped so that the commands get the inner IDbConnection.
				if (value is JcDbConnection) 
				{
					connection = ((JcDbConnection)value).Connection;
				} else 
				{
					connection = value;
				}
				InitCommandConnections();
			}
		}

		/// <summary>
		/// Requires DataAdapter and the Can flags to be set already, which InitProperties ensures
		/// by assigning the connection last.
		/// </summary>
		private void InitCommandConnections() 
		{
			try 
			{
				// A missing adapter or select command ends up here and is rethrown as an
				// ApplicationException that keeps the original as inner exception.
				this.DataAdapter.SelectCommand.Connection = Connection;
			}
			catch (Exception e) 
			{
				throw new ApplicationException("Problem mit DataAdapter.SelectCommand", e);
			}
			// The optional commands are only touched when the matching flag is set, so a null
			// insert, update or delete command is skipped.
			if (this.CanInsert) DataAdapter.InsertCommand.Connection = Connection;
			if (this.CanUpdate) DataAdapter.UpdateCommand.Connection = Connection;
			if (this.CanDelete) DataAdapter.DeleteCommand.Connection = Connection;
		}

		/// <summary>
		/// The order matters: the adapter and flags come first because assigning Connection rebinds
		/// the commands and reads the flags.
		/// </summary>
		protected virtual void InitProperties(IDbDataAdapter adapter, string sourceTable, IDbConnection connection) 
		{

			this.DataAdapter = adapter;
			// Each ability is true exactly when the adapter has the matching command.
			this.CanInsert = adapter.InsertCommand != null;
			this.CanUpdate = adapter.UpdateCommand != null;
			this.CanDelete = adapter.DeleteCommand != null;
			// A configuration error is swallowed, leaving each prompt flag at its current value;
			// the current value is also passed as the default when the key is missing.
			try 
			{
				if (CanUpdate) 
				{
					this.PromptUserUpdate = JcContext.ConfigToBoolean(JcDomain.User, "PromptUserUpdate", PromptUserUpdate);
				}
				if (CanInsert) 
				{
					this.PromptUserInsert = JcContext.ConfigToBoolean(JcDomain.User, "PromptUserInsert", PromptUserInsert);
				}
				if (CanDelete) 
				{
					this.PromptUserDelete = JcContext.ConfigToBoolean(JcDomain.User, "PromptUserDelete", PromptUserDelete);
				}
			}
			catch {}

			this.SourceTable = sourceTable;
			this.Connection = connection;

			// Convert.ToBoolean throws FormatException if the PromptSave setting holds text other
			// than a boolean; a missing setting gives true.
			this.PromptUser = Convert.ToBoolean(JcContext.ClientConfig("PromptSave", "true"));

		}

		public bool HasUpdateErrors
		{
			get { return hasUpdateErrors; }
			set { hasUpdateErrors = value; }
		}

		public virtual void Dispose() 
		{
		}

		/// <summary>
		/// Built lazily on first access and then cached; assigning null makes the next read rebuild
		/// the template from the current select text.
		/// </summary>
		public JcSqlTextBuilder SelectBuilder 
		{
			get 
			{
				try 
				{
					// VErsuchen, den zu ändernden Text zu bekommen und zu ändern
					if (selectBuilder == null) 
					{
						selectBuilder = new JcSqlTextBuilder(DataAdapter.SelectCommand.CommandText);
						string SelectText = selectBuilder.Template;
						// Used when the statement has no WHERE of its own, so the placeholder
						// becomes the whole condition.
						string clauses = " WHERE";
						// The search ignores case, so a lowercase "where" or "order by" is
						// found as well.
						int wherePosition = SelectText.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase);
						if (wherePosition > -1) 
						{
							// The existing condition is wrapped in parentheses so that an OR
							// inside it cannot swallow the appended AND. Example: "SELECT * FROM T
							// WHERE a=1 ORDER BY b" becomes "SELECT * FROM T WHERE ( a=1 ) AND
							// ({WhereClause})  ORDER BY b".
							SelectText = SelectText.Insert(wherePosition + "WHERE".Length, " (");
							clauses = ") AND";
						}
						clauses += " ({WhereClause}) ";
						// Searched after the " (" insertion, so the positions already include the
						// inserted characters.
						int groupByPosition = SelectText.IndexOf("GROUP BY", StringComparison.OrdinalIgnoreCase);
						int orderByPosition = SelectText.IndexOf("ORDER BY", StringComparison.OrdinalIgnoreCase);
						// The condition has to go before GROUP BY, which comes before ORDER BY in
						// SQL, so GROUP BY is checked first.
						if (groupByPosition > -1) 
						{
							SelectText = SelectText.Insert(groupByPosition, clauses + " ");
						} 
						else if (orderByPosition > -1) 
						{
							SelectText = SelectText.Insert(orderByPosition, clauses + " ");
						} 
						else 
						{
							// Without GROUP BY or ORDER BY the clause is appended. Example:
							// "SELECT * FROM T" becomes "SELECT * FROM T WHERE ({WhereClause}) ".
							SelectText += clauses;
						}
						selectBuilder.Template = SelectText;
						// Registers the placeholder on the builder as a JcTextReplacement.
						selectBuilder.Replacements.Add(new JcTextReplacement("{WhereClause}", "WhereClause", ""));
					}
				}
				catch 
				{
					throw;
				}
				return selectBuilder;
			}
			// Setting a builder skips the template rewriting above.
			set { selectBuilder = value; }
		}

		public string SourceTable 
		{
			get 
			{
				return sourceTable;
			}
			set 
			{
				sourceTable = value;
			}
		}

		public bool CanInsert 
		{
			get 
			{
				return canInsert;
			}
			set 
			{
				canInsert = value;
			}
		}

		public bool CanUpdate 
		{
			get 
			{
				return canUpdate;
			}
			set
			{
				canUpdate = value;
			}
		}

		public bool CanDelete 
		{
			get 
			{
				return canDelete;
			}
			set 
			{
				canDelete = value;
			}
		}

		public bool PromptUser 
		{
			get 
			{
				return this.promptUser;
			}
			set 
			{
				this.promptUser = value;
			}
		}

		public bool PromptUserUpdate 
		{
			get 
			{
				return this.promptUserUpdate;
			}
			set 
			{
				this.promptUserUpdate = value;
			}
		}

		public bool PromptUserDelete 
		{
			get 
			{
				return this.promptUserDelete;
			}
			set 
			{
				this.promptUserDelete = value;
			}
		}

		public bool PromptUserInsert 
		{
			get 
			{
				return this.promptUserInsert;
			}
			set 
			{
				this.promptUserInsert = value;
			}
		}

		public bool RequeryAfterUpdate 
		{
			get 
			{
				return requeryAfterUpdate;
			}
			set 
			{
				requeryAfterUpdate = value;
			}
		}
		public bool RequeryAfterInsert 
		{
			get 
			{
				return requeryAfterInsert;
			}
			set 
			{
				requeryAfterInsert = value;
			}
		}
		public bool RequeryAfterDelete 
		{
			get 
			{
				return requeryAfterDelete;
			}
			set 
			{
				requeryAfterDelete = value;
			}
		}

		public JcWhereClause WhereClause 
		{
			get 
			{
				return whereClause;
			}
			set 
			{
				whereClause = value;
			}
		}

		/// <summary>
		/// A call on this base implementation raises SourceUpdated and then always throws an
		/// ApplicationException.
		/// </summary>
		public virtual int Update(DataSet dataSet) 
		{
			// Source Updated Event auslösen ...
			if (SourceUpdated != null) 
			{
				SourceUpdated(this, new EventArgs());
			}

			//Wird überschrieben!!!
			throw new ApplicationException("Basisklasse JcDataAdapter.Update nicht verwenden!");
		}

		/// <summary>
		/// Raises FilterRequired with a new, empty JcWhereClause so that handlers can fill the
		/// filter, then DataSetFilled. In this base version it returns 0 and loads no rows.
		/// </summary>
		public virtual int Fill(DataSet dataSet) 
		{
			// Erst einmal das FilterRequired-Event anstossen, damit der Filter 
			// von auserhalb gefüllt werden kann.
			JcFilterEventArgs e = new JcFilterEventArgs(new JcWhereClause());
			if (FilterRequired != null) 
			{
				FilterRequired(this, e);
			}

			// ... der Rest unseres Fill wird überschrieben  from e.Filter
			if (DataSetFilled != null) 
			{
				DataSetFilled(this, new EventArgs());
			}
			return 0;
		}

		// Private Attribute
		private bool promptUser = true;
		/// <summary>
		/// Update and delete prompts default to true and are only replaced from configuration when
		/// the adapter has the matching command.
		/// </summary>
		private bool promptUserUpdate = true;
		private bool promptUserDelete = true;

		private bool requeryAfterUpdate = true;
		private bool requeryAfterInsert = true;
		private bool requeryAfterDelete = true;

		/// <summary>
		/// Stays null until SelectBuilder is first read.
		/// </summary>
		private JcSqlTextBuilder selectBuilder;

		private string sourceTable;

		private bool canInsert;
		private bool canUpdate;
		private bool canDelete;
		/// <summary>
		/// Has no initializer, so unlike the update and delete prompts it starts as false, and
		/// false is the default passed to the config lookup for inserts.
		/// </summary>
		private bool promptUserInsert;

		private JcWhereClause whereClause;

	}
}
