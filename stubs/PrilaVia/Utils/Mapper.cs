// Stands in for the maker's framework PrilaVia.Utils.Mapping: maps registered per source and destination
// type; each destination member is mapped from a function, a fixed value or the source member of the same
// name, or ignored.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace PrilaVia.Utils.Mapping
{
    public interface IMemberOptions<TSource>
    {
        void MapFrom<TResult>(Func<TSource, TResult> map);
        void UseValue<TValue>(TValue value);
        void Ignore();
    }

    public interface IMappingExpression<TSource, TDestination>
    {
        IMappingExpression<TSource, TDestination> ForMember<TMember>(Expression<Func<TDestination, TMember>> member, Action<IMemberOptions<TSource>> options);
        IMappingExpression<TSource, TDestination> IgnoreUnmappedProperties();
        /// <summary>Throws where a destination member is neither mapped nor ignored.</summary>
        void AssertConfigurationIsValid(TDestination sample = default(TDestination));
    }

    public static class Mapper
    {
        private static readonly Dictionary<Tuple<Type, Type>, object> maps = new Dictionary<Tuple<Type, Type>, object>();

        public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
        {
            var map = new TypeMap<TSource, TDestination>();
            lock (maps)
                maps[Tuple.Create(typeof(TSource), typeof(TDestination))] = map;
            return map;
        }

        public static TDestination Map<TSource, TDestination>(TSource source)
            => Map(source, (TDestination)Activator.CreateInstance(typeof(TDestination)));

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            object map;
            lock (maps)
                if (!maps.TryGetValue(Tuple.Create(typeof(TSource), typeof(TDestination)), out map))
                    throw new InvalidOperationException($"No map from {typeof(TSource).Name} to {typeof(TDestination).Name}.");
            ((TypeMap<TSource, TDestination>)map).Apply(source, destination);
            return destination;
        }

        internal static IEnumerable<PropertyInfo> Properties(Type type)
        {
            var all = type.IsInterface
                ? new[] { type }.Concat(type.GetInterfaces()).SelectMany(i => i.GetProperties())
                : type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            return all.Where(p => p.GetIndexParameters().Length == 0).GroupBy(p => p.Name).Select(g => g.First());
        }

        private class TypeMap<TSource, TDestination> : IMappingExpression<TSource, TDestination>
        {
            private readonly Dictionary<string, Func<TSource, object>> members = new Dictionary<string, Func<TSource, object>>();
            private bool ignoreUnmapped;

            private class Options : IMemberOptions<TSource>
            {
                public Func<TSource, object> Map;
                public bool Ignored;
                public void MapFrom<TResult>(Func<TSource, TResult> map) => Map = s => map(s);
                public void UseValue<TValue>(TValue value) => Map = s => value;
                public void Ignore() => Ignored = true;
            }

            public IMappingExpression<TSource, TDestination> ForMember<TMember>(Expression<Func<TDestination, TMember>> member, Action<IMemberOptions<TSource>> options)
            {
                var body = member.Body is UnaryExpression unary ? unary.Operand : member.Body;
                var name = ((MemberExpression)body).Member.Name;
                var o = new Options();
                options(o);
                members[name] = o.Ignored ? null : o.Map;
                return this;
            }

            public IMappingExpression<TSource, TDestination> IgnoreUnmappedProperties()
            {
                ignoreUnmapped = true;
                return this;
            }

            public void AssertConfigurationIsValid(TDestination sample = default(TDestination))
            {
                var missing = Properties(typeof(TDestination)).Where(p => p.CanWrite && !members.ContainsKey(p.Name) && SameNamed(p) == null).ToList();
                if (!ignoreUnmapped && missing.Any())
                    throw new InvalidOperationException($"Unmapped members of {typeof(TDestination).Name}: {string.Join(", ", missing.Select(p => p.Name))}");
            }

            private static PropertyInfo SameNamed(PropertyInfo target)
                => Properties(typeof(TSource)).FirstOrDefault(p => p.Name == target.Name && p.CanRead && target.PropertyType.IsAssignableFrom(p.PropertyType));

            public void Apply(TSource source, TDestination destination)
            {
                foreach (var property in Properties(typeof(TDestination)).Where(p => p.CanWrite))
                {
                    object value;
                    if (members.TryGetValue(property.Name, out var map))
                    {
                        if (map == null)
                            continue;
                        value = map(source);
                    }
                    else
                    {
                        var from = SameNamed(property);
                        if (from == null)
                            continue;
                        value = from.GetValue(source);
                    }
                    property.SetValue(destination, Convert(value, property.PropertyType));
                }
            }

            private static object Convert(object value, Type type)
            {
                if (value == null || type.IsInstanceOfType(value))
                    return value;
                var target = Nullable.GetUnderlyingType(type) ?? type;
                return target.IsEnum ? Enum.ToObject(target, value) : System.Convert.ChangeType(value, target);
            }
        }
    }
}
