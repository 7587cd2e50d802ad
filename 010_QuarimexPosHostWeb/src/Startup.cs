/*
 * Sets up the web host. ConfigureServices registers CORS, MVC with its filters and Newtonsoft JSON
 * settings, Kestrel and logging options, and a stub authentication scheme. It then builds an
 * Autofac container and exposes its main scope through the static Scope property. Configure then
 * builds the request pipeline and releases InitFinished on the normal and early-return paths,
 * while a startup failure logs and ends the process. The pipeline answers 503 while configuration
 * is initializing, limits callers to localhost unless a setting disables that, buffers request
 * bodies, and ends with authentication and endpoint handling.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Quarimex.Pos.Host.Web.Auth;
using midaRex.Pos.Common.DI;
using jalneLio.Common.AspNetCore.NetFw.Extensions;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Host;
using jalneLio.Common.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Internal;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using jalneLio.Common.Json;

namespace Quarimex.Pos.Host.Web
{
    public class Startup
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(Startup));

        /// <summary>
        /// The count starts at zero and has a maximum of one, so a Wait blocks until Configure
        /// releases it once.
        /// </summary>
        public static SemaphoreSlim InitFinished = new SemaphoreSlim(0, 1);

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        /// <summary>
        /// Assigned at the end of ConfigureServices; being static, it gives code outside
        /// constructor injection access to the container.
        /// </summary>
        public static ILifetimeScope Scope { get; protected set; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public IServiceProvider ConfigureServices(IServiceCollection services)
        {
            services.AddAutofac();
            services.AddCors(options =>
            {
                // Every origin passes the predicate and credentials are allowed, so any caller's
                // origin is accepted with credentials.
                options.AddDefaultPolicy(corsPolicyBuilder =>
                {
                    corsPolicyBuilder
                        .AllowAnyMethod()
                        .AllowAnyHeader()
                        .AllowCredentials()
                        .SetIsOriginAllowed(_ => true);
                });
            });

            services
                .AddWebApi(options =>
                {
                    // Appends a Newtonsoft JSON output formatter with default settings. With the
                    // string formatter removed, string results are written as JSON strings. With
                    // the no-content formatter removed, null results are no longer turned into 204
                    // responses.
                    options.OutputFormatters.Add(new Microsoft.AspNetCore.Mvc.Formatters.JsonOutputFormatter(new Newtonsoft.Json.JsonSerializerSettings(), System.Buffers.ArrayPool<char>.Shared));
                    options.OutputFormatters.RemoveType<Microsoft.AspNetCore.Mvc.Formatters.StringOutputFormatter>();
                    options.OutputFormatters.RemoveType<Microsoft.AspNetCore.Mvc.Formatters.HttpNoContentOutputFormatter>();
                    // Filters are added in this order, and FaultExceptionFilter is what turns
                    // action exceptions into the JSON error body.
                    options.Filters.Add(new jalneLio.Common.AspNetCore.Middleware.Filters.DecoderFallbackExceptionFilter());
                    options.Filters.Add(new Quarimex.Pos.Host.Web.Auth.AccessTokenAuthorizationFilter());
                    options.Filters.Add(new Quarimex.Pos.Host.Web.Filters.FaultExceptionFilter());
                })
                .AddJsonOptions(options =>
                {
                    // 'options' like those you can find in the `MvcJsonOptions`
                    var currentValue = options.SerializerSettings;  // the type is `Newtonsoft.Json.JsonSerializerSettings`

                    // Property names are written in camelCase through the OrderedContractResolver.
                    var orderedContractResolver = new OrderedContractResolver
                    {
                        NamingStrategy = new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy()
                    };

                    currentValue.ContractResolver = orderedContractResolver;
                    // Dates are written in the \/Date(milliseconds)\/ form rather than ISO 8601.
                    currentValue.DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat;
                    // A property that would create a reference loop is skipped instead of causing
                    // a serialization exception.
                    currentValue.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
                    currentValue.Converters.Add(new jalneLio.Common.AspNetCore.NetFw.Converter.TimeSpanToStringConverter());
                    currentValue.Converters.Add(new jalneLio.Common.AspNetCore.NetFw.Converter.CustomGuidsDictionaryConverter());

                    // The handler only logs; it does not mark the error as handled, so the parse
                    // error still propagates.
                    currentValue.Error += (s, args) =>
                    {
                        Log.Error($"Request parse error at {args.ErrorContext.Path}", args.ErrorContext.Error);
                    };
                }
                )
                .AddControllersAsServices()
                .SetCompatibilityVersion(Microsoft.AspNetCore.Mvc.CompatibilityVersion.Version_2_2);

            services.Configure<KestrelServerOptions>(options =>
            {
                // Without this, Kestrel rejects synchronous reads and writes of the request and
                // response bodies.
                options.AllowSynchronousIO = true;
            });

            // Invalid model state no longer gets an automatic 400, so actions run and must check
            // ModelState themselves.
            services.Configure<ApiBehaviorOptions>(options => { options.SuppressModelStateInvalidFilter = true; });

            services.AddLogging(builder =>
            {
                // Framework categories are limited to Critical, System and NToastNotify to
                // Warning, and output goes to the console.
                builder.AddFilter("Microsoft", LogLevel.Critical)
                    .AddFilter("System", LogLevel.Warning)
                    .AddFilter("NToastNotify", LogLevel.Warning)
                    .AddConsole();
            });

            // The scheme name "Stub" must match in both calls for StubAuthHandler to serve as the
            // default.
            services
            .AddAuthentication(options => { options.DefaultScheme = "Stub"; })
            .AddScheme<StubAuthSchemeOptions, StubAuthHandler>("Stub", _ => { });

            var hostBuilder = new ContainerBuilder();

            // Copies the registrations made above into Autofac, so any service added to the
            // collection after this line is not in the container.
            hostBuilder.Populate(services);

            DiHelper.ConfigureContainer(hostBuilder, Program.RegisterAssembly);

            // Returning an IServiceProvider makes the framework resolve everything from this
            // Autofac scope instead of the default container.
            Scope = hostBuilder.Build().BeginMainScope().SetScopeLocatorProvider();
            return new AutofacServiceProvider(Scope);
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IHostingEnvironment env, IApplicationLifetime applicationLifetime)
        {
            try
            {
                // If shutdown has already begun, the pipeline is not built; the finally block
                // still releases InitFinished.
                if (applicationLifetime.ApplicationStopping.IsCancellationRequested)
                    return;

                ConfigureAspNet(app, env);
            }
            catch (Exception e)
            {
                LogExceptionHelper.LogException(Log, "Fatal error. Exception while starting midaRexPOS service with asp.net core.", e);
                Log.Debug("Trying to stop services...");

                // Environment.Exit ends the process with code 1, and the finally block below does
                // not run on this path.
                Environment.Exit(1);
            }
            finally
            {
                InitFinished.Release();
            }
        }

        private static void ConfigureAspNet(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Error");
            }

            // Middleware runs in the order it is added here, so moving a line changes which
            // requests the later stages see.
            app.UseMiddleware<jalneLio.Common.AspNetCore.NetFw.Middleware.FixDoubleSlashesMiddleware>();

            app.UseEndpointRouting();

            app.Use(async (context, next) =>
            {
                // While initialization is flagged, every request is answered here without calling
                // next. It gets a 503 status, Retry-After of 10 seconds, and a JSON ErrorInfo
                // body.
                if (jalneLio.Common.PC.Config.ConfigurationHelper.IsInitializing)
                {
                    var errorInfo = new jalneLio.Service.Contracts.Api.Data.ErrorInfo(
                        "POS is starting up. Database is still being initialized.",
                        System.Net.HttpStatusCode.ServiceUnavailable)
                    {
                        UiMessage = Properties.Resources.PosIsStartingUp
                    };
                    context.Response.StatusCode = 503;
                    context.Response.Headers["Retry-After"] = "10";
                    context.Response.ContentType = "application/json; charset=utf-8";
                    await context.Response.WriteAsync(Newtonsoft.Json.JsonConvert.SerializeObject(errorInfo));
                    return;
                }

                await next();
            });

            // The restriction is on unless the setting exists, parses and is true. For example, a
            // value of false gives !(true && false), so the middleware is added.
            if (!(midaRex.Pos.Common.Config.AppSettingsProvider.Instance.TryGetBoolValue("DisableApiLocalhostRestriction", out var localhostRestrictionDisabled) && localhostRestrictionDisabled))
            {
                Log.Info("API localhost restriction is enabled.");

                app.UseMiddleware<Middleware.LocalhostOnlyMiddleware>();
            }

            // Middleware added earlier in the pipeline runs before the forwarded headers are
            // applied, so it sees the connection's own values.
            app.UseForwardedHeaders(new ForwardedHeadersOptions
            {
                ForwardedHeaders =
                    Microsoft.AspNetCore.HttpOverrides.ForwardedHeaders.XForwardedFor |
                    Microsoft.AspNetCore.HttpOverrides.ForwardedHeaders.XForwardedProto
            });
            app.UseCustomExceptionHandler(false);
            app.UseCustom404Handler(request => Log.Warn($"Endpoint not found : {request.Method} {request.Path}"));

            app.Use(async (context, next) =>
            {
                // Makes the request body seekable, so it can be read again after an earlier reader
                // has consumed it.
                context.Request.EnableBuffering();
                await next();
            });

            app.UseMiddleware<jalneLio.Common.AspNetCore.Middleware.CorrelationIdMiddleware>();
            app.UseMiddleware<jalneLio.Common.AspNetCore.NetFw.Middleware.UnWrappingMiddleware>();

            // Authentication comes after the startup gate, the localhost check and body buffering,
            // just before the endpoint runs.
            app.UseAuthentication();
            app.UseEndpoint();
        }
    }
}
