using System;
using System.Drawing.Design;

namespace BelvaRia
{
	/// <summary>
	/// Die JcDbPanelCollection-Klasse ist eine typisierte Sammlung von JcDbPanel-Objekten.
	/// </summary>
	public class JcDbPanelCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Ruft das JcDbPanel-Objekt ab, das an der angegebenen Position iín der Auflistung enthalten ist, bzw. legt dieses fest.
		/// </summary>
		/// <value>Ein JcDbPanel, das durch den angegebenen Index dargestellt wird.</value>
		public JcDbPanel this[int index]
		{
			get { return (JcDbPanel)List[index]; }
			set { List[index] = value; }
		}
		/// <summary>
		/// Fügt der Auflistung ein JcDbPanel-Objekt hinzu.
		/// </summary>
		/// <param name="value">Das hinzuzufügende JcDbPanel-Objekt.</param>
		/// <returns>Der Index des JcDbPanel-Objektes, das der Auflistung hinzugefügt wurde.</returns>
		public int Add(JcDbPanel value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// Gibt den Index des angegebenen Elementes in der JcDbPanelCollection-Auflistung zurück.
		/// </summary>
		/// <param name="value">Das JcDbPanel-Objekt, dessen Index abgefragt werden soll.</param>
		/// <returns>Den Index des abzufragenden Objektes in der Auflistung bzw. -1, falls nicht gefunden.</returns>
		public int IndexOf(JcDbPanel value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Fügt der Auflistung ein JcDbPanel an dem angegebenen Index hinzu.
		/// </summary>
		/// <param name="index">Der Index, an dem value eingefügt werden soll.</param>
		/// <param name="value">Das einzufügende JcDbPanel</param>
		public void Insert(int index, JcDbPanel value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Entfernt ein JcDbPanel-Objekt aus der Auflistung.
		/// </summary>
		/// <param name="value">Das zu entfernende JcDbPanel.</param>
		public void Remove(JcDbPanel value)
		{
			List.Remove(value);
		}
		/// <summary>
		/// Stellt fest, ob die JcDbPanelCollection-Auflistung ein bestimmtes JcDbPanel-Objekt enthält.
		/// </summary>
		/// <param name="value">Das JcDbPanel-Objekt, dessen Vorhandensein von der Auflistung bestimmt werden soll.</param>
		/// <returns>True, falls value in der Auflistung vorhanden ist; andernfalls false.</returns>
		public bool Contains(JcDbPanel value)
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
			// Same checks as the filter control collection, but failures throw JcException with
			// level Error instead of ArgumentException.
			if (!(value is JcDbPanel))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDbPanel.");
		}
		/// <summary>
		/// Führt während der Ausführung zusätzliche benutzerdefinierte Prozesse aus, wenn ein Wert aus der Instanz von CollectionBase entfernt wird.  Dies ist eine geschützte Methode.
		/// </summary>
		/// <param name="index">Der nullbasierte Index an der <paramref name="value" /> befindet.</param>
		/// <param name="value">Der zuentfernende Wert.  <paramref name="value" /> ist <see langword="null" />.</param>
		protected override void OnRemove(int index, Object value)
		{
			// Removing an object of another type, or null, throws instead of being ignored.
			if (!(value is JcDbPanel))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDbPanel.");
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
			if (!(newValue is JcDbPanel))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDbPanel.");
		}
		/// <summary>
		/// Überprüft den Wert während der Ausführung.
		/// </summary>
		/// <param name="value">Der zu überprüfende Wert.</param>
		protected override void OnValidate(Object value)
		{
			// CollectionBase runs this check before the insert and set hooks, so null and wrong
			// types are rejected before the list changes.
			if (!(value is JcDbPanel))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcDbPanel.");
		}
	}
}
