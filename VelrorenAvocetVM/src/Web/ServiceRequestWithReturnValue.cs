/*
 * Sends an HTTP request described by a ServiceRequestConfig and turns the response into an object.
 * The typed and untyped wrappers both go through InternalCall or InternalCallAsync. These build
 * the request with CreateRequest, get the response and pass it to ProcessResponse for decoding. On
 * a WebException the error body is traced and the exception is rethrown.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Web
{
    /// <summary>
    /// Neither constructor passes text to the base Exception, so Message holds the default text.
    /// The detail lives only in ExceptionMessage, which the status-only constructor leaves null.
    /// </summary>
    public class HttpResultException : Exception
    {
        public readonly HttpStatusCode StatusCode;
        public readonly string ExceptionMessage;

        public HttpResultException(HttpStatusCode statusCode) 
        {
            StatusCode = statusCode;
        }

        public HttpResultException(HttpStatusCode statusCode, string exceptionMessage)
        {
            StatusCode = statusCode;
            ExceptionMessage = exceptionMessage;
        }
    }

    public class ServiceRequestWithReturnValue<T> : ServiceRequestBase
    {
        public ServiceRequestWithReturnValue(ServiceRequestConfig config) : base(config) { }

        public T Call(string url, object args)
        {
            return (T)InternalCall(url, args, typeof(T));
        }

        public async Task<T> CallAsync(string url, object args)
        {
            return (T)await InternalCallAsync(url, args, typeof(T));
        }
    }

    public class ServiceRequestWithoutReturnValue : ServiceRequestBase
    {
        public ServiceRequestWithoutReturnValue(ServiceRequestConfig config) : base(config) { }

        public void Call(string url, object args)
        {
            // A null return type makes ProcessResponse skip the body and return null.
            InternalCall(url, args, null);
        }

        public async Task CallAsync(string url, object args)
        {
            await InternalCallAsync(url, args, null);
        }
    }

    public abstract class ServiceRequestBase
    {
        protected ServiceRequestConfig _config;

        protected ServiceRequestBase(ServiceRequestConfig config)
        {
            if (config == null)
                throw new NullReferenceException("config is null");
            // The config is kept by reference, not cloned, so later changes to it affect every
            // later call made through this object.
            _config = config;
        }

        private HttpWebRequest CreateRequest(string url, object args)
        {

            var request = (HttpWebRequest)HttpWebRequest.Create(_config.GetFullUrl(url));
            request.ContentType = _config.ContentType;
            request.Accept = _config.AcceptType;
            // A request without args keeps a length of zero and sends no body.
            request.ContentLength = 0;
            // After the method is set, an Authorization header of "Bearer " plus VmAuthHeader is
            // always added, even when VmAuthHeader is null, together with the shared-interfaces
            // version header.
            request.Method = _config.Method;

            (request.Headers)["Authorization"] = "Bearer " + _config.VmAuthHeader;
            (request.Headers)["clientSharedInterfacesVersion"] = Velroren.AvocetVM.Utilities.VersionInfo.SharedInterfacesVersion.ToString();

            request.UseDefaultCredentials = _config.UseDefaultCredentials;

            // The body is encoded by ParamEncoder with RequestSerializer and written here, before
            // any response is requested, so both must be set whenever args is non-null.
            // HttpWebRequest refuses a body for GET, so args must be null for that method.
            if (args != null)
            {
                ISerializer serializer = _config.RequestSerializer;
                byte[] encoded = _config.ParamEncoder.EncodeToBuffer(args, serializer);
                request.ContentLength = encoded.Length;
                using (var sw = request.GetRequestStream())
                using (var stw = new BinaryWriter(sw))
                {
                    stw.Write(encoded);
                    stw.Close();
                }
            }

            return request;
        }

        private static void ProcessWebException(WebException ex)
        {
            // Connection failures carry no response, so nothing is traced for them; otherwise the
            // error body is read as UTF-8 and written to Trace.
            var response = ex.Response;
            if (response != null)
            {
                using (var sr = response.GetResponseStream())
                using (var sr1 = new StreamReader(sr, Encoding.UTF8))
                {
                    System.Diagnostics.Trace.Write(sr1.ReadToEnd());
                }
            }
        }

        private object ProcessResponse(Type returnType, string acceptType, WebResponse response)
        {
            object ret = null;
            if (returnType != null)
            {
                var type = returnType;
                // An X-Return-Type header overrides the caller's type. If it cannot be resolved,
                // any exception is swallowed and the caller's type is used.
                var returnTypeStr = response.Headers["X-Return-Type"];
                if (!string.IsNullOrEmpty(returnTypeStr))
                    try
                    {
                        type = ServiceRequestCache.GetTypeFromString(returnTypeStr);
                    }
                    catch
                    { /* IGNORE */ }

                var s = string.Empty;
                using (var sr = ServiceRequestCache.DebugStream(response.GetResponseStream(), out s))
                {
                    var serializer = _config.ResponseSerializer;
                    ret = _config.ResponseDecoder.Decode(sr, type, serializer);
                }
            }
            return ret;
        }

        protected object InternalCall(string url, object args, Type returnType)
        {
            var request = CreateRequest(url, args);
            try
            {
                using (var response = request.GetResponse())
                {
                    return this.ProcessResponse(returnType, request.Accept, response);
                }
            }
            catch (WebException exception)
            {
                // HttpWebRequest raises WebException for error status codes as well as network
                // failures. The bare throw keeps the original stack trace after the body is
                // traced. Because CreateRequest runs before the try, a failure while writing the
                // body is not traced.
                ProcessWebException(exception);
                throw;
            }
        }

        protected async Task<object> InternalCallAsync(string url, object args, Type returnType)
        {
            // Creating the request, including writing its body, runs synchronously before the
            // first await.
            var request = CreateRequest(url, args);
            try
            {
                using (var response = await request.GetResponseAsync())
                {
                    return this.ProcessResponse(returnType, request.Accept, response);
                }
            }
            catch (WebException exception)
            {
                ProcessWebException(exception);
                throw;
            }
        }
    }
}
