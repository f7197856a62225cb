/*
 * Exercises each job of the terminal controller against the database: reads by id and by list,
 * insert, update, change, and changing the external request id, along with their refusals. Fixture
 * rows are inserted straight with SQL, and results are read back with SQL, so assertions check
 * what was stored and not only what the controller answered. Every test keys its rows on a fresh
 * id from NewId, so rows left by other tests or earlier runs never match. The dual-currency test
 * switches shared general parameters on and sets them back to 0 in a finally block.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// The jobs of TerminalController, resolved from the host's container, on the stand-in database
    /// (Site.SystemMode = 1: TITO behaviour, so writes carry the TITO flags).
    /// </summary>
    public class TerminalControllerTests
    {
        /// <summary>
        /// Resolved from the shared provider on each access.
        /// </summary>
        private static ITerminalController Controller => Module.Get<ITerminalController>();

        /// <summary>A write request that passes every rule: provider Acme, bank 1, game type 1, TITO flags.</summary>
        private static T Request<T>(string id, string name) where T : TerminalInDto, new()
        {
            // Every rule-bound field is filled in, so a test can break exactly one rule by
            // changing one field. Type 5 and status 0 match the rows Stored writes, so an update
            // sends the same type and status the row already has.
            return new T
            {
                ExternalRequestId = id, Name = name, ProviderId = "Acme", BankId = 1, GameType = 1, TerminalType = 5, Status = 0,
                CashableEmission = true, PromotionalEmission = true, AllowedRedemption = true, AllowTruncate = false, CoinCollection = false
            };
        }

        /// <summary>A stored terminal of type 5, status 0; returns its id.</summary>
        private static int Stored(string id, string name)
        {
            // The payout is written as the fraction 0.955, which the read answers as 95.5;
            // RETURNING hands back the generated terminal id.
            return Module.Scalar<int>(
                @"INSERT INTO terminals (te_base_name, te_external_request_id, te_provider_id, te_bank_id, te_game_type, te_terminal_type, te_status, te_theoretical_payout)
                  VALUES (@Name, @Id, 'Acme', 1, 1, 5, 0, 0.955) RETURNING te_terminal_id", new { Name = name, Id = id });
        }

        [Fact]
        public void GetTerminalByIdAnswersTheStoredTerminal()
        {
            var id = Module.NewId();
            Stored(id, "ById " + id);

            var result = Controller.GetTerminalById(Module.Criteria(new TerminalByIdFilter(id)));

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal("ById " + id, result.Value.Name);
            // The stored 0.955 reads as 95.5, so the payout is scaled by 100 between the column
            // and the DTO.
            Assert.Equal(95.5m, result.Value.TheoreticalPayout);
        }

        [Fact]
        public void GetTerminalListAnswersEveryMatchUpToTheLimit()
        {
            var id = Module.NewId();
            Stored(id + "a", "List " + id + " a");
            Stored(id + "b", "List " + id + " b");
            Stored(id + "c", "List " + id + " c");
            var filter = new TerminalListFilter { TerminalType = 5, Status = 0, Like_Name = id };

            var all = Controller.GetTerminalList(Module.Criteria(filter));
            // Three rows match; the default limit answers all three and a limit of 2 answers two.
            var limited = Controller.GetTerminalList(Module.Criteria(filter, 2));

            Assert.Equal(HttpStatusCode.OK, all.StatusCode);
            // Sorted before comparing, since the order of the list is not part of the check.
            Assert.Equal(new[] { id + "a", id + "b", id + "c" }, all.Values.Select(t => t.ExternalRequestId).OrderBy(x => x));
            Assert.Equal(2, limited.Values.Count);
        }

        [Fact]
        public void InsertTerminalStoresWhatWasSent()
        {
            var id = Module.NewId();
            var request = Request<InsertTerminalInDto>(id, "Insert " + id);
            // 95.5 sent is stored as 0.955, the inverse of the read's scaling, as the expected
            // string below shows.
            request.TheoreticalPayout = 95.5m;
            request.SerialNumber = "";

            var result = Controller.InsertTerminal(request);

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            // One concatenated string checks many columns at once. trim_scale drops trailing
            // zeros, so 0.955 prints as is. The CASE gives 'own master' only when te_master_id
            // equals the row's own id. In PostgreSQL || with a null yields null, so any null
            // column, or a row that is not its own master, fails the match.
            Assert.Equal("Insert " + id + "|Acme|1|1|5|0|0.955|own master", Module.Scalar<string>(
                @"SELECT te_name || '|' || te_provider_id || '|' || te_bank_id || '|' || te_game_type || '|' || te_terminal_type || '|' || te_status
                         || '|' || trim_scale(te_theoretical_payout) || '|' || CASE WHEN te_master_id = te_terminal_id THEN 'own master' END
                  FROM terminals WHERE te_external_request_id = @Id", new { Id = id }));
            // The profile turns an empty string into null.
            Assert.Null(Module.Scalar<string>("SELECT te_serial_number FROM terminals WHERE te_external_request_id = @Id", new { Id = id }));
        }

        [Fact]
        public void UpdateTerminalStoresTheNewValues()
        {
            var id = Module.NewId();
            Stored(id, "Update " + id);
            var request = Request<UpdateRequestExternalIdTerminalInDto>(id, "Updated " + id);
            // 90 sent is stored as 0.9 once trim_scale drops the trailing zeros.
            request.TheoreticalPayout = 90m;
            request.SerialNumber = "SN-" + id;

            var result = Controller.UpdateTerminal(request);

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal("Updated " + id + "|SN-" + id + "|0.9", Module.Scalar<string>(
                "SELECT te_name || '|' || te_serial_number || '|' || trim_scale(te_theoretical_payout) FROM terminals WHERE te_external_request_id = @Id",
                new { Id = id }));
        }

        [Fact]
        public void ChangeTerminalKeepsThePastConfigurationAndCarriesTheNewValues()
        {
            var id = Module.NewId();
            int terminalId = Stored(id, "Change " + id);
            // Makes the stored row its own master, the way an insert leaves it, before the change
            // runs.
            Module.Sql("UPDATE terminals SET te_master_id = te_terminal_id WHERE te_terminal_id = @TerminalId", new { TerminalId = terminalId });
            var request = Request<ChangeTerminalInDto>(id, "Changed " + id);
            request.ExternalId = "EXT-" + id;
            // int.MinValue marks type and status as not sent.
            request.TerminalType = int.MinValue;
            request.Status = int.MinValue;

            var result = Controller.ChangeTerminal(request);

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            // Type and status left unset take the list's defaults, -2 and 3.
            Assert.Equal("Changed " + id + "|EXT-" + id + "|1|-2|3", Module.Scalar<string>(
                @"SELECT te_name || '|' || te_external_id || '|' || te_change_id || '|' || te_terminal_type || '|' || te_status
                  FROM terminals WHERE te_terminal_id = @TerminalId",
                new { TerminalId = terminalId }));
            // The past configuration is a separate row under the same master: it keeps the old
            // name and change id 0, and it has no external request id, so lookups by that id still
            // find only the live row.
            Assert.Equal("Change " + id + "|0", Module.Scalar<string>(
                @"SELECT te_name || '|' || te_change_id FROM terminals
                  WHERE te_master_id = @TerminalId AND te_terminal_id <> @TerminalId AND te_external_request_id IS NULL",
                new { TerminalId = terminalId }));
        }

        [Fact]
        public void UpdateExternalRequestIdTerminalGivesTheTerminalItsNewId()
        {
            var id = Module.NewId();
            var newId = Module.NewId();
            int terminalId = Stored(id, "Ext " + id);

            // Keyed by terminal id, not by external request id, so the row is found even though
            // its external request id is the one being replaced.
            var result = Controller.UpdateExternalRequestIdTerminal(new UpdateExternalRequestIdTerminalInDto { Id = terminalId, ExternalRequestId = newId });

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal(newId, Module.Scalar<string>("SELECT te_external_request_id FROM terminals WHERE te_terminal_id = @TerminalId", new { TerminalId = terminalId }));
        }

        [Fact]
        public void ReadsAnswerNoContentForNoMatchAndBadRequestForAnEmptyId()
        {
            // A fresh id matches nothing and answers 204 with a null value, while an empty id is
            // refused with 400 before any lookup.
            var unknown = Controller.GetTerminalById(Module.Criteria(new TerminalByIdFilter(Module.NewId())));
            var empty = Controller.GetTerminalById(Module.Criteria(new TerminalByIdFilter("")));
            // A list with no match answers 204 with an empty Values collection rather than null,
            // as Assert.Empty needs.
            var none = Controller.GetTerminalList(Module.Criteria(new TerminalListFilter { Like_Name = Module.NewId() }));

            Assert.Equal(HttpStatusCode.NoContent, unknown.StatusCode);
            Assert.Null(unknown.Value);
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            Assert.Equal("External Request Id cannot be null or empty", empty.Messages.Single().Value);
            Assert.Equal(HttpStatusCode.NoContent, none.StatusCode);
            Assert.Empty(none.Values);
        }

        [Fact]
        public void InsertRefusesBrokenRulesAndADuplicatedExternalRequestId()
        {
            var id = Module.NewId();
            // Each request breaks one rule: an empty name, a missing TITO flag, or a provider id
            // with no match. Each is answered with one message key, and none stores a row, as the
            // count of 0 shows.
            var noName = Controller.InsertTerminal(Request<InsertTerminalInDto>(id, ""));
            var noTitoFlags = Request<InsertTerminalInDto>(id, "Tito " + id);
            noTitoFlags.CashableEmission = null;
            var noTito = Controller.InsertTerminal(noTitoFlags);
            var unknownProvider = Request<InsertTerminalInDto>(id, "Provider " + id);
            unknownProvider.ProviderId = "No such " + id;
            var noProvider = Controller.InsertTerminal(unknownProvider);

            Assert.Equal(HttpStatusCode.BadRequest, noName.StatusCode);
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_LENGTH_NAME", noName.Messages.Single().Value);
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_TITO_FILEDS", noTito.Messages.Single().Value);
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_PROVIDER_NAME_NOT_EXIST", noProvider.Messages.Single().Value);
            Assert.Equal(0, Module.Scalar<int>("SELECT count(*) FROM terminals WHERE te_external_request_id = @Id", new { Id = id }));

            // The first valid insert with this id succeeds; the second with the same id is refused
            // as a duplicate key, and string_agg shows only the first name is stored.
            Assert.Equal(HttpStatusCode.OK, Controller.InsertTerminal(Request<InsertTerminalInDto>(id, "First " + id)).StatusCode);
            var duplicated = Controller.InsertTerminal(Request<InsertTerminalInDto>(id, "Second " + id));

            Assert.Equal(HttpStatusCode.BadRequest, duplicated.StatusCode);
            Assert.Equal("Duplicated Key Exception", duplicated.Messages.Single().Value);
            Assert.Equal("First " + id, Module.Scalar<string>("SELECT string_agg(te_name, ',') FROM terminals WHERE te_external_request_id = @Id", new { Id = id }));
        }

        [Fact]
        public void UnknownKeysAreRefused()
        {
            // Both keys are unknown, yet the update answers 400 with a rule message while the
            // external-request-id change answers 404 with its own text.
            var update = Controller.UpdateTerminal(Request<UpdateRequestExternalIdTerminalInDto>(Module.NewId(), "Nobody"));
            var external = Controller.UpdateExternalRequestIdTerminal(new UpdateExternalRequestIdTerminalInDto { Id = -1, ExternalRequestId = Module.NewId() });

            Assert.Equal(HttpStatusCode.BadRequest, update.StatusCode);
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_TERMINAL_NOT_EXIST", update.Messages.Single().Value);
            Assert.Equal(HttpStatusCode.NotFound, external.StatusCode);
            Assert.Equal("Key not founded", external.Messages.Single().Value);
        }

        [Fact]
        public void UnderDualCurrencyACurrencyChangeIsRefusedOnceTheTerminalHasPlayed()
        {
            var id = Module.NewId();
            int terminalId = Stored(id, "Currency " + id);
            // The terminal starts in USD, so the first update to EUR is a real change of currency.
            Module.Sql("UPDATE terminals SET te_iso_code = 'USD' WHERE te_terminal_id = @TerminalId", new { TerminalId = terminalId });
            // Builds updates that differ only in ISO code.
            Func<string, UpdateRequestExternalIdTerminalInDto> currency = isoCode =>
            {
                var request = Request<UpdateRequestExternalIdTerminalInDto>(id, "Currency " + id);
                request.IsoCode = isoCode;
                return request;
            };
            // Both Enabled flags are set to 1 for the run; finally sets them to 0 whatever they
            // held before, even when an assertion throws.
            Module.Sql("UPDATE general_params SET gp_key_value = '1' WHERE gp_group_key IN ('FloorDualCurrency', 'GamingHall') AND gp_subject_key = 'Enabled'");
            try
            {
                // With no play session yet, USD to EUR passes.
                var unplayed = Controller.UpdateTerminal(currency("EUR"));
                Module.Sql("INSERT INTO play_sessions (ps_terminal_id, ps_started) VALUES (@TerminalId, now())", new { TerminalId = terminalId });
                // After a session, resending EUR is not a change and passes, but EUR to USD is
                // refused, and the stored code stays EUR.
                var same = Controller.UpdateTerminal(currency("EUR"));
                var changed = Controller.UpdateTerminal(currency("USD"));
                // An update for an external request id with no terminal, run with the currency
                // rule switched on.
                var unknown = Controller.UpdateTerminal(Request<UpdateRequestExternalIdTerminalInDto>(Module.NewId(), "Nobody"));

                Assert.Equal(HttpStatusCode.OK, unplayed.StatusCode);
                Assert.Equal(HttpStatusCode.OK, same.StatusCode);
                Assert.Equal(HttpStatusCode.BadRequest, changed.StatusCode);
                Assert.StartsWith("It is not possible to change the currency", changed.Messages.Single().Value);
                Assert.Equal("EUR", Module.Scalar<string>("SELECT te_iso_code FROM terminals WHERE te_terminal_id = @TerminalId", new { TerminalId = terminalId }));
                // The rules that look the stored terminal up pass an unknown one; one rule reports it.
                Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
                Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_TERMINAL_NOT_EXIST", unknown.Messages.Single().Value);
            }
            finally
            {
                Module.Sql("UPDATE general_params SET gp_key_value = '0' WHERE gp_group_key IN ('FloorDualCurrency', 'GamingHall') AND gp_subject_key = 'Enabled'");
            }
        }

        [Fact]
        public void RetirementRunsTheRetirementRules()
        {
            var id = Module.NewId();
            int terminalId = Stored(id, "Retire " + id);
            var lateDate = Request<UpdateRequestExternalIdTerminalInDto>(id, "Retire " + id);
            // Status 2 retires the terminal; a retirement date three days ahead breaks the rule
            // against dates after tomorrow.
            lateDate.Status = 2;
            lateDate.RetirementDate = DateTime.Now.AddDays(3);
            var retire = Request<UpdateRequestExternalIdTerminalInDto>(id, "Retire " + id);
            // No retirement date is set on this request.
            retire.Status = 2;

            var tooLate = Controller.UpdateTerminal(lateDate);
            // The rule counts the sessions from one day after today's opening on.
            Module.Sql("INSERT INTO play_sessions (ps_terminal_id, ps_started) VALUES (@TerminalId, now() + interval '2 days')", new { TerminalId = terminalId });
            // The session inserted above lies after the retirement, so this retirement is refused.
            var played = Controller.UpdateTerminal(retire);
            // Deleting the session lets the next retirement pass; status 0 shows the two refused
            // updates wrote nothing.
            Module.Sql("DELETE FROM play_sessions WHERE ps_terminal_id = @TerminalId", new { TerminalId = terminalId });
            Assert.Equal(0, Module.Scalar<int>("SELECT te_status FROM terminals WHERE te_terminal_id = @TerminalId", new { TerminalId = terminalId }));
            var retired = Controller.UpdateTerminal(retire);

            Assert.Equal(HttpStatusCode.BadRequest, tooLate.StatusCode);
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_DATE_GREATER_THEN_TOMORROW", tooLate.Messages.Single().Value);
            Assert.Equal(HttpStatusCode.BadRequest, played.StatusCode);
            Assert.Equal("STR_BRALAVIA_BUSINESS_TERMINAL_DATE_GREATER_THAN_LAST_PLAY_SESSION", played.Messages.Single().Value);
            Assert.Equal(HttpStatusCode.OK, retired.StatusCode);
            // Status 2 is stored once the rules pass.
            Assert.Equal(2, Module.Scalar<int>("SELECT te_status FROM terminals WHERE te_terminal_id = @TerminalId", new { TerminalId = terminalId }));
        }
    }
}
