/*
 * A list that holds only Windows Forms controls, built on CollectionBase. Its typed members pass
 * their calls to the inner List. The hooks throw JcException for any item that is not a Control,
 * null included, even when the item arrives through the non-generic IList interface. Adding a
 * control to this list does not change its parent.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;

namespace BelvaRia
{

	public class JcControlCollection : CollectionBase
	{
		
		public Control this[int index]
		{
			get { return (Control) List[index]; }
			set { List[index] = value; }
		}
		
		public int Add(Control value)
		{
			return List.Add(value);
		}

		public int IndexOf(Control value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Control value)
		{
			List.Insert(index, value);
		}

		public void Remove(Control value)
		{
			// CollectionBase throws ArgumentException when the control is not in the list.
			List.Remove(value);
		}

		public Boolean Contains(Control value)
		{
			return (List.Contains(value));
		}

		protected override void OnInsert(int index, Object value)
		{
			if (!(value is Control))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ Control.");
		}
		protected override void OnRemove(int index, Object value)
		{
			if (!(value is Control))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ Control.");
		}
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (!(newValue is Control))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ Control.");
		}
		protected override void OnValidate(Object value)
		{
			if (!(value is Control))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ Control.");
		}
	}
}
