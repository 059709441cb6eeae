/*
 * Extends JcTextBuilder with a list of SQL parameter definitions. Each AddParameterDefinition call
 * wraps a name and its attribute collection in a JcSqlParameterDefinition and appends it to
 * ParameterDefinitions, which callers can read or replace. The constructor's optional text is
 * passed on to the base builder.
 */
using System.Collections;
using System.Collections.Specialized;

namespace BelvaRia
{
	public class JcSqlTextBuilder : JcTextBuilder
	{
		////////////////////////////////////////////////////////////////////////////
		// Fields
		////////////////////////////////////////////////////////////////////////////
		private ArrayList parameterDefinitions = new ArrayList();


		////////////////////////////////////////////////////////////////////////////
		// Constructors
		////////////////////////////////////////////////////////////////////////////
		public JcSqlTextBuilder()
		{

		}

		public JcSqlTextBuilder(string sql) : base (sql)
		{

		}


		////////////////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////////////////
		public ArrayList ParameterDefinitions
		{
			get { return this.parameterDefinitions; }
			set { this.parameterDefinitions = value; }
		}


		////////////////////////////////////////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////////////////////////////////////////
		public void AddParameterDefinition(string name, NameValueCollection attributes)
		{
			// Any exception from creating or adding the definition is rethrown unchanged. Calling
			// it again with the same name appends another entry.
			try
			{
				JcSqlParameterDefinition def = new JcSqlParameterDefinition(name);
				def.Attributes = attributes;
				this.ParameterDefinitions.Add(def);
			}
			catch
			{
				throw;
			}
		}
	}
}
