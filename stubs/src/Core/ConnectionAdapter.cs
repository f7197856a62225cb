// Stand-in for the outside core library's connection contracts (Bralavia.Core): the host hands
// the module an IWgdbConnectionAdapter; Bralavia.Database.WgdbConnectionAdapter is this project's.
using System.Data;

namespace Bralavia.Core.Interfaces
{
    public interface IConnectionAdapter
    {
        /// <summary>An open connection; the caller disposes it.</summary>
        IDbConnection Connection();
    }

    public interface IWgdbConnectionAdapter : IConnectionAdapter
    {
    }
}
