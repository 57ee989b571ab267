/*
 * Holds one queued save as a SQLite row: the screen item it belongs to, its context as JSON bytes
 * and its invoker parameters serialized into Data. The Timestamp, taken in UTC ticks, serves as
 * the row's primary key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;
using Newtonsoft.Json;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Utilities.JSON;
using SQLite;

namespace Velroren.AvocetVM.Client.Mobile.Offline
{
	public class OfflineTransaction
	{
		/// <summary>
		/// As a unique key, two rows stamped in the same tick can't both be inserted, and
		/// UpdateTimestamp gives a row a new identity.
		/// </summary>
		[PrimaryKey]
		[Indexed(Name = "Timestamp", Order = 1, Unique = true)]
		public long Timestamp { get; set; }

		[Column("ScreenId")]
		public string ScreenId { get; set; }

		[Column("ItemId")]
		public string ItemId { get; set; }

		[Column("StopId")]
		public string StopId { get; set; }

		[Column("ScreenType")]
		public string ScreenType { get; set; }

		[Column("Context")]
		public byte[] TransactionContext { get; set; }

		[Column("Data")]
		public byte[] Data { get; set; }

		/// <summary>
		/// sqlite-net uses this constructor when it reads rows back from the table.
		/// </summary>
		public OfflineTransaction()
		{
		}

		public OfflineTransaction(string screenId, string itemId, string stopId, string screenType, OfflineTransactionContext transactionContext, List<InvokerParameter> parameters)
		{
			ScreenId = screenId;
			ItemId = itemId;
			StopId = stopId;
			ScreenType = screenType;
			TransactionContext = JSONUtils.ToJsonArray<OfflineTransactionContext>(transactionContext);
			UpdateTimestamp();
			WriteParameters(parameters);
		}

		public void UpdateTimestamp()
		{
			Timestamp = DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// Serializes the list with the Avocet JSON content type; ReadParameters reads it back in
		/// the same format.
		/// </summary>
		public void WriteParameters(List<InvokerParameter> value)
		{
			try
			{
				var serializer = new NewtonsoftJsonSerializer(new ContentType(Constants.AvocetJsonContentType));

				var memoryStream = new MemoryStream();

				serializer.SerializeToStream(memoryStream, value, typeof(List<InvokerParameter>));

				Data = memoryStream.ToArray();

				memoryStream.Close();
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		public List<InvokerParameter> ReadParameters()
		{
			try
			{
				var serializer = new NewtonsoftJsonSerializer(new ContentType(Constants.AvocetJsonContentType));

				// Data must already be set, since MemoryStream throws on a null buffer.
				var memoryStream = new MemoryStream(Data);

				var returnObject = (List<InvokerParameter>)serializer.DeserializeFromStream(memoryStream, typeof(List<InvokerParameter>));

				memoryStream.Close();

				return returnObject;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
