/*
 * Maps the three named WhatToPay values to their names through compile-time nameof; any other
 * value falls back to the enum's ToString.
 */
namespace LoyaltyProgramEngine
{
	public static class WhatToPayExtensions
	{
		public static string ToName(this WhatToPay whatToPay)
		{
			switch (whatToPay)
			{
				case WhatToPay.All:
					return nameof(WhatToPay.All);
				case WhatToPay.OnlySelected:
					return nameof(WhatToPay.OnlySelected);
				case WhatToPay.AllExceptSelected:
					return nameof(WhatToPay.AllExceptSelected);
				default:
					return whatToPay.ToString();
			}
		}
	}
}
