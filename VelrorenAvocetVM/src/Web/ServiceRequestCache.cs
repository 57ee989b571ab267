using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.BusinessInvoker;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Web
{
    /// <summary>
    /// DataCache that uses a remote system to fetch data
    /// </summary>
    public static class ServiceRequestCache
    {
        /// <summary>
        /// Global default configuration. Every Request and RequestAsync overload falls back to it
        /// when no config is passed, so until it is set those calls hand null to the request
        /// objects.
        /// </summary>
        private static ServiceRequestConfig _config;
        /// <summary>
        /// Configuration of how to communicate with remote service
        /// </summary>
        public static ServiceRequestConfig Config
        {
            get { return _config; }
            set { _config = value; }
        }

        /// <summary>
        /// Object defining how to communicate with remote service
        /// </summary>
        public static WebApiClient WebApiClient { get; set; }

        private static ServiceRequestConfig _blInvokeConfig;
        /// <summary>
        /// Configuration of how to communicate with remote service
        /// </summary>
        public static ServiceRequestConfig BlInvokeConfig
        {
            // Built lazily: it stays null while Config is null, and otherwise becomes a copy of
            // Config that differs only in its encoders.
            get
            {
                if ((_blInvokeConfig == null) && (_config != null))
                {
                    // The clone is taken once, at the first read after Config is set. Later
                    // changes to Config do not reach it, which is why the login methods write the
                    // auth header, token and credentials flag to both objects.
                    _blInvokeConfig = _config.Clone();
                    // Only encoding is swapped here: a Newtonsoft JSON serializer with raw binary
                    // parameter and response coding. Everything else comes from the cloned Config.
                    _blInvokeConfig.Serializer = new NewtonsoftJsonSerializer();
                    _blInvokeConfig.ParamEncoder = new RawBinaryParamsEncoder();
                    _blInvokeConfig.ResponseDecoder = new RawBinaryResponseDecoder();
                }
                return _blInvokeConfig;
            }
            // Assigning null makes the next read clone Config again.
            set { _blInvokeConfig = value; }
        }

        /// <summary>
        /// Issue a remote request, which goes through the listed steps:
        /// 1) serialize the input argument object as defined by the argument encoder (set by Config.ArgumentEncoder)
        /// 2) make the call with the configuration defined by the parameter 'config'
        /// 3) read the stream of data (often binary) that is returned
        /// 4) deserialize the stream by the data decoder stored in this ReturnValue instance (set by Config.DataDecoder)
        /// </summary>
        /// <param name="url">url with encoded parameters</param>
        /// <param name="args">argument to encode and send with the request (can be null)</param>
        /// <param name="config">configuration that will override the global configuration (can be null)</param>
        /// <returns></returns>
        public static T Request<T>(string url, object args = null, ServiceRequestConfig config = null)
        {
            // A null config means the global Config, not BlInvokeConfig.
            if (config == null)
                config = _config;

            ServiceRequestWithReturnValue<T> serviceRequestWithReturnValue = new ServiceRequestWithReturnValue<T>(config);

            return serviceRequestWithReturnValue.Call(url, args);
        }

        /// <summary>
        /// Issue a remote request, which goes through the listed steps:
        /// 1) serialize the input argument object as defined by the argument encoder (set by Config.ArgumentEncoder)
        /// 2) make the call with the configuration defined by the parameter 'config'
        /// 3) read the stream of data (often binary) that is returned
        /// 4) deserialize the stream by the data decoder stored in this ReturnValue instance (set by Config.DataDecoder)
        /// </summary>
        /// <param name="url">url with encoded parameters</param>
        /// <param name="args">argument to encode and send with the request (can be null)</param>
        /// <param name="config">configuration that will override the global configuration (can be null)</param>
        /// <returns></returns>
        public static void Request(string url, object args = null, ServiceRequestConfig config = null)
        {
            if (config == null)
                config = _config;

            ServiceRequestWithoutReturnValue serviceRequestWithoutReturnValue = new ServiceRequestWithoutReturnValue (config);

            serviceRequestWithoutReturnValue.Call(url, args);
        }

        /// <summary>
        /// Gets the applications.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns></returns>
        public static List<ApplicationDef> GetApplications(ServiceRequestConfig config = null)
        {
            if (config == null)
                config = Config;

            return Request<List<ApplicationDef>>("get-applications", null, config);

        }

        /// <summary>
        /// Logins the password.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="pass">The pass.</param>
        /// <param name="config">The configuration.</param>
        public static void LoginPassword(string user, string pass, ServiceRequestConfig config = null)
        {
            // The header returned by the server is stored on Config first and then copied, because
            // BlInvokeConfig is a separate object. If this read creates the clone, the clone
            // already holds the header.
            Config.VmAuthHeader = Request<string>("try-loginWeb", 
                To.Dict(new { Config.AppId, user, pass }), config);
            BlInvokeConfig.VmAuthHeader = Config.VmAuthHeader;
        }

        /// <summary>
        /// Logins the adal.
        /// </summary>
        /// <param name="adalToken">The adal token.</param>
        /// <param name="config">The configuration.</param>
        public static void LoginAdal(string adalToken = null, ServiceRequestConfig config = null)
        {
            // A null or empty token keeps the token stored earlier on Config, and that stored
            // token is what gets sent.
            if (!string.IsNullOrEmpty(adalToken))
            {
                Config.AdalToken = adalToken;
                BlInvokeConfig.AdalToken = adalToken;
            }
            // Assignment runs right to left, so Config receives the returned header first and
            // BlInvokeConfig second.
            BlInvokeConfig.VmAuthHeader = Config.VmAuthHeader = Request<string>("try-loginAdalNative",To.Dict(new { Config.AppId, Config.AdalToken }), config);
        }

        /// <summary>
        /// Logins the windows.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public static void LoginWindows(ServiceRequestConfig config = null)
        {
            if (config == null)
                config = Config;
            // Set on both shared configurations before the request is made. A config passed in by
            // the caller is not changed, so it must carry its own setting.
            BlInvokeConfig.UseDefaultCredentials = Config.UseDefaultCredentials = true;

            BlInvokeConfig.VmAuthHeader = Config.VmAuthHeader = Request<string>("try-loginWindows", To.Dict(new Func<object,object>((appI)=>Config.AppId)), config);
        }

        /// <summary>
        /// Business the invoker request.
        /// </summary>
        /// <param name="params">The parameters.</param>
        /// <param name="config">The configuration.</param>
        /// <returns></returns>
        public static List<InvokerReturn> BusinessInvokerRequest(List<InvokerParameter> @params, ServiceRequestConfig config = null)
        {
            // Built fresh on every call. The app id comes from DataConfig rather than
            // Config.AppId.
            var invokerContext = new InvokerContext() { ClientType = ClientTypeEnum.Web, CurrentCulture = Utilities.ThreadUtils.CurrentCulture.Name, AppId = DataConfig.AppId };
            // By default, business calls use BlInvokeConfig with its raw binary encoding. That is
            // null while Config is unset.
            if (config == null)
                config = BlInvokeConfig;
            return Request<List<InvokerReturn>>(
                    "bl-invoke", new InvokerObject() { InvokerContext = invokerContext, Params = @params }, config);
        }

        #region Async methods
        /// <summary>
        /// Issue a remote request, which goes through the listed steps:
        /// 1) serialize the input argument object as defined by the argument encoder (set by Config.ArgumentEncoder)
        /// 2) make the call with the configuration defined by the parameter 'config'
        /// 3) read the stream of data (often binary) that is returned
        /// 4) deserialize the stream by the data decoder stored in this ReturnValue instance (set by Config.DataDecoder)
        /// </summary>
        /// <param name="url">url with encoded parameters</param>
        /// <param name="args">argument to encode and send with the request (can be null)</param>
        /// <param name="config">configuration that will override the global configuration (can be null)</param>
        /// <returns></returns>
        public static async Task<T> RequestAsync<T>(string url, object args = null, ServiceRequestConfig config = null)
        {
            if (config == null)
                config = _config;

            ServiceRequestWithReturnValue<T> serviceRequestWithReturnValue = new ServiceRequestWithReturnValue<T>(config);

            return await serviceRequestWithReturnValue.CallAsync(url, args);
        }

        /// <summary>
        /// Issue a remote request, which goes through the listed steps:
        /// 1) serialize the input argument object as defined by the argument encoder (set by Config.ArgumentEncoder)
        /// 2) make the call with the configuration defined by the parameter 'config'
        /// 3) read the stream of data (often binary) that is returned
        /// 4) deserialize the stream by the data decoder stored in this ReturnValue instance (set by Config.DataDecoder)
        /// </summary>
        /// <param name="url">url with encoded parameters</param>
        /// <param name="args">argument to encode and send with the request (can be null)</param>
        /// <param name="config">configuration that will override the global configuration (can be null)</param>
        /// <returns></returns>
        public static async Task RequestAsync(string url, object args = null, ServiceRequestConfig config = null)
        {
            if (config == null)
                config = _config;

            ServiceRequestWithoutReturnValue serviceRequestWithoutReturnValue = new ServiceRequestWithoutReturnValue (config);

            await serviceRequestWithoutReturnValue.CallAsync(url, args);
        }

        /// <summary>
        /// Gets the applications.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns></returns>
        public static async Task<List<ApplicationDef>> GetApplicationsAsync(ServiceRequestConfig config = null)
        {
            return await RequestAsync<List<ApplicationDef>>("get-applications", null, config);
        }

        /// <summary>
        /// Logins the password.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="pass">The pass.</param>
        /// <param name="config">The configuration.</param>
        public static async Task<bool> LoginPasswordAsync(string user, string pass, ServiceRequestConfig config = null)
        {
            BlInvokeConfig.VmAuthHeader = Config.VmAuthHeader = await RequestAsync<string>("try-loginWeb",
                To.Dict(new { Config.AppId, user, pass }), config);
            // Always true once the awaited request returns. It carries no other login outcome.
            return true;
        }

        /// <summary>
        /// Logins the adal.
        /// </summary>
        /// <param name="adalToken">The adal token.</param>
        /// <param name="config">The configuration.</param>
        public static async Task<bool> LoginAdalAsync(string adalToken = null, ServiceRequestConfig config = null)
        {
            if (!string.IsNullOrEmpty(adalToken))
            {
                // As in LoginAdal, an empty token keeps the one already stored.
                Config.AdalToken = BlInvokeConfig.AdalToken = adalToken;
            }
            BlInvokeConfig.VmAuthHeader = Config.VmAuthHeader = await RequestAsync<string>("try-loginAdalNative", To.Dict(new { Config.AppId, Config.AdalToken }), config);
            return true;
        }

        /// <summary>
        /// Logins the windows.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public static async Task LoginWindowsAsync(ServiceRequestConfig config = null)
        {
            if (config == null)
                config = Config;
            BlInvokeConfig.UseDefaultCredentials = Config.UseDefaultCredentials = true;

            BlInvokeConfig.VmAuthHeader = Config.VmAuthHeader = await RequestAsync<string>("try-loginWindows", To.Dict(new Func<object,object>((appI)=>Config.AppId)), config);
        }

        /// <summary>
        /// Business the invoker request.
        /// </summary>
        /// <param name="params">The parameters.</param>
        /// <param name="config">The configuration.</param>
        /// <returns></returns>
        public static async Task<List<InvokerReturn>> BusinessInvokerRequestAsync(List<InvokerParameter> @params, ServiceRequestConfig config = null)
        {
            var invokerContext = new InvokerContext() { ClientType = ClientTypeEnum.Web, CurrentCulture = Utilities.ThreadUtils.CurrentCulture.Name, AppId = DataConfig.AppId };
            if (config == null)
                config = BlInvokeConfig;
            return await RequestAsync<List<InvokerReturn>>( "bl-invoke", new InvokerObject() { InvokerContext = invokerContext, Params = @params }, config );
        }

        /// <summary>
        /// Business the invoker request and unwrap.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parms">The parms.</param>
        /// <param name="config">The configuration.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async static Task<T> BusinessInvokerRequestUnwrap<T>(InvokerParameter parms, ServiceRequestConfig config = null) where T : class
        {
            if (config == null)
                config = BlInvokeConfig;

            // A single parameter is sent, so its result is read from index 0. An empty result list
            // would throw ArgumentOutOfRangeException.
            InvokerReturn iReturn = (await BusinessInvokerRequestAsync(new List<InvokerParameter>() { parms }, config))[0];
            // The remote failure is rethrown as a plain Exception that carries only the remote
            // message.
            if (iReturn.WasExceptionThrown)
                throw new Exception(iReturn.ExceptionTransport.Message);
            // Yields null when the return value is missing or is not a T.
            return iReturn.ReturnValue as T;
        }
        #endregion Async methods

        /// <summary>
        /// Helper function
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="debugInfo"></param>
        /// <returns></returns>
        public static System.IO.Stream DebugStream(System.IO.Stream stream, out string debugInfo)
        {
            // Passes the stream through untouched, and debugInfo is always empty.
            debugInfo = string.Empty;
            return stream;
        }

        /// <summary>
        /// Encoding a parameter into a string
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string EncodeParameter(ISerializer serializer, object param)
        {
            var str = "";
            // param must not be null, because GetType on null throws.
            var type = param.GetType();
            // ToString on decimal and double uses the current culture, and ParseParameter's
            // Convert calls read with the current culture too. Values round-trip only when both
            // sides share a culture. Enums are written by name.
            if (type == typeof(string) || type == typeof(int) || type == typeof(long) || type == typeof(decimal) || type == typeof(double) || type == typeof(Boolean) || type.IsEnum)
            {
                str = param.ToString();
            }
            else if (type == typeof(DateTime))
            {
                // The "s" pattern keeps whole seconds with no offset, so fractions of a second and
                // the DateTime Kind are lost.
                str = ((DateTime)param).ToString("s");
            }
            else
            {
                // All other types go through the serializer and are read back as UTF-8, so the
                // serializer must emit UTF-8 text.
                byte[] bytes = null;
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    serializer.SerializeToStream(memoryStream, param, type);
                    bytes = memoryStream.ToArray();
                }
                if (bytes != null)
                    str = System.Text.Encoding.UTF8.GetString(bytes);
            }
            return str;
        }

        /// <summary>
        /// Parsing a parameter string into an object
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object ParseParameter(ISerializer serializer, object obj, Type type)
        {
            // Input that is neither a byte array nor a string leaves both locals null.
            var bytes = obj as byte[];
            var objStr = obj as string;

            if (bytes != null)
            {
                // Raw bytes are returned as they are only when byte[] is requested. Otherwise they
                // are decoded by the serializer.
                if (type == typeof(byte[]))
                {
                    return bytes;
                }
                else
                {
                    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(bytes))
                    {
                        return serializer.DeserializeFromStream(memoryStream, type);
                    }
                }
            }
            else if (type == typeof(string))
            {
                return objStr;
            }
            else if (type == typeof(DateTime))
            {
                // Convert on a null string gives DateTime.MinValue, 0 or false rather than
                // throwing.
                return Convert.ToDateTime(objStr);
            }
            else if (type == typeof(int))
            {
                return Convert.ToInt32(objStr);
            }
            else if (type == typeof(long))
            {
                return Convert.ToInt64(objStr);
            }
            else if (type == typeof(decimal))
            {
                return Convert.ToDecimal(objStr);
            }
            else if (type == typeof(double))
            {
                return Convert.ToDouble(objStr);
            }
            else if (type == typeof(Boolean))
            {
                return Convert.ToBoolean(objStr);
            }
            else if (type.IsEnum)
            {
                // Accepts the enum names written by EncodeParameter. A null string throws.
                return Enum.Parse(type, objStr);
            }
            else
            {
                var obj2 = (object)null;
                // Mirror of EncodeParameter's fallback: the text is turned back into UTF-8 bytes
                // for the serializer. A null string throws here.
                bytes = System.Text.Encoding.UTF8.GetBytes(objStr);
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(bytes))
                {
                    obj2 = serializer.DeserializeFromStream(memoryStream, type);
                }
                return obj2;
            }
        }


        /// <summary>
        /// Serializes the Type through TypeClassConverter and returns the JSON string literal
        /// without its quotes.
        /// </summary>
        public static string GetTypeString(Type type)
        {
            var jsonConverters = new Newtonsoft.Json.JsonConverter[] { new TypeClassConverter() };
            var str = Newtonsoft.Json.JsonConvert.SerializeObject(type, jsonConverters );
            // Only the outer quotes are removed. JSON escapes inside the text stay as written.
            str = str.Substring (1, str.Length - 2);
            return str;
        }

        public static Type GetTypeFromString(string str)
        {
            // Inverse of GetTypeString: the quotes are put back and the text is parsed as a JSON
            // string.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Type>("\"" + str + "\"");
        }
        
        /// <summary>
        /// Read a stream until the end
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] ReadToEnd(System.IO.Stream stream)
        {
            long originalPosition = 0;

            // A seekable stream is rewound so that its whole content is read whatever its
            // position. A non-seekable stream is read from where it stands.
            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                byte[] readBuffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                // Reads into the unused tail of the buffer. When the buffer is full the count is
                // 0, Read returns 0 and the loop ends.
                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // A full buffer may simply mean the end was reached. Probing one byte avoids
                    // doubling the buffer for a stream of exactly 4096 bytes.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            // Example: for 5000 bytes, the first 4096 fill the buffer, the probed
                            // byte forces growth to 8192 with 4097 read, and the remaining 903
                            // follow.
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // The buffer is trimmed to the bytes actually read. In the 5000-byte case, a
                // 5000-byte copy of the 8192-byte buffer is returned.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                // Restores the caller's position even if reading throws.
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

    }
}
