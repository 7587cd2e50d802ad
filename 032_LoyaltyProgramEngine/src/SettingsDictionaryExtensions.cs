/*
 * Reads editor settings stored as flat string key/value pairs. Wildcard masks come from a
 * comma-separated "MaskType[]" list whose 1-based positions prefix the "_MaskValue", "_UnitsPrice"
 * and "_ProductSize" keys of each entry. ToSettings maps the whole dictionary onto a settings
 * object through Json.NET.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using jalneLio.Common;

namespace LoyaltyProgramEngine
{
    public static class SettingsDictionaryExtensions
    {
        public static List<WildcardWithSizeItem> GetWildcardWithSizeItems(this Dictionary<string, string> settings)
        {
	        List<WildcardWithSizeItem> res = new List<WildcardWithSizeItem>();

			string masks;
			// Without a "MaskType[]" key the result is an empty list.
			if (settings.TryGetValue("MaskType[]", out masks))
			{				
				var maskTypes = masks.Split(',');
				for (int maskTypeCounter = 0; maskTypeCounter < maskTypes.Length; maskTypeCounter++)
				{
					// Keys are numbered from 1 by position in the type list, e.g. "2,x" gives
					// entries "1_…" and "2_…".
					var maskItemCounter = (maskTypeCounter + 1).ToString(CultureInfo.InvariantCulture);
					string maskValue;
					settings.TryGetValue(maskItemCounter + "_MaskValue", out maskValue);
					// Entries with a blank mask value are skipped, but the numbering still follows
					// their position.
					if (!string.IsNullOrWhiteSpace(maskValue))
					{
						// An unparsable type uses the constructor that takes only the mask value;
						// Enum.ToObject accepts numbers that match no defined MaskType.
						var hasType = int.TryParse(maskTypes[maskTypeCounter], out int maskTypeInt);
						WildcardWithSizeItem item;
						if (hasType)
							item = new WildcardWithSizeItem((MaskType)Enum.ToObject(typeof(MaskType), maskTypeInt) , maskValue);
						else
							item = new WildcardWithSizeItem(maskValue);

						string unitsPrice;
						settings.TryGetValue(maskItemCounter + "_UnitsPrice", out unitsPrice);
						int.TryParse(unitsPrice, out int unitsPriceInt);
						// A missing, unparsable or below-1 units price becomes 1.
						item.UnitsPrice = unitsPriceInt >= 1 ? unitsPriceInt : 1;

						string size;
						settings.TryGetValue(maskItemCounter + "_ProductSize", out size);
						item.Size = size;
						res.Add(item);
					}
				}
			}

			return res;
        }

        public static List<WildcardItem> GetWildcardItems(this Dictionary<string, string> settings)
        {
	        // Drops Size and keeps the mask type, mask value and units price of each entry.
	        return settings
		        .GetWildcardWithSizeItems()
		        .Select(i => new WildcardItem(i.MaskType, i.MaskValue) { UnitsPrice = i.UnitsPrice })
		        .ToList();
        }
    
        /// <summary>
        /// Settings from the key/value form of the editor: each key names a property of the settings
        /// (e.g. "DiscountPercent" = "10"), values are converted to the property's type. Keys that
        /// name no property are ignored, properties without a key keep their defaults.
        /// </summary>
        public static T ToSettings<T>(this Dictionary<string, string> settings) where T : class, new()
        {
            if (settings == null || settings.Count == 0)
            {
                return new T();
            }

            // Values stay strings inside the JObject; Json.NET converts them to the property types
            // when the object is built.
            var json = new Newtonsoft.Json.Linq.JObject();
            foreach (var pair in settings)
            {
                json[pair.Key] = pair.Value;
            }

            return json.ToObject<T>() ?? new T();
        }
}
}
