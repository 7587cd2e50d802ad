/*
 * Wraps a value of type T with an optional key and raises OnValueChanged only when an assignment
 * really changes it. Assignments through Value and through ParseValue both go through
 * TryUpdateValue, which compares the old and new values in a null-safe way and stores the new one.
 * ParseValue converts text by the runtime type of the current value, and it logs any failure
 * before rethrowing it.
 */
using System;
using jalneLio.Common.Logging;

namespace jalneLio.Common {
    public class SharedSettings<T> : ISharedSetting {
        private readonly ILog log;
        private T value;

        public string Key { get; }

        public SharedSettings(T startingValue) {
            Value = startingValue;
            log = DaldeZaLogManager.GetLogger(GetType(), null);
        }

        public SharedSettings(string key, T startingValue) : this(startingValue) {
            Key = key;
        }

        public delegate void SettingValueChanged(T valueBefore, T valueAfter);
        public event SettingValueChanged OnValueChanged;

        public T Value {
            get => value;
            set {
                var valueBefore = this.value;
                // Passes false and raises the event itself, so one assignment fires OnValueChanged
                // exactly once, with the value captured before the update.
                if (TryUpdateValue(value, raiseOnValueChangedEvent: false)) {
                    OnValueChanged?.Invoke(valueBefore, value);
                }
            }
        }

        private bool TryUpdateValue(T newValue, bool raiseOnValueChangedEvent) {
            // Null equals only null; otherwise the current value's Equals decides, so assigning an
            // equal value stores nothing and returns false.
            if( ReferenceEquals(this.value, null) ? ReferenceEquals(newValue, null) : this.value.Equals(newValue) ) {
                return false;
            }
            var oldValue = this.value;
            this.value = newValue;
            if (raiseOnValueChangedEvent) {
                OnValueChanged?.Invoke(oldValue, newValue);
            }
            return true;
        }

        public static implicit operator SharedSettings<T>(T value) {
            return new SharedSettings<T>(value);
        }

        public static implicit operator T(SharedSettings<T> value) {
            return value.Value;
        }

        public bool ParseValue(string valueString, out string prevValue) {
            prevValue = Value?.ToString();
            try {
                // Dispatch is on the current value's runtime type, not on T. A null current value
                // takes the string branch, and the cast there throws InvalidCastException when T
                // is not string. Unparseable int or bool text, or text that equals the current
                // value, returns false without throwing.
                switch ((object) Value) {
                    case int _: return int.TryParse(valueString, out int valueInt) && TryUpdateValue((T) (object) valueInt, raiseOnValueChangedEvent: true);
                    case bool _: return bool.TryParse(valueString, out bool valueBool) && TryUpdateValue((T) (object) valueBool, raiseOnValueChangedEvent: true);
                    case string _:
                    case null: return TryUpdateValue((T) (object) (valueString ?? ""), raiseOnValueChangedEvent: true);
                    default:
                        throw new ArgumentException($"unexpected type {typeof(T)} failed to parse");
                }
            } catch (Exception) {
                log.Error($"Cannot parse config value from {prevValue} to {valueString}");
                throw;
            }
        }

        public override string ToString() {
            return Value?.ToString() ?? "not set";
        }
    }
}
