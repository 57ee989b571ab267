/*
 * Helpers that copy HTTP request parameters from a JSON body, a name-value collection or a raw
 * input stream into one shared dictionary, and that split a Basic authorization header. The
 * dictionary fills in call order: the first two helpers overwrite existing keys, while
 * GetParamsFromInputStream adds only keys not already present.
 */
using Velroren.AvocetVM.Utilities;
using System.IO;
using System.Collections.Generic;
using System;

using System.Collections.Specialized;
using Newtonsoft.Json;
using System.Net.Mime;

namespace Velroren.AvocetVM.Web.Utils
{
	public static class WebUtils
	{
		/// <summary>
		/// Only the exact content type application/json is read; anything else, including a type
		/// with a charset suffix, leaves toDict untouched. Disposing the reader also closes the
		/// stream.
		/// </summary>
		public static void GetParams(Stream stream, string contentType, int contentLength, Dictionary<string, object> toDict)
		{
			if (toDict == null)
				throw new ArgumentException("Missing parameter 'toDict' or it is null in WebUtils.GetParams(Stream stream, string contentType, int contentLength, Dictionary<string, object> toDict)");

			stream.Position = 0;
			using (StreamReader sr = new StreamReader(stream))
			{
				if (contentType == "application/json")
				{
					var dictFromStream = JsonConvert.DeserializeObject<Dictionary<string, object>>(sr.ReadToEnd());

					foreach (var kv in dictFromStream)
					{
						toDict[kv.Key] = kv.Value;
					}
				}
			}
		}

		public static void GetParams(NameValueCollection col, Dictionary<string, object> toDict)
		{
			if (toDict == null)
				throw new ArgumentException("Missing parameter 'toDict' or it is null in GetParams(NameValueCollection col, Dictionary<string, string> toDict)");

			foreach (string key in col.AllKeys)
			{
				toDict[key] = col[key];
			}
		}

		public static void GetParamsFromInputStream(Stream inputStream, string format, Dictionary<string, object> toDict)
		{
			// Get parameters from InputStream and Form (they can be mixed!)
			if (inputStream.Length > 0)
			{
				// The format string is parsed as a MIME content type outside the try blocks, so an
				// invalid format throws here.
				var Serializer = new Velroren.AvocetVM.Serialization.NewtonsoftJsonSerializer(new ContentType(format));

				inputStream.Position = 0;
				Dictionary<string, object> dict = null;
				try
				{
					// Try with deserializer
					inputStream.Position = 0;
					// Two attempts run in turn, first the serializer and then plain Json.NET over
					// the UTF-8 text; if both fail, for example on a URL-encoded body, dict stays
					// null and nothing is added.
					dict = Serializer.DeserializeFromStream(inputStream, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
				}
				catch
				{
					try
					{
						// Try deserializing JSON directly
						inputStream.Position = 0;
						string result = string.Empty;
						using (var reader = new StreamReader(inputStream, System.Text.Encoding.UTF8))
						{
							result = reader.ReadToEnd();
						}
						dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
					}
					catch
					{
						// No need to raise an exception. In allowUrlEncoded format, deserialization will not work.
					}
				}
				if (dict != null)
				{
					foreach (var pair in dict)
					{
						// We take the keys and values from the body and add them in corresponding requestParameters if they are not already present
						if (!toDict.ContainsKey(pair.Key))
						{
							toDict[pair.Key] = pair.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// A header that does not start with Basic returns null; malformed Base64 after the prefix
		/// makes Convert.FromBase64String throw a FormatException.
		/// </summary>
		public static string[] ParseAuthHeader(string authHeader)
		{
			if (authHeader == null || authHeader.Length == 0 || !authHeader.StartsWith("Basic"))
				return null;

			// Remove Basic Prefix
			string base64Credentials = authHeader.Substring("Basic ".Length);

			// Decode
			string credentialsString = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(base64Credentials));

			// Split
			string[] credentials = credentialsString.Split(new[] { ':' }, 2);
			// The split is capped at two parts so a password may contain colons: user:pa:ss gives
			// user and pa:ss. A missing colon or an empty user or password returns null.
			if (credentials.Length != 2 || string.IsNullOrEmpty(credentials[0]) || string.IsNullOrEmpty(credentials[1]))
			{
				return null;
			}

			return credentials;
		}
	}
}
