/*
 * Holds open JcForm screens in a CollectionBase list with a typed indexer, add, insert, remove and
 * lookup, and finds a screen by its Name.
 */
using System;
using System.Collections;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcFormCollection.
	/// </summary>
	public class JcFormCollection: CollectionBase 
	{
		public JcForm this[int index]  
		{
			get  
			{
				return( (JcForm) List[index] );
			}
			set  
			{
				List[index] = value;
			}
		}

		public int Count
		{
			get  
			{
				return( List.Count );
			}
		}

		public int Add( JcForm value )  
		{
			return( List.Add( value ) );
		}

		public int IndexOf( JcForm value )  
		{
			return( List.IndexOf( value ) );
		}

		/// <summary>
		/// Walks the list in order and returns the first form whose Name equals the argument by
		/// case-sensitive ordinal comparison. With duplicate names the earlier form wins, and null
		/// is returned when none matches.
		/// </summary>
		public JcForm Form(string UserFormName)
		{
			if(Count > 0)
			{
				foreach(JcForm frm in List)
				{
					if(frm.Name == UserFormName)
					{
						return frm;
					}
				}
			}
			return null;
		}
		public bool Contains( JcForm value )  
		{
			return( List.Contains( value ) );
		}

		public void Insert( int index, JcForm value )  
		{
			List.Insert( index, value );
		}

		public void Remove( JcForm value )  
		{
			List.Remove( value );
		}

		/// <summary>
		/// These overrides also catch values arriving through the untyped IList interface of
		/// CollectionBase. Since null is not a JcForm, a null form can never be stored.
		/// </summary>
		protected override void OnInsert( int index, Object value )  
		{
			if ( ! ( value is JcForm ) )
			{
				throw new ArgumentException( "value must be of type JcForm.", "value" );
			}
		}

		protected override void OnRemove( int index, Object value )  
		{
			if ( ! ( value is JcForm ) )
			{
				throw new ArgumentException( "value must be of type JcForm.", "value" );
			}
		}
		protected override void OnSet( int index, Object oldValue, Object newValue )  
		{
			if ( ! ( newValue is JcForm ) )
			{
				throw new ArgumentException( "newValue must be of type JcForm.", "newValue" );
			}
		}

		protected override void OnValidate( Object value )  
		{
			if ( ! ( value is JcForm ) )
				throw new ArgumentException( "value must be of type JcForm." );
		}
	}

}
