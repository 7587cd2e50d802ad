using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Contracts
{
    /// <summary>
    /// The POS configuration API (REST, JSON): connection settings, state and maintenance. Its
    /// calls that change the database take the POS login and password.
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
        [WebInvoke(Method = "POST", UriTemplate = "forceGetCommands", ResponseFormat = WebMessageFormat.Json)]
        void ForceGetCommands();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "forceSynchronize", ResponseFormat = WebMessageFormat.Json)]
        void ForceSynchronize();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "restartLocalDbInstance", BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void RestartLocalDbInstance(string login, string password);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "backupLocalDbInstance", BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void BackupLocalDbInstance(string login, string password);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "grantAccess", BodyStyle = WebMessageBodyStyle.WrappedRequest,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        GrantAccessResult GrantAccess(string login, string password, string userName);
    }
}
