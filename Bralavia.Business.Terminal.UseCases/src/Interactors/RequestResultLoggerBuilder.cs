/*
 * Adds a create step to the request result builder. When HasErrors reports errors, it joins the
 * Value of every entry in Messages, one per line, and logs them as one error entry. It then
 * returns Create's result.
 */
using System.Linq;
using System.Text;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class RequestResultLoggerBuilder<T> : RequestResultBuilder<T>
    {
        private readonly ILogger _logger;

        public RequestResultLoggerBuilder(ILogger logger)
        {
            _logger = logger;
        }

        public IRequestResult<T> LogErrorAndCreate()
        {
            if (HasErrors())
            {
                StringBuilder errorBuilder = new StringBuilder();
                Messages.ToList().ForEach(f => errorBuilder.AppendLine(f.Value));
                _logger.Error(errorBuilder.ToString());
            }
            return Create();
        }
    }
}
