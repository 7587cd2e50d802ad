// Stand-in for RazorEngineCore (not served): the Razor parser of Microsoft.AspNetCore.Razor.Language
// turns the template into C#, Roslyn compiles it into an in-memory assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Razor.Language;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace RazorEngineCore
{
    public class RazorEngine : IRazorEngine
    {
        private const string TemplateNamespace = "TemplateNamespace";
        private const string TemplateClassName = "Template";

        public IRazorEngineCompiledTemplate<T> Compile<T>(string content, Action<IRazorEngineCompilationOptionsBuilder> builderAction = null)
            where T : IRazorEngineTemplate
        {
            var options = new RazorEngineCompilationOptionsBuilder();
            options.AddAssemblyReference(typeof(T));
            options.AddAssemblyReference(typeof(RazorEngineTemplateBase));
            builderAction?.Invoke(options);

            var code = GenerateCode(content, typeof(T), options.DefaultUsings);
            var assembly = CompileCode(code, options.ReferencedAssemblies);
            return new RazorEngineCompiledTemplate<T>(assembly.GetType(TemplateNamespace + "." + TemplateClassName, true));
        }

        private static string GenerateCode(string content, Type baseType, IEnumerable<string> usings)
        {
            var engine = RazorProjectEngine.Create(
                RazorConfiguration.Default,
                RazorProjectFileSystem.Create("."),
                builder =>
                {
                    builder.SetNamespace(TemplateNamespace);
                    builder.SetBaseType(GetCSharpName(baseType));
                    builder.ConfigureClass((document, node) =>
                    {
                        node.ClassName = TemplateClassName;
                        node.Modifiers.Clear();
                        node.Modifiers.Add("public");
                    });
                });

            var text = string.Concat(usings.Select(u => "@using " + u + Environment.NewLine)) + content;
            var document = RazorSourceDocument.Create(text, Path.GetRandomFileName());
            var codeDocument = engine.Process(document, null, new List<RazorSourceDocument>(), new List<TagHelperDescriptor>());
            var csharp = codeDocument.GetCSharpDocument();
            var errors = csharp.Diagnostics.Where(d => d.Severity == RazorDiagnosticSeverity.Error).Select(d => d.GetMessage()).ToList();
            if (errors.Count > 0)
            {
                throw new RazorEngineCompilationException("Unable to parse template: " + string.Join(Environment.NewLine, errors), errors, csharp.GeneratedCode);
            }

            return csharp.GeneratedCode;
        }

        private static Assembly CompileCode(string code, IEnumerable<Assembly> requested)
        {
            var references = GetReferences(requested);
            var compilation = CSharpCompilation.Create(
                "RazorTemplate_" + Guid.NewGuid().ToString("N"),
                new[] { CSharpSyntaxTree.ParseText(code) },
                references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));

            using (var stream = new MemoryStream())
            {
                var result = compilation.Emit(stream);
                if (!result.Success)
                {
                    var errors = result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Select(d => d.ToString()).ToList();
                    throw new RazorEngineCompilationException("Unable to compile template: " + string.Join(Environment.NewLine, errors), errors, code);
                }

                return Assembly.Load(stream.ToArray());
            }
        }

        /// <summary>
        /// The requested assemblies with everything they reference, plus the framework assemblies
        /// dynamic code needs (Microsoft.CSharp, System.Core) and netstandard where it is loaded.
        /// </summary>
        private static IEnumerable<MetadataReference> GetReferences(IEnumerable<Assembly> requested)
        {
            var assemblies = new HashSet<Assembly>
            {
                typeof(object).Assembly,
                typeof(Enumerable).Assembly,
                typeof(Uri).Assembly,
                typeof(Microsoft.CSharp.RuntimeBinder.Binder).Assembly,
            };
            var pending = new Queue<Assembly>(requested);
            while (pending.Count > 0)
            {
                var assembly = pending.Dequeue();
                if (!assemblies.Add(assembly))
                {
                    continue;
                }

                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    try
                    {
                        pending.Enqueue(Assembly.Load(name));
                    }
                    catch (IOException)
                    {
                        // An assembly the template cannot reach is simply not referenced.
                    }
                    catch (BadImageFormatException)
                    {
                    }
                }
            }

            foreach (var loaded in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "netstandard"))
            {
                assemblies.Add(loaded);
            }

            return assemblies
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                .GroupBy(a => a.Location)
                .Select(g => (MetadataReference)MetadataReference.CreateFromFile(g.Key))
                .ToList();
        }

        private static string GetCSharpName(Type type)
        {
            if (!type.IsGenericType)
            {
                return "global::" + type.FullName.Replace('+', '.');
            }

            var name = type.GetGenericTypeDefinition().FullName;
            name = name.Substring(0, name.IndexOf('`')).Replace('+', '.');
            return "global::" + name + "<" + string.Join(", ", type.GetGenericArguments().Select(GetCSharpName)) + ">";
        }
    }
}
