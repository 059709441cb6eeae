/*
 * One SQL condition built from a template: every occurrence of ValuePlaceHolder in Template is
 * replaced by the value stored under NodeKey in the root clause's Values, quoted according to
 * DataType. RootNode must be set before ToString is called; JcWhereNodeCollection does that while
 * rendering.
 */
using System;
using System.Text;

namespace BelvaRia
{
	public class JcWhereCriterion
	{
		private JcWhereClause rootNode;

		private string nodeKey = "";

		private string	template = "";

		private JcWhereCriterionDataType	dataType = JcWhereCriterionDataType.TypeUnknown;

		private string valuePlaceHolder = "value";

		public JcWhereCriterion(string nodeKey, string template)
		{
			this.NodeKey = nodeKey;
			this.Template = template;
		}

		public JcWhereCriterion(string nodeKey, string template, JcWhereCriterionDataType dataType)
		{
			this.NodeKey = nodeKey;
			this.Template = template;
			this.DataType = dataType;
		}

		public string NodeKey 
		{
			get {return this.nodeKey;}
			set {this.nodeKey = value;}
		}

		public JcWhereClause RootNode 
		{
			get {return this.rootNode;}
			set {this.rootNode = value;}
		}

		public string Template 
		{
			get {return this.template;}
			set {this.template = value;}
		}


		public JcWhereCriterionDataType DataType
		{
			get {return this.dataType;}
			set {this.dataType = value;}
		}

		public string ValuePlaceHolder
		{
			get {return valuePlaceHolder;}
			set {valuePlaceHolder = value;}
		}

		public override string ToString()
		{
			string result = "";

			StringBuilder thisTemplate = new StringBuilder(this.Template);
			string thisNodeKey = this.NodeKey;

			// With no template, no key or no stored value the result is empty, and the enclosing
			// collection skips it.
			if ((thisTemplate.Length  > 0)	&& (thisNodeKey.Length  > 0)	&& (this.RootNode.Values[thisNodeKey] != null))
			{
				object value = this.RootNode.Values[thisNodeKey];

                // Example: the template name = value, with O'Brien stored as TypeVarchar, gives
                // (name = 'O''Brien').
                result = thisTemplate.Replace(ValuePlaceHolder, SqlWrap(value.ToString(), this.DataType)).ToString();

			}

			if (result != "")
			{
				result = "(" + result + ")";
			}

			return result;
		}

		/// <summary>
		/// Only text and date types are quoted, with single quotes doubled; other types are
		/// inserted as given, and for them a null string comes back as null.
		/// </summary>
		public static string SqlWrap(string valueString, JcWhereCriterionDataType dataType)
		{
			switch (dataType)
			{
				case JcWhereCriterionDataType.TypeVarchar:
				case JcWhereCriterionDataType.TypeDate:
				case JcWhereCriterionDataType.TypeDateTime:
				{
					valueString = "'" + (valueString == null ? "" : valueString.Replace("'", "''")) + "'";
					break;
				}												
			}

			return valueString;
		}
	}
}
