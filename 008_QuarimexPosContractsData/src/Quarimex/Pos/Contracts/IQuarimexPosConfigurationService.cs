using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Contracts
{
    /// <summary>
    /// The POS configuration API (REST, JSON): connection settings, state and maintenance. Its
    /// calls that change the database take the POS login and password. updateSettings is a POST of
    /// the settings' JSON; the other calls are GETs with query parameters.
    /// </summary>
    [ServiceContract]
    public interface IQuarimexPosConfigurationService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "updateSettings", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void UpdateSettings(QuarimexPosSettings settings);

        [OperationContract]
        [WebGet(UriTemplate = "ping", ResponseFormat = WebMessageFormat.Json)]
        PingResult Ping();

        [OperationContract]
        [WebGet(UriTemplate = "forceGetCommands", ResponseFormat = WebMessageFormat.Json)]
        void ForceGetCommands();

        [OperationContract]
        [WebGet(UriTemplate = "forceSynchronize", ResponseFormat = WebMessageFormat.Json)]
        void ForceSynchronize();

        [OperationContract]
        [WebGet(UriTemplate = "restartLocalDbInstance?login={login}&password={password}", ResponseFormat = WebMessageFormat.Json)]
        void RestartLocalDbInstance(string login, string password);

        [OperationContract]
        [WebGet(UriTemplate = "backupLocalDbInstance?login={login}&password={password}", ResponseFormat = WebMessageFormat.Json)]
        void BackupLocalDbInstance(string login, string password);

        [OperationContract]
        [WebGet(UriTemplate = "grantAccess?login={login}&password={password}&userName={userName}", ResponseFormat = WebMessageFormat.Json)]
        GrantAccessResult GrantAccess(string login, string password, string userName);
    }
}
