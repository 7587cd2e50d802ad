/*
 * Turns objects into JSON text and back, mostly through DataContractJsonSerializer from strings,
 * byte arrays or streams, with a few Newtonsoft.Json paths. The two engines follow different
 * attribute and naming rules, so text written by one engine should be read by the same one. ToJson
 * with a size limit writes into LimitedStream and returns whatever fit. CollectionToJson lets each
 * item write itself into one JSON array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace jalneLio.Common
{
	public static class JsonExtensions
	{
		/// <summary>
		/// Reads the whole file and deserializes it with Newtonsoft.Json, unlike the FromJson
		/// overloads.
		/// </summary>
		public static T DeserializeFromFile<T>(this string jsonFilePath)
		{
			using (var sr = new StreamReader(jsonFilePath))
			{
				var jsonContent = sr.ReadToEnd();
				var result = JsonConvert.DeserializeObject<T>(jsonContent);
				sr.Close();
				return result;
			}
		}

		public static T FromJson<T>(this string str)
		{
			var ser = new DataContractJsonSerializer(typeof(T));
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
			{
				return (T)ser.ReadObject(stream);
			}
		}

		public static T FromJson<T>(this byte[] data)
		{
			var ser = new DataContractJsonSerializer(typeof(T));
			using (var stream = new MemoryStream(data))
			{
				return (T)ser.ReadObject(stream);
			}
		}

		/// <summary>
		/// Reads from the stream's current position and leaves the stream open.
		/// </summary>
		public static T FromJson<T>(this Stream stream)
		{
			var ser = new DataContractJsonSerializer(typeof(T));
			return (T)ser.ReadObject(stream);
		}

		/// <summary>
		/// Only cast and serialization errors become default; any other exception still propagates
		/// to the caller.
		/// </summary>
		public static T FromJsonOrDefault<T>(this string str)
		{
			try
			{
				var ser = new DataContractJsonSerializer(typeof(T));
				using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
				{
					return (T)ser.ReadObject(stream);
				}
			}
			catch (Exception e) when (e is InvalidCastException || e is System.Runtime.Serialization.SerializationException)
			{
				return default;
			}
		}

		public static T FromJsonOrDefault<T>(this string str, T defaultValue)
		{
			try
			{
				var ser = new DataContractJsonSerializer(typeof(T));
				using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
				{
					return (T)ser.ReadObject(stream);
				}
			}
			catch (Exception e) when (e is InvalidCastException || e is System.Runtime.Serialization.SerializationException)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// A null input returns null instead of reaching obj.GetType() in ToJson.
		/// </summary>
		public static string ToJsonOrNull(this object obj)
		{
			if (obj == null)
			{
				return null;
			}
			return obj.ToJson();
		}

		/// <summary>
		/// Serializes by the runtime type, not the static one; knownTypes lists extra types the
		/// serializer may meet in members declared as a base type. StreamReader reads the output
		/// back using its default UTF-8 detection.
		/// </summary>
		public static string ToJson(this object obj, IEnumerable<Type> knownTypes = null)
		{
			var ser = new DataContractJsonSerializer(obj.GetType(), knownTypes);
			using (var stream = new MemoryStream())
			{
				ser.WriteObject(stream, obj);
				stream.Seek(0, SeekOrigin.Begin);
				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// When the output grows past maxSize, LimitedStream throws and the catch discards the
		/// exception. The result is the JSON written up to that point, which may stop mid-value and
		/// fail to parse.
		/// </summary>
		public static string ToJson(this object obj, int maxSize, IEnumerable<Type> knownTypes = null)
		{
			var ser = new DataContractJsonSerializer(obj.GetType(), knownTypes);
			using (var stream = new LimitedStream(maxSize))
			{
				try
				{
					ser.WriteObject(stream, obj);
				}
				catch (LimitedStreamException)
				{
					// ignored
				}
				// The rewind runs in both outcomes so the reader sees the whole buffer.
				stream.Seek(0, SeekOrigin.Begin);
				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}

		public static string ToJsonNewtonsoft(this object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		/// <summary>
		/// Returns default only for Newtonsoft.Json's JsonException family; other exceptions
		/// propagate.
		/// </summary>
		public static T FromJsonNewtonsoftOrDefault<T>(this string str)
		{
            try
            {
				return JsonConvert.DeserializeObject<T>(str);
			}
            catch (JsonException)
            {
				return default;
            }
		}

		/// <summary>
		/// Сериализует коллекцию, реализующую <see cref="IJsonManuallySerialized" />, в json-массив
		/// </summary>
		public static string CollectionToJson<T>(ICollection<T> content)
			where T : IJsonManuallySerialized
		{
			// The StringWriter is read only after the JsonTextWriter is disposed, which flushes
			// any buffered output into it.
			var sw = new StringWriter();
			using (var jsonTextWriter = new JsonTextWriter(sw))
			{
				jsonTextWriter.WriteJsonArray(content);
			}

			return sw.ToString();
		}

		/// <summary>
		/// Wraps the items in [ and ]; each item must write one complete JSON value.
		/// </summary>
		private static void WriteJsonArray<T>(this JsonTextWriter writer, ICollection<T> content)
			where T : IJsonManuallySerialized
		{
			writer.WriteStartArray();
			foreach (var item in content)
			{
				item.WriteJsonToWriter(writer);
			}
			writer.WriteEndArray();
		}
	}
}
