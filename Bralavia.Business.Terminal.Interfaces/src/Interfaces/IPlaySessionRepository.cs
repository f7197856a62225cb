using System.Collections.Generic;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.Interfaces.Interfaces
{
    /// <summary>
    /// Reads terminals' open play sessions.
    /// </summary>
    public interface IPlaySessionRepository
    {
        /// <summary>
        /// Whether a terminal has this id or this external name.
        /// </summary>
        bool GetTerminalExists(long terminalId, string terminalName);

        /// <summary>
        /// The open play session of the terminal with this id or external name, or null.
        /// </summary>
        CurrentPlaySessionRepositoryDto GetCurrentPlaySession(long terminalId, string terminalName);

        /// <summary>
        /// Whether a terminal has this value in the terminals column named by field.
        /// </summary>
        bool GetTerminalExists(string field, string value);

        /// <summary>
        /// The open play sessions of the terminals with this value in the terminals column named
        /// by field.
        /// </summary>
        IEnumerable<CurrentPlaySessionRepositoryDto> GetCurrentPlaySessions(string field, string value);
    }
}
