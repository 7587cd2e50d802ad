/*
 * Compiles Razor templates against a TemplateBase-derived model type and renders them to strings,
 * caching each compiled template under a hash of the model type and the template text. TryCompile
 * and RunTemplateInternal both HTML-decode the template first, so a checked template and a later
 * run share one cache entry. RunTemplateInternal does the work for both run methods inside
 * LogSlowOperation, then replaces the listed entity text in the output. The public methods differ
 * in how they report failure: TryCompile returns an error text, RunTemplate returns null, and
 * RunTemplateSafe returns an empty string.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using jalneLio.Common;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Razor.Exceptions;
using LoyaltyProgramEngine.Razor.Models;
using RazorEngineCore;

namespace LoyaltyProgramEngine.Razor {

	/// <summary>
	/// Печатный сервис на основе движка Razor.
	///
	/// На момент компиляции доступны пространства имен System и LoyaltyProgramEngine.Razor.Models.
	///
	/// <see cref="TemplateBase"/> описывает модель, доступную в шаблоне.
	/// </summary>
	public class RazorPrintService : IPrintService {

		#region static fields

		/// <summary>
		/// Applied to the rendered output: the literal text &amp;#160; is replaced by a plain
		/// space.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> ReplacedSymbols = new Dictionary<string, string> {
			["&#160;"] = " "
		};

		/// <summary>
		/// Passed to every compile: adds the assemblies of these types as references and imports
		/// these namespaces, so templates can use them without their own using directives.
		/// </summary>
		private static readonly Action<IRazorEngineCompilationOptionsBuilder> BuilderAction =
			builder => {
			builder.AddAssemblyReference(typeof(ChequeGenerationMode));
			builder.AddAssemblyReference(typeof(Placeholders.EmptyPrintService));
			builder.AddAssemblyReference(typeof(Brarovo.Framework.Common.Currency.ICurrency));
			builder.AddAssemblyReference(typeof(jalneLio.Common.Enums.CounterMetric));
			builder.AddUsing("System");
			builder.AddUsing("LoyaltyProgramEngine.Razor.Models");
			builder.AddUsing("LoyaltyProgramEngine.Razor.Models.Data");
			builder.AddUsing("LoyaltyProgramEngine.Razor.Models.Cheques");
			builder.AddUsing("jalneLio.Common.Enums");
		};

		#endregion

		/// <summary>
		/// Five-second span handed to LogSlowOperation with every template run.
		/// </summary>
		private readonly TimeSpan logSlowActionTimeSpan = TimeSpan.FromMilliseconds(5000);

		#region instance fields

		private readonly jalneLio.Common.Logging.ILog log;

		private readonly IRazorEngine razorEngineService;

		/// <summary>
		/// Кеш скомпилированных шаблонов.
		/// В силу того, что размер данного кеша никак не ограничен, для безопасности
		/// его содержимо не следует предоставлять в сторонние руки.
		/// </summary>
		private readonly ConcurrentDictionary<string, Lazy<Object>> templatesCache;

		#endregion

		public RazorPrintService() {
			log = DaldeZaLogManager.GetLogger(typeof(RazorPrintService), "LoyaltyEngine");
			// Ordinal comparison fits the keys, which are hex hash strings.
			templatesCache = new ConcurrentDictionary<string, Lazy<Object>>(StringComparer.Ordinal);

			razorEngineService = new RazorEngineCore.RazorEngine();
		}

		/// <summary>
		/// Returns null when the text is null or empty, or when it compiles; otherwise it returns a
		/// message. A successful check leaves the compiled template in the cache for later runs.
		/// </summary>
		public string TryCompile<T>(string templateText) where T : TemplateBase {
			if (templateText.IsNullOrEmpty()) return null;
			try {
				var razorSyntaxTemplateText = WebUtility.HtmlDecode(templateText);
				GetOrCompile<T>(razorSyntaxTemplateText);
				return null;
			} catch (RazorEngineCompilationException engineCompilationException) {
				return Resources.TemplateCompilationExceptionDetails + Environment.NewLine + engineCompilationException.Message;
			} catch (TemplateCompilationException ourTemplateCompilationException) {
				return Resources.TemplateCompilationExceptionDetails + Environment.NewLine + ourTemplateCompilationException.GetInnerException().Message;
			} catch (Exception e) {
				log.Error("Exception in TryCompile", e);
				return Resources.TemplateCompilationExceptionMessage;
			}
		}

		/// <summary>
		/// Null arguments throw before any work; a failed compile or run yields null, and only run
		/// failures are logged.
		/// </summary>
		public string RunTemplate<T>(T model, string template) where T : TemplateBase {
			if (model == null) {
				throw new ArgumentNullException("model");
			}
			if (template == null) {
				throw new ArgumentNullException("template");
			}
			try {
				return RunTemplateInternal(model, template);
			} catch (TemplateCompilationException) {
				return null;
			} catch (TemplateExecutionException templateExecutionException) {
				log.Warn("TemplateExecutionException in RunTemplate", templateExecutionException);
				return null;
			}
		}

		[CanBeNull]
		public string RunTemplateSafe<T>(T model, string template) where T : TemplateBase {
			try {
				return RunTemplateInternal(model, template);
			} catch (Exception e) {
				log.Warn($"Unhandled exception processing template '{template}' with model of type {typeof(T)}.", e);
				return string.Empty;
			}
		}

		/// <summary>
		/// Counts every cached key, including entries whose compilation has not yet run.
		/// </summary>
		public int GetCacheCount() => templatesCache.Count;

		#region non-public members

		/// <summary>
		/// Deferred into a Func, so the details string is built only when it is invoked.
		/// </summary>
		private static Func<string> TemplateDetailsFunc(string template) => () => "Template: " + template.Cut(255);

		private string RunTemplateInternal<T>(T model, string template) where T : TemplateBase {
			return log.LogSlowOperation(
				() => {
					if(model == null) {
						throw new ArgumentNullException(nameof(model));
					}
					if(template == null) {
						throw new ArgumentNullException(nameof(template));
					}
					// An empty template renders as an empty string without compiling or caching
					// anything.
					if(template.IsNullOrEmpty()) return string.Empty;
					string razorSyntaxTemplateText = WebUtility.HtmlDecode(template);
					try {
						string result = GetOrCompile<T>(razorSyntaxTemplateText).Run(model);
						foreach(var kvp in ReplacedSymbols) {
							result = result.Replace(kvp.Key, kvp.Value);
						}
						return result;
					} catch(Exception e) {
						// The message carries the template as it was given, before HTML decoding.
						throw new TemplateExecutionException("Failed to run template. Template text:" + Environment.NewLine + template, e);
					}
				},
				TemplateDetailsFunc(template),
				logSlowActionTimeSpan);
		}

		private IRazorEngineCompiledTemplate<T> GetOrCompile<T>(string decodedTemplate) where T : TemplateBase {
			var key = ComputeKey<T>(decodedTemplate);
			// Lazy with ExecutionAndPublication makes concurrent callers with the same key share
			// one compilation, even if GetOrAdd runs its factory more than once.
			Lazy<Object> templateHolder = templatesCache.GetOrAdd(key,
				_ => new Lazy<object>(() => {
					var compiledTemplate = razorEngineService.Compile<T>(decodedTemplate, BuilderAction);
					return compiledTemplate;
				}, LazyThreadSafetyMode.ExecutionAndPublication));
			try {
				return (IRazorEngineCompiledTemplate<T>)templateHolder.Value;
			} catch {
				// A Lazy whose factory threw keeps rethrowing that exception, so the entry is
				// removed to let a later call compile again.
				templatesCache.TryRemove(key, out templateHolder);
				throw;
			}
		}

		/// <summary>
		/// Example: for model type T and template Hi, the hashed text is T's assembly-qualified
		/// name, a space, then Hi. SHA-256 gives 32 bytes, which BitConverter writes as
		/// dash-separated hex pairs; removing the dashes leaves 64 hex characters. Including the
		/// type gives the same text a separate entry per model type.
		/// </summary>
		private static string ComputeKey<T>(string decodedTemplate) where T : TemplateBase {
			var keyString = typeof(T).AssemblyQualifiedName + " " + decodedTemplate;
			using(SHA256 sha256 = SHA256.Create()) {
				byte[] keyBytes = Encoding.UTF8.GetBytes(keyString);
				return BitConverter.ToString(sha256.ComputeHash(keyBytes)).Replace("-", string.Empty);
			}
		}

		#endregion
	}
}
