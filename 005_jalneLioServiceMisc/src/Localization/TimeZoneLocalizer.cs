/*
 * Builds display names for time zones by putting a "(UTC±hh:mm)" prefix, derived from each zone's
 * base offset, in front of a localized name read from a resource class. The static constructor
 * first snapshots an offset string for every installed system zone, then creates the registry and
 * fills it through Init, which maps fixed zone ids to deferred resource lookups. GetLocalizedName
 * resolves an id through that registry and falls back to the operating system's own display name
 * for ids that were not registered. GetSystemTimeZonesNamesLocalized applies the same lookup to
 * every installed zone, and IsLocalized reports whether an id has a registered name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Service.Misc.Localization
{
	public static class TimeZoneLocalizer
	{
		/// <summary>
		/// Custom TimeSpan format for two-digit hours and minutes. The colon is escaped because
		/// custom TimeSpan formats reject unescaped literal characters with a FormatException.
		/// These formats also never print a sign, which is why GetStringOffset adds one itself.
		/// </summary>
		public const string OffsetFormat = "hh\\:mm";
		/// <summary>
		/// Zone id to offset prefix, computed once at type initialization from BaseUtcOffset.
		/// Daylight saving is therefore never reflected, and zones that appear on the system after
		/// initialization have no entry.
		/// </summary>
		private static readonly Dictionary<string, string> TimeZonesOffsets;

		/// <summary>
		/// The order matters for the registry: TimeZonesLocalizedDisplayNames must be created
		/// before Init calls Add on it. Any exception thrown here surfaces as
		/// TypeInitializationException and leaves the whole class unusable for the rest of the
		/// process.
		/// </summary>
		static TimeZoneLocalizer()
		{
			TimeZonesOffsets = GetStringOffsets();
			TimeZonesLocalizedDisplayNames = new Dictionary<string, Func<string>>();
			Init();
		}

		/// <summary>
		/// Produces one entry per installed zone keyed by TimeZoneInfo.Id. ToDictionary would throw
		/// on a repeated key, but system zone ids are unique.
		/// </summary>
		private static Dictionary<string, string> GetStringOffsets() => TimeZoneInfo.GetSystemTimeZones()
			.ToDictionary(
				zone => zone.Id,
				zone => GetStringOffset(zone.BaseUtcOffset));

		/// <summary>
		/// Formats an offset as "(UTC+hh:mm)". For example, -5 hours gives "(UTC-05:00)", +5:30
		/// gives "(UTC+05:30)" and zero gives "(UTC+00:00)". The "hh" specifier covers only the
		/// hours component, so a span of a day or more would lose its days.
		/// </summary>
		public static string GetStringOffset(TimeSpan offset)
		{
			// The sign is decided separately because OffsetFormat writes the magnitude only. Zero
			// counts as positive.
			string offsetSign = offset < TimeSpan.Zero ? "-" : "+";
			return $"(UTC{offsetSign}{offset.ToString(OffsetFormat)})";
		}

		/// <summary>
		/// Registry of registered zone ids, compared case-sensitively by the default string
		/// comparer. Each value is a function, so both the offset prefix and the resource string
		/// are read when a name is requested, not when the id is registered.
		/// </summary>
		private static Dictionary<string, Func<string>> TimeZonesLocalizedDisplayNames { get; set; }

		/// <summary>
		/// Registers every zone that has a resource name. It is called only from the static
		/// constructor, after both dictionaries exist.
		/// </summary>
		private static void Init()
		{
			// Each call adds through Dictionary.Add, which throws on an id that is already
			// present. Registering the same id twice would therefore break type initialization.
			AddTimeZoneLocalization("Dateline Standard Time", () => Misc.Properties.TimeZones.Zone1);
			AddTimeZoneLocalization("UTC-11", () => Misc.Properties.TimeZones.Zone2);
			AddTimeZoneLocalization("Hawaiian Standard Time", () => Misc.Properties.TimeZones.Zone3);
			AddTimeZoneLocalization("Alaskan Standard Time", () => Misc.Properties.TimeZones.Zone4);
			AddTimeZoneLocalization("Pacific Standard Time (Mexico)", () => Misc.Properties.TimeZones.Zone5);
			AddTimeZoneLocalization("Pacific Standard Time", () => Misc.Properties.TimeZones.Zone6);
			AddTimeZoneLocalization("US Mountain Standard Time", () => Misc.Properties.TimeZones.Zone7);
			AddTimeZoneLocalization("Mountain Standard Time", () => Misc.Properties.TimeZones.Zone8);
			AddTimeZoneLocalization("Mountain Standard Time (Mexico)", () => Misc.Properties.TimeZones.Zone9);
			AddTimeZoneLocalization("Central Standard Time (Mexico)", () => Misc.Properties.TimeZones.Zone10);
			AddTimeZoneLocalization("Canada Central Standard Time", () => Misc.Properties.TimeZones.Zone11);
			AddTimeZoneLocalization("Central America Standard Time", () => Misc.Properties.TimeZones.Zone12);
			AddTimeZoneLocalization("Central Standard Time", () => Misc.Properties.TimeZones.Zone13);
			AddTimeZoneLocalization("SA Pacific Standard Time", () => Misc.Properties.TimeZones.Zone14);
			AddTimeZoneLocalization("Eastern Standard Time", () => Misc.Properties.TimeZones.Zone15);
			AddTimeZoneLocalization("US Eastern Standard Time", () => Misc.Properties.TimeZones.Zone16);
			AddTimeZoneLocalization("Venezuela Standard Time", () => Misc.Properties.TimeZones.Zone17);
			AddTimeZoneLocalization("Paraguay Standard Time", () => Misc.Properties.TimeZones.Zone18);
			AddTimeZoneLocalization("Atlantic Standard Time", () => Misc.Properties.TimeZones.Zone19);
			AddTimeZoneLocalization("SA Western Standard Time", () => Misc.Properties.TimeZones.Zone20);
			AddTimeZoneLocalization("Central Brazilian Standard Time", () => Misc.Properties.TimeZones.Zone21);
			AddTimeZoneLocalization("Pacific SA Standard Time", () => Misc.Properties.TimeZones.Zone22);
			AddTimeZoneLocalization("Newfoundland Standard Time", () => Misc.Properties.TimeZones.Zone23);
			AddTimeZoneLocalization("E. South America Standard Time", () => Misc.Properties.TimeZones.Zone24);
			AddTimeZoneLocalization("Argentina Standard Time", () => Misc.Properties.TimeZones.Zone25);
			AddTimeZoneLocalization("Greenland Standard Time", () => Misc.Properties.TimeZones.Zone26);
			AddTimeZoneLocalization("SA Eastern Standard Time", () => Misc.Properties.TimeZones.Zone27);
			AddTimeZoneLocalization("Montevideo Standard Time", () => Misc.Properties.TimeZones.Zone28);
			AddTimeZoneLocalization("Bahia Standard Time", () => Misc.Properties.TimeZones.Zone29);
			AddTimeZoneLocalization("UTC-02", () => Misc.Properties.TimeZones.Zone30);
			AddTimeZoneLocalization("Mid-Atlantic Standard Time", () => Misc.Properties.TimeZones.Zone31);
			AddTimeZoneLocalization("Azores Standard Time", () => Misc.Properties.TimeZones.Zone32);
			AddTimeZoneLocalization("Cape Verde Standard Time", () => Misc.Properties.TimeZones.Zone33);
			AddTimeZoneLocalization("UTC", () => Misc.Properties.TimeZones.Zone34);
			AddTimeZoneLocalization("GMT Standard Time", () => Misc.Properties.TimeZones.Zone35);
			AddTimeZoneLocalization("Morocco Standard Time", () => Misc.Properties.TimeZones.Zone36);
			AddTimeZoneLocalization("Greenwich Standard Time", () => Misc.Properties.TimeZones.Zone37);
			AddTimeZoneLocalization("W. Europe Standard Time", () => Misc.Properties.TimeZones.Zone38);
			AddTimeZoneLocalization("Central Europe Standard Time", () => Misc.Properties.TimeZones.Zone39);
			AddTimeZoneLocalization("Romance Standard Time", () => Misc.Properties.TimeZones.Zone40);
			AddTimeZoneLocalization("Central European Standard Time", () => Misc.Properties.TimeZones.Zone41);
			AddTimeZoneLocalization("Namibia Standard Time", () => Misc.Properties.TimeZones.Zone42);
			AddTimeZoneLocalization("W. Central Africa Standard Time", () => Misc.Properties.TimeZones.Zone43);
			AddTimeZoneLocalization("Jordan Standard Time", () => Misc.Properties.TimeZones.Zone44);
			AddTimeZoneLocalization("GTB Standard Time", () => Misc.Properties.TimeZones.Zone45);
			AddTimeZoneLocalization("Middle East Standard Time", () => Misc.Properties.TimeZones.Zone46);
			AddTimeZoneLocalization("FLE Standard Time", () => Misc.Properties.TimeZones.Zone47);
			AddTimeZoneLocalization("E. Europe Standard Time", () => Misc.Properties.TimeZones.Zone48);
			AddTimeZoneLocalization("Syria Standard Time", () => Misc.Properties.TimeZones.Zone49);
			AddTimeZoneLocalization("Israel Standard Time", () => Misc.Properties.TimeZones.Zone50);
			AddTimeZoneLocalization("Egypt Standard Time", () => Misc.Properties.TimeZones.Zone51);
			AddTimeZoneLocalization("Kaliningrad Standard Time", () => Misc.Properties.TimeZones.Zone52);
			AddTimeZoneLocalization("Turkey Standard Time", () => Misc.Properties.TimeZones.Zone53);
			AddTimeZoneLocalization("Libya Standard Time", () => Misc.Properties.TimeZones.Zone54);
			AddTimeZoneLocalization("South Africa Standard Time", () => Misc.Properties.TimeZones.Zone55);
			AddTimeZoneLocalization("Arabic Standard Time", () => Misc.Properties.TimeZones.Zone56);
			AddTimeZoneLocalization("Russian Standard Time", () => Misc.Properties.TimeZones.Zone57);
			AddTimeZoneLocalization("Arab Standard Time", () => Misc.Properties.TimeZones.Zone58);
			AddTimeZoneLocalization("Belarus Standard Time", () => Misc.Properties.TimeZones.Zone59);
			AddTimeZoneLocalization("E. Africa Standard Time", () => Misc.Properties.TimeZones.Zone60);
			AddTimeZoneLocalization("Iran Standard Time", () => Misc.Properties.TimeZones.Zone61);
			AddTimeZoneLocalization("Arabian Standard Time", () => Misc.Properties.TimeZones.Zone62);
			AddTimeZoneLocalization("Azerbaijan Standard Time", () => Misc.Properties.TimeZones.Zone63);
			AddTimeZoneLocalization("Caucasus Standard Time", () => Misc.Properties.TimeZones.Zone64);
			// Keys must match TimeZoneInfo.Id exactly, including case, spaces and punctuation, as
			// with ids like "Russia Time Zone 3" or "UTC-02". An id that matches no system zone
			// still registers, but it gets no offset prefix. A system zone whose id is misspelled
			// here falls through to the operating system display name.
			AddTimeZoneLocalization("Russia Time Zone 3", () => Misc.Properties.TimeZones.Zone65);
			AddTimeZoneLocalization("Mauritius Standard Time", () => Misc.Properties.TimeZones.Zone66);
			AddTimeZoneLocalization("Georgian Standard Time", () => Misc.Properties.TimeZones.Zone67);
			AddTimeZoneLocalization("Afghanistan Standard Time", () => Misc.Properties.TimeZones.Zone68);
			AddTimeZoneLocalization("West Asia Standard Time", () => Misc.Properties.TimeZones.Zone69);
			AddTimeZoneLocalization("Ekaterinburg Standard Time", () => Misc.Properties.TimeZones.Zone70);
			AddTimeZoneLocalization("Pakistan Standard Time", () => Misc.Properties.TimeZones.Zone71);
			AddTimeZoneLocalization("India Standard Time", () => Misc.Properties.TimeZones.Zone72);
			AddTimeZoneLocalization("Sri Lanka Standard Time", () => Misc.Properties.TimeZones.Zone73);
			AddTimeZoneLocalization("Nepal Standard Time", () => Misc.Properties.TimeZones.Zone74);
			AddTimeZoneLocalization("Central Asia Standard Time", () => Misc.Properties.TimeZones.Zone75);
			AddTimeZoneLocalization("Bangladesh Standard Time", () => Misc.Properties.TimeZones.Zone76);
			AddTimeZoneLocalization("N. Central Asia Standard Time", () => Misc.Properties.TimeZones.Zone77);
			AddTimeZoneLocalization("Myanmar Standard Time", () => Misc.Properties.TimeZones.Zone78);
			AddTimeZoneLocalization("SE Asia Standard Time", () => Misc.Properties.TimeZones.Zone79);
			AddTimeZoneLocalization("North Asia Standard Time", () => Misc.Properties.TimeZones.Zone80);
			AddTimeZoneLocalization("China Standard Time", () => Misc.Properties.TimeZones.Zone81);
			AddTimeZoneLocalization("North Asia East Standard Time", () => Misc.Properties.TimeZones.Zone82);
			AddTimeZoneLocalization("Singapore Standard Time", () => Misc.Properties.TimeZones.Zone83);
			AddTimeZoneLocalization("W. Australia Standard Time", () => Misc.Properties.TimeZones.Zone84);
			AddTimeZoneLocalization("Taipei Standard Time", () => Misc.Properties.TimeZones.Zone85);
			AddTimeZoneLocalization("Ulaanbaatar Standard Time", () => Misc.Properties.TimeZones.Zone86);
			AddTimeZoneLocalization("Tokyo Standard Time", () => Misc.Properties.TimeZones.Zone87);
			AddTimeZoneLocalization("Korea Standard Time", () => Misc.Properties.TimeZones.Zone88);
			AddTimeZoneLocalization("Yakutsk Standard Time", () => Misc.Properties.TimeZones.Zone89);
			AddTimeZoneLocalization("Cen. Australia Standard Time", () => Misc.Properties.TimeZones.Zone90);
			AddTimeZoneLocalization("AUS Central Standard Time", () => Misc.Properties.TimeZones.Zone91);
			AddTimeZoneLocalization("E. Australia Standard Time", () => Misc.Properties.TimeZones.Zone92);
			AddTimeZoneLocalization("Vladivostok Standard Time", () => Misc.Properties.TimeZones.Zone93);
			AddTimeZoneLocalization("West Pacific Standard Time", () => Misc.Properties.TimeZones.Zone94);
			AddTimeZoneLocalization("AUS Eastern Standard Time", () => Misc.Properties.TimeZones.Zone95);
			AddTimeZoneLocalization("Magadan Standard Time", () => Misc.Properties.TimeZones.Zone96);
			AddTimeZoneLocalization("Tasmania Standard Time", () => Misc.Properties.TimeZones.Zone97);
			AddTimeZoneLocalization("Central Pacific Standard Time", () => Misc.Properties.TimeZones.Zone98);
			AddTimeZoneLocalization("Russia Time Zone 10", () => Misc.Properties.TimeZones.Zone99);
			AddTimeZoneLocalization("Russia Time Zone 11", () => Misc.Properties.TimeZones.Zone100);
			AddTimeZoneLocalization("New Zealand Standard Time", () => Misc.Properties.TimeZones.Zone101);
			AddTimeZoneLocalization("UTC+12", () => Misc.Properties.TimeZones.Zone102);
			AddTimeZoneLocalization("Kamchatka Standard Time", () => Misc.Properties.TimeZones.Zone103);
			AddTimeZoneLocalization("Fiji Standard Time", () => Misc.Properties.TimeZones.Zone104);
			AddTimeZoneLocalization("Tonga Standard Time", () => Misc.Properties.TimeZones.Zone105);
			AddTimeZoneLocalization("Samoa Standard Time", () => Misc.Properties.TimeZones.Zone106);
			AddTimeZoneLocalization("Line Islands Standard Time", () => Misc.Properties.TimeZones.Zone107);
			AddTimeZoneLocalization("Aleutian Standard Time", () => Misc.Properties.TimeZones.Zone108);
			AddTimeZoneLocalization("Marquesas Standard Time", () => Misc.Properties.TimeZones.Zone109);
			AddTimeZoneLocalization("UTC-09", () => Misc.Properties.TimeZones.Zone110);
			AddTimeZoneLocalization("UTC-08", () => Misc.Properties.TimeZones.Zone111);
			AddTimeZoneLocalization("Easter Island Standard Time", () => Misc.Properties.TimeZones.Zone112);
			AddTimeZoneLocalization("Eastern Standard Time (Mexico)", () => Misc.Properties.TimeZones.Zone113);
			AddTimeZoneLocalization("Haiti Standard Time", () => Misc.Properties.TimeZones.Zone114);
			AddTimeZoneLocalization("Cuba Standard Time", () => Misc.Properties.TimeZones.Zone115);
			AddTimeZoneLocalization("Turks And Caicos Standard Time", () => Misc.Properties.TimeZones.Zone115);
			AddTimeZoneLocalization("Tocantins Standard Time", () => Misc.Properties.TimeZones.Zone116);
			AddTimeZoneLocalization("Magallanes Standard Time", () => Misc.Properties.TimeZones.Zone117);
			AddTimeZoneLocalization("Saint Pierre Standard Time", () => Misc.Properties.TimeZones.Zone118);
			AddTimeZoneLocalization("Sao Tome Standard Time", () => Misc.Properties.TimeZones.Zone119);
			AddTimeZoneLocalization("West Bank Standard Time", () => Misc.Properties.TimeZones.Zone120);
			AddTimeZoneLocalization("Sudan Standard Time", () => Misc.Properties.TimeZones.Zone121);
			AddTimeZoneLocalization("Astrakhan Standard Time", () => Misc.Properties.TimeZones.Zone122);
			AddTimeZoneLocalization("Saratov Standard Time", () => Misc.Properties.TimeZones.Zone123);
			AddTimeZoneLocalization("Volgograd Standard Time", () => Misc.Properties.TimeZones.Zone124);
			AddTimeZoneLocalization("Qyzylorda Standard Time", () => Misc.Properties.TimeZones.Zone125);
			AddTimeZoneLocalization("Omsk Standard Time", () => Misc.Properties.TimeZones.Zone126);
			AddTimeZoneLocalization("Altai Standard Time", () => Misc.Properties.TimeZones.Zone127);
			AddTimeZoneLocalization("W. Mongolia Standard Time", () => Misc.Properties.TimeZones.Zone128);
			AddTimeZoneLocalization("Tomsk Standard Time", () => Misc.Properties.TimeZones.Zone129);
			AddTimeZoneLocalization("Aus Central W. Standard Time", () => Misc.Properties.TimeZones.Zone130);
			AddTimeZoneLocalization("Transbaikal Standard Time", () => Misc.Properties.TimeZones.Zone131);
			AddTimeZoneLocalization("North Korea Standard Time", () => Misc.Properties.TimeZones.Zone132);
			AddTimeZoneLocalization("Lord Howe Standard Time", () => Misc.Properties.TimeZones.Zone133);
			AddTimeZoneLocalization("Bougainville Standard Time", () => Misc.Properties.TimeZones.Zone134);
			AddTimeZoneLocalization("Norfolk Standard Time", () => Misc.Properties.TimeZones.Zone135);
			AddTimeZoneLocalization("Sakhalin Standard Time", () => Misc.Properties.TimeZones.Zone136);
			AddTimeZoneLocalization("Chatham Islands Standard Time", () => Misc.Properties.TimeZones.Zone137);
			AddTimeZoneLocalization("UTC+13", () => Misc.Properties.TimeZones.Zone138);
			AddTimeZoneLocalization("Yukon Standard Time", () => Misc.Properties.TimeZones.Zone139);
			AddTimeZoneLocalization("South Sudan Standard Time", () => Misc.Properties.TimeZones.Zone140);
			AddTimeZoneLocalization("British Columbia Standard Time", () => Misc.Properties.TimeZones.Zone141);
			AddTimeZoneLocalization("Alberta Standard Time", () => Misc.Properties.TimeZones.Zone142);
			// This is the last registration. Any installed zone not listed above is handled by the
			// fallback in GetLocalizedName.
			AddTimeZoneLocalization("Manitoba Standard Time", () => Misc.Properties.TimeZones.Zone143);
		}

		/// <summary>
		/// Wraps the resource getter in a closure that looks up the offset snapshot at call time.
		/// For "W. Europe Standard Time" with a base offset of +1 hour, this yields "(UTC+01:00) "
		/// followed by the Zone38 text. An id missing from the snapshot returns the resource text
		/// alone, without a prefix.
		/// </summary>
		private static void AddTimeZoneLocalization(string zoneId, Func<string> getZoneLocalizedName) =>
			TimeZonesLocalizedDisplayNames.Add(zoneId,
				() => TimeZonesOffsets.TryGetValue(zoneId, out string offset)
					? offset + " " + getZoneLocalizedName.Invoke()
					: getZoneLocalizedName.Invoke());


		/// <summary>
		/// Returns the registered localized name with its offset prefix when the id is registered.
		/// Otherwise it returns the operating system display name for the zone.
		/// </summary>
		public static string GetLocalizedName(string timeZoneId)
		{
			// The explicit check is needed because TryGetValue would otherwise throw the same
			// exception type from inside the dictionary, with a less specific origin.
			if (timeZoneId == null)
				throw new ArgumentNullException(nameof(timeZoneId));

			// For unregistered ids, FindSystemTimeZoneById throws TimeZoneNotFoundException when
			// the id is not installed. The result is therefore not always a string for arbitrary
			// input.
			if (!TimeZonesLocalizedDisplayNames.TryGetValue(timeZoneId, out Func<string> result))
				return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId).DisplayName;

			// Invoking the stored function reads the resource property at this moment, so the text
			// follows whatever the resource class returns at call time.
			return result();
		}

		/// <summary>
		/// Applies GetLocalizedName to every installed zone, keyed by zone id. Sorting by
		/// BaseUtcOffset only fixes the order in which entries are inserted. Zones sharing an
		/// offset keep the system's relative order because OrderBy is stable.
		/// </summary>
		public static IDictionary<string, string> GetSystemTimeZonesNamesLocalized() => TimeZoneInfo.GetSystemTimeZones()
			.OrderBy(tz => tz.BaseUtcOffset)
			.ToDictionary(tz => tz.Id, tz => GetLocalizedName(tz.Id));

		/// <summary>
		/// True only for ids registered in Init, whether or not the zone is installed on this
		/// machine. A null id makes ContainsKey throw ArgumentNullException.
		/// </summary>
		public static bool IsLocalized(string timeZoneId) => TimeZonesLocalizedDisplayNames.ContainsKey(timeZoneId);
	}
}
