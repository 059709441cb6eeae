/*
 * Holds one named parameter with a string value and a collection of name/value attributes. The
 * name is set in the constructor, while the value and attributes are filled later through their
 * properties.
 */
using System;
using System.Collections.Specialized;

namespace BelvaRia
{
	/// <summary>
	/// Definition eines benannten Parameters mit Wert und Attributen.
	/// </summary>
	public class JcSqlParameterDefinition
	{
		private string parameterName;
		private string parameterValue;
		private NameValueCollection attributes = new NameValueCollection();

		public JcSqlParameterDefinition(string name)
		{
			// Only the empty string is rejected with an ArgumentException; a null name passes this
			// check and is stored.
			if (name != "")
			{
				ParameterName = name;
				return;
			}

			throw new ArgumentException("JcSqlParameterDefinition kann nicht initialisiert werden, da ein leerer ParameterName angegeben wurde.");
		}

		#region Properties

		public string ParameterName
		{
			get
			{
				return parameterName;
			}
			set
			{
				parameterName = value;
			}
		}

		public string ParameterValue
		{
			get
			{
				return parameterValue;
			}
			set
			{
				parameterValue = value;
			}
		}

		public NameValueCollection Attributes
		{
			get
			{
				return attributes;
			}
			set
			{
				attributes = value;
			}
		}

		#endregion
	}
}
