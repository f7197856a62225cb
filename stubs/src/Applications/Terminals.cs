// Stand-in for the host's terminals application (Bralavia.Terminals.Application): Change game/config.
using System.Data;
using System.Linq;
using Bralavia.Terminals.Application.BusinessLayer.Terminal;
using Dapper;

namespace Bralavia.Terminals.Application.BusinessLayer.Terminals.Dtos
{
    /// <summary>The terminal to change, by external request id, and its new values.</summary>
    public class TerminalRequestDto
    {
        public string ExternalRequestId { get; set; }
        public string Name { get; set; }
        public string ExternalId { get; set; }
    }
}

namespace Bralavia.Terminals.Application.BusinessLayer.Terminal
{
    /// <summary>
    /// The same request under the namespace the use cases import; it is the Dtos one.
    /// </summary>
    public class TerminalRequestDto : Terminals.Dtos.TerminalRequestDto
    {
    }

    public class TerminalBusinessLogic
    {
        /// <summary>
        /// The current configuration is kept as a past one: a copy of the row, same master and
        /// change id, without external request id. The row itself, keeping its id and external
        /// request id, takes the new values and the next change id. False when no terminal has
        /// the external request id.
        /// </summary>
        public bool CloneTerminal(Terminals.Dtos.TerminalRequestDto terminal, IDbTransaction tr)
        {
            int? id = tr.Connection.QueryFirstOrDefault<int?>(
                "select te_terminal_id from terminals where te_external_request_id = @ExternalRequestId",
                new { terminal.ExternalRequestId }, tr);
            if (id == null)
            {
                return false;
            }

            var columns = tr.Connection.Query<string>(
                @"select column_name from information_schema.columns
                  where table_schema = current_schema() and table_name = 'terminals'
                    and is_identity = 'NO' and is_generated = 'NEVER'
                  order by ordinal_position", transaction: tr).ToList();
            string values = string.Join(", ", columns.Select(c => c == "te_external_request_id" ? "NULL" : c));
            tr.Connection.Execute(
                "insert into terminals (" + string.Join(", ", columns) + ") select " + values
                + " from terminals where te_terminal_id = @Id", new { Id = id }, tr);

            tr.Connection.Execute(
                @"update terminals set te_change_id = te_change_id + 1, te_base_name = @Name, te_external_id = @ExternalId
                  where te_terminal_id = @Id",
                new { Id = id, terminal.Name, terminal.ExternalId }, tr);
            return true;
        }
    }
}

namespace Bralavia.Terminals.Application.Controllers.Interfaces
{
    public interface ITerminalsController
    {
        TerminalBusinessLogic TerminalBusinessLogic { get; }
    }
}

namespace Bralavia.Terminals.Application.Controllers
{
    using Bralavia.Terminals.Application.Controllers.Interfaces;

    public class TerminalsController : ITerminalsController
    {
        public TerminalBusinessLogic TerminalBusinessLogic { get; } = new TerminalBusinessLogic();
    }
}
