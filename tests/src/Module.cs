/*
 * Shared fixture for every test class. It builds one service provider from the terminal module's
 * registrations and runs the seed SQL once, when the class is first touched. Its helpers open a
 * fresh connection for each statement or scalar. The in-process host starts lazily on the first
 * read of Url or call to Post, so tests that never use HTTP never start it. Test parallelization
 * is off for the assembly, so a test that changes shared rows such as general parameters never
 * runs alongside another.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Bralavia.Business.Terminals.Example;
using Bralavia.Core.Infrastructure.Filters;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Database;
using Dapper;
using Microsoft.Extensions.DependencyInjection;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// The container the host builds, on the stand-in database that the README command starts,
    /// with the example's reference rows that the terminal rules look up.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Built once for the run; every Get resolves from this same provider, so registrations
        /// with singleton lifetime are shared by all tests.
        /// </summary>
        public static readonly IServiceProvider Services = new ServiceCollection().AddTerminalModule().BuildServiceProvider();

        /// <summary>
        /// Lazy runs StartHost once, on first read of Value; the default mode also makes concurrent
        /// first reads wait for that single run.
        /// </summary>
        private static readonly Lazy<string> HostUrl = new Lazy<string>(StartHost);

        static Module()
        {
            // The static constructor runs before the first member access, so the seed rows exist
            // before any test reads them; the path climbs four folders from the build output to
            // the example folder.
            Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../example/seed.sql")));
        }

        public static T Get<T>()
        {
            return Services.GetRequiredService<T>();
        }

        public static int Sql(string sql, object param = null)
        {
            // Each call opens and disposes its own connection with no transaction, so every
            // statement stands alone and is committed before the test goes on; Execute answers the
            // affected row count.
            using (var connection = new WgdbConnectionAdapter().Connection())
            {
                return connection.Execute(sql, param);
            }
        }

        public static T Scalar<T>(string sql, object param = null)
        {
            // Answers the first column of the first row converted to T, which suits RETURNING and
            // count(*) queries.
            using (var connection = new WgdbConnectionAdapter().Connection())
            {
                return connection.ExecuteScalar<T>(sql, param);
            }
        }

        /// <summary>A fresh external request id, so tests never share a terminal.</summary>
        public static string NewId()
        {
            // Keeps the first 16 of the 32 hex digits; tests put it into names, serial numbers and
            // filters so a LIKE filter on it matches only their own rows.
            return Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>A pending terminal row; answers its id.</summary>
        public static int NewPending(string serialNumber, string vendorId, DateTime reported)
        {
            return Scalar<int>("INSERT INTO terminals_pending (tp_serial_number, tp_vendor_id, tp_reported) VALUES (@serialNumber, @vendorId, @reported) RETURNING tp_id",
                new { serialNumber, vendorId, reported });
        }

        public static ICriteria<IFilter, IOption> Criteria(IFilter filter, int limit = 0)
        {
            // A limit of 0 is the default; the list tests show it answers every match, while 2
            // cuts three matches to two.
            return new Criteria(filter, new Option { Limit = limit });
        }

        /// <summary>POST /{ClassName}/{Method} on the host, started once on a free loopback port.</summary>
        public static (HttpStatusCode Status, string Body) Post(string path, string json)
        {
            using (var client = new HttpClient())
            {
                // Reading Url starts the host first if needed; .Result blocks until the response
                // arrives.
                var response = client.PostAsync(Url + path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
                return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }
        }

        public static string Url => HostUrl.Value;

        private static string StartHost()
        {
            // Port 0 lets the operating system pick a free loopback port, which is read and then
            // released so the host can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The variable is set before Build, so anything that reads it while the host is built
            // sees this port.
            Environment.SetEnvironmentVariable("BACKEND_URL", url);
            // Wait blocks until startup finishes, so the URL is only handed out once the host is
            // running.
            Host.Build(new string[0]).StartAsync().Wait();
            return url;
        }
    }
}
