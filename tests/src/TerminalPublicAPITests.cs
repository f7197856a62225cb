/*
 * Tests the terminal public API controller and the current-play-session request handler against a
 * real database, resolving both and running SQL through Module. Each test seeds its own terminals
 * with the Terminal helper, using fresh ids from Module.NewId so tests do not collide on external
 * or floor ids. It then calls one operation and checks the HTTP status, the message codes and,
 * where it matters, the rows left behind. Reservation, current-session lookup by id or name,
 * terminal lookup by id and the handler's lookup by id type each get a success test and a refusal
 * test.
 */
using System.Linq;
using System.Net;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    public class TerminalPublicAPITests
    {
        /// <summary>
        /// Resolved again on every access, so no test holds a controller instance across calls.
        /// </summary>
        private static ITerminalPublicAPIController Controller => Module.Get<ITerminalPublicAPIController>();

        private static IRequestResult<CurrentPlaySessionOutDto> CurrentPlaySessions(string idType, string idValue)
        {
            // Calls the interactor handler directly rather than the controller, passing idType
            // unchanged so tests can send "floorid", "TerminalId" and "terminalid" in mixed case.
            return Module.Get<IInteractorRequestHandler<CurrentPlaySessionInDto, CurrentPlaySessionOutDto>>()
                .Handle(new CurrentPlaySessionInDto { IdType = idType, IdValue = idValue });
        }

        /// <summary>A terminal on bank 1 whose external id is ext and floor id floorId (ext when none); with an account, an open play session of it.</summary>
        private static int Terminal(string ext, string floorId = null, long? account = null)
        {
            // ext fills both te_external_request_id and te_external_id, and te_floor_id falls back
            // to it; provider 'Acme', bank 1 and position 7 are the values later asserts expect to
            // read back.
            var id = Module.Scalar<int>(
                @"INSERT INTO terminals (te_base_name, te_external_request_id, te_external_id, te_floor_id, te_terminal_type, te_game_type, te_status, te_provider_id, te_bank_id, te_position)
                  VALUES (@Name, @Ext, @Ext, @Floor, 1, 1, 0, 'Acme', 1, 7) RETURNING te_terminal_id",
                new { Name = "Public " + ext, Ext = ext, Floor = floorId ?? ext });
            // Without an account the terminal has no current play session, which the no-activity
            // cases depend on.
            if (account != null)
            {
                var session = Module.Scalar<long>("INSERT INTO play_sessions (ps_account_id, ps_terminal_id, ps_started) VALUES (@Account, @Id, now()) RETURNING ps_play_session_id",
                                                  new { Account = account, Id = id });
                // The terminal's te_current_play_session_id is pointed at the new session;
                // GetCurrentPlaySession's PlaySessionId is later compared against this column.
                Module.Sql("UPDATE terminals SET te_current_play_session_id = @Session WHERE te_terminal_id = @Id", new { Session = session, Id = id });
            }
            return id;
        }

        [Fact]
        public void ReserveTerminalReservesAFreeTerminalForTheAccount()
        {
            var id = Terminal(Module.NewId());

            var result = Controller.ReserveTerminal(new ReserveTerminalInDto { TerminalId = id, AccountId = 3 });

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            // The expected minutes are read from general_params rather than written out, so the
            // assert follows whatever value is configured.
            Assert.Equal(Module.Scalar<int>("SELECT gp_key_value::int FROM general_params WHERE gp_group_key = 'TerminalReservation' AND gp_subject_key = 'ExpirationMinutes'"),
                         result.Value.ExpirationMinutes);
            // Account and holder level are joined into one string, so "3/2" checks account 3 with
            // holder level 2 in a single comparison.
            Assert.Equal("3/2", Module.Scalar<string>("SELECT trs_account_id || '/' || trs_holder_level FROM terminal_reservations WHERE trs_terminal_id = @id", new { id }));
        }

        [Fact]
        public void ReserveTerminalRefusesAReservedTerminalAndZeroIds()
        {
            var id = Terminal(Module.NewId());
            // The first reservation, for account 2, has to succeed so that the next one meets an
            // already reserved terminal.
            Controller.ReserveTerminal(new ReserveTerminalInDto { TerminalId = id, AccountId = 2 });

            var refused = Controller.ReserveTerminal(new ReserveTerminalInDto { TerminalId = id, AccountId = 3 });
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            var error = Assert.Single(refused.Messages);
            Assert.Equal("2", error.Code);
            Assert.Equal("The terminal is already reserved", error.Value);
            // The refused attempt leaves the first reservation in place, still held by account 2
            // rather than 3.
            Assert.Equal(2L, Module.Scalar<long>("SELECT trs_account_id FROM terminal_reservations WHERE trs_terminal_id = @id", new { id }));

            var zero = Controller.ReserveTerminal(new ReserveTerminalInDto { TerminalId = 0, AccountId = 0 });
            Assert.Equal(HttpStatusCode.BadRequest, zero.StatusCode);
            // Both ids are zero, and both messages come back in this order, so validation reports
            // every invalid field instead of stopping at the first.
            Assert.Equal(new[] { "Invalid TerminalId", "Invalid AccountId" }, zero.Messages.Select(m => m.Value));
        }

        [Fact]
        public void GetCurrentPlaySessionAnswersTheOpenSessionByIdOrName()
        {
            var ext = Module.NewId();
            var id = Terminal(ext, account: 2);

            var byId = Controller.GetCurrentPlaySession(new GetCurrentPlaySessionInDto { TerminalId = id });
            // TerminalName is given the external id, not the base name "Public …" that Terminal
            // stores.
            var byName = Controller.GetCurrentPlaySession(new GetCurrentPlaySessionInDto { TerminalName = ext });

            Assert.Equal(HttpStatusCode.OK, byId.StatusCode);
            var session = byId.Value;
            Assert.Equal(Module.Scalar<long>("SELECT te_current_play_session_id FROM terminals WHERE te_terminal_id = @id", new { id }), session.PlaySessionId);
            // Provider and Position come from Terminal's fixed values, and FloorId equals ext
            // because no floor id was passed.
            Assert.Equal((2L, "Acme", "Area 1", "Bank 1", 7, ext),
                         (session.AccountId, session.Provider, session.Area, session.Bank, session.Position, session.FloorId));
            Assert.Equal(session.PlaySessionId, byName.Value.PlaySessionId);
        }

        [Fact]
        public void GetCurrentPlaySessionTellsMissingFieldsUnknownTerminalAndNoActivityApart()
        {
            var idle = Terminal(Module.NewId());

            // A zero id together with an empty name counts as supplying neither field.
            var missing = Controller.GetCurrentPlaySession(new GetCurrentPlaySessionInDto { TerminalId = 0, TerminalName = "" });
            var unknown = Controller.GetCurrentPlaySession(new GetCurrentPlaySessionInDto { TerminalName = Module.NewId() });
            var noActivity = Controller.GetCurrentPlaySession(new GetCurrentPlaySessionInDto { TerminalId = idle });

            // Missing fields give BadRequest, while an unknown terminal and an idle one both give
            // NoContent and differ only in their message code.
            Assert.Equal((HttpStatusCode.BadRequest, "33"), (missing.StatusCode, Assert.Single(missing.Messages).Code));
            Assert.Equal((HttpStatusCode.NoContent, "66"), (unknown.StatusCode, Assert.Single(unknown.Messages).Code));
            Assert.Equal((HttpStatusCode.NoContent, "77"), (noActivity.StatusCode, Assert.Single(noActivity.Messages).Code));
        }

        [Fact]
        public void GetTerminalByIdAnswersTheStoredTerminal()
        {
            var ext = Module.NewId();
            var id = Terminal(ext);

            var result = Controller.GetTerminalById(new GetTerminalByIdInDto { Id = id });

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal((id, "Acme", 1, 1, "Public " + ext),
                         (result.Value.Id, result.Value.ProviderId, result.Value.TerminalType, result.Value.GameType, result.Value.Name));
        }

        [Fact]
        public void GetTerminalByIdRefusesIdZeroAndReportsAnUnknownTerminal()
        {
            var zero = Controller.GetTerminalById(new GetTerminalByIdInDto { Id = 0 });
            // int.MaxValue is used as an id that no seeded terminal takes.
            var unknown = Controller.GetTerminalById(new GetTerminalByIdInDto { Id = int.MaxValue });

            Assert.Equal(HttpStatusCode.BadRequest, zero.StatusCode);
            // Message codes are the ErrorCode enum's integer written as a string.
            Assert.Equal(((int)ErrorCode.WrongTerminalIdRequest).ToString(), Assert.Single(zero.Messages).Code);
            // Unlike the play-session lookups, an unknown terminal here gives InternalServerError
            // rather than NoContent.
            Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
            Assert.Equal(((int)ErrorCode.TerminalNotFound).ToString(), Assert.Single(unknown.Messages).Code);
        }

        [Fact]
        public void CurrentPlaySessionAnswersEverySessionOfTheMatchingTerminals()
        {
            var floor = Module.NewId();
            var first = Module.NewId();
            var firstId = Terminal(first, floor, account: 1);
            // Two terminals share one floor id but have different external ids, with open sessions
            // for accounts 1 and 3.
            Terminal(Module.NewId(), floor, account: 3);

            var byFloor = CurrentPlaySessions("floorid", floor);
            var byTerminal = CurrentPlaySessions("TerminalId", firstId.ToString());
            var byExternal = CurrentPlaySessions("externalid", first);

            Assert.Equal(HttpStatusCode.OK, byFloor.StatusCode);
            // Account ids are sorted first, since the handler's order is not part of what is
            // checked.
            Assert.Equal(new[] { 1L, 3L }, byFloor.Values.Select(s => s.AccountId).OrderBy(a => a));
            Assert.Equal(floor, byFloor.Values.Select(s => s.FloorId).Distinct().Single());
            // Value is read only after Values has been shown to hold exactly one element.
            Assert.Equal((1L, "Bank 1"), (Assert.Single(byTerminal.Values).AccountId, byTerminal.Value.Bank));
            Assert.Equal(byTerminal.Value.PlaySessionId, Assert.Single(byExternal.Values).PlaySessionId);
        }

        [Fact]
        public void CurrentPlaySessionTellsMissingFieldsUnknownTerminalAndNoActivityApart()
        {
            var idle = Module.NewId();
            Terminal(idle);

            // Terminal id "0" is refused with the same BadRequest code as a null id type.
            var zero = CurrentPlaySessions("terminalid", "0");
            var noType = CurrentPlaySessions(null, idle);
            var unknown = CurrentPlaySessions("externalid", Module.NewId());
            var noActivity = CurrentPlaySessions("externalid", idle);

            Assert.Equal((HttpStatusCode.BadRequest, "33"), (zero.StatusCode, Assert.Single(zero.Messages).Code));
            Assert.Equal((HttpStatusCode.BadRequest, "33"), (noType.StatusCode, Assert.Single(noType.Messages).Code));
            Assert.Equal((HttpStatusCode.NoContent, "66"), (unknown.StatusCode, Assert.Single(unknown.Messages).Code));
            Assert.Equal((HttpStatusCode.NoContent, "77"), (noActivity.StatusCode, Assert.Single(noActivity.Messages).Code));
        }
    }
}
