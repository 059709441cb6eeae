/*
 * An OleDb implementation of JcDbConnection. When given a JcOleDbParameterSet, it builds a
 * connection string from provider, data source, user and password, followed by a free-form tail.
 * It then creates the OleDbConnection, subscribes it to connection_StateChange and stores it as
 * the base Connection. Provider and DataSource are read back from that connection.
 * CreateParameterSet copies them, together with the stored tail and the credentials, into a new
 * parameter set. Static helpers double single quotes and format OleDbException details.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace BelvaRia
{
	public class JcOleDbConnection : BelvaRia.JcDbConnection
	{
		private string connectionStringBase = "";

		public JcOleDbConnection(JcDbParameterSet parSet) : base(parSet)
		{
		}

		protected override void InitConnection(JcDbParameterSet parSet)
		{
			// Any other parameter-set type is ignored and no connection is created.
			if(parSet is JcOleDbParameterSet)
			{
				JcOleDbParameterSet parSetOleDb = (JcOleDbParameterSet)parSet;
				InitProperties(parSetOleDb.Provider, parSetOleDb.DataSource, parSetOleDb.ConnectionStringBase, parSetOleDb.Username, parSetOleDb.Password);
			}
			
		}

		private void InitProperties(string provider, string dataSource, string conStringBase, string username, string password)
		{
			this.ConnectionStringBase = conStringBase;

			// Example: provider P, source S, user u, password p and tail "X=1" give
			// "Provider=P;Data Source=S;User ID=u;Password=p;X=1".
			string strConnectionString = "Provider=" + provider 
				+ ";Data Source=" + dataSource
				+ ";User ID=" + username
				+ ";Password=" + password
				+ ";" + conStringBase;
			OleDbConnection conn = new OleDbConnection(strConnectionString);

			InitProperties(conn);
		}

		private void InitProperties(OleDbConnection conn)
		{
			conn.StateChange += new StateChangeEventHandler(connection_StateChange);
			this.Connection = conn;
		}

		public override JcDbType DbType
		{
			get
			{
				return JcDbType.OleDb;
			}
		}

		public OleDbConnection OleDbConnection
		{
			get
			{
				// Returns null when the base connection is of another type, so Provider and
				// DataSource fall back to "".
				if(this.Connection is OleDbConnection)
				{
					return (OleDbConnection)this.Connection;
				}
				return null;
			}
			set
			{
				this.Connection = value;
			}
		}

		public virtual string Provider
		{
			get
			{
				if(this.OleDbConnection != null)
					return this.OleDbConnection.Provider;

				return "";
			}
		}

		public string DataSource
		{
			get
			{
				if(this.OleDbConnection != null)
					return this.OleDbConnection.DataSource;

				return "";
			}
		}

		public virtual string ConnectionStringBase
		{
			get
			{
				return connectionStringBase;
			}
			set
			{
				connectionStringBase = value;
			}
		}

		public override JcDbParameterSet CreateParameterSet()
		{
			JcOleDbParameterSet parSet = new JcOleDbParameterSet();

			parSet.Provider = this.Provider;
			parSet.DataSource = this.DataSource;
			parSet.ConnectionStringBase = this.ConnectionStringBase;
			parSet.Username = this.Username;
			parSet.Password = this.Password;

			return parSet;
		}

		public static string EscapedText(string text)
		{
			// Doubles each single quote for use inside an SQL string literal: it's becomes it''s.
			if (text.IndexOf("'") > -1) 
			{
				text = text.Replace("'", "''");
			}
			return text;
		}

		public static string OleDbErrorMessage(OleDbException e)
		{
			string msg = "OleDb Fehler:\n";
			// Writes one block per entry in e.Errors, with its index, message, native error,
			// source and SQL state.
			for (int i=0; i<e.Errors.Count; i++) 
			{
				msg = msg + "\tIndex #" + i + "\r\n" +
					"\t\tMessage: "   + e.Errors[i].Message + "\r\n" +
					"\t\tNativeError: " + e.Errors[i].NativeError + "\r\n" +
					"\t\tSource: "	 + e.Errors[i].Source + "\r\n" +
					"\t\tSQLState: "  + e.Errors[i].SQLState + "\r\n";
			}
			return msg;
		}

		public override IDbCommand CreateCommand()
		{
			// Requires Connection to be an OleDbConnection, because the property returns null
			// otherwise. The command timeout is taken from the base connection's setting.
			OleDbCommand cmd = this.OleDbConnection.CreateCommand();
			cmd.CommandTimeout = this.CommandTimeout;
			return cmd;
		}
	}
}
