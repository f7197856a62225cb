/*
 * Drives the multi-site controllers, which send a request naming a site, controller, method and
 * body to that site over HTTP. The constructor points site 2 at the in-process host's URL, so each
 * forwarded call lands on this same process and database. Each test then sets the forwarded answer
 * beside the answer of the local controller called directly. Both are serialized with the host's
 * JSON options and compared as text. One test checks the refusals: a request with no site answers
 * 400, and a site with no sites row answers 404.
 */
using System.Linq;
using System.Net;
using System.Text.Json;
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminals.Example;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// The multi-site controllers send a request to a site over HTTP; site 2 is the host started
    /// in-process on a loopback port, so its answer can be set against its own controller's.
    /// </summary>
    public class MultiSiteTests
    {
        /// <summary>
        /// The site id the constructor registers and that Request uses unless a test passes
        /// another.
        /// </summary>
        private const int Site = 2;

        public MultiSiteTests()
        {
            // xUnit makes a new instance for each test, so this runs before every test. The upsert
            // only rewrites the URL, because the host's port is chosen afresh at each start.
            // Reading Module.Url here also starts the host.
            Module.Sql(@"INSERT INTO sites (st_site_id, st_name, st_url) VALUES (@Site, 'Test host', @Url)
                         ON CONFLICT (st_site_id) DO UPDATE SET st_url = excluded.st_url", new { Site, Module.Url });
        }

        /// <summary>
        /// Tests pass site 0 or an id with no sites row explicitly to reach the refusals.
        /// </summary>
        private static WebRequestInDto Request(string controller, string method, object body, int site = Site)
        {
            return new WebRequestInDto { SiteId = site, Controller = controller, Method = method, Body = body };
        }

        /// <summary>
        /// Comparing serialized text checks the whole result field by field rather than by
        /// reference, with the same options on both sides.
        /// </summary>
        private static string AsJson(object result) => JsonSerializer.Serialize(result, Host.Json);

        [Fact]
        public void ApiControllerInsertsOnTheSiteAndAnswersWhatTheSiteAnswers()
        {
            var id = Module.NewId();
            var multiSite = Module.Get<IMultiSiteTerminalAPIController>();
            var site = Module.Get<ITerminalController>();

            // The body has the shape of the HTTP payload: camelCase properties under a terminal
            // key, with every flag the insert rules need.
            var inserted = multiSite.InsertTerminal(Request("TerminalController", "InsertTerminal", new
            {
                terminal = new
                {
                    externalRequestId = id, name = "Site " + id, terminalType = 5, status = 0, baseType = 1, providerId = "Acme",
                    bankId = 1, gameType = 1, cashableEmission = true, promotionalEmission = true, allowedRedemption = true,
                    allowTruncate = false, coinCollection = false
                }
            }));
            Assert.Equal(HttpStatusCode.OK, inserted.StatusCode);
            // Counting in the database directly shows the insert reached the shared database
            // through the site's route.
            Assert.Equal(1, Module.Scalar<int>("SELECT count(*) FROM terminals WHERE te_external_request_id = @id", new { id }));

            var byId = multiSite.GetTerminalById(Request("TerminalController", "GetTerminalById",
                new { criteria = new { filter = "TerminalByIdFilter", values = new { externalRequestId = id } } }));
            Assert.Equal(id, byId.Value.ExternalRequestId);
            // The criteria here are built from filter objects, while the forwarded request names
            // its filter by string, so equal JSON also shows both routes pick the same filter.
            Assert.Equal(AsJson(site.GetTerminalById(Module.Criteria(new TerminalByIdFilter(id)))), AsJson(byId));

            var list = multiSite.GetTerminalList(Request("TerminalController", "GetTerminalList",
                new { criteria = new { filter = "TerminalListFilter", values = new { terminalType = 5, status = 0, like_Name = id } } }));
            // The fresh id as like_Name narrows the list to the one terminal inserted above.
            Assert.Equal(id, list.Values.Single().ExternalRequestId);
            Assert.Equal(AsJson(site.GetTerminalList(Module.Criteria(new TerminalListFilter { TerminalType = 5, Status = 0, Like_Name = id }))), AsJson(list));
        }

        [Fact]
        public void PendingControllerAnswersWhatTheSiteAnswers()
        {
            var serial = Module.NewId();
            // The row is inserted straight by SQL, so the forwarded read and the local read see
            // the same stored row.
            Module.Sql(@"INSERT INTO terminals_pending (tp_source, tp_vendor_id, tp_serial_number, tp_machine_number, tp_reported, tp_terminal_type)
                         VALUES (1, 'V1', @serial, 7, now(), 5)", new { serial });

            var pending = Module.Get<IMultiSiteTerminalUIController>().GetTerminalPendingBySerialNumber(
                Request("TerminalUIController", "GetTerminalPendingBySerialNumber", new { serialNumber = serial }));

            Assert.Equal(serial, pending.Value.SerialNumber);
            Assert.Equal(AsJson(Module.Get<ITerminalUIController>().GetTerminalPendingBySerialNumber(serial)), AsJson(pending));
        }

        [Fact]
        public void RequestWithoutSiteIsRefusedAndUnknownSiteIsAnsweredAsSuch()
        {
            var controller = Module.Get<IMultiSiteTerminalAPIController>();
            var body = new { criteria = new { filter = "TerminalByIdFilter", values = new { externalRequestId = Module.NewId() } } };

            // Site 0 is refused with 400; both refusals carry exactly one error message whose code
            // is the status number as text.
            var noSite = controller.GetTerminalById(Request("TerminalController", "GetTerminalById", body, 0));
            Assert.Equal(HttpStatusCode.BadRequest, noSite.StatusCode);
            Assert.Equal("400", noSite.Messages.Single(m => m.IsError).Code);

            // 987654 has no sites row, so the controller answers 404 without forwarding.
            var unknown = controller.GetTerminalById(Request("TerminalController", "GetTerminalById", body, 987654));
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Equal("404", unknown.Messages.Single(m => m.IsError).Code);
        }
    }
}
