/*
 * Classifies an attribute's display state by comparing its current, original and mod values. Only
 * int-valued attributes are handled, and any other type throws NotImplementedException. GetState
 * casts to an int? attribute and hands it to the generic classifier. That classifier turns missing
 * values into zero, then checks damaged, normal and mod up in that order, and falls back to mod
 * down.
 */
using System;

using solnerex.core.attributes;


namespace phoenix.cards
{
	public static class AttributeColorer
	{
		public enum State
		{
			Normal,
			ModUp,
			ModDown,
			Damaged
		}

		public static State GetState( IAttribute attribute )
		{
			State state;

			if ( attribute is IAttribute<int?> )
			{
				state = getState<int>( (IAttribute<int?>) attribute );
			}
			else
			{
				throw new NotImplementedException();
			}

			return state;
		}

		private static State getState<T>( IAttribute<T?> attribute ) where T : struct
		{
			State state;

			if ( attribute == null )
			{
				state = State.Normal;
			}
			else
			{
				T value;
				T originalValue;
				T modValue;

				 // A null Value, OriginalValue or ModValue is treated as default(T), which is zero
				 // for int.
				 value = attribute.Value ?? default(T);
				 originalValue = attribute.OriginalValue ?? default(T);
				 modValue = attribute.ModValue ?? default(T);

				// Past this check, value equals originalValue. Normal then means the mod is zero,
				// and ModUp reduces to mod > 0: value 3, original 3 and mod 2 give 3 > 1, so the
				// state is ModUp.
				if( isDamaged( value, originalValue ) )
				{
					state = State.Damaged;
				}
				else if ( isNormal(value, originalValue, modValue) )
				{
					state = State.Normal;
				}
				else if ( isModUp(value, originalValue, modValue) )
				{
					state = State.ModUp;
				}
				else
				{
					state = State.ModDown;
				}
			}

			return state;
		}

		private static bool isDamaged<T>( T value, T originalValue )
		{
			bool damaged;

			if ( value is int )
			{
				int intValue = Convert.ToInt32( value );
				int intOriginalValue = Convert.ToInt32( originalValue );

				damaged = (intValue != intOriginalValue);
			}
			else
			{
				throw new NotImplementedException();
			}

			return damaged;
		}

		private static bool isNormal<T>(T value, T originalValue, T modValue)
		{
			bool normal;

			if (value is int)
			{
				int intValue = Convert.ToInt32(value);
				int intOriginalValue = Convert.ToInt32(originalValue);
				int intModValue = Convert.ToInt32(modValue);

				normal = (intModValue == 0 && intValue == intOriginalValue);
			}
			else
			{
				throw new NotImplementedException();
			}

			return normal;
		}

		private static bool isModUp<T>(T value, T originalValue, T modValue)
		{
			bool normal;

			if (value is int)
			{
				int intValue = Convert.ToInt32(value);
				int intOriginalValue = Convert.ToInt32(originalValue);
				int intModValue = Convert.ToInt32(modValue);

				// With value 3, original 3 and mod -1, the test is 3 > 4, which is false, so
				// getState falls through to ModDown.
				normal = (intValue > intOriginalValue - intModValue );
			}
			else
			{
				throw new NotImplementedException();
			}

			return normal;
		}
	}
}
