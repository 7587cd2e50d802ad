/*
 * ASP.NET Core middleware that answers 403 to requests for controller actions marked with
 * LocalhostOnlyAttribute, on the action or its controller, unless the caller is loopback or one of
 * this host's own addresses. The host's addresses are resolved once in the constructor. Each
 * endpoint's marking is looked up by reflection once and kept in a static cache shared by all
 * instances. Addresses are normalized from IPv4-mapped IPv6 on both sides before comparing.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Quarimex.Pos.Host.Web.Attributes;
using jalneLio.Common.Logging;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc.Controllers;

namespace Quarimex.Pos.Host.Web.Middleware
{
    public class LocalhostOnlyMiddleware
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLoggerOrNull(typeof(LocalhostOnlyMiddleware));

        /// <summary>
        /// Static, so each endpoint's reflection result is reused across requests and instances.
        /// </summary>
        private static readonly ConcurrentDictionary<Endpoint, bool> LocalhostOnlyEndpointsCache = new ConcurrentDictionary<Endpoint, bool>();

        private readonly RequestDelegate next;

        private readonly IPAddress[] ownIpAddresses;

        public LocalhostOnlyMiddleware(RequestDelegate next)
        {
            this.next = next;

            try
            {
                var hostEntry = Dns.GetHostEntry(Dns.GetHostName());
                this.ownIpAddresses = hostEntry.AddressList.Select(Normalize).ToArray();
            }
            catch (Exception e)
            {
                Log?.Error("Failed to get host IP addresses", e);
                // With no own addresses, only loopback callers can reach marked endpoints.
                this.ownIpAddresses = Array.Empty<IPAddress>();
            }
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var remote = context.Connection.RemoteIpAddress;

            // Block only if endpoint is marked as local-only and remote is neither loopback nor an own IP
            if (IsLocalhostOnly(context.Features.Get<IEndpointFeature>()?.Endpoint)
                && !IsLoopbackOrOwnIp(remote))
            {
                Log?.Warn($"Blocked non-local request to localhost-only endpoint: {context.Request.Method} {context.Request.Path} from {remote}");
                context.Response.StatusCode = 403;
                return;
            }

            await next(context);
        }

        private bool IsLoopbackOrOwnIp(IPAddress address)
        {
            if (address == null)
                return false;

            address = Normalize(address);

            if (IPAddress.IsLoopback(address))
                return true;

            // Own addresses were normalized in the constructor, so both sides are compared in the
            // same form.
            return Array.Exists(this.ownIpAddresses, ownIp => ownIp.Equals(address));
        }

        private static bool IsLocalhostOnly(Endpoint endpoint)
        {
            // Requests with no selected endpoint are never blocked.
            return endpoint != null
                   && LocalhostOnlyEndpointsCache.GetOrAdd(endpoint, ComputeLocalhostOnly);
        }

        private static bool ComputeLocalhostOnly(Endpoint endpoint)
        {
            var actionDescriptor = endpoint.Metadata.GetMetadata<ControllerActionDescriptor>();
            if (actionDescriptor == null)
                return false;

            var methodInfo = actionDescriptor.MethodInfo;
            var controllerTypeInfo = actionDescriptor.ControllerTypeInfo;

            // Passing true also finds the attribute when it is inherited.
            return methodInfo?.GetCustomAttribute<LocalhostOnlyAttribute>(true) != null
                   || controllerTypeInfo?.GetCustomAttribute<LocalhostOnlyAttribute>(true) != null;
        }

        // Normalize IPv4-in-IPv6 (IPv4-mapped) to IPv4 for consistent comparisons
        private static IPAddress Normalize(IPAddress address)
        {
            return address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address;
        }
    }
}
