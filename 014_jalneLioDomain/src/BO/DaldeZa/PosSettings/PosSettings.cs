/*
 * Holds POS settings for an organization, network or POS id as a JSON string, with PosSettingsData
 * as its typed shape. SettingsValue parses that string, and UpdateOrganizationSettings and
 * MergeSettings with its two helpers build a new PosSettingsData from the stored and incoming
 * values and write it back as JSON. ValidateJsonInput checks raw JSON against a schema generated
 * from PosSettingsData. Settings is the only persisted state, so every change must be assigned
 * back to it; each of the three builders copies fields by name, so a new PosSettingsData property
 * must be added to all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.DaldeZa.PosSettings;
using jalneLio.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NJsonSchema.Validation;
using System.Runtime.Serialization;
using NJsonSchema;
using NJsonSchema.NewtonsoftJson.Generation;

namespace jalneLio.Domain.BO.DaldeZa.PosSettings
{
    public class PosSettings : BaseRevisionEntity, IOrganizationAndNetworkLinkedToBothEntity
    {
        #region Constructors

        protected PosSettings() { }

        /// <summary>
        /// Leaves PosId and Network null; a null settings string becomes the empty JSON object.
        /// </summary>
        public PosSettings(Organization organization, string settings = null)
        {
            Organization = organization;
            Settings = settings ?? "{}";
        }

        /// <summary>
        /// None of posId, organization or network is checked, so any of them may be null.
        /// </summary>
        public PosSettings(Guid? posId, Organization organization, Network network, string settings = null)
        {
            PosId = posId;
            Organization = organization;
            Network = network;
            Settings = settings ?? "{}";
        }

        #endregion
        #region Properties

        public virtual string Settings { get; set; }
        public virtual Organization Organization { get; set; }
        public virtual Guid? PosId { get; set; }        
        public virtual Network Network { get; set; }

        /// <summary>
        /// Computed from Settings on each read and has no setter, so edits to the returned object
        /// are not saved unless written back through Settings.
        /// </summary>
        public virtual PosSettingsData SettingsValue => Settings.FromJson<PosSettingsData>();

        #endregion

        /// <summary>
        /// Returns false and leaves Settings untouched when both values already match; otherwise
        /// rewrites the JSON, copying every other field from the stored value, and returns true.
        /// </summary>
        public virtual bool UpdateOrganizationSettings(TimeSpan? newOfflineThreshold, bool newComboAutoPickEnabled)
        {
            var previousValue = SettingsValue;
            // The threshold is compared as TimeSpan text: TimeSpan.FromMinutes(5) gives 00:05:00,
            // which matches only an identical stored string. The flag compares a bool with a
            // bool?, so when no flag is stored every call rewrites.
            if (newOfflineThreshold?.ToString() == previousValue?.OfflineThreshold
                && newComboAutoPickEnabled == previousValue?.ComboAutoPickEnabled)
            {
                return false;
            }
            var updatedSettings = new PosSettingsData
            {
                OfflineThreshold = newOfflineThreshold?.ToString(),
                GetCommandsTimeout = previousValue?.GetCommandsTimeout,
                SynchronizeTtl = previousValue?.SynchronizeTtl,
                SingleGuestSynchronizeTtl = previousValue?.SingleGuestSynchronizeTtl,
                SentDataExpirationPeriod = previousValue?.SentDataExpirationPeriod,
                SynchronizeTimeout = previousValue?.SynchronizeTimeout,
                SingleGuestSynchronizeTimeout = previousValue?.SingleGuestSynchronizeTimeout,
                GuestsBatchSize = previousValue?.GuestsBatchSize,
                ComboAutoPickEnabled = newComboAutoPickEnabled,
                UseHttpSync = previousValue?.UseHttpSync,
                TimeSynchronizeTimeout = previousValue?.TimeSynchronizeTimeout,
                OfflinePeriod = previousValue?.OfflinePeriod,
                ResyncIntervalInSeconds = previousValue?.ResyncIntervalInSeconds,
                UseOnewaySync = previousValue?.UseOnewaySync
            };
            // The whole string is replaced from PosSettingsData, so stored JSON keys that are not
            // members of it are not carried over.
            Settings = updatedSettings.ToJson();
            return true;
        }

        /// <summary>
        /// Generates the schema on every call and allows extra properties, so unknown keys pass and
        /// only known properties of the wrong shape fail. Errors are reported as paths only;
        /// JObject.Parse throws on malformed JSON or a non-object root instead of returning false.
        /// </summary>
        public static bool ValidateJsonInput(string jsonString, out List<string> errors)
        {
            var settings = new NewtonsoftJsonSchemaGeneratorSettings {AlwaysAllowAdditionalObjectProperties = true};
            var posSettingsDataSchema = JsonSchema.FromType<PosSettingsData>(settings);
            var posSettingsData = JObject.Parse(jsonString);
            var validationErrors = posSettingsDataSchema.Validate(posSettingsData);
            errors = validationErrors.Select(x => x.Path).ToList();
            return errors.Count == 0;
        }

        /// <summary>
        /// Both helpers dereference the stored value without null checks, so Settings must parse to
        /// an object, while newPosSettings may be null. An unsupported mode throws before Settings
        /// changes.
        /// </summary>
        public virtual void MergeSettings(PosSettingsData newPosSettings, PosSettingsOverrideOptions mode)
        {
            var previousValue = SettingsValue;

            switch (mode)
            {
                // KeepExisting lets stored values win; Override and OverrideIfHigher let incoming
                // values win.
                case PosSettingsOverrideOptions.KeepExisting:
                    Settings = KeepExistingSettings(previousValue, newPosSettings);
                    break;
                case PosSettingsOverrideOptions.Override:
                case PosSettingsOverrideOptions.OverrideIfHigher:
                    Settings = OverrideExistingSettings(previousValue, newPosSettings, mode);
                    break;
                default:
                    throw new NotSupportedException($"Value not supported '{mode}'");
            }
        }
        
        private string OverrideExistingSettings(PosSettingsData previousValue, PosSettingsData newPosSettings, PosSettingsOverrideOptions mode)
        {
            // Each field takes the incoming value if non-null, else the stored one, so a null in
            // newPosSettings cannot clear a setting. GuestsBatchSize is left to the mode switch
            // below.
            var settings = new PosSettingsData
            {
                OfflineThreshold = newPosSettings?.OfflineThreshold ?? previousValue.OfflineThreshold,
                SynchronizeTtl = newPosSettings?.SynchronizeTtl ?? previousValue.SynchronizeTtl,
                SingleGuestSynchronizeTtl = newPosSettings?.SingleGuestSynchronizeTtl ?? previousValue.SingleGuestSynchronizeTtl,
                SentDataExpirationPeriod = newPosSettings?.SentDataExpirationPeriod 
                                           ?? previousValue.SentDataExpirationPeriod,
                SynchronizeTimeout = newPosSettings?.SynchronizeTimeout ?? previousValue.SynchronizeTimeout,
                SingleGuestSynchronizeTimeout = newPosSettings?.SingleGuestSynchronizeTimeout ?? previousValue.SingleGuestSynchronizeTimeout,
                ComboAutoPickEnabled = newPosSettings?.ComboAutoPickEnabled ?? previousValue.ComboAutoPickEnabled,
                UseHttpSync = newPosSettings?.UseHttpSync ?? previousValue.UseHttpSync,
                OfflinePeriod = newPosSettings?.OfflinePeriod ?? previousValue.OfflinePeriod,
                TimeSynchronizeTimeout = newPosSettings?.TimeSynchronizeTimeout ?? previousValue.TimeSynchronizeTimeout,
                UseOnewaySync = newPosSettings?.UseOnewaySync ?? previousValue.UseOnewaySync,
                GetCommandsTimeout = newPosSettings?.GetCommandsTimeout ?? previousValue.GetCommandsTimeout,
                ResyncIntervalInSeconds = newPosSettings?.ResyncIntervalInSeconds
                                           ?? previousValue.ResyncIntervalInSeconds
            };

            switch (mode)
            {
                case PosSettingsOverrideOptions.Override:
                    // Override treats GuestsBatchSize like every other field.
                    settings.GuestsBatchSize = newPosSettings?.GuestsBatchSize ?? previousValue.GuestsBatchSize;
                    break;
                case PosSettingsOverrideOptions.OverrideIfHigher:
                    // Takes the incoming size only when none is stored or it is strictly smaller.
                    // Example: stored 500 and incoming 200 give 200; incoming 800 gives 500;
                    // nothing stored and nothing incoming gives null.
                    var willUpdate = !previousValue.GuestsBatchSize.HasValue ||
                                     ((newPosSettings?.GuestsBatchSize).HasValue &&
                                      newPosSettings.GuestsBatchSize < previousValue.GuestsBatchSize);
                    if (willUpdate)
                    {
                        settings.GuestsBatchSize = newPosSettings?.GuestsBatchSize;
                    }
                    else
                    {
                        settings.GuestsBatchSize = previousValue.GuestsBatchSize;
                    }
                    break;
                default:
                    throw new NotSupportedException($"Value not supported '{mode}'");
            }

            // Null fields are omitted, so settings absent on both sides stay absent instead of
            // being written as null.
            return JsonConvert.SerializeObject(settings, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }

        private string KeepExistingSettings(PosSettingsData previousValue, PosSettingsData newPosSettings)
        {
            // Each field keeps the stored value and takes the incoming one only to fill a gap,
            // GuestsBatchSize included. Example: stored synchronizeTimeout 30 and incoming 60 give
            // 30; nothing stored and incoming 60 gives 60.
            var settings = new PosSettingsData
            {
                OfflineThreshold = previousValue.OfflineThreshold ?? newPosSettings?.OfflineThreshold,
                SynchronizeTtl = previousValue.SynchronizeTtl ?? newPosSettings?.SynchronizeTtl,
                SingleGuestSynchronizeTtl =
                    previousValue.SingleGuestSynchronizeTtl ?? newPosSettings?.SingleGuestSynchronizeTtl,
                SentDataExpirationPeriod = previousValue.SentDataExpirationPeriod ??
                                           newPosSettings?.SentDataExpirationPeriod,
                SynchronizeTimeout = previousValue.SynchronizeTimeout ?? newPosSettings?.SynchronizeTimeout,
                SingleGuestSynchronizeTimeout = previousValue.SingleGuestSynchronizeTimeout ??
                                                newPosSettings?.SingleGuestSynchronizeTimeout,
                GuestsBatchSize = previousValue.GuestsBatchSize ?? newPosSettings?.GuestsBatchSize,
                ComboAutoPickEnabled = previousValue.ComboAutoPickEnabled ?? newPosSettings?.ComboAutoPickEnabled,
                UseHttpSync = previousValue.UseHttpSync ?? newPosSettings?.UseHttpSync,
                OfflinePeriod = previousValue.OfflinePeriod ?? newPosSettings?.OfflinePeriod,
                TimeSynchronizeTimeout = previousValue.TimeSynchronizeTimeout
                                         ?? newPosSettings?.TimeSynchronizeTimeout,
                UseOnewaySync = previousValue?.UseOnewaySync ?? newPosSettings?.UseOnewaySync,
                GetCommandsTimeout = previousValue?.GetCommandsTimeout ?? newPosSettings?.GetCommandsTimeout,
                ResyncIntervalInSeconds = previousValue?.ResyncIntervalInSeconds ?? newPosSettings?.ResyncIntervalInSeconds
            };
            return JsonConvert.SerializeObject(settings, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }
    }

    /// <summary>
    /// Every member is nullable, null meaning not set. DataMember names give the camelCase JSON
    /// keys, and EmitDefaultValue false drops null members for serializers that honour it.
    /// OfflineThreshold is written from TimeSpan text by UpdateOrganizationSettings;
    /// SentDataExpirationPeriod and OfflinePeriod are also kept as strings.
    /// </summary>
    [DataContract]
    public class PosSettingsData
    {
        /// <summary>
        /// The only member merged by mode-specific rules in OverrideExistingSettings.
        /// </summary>
        [DataMember(Name = "guestsBatchSize", EmitDefaultValue = false)]
        public int? GuestsBatchSize { get; set; }

        [DataMember(Name = "offlineThreshold", EmitDefaultValue = false)]
        public string OfflineThreshold { get; set; }

        [DataMember(Name = "synchronizeTimeout", EmitDefaultValue = false)]
        public int? SynchronizeTimeout { get; set; }

        [DataMember(Name = "singleGuestSynchronizeTimeout", EmitDefaultValue = false)]
        public int? SingleGuestSynchronizeTimeout { get; set; }

        [DataMember(Name = "getCommandsTimeout", EmitDefaultValue = false)]
        public int? GetCommandsTimeout { get; set; }

        [DataMember(Name = "synchronizeTtl", EmitDefaultValue = false)]
        public int? SynchronizeTtl { get; set; }

        [DataMember(Name = "sentDataExpirationPeriod", EmitDefaultValue = false)]
        public string SentDataExpirationPeriod { get; set; }

        [DataMember(Name = "useHttpSync", EmitDefaultValue = false)]
        public bool? UseHttpSync { get; set; }

        [DataMember(Name = "timeSynchronizeTimeout", EmitDefaultValue = false)]
        public int? TimeSynchronizeTimeout { get; set; }

        [DataMember(Name = "singleGuestSynchronizeTtl", EmitDefaultValue = false)]
        public int? SingleGuestSynchronizeTtl { get; set; }

        [DataMember(Name = "offlinePeriod", EmitDefaultValue = false)]
        public string OfflinePeriod { get; set; }

        [DataMember(Name = "comboAutoPickEnabled", EmitDefaultValue = false)]
        public bool? ComboAutoPickEnabled { get; set; }

        [DataMember(Name = "resyncIntervalInSeconds", EmitDefaultValue = false)]
        public int? ResyncIntervalInSeconds { get; set; }

        [DataMember(Name = "useOnewaySync", EmitDefaultValue = false)]
        public bool? UseOnewaySync { get; set; }
    }
}
