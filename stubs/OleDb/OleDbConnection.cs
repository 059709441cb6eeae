// Stands in for the framework's System.Data.OleDb types OleDbConnection, OleDbCommand,
// OleDbException, OleDbErrorCollection and OleDbError, because Mono does not implement OleDb.
// The work is handed to SQLite through Mono.Data.Sqlite: the Data Source of the connection
// string names an SQLite database file. Only the members the program calls are provided.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : DbConnection
	{
		private string connectionString;
		private SqliteConnection inner;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public string Provider
		{
			get { return Value("Provider"); }
		}

		public override string DataSource
		{
			get { return Value("Data Source"); }
		}

		public override string Database
		{
			get { return Path.GetFileNameWithoutExtension(DataSource); }
		}

		public override string ServerVersion
		{
			// Always empty in this stub, unlike OleDbConnection, which returns the provider's
			// version and throws InvalidOperationException while the connection is closed.
			get { return ""; }
		}

		public override ConnectionState State
		{
			get { return inner == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		internal SqliteConnection Inner
		{
			get { return inner; }
		}

		// "Key=Value;..." without quoting; the key is matched case-insensitively.
		private string Value(string key)
		{
			foreach (string part in connectionString.Split(';'))
			{
				int i = part.IndexOf('=');
				if (i > 0 && string.Compare(part.Substring(0, i).Trim(), key, true) == 0)
					return part.Substring(i + 1).Trim();
			}
			return "";
		}

		public override void Open()
		{
			if (inner != null)
				throw new InvalidOperationException("The connection is already open.");
			string file = DataSource;
			if (!File.Exists(file))
				throw new OleDbException("Could not find file '" + file + "'.", 14, null);
			SqliteConnection c = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
			try
			{
				c.Open();
			}
			catch (SqliteException e)
			{
				c.Dispose();
				throw new OleDbException(e);
			}
			inner = c;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
		}

		public override void Close()
		{
			if (inner == null)
				return;
			inner.Dispose();
			inner = null;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
		}

		public new OleDbCommand CreateCommand()
		{
			return new OleDbCommand("", this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			// Transactions are refused here, while the real OleDbConnection.BeginTransaction
			// starts one at the provider.
			throw new NotSupportedException();
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}

	public sealed class OleDbCommand : DbCommand
	{
		private SqliteCommand inner = new SqliteCommand();
		private OleDbConnection connection;
		private CommandType commandType = CommandType.Text;

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			inner.CommandText = commandText;
			this.connection = connection;
		}

		public override string CommandText
		{
			get { return inner.CommandText; }
			set { inner.CommandText = value; }
		}

		public override int CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		// StoredProcedure just runs the text, i.e. the procedure name.
		public override CommandType CommandType
		{
			get { return commandType; }
			set { commandType = value; }
		}

		public new OleDbConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OleDbConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return inner.Parameters; }
		}

		protected override DbTransaction DbTransaction
		{
			// Always null here and a set is dropped, unlike OleDbCommand, which keeps the
			// transaction it is given.
			get { return null; }
			set { }
		}

		public override bool DesignTimeVisible
		{
			get { return false; }
			set { }
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		private SqliteCommand Attached()
		{
			inner.Connection = connection == null ? null : connection.Inner;
			return inner;
		}

		public override int ExecuteNonQuery()
		{
			try
			{
				return Attached().ExecuteNonQuery();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e);
			}
		}

		public override object ExecuteScalar()
		{
			try
			{
				return Attached().ExecuteScalar();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e);
			}
		}

		public new OleDbDataReader ExecuteReader()
		{
			return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			try
			{
				return new OleDbDataReader(Attached().ExecuteReader(behavior));
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e);
			}
		}

		protected override DbParameter CreateDbParameter()
		{
			return inner.CreateParameter();
		}

		public override void Cancel()
		{
			inner.Cancel();
		}

		/// <summary>
		/// Does nothing here, where OleDbCommand asks the provider for a prepared version of the
		/// command.
		/// </summary>
		public override void Prepare()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}

	public sealed class OleDbException : DbException
	{
		private OleDbErrorCollection errors;

		internal OleDbException(SqliteException e) : this(e.Message, (int)e.ErrorCode, e)
		{
		}

		internal OleDbException(string message, int nativeError, Exception inner) : base(message, inner)
		{
			errors = new OleDbErrorCollection(new OleDbError(message, nativeError));
		}

		public OleDbErrorCollection Errors
		{
			get { return errors; }
		}
	}

	public sealed class OleDbErrorCollection
	{
		private OleDbError[] items;

		/// <summary>
		/// Holds exactly one error, while the real collection lists every error the provider
		/// reported.
		/// </summary>
		internal OleDbErrorCollection(OleDbError error)
		{
			items = new OleDbError[] { error };
		}

		public int Count
		{
			get { return items.Length; }
		}

		public OleDbError this[int index]
		{
			get { return items[index]; }
		}
	}

	public sealed class OleDbError
	{
		internal OleDbError(string message, int nativeError)
		{
			Message = message;
			NativeError = nativeError;
		}

		public string Message { get; private set; }
		public int NativeError { get; private set; }
		/// <summary>
		/// Fixed values here, where OleDbError gives the provider's name and its five-character SQL
		/// state.
		/// </summary>
		public string Source { get { return "SQLite"; } }
		public string SQLState { get { return ""; } }
	}
}
