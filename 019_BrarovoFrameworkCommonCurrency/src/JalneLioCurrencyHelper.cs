/*
 * Builds a fixed set of currencies once, in the static constructor. Each one is registered with
 * CurrencyHelper and stored by IsoName in a local dictionary, and that dictionary backs the lookup
 * methods and the array that GetAvailableCurrencies returns. Two bonus currencies are made first:
 * one keeps short names read once, and the other reads them from CurrencyResources again on each
 * access. Only the first is registered with CurrencyHelper, and neither goes into the IsoName
 * dictionary. Custom bonus currencies are made on first request for each name and kept in a
 * concurrent dictionary, which is copied into a plain dictionary that reads use. SimpleCurrency
 * holds the display settings and builds word-form resource names from its Name for
 * CurrencyHelper's case tables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Brarovo.Framework.Lite.Properties;

namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// All state is static and is filled by the static constructor before any member is first used.
    /// If that constructor throws, for example on a repeated IsoName or a missing "RUB" entry, type
    /// initialization fails and every later access to the class throws TypeInitializationException.
    /// </summary>
    public static class JalneLioCurrencyHelper
    {
        //### Workaround
        //Нужно получить и доступ к дефолтной валюте до конфигурирования CurrencyHelper валютами, 
        //поэтому все дефолтные валюты добавляются в кэш для работы JalneLio с валютами.
        //Этот кэш используется для доступа до конфигурирования CurrencyHelper.
        //После конфигурирования CurrencyHelper.CurrentCurrency больше не нужно вручную 
        //поддерживать эти валюты в отдельном кэше, т.к. дефолтный CurrencyHelper 
        //имеет ту же функциональность.
        private static Dictionary<string, ICurrency> currenciesCache = new Dictionary<string, ICurrency>();

        /// <summary>
        /// Holds every custom bonus currency created so far, keyed by the custom name exactly as
        /// passed. Entries are only added, never removed, and currenciesCache is rebuilt from this
        /// dictionary after each add.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ICurrency> ConcurrentCurrenciesCache =
            new ConcurrentDictionary<string, ICurrency>();
        
        /// <summary>
        /// Set last in the static constructor to the "RUB" entry, so every caller shares that one
        /// instance. GetCurrencyByIsoNameOrDefault returns it for null, empty or unknown keys.
        /// </summary>
        public static readonly ICurrency DefaultCurrency;
        /// <summary>
        /// Its short names are read from CurrencyResources once, during type initialization, and do
        /// not change afterwards. It is registered with CurrencyHelper but is not in
        /// AvailableCurrencies.
        /// </summary>
        private static readonly ICurrency EvreRiaBonusCurrency;
        /// <summary>
        /// Has the same Name and description as EvreRiaBonusCurrency, but it is a
        /// LocalizedSimpleCurrencyImpl, so its short names are fetched again on every read. It is
        /// not registered with CurrencyHelper.
        /// </summary>
        private static readonly ICurrency LocalizedEvreRiaBonusCurrency;

        /// <summary>
        /// Keyed by IsoName with the default case-sensitive comparer, so a lookup must use the
        /// exact casing given at registration, such as "USD" or "RUB_wo_KOP". It is filled only
        /// inside the static constructor and only read after that.
        /// </summary>
        private static readonly Dictionary<string, ICurrency> AvailableCurrencies = new Dictionary<string, ICurrency>();

        /// <summary>
        /// A copy of AvailableCurrencies.Values taken right after the catalogue is registered, so
        /// it holds catalogue entries only and never the bonus currencies.
        /// </summary>
        private static readonly ICurrency[] AvailableCurrenciesAsArray;

        /// <summary>
        /// Each block builds one SimpleCurrency with the eight-argument constructor, registers it
        /// with CurrencyHelper, then adds it under its IsoName. Dictionary.Add throws
        /// ArgumentException on a repeated IsoName. Because that would happen inside the static
        /// constructor, type initialization would fail, and CurrencyHelper would already hold the
        /// entry. The first argument, Name, drives the word-form resource names, so entries that
        /// share a Name share those resources. The second argument gives each entry its own
        /// description resource.
        /// </summary>
        private static void RegisterAllCurrencies()
        {
            // This entry must stay, because the static constructor reads
            // AvailableCurrencies["RUB"] for DefaultCurrency. With these arguments,
            // DescriptionResourceName is "RusNumber" and the main word forms are
            // "CurrencyConverterRub1" and up.
            var cur = new SimpleCurrency("Rub", "Rus", "р.", null, "RUB", 2, null, true);
            CurrencyHelper.Register(cur);               //CurrencyHelper registration
            AvailableCurrencies.Add(cur.IsoName, cur);  //Cache for JalneLio currencies

            cur = new SimpleCurrency("Amd", "Armenia", "amd", null, "AMD", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Eur", "Euro", "euro", null, "EUR", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rub", "Belarus", "бел. руб.", null, "BYR", -2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rub", "BelarusNew", "бел. руб.", null, "BYN", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "USA", "usd", null, "USD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Uzs", "Uzbekistan", "сум", null, "UZS", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mdl", "Moldova", "л.", null, "MDL", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            // A non-null seventh argument becomes FractionalResName, so the fractional word forms
            // come from another name: here they are "CurrencyConverterRubKop1" to
            // "CurrencyConverterRubKop3", while the main forms use "Uah". The last argument,
            // false, is stored as Male and passed into CurrencyCasesInfo.
            cur = new SimpleCurrency("Uah", "Ukrainian", "грн.", null, "UAH", 2, "Rub", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Cny", "Chinese", null, null, "CNY", 1, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            // Name "Mad" with description "Aed" gives DescriptionResourceName "AedNumber" and main
            // names "CurrencyConverterMad1" and up. The fractional names come from "Bhd", for
            // example "CurrencyConverterBhdKop1", and the key is "AED".
            cur = new SimpleCurrency("Mad", "Aed", "aed", null, "AED", 2, "Bhd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Afn", "Afn", null, null, "AFN", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("All", "All", null, null, "ALL", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Awg", "Ang", null, null, "ANG", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Aoa", "Aoa", null, null, "AOA", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Ars", null, null, "ARS", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            // Name "Usd" with description "Aud" gives DescriptionResourceName "AudNumber", but the
            // main word-form names are the same "CurrencyConverterUsd1" and up as the USD entry.
            // Only the IsoName key "AUD" keeps the two apart in AvailableCurrencies.
            cur = new SimpleCurrency("Usd", "Aud", null, null, "AUD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Awg", "Awg", null, null, "AWG", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Azn", "Azn", "azn", null, "AZN", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bam", "Bam", null, null, "BAM", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Bbd", null, null, "BBD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bdt", "Bdt", null, null, "BDT", 2, "Inr", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bgn", "Bgn", "лев", null, "BGN", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Bhd", null, null, "BHD", 3, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Bif", null, null, "BIF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Bmd", null, null, "BMD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Bnd", null, null, "BND", 2, "Idr", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bob", "Bob", null, null, "BOB", 2, "Php", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Brl", "Brl", null, null, "BRL", 2, "Php", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Bsd", null, null, "BSD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Btn", "Btn", null, null, "BTN", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bwp", "Bwp", null, null, "BWP", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Bzd", null, null, "BZD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Cad", null, null, "CAD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Cdf", null, null, "CDF", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Chf", null, null, "CHF", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Clp", null, null, "CLP", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Cop", null, null, "COP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Crc", "Crc", null, null, "CRC", 2, "Aoa", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Cup", null, null, "CUP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Cve", "Cve", null, null, "CVE", 2, "Php", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            // A non-null fourth argument sets the GUI short name, "Kč", apart from the short name,
            // "koruna". In most entries it is null, and the constructor passes the short name as
            // the fallback to IfNullOrEmpty.
            cur = new SimpleCurrency("Dkk", "Czk", "koruna", "Kč", "CZK", 2, "Czk", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Djf", null, null, "DJF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Dkk", "Dkk", null, null, "DKK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Dop", null, null, "DOP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Dzd", null, null, "DZD", 2, "Rwf", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Egp", null, null, "EGP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Ern", "Ern", null, null, "ERN", 2, "Usd", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Etb", "Etb", null, null, "ETB", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Fjd", null, null, "FJD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Fkp", null, null, "FKP", 2, "Sgd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Gbp", "pound", null, "GBP", 2, "Sgd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Gel", "Gel", null, null, "GEL", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Ghs", "Ghs", null, null, "GHS", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Gip", null, null, "GIP", 2, "Sgd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Gmd", "Gmd", null, null, "GMD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Gnf", null, null, "GNF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Gtq", "Gtq", null, null, "GTQ", 2, "Php", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Gyd", null, null, "GYD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Hkd", null, null, "HKD", 2, "Vnd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Hnl", "Hnl", null, null, "HNL", 2, "Php", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Hrk", "Hrk", null, null, "HRK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Htg", "Htg", null, null, "HTG", 2, "Rwf", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Huf", "Huf", null, null, "HUF", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            // Main word forms come from Name "Inr", giving "CurrencyConverterInr1" and up, while
            // fractional forms come from FractionalResName "Idr", giving
            // "CurrencyConverterIdrKop1" to "CurrencyConverterIdrKop3".
            cur = new SimpleCurrency("Inr", "Idr", "idr", null, "IDR", 2, "Idr", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Ils", "Ils", null, null, "ILS", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Inr", "Inr", null, null, "INR", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Iqd", null, null, "IQD", 3, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Irr", "Irr", null, null, "IRR", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Dkk", "Isk", null, null, "ISK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Jmd", null, null, "JMD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Jod", null, null, "JOD", 3, "Egp", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Jpy", "Jpy", null, null, "JPY", 0, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Sos", "Kes", null, null, "KES", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Kgs", "Kgs", "сом", null, "KGS", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Khr", "Khr", null, null, "KHR", 2, "Idr", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Kmf", null, null, "KMF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Kpw", "Kpw", null, null, "KPW", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Kpw", "Krw", null, null, "KRW", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Kwd", null, null, "KWD", 3, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Kyd", null, null, "KYD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Kzt", "Kzt", "kzt", null, "KZT", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Lak", "Lak", null, null, "LAK", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Lbp", null, null, "LBP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Inr", "Lkr", null, null, "LKR", 2, "Usd", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Lrd", null, null, "LRD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Lsl", "Lsl", "lsl", null, "LSL", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Ltl", "Ltl", "ltl", null, "LTL", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Lvl", "Lvl", "lvl", null, "LVL", 2, "Rwf", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Lyd", null, null, "LYD", 3, "Lyd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mad", "Mad", null, null, "MAD", 2, "Rwf", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mga", "Mga", null, null, "MGA", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mkd", "Mkd", null, null, "MKD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mmk", "Mmk", null, null, "MMK", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mnt", "Mnt", null, null, "MNT", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mop", "Mop", null, null, "MOP", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mro", "Mro", "mro", null, "MRO", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Inr", "Mur", null, null, "MUR", 2, "Usd", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mvr", "Mvr", null, null, "MVR", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mwk", "Mwk", null, null, "MWK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Mxn", null, null, "MXN", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Myr", "Myr", null, null, "MYR", 2, "Idr", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mzn", "Mzn", null, null, "MZN", 2, "Php", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Nad", null, null, "NAD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Ngn", "Ngn", null, null, "NGN", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Nio", "Nio", null, null, "NIO", 2, "Php", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Dkk", "Nok", null, null, "NOK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Inr", "Npr", null, null, "NPR", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Nzd", null, null, "NZD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Irr", "Omr", null, null, "OMR", 3, "Omr", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Pab", "Pab", null, null, "PAB", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Pen", "Pen", null, null, "PEN", 2, "Aoa", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Pgk", "Pgk", null, null, "PGK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Php", null, null, "PHP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Inr", "Pkr", null, null, "PKR", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Pln", "Pln", "złoty", "zł", "PLN", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Pyg", "Pyg", null, null, "PYG", 0, "Aoa", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Irr", "Qar", null, null, "QAR", 2, "Lyd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mdl", "Ron", "ron", null, "RON", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Rsd", null, null, "RSD", 2, "Rsd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Rwf", null, null, "RWF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Sar", "Sar", null, null, "SAR", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Sbd", null, null, "SBD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Inr", "Scr", null, null, "SCR", 2, "Usd", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Sdg", null, null, "SDG", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Dkk", "Sek", null, null, "SEK", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Sgd", "sgd", null, "SGD", 2, "Sgd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Shp", null, null, "SHP", 2, "Czk", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Sll", "Sll", null, null, "SLL", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Sos", "Sos", null, null, "SOS", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Srd", null, null, "SRD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Std", "Std", "std", null, "STD", 2, "Aoa", false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Egp", "Syp", null, null, "SYP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Szl", "Szl", null, null, "SZL", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Thb", "Thb", null, null, "THB", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Tjs", "Tjs", null, null, "TJS", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Azn", "Tmt", "манат", "м.", "TMT", 2, "Tmt", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Bhd", "Tnd", null, null, "TND", 3, "Tnd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Top", "Top", null, null, "TOP", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Try", "Try", null, null, "TRY", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Ttd", null, null, "TTD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Twd", null, null, "TWD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Sos", "Tzs", null, null, "TZS", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Sos", "Ugx", null, null, "UGX", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Php", "Uyu", null, null, "UYU", 2, "Pab", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Vef", "Vef", "vef", null, "VEF", 2, "Aoa", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Vnd", "Vnd", "Đồng", null, "VND", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Vuv", "Vuv", null, null, "VUV", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Wst", "Wst", null, null, "WST", 2, null, false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Xaf", null, null, "XAF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Xcd", null, null, "XCD", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Xof", null, null, "XOF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Rwf", "Xpf", null, null, "XPF", 0, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Irr", "Yer", null, null, "YER", 2, "Bhd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Zar", "Zar", null, null, "ZAR", 2, "Usd", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Mwk", "Zmk", "zmk", null, "ZMK", 2, "Zmk", true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("Usd", "Zwl", "zwl", null, "ZWL", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            // The last three entries pass IsoName values that differ from the upper-cased Name.
            // The eight-argument constructor overwrites the derived IsoName, so the key is exactly
            // the string given: "RUB_wo_KOP" rather than "RUBWOKOP", and "RUBJALNELIO" for this
            // entry.
            cur = new SimpleCurrency("RubJalneLio", "RusRubJalneLio", "р.", null, "RUBJALNELIO", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("UahJalneLio", "UkrainianHryvniaJalneLio", "грн.", null, "UAHJALNELIO", 2, null,
                false);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);

            cur = new SimpleCurrency("RubWoKop", "RubWoKop", "р.", null, "RUB_wo_KOP", 2, null, true);
            CurrencyHelper.Register(cur);
            AvailableCurrencies.Add(cur.IsoName, cur);
        }

        /// <summary>
        /// Returns one of the two instances built in the static constructor. true selects the one
        /// whose short names are re-read from CurrencyResources on each access; false selects the
        /// one holding values read at type initialization.
        /// </summary>
        public static ICurrency GetEvreRiaBonusCurrency(bool useLocalizedCurrency)
        {
            return useLocalizedCurrency ? LocalizedEvreRiaBonusCurrency : EvreRiaBonusCurrency;
        }

        /// <summary>
        /// A null name gives the localized bonus currency. Any other name is looked up,
        /// case-sensitively, in the currenciesCache snapshot. The first request for a name creates
        /// and stores a currency whose short names are that name, and later requests with the same
        /// string return the stored instance.
        /// </summary>
        public static ICurrency GetEvreRiaCustomBonusCurrency(string customBonusName)
        {
            // The null check comes first so that null never reaches Dictionary.ContainsKey, which
            // would throw ArgumentNullException.
            if (customBonusName == null)
            {
                // Returns the shared localized instance, so a null name never adds anything to
                // either cache.
                return GetEvreRiaBonusCurrency(true);
            }
            else if (!currenciesCache.ContainsKey(customBonusName))
            {
                // On a miss a new currency is created. The miss check reads the published
                // snapshot, not the concurrent dictionary, so it reflects the last finished
                // rebuild.
                return AddCurrencyToCache(customBonusName);
            }
            else
            {
                // On a hit it returns the instance stored when the name was first requested, so
                // repeated calls with one name give the same object.
                return currenciesCache[customBonusName];
            }
        }

        /// <summary>
        /// The custom name is used as both the short name and the GUI short name. Name stays
        /// "EvreRiaBonus", so the word-form resources are shared by all custom bonus
        /// currencies. Through the five-argument constructor, IsoName becomes "EVRERIABONUS".
        /// </summary>
        private static ICurrency AddCurrencyToCache(string customBonusName)
        {
            // The five-argument constructor leaves Male false, FractionalDigits 0 and
            // hasFractionalName false, so CasesInfo for this currency holds main word forms only
            // and no fractional ones.
            ICurrency cur = new SimpleCurrency("EvreRiaBonus", "EvreRiaBonus", customBonusName, customBonusName, true);
            // If the name is already present, TryAdd leaves that entry in place; the instance
            // built here is still the one this method returns.
            ConcurrentCurrenciesCache.TryAdd(customBonusName, cur);
            // Rebuilds the plain dictionary as a full copy and swaps the reference instead of
            // adding to it, so a published Dictionary is never modified afterwards. Each new name
            // costs a copy of all stored entries.
            currenciesCache = ConcurrentCurrenciesCache.ToDictionary(pair => pair.Key, pair => pair.Value);

            return cur;
        }

        /// <summary>
        /// Keeps the two delegates so that ShortName and ShortNameForGui are computed again on
        /// every read. The base constructor receives one evaluation of each, which these overrides
        /// then replace for all readers, including SimpleCurrency's own copy constructor.
        /// </summary>
        public sealed class LocalizedSimpleCurrencyImpl : SimpleCurrency
        {
            private readonly Func<string> shortNameFunc;
            private readonly Func<string> shortNameForGuiFunc;

            /// <summary>
            /// Both delegates are called once in the base-constructor call, before this body runs,
            /// so they must be non-null and usable at construction time; a null delegate throws
            /// NullReferenceException there.
            /// </summary>
            public LocalizedSimpleCurrencyImpl(string name, string descriptionName,
                Func<string> shortNameFunc, Func<string> shortNameForGuiFunc, bool showFractionalPart)
                : base(name, descriptionName, shortNameFunc(), shortNameForGuiFunc(), showFractionalPart)
            {
                this.shortNameFunc = shortNameFunc;
                this.shortNameForGuiFunc = shortNameForGuiFunc;
            }

            /// <summary>
            /// Calls the delegate on each read, so the result follows whatever CurrencyResources
            /// returns at that moment.
            /// </summary>
            public override string ShortName => shortNameFunc();

            /// <summary>
            /// Passes the current ShortName as the fallback to IfNullOrWhiteSpace, so reading this
            /// property can call both delegates.
            /// </summary>
            public override string ShortNameForGui => shortNameForGuiFunc().IfNullOrWhiteSpace(ShortName);
        }

        /// <summary>
        /// Runs once before first use, and the order of steps matters. The bonus currencies are
        /// built first, then the catalogue is registered. The array is then taken so it holds only
        /// catalogue entries. After that, EvreRiaBonusCurrency is registered with CurrencyHelper
        /// without entering AvailableCurrencies, and DefaultCurrency is read last, once "RUB"
        /// exists.
        /// </summary>
        static JalneLioCurrencyHelper()
        {
            // CurrencyResources.CurrencyEvreRiaBonus is read once here for both short names. The
            // resulting IsoName is "EVRERIABONUS" and the DescriptionResourceName is
            // "EvreRiaBonusNumber".
            EvreRiaBonusCurrency = new SimpleCurrency("EvreRiaBonus", "EvreRiaBonus",
                CurrencyResources.CurrencyEvreRiaBonus, CurrencyResources.CurrencyEvreRiaBonus, true);
            // Receives lambdas rather than values, so each read of its short names calls
            // CurrencyResources again.
            LocalizedEvreRiaBonusCurrency = new LocalizedSimpleCurrencyImpl(
                "EvreRiaBonus", "EvreRiaBonus",
                () => CurrencyResources.CurrencyEvreRiaBonus,
                () => CurrencyResources.CurrencyEvreRiaBonus,
                true);

            // AvailableCurrencies is already a live Dictionary at this point, because static field
            // initializers run before the static constructor body.
            RegisterAllCurrencies();
            // ToArray copies the values at this moment; since AvailableCurrencies is not changed
            // later, the array and the dictionary stay in step.
            AvailableCurrenciesAsArray = AvailableCurrencies.Values.ToArray();
            // From here on CurrencyHelper knows this bonus currency, but
            // GetCurrencyByIsoName("EVRERIABONUS") throws KeyNotFoundException, because that key
            // is not in AvailableCurrencies.
            CurrencyHelper.Register(EvreRiaBonusCurrency);

            // The indexer throws KeyNotFoundException if no entry with IsoName "RUB" was added,
            // and that fails type initialization.
            DefaultCurrency = AvailableCurrencies["RUB"];
        }

        /// <summary>
        /// Every caller gets the same array instance, so writing to an element changes what all
        /// callers see.
        /// </summary>
        public static ICurrency[] GetAvailableCurrencies()
        {
            return AvailableCurrenciesAsArray;
        }

        /// <summary>
        /// A direct indexer lookup: an unknown key throws KeyNotFoundException and null throws
        /// ArgumentNullException. Matching is case-sensitive, so "usd" fails while "USD" succeeds.
        /// </summary>
        public static ICurrency GetCurrencyByIsoName(string isoName)
        {
            return AvailableCurrencies[isoName];
        }

        /// <summary>
        /// A null, empty or unknown IsoName gives null. A known one goes through
        /// GetCurrencyByIsoName, which cannot throw here because the key was just checked and the
        /// dictionary no longer changes.
        /// </summary>
        public static ICurrency TryGetCurrencyByIsoName(string isoName)
        {
            return string.IsNullOrEmpty(isoName) || !AvailableCurrencies.ContainsKey(isoName)
                ? null
                : GetCurrencyByIsoName(isoName);
        }

        /// <summary>
        /// Uses the same checks as TryGetCurrencyByIsoName but falls back to DefaultCurrency, so
        /// "usd" in lower case returns the RUB currency, not USD.
        /// </summary>
        public static ICurrency GetCurrencyByIsoNameOrDefault(string isoName)
        {
            return string.IsNullOrEmpty(isoName) || !AvailableCurrencies.ContainsKey(isoName)
                ? DefaultCurrency
                : GetCurrencyByIsoName(isoName);
        }

        /// <summary>
        /// When the flag is set, returns the decimal scale of the value that
        /// MoneyUtils.RemoveTrailingZeros returns for minimumDenomination. Otherwise it returns
        /// CurrencyHelper.DecimalDigits and ignores minimumDenomination.
        /// </summary>
        public static int GetDecimalPartLength(decimal minimumDenomination,
            bool useDecimalPartLengthFromMinimumDenomination)
        {
            // decimal.GetBits returns four ints, and the last one holds the scale in bits 16 to
            // 23; shifting right by 16 moves the scale to the low bits. Example: if the trimmed
            // value is 0.01 (unscaled 1, scale 2), bits[3] is 0x00020000 and the result is 2. If
            // it is 5, the scale and the result are both 0.
            if (useDecimalPartLengthFromMinimumDenomination)
            {
                //Decimal
                //[3] 29:24   Unused (must be 0)
                //[3] 23:16   the value must be in the range 0 to 28, inclusive. These 8 bits, don’t have any impact on the value of the decimal object. They only determine the power to use when dividing the actual value by a power of 10.
                //[3] 15:0    Unused (must be 0)
                return decimal.GetBits(MoneyUtils.RemoveTrailingZeros(minimumDenomination))[3] >> 16;
            }

            // Used whenever the flag is false, whatever minimum denomination is passed.
            return CurrencyHelper.DecimalDigits;
        }

        #region Class SimpleCurrency

        /// <summary>
        /// Every property is get-only and set in a constructor, so an instance does not change
        /// after it is built. Four public constructors cover the catalogue (eight arguments), the
        /// bonus currencies (five arguments), JSON deserialization, and copying from another
        /// ICurrency. They differ in which values get defaults or fallbacks.
        /// </summary>
        public class SimpleCurrency : ICurrency
        {
            /// <summary>
            /// Decides whether CasesInfo gets fractional word-form names. The eight-argument
            /// constructor sets it true, the five-argument and copy constructors leave it false,
            /// and the JSON constructor takes it as given.
            /// </summary>
            private readonly bool hasFractionalName;

            public string Name { get; }
            public string FractionalResName { get; }
            public string DescriptionResourceName { get; }
            public bool Male { get; }
            public string IsoName { get; }

            public virtual string ShortNameForGui { get; }
            public virtual string ShortName { get; }
            public string CentName { get; }
            public bool ShowFractionalPart { get; }
            public bool ShowCurrency { get; }
            public bool ShowCurrencyAfterSum { get; }
            public decimal MinimumDenomination { get; }
            public int FractionalDigits { get; }

            /// <summary>
            /// Builds a new CurrencyCasesInfo on every read and fills a main (senior) and a
            /// fractional (junior) slot for each CurrencyHelper.Case value. Nothing is cached, so
            /// each read builds the whole table again.
            /// </summary>
            public CurrencyHelper.CurrencyCasesInfo CasesInfo
            {
                get
                {
                    // Male and DescriptionResourceName go into the cases object; the copy
                    // constructor reads them back through CasesInfo.Male and
                    // CasesInfo.DescriptionResName.
                    var casesInfo = new CurrencyHelper.CurrencyCasesInfo(Male, DescriptionResourceName);

                    // Enum.GetValues returns every defined Case, so a newly added Case value
                    // always gets a main resource name. Its fractional name stays null unless
                    // GetFractionalCurrencyResourceName handles that case.
                    foreach (CurrencyHelper.Case c in Enum.GetValues(typeof(CurrencyHelper.Case)))
                    {
                        CurrencyHelper.SetCase(casesInfo.SeniorCases, c, GetMainCurrencyResourceName(c));
                        CurrencyHelper.SetCase(casesInfo.JuniorCases, c, GetFractionalCurrencyResourceName(c));
                    }

                    return casesInfo;
                }
            }

            /// <summary>
            /// Shared start for the eight- and five-argument constructors. It sets Name, adds
            /// "Number" to descriptionName (or to name, through IfNullOrEmpty, when descriptionName
            /// is null or empty), and upper-cases Name with ToUpper under the current culture.
            /// Example: ("Usd", "USA") gives "USANumber" and "USD". A null name throws at ToUpper.
            /// </summary>
            private SimpleCurrency(string name, string descriptionName)
            {
                Name = name;
                DescriptionResourceName = descriptionName.IfNullOrEmpty(name) + "Number";
                IsoName = name.ToUpper();
            }

            /// <summary>
            /// The IsoName derived by the private constructor is replaced by the isoName argument,
            /// so the dictionary key is that argument, not the upper-cased Name.
            /// MinimumDenomination and CentName keep their defaults of 0 and null.
            /// </summary>
            public SimpleCurrency(string name, string descriptionName, string shortName, string shortNameForGui,
                string isoName, int fractionalDigits, string fractionalResName, bool male)
                : this(name, descriptionName)
            {
                ShortName = shortName;
                ShortNameForGui = shortNameForGui.IfNullOrEmpty(shortName);
                IsoName = isoName;
                FractionalDigits = fractionalDigits;
                Male = male;
                // All three display flags start true for catalogue entries, and hasFractionalName
                // true makes CasesInfo include the Kop resource names.
                ShowCurrency = true;
                ShowCurrencyAfterSum = true;
                ShowFractionalPart = true;
                hasFractionalName = true;
                FractionalResName = fractionalResName;
            }

            /// <summary>
            /// Newtonsoft.Json calls this constructor on deserialization and matches parameters to
            /// JSON property names. Every value is stored as given, without the fallbacks the other
            /// constructors apply to ShortNameForGui, DescriptionResourceName or IsoName.
            /// </summary>
            [JsonConstructor]
            public SimpleCurrency(bool hasFractionalName, string name, string fractionalResName,
                string descriptionResourceName,
                bool male, string isoName, string shortNameForGui, string shortName, string centName,
                bool showFractionalPart, bool showCurrency, bool showCurrencyAfterSum,
                decimal minimumDenomination, int fractionalDigits)
            {
                this.hasFractionalName = hasFractionalName;
                Name = name;
                FractionalResName = fractionalResName;
                DescriptionResourceName = descriptionResourceName;
                Male = male;
                IsoName = isoName;
                ShortNameForGui = shortNameForGui;
                ShortName = shortName;
                CentName = centName;
                ShowFractionalPart = showFractionalPart;
                ShowCurrency = showCurrency;
                ShowCurrencyAfterSum = showCurrencyAfterSum;
                MinimumDenomination = minimumDenomination;
                FractionalDigits = fractionalDigits;
            }

            /// <summary>
            /// Used for the bonus currencies. IsoName stays the upper-cased Name, FractionalDigits
            /// is 0, there are no fractional word forms, Male is left false, and only
            /// ShowFractionalPart comes from the caller.
            /// </summary>
            public SimpleCurrency(string name, string descriptionName, string shortName, string shortNameForGui,
                bool showFractionalPart) : this(name, descriptionName)
            {
                ShortName = shortName;
                ShortNameForGui = shortNameForGui.IfNullOrEmpty(shortName);
                ShowCurrency = true;
                ShowCurrencyAfterSum = true;
                ShowFractionalPart = showFractionalPart;
                FractionalDigits = 0;
                hasFractionalName = false;
            }

            /// <summary>
            /// Copies display settings and the word-form description from another currency. The
            /// decimal places and minimum denomination come from the arguments. Name is copied from
            /// a SimpleCurrency source; FractionalResName is not copied, and hasFractionalName is left false.
            /// </summary>
            public SimpleCurrency(ICurrency currency, int decimalPartLength, decimal minimumDenomination)
            {
                // A source that is not a SimpleCurrency leaves Name null, so the main resource
                // names become "CurrencyConverter1", "CurrencyConverter2" and so on. A null source
                // gets past this line but throws NullReferenceException on the next one.
                Name = (currency as SimpleCurrency)?.Name;
                IsoName = currency.IsoName;
                ShortNameForGui = currency.ShortNameForGui;
                // Short names are read once here, so copying a LocalizedSimpleCurrencyImpl fixes
                // the values current at copy time.
                ShortName = currency.ShortName;
                CentName = currency.CentName;
                ShowFractionalPart = currency.ShowFractionalPart;
                ShowCurrency = currency.ShowCurrency;
                ShowCurrencyAfterSum = currency.ShowCurrencyAfterSum;
                // For a SimpleCurrency source, each CasesInfo read builds a full case table, and
                // this constructor reads it twice to get two values.
                Male = currency.CasesInfo.Male;
                DescriptionResourceName = currency.CasesInfo.DescriptionResName;
                // FractionalDigits and MinimumDenomination come from the arguments, not from the
                // source, so the copy can differ from the source in precision only.
                FractionalDigits = decimalPartLength;
                MinimumDenomination = minimumDenomination;
            }

            /// <summary>
            /// Numbering is one-based on the enum's integer value: with Name "Usd", a Case whose
            /// value is 0 gives "CurrencyConverterUsd1" and one whose value is 2 gives
            /// "CurrencyConverterUsd3".
            /// </summary>
            private string GetMainCurrencyResourceName(CurrencyHelper.Case c)
            {
                return $"CurrencyConverter{Name}{(int) c + 1}";
            }

            /// <summary>
            /// Only three cases get a fractional name; every other case gives null, and so does
            /// every case when hasFractionalName is false. The number after "Kop" is fixed per case
            /// and is not taken from the enum value as in GetMainCurrencyResourceName.
            /// </summary>
            private string GetFractionalCurrencyResourceName(CurrencyHelper.Case c)
            {
                if (!hasFractionalName)
                {
                    return null;
                }

                const string format = "CurrencyConverter{0}Kop{1}";
                // A non-empty FractionalResName replaces Name here. For USD, with no
                // FractionalResName, the results are "CurrencyConverterUsdKop1" to
                // "CurrencyConverterUsdKop3".
                string name = FractionalResName.IfNullOrEmpty(Name);

                // NominativeOne maps to 1, GenetiveOne to 2 and GenetiveMany to 3; any other case
                // falls through to null.
                return c == CurrencyHelper.Case.NominativeOne
                    ? string.Format(format, name, 1)
                    : c == CurrencyHelper.Case.GenetiveOne
                        ? string.Format(format, name, 2)
                        : c == CurrencyHelper.Case.GenetiveMany
                            ? string.Format(format, name, 3)
                            : null;
            }
        }

        #endregion
    }
}
