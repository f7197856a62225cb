/*
 * Builds validators and mapping profiles by hand, with no container, and calls them directly. The
 * validation test covers a well-formed reservation, a null entity, and board checks on a
 * TerminalInDto that has a model and a board but no platform. The profile test maps through two
 * same-named TerminalOutDtoProfile classes from different namespaces and through
 * InsertTerminalDtoProfile.
 */
using System;
using System.Collections.Generic;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Domain.Entities;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Business.Terminal.UseCases.Validators;
using Xunit;

namespace Bralavia.Business.Terminals.Tests
{
    /// <summary>
    /// Rules and profiles that no registered job runs today, called as their callers would.
    /// </summary>
    public class ValidationsAndProfilesTests
    {
        [Fact]
        public void RulesPassAWellFormedRequest()
        {
            var boardWithoutPlatform = new TerminalInDto { ModelId = Guid.NewGuid(), BoardId = Guid.NewGuid() };

            Assert.True(new ReserveTerminalValidations().ValidateNotNullEntity(new ReserveTerminalInDto { TerminalId = 1, AccountId = 2 }));
            Assert.False(new ReserveTerminalValidations().ValidateNotNullEntity(null));
            // Both board checks pass with all three constructor arguments null.
            Assert.True(new TerminalValidations(null, null, null).ValidateBoard(boardWithoutPlatform));
            Assert.True(new TerminalValidations(null, null, null).ValidateManufacturerBoard(boardWithoutPlatform));
        }

        [Fact]
        public void ProfilesMapListsItemByItemAndEmptyStringsToNull()
        {
            var rows = new List<TerminalRepositoryDto> { new TerminalRepositoryDto { Name = "A" }, new TerminalRepositoryDto { Name = "B" } };

            var hosts = new Mapper<List<TerminalRepositoryDto>, List<SasHost>>(new TerminalOutDtoProfile()).Map(rows);
            // These types share their names with the ones above but come from the
            // Business.Terminals namespaces, so both profiles are checked to map each row in
            // order.
            var otherHosts = new Mapper<List<TerminalRepositoryDto>, List<Business.Terminals.Domain.Entities.SasHost>>(
                new Business.Terminals.UseCases.Mappers.TerminalOutDtoProfile()).Map(rows);
            var otherInsert = new Mapper<InsertTerminalInDto, TerminalRepositoryDto>(new Business.Terminals.UseCases.Mappers.InsertTerminalDtoProfile())
                .Map(new InsertTerminalInDto { Name = "A", SerialNumber = "" });

            Assert.Equal(new[] { "A", "B" }, hosts.ConvertAll(h => h.Name));
            Assert.Equal(new[] { "A", "B" }, otherHosts.ConvertAll(h => h.Name));
            Assert.Equal("A", otherInsert.Name);
            // An empty SerialNumber maps to null, while a non-empty Name is kept as it is.
            Assert.Null(otherInsert.SerialNumber);
        }
    }
}
