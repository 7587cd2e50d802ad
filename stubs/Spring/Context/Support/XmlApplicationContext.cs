// Stand-in for Spring.NET's Spring.Context.Support.XmlApplicationContext (Spring.NET is not served on NuGet).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Spring.Objects.Factory;
using Spring.Objects.Factory.Config;

namespace Spring.Context.Support
{
    /// <summary>
    /// Object container read from Spring-style XML: &lt;objects&gt; holding &lt;object id type singleton
    /// lazy-init factory-method&gt; with &lt;constructor-arg name|index value|ref&gt; and &lt;property name
    /// value|ref&gt; (or nested &lt;value&gt;, &lt;ref object&gt;, &lt;list&gt;, &lt;object&gt;). Objects of type
    /// PropertyPlaceholderConfigurer are made first and replace ${...} in all other values; then the
    /// singletons are made in document order. Names not defined here are asked of the parent context.
    /// </summary>
    public class XmlApplicationContext : IApplicationContext, IDisposable
    {
        internal const string DefaultRootContextName = "spring.root";

        private const string FactoryObjectPrefix = "&";

        private readonly Dictionary<string, ObjectDefinition> definitions;
        private readonly List<string> definitionOrder = new List<string>();
        private readonly Dictionary<string, object> singletons;
        private readonly List<object> createdSingletons = new List<object>();
        private readonly HashSet<string> inCreation;
        private readonly object syncRoot = new object();

        public XmlApplicationContext(XmlApplicationContextArgs args)
        {
            Name = string.IsNullOrEmpty(args.Name) ? DefaultRootContextName : args.Name;
            ParentContext = args.ParentContext;

            var comparer = args.CaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            definitions = new Dictionary<string, ObjectDefinition>(comparer);
            singletons = new Dictionary<string, object>(comparer);
            inCreation = new HashSet<string>(comparer);

            foreach (var location in args.ConfigurationLocations)
            {
                Load(XDocument.Load(ToPath(location)));
            }

            foreach (var stream in args.ConfigurationResources)
            {
                Load(XDocument.Load(stream));
            }

            if (args.Refresh)
            {
                Refresh();
            }
        }

        public string Name { get; }

        public IApplicationContext ParentContext { get; }

        public void Refresh()
        {
            lock (syncRoot)
            {
                var configurers = definitionOrder
                    .Where(name => typeof(PropertyPlaceholderConfigurer).IsAssignableFrom(ResolveType(definitions[name].TypeName)))
                    .ToList();

                foreach (var configurerName in configurers)
                {
                    var configurer = (PropertyPlaceholderConfigurer)GetObject(configurerName);
                    var props = configurer.LoadProperties();

                    foreach (var name in definitionOrder.Where(name => !configurers.Contains(name)))
                    {
                        ReplacePlaceholders(definitions[name], text => configurer.ParseString(text, props));
                    }
                }

                foreach (var name in definitionOrder.Where(name => definitions[name].Singleton && !definitions[name].LazyInit))
                {
                    GetObject(name);
                }
            }
        }

        public bool ContainsObject(string name)
        {
            return definitions.ContainsKey(StripFactoryPrefix(name)) || (ParentContext?.ContainsObject(name) ?? false);
        }

        public object GetObject(string name)
        {
            if (!definitions.TryGetValue(StripFactoryPrefix(name), out var definition))
            {
                if (ParentContext != null)
                {
                    return ParentContext.GetObject(name);
                }

                throw new KeyNotFoundException($"No object named '{name}' is defined.");
            }

            var instance = GetInstance(StripFactoryPrefix(name), definition);

            if (instance is IFactoryObject factoryObject && !name.StartsWith(FactoryObjectPrefix, StringComparison.Ordinal))
            {
                return factoryObject.GetObject();
            }

            return instance;
        }

        public object GetObject(string name, Type requiredType)
        {
            var instance = GetObject(name);

            if (requiredType != null && !requiredType.IsInstanceOfType(instance))
            {
                throw new InvalidCastException($"Object '{name}' is of type {instance?.GetType()}, not {requiredType}.");
            }

            return instance;
        }

        public T GetObject<T>(string name)
        {
            return (T)GetObject(name, typeof(T));
        }

        public T GetObject<T>()
        {
            var matches = GetObjects<T>();

            if (matches.Count != 1)
            {
                throw new InvalidOperationException($"{matches.Count} objects of type {typeof(T)} are defined in context '{Name}', one is needed.");
            }

            return matches.Values.Single();
        }

        public IDictionary<string, T> GetObjects<T>()
        {
            var result = new Dictionary<string, T>();

            foreach (var name in definitionOrder.Where(name => IsTypeMatch(name, typeof(T))))
            {
                result.Add(name, (T)GetObject(name));
            }

            return result;
        }

        public Type GetType(string name)
        {
            if (!definitions.TryGetValue(StripFactoryPrefix(name), out var definition))
            {
                return ParentContext?.GetType(name);
            }

            var type = ResolveType(definition.TypeName);

            if (definition.FactoryMethod != null || (typeof(IFactoryObject).IsAssignableFrom(type) && !name.StartsWith(FactoryObjectPrefix, StringComparison.Ordinal)))
            {
                // The product type is known only from the made object.
                return GetObject(name)?.GetType();
            }

            return type;
        }

        public bool IsTypeMatch(string name, Type targetType)
        {
            var type = GetType(name);

            return type != null && targetType.IsAssignableFrom(type);
        }

        public void Dispose()
        {
            lock (syncRoot)
            {
                for (var i = createdSingletons.Count - 1; i >= 0; i--)
                {
                    (createdSingletons[i] as IDisposable)?.Dispose();
                }

                createdSingletons.Clear();
                singletons.Clear();
            }
        }

        private object GetInstance(string name, ObjectDefinition definition)
        {
            lock (syncRoot)
            {
                if (definition.Singleton && singletons.TryGetValue(name, out var existing))
                {
                    return existing;
                }

                if (!inCreation.Add(name))
                {
                    throw new InvalidOperationException($"Object '{name}' refers to itself through its dependencies.");
                }

                try
                {
                    var instance = CreateObject(definition);

                    if (definition.Singleton)
                    {
                        singletons[name] = instance;
                        createdSingletons.Add(instance);
                    }

                    return instance;
                }
                finally
                {
                    inCreation.Remove(name);
                }
            }
        }

        private object CreateObject(ObjectDefinition definition)
        {
            var type = ResolveType(definition.TypeName);
            var args = definition.ConstructorArgs.Select(arg => Evaluate(arg.Value)).ToArray();

            var candidates = definition.FactoryMethod != null
                ? type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == definition.FactoryMethod).Cast<MethodBase>()
                : type.GetConstructors().Cast<MethodBase>();

            object instance = null;
            var made = false;

            foreach (var candidate in candidates.Where(c => c.GetParameters().Length == args.Length))
            {
                var values = MatchArguments(candidate.GetParameters(), definition.ConstructorArgs, args);

                if (values == null)
                {
                    continue;
                }

                instance = candidate is ConstructorInfo constructor ? constructor.Invoke(values) : candidate.Invoke(null, values);
                made = true;
                break;
            }

            if (!made)
            {
                throw new InvalidOperationException($"No public {(definition.FactoryMethod ?? "constructor")} of {type} takes the {args.Length} given argument(s).");
            }

            foreach (var property in definition.Properties)
            {
                var propertyInfo = instance.GetType().GetProperty(property.Key, BindingFlags.Public | BindingFlags.Instance)
                    ?? throw new InvalidOperationException($"Type {instance.GetType()} has no public property '{property.Key}'.");

                propertyInfo.SetValue(instance, ConvertValue(Evaluate(property.Value), propertyInfo.PropertyType));
            }

            if (instance is IObjectFactoryAware aware)
            {
                aware.ObjectFactory = this;
            }

            (instance as IInitializingObject)?.AfterPropertiesSet();

            return instance;
        }

        /// <summary>
        /// Places named and indexed arguments first, the others in order into the free slots; null
        /// when a value does not convert to its parameter's type.
        /// </summary>
        private object[] MatchArguments(ParameterInfo[] parameters, List<ArgumentValue> specs, object[] args)
        {
            var slots = new int[args.Length];
            var taken = new bool[parameters.Length];

            for (var i = 0; i < specs.Count; i++)
            {
                var slot = specs[i].Index ?? (specs[i].Name != null ? Array.FindIndex(parameters, p => p.Name == specs[i].Name) : -1);

                if (specs[i].Name != null && slot < 0)
                {
                    return null;
                }

                slots[i] = slot;

                if (slot >= 0)
                {
                    taken[slot] = true;
                }
            }

            for (var i = 0; i < specs.Count; i++)
            {
                if (slots[i] < 0)
                {
                    slots[i] = Array.IndexOf(taken, false);
                    taken[slots[i]] = true;
                }
            }

            var values = new object[parameters.Length];

            for (var i = 0; i < args.Length; i++)
            {
                try
                {
                    values[slots[i]] = ConvertValue(args[i], parameters[slots[i]].ParameterType);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is NotSupportedException || e is ArgumentException)
                {
                    return null;
                }
            }

            return values;
        }

        private object Evaluate(ValueSpec spec)
        {
            if (spec.Ref != null)
            {
                return GetObject(spec.Ref);
            }

            if (spec.List != null)
            {
                return spec.List.Select(Evaluate).ToList();
            }

            if (spec.Inline != null)
            {
                return CreateObject(spec.Inline);
            }

            return spec.Text;
        }

        private static object ConvertValue(object value, Type targetType)
        {
            if (value == null || targetType.IsInstanceOfType(value))
            {
                return value;
            }

            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;

            if (value is List<object> list)
            {
                var elementType = underlying.IsArray
                    ? underlying.GetElementType()
                    : underlying.IsGenericType ? underlying.GetGenericArguments()[0] : typeof(object);

                if (underlying.IsArray)
                {
                    var array = Array.CreateInstance(elementType, list.Count);

                    for (var i = 0; i < list.Count; i++)
                    {
                        array.SetValue(ConvertValue(list[i], elementType), i);
                    }

                    return array;
                }

                var typedList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));

                foreach (var item in list)
                {
                    typedList.Add(ConvertValue(item, elementType));
                }

                if (!targetType.IsInstanceOfType(typedList))
                {
                    throw new InvalidCastException($"A list does not convert to {targetType}.");
                }

                return typedList;
            }

            if (!(value is string text))
            {
                throw new InvalidCastException($"{value.GetType()} does not convert to {targetType}.");
            }

            if (underlying == typeof(Type))
            {
                return ResolveType(text);
            }

            if (underlying.IsEnum)
            {
                return Enum.Parse(underlying, text, true);
            }

            if (underlying.IsArray)
            {
                var parts = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var array = Array.CreateInstance(underlying.GetElementType(), parts.Length);

                for (var i = 0; i < parts.Length; i++)
                {
                    array.SetValue(ConvertValue(parts[i].Trim(), underlying.GetElementType()), i);
                }

                return array;
            }

            if (underlying == typeof(Uri))
            {
                return new Uri(text, UriKind.RelativeOrAbsolute);
            }

            if (underlying == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }

            var converter = TypeDescriptor.GetConverter(underlying);

            if (!converter.CanConvertFrom(typeof(string)))
            {
                throw new InvalidCastException($"A string does not convert to {targetType}.");
            }

            return converter.ConvertFromInvariantString(text);
        }

        private static Type ResolveType(string typeName)
        {
            var type = Type.GetType(typeName, false);

            if (type != null)
            {
                return type;
            }

            // The assembly named may differ from the one that holds the type here; look by full name.
            var fullName = typeName.Split(',')[0].Trim();

            return AppDomain.CurrentDomain.GetAssemblies()
                       .Select(assembly => assembly.GetType(fullName, false))
                       .FirstOrDefault(t => t != null)
                   ?? throw new TypeLoadException($"Type '{typeName}' could not be found.");
        }

        private static void ReplacePlaceholders(ObjectDefinition definition, Func<string, string> parse)
        {
            foreach (var arg in definition.ConstructorArgs)
            {
                ReplacePlaceholders(arg.Value, parse);
            }

            foreach (var property in definition.Properties)
            {
                ReplacePlaceholders(property.Value, parse);
            }
        }

        private static void ReplacePlaceholders(ValueSpec spec, Func<string, string> parse)
        {
            spec.Text = parse(spec.Text);
            spec.List?.ForEach(item => ReplacePlaceholders(item, parse));

            if (spec.Inline != null)
            {
                ReplacePlaceholders(spec.Inline, parse);
            }
        }

        private static string StripFactoryPrefix(string name)
        {
            return name.StartsWith(FactoryObjectPrefix, StringComparison.Ordinal) ? name.Substring(FactoryObjectPrefix.Length) : name;
        }

        private static string ToPath(string location)
        {
            // SpringHelper gives "file://" + base directory + name, on Windows and Unix alike.
            const string FilePrefix = "file://";

            return location.StartsWith(FilePrefix, StringComparison.OrdinalIgnoreCase) ? location.Substring(FilePrefix.Length) : location;
        }

        private void Load(XDocument document)
        {
            foreach (var element in document.Root.Elements().Where(e => e.Name.LocalName == "object"))
            {
                var definition = ReadObject(element);
                var names = ((string)element.Attribute("id") + "," + (string)element.Attribute("name"))
                    .Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                definition.Name = names.FirstOrDefault() ?? $"{definition.TypeName.Split(',')[0].Trim()}#{definitionOrder.Count}";
                definitionOrder.Add(definition.Name);

                // Aliases share the one definition, so they give the same singleton only through the first name.
                foreach (var name in names.DefaultIfEmpty(definition.Name))
                {
                    definitions[name] = definition;
                }
            }
        }

        private static ObjectDefinition ReadObject(XElement element)
        {
            var definition = new ObjectDefinition
            {
                TypeName = (string)element.Attribute("type") ?? throw new InvalidOperationException("An <object> element has no type attribute."),
                FactoryMethod = (string)element.Attribute("factory-method"),
                Singleton = !string.Equals((string)element.Attribute("singleton"), "false", StringComparison.OrdinalIgnoreCase),
                LazyInit = string.Equals((string)element.Attribute("lazy-init"), "true", StringComparison.OrdinalIgnoreCase)
            };

            foreach (var child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "constructor-arg":
                        definition.ConstructorArgs.Add(new ArgumentValue
                        {
                            Name = (string)child.Attribute("name"),
                            Index = child.Attribute("index") != null ? int.Parse((string)child.Attribute("index"), CultureInfo.InvariantCulture) : (int?)null,
                            Value = ReadValue(child)
                        });
                        break;
                    case "property":
                        definition.Properties.Add(new KeyValuePair<string, ValueSpec>((string)child.Attribute("name"), ReadValue(child)));
                        break;
                }
            }

            return definition;
        }

        /// <summary>
        /// Reads the value of a constructor-arg or property: its value or ref attribute, else its one child element.
        /// </summary>
        private static ValueSpec ReadValue(XElement holder)
        {
            if (holder.Attribute("value") != null)
            {
                return new ValueSpec { Text = (string)holder.Attribute("value") };
            }

            if (holder.Attribute("ref") != null)
            {
                return new ValueSpec { Ref = (string)holder.Attribute("ref") };
            }

            var child = holder.Elements().FirstOrDefault() ?? throw new InvalidOperationException($"<{holder.Name.LocalName}> has no value.");

            return ReadElementValue(child);
        }

        private static ValueSpec ReadElementValue(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "value":
                    return new ValueSpec { Text = element.Value };
                case "ref":
                    return new ValueSpec { Ref = (string)element.Attribute("object") };
                case "list":
                    return new ValueSpec { List = element.Elements().Select(ReadElementValue).ToList() };
                case "object":
                    return new ValueSpec { Inline = ReadObject(element) };
                default:
                    throw new NotSupportedException($"Element <{element.Name.LocalName}> is not supported as a value.");
            }
        }
    }
}
