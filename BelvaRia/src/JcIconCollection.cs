using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcIcons.
	/// </summary>
	public class JcIconCollection : System.Collections.Specialized.NameObjectCollectionBase
	{
		// Creates an empty bitmap collection.
		public JcIconCollection()
		{
		}

		// Creates a bitmap collection from 
		// an existing dictionary.
		public JcIconCollection(IDictionary d)
		{
			foreach (DictionaryEntry de in d)
				BaseAdd((string) de.Key, de.Value);
		}

		// Allow Enumeration.
		DictionaryEntry de = new DictionaryEntry(); // Only one needed
		/// <summary>
		/// DictionaryEntry is a struct, so every call returns a copy even though one field is
		/// reused.
		/// </summary>
		public DictionaryEntry this[int index]
		{
			get 
			{
				de.Key = BaseGetKey(index);
				de.Value = BaseGet(index);
				return de;
			}
		}
		public string imagePath;

		public string ImagePath 
		{
			get { return imagePath;}
			set {imagePath = value; }
		}

		// Defines the bitmap collection's set accessor.
		public object this[string key]
		{
			get   
			{
				object value = null;
				try 
				{
					// A missing key loads "<key>.ico" from ImagePath and caches it. File errors
					// reach the caller.
					value = BaseGet(key);
					if (value == null) 
					{
						value = AddFromFile(key);
					}
				} 
				catch 
				{
					throw;
				}
				return value;
			}
			set 
			{
				BaseSet(key, value);
			}
		}
			
		// Defines the bitmap collection's key accessor.
		public string[] AllKeys
		{
			get   
			{
				return BaseGetAllKeys();
			}
		}

		// Defines the bitmap collection's iValue accessor.
		public Array AllValues
		{
			get   
			{
				return BaseGetAllValues();
			}
		}

		// Defines the bitmap collection's iValue accessor.
		public string[] AllStringValues
		{
			get   
			{
				// The cast works only if every value is a string.
				return (string[])BaseGetAllValues(System.Type.GetType("System.String"));
			}
		}

		// Defines the bitmap collection's hasKey accessor.
		public bool HasKeys
		{
			get   
			{
				return BaseHasKeys();
			}
		}

		public Icon AddFromFile(string key) 
		{
			Icon ic = null;
			try 
			{
				string path = ImagePath;
				// With an empty path the file is looked up relative to the working directory:
				// "app" gives "app.ico", while the path C:\i gives C:\i\app.ico.
				if (!string.IsNullOrEmpty(path)) {path += "\\";}
				path = path + key + @".ico";
				ic = new Icon(path);
				// Add uses BaseAdd, so the loaded icon is stored under the key and later reads
				// take it from the collection.
				this.Add(key,ic);
			} 
			catch 
			{
				throw;
			}
			return ic;
		}

		public void Add(string key, object value)
		{
			BaseAdd(key, value);
		}

		// Deletes a bitmap collection item using its key.
		public void Remove(string key)      
		{
			BaseRemove(key);
		}

		// Deletes a bitmap collection item using its index.
		public void Remove(int index)
		{
			 BaseRemoveAt(index);
		}

		// Clears all the elements in the bitmap collection.
		public void Clear()
		{
			BaseClear();
		}
	}
}
