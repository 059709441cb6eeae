/*
 * Wraps NameObjectCollectionBase as a string-keyed store of objects that can be reached by key or
 * by position. Add replaces the value of a key that already holds a non-null value and appends a
 * new entry otherwise.
 */
using System;
using System.Collections.Specialized;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcNameObjectCollection.
	/// </summary>
	public class JcNameObjectCollection : NameObjectCollectionBase
	{
		/// <summary>
		/// One reused entry; because DictionaryEntry is a struct, each read of the int indexer
		/// returns its own copy.
		/// </summary>
		private System.Collections.DictionaryEntry dictionaryEntry = new System.Collections.DictionaryEntry();
	
		public JcNameObjectCollection()
		{
		}
		
		// übernimmt die Einträge eines Dictionary und setzt den Schreibschutz.
		public JcNameObjectCollection( System.Collections.IDictionary d, bool bReadOnly )
		{
			// Each key is cast to string, so a dictionary with non-string keys throws
			// InvalidCastException here.
			foreach(System.Collections.DictionaryEntry e in d)
				BaseAdd((string)e.Key, e.Value);
			
			// Read-only is set after the copy loop, because adding to a read-only collection
			// throws NotSupportedException.
			IsReadOnly = bReadOnly;
		}
		
		public System.Collections.DictionaryEntry this[int index]
		{
			get
			{
				dictionaryEntry.Key = BaseGetKey(index);
				dictionaryEntry.Value = BaseGet(index);
				
				return dictionaryEntry;
			}
		}

		public object this[string key]
		{
			get
			{
				return BaseGet(key);
			}

			set
			{
				BaseSet(key, value);
			}
		}
		
		public string[] AllKeys
		{
			get
			{
				return BaseGetAllKeys();
			}
		}

		public System.Array AllValues
		{
			get
			{
				return BaseGetAllValues();
			}
		}
		
		public bool HasKeys
		{
			get
			{
				return BaseHasKeys();
			}
		}
		
		public virtual void Add(string key, object value)
		{
			if (BaseGet(key) != null)
				this[key] = value;
			else
				BaseAdd(key, value);
		}
		
		public void Remove(string key)
		{
			BaseRemove(key);
		}

		public void Remove(int index)
		{
			BaseRemoveAt(index);
		}

		public void Clear()
		{
			BaseClear();
		}
	}
}
