/*
 * Signals that the main server reported maintenance, so synchronization was refused.
 */
using System;

namespace midaRex.Pos.Synchronization.Clients
{
    class MaintenanceOnServerException : ApplicationException
    {
        public MaintenanceOnServerException() : base("Main server declined synchronization because maintenance window is turned on")
        {

        }
    }
}
