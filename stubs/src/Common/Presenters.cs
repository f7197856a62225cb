// Stand-in for the host's data-table presenter (Bralavia.Business.Common): Init registers it, nothing calls it.
using Bralavia.Business.Common.Interfaces;

namespace Bralavia.Business.Common.Interfaces
{
    public interface IDataTablePresenter<T>
    {
    }
}

namespace Bralavia.Business.Common.Adapters.Presenters
{
    public class DatatablePresenter<T> : IDataTablePresenter<T>
    {
    }
}
