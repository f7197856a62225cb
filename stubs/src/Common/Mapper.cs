// Stand-in for the shared business library's Mapper (Bralavia.Business.Common) over AutoMapper.
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;

namespace Bralavia.Business.Common.UseCases.Mappers
{
    /// <summary>
    /// Maps with the given profiles and, as AutoMapper did before version 9, also by name the
    /// type pairs they lack (element pairs of collections included).
    /// </summary>
    public class Mapper<TIn, TOut> : Bralavia.Core.Interfaces.Mappers.IMapper<TIn, TOut>
    {
        private readonly IMapper _mapper;

        public Mapper(params Profile[] profiles)
        {
            var config = new MapperConfiguration(cfg => Configure(cfg, profiles));
            var known = new HashSet<(Type, Type)>(
                config.Internal().GetAllTypeMaps().Select(m => (m.SourceType, m.DestinationType)));
            var missing = new List<(Type, Type)>();
            AddMissing(typeof(TIn), typeof(TOut), known, new HashSet<(Type, Type)>(), missing);

            if (missing.Any())
            {
                config = new MapperConfiguration(cfg =>
                {
                    Configure(cfg, profiles);
                    missing.ForEach(pair => cfg.CreateMap(pair.Item1, pair.Item2));
                });
            }

            _mapper = config.CreateMapper();
        }

        public TOut Map(TIn source) => _mapper.Map<TIn, TOut>(source);

        /// <summary>
        /// Indexers are no members to map: the profiles' list-to-list maps would otherwise fail.
        /// </summary>
        private static void Configure(IMapperConfigurationExpression cfg, Profile[] profiles)
        {
            cfg.ShouldMapProperty = p => p.GetIndexParameters().Length == 0
                                         && (p.GetMethod?.IsPublic == true || p.SetMethod?.IsPublic == true);
            cfg.AddProfiles(profiles);
        }

        /// <summary>
        /// Walks a pair: collections by their elements, classes by their same-named properties,
        /// noting each class pair that has no map yet.
        /// </summary>
        private static void AddMissing(Type source, Type destination, HashSet<(Type, Type)> known,
                                       HashSet<(Type, Type)> visited, List<(Type, Type)> missing)
        {
            if (source == destination || !IsComplex(source) || !IsComplex(destination))
            {
                return;
            }

            Type sourceElement = ElementType(source);
            Type destinationElement = ElementType(destination);
            if (sourceElement != null || destinationElement != null)
            {
                if (sourceElement != null && destinationElement != null)
                {
                    AddMissing(sourceElement, destinationElement, known, visited, missing);
                }

                return;
            }

            if (!visited.Add((source, destination)))
            {
                return;
            }

            if (!known.Contains((source, destination)))
            {
                missing.Add((source, destination));
            }

            foreach (var property in destination.GetProperties().Where(p => p.CanWrite))
            {
                var sourceProperty = source.GetProperty(property.Name);
                if (sourceProperty != null)
                {
                    AddMissing(sourceProperty.PropertyType, property.PropertyType, known, visited, missing);
                }
            }
        }

        private static bool IsComplex(Type type) => type.IsClass && type != typeof(string) || type.IsInterface;

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }

            return type.GetInterfaces().Append(type)
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault();
        }
    }
}
