// Stand-in for the core library's query criteria (Bralavia.Core): filter, options, criteria.
namespace Bralavia.Core.Interfaces.Filters
{
    public interface IFilter
    {
    }

    public interface IOption
    {
        /// <summary>Most rows to return; zero or less means no limit.</summary>
        int Limit { get; }
    }

    public interface ICriteria<TFilter, TOption>
    {
        TFilter Filter { get; }
        TOption Option { get; }
    }
}

namespace Bralavia.Core.Infrastructure.Filters
{
    using Bralavia.Core.Interfaces.Filters;

    public class Criteria : ICriteria<IFilter, IOption>
    {
        public Criteria(IFilter filter, IOption option = null)
        {
            Filter = filter;
            Option = option;
        }

        public IFilter Filter { get; set; }
        public IOption Option { get; set; }
    }

    public class Option : IOption
    {
        public int Limit { get; set; }
    }
}
