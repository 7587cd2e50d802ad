// Stand-in for the main (cloud) server: one server command of the data file.
using Newtonsoft.Json.Linq;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

namespace MainServer
{
    /// <summary>
    /// A command for the POS: its type (ServerCommandType name), message, parameters (the JSON the
    /// POS reads for that command) and revision (a POS gets the commands above its known revision).
    /// </summary>
    public sealed class DataServerCommand
    {
        public string Type { get; set; }

        public string Message { get; set; }

        public JObject Parameters { get; set; }

        public long? Revision { get; set; }

        public ServerCommand ToContract()
        {
            return new ServerCommand
            {
                Type = Type,
                Message = Message,
                CommandParametersJson = (Parameters ?? new JObject()).ToString(Newtonsoft.Json.Formatting.None),
                Revision = Revision,
            };
        }
    }
}
