/*
 * Gives API controllers one service instance of type T, set through the constructor, and a logger
 * named after the concrete controller type.
 */
using jalneLio.Common.Logging;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    public abstract class ApiBaseQuarimexController<T> : ControllerBase
    {
        protected readonly ILog Log;

        protected ApiBaseQuarimexController(T service)
        {
            this.Log = DaldeZaLogManager.GetLogger(this.GetType());
            this.Service = service;
        }

        public T Service { get; protected set; }
    }
}
