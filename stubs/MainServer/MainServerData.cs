// Stand-in for the main (cloud) server: the data file its user gives. Settings and entities are
// written in the contracts' own JSON names (Quarimex.Server.Contracts.Data), so what the POS gets
// is exactly what the file says.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

namespace MainServer
{
    /// <summary>
    /// What the stand-in answers. A POS whose known revision is below <see cref="Revision"/> gets
    /// the settings and entities; raising the revision in the file hands them out again.
    /// </summary>
    public sealed class MainServerData
    {
        /// Revision of everything in the file.
        public long Revision { get; set; }

        /// The POS login and password the stand-in accepts (the POS's UpdateSettings).
        public string Login { get; set; }

        public string Password { get; set; }

        /// Organization settings, programs, wallets, marketing campaigns, guest categories, counters.
        public SynchronizeSettingsResponse Settings { get; set; }

        /// Guests, magnet cards, wallet balances, counters, category bindings.
        public BatchedSynchronizeResponse Entities { get; set; }

        public List<DataServerCommand> ServerCommands { get; set; } = new List<DataServerCommand>();

        /// What the commands reply tells the POS to sync with; unset, the stand-in's own address.
        public string BizDomainToSync { get; set; }

        public int? BizPortToSync { get; set; }

        public bool IsHttpSyncPermitted { get; set; } = true;

        public bool IsLastVersion { get; set; } = true;

        public static MainServerData Load(string path)
        {
            var settings = new JsonSerializerSettings { ContractResolver = new OptionalMembersResolver() };
            var data = JsonConvert.DeserializeObject<MainServerData>(File.ReadAllText(path), settings);
            data.Settings = data.Settings ?? new SynchronizeSettingsResponse();
            data.Entities = data.Entities ?? new BatchedSynchronizeResponse();
            data.ServerCommands = data.ServerCommands ?? new List<DataServerCommand>();
            return data;
        }

        /// <summary>
        /// Lets the file leave out what it has none of: the contracts mark most members required.
        /// </summary>
        private sealed class OptionalMembersResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Required = Required.Default;
                return property;
            }
        }
    }
}
