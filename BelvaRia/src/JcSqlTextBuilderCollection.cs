/*
 * Caches SQL text builders by name and loads each SQL domain from XML the first time one of its
 * keys is missed.
 */
using System.Data.OracleClient;

namespace BelvaRia
{
	/// <summary>
	/// Verwaltung sich ändernder Sql-Statements innerhalb einer Anwendung
	/// </summary>
	public class JcSqlTextBuilderCollection:JcNameObjectCollection
	{
		public JcSqlTextBuilderCollection()
			: base()
		{
		}

		public JcSqlTextBuilder Builder(string key,string domain)
		{
			return this.Builder(key,domain,true);
		}

		public JcSqlTextBuilder Builder(string key,string domain,bool raiseError)
		{
			// Keys combine domain and key, e.g. domain "A" and key "B" give "A_B".
			string fKey = domain + "_" + key;
			JcSqlTextBuilder res = (JcSqlTextBuilder)this[fKey];
			if (res == null)
			{
				// A miss reloads the whole domain and adds its builders here, so later lookups
				// hit; a key absent from the XML causes a reload on every request.
				this.LoadSql(domain);
				res = (JcSqlTextBuilder)this[fKey];
			}
			// With raiseError false a missing builder comes back as null.
			if (raiseError)
			{
				if (res == null)
				{
					throw new JcException(JcErrorLevel.Error,"Abfrage " + fKey + " nicht gefunden");
				}
			}
			return res;
		}

		private void LoadSql(string domain)
		{
			if (domain != "")
			{
				JcXmlSql xs = new JcXmlSql(domain);
				xs.LoadXml();
				xs.AddSqlBuilders(this);
			}
			else
			{
				// An empty domain throws here, before any XML is read.
				throw new JcException(JcErrorLevel.Error,"Leere SQL-Domain übergeben");
			}
		}
		
	}
}
