using System;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// JcNodesFiller
	/// </summary>
	public class JcNodesFiller
	{
		private JcDbConnection connection = null;
		/// <summary>
		/// Standard-Konstruktor
		/// </summary>
		public JcNodesFiller()
		{

		}
		/// <summary>
		/// Zum Füllen der Knoten mit Knoten spez. Parametern
		/// </summary>
		/// <param name="tnc">Knotenkollektion</param>
		/// <param name="sql">Sql</param>
		public void FillNodes(TreeNodeCollection tnc, string sql)
		{
			try
			{
				// The reader is disposed before the finally block closes the connection, so nodes
				// are added while the connection is open.
				using(System.Data.IDataReader rdr = Connection.ExecuteReader(sql))
				{
					while (rdr.Read())
						AddNode(tnc, rdr);
				}
			}
			catch(Exception ex)
			{
				// Rethrowing with "throw ex" resets the exception's stack trace to this point.
				throw ex;
			}
			finally
			{
				// The connection is closed even after a failure, so each call leaves it closed,
				// including the shared JcContext.DataConnection.
				Connection.Close();
			}
		}
		/// <summary>
		/// Gibt/Setzt die Datenbankverbindung
		/// </summary>
		public JcDbConnection Connection
		{
			get
			{
				// This falls back lazily to JcContext.DataConnection when no connection was set.
				if (connection == null)
					connection = JcContext.DataConnection;
				return connection; 
			}
			set
			{
				connection = value;
			}
		}
		/// <summary>
		/// Zum Hinzufügen eines neuen Knotens
		/// </summary>
		/// <remarks>
		/// Überschreiben in den abgeleiteten Textknoten Füllern
		/// </remarks>
		/// <param name="tnc">Knotensammlung</param>
		/// <param name="dr">Datenreader</param>
		public virtual void AddNode(TreeNodeCollection tnc, System.Data.IDataReader dr)
		{
			string caption ="";
			Int64 id = 0;
			JcTreeNode node = null;

			try
			{
				caption = dr["Caption"].ToString();
				// Id is converted with ToInt64 to match the Int64 id variable.
				id = Convert.ToInt64(dr["Id"]);
			}
			catch(Exception x)
			{
				throw new ArgumentException(@"DataReader für JcNodesFiller benötigt die Felder  ""Caption"" und ""Id""", x);
			}
			
			try 
			{
				// erzeugen virtuelle Knoten
				node = NewNode("", id, caption,"");  

				// The base NewNode returns null, so without an override no nodes are added.
				if (node != null)
				{
					// setze Filler
					node.Filler = this;
					tnc.Add((TreeNode)node);
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Ausprogrammieren der verschiedenen Node (Überschreiben)
		/// </summary>
		/// <param name="objectKey">ObjectKey (bereits weggenommen)</param>
		/// <param name="id">ID</param>
		/// <param name="caption">Caption</param>
		/// <param name="pathText">PathText</param>
		/// <returns>Node</returns>
		public virtual JcTreeNode NewNode(string objectKey, Int64 id, string caption, string pathText)
		{
			return null;
		}		
	}
}
