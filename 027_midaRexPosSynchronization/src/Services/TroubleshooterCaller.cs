/*
 * Calls the troubleshooter service over a WCF named pipe. The constructor builds a channel for the
 * given pipe address and opens it immediately, so any error from Open is thrown from the
 * constructor. IsAlive and RunApplication then use that single channel, and Dispose closes it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Quarimex.Pos.Synchronization.Services;

namespace midaRex.Pos.Synchronization.Services
{
    public class TroubleshooterCaller : ITroubleshooterCaller
    {
        /// <summary>
        /// The same object as wcfChannel, seen through the service contract.
        /// </summary>
        private readonly ITroubleshooterPipeService Channel;

        private readonly ChannelFactory<ITroubleshooterPipeService> _channelFactory;
        private readonly IChannel wcfChannel;

        public TroubleshooterCaller(string pipeName)
        {
            _channelFactory = new ChannelFactory<ITroubleshooterPipeService>(new ServiceEndpoint(
                    ContractDescription.GetContract(typeof(ITroubleshooterPipeService)),
                    new NetNamedPipeBinding(),
                    new EndpointAddress(pipeName)));
            Channel = _channelFactory.CreateChannel();
            wcfChannel = (IChannel)Channel;
            wcfChannel.Open();
        }

        public bool IsAlive()
        {
            try
            {
                // Only a Faulted channel counts as not alive; Created, Opening, Closed and the
                // other states all return true.
                return wcfChannel.State != CommunicationState.Faulted;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public RunApplicationResult RunApplication(string filePath, string signature, string commandLineParameters)
        {
            try
            {
                return Channel.ExecuteApplication(filePath, signature, commandLineParameters);
            }
            catch (Exception)
            {
                // Every exception from the call, transport faults included, is reported as
                // UnknownError with no exit code, so callers never see the error itself.
                return new RunApplicationResult(RunApplicationResult.ExecuteApplicationResult.UnknownError);
            }
        }

		public void Dispose()
        {
            try
            {
                // Close is the graceful shutdown. If it fails with a communication or timeout
                // error, the channel is aborted instead. Any other error aborts the channel and is
                // rethrown.
                wcfChannel.Close();
            }
            catch (CommunicationException)
            {
                wcfChannel.Abort();
            }
            catch (TimeoutException)
            {
                wcfChannel.Abort();
            }
            catch (Exception)
            {
                wcfChannel.Abort();
                throw;
            }
        }

    }
}
