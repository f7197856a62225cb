/*
 * Checks the host end to end in two ways. First, every key Host.Pairs yields must resolve from the
 * test container to an instance of that type. Second, a terminal row written straight to the
 * database must come back through an HTTP POST to the terminal list route, in a result whose
 * statusCode is 200 and whose values hold exactly that row.
 */
using System.Linq;
using System.Text.Json;
using Bralavia.Business.Terminals.Example;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    public class HostTests
    {
        [Fact]
        public void EveryServiceInitRegistersResolves()
        {
            foreach (var pair in Host.Pairs())
            {
                // Assert.IsAssignableFrom fails on a null instance as well, so a key with no
                // registration fails here rather than passing silently.
                Assert.IsAssignableFrom(pair.Key, Module.Services.GetService(pair.Key));
            }
        }

        [Fact]
        public void GetTerminalListOverHttpAnswersTheStoredTerminals()
        {
            var id = Module.NewId();
            Module.Sql("INSERT INTO terminals (te_base_name, te_external_request_id, te_terminal_type, te_status) VALUES (@Name, @Id, 5, 0)", new { Name = "Host " + id, Id = id });

            // The like_Name value is the fresh id, which only the row inserted above carries in
            // its name, so Single holds even with other tests' terminals in the table.
            var (status, body) = Module.Post("/TerminalController/GetTerminalList",
                "{\"criteria\":{\"filter\":\"TerminalListFilter\",\"values\":{\"terminalType\":5,\"status\":0,\"like_Name\":\"" + id + "\"}}}");

            Assert.Equal(System.Net.HttpStatusCode.OK, status);
            var result = JsonDocument.Parse(body).RootElement;
            Assert.Equal(200, result.GetProperty("statusCode").GetInt32());
            Assert.Equal(id, result.GetProperty("values").EnumerateArray().Single().GetProperty("externalRequestId").GetString());
        }
    }
}
