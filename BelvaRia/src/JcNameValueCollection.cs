/*
 * Name-value collection whose Add overwrites an existing name's value instead of appending a
 * second value.
 */
using System.Collections.Specialized;

namespace BelvaRia
{
	public class JcNameValueCollection : NameValueCollection
	{
		public override void Add(string name, string value)
		{
			string variable = Get(name);
			if (variable == null)
			{
				base.Add(name, value);
			}
			else
			{
				base[name] = value;
			}
		}
	}
}
