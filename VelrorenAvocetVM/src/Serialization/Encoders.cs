/*
 * Turns request arguments into byte buffers. PostBodyParamsEncoder and FormsParamsEncoder expect a
 * Dictionary<string, object> and return an empty array for anything else. The first writes
 * URL-encoded key=value pairs; the second writes multipart parts whose bodies come from the
 * serializer. RawBinaryParamsEncoder serializes the whole argument as one body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Velroren.AvocetVM.ItemCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.Web;

namespace Velroren.AvocetVM.Serialization
{
    public class PostBodyParamsEncoder : IClientParameterEncoder
    {
        public byte[] EncodeToBuffer(object args, ISerializer serializer)
        {
            byte[] retBuffer = new byte[0];
            Dictionary<string, object> dict = args as Dictionary<string, object>;
            if (dict != null)
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamWriter ws = new StreamWriter(ms))
                    {
                        bool isFirst = true;
                        foreach (KeyValuePair<string, object> item in dict)
                        {
                            // '&' goes before every pair but the first, so three entries give two
                            // separators. Keys are written unchanged, and only values pass through
                            // EncodeParameter and UrlEncode.
                            if (isFirst)
                                isFirst = false;
                            else
                                ws.Write("&");
                            ws.Write(item.Key);
                            ws.Write("=");
                            ws.Write(WebUtility.UrlEncode(ServiceRequestCache.EncodeParameter(serializer, item.Value)));
                        }
                    }

                    // This runs after the writer's using block, so its buffered text has been
                    // flushed; MemoryStream.ToArray still works after the stream is closed.
                    retBuffer = ms.ToArray();
                }

            return retBuffer;
        }
    }
    /// <summary>
    /// Builds multipart form-data with a fresh random boundary per call. A closing "--boundary--"
    /// line ends the body.
    /// </summary>
    public class FormsParamsEncoder : IClientParameterEncoder
    {
        public byte[] EncodeToBuffer(object args, ISerializer serializer)
        {
            byte[] retBuffer = new byte[0];
            string boundary = "------------------------AvocetServiceClientBoundary" + Guid.NewGuid().ToString("N");
            string newLine = Environment.NewLine;

            string headers = "--" + boundary + newLine +
                        "Content-Disposition: form-data; name=\"{0}\"" + newLine + newLine;

            Dictionary<string, object> dict = args as Dictionary<string, object>;
            if (dict != null)
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamWriter ws = new StreamWriter(ms))
                    {
                        foreach (KeyValuePair<string, object> item in dict)
                        {
                            string headerString = string.Format(headers, item.Key, item.Value);
                            ws.Write(headerString);
                            using (MemoryStream entryMs = new MemoryStream())
                            {
                                // item.Value must be non-null, because its runtime type is passed
                                // to the serializer.
                                serializer.SerializeToStream(entryMs, item.Value, item.Value.GetType());
                                // The writer buffers the part header, so it must be flushed before
                                // the payload bytes are copied straight into ms; otherwise the
                                // payload would land before its header.
                                ws.Flush();
                                entryMs.WriteTo(ms);
                            }
                            ws.Write(newLine);
                        }
                        ws.Write("--" + boundary + "--" + newLine);
                    }

                    retBuffer = ms.ToArray();
                }

            return retBuffer;
        }
    }
    public class RawBinaryParamsEncoder : IClientParameterEncoder
    {
        public byte[] EncodeToBuffer(object args, ISerializer serializer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // args must be non-null; its runtime type, not object, is passed to the
                // serializer.
                serializer.SerializeToStream(ms, args, args.GetType());
                return ms.ToArray();
            }
        }
    }
}
