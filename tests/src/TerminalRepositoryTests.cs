/*
 * Drives ITerminalRepository through insert, read, list, update, change of external request id,
 * duplicate insert and delete, all in one test. Each step relies on the rows left by the steps
 * before it, so their order matters.
 */
using System.Linq;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.Infrastructure.Exceptions;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// TerminalRepository's given SQL on the stand-in database, resolved from the host's container.
    /// </summary>
    public class TerminalRepositoryTests
    {
        [Fact]
        public void ATerminalMakesTheWholeRoundTrip()
        {
            var repository = Module.Get<ITerminalRepository>();
            var id = Module.NewId();
            var newId = Module.NewId();
            TerminalRepositoryDto Terminal(string externalRequestId, string name) => new TerminalRepositoryDto
            {
                ExternalRequestId = externalRequestId, Name = name, ProviderId = "Acme", BankId = 1, GameType = 1,
                TerminalType = 5, Status = 0, TheoreticalPayout = 95.5m
            };

            Assert.True(repository.InsertTerminal(Terminal(id, "Repo " + id)));
            // The second terminal's name also contains id, so the Like_Name filter below matches
            // both rows.
            Assert.True(repository.InsertTerminal(Terminal(id + "b", "Repo " + id + " b")));

            var read = repository.GetTerminalById(Module.Criteria(new TerminalByIdFilter(id)));
            Assert.Equal("Repo " + id, read.Name);
            Assert.Equal(95.5m, read.TheoreticalPayout);
            // A newly inserted terminal reads back with its own id as MasterId.
            Assert.Equal(read.Id, read.MasterId);
            var filter = new TerminalListFilter { TerminalType = 5, Status = 0, Like_Name = id };
            Assert.Equal(2, repository.GetTerminalList(Module.Criteria(filter)).Count());
            // The extra argument 1 to Criteria cuts the two matching rows down to one.
            Assert.Single(repository.GetTerminalList(Module.Criteria(filter, 1)));

            read.Name = "Repo " + id + " a";
            read.TheoreticalPayout = 90m;
            Assert.True(repository.UpdateTerminal(read));
            // A payout of 90 is stored as 0.9, while 95.5 read back as 95.5, so the repository
            // scales by 100 each way.
            Assert.Equal(0.9m, Module.Scalar<decimal>("SELECT te_theoretical_payout FROM terminals WHERE te_terminal_id = @Id", new { read.Id }));

            Assert.True(repository.UpdateExternalRequestIdTerminal(new TerminalRepositoryDto { Id = read.Id, ExternalRequestId = newId }));
            // TerminalByIdFilter finds the row by the new external request id, and the renamed
            // terminal is returned.
            Assert.Equal("Repo " + id + " a", repository.GetTerminalById(Module.Criteria(new TerminalByIdFilter(newId))).Name);

            // newId is now taken, so the insert throws, and the count at the end shows no row was
            // left.
            Assert.Throws<DuplicatedKeyException>(() => repository.InsertTerminal(Terminal(newId, "Repo duplicate " + id)));

            // Deletes by base name, which is why the rename above has to come first.
            Assert.True(repository.DeleteTerminal("Repo " + id + " a"));
            Assert.Null(repository.GetTerminalById(Module.Criteria(new TerminalByIdFilter(newId))));
            Assert.Equal(0, Module.Scalar<int>("SELECT count(*) FROM terminals WHERE te_base_name = @Name", new { Name = "Repo duplicate " + id }));
        }
    }
}
