/*
 * Static helpers for URLs and hosts: splitting a port out of a host string, checking absolute
 * URLs, joining query parameters and path segments, shortening request paths, and building log
 * text with secret query values masked. Masking works from two fixed tables. access_token is
 * masked on every path, and each path marker in ReplaceSettings adds its own parameters, matched
 * against the lower-cased path. Masking writes into the NameValueCollection the caller passes in,
 * so that collection holds the masked values afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;

namespace jalneLio.Common
{
	public static class UriHelper
	{
		private static readonly Regex HostWithPortRegex = new Regex(@"[^:]+:([0-9]{1,5})", RegexOptions.Compiled | RegexOptions.CultureInvariant);
		
		/// <summary>
		/// Значения, которые подставляются в лог вместо изначальных, т.к. используются, например, для авторизации
		/// </summary>
		public const string DefaultLogMaskedValue = "****";

		/// <summary>
		/// Only the first entry whose marker occurs in the path is applied. Markers are lower-case
		/// because the path is lower-cased before matching.
		/// </summary>
		private static readonly UriReplaceSettings[] ReplaceSettings =
		{
			new UriReplaceSettings("auth/access_token", new List<QueryParameterReplaceSettings>{ new QueryParameterReplaceSettings(@"user_secret", DefaultLogMaskedValue)}),
			new UriReplaceSettings("synchronize/synchronizeraw", new List<QueryParameterReplaceSettings>{ new QueryParameterReplaceSettings(@"password", DefaultLogMaskedValue)}),
		};
		private static readonly QueryParameterReplaceSettings[] ReplaceQueryParameters = new[] { new QueryParameterReplaceSettings("access_token", DefaultLogMaskedValue) };

		/// <summary>
		/// An explicit originPort wins and the host is returned as given. Otherwise a ":digits"
		/// suffix is parsed out, e.g. "host:8080" gives host "host" and port 8080. A null or empty
		/// host yields a null host and defaultPort.
		/// </summary>
		public static void ExtractHostAndPort(string originHost, int? originPort, int defaultPort, out string targetHost, out int targetPort)
		{
			if (string.IsNullOrEmpty(originHost))
			{
				targetHost = null;
				targetPort = defaultPort;
				return;
			}

			if (originPort != null)
			{
				targetHost = originHost;
				targetPort = (int)originPort;
				return;
			}
			
			var match = HostWithPortRegex.Match(originHost);
			// At most five digits are captured, so int.Parse cannot overflow here.
			targetPort = match.Success ? int.Parse(match.Groups[1].Value) : defaultPort;
			targetHost = originHost.Replace($":{targetPort}", string.Empty);
		}

		public static bool IsAbsoluteUrlCorrect(string url)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out _);
		}
		
		public static string ToUrlString(this NameValueCollection urlParams)
		{
			if (urlParams == null)
				throw new ArgumentNullException(nameof(urlParams));

			// Keys and values are joined as they are, without URL-encoding. A key holding several
			// values contributes them comma-joined by the collection's indexer.
			return string.Join("&", urlParams.AllKeys.Select(key => key + "=" + urlParams[key]));
		}

		public static string GetShortUri(this Uri requestUri, string[] prefixes)
		{
			var absolutePath = requestUri.AbsolutePath;
			// The first prefix in array order that the path starts with is cut off, so a longer
			// prefix must come before a shorter one sharing its start.
			foreach (var prefix in prefixes)
			{
				if (absolutePath.StartsWith(prefix))
					return absolutePath.Substring(prefix.Length);
			}

			return absolutePath;
		}

		public static string GetLogMessageForUri(Uri uri, NameValueCollection queryParams)
		{
			// Runs before the path check so access_token is masked whatever the path.
			var paramsWereReplaced = ReplaceQueryParamsReplaceSettings(queryParams, ReplaceQueryParameters);

			var absolutePath = uri.AbsolutePath.ToLower();

			foreach (var settings in ReplaceSettings)
			{
				if (absolutePath.Contains(settings.AbsolutePathMarker))
				{
					paramsWereReplaced |=
						ReplaceQueryParamsReplaceSettings(queryParams, settings.QueryParamsReplaceSettings);
					break;
				}
			}

			// When something was masked, the query text comes from the masked collection's
			// ToString, because PathAndQuery still holds the original values. Otherwise the URI's
			// own path and query is logged unescaped.
			return paramsWereReplaced ? $"{uri.AbsolutePath}?{Uri.UnescapeDataString(queryParams.ToString())}" : Uri.UnescapeDataString(uri.PathAndQuery);
		}

		private static bool ReplaceQueryParamsReplaceSettings(NameValueCollection queryParams,
			IEnumerable<QueryParameterReplaceSettings> queryParamsReplaceSettings)
		{
			var paramsWereReplaced = false;
			
			foreach (var replaceSettings in queryParamsReplaceSettings)
			{
				// Keys are matched case-insensitively here.
				foreach (var key in queryParams.AllKeys.Where(k => string.Equals(k, replaceSettings.ParameterName, StringComparison.OrdinalIgnoreCase)))
				{
					// Set replaces every value stored under that key with the mask.
					queryParams.Set(key, replaceSettings.ParameterNewValue);
					paramsWereReplaced = true;
				}
			}

			return paramsWereReplaced;
		}

		/// <summary>
		/// Меняет слеши из винды (\) в URL стиль (/)
		/// </summary>
		public static string GetUrlFromPath(this string path)
		{
			var result = path?.Replace("\\", "/");
			return result;
		}

		public static string CombineUrl(this string url1, string url2)
		{
			if(string.IsNullOrEmpty(url1))
				return url2;
			if(string.IsNullOrEmpty(url2))
				return url1;
			
			url1 = url1.TrimEnd('/');
			url2 = url2.TrimStart('/');
			
			// Exactly one slash joins the parts: "a/" and "/b" give "a/b". An empty side returns
			// the other side unchanged.
			return url1 + '/' + url2;
		}

		public static string CombineUrl(this string url, params string[] urls)
		{
			if(urls==null || urls.Length == 0)
				return url;
			
			// Folds left with the two-argument overload, which skips empty segments: "a", "b/",
			// "/c" give "a/b/c".
			return urls.Prepend(url).Aggregate(CombineUrl);
		}
		
		private class QueryParameterReplaceSettings
		{
			public QueryParameterReplaceSettings(string parameterName, string parameterNewValue)
			{
				ParameterName = parameterName;
				ParameterNewValue = parameterNewValue;
			}

			public string ParameterName { get; }
			public string ParameterNewValue { get; }
		}

		private class UriReplaceSettings
		{
			public UriReplaceSettings(string absolutePathMarker, IEnumerable<QueryParameterReplaceSettings> queryParamsReplaceSettings)
			{
				AbsolutePathMarker = absolutePathMarker;
				QueryParamsReplaceSettings = queryParamsReplaceSettings;
			}

			public string AbsolutePathMarker { get; }
			public IEnumerable<QueryParameterReplaceSettings> QueryParamsReplaceSettings { get; }
		}
	}
}
