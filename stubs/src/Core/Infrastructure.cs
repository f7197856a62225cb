// Stand-in for the core library's infrastructure (Bralavia.Core): exceptions, extensions, logger, bases.
using System;
using System.Collections.Generic;
using Bralavia.Core.Interfaces;

namespace Bralavia.Core.Infrastructure.Exceptions
{
    /// <summary>A write would repeat a unique key.</summary>
    public class DuplicatedKeyException : Exception
    {
        public DuplicatedKeyException(string message) : base(message)
        {
        }
    }

    /// <summary>No row has the given key.</summary>
    public class NonExistingKeyException : Exception
    {
        public NonExistingKeyException() : base("Key not found")
        {
        }

        public NonExistingKeyException(string key) : base("Key not found: " + key)
        {
        }
    }
}

namespace Bralavia.Core.ExtensionMethods
{
    public static class ExtensionMethods
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}

namespace Bralavia.Core.Adapters.Interfaces
{
    public interface ILogger
    {
        void Error(string message);
        void Exception(Exception exception);
    }
}

namespace Bralavia.Core.Adapters.DataAccess
{
    /// <summary>Base of the repositories: holds the adapter each call opens a connection from.</summary>
    public abstract class Repository
    {
        protected Repository(IWgdbConnectionAdapter connection)
        {
            Connection = connection;
        }

        protected IWgdbConnectionAdapter Connection { get; }
    }
}

namespace Bralavia.Core.Interfaces.Mappers
{
    public interface IMapper<TIn, TOut>
    {
        TOut Map(TIn source);
    }
}

namespace Bralavia.Core.Application.Interfaces
{
    /// <summary>Answer of an application-layer call: success, its message and the data.</summary>
    public interface IResponse<T>
    {
        bool Success { get; }
        string Message { get; }
        T DataOut { get; }
    }
}
