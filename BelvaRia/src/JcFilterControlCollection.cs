using System;
using System.Drawing.Design;

namespace BelvaRia
{
	/// <summary>
	/// Die JcFilterControlCollection-Klasse ist eine typisierte Sammlung von JcFilterControl-Objekten.
	/// </summary>
	public class JcFilterControlCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Ruft das JcFilterControl-Objekt ab, das an der angegebenen Position iín der Auflistung enthalten ist, bzw. legt dieses fest.
		/// </summary>
		/// <value>Ein JcFilterControl, das durch den angegebenen Index dargestellt wird.</value>
		public JcFilterControl this[int index]
		{
			get { return (JcFilterControl)List[index]; }
			set { List[index] = value; }
		}
		/// <summary>
		/// Fügt der Auflistung ein JcFilterControl-Objekt hinzu.
		/// </summary>
		/// <param name="value">Das hinzuzufügende JcFilterControl-Objekt.</param>
		/// <returns>Der Index des JcFilterControl-Objektes, das der Auflistung hinzugefügt wurde.</returns>
		public int Add(JcFilterControl value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// Gibt den Index des angegebenen Elementes in der JcFilterControlCollection-Auflistung zurück.
		/// </summary>
		/// <param name="value">Das JcFilterControl-Objekt, dessen Index abgefragt werden soll.</param>
		/// <returns>Den Index des abzufragenden Objektes in der Auflistung bzw. -1, falls nicht gefunden.</returns>
		public int IndexOf(JcFilterControl value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Fügt der Auflistung ein JcFilterControl an dem angegebenen Index hinzu.
		/// </summary>
		/// <param name="index">Der Index, an dem value eingefügt werden soll.</param>
		/// <param name="value">Das einzufügende JcFilterControl</param>
		public void Insert(int index, JcFilterControl value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Entfernt ein JcFilterControl-Objekt aus der Auflistung.
		/// </summary>
		/// <param name="value">Das zu entfernende JcFilterControl.</param>
		public void Remove(JcFilterControl value)
		{
			List.Remove(value);
		}
		/// <summary>
		/// Stellt fest, ob die JcFilterControlCollection-Auflistung ein bestimmtes JcFilterControl-Objekt enthält.
		/// </summary>
		/// <param name="value">Das JcFilterControl-Objekt, dessen Vorhandensein von der Auflistung bestimmt werden soll.</param>
		/// <returns>True, falls value in der Auflistung vorhanden ist; andernfalls false.</returns>
		public bool Contains(JcFilterControl value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Führt während der Ausführung zusätzliche benutzerdefinierte Prozesse aus, wenn ein Wert in der Instanz von CollectionBase eingefügt wird.  Dies ist eine geschützte Methode.
		/// </summary>
		/// <param name="index">Der nullbasierte Index an der <paramref name="value" />wird eingefügt.</param>
		/// <param name="value">Der einzufügende Werte.  <paramref name="value" />ist <see langword="null" />.</param>
		protected override void OnInsert(int index, Object value)
		{
			// Insert, remove, set and validate all reject anything that is not a JcFilterControl,
			// including null, with an ArgumentException.
			if (!(value is JcFilterControl))
				throw new ArgumentException("value must be of type JcFilterControl.", "value");
		}
		/// <summary>
		/// Führt während der Ausführung zusätzliche benutzerdefinierte Prozesse aus, wenn ein Wert aus der Instanz von CollectionBase entfernt wird.  Dies ist eine geschützte Methode.
		/// </summary>
		/// <param name="index">Der nullbasierte Index an der <paramref name="value" /> befindet.</param>
		/// <param name="value">Der zuentfernende Wert.  <paramref name="value" /> ist <see langword="null" />.</param>
		protected override void OnRemove(int index, Object value)
		{
			// Removing an object of another type also throws instead of being ignored.
			if (!(value is JcFilterControl))
				throw new ArgumentException("value must be of type JcFilterControl.", "value");
		}
		/// <summary>
		/// Führt während der Ausführung zusätzliche benutzerdefinierte Prozesse aus, wenn ein Wert in der Instanz von CollectionBase festgelegt wird.  Dies ist eine geschützte Methode.
		/// </summary>
		/// <param name="index">Der nullbasierte Index an der <paramref name="value" /> befindet.</param>
		/// <param name="oldValue">Der zu ersetzenden Wert.</param>
		/// <param name="newValue">Der neue Wert.</param>
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			// Only the new value is checked; the replaced value is not inspected.
			if (!(newValue is JcFilterControl))
				throw new ArgumentException("newValue must be of type JcFilterControl.", "newValue");
		}
		/// <summary>
		/// Überprüft den Wert während der Ausführung.
		/// </summary>
		/// <param name="value">Der zu überprüfende Wert.</param>
		protected override void OnValidate(Object value)
		{
			// CollectionBase calls this before OnInsert and OnSet, so a wrong type is rejected
			// here first and the collection stays unchanged.
			if (!(value is JcFilterControl))
				throw new ArgumentException("value must be of type JcFilterControl.");
		}
	}
}
