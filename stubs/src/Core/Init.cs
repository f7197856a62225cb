// Stand-in for the core library's module loading (Bralavia.Core): registrations grouped by segment.
using System;
using System.Collections.Generic;
using Bralavia.Core.Adapters.Enums;
using Bralavia.Core.Adapters.Interfaces;

namespace Bralavia.Core.Adapters.Enums
{
    public enum ModuleSegments
    {
        UseCases,
        Common,
        Controllers,
        Multisite
    }
}

namespace Bralavia.Core.Adapters.Interfaces
{
    /// <summary>The registrations of one segment: service type to implementation type.</summary>
    public interface IDependencies
    {
        IReadOnlyDictionary<Type, Type> Types { get; }
    }
}

namespace Bralavia.Core.Adapters.Entities
{
    public class Dependencies : IDependencies
    {
        public Dependencies(Dictionary<Type, Type> types)
        {
            Types = types;
        }

        public IReadOnlyDictionary<Type, Type> Types { get; }
    }
}

namespace Bralavia.Core.Infrastructure.Services
{
    /// <summary>A module's registrations; the host registers every pair of every segment.</summary>
    public class InitService
    {
        public InitService(Dictionary<ModuleSegments, IDependencies> segments)
        {
            Segments = segments;
        }

        public IReadOnlyDictionary<ModuleSegments, IDependencies> Segments { get; }
    }
}
