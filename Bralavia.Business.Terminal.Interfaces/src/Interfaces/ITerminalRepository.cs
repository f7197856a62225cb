using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Terminals.Application.BusinessLayer.Terminals.Dtos;

namespace Bralavia.Business.Terminal.Interfaces.Interfaces
{
    /// <summary>
    /// Reads and writes terminals. A method given no transaction runs in its own; given one, it
    /// runs in it and leaves the commit to the caller.
    /// </summary>
    public interface ITerminalRepository
    {
        IEnumerable<TerminalRepositoryDto> GetTerminalList(ICriteria<IFilter, IOption> criteria, IDbTransaction trx = null);

        /// <summary>
        /// The first terminal the criteria match, or null.
        /// </summary>
        TerminalRepositoryDto GetTerminalById(ICriteria<IFilter, IOption> criteria, IDbTransaction trx = null);

        /// <summary>
        /// The terminal with this numeric id, or null.
        /// </summary>
        GetTerminalByIdResultDto GetTerminalById(int terminalId);

        bool InsertTerminal(TerminalRepositoryDto terminal, IDbTransaction trx = null);

        bool UpdateTerminal(TerminalRepositoryDto terminal, IDbTransaction trx = null);

        /// <summary>
        /// Starts a new configuration of the terminal ("Change game/config").
        /// </summary>
        bool ChangeTerminal(TerminalRequestDto terminal, IDbTransaction trx = null);

        bool UpdateExternalRequestIdTerminal(TerminalRepositoryDto terminal, IDbTransaction trx = null);

        bool DeleteTerminal(string name, IDbTransaction trx = null);

        /// <summary>
        /// Whether a provider has this name.
        /// </summary>
        bool ProviderExists(string ProviderId, IDbTransaction trx = null);

        /// <summary>
        /// True when the terminal has had play sessions.
        /// </summary>
        bool TerminalHadActivity(int terminalId);

        int CountPlaySessions(int id, DateTime dateTime);

        bool IsValidGameType(int gameType);

        bool ValidateManufacterModel(string ProviderId, Guid ModelId);

        bool ValidateBankId(int BankId);

        bool TryGetModelIdFromModelNameProviderId(string ModelName, string ProviderName, out Guid ModelId);

        /// <summary>
        /// Enabled vendors' names by vendor id.
        /// </summary>
        Dictionary<long, string> GetVendors();

        TerminalReservationResultDto ReserveTerminal(int terminalId, Int64 accountId, SqlTransaction sqlTrx = null);

        bool TryGetPlatformIdFromPlatformNameModelName(string PlatformName, string ModelName, out Guid PlatformId);

        bool ValidateManufacterPlatform(string PlatformName, Guid ModelId);

        bool TryGetBoardmIdFromBoardNamePlatformName(string BoardmName, string PlatformName, out Guid BoardmId);

        bool ValidateManufacterBoard(string BoardName, Guid ModelId);
    }
}
