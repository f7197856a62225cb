/*
 * Tests pending terminals: rows keyed by serial number and vendor that assignment moves onto a
 * stored terminal. Reads and assignment go through the UI controller from the container. The
 * repository's insert, read and delete, and terminal delete by name, go through the host's
 * class/method routes. Those routes answer the raw result as JSON, or 500 with the exception's
 * name. Assignment must copy the serial number onto the terminal, set its status and type, and
 * delete the pending row, leaving both as they were when a step fails. Another test checks that
 * repeated failing assignments do not leave connections open.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.Json;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.Infrastructure.Exceptions;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// Pending terminals: the UI controller's jobs through the container, the repository calls
    /// through the host by class name.
    /// </summary>
    public class TerminalPendingTests
    {
        private static int NewPending(string serialNumber, string vendorId = null)
        {
            // The vendor defaults to "V" plus the serial number, which the by-serial test checks;
            // the reported time is fixed so the row is the same every run.
            return Module.NewPending(serialNumber, vendorId ?? "V" + serialNumber, new DateTime(2024, 5, 1, 10, 0, 0));
        }

        private static void NewTerminal(string externalRequestId)
        {
            // The old values (type 1, status 2, serial 'old-sn', external id 'old-ext', vendor
            // fields) all differ from what assignment writes, so the tests can see which columns
            // change.
            Module.Sql(@"INSERT INTO terminals (te_base_name, te_external_request_id, te_external_id, te_serial_number, te_terminal_type, te_status,
                                                te_ven_id, te_registration_code, te_vendor_id, te_bank_id, te_provider_id, te_game_type, te_theoretical_payout)
                         VALUES (@Name, @Id, 'old-ext', 'old-sn', 1, 2, 77, 'TAX-77', 'VEN-77', 1, 'Acme', 1, 0.955)",
                new { Name = "Pending " + externalRequestId, Id = externalRequestId });
        }

        private static long TerminalCount(string externalRequestId, string where)
        {
            // The condition is appended as SQL text, so callers write its values inline as
            // literals.
            return Module.Scalar<long>("SELECT count(*) FROM terminals WHERE te_external_request_id = @Id AND " + where, new { Id = externalRequestId });
        }

        [Fact]
        public void GetTerminalPendingBySerialNumberAnswersThePendingRow()
        {
            var serialNumber = Module.NewId();
            var id = NewPending(serialNumber);

            var result = Module.Get<ITerminalUIController>().GetTerminalPendingBySerialNumber(serialNumber);

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal(id, result.Value.Id);
            Assert.Equal("V" + serialNumber, result.Value.VendorId);
        }

        [Fact]
        public void GetTerminalPendingBySerialNumberAnswers204ForUnknownAnd400ForEmpty()
        {
            var unknown = Module.Get<ITerminalUIController>().GetTerminalPendingBySerialNumber(Module.NewId());
            var empty = Module.Get<ITerminalUIController>().GetTerminalPendingBySerialNumber("");

            Assert.Equal(HttpStatusCode.NoContent, unknown.StatusCode);
            Assert.Null(unknown.Value);
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            // The 400 message is picked out among the answer's messages by being an error with
            // code "400".
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_SERIAL_NUMBER_LENGTH", empty.Messages.Single(m => m.IsError && m.Code == "400").Value);
        }

        [Fact]
        public void GetTerminalPendingListAnswersTheMatchingRowsOr204()
        {
            var vendorId = Module.NewId();
            NewPending(Module.NewId(), vendorId);

            // Like_VendorId with a fresh id matches only the row inserted above; another fresh id
            // matches nothing and answers 204.
            var found = Module.Get<ITerminalUIController>().GetTerminalPendingList(Module.Criteria(new TerminalPendingFilter { Like_VendorId = vendorId }));
            var none = Module.Get<ITerminalUIController>().GetTerminalPendingList(Module.Criteria(new TerminalPendingFilter { Like_VendorId = Module.NewId() }));

            Assert.Equal(HttpStatusCode.OK, found.StatusCode);
            Assert.Equal(vendorId, found.Value.Single().VendorId);
            Assert.Equal(HttpStatusCode.NoContent, none.StatusCode);
        }

        [Fact]
        public void AssignTerminalFromPendingGivesTheSerialNumberAndDeletesThePendingRow()
        {
            var externalRequestId = Module.NewId();
            var serialNumber = Module.NewId();
            NewTerminal(externalRequestId);
            NewPending(serialNumber);

            var result = Module.Get<ITerminalUIController>().AssignTerminalFromPending(
                new AssignTerminalFromPendingInDto { SerialNumber = serialNumber, ExternalRequestId = externalRequestId });

            // Success answers 204 with a Value of true.
            Assert.Equal(HttpStatusCode.NoContent, result.StatusCode);
            Assert.True(result.Value);
            // The serial number is written to both te_serial_number and te_external_id, status
            // becomes 0 and type 5.
            Assert.Equal(1, TerminalCount(externalRequestId,
                "te_serial_number = '" + serialNumber + "' AND te_external_id = '" + serialNumber + "' AND te_status = 0 AND te_terminal_type = 5"));
            // Nothing else the terminal stores changes, the names read and written differently included.
            Assert.Equal(1, TerminalCount(externalRequestId,
                "te_ven_id = 77 AND te_registration_code = 'TAX-77' AND te_vendor_id = 'VEN-77' AND te_base_name = 'Pending " + externalRequestId
                + "' AND te_bank_id = 1 AND te_provider_id = 'Acme' AND te_game_type = 1 AND te_theoretical_payout = 0.955"));
            // The pending row for that serial number is deleted.
            Assert.Equal(0, Module.Scalar<long>("SELECT count(*) FROM terminals_pending WHERE tp_serial_number = @serialNumber", new { serialNumber }));
        }

        [Fact]
        public void AssignTerminalFromPendingFailuresLeaveTerminalAndPendingRowAsTheyWere()
        {
            var externalRequestId = Module.NewId();
            var serialNumber = Module.NewId();
            NewTerminal(externalRequestId);
            NewPending(serialNumber);

            // An unknown terminal: the exception reaches the caller, and the host answers 500 with its name.
            Assert.Throws<NonExistingKeyException>(() => Module.Get<ITerminalUIController>().AssignTerminalFromPending(
                new AssignTerminalFromPendingInDto { SerialNumber = serialNumber, ExternalRequestId = Module.NewId() }));
            // The same unknown terminal over HTTP: the body's error property holds the exception's
            // type name.
            var (status, body) = Module.Post("/TerminalUIController/AssignTerminalFromPending",
                "{\"assignTerminalFromPendingInDto\":{\"serialNumber\":\"" + serialNumber + "\",\"externalRequestId\":\"" + Module.NewId() + "\"}}");
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Equal("NonExistingKeyException", JsonDocument.Parse(body).RootElement.GetProperty("error").GetString());
            // A serial number not pending: the terminal's update is rolled back with the transaction, and the
            // failed write answers 500, not the terminal's key as missing.
            var notPending = Module.Get<ITerminalUIController>().AssignTerminalFromPending(
                new AssignTerminalFromPendingInDto { SerialNumber = Module.NewId(), ExternalRequestId = externalRequestId });
            // An empty serial number breaks a rule.
            var invalid = Module.Get<ITerminalUIController>().AssignTerminalFromPending(new AssignTerminalFromPendingInDto { SerialNumber = "", ExternalRequestId = externalRequestId });

            // A serial number with no pending row answers 500, and an empty one answers 400.
            Assert.Equal(HttpStatusCode.InternalServerError, notPending.StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
            // The terminal keeps its old serial number, status 2 and type 1, and the pending row
            // is still there, so none of the failures wrote anything.
            Assert.Equal(1, TerminalCount(externalRequestId, "te_serial_number = 'old-sn' AND te_status = 2 AND te_terminal_type = 1"));
            Assert.Equal(1, Module.Scalar<long>("SELECT count(*) FROM terminals_pending WHERE tp_serial_number = @serialNumber", new { serialNumber }));
        }

        [Fact]
        public void AssignTerminalFromPendingClosesTheConnectionOfItsTransaction()
        {
            var externalRequestId = Module.NewId();
            NewTerminal(externalRequestId);
            // Every call fails with 500 inside the transaction. The first call runs before the
            // baseline is taken, so connections opened once, on first use, are already counted.
            Action assign = () => Assert.Equal(HttpStatusCode.InternalServerError, Module.Get<ITerminalUIController>().AssignTerminalFromPending(
                new AssignTerminalFromPendingInDto { SerialNumber = Module.NewId(), ExternalRequestId = externalRequestId }).StatusCode);
            // pg_stat_activity has one row per server backend, so this counts every open
            // connection to the test database.
            const string open = "SELECT count(*) FROM pg_stat_activity WHERE datname = current_database()";
            assign();
            var before = Module.Scalar<long>(open);

            for (var i = 0; i < 5; i++)
            {
                assign();
            }

            // Five more failing calls must add fewer than 3 backends; one connection left open per
            // call would add 5.
            Assert.True(Module.Scalar<long>(open) < before + 3);
        }

        [Fact]
        public void InsertTerminalPendingOverHttpStoresTheRow()
        {
            var serialNumber = Module.NewId();

            // The body's properties are the method's parameters by name; the route answers the
            // method's bool result as the JSON text true.
            var (status, body) = Module.Post("/TerminalPendingRepository/InsertTerminalPending",
                "{\"serialNumber\":\"" + serialNumber + "\",\"reported\":\"2024-05-01T10:00:00\",\"vendorId\":\"VEN-HTTP\"}");

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("true", body);
            // The reported time is stored exactly as sent, with no time zone shift.
            Assert.Equal(1, Module.Scalar<long>(
                "SELECT count(*) FROM terminals_pending WHERE tp_serial_number = @serialNumber AND tp_vendor_id = 'VEN-HTTP' AND tp_reported = '2024-05-01 10:00:00'",
                new { serialNumber }));
        }

        [Fact]
        public void GetTerminalPendingByIdOverHttpAnswersTheRow()
        {
            var serialNumber = Module.NewId();
            var id = NewPending(serialNumber);

            // The generated pending id from NewPending is sent as the method's id parameter.
            var (status, body) = Module.Post("/TerminalPendingRepository/GetTerminalPendingById", "{\"id\":" + id + "}");

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(serialNumber, JsonDocument.Parse(body).RootElement.GetProperty("serialNumber").GetString());
        }

        [Fact]
        public void DeleteTerminalPendingByIdOverHttpDeletesTheRowOrAnswersNonExistingKey()
        {
            var id = NewPending(Module.NewId());

            var deleted = Module.Post("/TerminalPendingRepository/DeleteTerminalPendingById", "{\"id\":" + id + "}");
            // The second delete finds no row and throws NonExistingKeyException, which the host
            // answers as 500.
            var again = Module.Post("/TerminalPendingRepository/DeleteTerminalPendingById", "{\"id\":" + id + "}");

            Assert.Equal((HttpStatusCode.OK, "true"), deleted);
            Assert.Equal(0, Module.Scalar<long>("SELECT count(*) FROM terminals_pending WHERE tp_id = @id", new { id }));
            Assert.Equal(HttpStatusCode.InternalServerError, again.Status);
            Assert.Equal("NonExistingKeyException", JsonDocument.Parse(again.Body).RootElement.GetProperty("error").GetString());
        }

        [Fact]
        public void DeleteTerminalOverHttpDeletesByNameOrAnswersFalse()
        {
            var externalRequestId = Module.NewId();
            NewTerminal(externalRequestId);
            var json = "{\"name\":\"Pending " + externalRequestId + "\"}";

            // Deleting a terminal by name answers false when nothing matches, where the pending
            // delete throws.
            var deleted = Module.Post("/TerminalRepository/DeleteTerminal", json);
            var again = Module.Post("/TerminalRepository/DeleteTerminal", json);

            Assert.Equal((HttpStatusCode.OK, "true"), deleted);
            Assert.Equal(0, TerminalCount(externalRequestId, "true"));
            Assert.Equal((HttpStatusCode.OK, "false"), again);
        }
    }
}
