// The host's part (the platform that loads this module is not part of the project): builds the
// container from Init plus the host services in stubs/, and serves POST /{ClassName}/{Method}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Core.Infrastructure.Filters;
using Bralavia.Core.Interfaces.Filters;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Bralavia.Business.Terminals.Example
{
    public static class Host
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        /// <summary>
        /// Every type pair of every Init segment (transient: interactors keep per-instance
        /// builders), then the services the host platform hands the module.
        /// </summary>
        public static IServiceCollection AddTerminalModule(this IServiceCollection services)
        {
            foreach (var pair in Pairs())
            {
                // When a service type appears in more than one segment, each pair is added, and a
                // single resolution returns the implementation registered last.
                services.AddTransient(pair.Key, pair.Value);
            }
            // These three come after the Init pairs, so they take precedence over any Init pair
            // for the same service type.
            services.AddTransient<Bralavia.Core.Interfaces.IWgdbConnectionAdapter, Bralavia.Database.WgdbConnectionAdapter>();
            services.AddSingleton<Bralavia.Core.Adapters.Interfaces.ILogger, Bralavia.Logger.ConsoleLogger>();
            services.AddTransient<Bralavia.Terminals.Application.Controllers.Interfaces.ITerminalsController, Bralavia.Terminals.Application.Controllers.TerminalsController>();
            return services;
        }

        public static IEnumerable<KeyValuePair<Type, Type>> Pairs()
        {
            // A new Init is built on every call, so each request in Invoke walks the registrations
            // again; Key is the service type and Value the implementation.
            return new Init().Segments.Values.SelectMany(segment => segment.Types);
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            // BACKEND_URL replaces the listening address; without it the server listens on
            // loopback port 5080 only.
            builder.WebHost.UseUrls(Environment.GetEnvironmentVariable("BACKEND_URL") ?? "http://127.0.0.1:5080");
            builder.Services.AddTerminalModule();
            var app = builder.Build();
            app.MapPost("/{className}/{method}", (HttpContext context, string className, string method) => Invoke(context, className, method));
            return app;
        }

        private static async Task<IResult> Invoke(HttpContext context, string className, string method)
        {
            // The class is matched by the implementation's simple name, case-sensitive; if two
            // share that name, the first pair enumerated wins.
            var pair = Pairs().FirstOrDefault(p => p.Value.Name == className);
            // With no match, FirstOrDefault yields a default KeyValuePair whose Key is null.
            if (pair.Key == null)
            {
                return Results.NotFound($"No class {className}");
            }
            // A missing or unknown ContentLength (null > 0 is false) is read as an empty object,
            // so only methods with all-optional parameters can then be chosen.
            var body = context.Request.ContentLength > 0
                ? (await JsonDocument.ParseAsync(context.Request.Body)).RootElement
                : JsonDocument.Parse("{}").RootElement;
            // Parameter names match body properties in any case, so "terminalId" binds to a
            // parameter named TerminalId.
            var arguments = body.EnumerateObject().ToDictionary(p => p.Name, p => p.Value, StringComparer.OrdinalIgnoreCase);
            // A candidate needs a body property for each required parameter, and the one using the
            // most properties wins: with Get(id) and Get(id, limit = 0) and body
            // {"id":1,"limit":5}, both qualify and Get(id, limit) wins, two to one. On a tie,
            // whichever GetMethods returns first is kept.
            var target = pair.Value.GetMethods()
                .Where(m => m.Name == method && m.GetParameters().All(p => p.IsOptional || arguments.ContainsKey(p.Name)))
                .OrderByDescending(m => m.GetParameters().Count(p => arguments.ContainsKey(p.Name)))
                .FirstOrDefault();
            if (target == null)
            {
                return Results.NotFound($"No method {className}.{method} for these parameters");
            }
            // Absent parameters take their declared defaults, and present ones go through Bind;
            // binding runs before the try, so a bad argument is not turned into the 500 reply
            // below.
            var values = target.GetParameters()
                .Select(p => arguments.TryGetValue(p.Name, out var value) ? Bind(value, p.ParameterType) : p.DefaultValue)
                .ToArray();
            try
            {
                // The instance is resolved from the request scope by the service type, a new one
                // per request since every pair is transient.
                var result = target.Invoke(context.RequestServices.GetRequiredService(pair.Key), values);
                // The method's return value is written as JSON with status 200, whatever status a
                // returned result object carries.
                return Results.Json(result, Json);
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps exceptions thrown by the invoked method; the reply gives the
                // inner exception's type name and message.
                return Results.Json(new { Error = ex.InnerException.GetType().Name, ex.InnerException.Message }, Json, statusCode: 500);
            }
        }

        /// <summary>
        /// A criteria parameter comes as { "filter": "TerminalListFilter", "values": { ... },
        /// "limit": 10 }; any other parameter is plain JSON of its type.
        /// </summary>
        public static object Bind(JsonElement value, Type type)
        {
            // Only a parameter declared exactly as ICriteria<IFilter, IOption> uses the criteria
            // shape; any other type, Criteria included, is plain JSON.
            if (type != typeof(ICriteria<IFilter, IOption>))
            {
                return value.Deserialize(type, Json);
            }
            // The filter type is searched by simple name across the whole filters assembly; Single
            // throws when no type or several share that name, and GetProperty throws if "filter"
            // is absent.
            var filterType = typeof(TerminalListFilter).Assembly.GetTypes().Single(t => t.Name == value.GetProperty("filter").GetString());
            // Without "values" the filter comes from its parameterless constructor.
            var filter = (IFilter)(value.TryGetProperty("values", out var values) ? values.Deserialize(filterType, Json) : Activator.CreateInstance(filterType));
            var limit = value.TryGetProperty("limit", out var limitValue) ? limitValue.GetInt32() : 0;
            // For {"filter":"TerminalListFilter","limit":10} this gives Criteria(new
            // TerminalListFilter(), Option { Limit = 10 }); without "limit", Limit is 0.
            return new Criteria(filter, new Option { Limit = limit });
        }

        public static void Main(string[] args)
        {
            Build(args).Run();
        }
    }
}
