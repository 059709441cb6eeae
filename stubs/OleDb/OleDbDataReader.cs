// Stands in for the framework's System.Data.OleDb types OleDbDataReader and OleDbDataAdapter,
// because Mono does not implement OleDb. The work is handed to SQLite through Mono.Data.Sqlite:
// the reader wraps a SqliteDataReader, the adapter is a DbDataAdapter over OleDbCommands.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbDataReader : DbDataReader
	{
		private SqliteDataReader r;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			r = reader;
		}

		public override bool Read()
		{
			try
			{
				return r.Read();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e);
			}
		}

		public override bool NextResult()
		{
			try
			{
				return r.NextResult();
			}
			catch (SqliteException e)
			{
				throw new OleDbException(e);
			}
		}

		// SQLite hands integers over as Int64; Jet has no 64-bit integer type and gives Int32,
		// which the typed DataSets expect (DataSet.Merge refuses a column type mismatch).
		public override object GetValue(int ordinal)
		{
			object value = r.GetValue(ordinal);
			// An integer beyond the Int32 range makes Convert.ToInt32 throw OverflowException
			// here.
			if (value is long)
				return Convert.ToInt32(value);
			return value;
		}

		public override Type GetFieldType(int ordinal)
		{
			Type type = r.GetFieldType(ordinal);
			if (type == typeof(long))
				return typeof(int);
			return type;
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++)
				values[i] = GetValue(i);
			return n;
		}

		/// <summary>
		/// Converts any convertible value here, where OleDbDataReader.GetInt32 performs no
		/// conversion and throws InvalidCastException unless the column holds an Int32.
		/// </summary>
		public override int GetInt32(int ordinal) { return Convert.ToInt32(r.GetValue(ordinal)); }
		public override string GetString(int ordinal) { return r.GetString(ordinal); }
		public override bool IsDBNull(int ordinal) { return r.IsDBNull(ordinal); }
		public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
		public override int FieldCount { get { return r.FieldCount; } }
		public override void Close() { r.Close(); }

		// Further members DbDataReader demands (DbDataAdapter.Fill uses some of them).
		public override int Depth { get { return r.Depth; } }
		public override bool HasRows { get { return r.HasRows; } }
		public override bool IsClosed { get { return r.IsClosed; } }
		public override int RecordsAffected { get { return r.RecordsAffected; } }
		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override string GetName(int ordinal) { return r.GetName(ordinal); }
		public override string GetDataTypeName(int ordinal) { return r.GetDataTypeName(ordinal); }
		public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override bool GetBoolean(int ordinal) { return r.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return r.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return r.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override DateTime GetDateTime(int ordinal) { return r.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return r.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return r.GetDouble(ordinal); }
		public override float GetFloat(int ordinal) { return r.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return r.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return r.GetInt16(ordinal); }
		public override long GetInt64(int ordinal) { return r.GetInt64(ordinal); }
	}

	// Fill and Update come from DbDataAdapter (TableMappings included) and run the OleDbCommands.
	public sealed class OleDbDataAdapter : DbDataAdapter, IDbDataAdapter
	{
		private OleDbCommand selectCommand;
		private OleDbCommand insertCommand;
		private OleDbCommand updateCommand;
		private OleDbCommand deleteCommand;

		public new OleDbCommand SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = value; }
		}

		public new OleDbCommand InsertCommand
		{
			get { return insertCommand; }
			set { insertCommand = value; }
		}

		public new OleDbCommand UpdateCommand
		{
			get { return updateCommand; }
			set { updateCommand = value; }
		}

		public new OleDbCommand DeleteCommand
		{
			get { return deleteCommand; }
			set { deleteCommand = value; }
		}

		IDbCommand IDbDataAdapter.SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = (OleDbCommand)value; }
		}

		IDbCommand IDbDataAdapter.InsertCommand
		{
			get { return insertCommand; }
			set { insertCommand = (OleDbCommand)value; }
		}

		IDbCommand IDbDataAdapter.UpdateCommand
		{
			get { return updateCommand; }
			set { updateCommand = (OleDbCommand)value; }
		}

		IDbCommand IDbDataAdapter.DeleteCommand
		{
			get { return deleteCommand; }
			set { deleteCommand = (OleDbCommand)value; }
		}
	}
}
