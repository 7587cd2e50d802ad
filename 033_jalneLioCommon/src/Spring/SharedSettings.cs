/*
 * Holds a value of type T and raises OnValueChanged with the old and new value only when a write
 * actually changes it. The setter and ParseValue both store through TryUpdateValue, but only the
 * setter raises the event; ParseValue lets int and bool settings be set from text through
 * ISharedSetting.
 */
using System;
using jalneLio.Common.Spring;


namespace jalneLio.Common.Spring
{
	public class SharedSettings<T> : ISharedSetting
	{
		public delegate void SettingValueChanged(T valueBefore, T valueAfter);

		public event SettingValueChanged OnValueChanged;

		private T value;

		public T Value
		{
			get => value;
            
			set
			{
				// Captured before TryUpdateValue overwrites the field, so handlers receive the
				// true previous value.
				var valueBefore = this.value; 
				if (TryUpdateValue(value))
				{
					OnValueChanged?.Invoke(valueBefore, value);
				}
			}
		}

		private bool TryUpdateValue(T newValue)
		{
			// Null-safe equality check: setting 5 when 5 is stored returns false, so no event
			// fires.
			if (value == null ? newValue == null : value.Equals(newValue)) return false;

			value = newValue;
			return true;
		}

		public SharedSettings(T startingValue)
		{
			Value = startingValue;
		}

		public static implicit operator SharedSettings<T>(T value)
		{
			return new SharedSettings<T>(value);
		}

		public static implicit operator T(SharedSettings<T> value)
		{
			return value.Value;
		}

		public bool ParseValue(string valueString, out string prevValue)
		{
			prevValue = Value.ToString();
			// Chooses the parser by the stored value's runtime type; any type other than int or
			// bool throws.
			switch (Value)
			{
				case int _:
					if (int.TryParse(valueString, out var intValue))
					{
						return TryUpdateValue((T)(object)intValue);
					}
					break;
				case bool _:
					if (bool.TryParse(valueString, out var boolValue))
					{
						return TryUpdateValue((T)(object)boolValue);
					}
					break;
				default:
					throw new ArgumentException($"unexpected type {typeof(T)} failed to parse");
			}

			return false;
		}
        
		public override string ToString()
		{
			// A null value prints as "not set".
			return Value?.ToString() ?? "not set";
		}
	}

	public interface ISharedSetting
	{
		bool ParseValue(string value, out string prevValue);
	}
}
