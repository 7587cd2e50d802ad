/*
 * Defines a sessionless WCF contract: one-way Ping gets no reply, while Echo returns a string;
 * neither operation accepts a flowed transaction.
 */
using System.ServiceModel;

namespace jalneLio.Service.Contracts.Front
{
    [ServiceContract(SessionMode = SessionMode.NotAllowed)]
    public interface IPingService
    {
        [OperationContract(IsOneWay = true)]
        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        void Ping();
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        string Echo(string msg);
    }
}
