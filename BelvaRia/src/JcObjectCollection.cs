/*
 * Untyped list built on CollectionBase; every operation goes through its List, so CollectionBase's
 * change hooks apply.
 */
using System;
using System.Collections;

namespace BelvaRia
{
	public class JcObjectCollection : CollectionBase
	{

		public object this[int index]
		{
			get
			{
				return this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Virtual so subclasses can restrict entries; Insert and the indexer setter do not pass
		/// through it.
		/// </summary>
		public virtual int Add(object value)
		{
			return this.List.Add(value);
		}

		public int IndexOf(object value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, object value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(object value)
		{
			this.List.Remove(value);
		}

		public bool Contains(object value)
		{
			return (List.Contains(value));
		}
	}
}
