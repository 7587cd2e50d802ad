/*
 * Turns an activate-certificate action into operations for guest notification processing.
 * GetOperations asks the OperationFactory for one activate-certificate operation, logs the guest
 * id before and after creating it, and returns that operation as a single-item list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ActivateCertificateAction : BaseActivateCertificateAction, IAction
    {
        #region Implementation of IAction
        public bool ChangesOrderSum
        {
            get { return false; }
        }

        public IEnumerable<BaseOperation> GetOperations(IGuestExtendedNotificationsContext context, OperationFactory factory)
        {
            var list = new List<BaseOperation>();
            context.Log.Info($"Activate certificate for user: {context.GuestId}");
            var activateCertificateOperation = factory.CreateActivateCertificateOperation();
            context.Log.Info($"Add Activate certificate for user: {context.GuestId}");
            // The result always holds exactly one operation, and no settings values are read.
            list.Add(activateCertificateOperation);

            return list;
        }
        #endregion
    }
}
