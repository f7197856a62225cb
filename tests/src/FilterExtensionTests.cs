/*
 * Checks how the filter property prefixes narrow rows, running them through the terminal UI
 * controller's pending and terminal lists: Like_, In_, From_/To_ and Is_. The Diff_ prefix is
 * checked on a filter's SQL text instead. The list tests tag their rows with a value from
 * Module.NewId and filter on it, so the result holds only the rows each test added. Results are
 * compared as sorted serial numbers, so the list's own order is not asserted.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// The filter branches BuildWhereCondition turns into SQL, run through the jobs that use them.
    /// </summary>
    public class FilterExtensionTests
    {
        private static string NewPending(string vendorId, DateTime reported)
        {
            var serialNumber = Module.NewId();
            Module.NewPending(serialNumber, vendorId, reported);
            return serialNumber;
        }

        private static string[] PendingSerialNumbers(TerminalPendingFilter filter)
        {
            var result = Module.Get<ITerminalUIController>().GetTerminalPendingList(Module.Criteria(filter));
            // NoContent means the list found no rows, so an empty array is returned instead of
            // reading Value; sorting makes the comparison independent of row order.
            return result.StatusCode == HttpStatusCode.NoContent ? new string[0] : result.Value.Select(p => p.SerialNumber).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void LikeMatchesThePropertyAnywhereInTheColumn()
        {
            var id = Module.NewId();
            var match = NewPending("A-" + id + "-Z", new DateTime(2024, 5, 1));
            // This vendor id lacks the id's first character, so it must not match: the whole id
            // has to appear inside the column, not just a part of it.
            NewPending("A-" + id.Substring(1) + "-Z", new DateTime(2024, 5, 1));

            Assert.Equal(new[] { match }, PendingSerialNumbers(new TerminalPendingFilter { Like_VendorId = id }));
        }

        [Fact]
        public void InMatchesAnyValueOfTheArray()
        {
            var (a, b, c) = (Module.NewId(), Module.NewId(), Module.NewId());
            var first = NewPending(a, new DateTime(2024, 5, 1));
            NewPending(b, new DateTime(2024, 5, 1));
            var third = NewPending(c, new DateTime(2024, 5, 1));

            Assert.Equal(new[] { first, third }.OrderBy(s => s), PendingSerialNumbers(new TerminalPendingFilter { In_VendorId = new[] { a, c } }));
        }

        [Fact]
        public void FromAndToBoundTheColumnInclusively()
        {
            var id = Module.NewId();
            // The rows one second before and one second after the range must stay out. The rows at
            // exactly May 1 00:00:00 and May 2 00:00:00 must both come back, which shows both
            // bounds are inclusive.
            NewPending(id, new DateTime(2024, 4, 30, 23, 59, 59));
            var first = NewPending(id, new DateTime(2024, 5, 1));
            var last = NewPending(id, new DateTime(2024, 5, 2));
            NewPending(id, new DateTime(2024, 5, 2, 0, 0, 1));

            Assert.Equal(new[] { first, last }.OrderBy(s => s), PendingSerialNumbers(new TerminalPendingFilter
            {
                Like_VendorId = id,
                From_Reported = new DateTime(2024, 5, 1),
                To_Reported = new DateTime(2024, 5, 2)
            }));
        }

        [Fact]
        public void IsTrueListsTheNullColumnAndFalseTheOthers()
        {
            var id = Module.NewId();
            // Two terminals share the name: one has a null external request id, the other has the
            // test's id.
            Module.Sql("INSERT INTO terminals (te_base_name, te_external_request_id, te_terminal_type, te_status) VALUES (@Name, NULL, 5, 0), (@Name, @Id, 5, 0)",
                new { Name = "Is " + id, Id = id });

            // Single() also asserts that each call finds exactly one of the two terminals.
            var isNull = Module.Get<ITerminalUIController>().GetTerminalList(Module.Criteria(new TerminalListFilter { Status = 0, TerminalType = 5, Like_Name = id, Is_ExternalRequestId = true }));
            var isNotNull = Module.Get<ITerminalUIController>().GetTerminalList(Module.Criteria(new TerminalListFilter { Status = 0, TerminalType = 5, Like_Name = id, Is_ExternalRequestId = false }));

            Assert.Null(isNull.Values.Single().ExternalRequestId);
            Assert.Equal(id, isNotNull.Values.Single().ExternalRequestId);
        }

        [Fact]
        public void DiffComparesTheColumnAsDifferent()
        {
            // No job uses CheckTerminalExistsFilter, so its Diff_ branch is checked on the SQL text.
            var where = new CheckTerminalExistsFilter { Name = "T1", Diff_MasterId = 3 }.BuildWhereCondition();

            // Carriage returns are stripped so the expected text holds on either line ending.
            Assert.Equal("WHERE (\nname = @Name AND masterid != @Diff_MasterId\n)", where.Replace("\r", "").Trim());
        }
    }
}
