using System;
using System.Collections;
using C1.Win.C1Command;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcC1Command.
	/// </summary>
	public class JcC1CommandCollection : CollectionBase
	{
		// Typ-sichere Indexvariable.
		public C1Command this[int index]
		{
			get	{ return (C1Command) List[index];}
			set { List[index] = value;}
		}
		
		// Methode für das Hinzufügen neuer Datensätze.
		public int Add (C1Command value)
		{
			return (List.Add (value));
		}

		// Hilft beim Auffinden von Datensätzen.
		public int IndexOf(C1Command value)
		{
			return (List.IndexOf (value));
		}
		
		// Einfügen eines Objekts in die bestimmte Indexposition.
		public void Insert(int index, C1Command value)
		{
			List.Insert (index, value);
		}

		// Entfernt einen Datensatz.
		public void Remove (C1Command value)
		{
			List.Remove (value);
		}

		// Überprüft ob ein bestimmter Datensatz existiert.
		public bool Contains(C1Command value)
		{
			return List.Contains (value);
		}

		/// <summary>
		/// These hooks keep the list limited to C1Command objects. The typed methods already check
		/// this at compile time; the hooks also cover access through the untyped IList.
		/// </summary>
		protected override void OnInsert (int index, object value)
		{
			if (! (value is C1Command))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ C1Command.");
		}
		
		/// <summary>
		/// Removing a value that is not a C1Command throws instead of being silently ignored.
		/// </summary>
		protected override void OnRemove (int index, object value)
		{
			if (! (value is C1Command))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ C1Command.");
		}

		protected override void OnSet (int index, object oldValue, object newValue)
		{
			if (! (newValue is C1Command))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ C1Command.");
		}

		/// <summary>
		/// OnValidate also runs for inserts, sets and removes made through List, so a wrong type
		/// fails before the list changes.
		/// </summary>
		protected override void OnValidate (object value)
		{
			if (! (value is C1Command))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ C1Command.");
			}
		}
}
