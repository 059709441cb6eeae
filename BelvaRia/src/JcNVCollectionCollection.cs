/*
 * Name-keyed collection of objects, mainly used to map names to JcNameValueCollection instances
 * created on demand by Collection. Entries can also be read by position as key/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcNVCollectionCollection.
	/// </summary>
	public class JcNVCollectionCollection : NameObjectCollectionBase
	{
    /// <summary>
    /// Reused by the int indexer; DictionaryEntry is a struct, so each caller gets its own copy.
    /// </summary>
    DictionaryEntry de = new DictionaryEntry();

		public JcNVCollectionCollection()
		{}

		public JcNVCollectionCollection(IDictionary d)
		{
			// Every key of the dictionary must be a string, or the cast throws.
			foreach (DictionaryEntry d2 in d)
				BaseAdd((string) d2.Key, d2.Value);
		}

		public DictionaryEntry this[int index]
		{
			get
			{
				de.Key = BaseGetKey(index);
				de.Value = BaseGet(index);
				return de;
			}
		}

		public object this[string key]
		{
			get
			{
				object result = null;
				result = BaseGet(key);
				return result;
			}
			set
			{
				BaseSet(key, value);
			}
		}

		public JcNameValueCollection Collection(string key)
		{
			JcNameValueCollection result =  null;
			// The cast throws if the stored value under this key is of another type.
			result = (JcNameValueCollection) this[key];
			if(result == null)
			{
				result = new JcNameValueCollection();
				// A missing key gets a new empty collection, so callers never receive null.
				Add (key, result);
			}
			return result;
		}

		public string[] AllKeys
		{
			get
			{
				return BaseGetAllKeys();
			}
		}

		public Array AllValues
		{
			get
			{
				return BaseGetAllValues();
			}
		}

		public string[] AllStringValues
		{
			get
			{
				// Every stored value must be a string (or null) for this array copy to succeed.
				return (string[]) BaseGetAllValues(System.Type.GetType("System.String"));
			}
		}

		public bool HasKeys
		{
			get
			{
				return BaseHasKeys();
			}
		}

		public void Add ( string key, object value )
		{
			BaseAdd ( key, value );
		}

		public void Remove ( string key)
		{
			BaseRemove ( key );
		}

		public void Remove ( int index )
		{
			BaseRemoveAt ( index );
		}

		public void Clear()
		{
			BaseClear();
    }
	}
}
