/*
 * Holds two criterion trees, Nodes and Filter, plus the Values they read from, and renders them as
 * one SQL condition joined by AND. Both getters make this clause the root of their collection on
 * first access, which is how criteria reach Values.
 */
namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcWhereClause.
	/// </summary>
	public class JcWhereClause
	{
		
		
		public JcWhereClause()
		{
		}
		private JcWhereNodeCollection		nodes = new JcWhereNodeCollection();
		public JcWhereNodeCollection Nodes
		{
			get
			{
				if (this.nodes.RootNode == null)
				{
					this.nodes.RootNode = this;
				}
					
				return nodes;
			}
			set
			{
				nodes= value;
			}
		}

		private JcWhereNodeCollection filter = new JcWhereNodeCollection();

		public JcWhereNodeCollection Filter
		{
			get
			{
				if (this.filter.RootNode == null)
				{
					this.filter.RootNode = this;
				}
					
				return filter;
			}
			set
			{
				filter = value;
			}
		}

		private JcNameObjectCollection values = new JcNameObjectCollection();

		public JcNameObjectCollection Values
		{
			get {return values;}
			set {values = value;}
		}


		public 	override	string	ToString()
		{
			string ls_ret = "";

			string nodesString = "";
			string filterString = "";

			if (this.Nodes.Count > 0)
			{
				nodesString = this.Nodes.ToString();
			}

			// An empty side becomes (1>0), which is always true; e.g. with only the filter (a=1)
			// the result is ((1>0)) AND ((a=1)).
			nodesString = nodesString.Length>0?nodesString:"(1>0)";


			if (this.Filter.Count > 0)
			{
				filterString = this.Filter.ToString();
			}
			
			filterString = filterString.Length>0?filterString:"(1>0)";

			ls_ret = "(" + nodesString + ") AND (" + filterString + ")";

			return ls_ret;
		}
		/// <summary>
		/// Matches what ToString returns when both trees render empty.
		/// </summary>
		public string EmptyClause
		{
			get	
			{
				return "((1>0)) AND ((1>0))";
			}
		}
	}
}
