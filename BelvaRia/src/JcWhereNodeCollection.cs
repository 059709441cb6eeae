/*
 * A node of the criterion tree that holds criteria or nested collections and renders them joined
 * by AND or OR. Add rejects any other object, and ToString hands its RootNode to each child before
 * rendering it.
 */
using System;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcWhereNodeCollection.
	/// </summary>
	public class JcWhereNodeCollection : JcObjectCollection
	{
		private JcWhereClause rootNode;


		private JcWhereNodeLogicType collectionType = JcWhereNodeLogicType.AND;

		public JcWhereNodeCollection()
		{
		}

	
		public JcWhereClause RootNode
		{
			get {return this.rootNode;}
			set {this.rootNode = value;}
		}


		public JcWhereNodeLogicType CollectionType
		{
			get {return this.collectionType;}
			set {this.collectionType = value;}
		}

		public override int Add(object value)
		{
			if (!(value is JcWhereCriterion)  && !(value is JcWhereNodeCollection))
			{
				throw new System.InvalidOperationException("Es wurde versucht ein anderes Objekt als WhereNode oder JcWhereNodeCollection einer JcWhereNodeCollection hinzuzufügen!");
			}

			return base.Add (value);
		}

		public override	string	ToString()
		{
			string ret = "";
			// Any value other than AND joins with OR.
			string logic = this.CollectionType == JcWhereNodeLogicType.AND ? " AND " : " OR ";

			for (int i=0; i< this.Count; i++)
			{
			
				object item = this[i];

				string subResult = "";

				if (item is JcWhereCriterion)
				{
					JcWhereCriterion node = (JcWhereCriterion)item;

					node.RootNode = RootNode;

					subResult = node.ToString();
				}
				else if (item is JcWhereNodeCollection)
				{
						JcWhereNodeCollection nodes = (JcWhereNodeCollection)item;

						nodes.RootNode = RootNode;

						subResult = nodes.ToString(); 

						// Nested groups are put in parentheses so that mixed AND and OR keep their
						// grouping.
						if (subResult != "")
						{
							subResult = "(" + subResult + ")";
						}
					}
				else
				{
					throw new System.InvalidOperationException("Es wurde versucht ein anderes Objekt als WhereNode oder JcWhereNodeCollection einer JcWhereNodeCollection zu referenzieren!");
				}

				if (subResult.Length > 0)
				{
					// Empty children are skipped, so no operator dangles; e.g. an OR collection
					// holding (a=1), an empty criterion and a nested AND of (b=2) and (c=3) yields
					// (a=1) OR ((b=2) AND (c=3)).
					ret = ret.Length == 0 ? subResult : ret + logic + subResult;
				}
			}

			return	ret;
		}
	}
}
