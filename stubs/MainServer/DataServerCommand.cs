// Stand-in for the main (cloud) server: one server command of the data file.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

namespace MainServer
{
    /// <summary>
    /// A command for the POS: its type (ServerCommandType name), message, parameters (the JSON the
    /// POS reads for that command) and revision (a POS gets the commands above its known revision).
    /// A command marked <see cref="Broker"/> goes to the POS's commands queue instead (RabbitFront).
    /// </summary>
    public sealed class DataServerCommand
    {
        public string Type { get; set; }

        public string Message { get; set; }

        public JObject Parameters { get; set; }

        public long? Revision { get; set; }

        /// Put on the POS's commands queue on the broker (with --rabbit), not in the commands reply.
        public bool Broker { get; set; }

        /// <summary>
        /// Over the broker the command travels as JSON with typed parameters: the name of their
        /// CommandParameters type (e.g. UploadLogsParameters); unset, EmptyParameters.
        /// </summary>
        public string ParametersType { get; set; }

        public ServerCommand ToContract()
        {
            return new ServerCommand
            {
                Type = Type,
                Message = Message,
                CommandParametersJson = ParametersJson(),
                Revision = Revision,
            };
        }

        /// The parameters as the POS reads them (DataContractJsonSerializer: dates as \/Date(ms)\/).
        private string ParametersJson()
        {
            return JsonConvert.SerializeObject(Parameters ?? new JObject(),
                new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat });
        }

        /// The command with its parameters read into their contract type (JSON, as the POS reads them).
        public ServerCommand ToBrokerContract()
        {
            var type = typeof(CommandParameters).GetCustomAttributes<KnownTypeAttribute>().Select(a => a.Type)
                .Single(t => t.Name == (ParametersType ?? nameof(EmptyParameters)));
            using (var json = new MemoryStream(Encoding.UTF8.GetBytes(ParametersJson())))
            {
                return new ServerCommand
                {
                    Type = Type,
                    Message = Message,
                    CommandParameters = (CommandParameters)new DataContractJsonSerializer(type).ReadObject(json),
                    Revision = Revision,
                };
            }
        }
    }
}
