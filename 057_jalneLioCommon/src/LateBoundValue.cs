using System;

namespace jalneLio.Common
{
	/// <summary>
	/// Lookalike <see cref="Lazy{T}" />, which allows to set value to hook getter.
	/// </summary>
	public class LateBoundValue<TValue>
	{
		private bool isCreated;
		private TValue value;
		private Func<TValue> getter;

		public LateBoundValue(Func<TValue> getter)
		{
			this.getter = getter;
		}

		/// <summary>
		/// Value must be assigned or SetGetter called before reading Value.
		/// </summary>
		public LateBoundValue()
		{
		}

		public LateBoundValue(TValue initialValue)
		{
			Value = initialValue;
		}

		/// <summary>
		/// Sets getter and clears internal value
		/// </summary>
		public void SetGetter(Func<TValue> getValue)
		{
			isCreated = false;
			getter = getValue;
			value = default;
		}

		public TValue Value
		{
			get
			{
				if (!this.isCreated)
				{
					value = getter();
					isCreated = true;
					return value;
				}
				return value;
			}
			set
			{
				this.value = value;
				this.isCreated = true;
				// An assigned value drops the getter, so it is never called afterwards.
				this.getter = null;
			}
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}
}
