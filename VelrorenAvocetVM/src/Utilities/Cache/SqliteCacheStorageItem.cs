/*
 * Holds one cached value as a row keyed by an integer hash, with the value stored as a JSON byte
 * array. Write serializes into Data and Read deserializes Data back to TValue, both using the
 * Avocet JSON content type.
 */
namespace Velroren.AvocetVM.Utilities.Cache
{
	using Velroren.AvocetVM.Serialization;
	using System;
	using System.IO;
	using System.Net.Mime;
	using SQLite;

	public class SqliteCacheStorageItem<TValue>
	{
		/// <summary>
		/// The storage sets this to the key text's hash, so it is unique per key text.
		/// </summary>
		[PrimaryKey]
		public int Hash { get; set; }

		public byte[] Data { get; set; }

		public SqliteCacheStorageItem()
		{
		}

		public SqliteCacheStorageItem(int key, TValue value)
		{
			Hash = key;

			Write(value);
		}

		public void Write(TValue value)
		{
			try
			{
				// A new serializer is built on each call, and Read must use the same content type
				// to restore the value.
				var serializer = new NewtonsoftJsonSerializer(new ContentType(Constants.AvocetJsonContentType));

				var memoryStream = new MemoryStream();

				serializer.SerializeToStream(memoryStream, value, typeof(TValue));

				Data = memoryStream.ToArray();

				memoryStream.Close();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public TValue Read()
		{
			try
			{
				var deserializer = new NewtonsoftJsonSerializer(new ContentType(Constants.AvocetJsonContentType));

				var memoryStream = new MemoryStream(Data);

				var val = (TValue)deserializer.DeserializeFromStream(memoryStream, typeof(TValue));

				memoryStream.Close();

				return val;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
