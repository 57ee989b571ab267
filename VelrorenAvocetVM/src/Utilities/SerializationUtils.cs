using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using System.Collections.Generic;
using Velroren.AvocetVM.Serialization;

namespace Velroren.AvocetVM.Utilities
{
    public static class SerializationUtils
    {
		private static DataContractSerializerCache _dataContractSerializerCache = new DataContractSerializerCache();
        private static Type[] _xmlSerializerTypes = new Type[] { typeof(CodeListRequest), typeof(List<CodeListRequest>), typeof(NameValuePair), typeof(List<NameValuePair>), typeof(List<string>) };
        private static readonly Dictionary<Type, XmlSerializer> _xmlSerializerCache = new Dictionary<Type, XmlSerializer>();

        private static XmlSerializer GetXmlSerializer(Type type)
        {
            lock (_xmlSerializerCache)
            {
                XmlSerializer serializer;
                if (!_xmlSerializerCache.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type, _xmlSerializerTypes);
                    _xmlSerializerCache[type] = serializer;
                }
                return serializer;
            }
        }

        public static void SerializeToFile<T>(T value, string fileName, bool compressFile = false)
            where T : class
        {
            compressFile = true; // always compress, don't remove param since it's in a lot of places

            var formatter = new BinaryFormatter();
            StorageUtils.SaveFile(fileName, stream =>
            {
				try
				{
                    if (compressFile)
                    {
                        using (var memStream = new MemoryStream())
                        {
                            formatter.Serialize(memStream, value);
                            memStream.Position = 0;
                            using (var cs = new DeflateStream(stream, CompressionMode.Compress))
                            {
                                memStream.CopyTo(cs);
                            }
                        }
                    }
                    else
                    {
                        formatter.Serialize(stream, value);
                    }
				}
				catch (Exception e)
				{
					throw e;
				}
            });
        }


        public static T DeserializeFromFile<T>(string fileName, bool decompressFile = false)
            where T : class
        {
            decompressFile = true; // always compress, don't remove param since it's in a lot of places

            T results = null;
            var formatter = new BinaryFormatter();
            StorageUtils.LoadFile(fileName, stream =>
            {
				try
				{
                    if (decompressFile)
                    {
                        using (var memStream = new MemoryStream())
                        {
                            using (var cs = new DeflateStream(stream, CompressionMode.Decompress))
                            {
                                cs.CopyTo(memStream);
                                memStream.Position = 0;

                                results = (T)formatter.Deserialize(memStream);
                            }
                        }
                    }
                    else
                    {
                        results = (T)formatter.Deserialize(stream);
                    }
				}
				catch (Exception e)
				{
					throw e;
				}
			});
            return results;
        }

		#region "Async Versions"

		/// <summary>
		/// Task oriented method should result in less blocking than previous single-threaded version
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="tItem"></param>
		/// <param name="stream"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		public static Task SerializeToStream<T>(T tItem, Stream stream, SerializationTypeEnum serializationTypeEnum)
		{
			return Task.Factory.StartNew(() =>
			{
				switch (serializationTypeEnum)
				{
					case SerializationTypeEnum.Default:
					case SerializationTypeEnum.Xml:
						DataContractSerializer serializer = new DataContractSerializer(typeof(T));
						serializer.WriteObject(stream, tItem);
						break;

					case SerializationTypeEnum.Json:
						DataContractJsonSerializer jsonserializer = new DataContractJsonSerializer(typeof(T));
						jsonserializer.WriteObject(stream, tItem);
						break;
				}
			}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
		}


		/// <summary>
		/// Asynchronous version which doesn't block and yields a task
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="tItem"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		public static Task<string> SerializeToStringAsync<T>(this T tItem, SerializationTypeEnum serializationTypeEnum)
		{
			return Task.Factory.StartNew(() =>
				{
					return _SerializeToString(tItem, serializationTypeEnum);
				}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
		}


		/// <summary>
		/// Prefer SeriazeToStringAsync which returns immediately and has no blocking
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="tItem"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		public static string SerializeToString<T>(T tItem, SerializationTypeEnum serializationTypeEnum)
		{
			return _SerializeToString(tItem, serializationTypeEnum);
		}


		/// <summary>
		/// Common code for sync and async version, don't call directly
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="tItem"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		private static string _SerializeToString<T>(T tItem, SerializationTypeEnum serializationTypeEnum)
		{
			string json = "";
			switch (serializationTypeEnum)
			{
				case SerializationTypeEnum.Default:
				case SerializationTypeEnum.Xml:
					var serializer = new DataContractSerializer(typeof(T));
					using (var memoryStream = new MemoryStream())
					{
						serializer.WriteObject(memoryStream, tItem);
						memoryStream.Position = 0;
						json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, Convert.ToInt32(memoryStream.Length)); // Much faster than StreamReader
					}

					break;

				case SerializationTypeEnum.Json:
					var jsonserializer = _dataContractSerializerCache[typeof(T)];
					using (var memoryStream = new MemoryStream())
					{
						jsonserializer.WriteObject(memoryStream, tItem);
						memoryStream.Position = 0;
						json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, Convert.ToInt32(memoryStream.Length)); // Much faster than StreamReader
					}

					break;
			}

			return json;
		}



		/// <summary>
		/// Serializes an object to a string based on a serializer (Json, Concrete, etc)
		/// </summary>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="value"></param>
		/// <param name="serializer"></param>
		/// <returns></returns>
		public static string SerializeToString<TValue>(TValue value, ISerializer serializer)
		{
			try
			{
				using (var memoryStream = new MemoryStream())
				{
					serializer.SerializeToStream(memoryStream, value, typeof(TValue));

					byte[] result = memoryStream.ToArray();
					return Encoding.UTF8.GetString(result, 0, result.Length); // Much faster than StreamReader
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}


		/// <summary>
		/// Deserializes an object from a string based on a serializer (Json, Concrete, etc)
		/// </summary>
		/// <typeparam name="TValue"></typeparam>
		/// <param name="str"></param>
		/// <param name="serializer"></param>
		/// <returns></returns>
		public static TValue DeserializeFromString<TValue>(string str, ISerializer serializer)
		{
			TValue result;
			try
			{
				using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(str)))
				{
					result = (TValue)serializer.DeserializeFromStream(memoryStream, typeof(TValue));
					
					return result;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}



		/// <summary>
		/// Asynchronous version of the below method
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="stream"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		public static Task<T> DeserializeFromStream<T>(Stream stream, SerializationTypeEnum serializationTypeEnum) where T : class
		{
			return Task.Factory.StartNew(() =>
			{
				return _DeserializeFromStream<T>(stream, serializationTypeEnum);
			}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
		}

        /// <summary>
        /// Returns the object from a string
        /// </summary>
        /// <param name="item"></param>
        /// <param name="serializationTypeEnum"></param>
        public static Task<T> DeserializeFromStringAsync<T>(this string item, SerializationTypeEnum serializationTypeEnum) where T : class
        {
            return Task.Factory.StartNew(() =>
            {
                return _DeserializeFromString<T>(item, serializationTypeEnum);
            }, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
        }


		/// <summary>
		/// Returns the object from a string
		/// </summary>
		/// <param name="item"></param>
		/// <param name="serializationTypeEnum"></param>
		public static T DeserializeFromString<T>(string item, SerializationTypeEnum serializationTypeEnum) where T : class
		{
			return _DeserializeFromString<T>(item, serializationTypeEnum);
		}
		

		/// <summary>
		/// Common method for Async methods (don't call directly)
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="item"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		private static T _DeserializeFromString<T>(string item, SerializationTypeEnum serializationTypeEnum) where T : class
		{
			T value = null;
			switch (serializationTypeEnum)
			{
				case SerializationTypeEnum.Default:
				case SerializationTypeEnum.Xml:
					using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(item)))
					{
						var serializer = new DataContractSerializer(typeof(T));
						value = serializer.ReadObject(memoryStream) as T;
					}
					break;

				case SerializationTypeEnum.Json:
					using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(item)))
					{
						var serializer = new DataContractJsonSerializer(typeof(T));
						value = serializer.ReadObject(memoryStream) as T;
					}
					break;
			}

			return value;
		}



		/// <summary>
		/// Common method for Async methods (don't call directly)
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="stream"></param>
		/// <param name="serializationTypeEnum"></param>
		/// <returns></returns>
		private static T _DeserializeFromStream<T>(Stream stream, SerializationTypeEnum serializationTypeEnum) where T : class
		{
			T value = null;
			switch (serializationTypeEnum)
			{
				case SerializationTypeEnum.Default:
				case SerializationTypeEnum.Xml:
					var serializer = new DataContractSerializer(typeof(T));
					value = serializer.ReadObject(stream) as T;
					break;

				case SerializationTypeEnum.Json:
					var jsonserializer = new DataContractJsonSerializer(typeof(T));
					value = jsonserializer.ReadObject(stream) as T;
					break;
			}

			return value;
		}


		/// <summary>
		/// Async version
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static Task<string> SerializeObjectToStringViaXmlSerializer(Object obj)
		{
			return Task.Factory.StartNew(() =>
				{
					try
					{
						var serializer = GetXmlSerializer(obj.GetType());
						using (Utf8StringWriter textWriter = new Utf8StringWriter())
						{
							serializer.Serialize(textWriter, obj);
							return textWriter.ToString();
						}
					}
					catch (Exception)
					{
						return null;
					}
				}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
        }


		/// <summary>
		/// Asynchronous version of the below method, returns a task
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static Task SerializeObjectToStreamViaXmlSerializer(object obj, Stream stream)
		{
			return Task.Factory.StartNew(() =>
				{
					try
					{
						var serializer = GetXmlSerializer(obj.GetType());
						using (var textWriter = new StreamWriter(stream, Encoding.UTF8))
						{
							serializer.Serialize(textWriter, obj);
							return textWriter.ToString();
						}
					}
					catch (Exception)
					{
						return null;
					}
				}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
		}


		/// <summary>
		/// Async version of below method
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="xmlStream"></param>
		/// <returns></returns>
		public static Task<T> DeserializeObjectFromStreamViaXmlSerializer<T>(System.IO.Stream xmlStream) where T : class, new()
		{
			return Task.Factory.StartNew(() =>
				{
					XmlSerializer serializer = GetXmlSerializer(new T().GetType());
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.IgnoreWhitespace = true;
					settings.XmlResolver = null;
					settings.DtdProcessing = DtdProcessing.Prohibit;
					using (StreamReader textReader = new StreamReader(xmlStream))
					{
						using (var xmlReader = XmlReader.Create(textReader, settings))
						{
							try
							{
								return (T)serializer.Deserialize(xmlReader);
							}
							catch
							{
								return (T)null;
							}
						}
					}
				}, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
		}
		#endregion
	}
}
