/*
 * Calls a REST service by looking each path up in the server's Swagger document, which is
 * downloaded on first need unless one was set with SetSwagger. CallMethod picks the HTTP method
 * the path supports, fills path and query parameters from a name/value dictionary, serializes the
 * body parameter for POST and PUT, and returns the response parsed as a JToken; CallMethodAs then
 * deserializes that token into a type. Before an authenticated call the client asks the server for
 * its authentication type once, and for AzureAD acquires a token and sets it as the default bearer
 * header, unless the HttpClient was supplied by the caller. Json serializers are kept per MIME
 * type in a static dictionary that the static constructor fills.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Text;
using System.IO;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Serialization;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System.Net.Http.Headers;

namespace Velroren.AvocetVM.Web
{
    public class WebApiClient : IDisposable
    {
        public const string JsonMime = "application/json";

        public SwaggerModel SwaggerModel
        {
            get { return _swaggerModel; }
        }

        // PUBLIC STATIC
        static WebApiClient()
        {
            // Register default serializer converters
            MimeTypeToSerializerDict = new Dictionary<string, JsonSerializer>();
            // Registers the JSON serializer with the converters for the library's own types;
            // CallMethod and CallMethodAs reject any content type or accept value that has no
            // entry in the dictionary.
            RegisterMimeSerializerConverters(JsonMime,
                new JsonConverter[]{
                    new StringEnumConverter(),
                    new AvocetObjectMemberConverter(),
                    new Velroren.AvocetVM.Serialization.DataSetConverter(),
                    new Velroren.AvocetVM.Serialization.DataTableConverter(),
                    new DatedObjectConverter(),
                    new ItemExplicitConverter(),
                    new ItemLinkExplicitConverter(),
                    new ItemPropertyConverter(),
                    new TypeClassConverter(),
                    new XElementConverter(),
                    new LocalIsoDateTimeConverter()
                });
            // Same date, type-name and binder choices as RegisterMimeSerializerConverters, but
            // without the converters. Assigning JsonConvert.DefaultSettings below changes the
            // process-wide Json.NET defaults, so every JsonConvert call without its own settings
            // is affected once this type is first used.
            _defaultSerializerSettings = 
                new JsonSerializerSettings
                {
                    DateTimeZoneHandling = DateTimeZoneHandling.Local,
                    TypeNameHandling = TypeNameHandling.Auto,
                    SerializationBinder = new NewtonsoftJsonSerializer.AvocetSerializationBinder()
                };
            // Making it the default, so that Templates / Results that are serialized using the base methods
            //      can be directly deserialized wv the serviceapi client
            JsonConvert.DefaultSettings = ()=>_defaultSerializerSettings;
        }

        /// <summary>
        /// Keys compare with the default case-sensitive comparer, so a contentType or accept value
        /// must match the registered text exactly, e.g. "Application/JSON" is rejected.
        /// </summary>
        public static Dictionary<string, JsonSerializer> MimeTypeToSerializerDict;

        /// <summary>
        /// Builds a fresh serializer for the MIME type from the given converters plus local-time
        /// dates, automatic $type names and the library's binder, replacing any serializer already
        /// registered under that type. Converters that aren't passed are not kept, so
        /// re-registering application/json drops the default set.
        /// </summary>
        public static void RegisterMimeSerializerConverters(string mimeType, IEnumerable<JsonConverter> converters)
        {
            var jsSettings = new JsonSerializerSettings();
            jsSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
            jsSettings.TypeNameHandling = TypeNameHandling.Auto;
            jsSettings.SerializationBinder = new NewtonsoftJsonSerializer.AvocetSerializationBinder();
            foreach (var converter in converters)
                jsSettings.Converters.Add(converter);
            MimeTypeToSerializerDict[mimeType] = JsonSerializer.Create(jsSettings);
        }

        public static void DisableCertificateValidation()
        {
            if (ServicePointManager.ServerCertificateValidationCallback == null)
                ServicePointManager.ServerCertificateValidationCallback +=
                    (object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors) => true;
        }

        public static void DisableCertificateValidation(HttpClientHandler httpClientHandler)
        {
            httpClientHandler.ServerCertificateCustomValidationCallback =
                    (HttpRequestMessage message, X509Certificate2 cert, X509Chain chain, SslPolicyErrors errors) => true;
        }

        // PUBLIC
        public WebApiClient(IPlatformParameters parent,
                            string serverBaseUrl,
                            string azureClientId=null,
                            string azureRedirectUri=null,
                            bool EnforceSSLCheck=true)
        {
            _serverBaseUrl = serverBaseUrl;
            _azureClientId = azureClientId;
            _azureRedirectUri = azureRedirectUri;
            _cookieContainer=new CookieContainer();
            // The handler shares this cookie container, so cookies the server sets, for example on
            // login, are sent on later calls; UseDefaultCredentials lets the handler answer server
            // challenges with the process's default credentials.
            var httpClientHandler = new HttpClientHandler {
                CookieContainer = _cookieContainer,
                UseDefaultCredentials = true
            };
            // Passed to the Azure AD token request as its platform parameters.
            _parent = parent;
            _enforceSSLCheck = EnforceSSLCheck;
            if (!_enforceSSLCheck)
            {
                DisableCertificateValidation(httpClientHandler);
            }
            _httpClient = new HttpClient(httpClientHandler);
        }

        // PUBLIC // Overload to supply HttpClient, so that no Azure login is done
        public WebApiClient(string serverBaseUrl, HttpClient httpClient, bool enforceSSLCheck=true) 
        {
            _serverBaseUrl = serverBaseUrl;
            _httpClient = httpClient;
            // Makes EnsureTransportAuthentication skip Azure token acquisition; the cookie
            // container, client id, redirect URI and parent stay null here.
            _httpClientProvided = true;
            _enforceSSLCheck = enforceSSLCheck;
        }

        public async Task<SwaggerModel> GetSwagger()
        {
            // Downloads the document only if no model is held yet, so a model set through
            // SetSwagger is returned without a request.
            await EnsureSwaggerModelAvailable().ConfigureAwait(false);
            return _swaggerModel;
        }

        public void SetSwagger(SwaggerModel swaggerModel)
        {
            // A set model skips the download, and its paths dictionary is used as given, so that
            // dictionary's own comparer decides whether path lookups in CallMethod ignore case.
            // Setting null makes the next call download again.
            _swaggerModel = swaggerModel;
        }

        public async Task<AuthenticationInfo> GetAuthenticationInfo()
        {
            // Queries the server only when no auth type is known yet; for AzureAD it also acquires
            // a bearer token as a side effect.
            await EnsureTransportAuthentication().ConfigureAwait(false);
            return new AuthenticationInfo()
            {
                Type = _authType,
                Audience = _azureAudience,
                Tenant = _azureTenant
            };
        }

        public void SetAuthenticationInfo(AuthenticationInfo authInfo)
        {
            // A null argument is ignored. A given Type stops EnsureTransportAuthentication from
            // querying the server, but for AzureAD the token is still acquired on the next
            // authenticated call; a null Type makes that call query again.
            if (authInfo != null)
            {
                _authType = authInfo.Type;
                _azureAudience = authInfo.Audience;
                _azureTenant = authInfo.Tenant;
            }
        }

        public async Task Login(string appId)
        {
            // Both entries are matched by name against the login operation's declared parameters;
            // a null culture counts as absent, and needAuthentication makes the auth step run
            // before login.
            await CallMethod(_loginApi, new Dictionary<string, object>{{ "appId", appId }, 
                { "culture",  ThreadUtils.CurrentCulture?.Name }},
                null, JsonMime, JsonMime, true).ConfigureAwait(false);
        }

        public async Task Logout()
        {
            await CallMethod(_logoutApi, null, null, JsonMime, JsonMime, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Built on each access from WebApiClientService.AvocetUriPrefix, so a change to that
        /// prefix affects later calls; the result is a key into the Swagger paths, not a full URL.
        /// </summary>
        private string _getAuthTypeApi { get { return WebApiClientService.AvocetUriPrefix + "/Authentication/AuthenticationInfo"; } }
        private string _loginApi { get { return WebApiClientService.AvocetUriPrefix + "/Authentication/Login"; } }
        private string _logoutApi { get { return WebApiClientService.AvocetUriPrefix + "/Authentication/Logout"; } }
        /// <summary>
        /// Appended straight to the base URL, unlike the paths above, since no Swagger model exists
        /// yet when it is used.
        /// </summary>
        private const string _getSwaggerDocApi = "/Swagger/swaggerDocument";
        private const string _azureAuthType = "AzureAD";
        /// <summary>
        /// {0} is filled with the tenant returned by the server.
        /// </summary>
        private const string _azureLoginUrl = "https://login.windows.net/{0}";

        private string _serverBaseUrl;
        private string _azureClientId;
        private string _azureRedirectUri;
        private SwaggerModel _swaggerModel;
        private HttpClient _httpClient;
        private bool _httpClientProvided=false;
        private bool _enforceSSLCheck = true;
        private CookieContainer _cookieContainer;
        /// <summary>
        /// Null means the server hasn't been asked for its authentication info yet.
        /// </summary>
        private string _authType;
        private string _azureTenant;
        private string _azureAudience;
        private IPlatformParameters _parent;

        /// <summary>
        /// Resolves the path in the Swagger model, checks the HTTP method, builds the URL and body,
        /// and returns the parsed response: a JSON null token for an empty body and a C# null for a
        /// body that isn't JSON. A status outside 2xx surfaces as HttpResultException from
        /// SendAsync.
        /// </summary>
        public async Task<JToken> CallMethod(
            string path, 
            Dictionary<string, object> data = null,
            HttpMethod useMethod = null,
            string contentType = "application/json",
            string accept = "application/json",
            bool needAuthentication = true)
        {
            JToken result = JValue.CreateNull();
            PathItem swaggerPath = null;

            // Validate accept & contentType
            JsonSerializer serializerOut;
            // Only the content type is checked here, even for GET and DELETE; accept is sent as-is
            // in the Accept header.
            if (!MimeTypeToSerializerDict.TryGetValue(contentType, out serializerOut))
            {
                throw new Exception("Mime type not supported " + contentType);
            }

            // Make sure we have the necessary definitions to build the call
            if (_swaggerModel == null)
            {
                // Runs before the auth step, so the document is fetched before this class has set
                // any bearer token.
                await EnsureSwaggerModelAvailable().ConfigureAwait(false);
            }
            // A downloaded model's paths ignore case, so "/api/items" finds "/API/Items".
            if (!_swaggerModel.paths.TryGetValue(path, out swaggerPath))
            {
                throw new Exception("Path " + path + " not found in API definitions.");
            }

            // Attempt to login when needed
            if (needAuthentication)
            {
                // The auth-info query runs through CallMethod with needAuthentication false, so
                // that path must also appear in the Swagger document.
                await EnsureTransportAuthentication().ConfigureAwait(false);
            }

            // Avoid NPE
            if (data == null)
                data = new Dictionary<string, object>();

            // Validate path support for method & get method/operation info
            var methods = GetPathMethods(swaggerPath);
            HttpMethod method = null;
            Operation operation = null;
            // With a single supported method, useMethod may be null and that method is taken; with
            // several, the caller must name one. A path with no operations falls into the else
            // branch and throws on a null useMethod or on the failed lookup.
            if (methods.Count == 1)
            {
                var methodOp = methods.First();
                if (useMethod != null && useMethod != methodOp.Key)
                    throw new Exception("Requested HTTP method not supported in path " + path);
                method = methodOp.Key;
                operation = methodOp.Value;
            }
            else
            {
                if (useMethod == null)
                    throw new Exception("Path supports multiple method but no method was specified "+path);
                if (methods.TryGetValue(useMethod, out operation))
                {
                    method = useMethod;
                }
                else
                {
                    throw new Exception("Specified method not supported by path " + path);
                }
            }

            // Compute method url
            string url = ComputeCallUrl(path, operation, data);

            // Call the appropriate method
            if (method == HttpMethod.Get)
            {
                result = await GetAsJson(url, accept).ConfigureAwait(false);
            }
            else if (method == HttpMethod.Post || method == HttpMethod.Put)
            {
                // The body comes from the data entry named by the operation's body parameter,
                // serialized with the content type's serializer; the same dictionary also feeds
                // the path and query values.
                var body = GetBody(data, swaggerPath, serializerOut);
                result = await PostOrPutAsJson(url, body, method, contentType, accept).ConfigureAwait(false);
            }
            else if (method == HttpMethod.Delete)
            {
                // DELETE is sent without a body, even when data holds one.
                result = await DeleteAsJson(url, accept).ConfigureAwait(false);
            }
            else
            {
                throw new Exception("Unrecognized HTTP method in Swagger path");
            }

            return result;
        }

        /// <summary>
        /// Throws before any request when accept has no registered serializer, then converts the
        /// token with that serializer so the custom converters and $type binder apply; a JSON null
        /// token becomes default(T).
        /// </summary>
        public async Task<T> CallMethodAs<T>(
            string path, 
            Dictionary<string, object> data = null,
            HttpMethod useMethod = null,
            string contentType = "application/json",
            string accept = "application/json",
            bool needAuthentication = true)
        {
            // Check if can deserialize
            JsonSerializer serializerIn=null;
            if (!MimeTypeToSerializerDict.TryGetValue(accept, out serializerIn))
            {
                throw new Exception("Mime type not supported " + accept);
            }
            try
            {
                JToken jObj = await CallMethod(path, data, useMethod, contentType, accept, needAuthentication).ConfigureAwait(false);
                return serializerIn.Deserialize<T>(jObj.CreateReader());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Held in a static field so the DefaultSettings lambda returns the same instance on every
        /// call.
        /// </summary>
        private static JsonSerializerSettings _defaultSerializerSettings;

        // PROTECTED
        protected CookieContainer GetConnectionCookieContainer()
        {
            // Null when the client was built with a supplied HttpClient.
            return _cookieContainer;
        }

        /// <summary>
        /// Disposes the HttpClient however it was obtained, including one passed to the
        /// constructor, so the client owns it from then on.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_httpClient != null)
            {
                _httpClient.Dispose();
            }
        }
        public void Dispose()
        {
            // Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // PRIVATE
        private async Task EnsureSwaggerModelAvailable()
        {
            if (_swaggerModel == null)
            {
                // A non-2xx reply raises HttpResultException through SendAsync.
                JToken jToken = await GetAsJson(_serverBaseUrl+_getSwaggerDocApi, JsonMime).ConfigureAwait(false);
                var serializer = MimeTypeToSerializerDict[JsonMime];
                _swaggerModel = serializer.Deserialize<SwaggerModel>(jToken.CreateReader());
                // Rebuilds paths with an ignore-case comparer so lookups in CallMethod don't
                // depend on letter case; two keys differing only in case would make this
                // constructor throw.
                _swaggerModel.paths = new Dictionary<string, PathItem>(_swaggerModel.paths,
                    StringComparer.InvariantCultureIgnoreCase);
            }
        }

        private async Task EnsureTransportAuthentication()
        {
            // The server is asked once; after that only the Azure branch below runs, and it runs
            // on every authenticated call.
            if (_authType == null)
            {
                JToken jToken = await CallMethod(_getAuthTypeApi, null, null, JsonMime, JsonMime, false).ConfigureAwait(false);
                _authType = jToken["Type"].Value<string>();
                _azureTenant = jToken["Tenant"].Value<string>();
                _azureAudience = jToken["Audience"].Value<string>();
            }
            // String.Equals is ordinal here, so "azuread" doesn't match. Any other auth type, or a
            // supplied HttpClient, gets no bearer header from this class.
            if (_authType.Equals(_azureAuthType) && !_httpClientProvided)
            {
                // The authority is the login URL with the server's tenant filled in.
                var authContext = new AuthenticationContext(string.Format(_azureLoginUrl, _azureTenant));
                AuthenticationResult authResult = await authContext
                                                .AcquireTokenAsync(_azureAudience, _azureClientId,
                                                    new Uri(_azureRedirectUri), _parent).ConfigureAwait(false);
                // An empty token leaves the previous Authorization header in place; a new token
                // replaces it on every call that gets one.
                if (!string.IsNullOrEmpty(authResult.AccessToken))
                {
                    _httpClient.DefaultRequestHeaders.Authorization =
                        new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", authResult.AccessToken);
                }
            }
        }

        private HttpRequestMessage CreateHttpRequestMessage(HttpMethod method, string url, string accept=null)
        {
            var request = new HttpRequestMessage(method, url);
            if (accept != null)
                request.Headers.Add(HttpRequestHeader.Accept.ToString(), accept);
            return request;
        }

        private async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
            // OK is 200 and Ambiguous is 300, so any status from 200 to 299 passes, e.g. 204; 404
            // or a 301 that reaches here throws.
            if (response.StatusCode < HttpStatusCode.OK || response.StatusCode >= HttpStatusCode.Ambiguous)
            {
                var messageString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // The error text is the Message property of a JSON error body; an empty or
                // non-JSON body leaves it empty.
                var jsonResponse = ResponseToJson(messageString);
                var message = string.Empty;
                if (jsonResponse != null && jsonResponse.HasValues)
                {
                    message = jsonResponse["Message"].Value<string>();
                }
                throw new HttpResultException(response.StatusCode, message);
            }
            return response;
        }

        private async Task<HttpResponseMessage> Get(string url, string accept=null)
        {
            return await SendAsync(CreateHttpRequestMessage(HttpMethod.Get, url, accept)).ConfigureAwait(false);
        }

        private async Task<HttpResponseMessage> Delete(string url, string accept=null)
        {
            return await SendAsync(CreateHttpRequestMessage(HttpMethod.Delete, url, accept)).ConfigureAwait(false);
        }

        private async Task<HttpResponseMessage> PostOrPut(string url, object body, HttpMethod method, 
            string contentType = null, string accept = null)
        {
            HttpRequestMessage request = CreateHttpRequestMessage(method, url, accept);
            // Byte-array and stream bodies are sent without a Content-Type header, while string
            // and JToken bodies get contentType or a default; a null body sends the request with
            // no content.
            if (body is byte[])
            {
                request.Content = new ByteArrayContent(body as byte[]);
            }
            else if (body is string)
            {
                request.Content = new StringContent(body as string, Encoding.UTF8, contentType ?? "text/plain");
            }
            else if (body is Stream)
            {
                request.Content = new StreamContent(body as Stream);
            }
            else if (body is JToken)
            {
                request.Content = new StringContent((body as JToken).ToString(), Encoding.UTF8, contentType ?? JsonMime);
            }
            else if (body != null)
            {
                throw new Exception("Unsupported body type " + body.GetType().FullName);
            }
            return await SendAsync(request).ConfigureAwait(false);
        }

        private JToken ResponseToJson(string responseString)
        {
            // Empty text becomes a JSON null token and text that doesn't parse becomes a C# null,
            // so callers can tell an empty reply from a non-JSON one.
            if (responseString.Length==0)
            {
                return JValue.CreateNull();
            }
            try
            {
                return JToken.Parse(responseString);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async Task<JToken> GetAsJson(string url, string accept)
        {
            // The content is read as text whatever media type the server returns, then parsed;
            // accept only shapes the request header.
            string responseString = await (await Get(url, accept).ConfigureAwait(false)).Content.ReadAsStringAsync().ConfigureAwait(false);
            return ResponseToJson(responseString);
        }

        private async Task<JToken> PostOrPutAsJson(string url, JToken body, HttpMethod method, 
            string contentType, string accept)
        {
            string responseString = await (await PostOrPut(url, body, method, contentType, accept).ConfigureAwait(false)).
                Content.ReadAsStringAsync().ConfigureAwait(false);
            return ResponseToJson(responseString);
        }

        private async Task<JToken> DeleteAsJson(string url, string accept)
        {
            string responseString = await (await Delete(url, accept).ConfigureAwait(false)).
                Content.ReadAsStringAsync().ConfigureAwait(false);
            return ResponseToJson(responseString);
        }

        private Dictionary<HttpMethod, Operation> GetPathMethods(PathItem swaggerPath)
        {
            var methods = new Dictionary<HttpMethod, Operation>();
            // Only non-null operations are added, and only GET, POST, PUT and DELETE are looked
            // at.
            Action<Operation, HttpMethod> addMethodOp = (op, method) => { if (op!=null) methods[method] = op;};
            addMethodOp(swaggerPath.get, HttpMethod.Get);
            addMethodOp(swaggerPath.post, HttpMethod.Post);
            addMethodOp(swaggerPath.put, HttpMethod.Put);
            addMethodOp(swaggerPath.delete, HttpMethod.Delete);
            return methods;
        }

        private static JToken GetBody(Dictionary<string, object> data, PathItem swaggerPath, JsonSerializer serializer)
        {
            // The body parameter is taken from the POST operation when the path has one, else from
            // PUT. No body parameter, or no matching data entry, gives a JSON null body. The name
            // lookup uses the data dictionary's own comparer, unlike the ignore-case copy used for
            // URL values.
            var swaggerBodyParam = (swaggerPath.post ?? swaggerPath.put).parameters.FirstOrDefault(p => p.@in == "body");
            object bodyData = null;
            if (swaggerBodyParam != null)
                data.TryGetValue(swaggerBodyParam.name, out bodyData);
            if (bodyData == null)
                bodyData = JValue.CreateNull();
            // A value that is already a JToken goes out unchanged; anything else is converted with
            // the content type's serializer and its converters.
            return bodyData is JToken ? (bodyData as JToken) : JToken.FromObject(bodyData, serializer);
        }

        private string ComputeCallUrl(string path,
            Operation operation,
            Dictionary<string, object> data)
        {
            // Validate & replace path params
            MatchCollection matchesInPath = new Regex(@"/\{(\w+)\}").Matches(path);
            // Only placeholders directly after a slash and made of word characters are filled,
            // e.g. "/api/Items/{id}" with id 5 gives "/api/Items/5", and each value is escaped
            // with Uri.EscapeDataString.
            var url = path;
            // Ignore-case copy of data, so placeholder {id} takes the entry "ID" and query names
            // match the same way; two data keys differing only in case make this copy throw.
            var dataCI = new Dictionary<string, object>(data, StringComparer.InvariantCultureIgnoreCase);
            foreach (Match match in matchesInPath)
            {
                string key = match.Groups[1].Value;
                object paramValue = null;
                if (!dataCI.TryGetValue(key, out paramValue))
                {
                    throw new Exception("Missing data "+key+" for path "+path);
                }
                // Replace swaps every occurrence of the placeholder, not just the match.
                url = url.Replace("{"+key+"}", Uri.EscapeDataString(paramValue.ToString()));
            }
            // Add query params
            string separator = "?";
            // Only parameters the operation declares as query parameters reach the URL; other data
            // entries are ignored here.
            foreach (var parameter in operation.parameters)
            {
                if (parameter.@in == "query")
                {
                    object value = null;
                    dataCI.TryGetValue(parameter.name, out value);
                    if (value != null)
                    {
                        // A string is sent as one value although it is enumerable; other
                        // enumerables give one value per element.
                        if (value is string || !(value is System.Collections.IEnumerable))
                        {
                            url = AppendParameter(url, parameter.name, value.ToString(), ref separator);
                        }
                        else
                        {
                            var values = new List<string>();
                            foreach (var val in value as System.Collections.IEnumerable)
                            {
                                values.Add(val.ToString());
                            }
                            // With csv, tags ["a","b"] becomes "tags=a%2Cb", since the joined
                            // comma is escaped with the rest.
                            if (parameter.collectionFormat == "csv")
                            {
                                url = AppendParameter(url, parameter.name, string.Join(",", values), ref separator);
                            }
                            else
                            {
                                // Any other format repeats the name per element, e.g.
                                // "tags=a&tags=b".
                                values.ForEach(v => url = AppendParameter(url, parameter.name, v, ref separator));
                            }
                        }
                    }
                    else if (parameter.required)
                    {
                        // Only a missing or null value throws; an empty string passes here but
                        // AppendParameter then drops it.
                        throw new Exception("Required parameter " + parameter.name + " not found in data");
                    }
                }
            }
            // Ugly, but prevents the framework from redirecting to the path with slash
            //  (which will fail if it happens cross origin in browser)
            if (separator == "?")
            {
                // Only when no query parameter was added, e.g. "/api/Items/5" becomes
                // "/api/Items/5/".
                url = url + "/";
            }
            // Plain concatenation: no slash is added or removed between the base URL and the path.
            return _serverBaseUrl+url;
        }

        private string AppendParameter(string url, string paramName, string paramValue, ref string separator)
        {
            // Null or empty values are skipped and the separator stays unchanged, so the next
            // parameter still opens with "?"; the name itself is not escaped.
            if (!string.IsNullOrEmpty(paramValue))
            {
                var result = url + separator + paramName + "=" + Uri.EscapeDataString(paramValue);
                separator = "&";
                return result;
            }
            else
                return url;
        }      
    }
}
