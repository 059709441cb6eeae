using System;

namespace BelvaRia
{
	/// <summary>
	/// Ausnahme für Fehler bei der Ausführung von SQL-Anweisungen.
	/// </summary>
	public class JcSqlException :
		 System.ApplicationException
	{
		public JcSqlException()
		{
		}
		public JcSqlException(string message) : base(message)
		{
		}
		public JcSqlException(string message, Exception inner) : base(message, inner)
		{
		}
		/// <summary>
		/// Appends the SQL text after the driver message, separated by CRLF lines, so both show in
		/// one message.
		/// </summary>
		public JcSqlException(string sql, string OleDbMessage) : base(OleDbMessage + "\r\nSQL:\r\n" + sql)
		{
		}
	}
}
