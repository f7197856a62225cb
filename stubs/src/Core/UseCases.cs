// Stand-in for the core library's use-case contracts (Bralavia.Core.UseCases): handlers, results, builder.
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Bralavia.Core.UseCases.Interfaces
{
    public interface IInteractorRequestHandler<TIn, TOut>
    {
        IRequestResult<TOut> Handle(TIn request);
    }

    /// <summary>
    /// Outcome of a request: its status, every value added (Value is the first) and its messages.
    /// </summary>
    public interface IRequestResult<T>
    {
        HttpStatusCode StatusCode { get; }
        T Value { get; }
        List<T> Values { get; }
        List<RequestMessage> Messages { get; }
    }

    /// <summary>
    /// A message of a result; errors carry a code.
    /// </summary>
    public class RequestMessage
    {
        public string Code { get; set; }
        public string Value { get; set; }
        public bool IsError { get; set; }
    }

    public interface IRequestResultBuilder<T>
    {
        void AddValue(T value);
        void AddHttpStatusCode(HttpStatusCode statusCode);
        void AddMessage(string message);
        void AddMessageError(string code, string message);
        IRequestResult<T> Create();
    }
}

namespace Bralavia.Core.UseCases.Builders
{
    using Bralavia.Core.UseCases.Interfaces;

    /// <summary>
    /// Settable throughout, so a result read back from JSON (another site's answer) is the same.
    /// </summary>
    public class RequestResult<T> : IRequestResult<T>
    {
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public T Value { get; set; }
        public List<T> Values { get; set; } = new List<T>();
        public List<RequestMessage> Messages { get; set; } = new List<RequestMessage>();
    }

    /// <summary>
    /// Collects values, status and messages across calls; a status never set is 200.
    /// </summary>
    public class RequestResultBuilder<T> : IRequestResultBuilder<T>
    {
        private readonly List<T> _values = new List<T>();
        private readonly List<RequestMessage> _messages = new List<RequestMessage>();
        private HttpStatusCode _statusCode = HttpStatusCode.OK;

        /// <summary>Every message added so far, informational ones included.</summary>
        public IEnumerable<RequestMessage> Messages => _messages;

        public void AddValue(T value) => _values.Add(value);

        public void AddHttpStatusCode(HttpStatusCode statusCode) => _statusCode = statusCode;

        public void AddMessage(string message) => _messages.Add(new RequestMessage { Value = message });

        public void AddMessageError(string code, string message) =>
            _messages.Add(new RequestMessage { Code = code, Value = message, IsError = true });

        public bool HasErrors() => _messages.Any(m => m.IsError);

        public IRequestResult<T> Create()
        {
            return new RequestResult<T>
            {
                StatusCode = _statusCode,
                Value = _values.FirstOrDefault(),
                Values = _values.ToList(),
                Messages = _messages.ToList()
            };
        }
    }
}

namespace Bralavia.Core.UseCases.Services
{
    /// <summary>
    /// Message codes shared by the core use cases.
    /// </summary>
    public enum BralaviaCodes
    {
        BadRequest = 400,
        UnexpectedError = 500
    }
}
