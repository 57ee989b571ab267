// Replacement of the app's server, for running and testing the app here: the HTTP host.
// It listens on 127.0.0.1 only and dispatches every request through the API catalog, which is also
// the API description document the client reads first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM.ItemCore;

namespace AvocetMobile.Server
{
    public sealed class ServerHost : IDisposable
    {
        readonly WebApplication _app;
        readonly ApiCatalog _catalog;
        readonly JsonSerializer _serializer = Wire.CreateSerializer();

        public DataStore Store { get; }

        /// <summary>http://127.0.0.1:port, with the port actually bound (useful when 0 was asked).</summary>
        public string BaseUrl { get; }

        /// <summary>Client features whose reply shapes are given unless the settings name others.</summary>
        public static readonly string[] DefaultFeatures = { "ALLOW_SAVE_PASSWORD", "NAV_ITEMREF", "SOURCE_COLOR" };

        /// <summary>
        /// Starts the server on 127.0.0.1:port (0 = any free port) over the data of dataFolder;
        /// features as DataStore.Features (null = DefaultFeatures); apiVersion as ApiCatalog.ApiVersion
        /// (null = ApiCatalog.DefaultApiVersion).
        /// </summary>
        public static ServerHost Start(int port, string dataFolder, IEnumerable<string> features = null, string apiVersion = null)
        {
            return new ServerHost(port, dataFolder, features ?? DefaultFeatures, apiVersion ?? ApiCatalog.DefaultApiVersion);
        }

        ServerHost(int port, string dataFolder, IEnumerable<string> features, string apiVersion)
        {
            Store = new DataStore(dataFolder, features);
            // The core caches the server reads (the JSON converters read the type definitions) hold its own data.
            ItemTypeDefCache.ApplyTypeDefinitions(Store.TypeDefinitions);
            _catalog = new ApiCatalog(Store, _serializer, apiVersion);

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            _app = builder.Build();
            _app.Run(DispatchAsync);
            _app.StartAsync().GetAwaiter().GetResult();
            var bound = new Uri(_app.Urls.First());
            BaseUrl = "http://127.0.0.1:" + bound.Port;
        }

        public void WaitForShutdown()
        {
            _app.WaitForShutdown();
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        async Task DispatchAsync(HttpContext context)
        {
            var request = context.Request;
            // The client appends "/" to a path without query string; paths match case-insensitively.
            var path = (request.Path.Value ?? string.Empty).TrimEnd('/');
            int status = 200;
            string body;
            try
            {
                if (string.Equals(path, ApiCatalog.DescriptionPath, StringComparison.OrdinalIgnoreCase))
                {
                    body = _catalog.Description.ToString(Formatting.None);
                }
                else
                {
                    var route = _catalog.Find(path) ?? throw new ApiException(404, "Path " + path + " is not served.");
                    if (!string.Equals(route.Verb, request.Method, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ApiException(405, "Path " + path + " takes " + route.Verb.ToUpperInvariant() + ".");
                    }
                    var header = request.Headers.Authorization.ToString();
                    var user = Authenticate(header);
                    if (user == null && !route.Anonymous)
                    {
                        throw new ApiException(401, string.IsNullOrEmpty(header)
                            ? "Authorization has been denied for this request."
                            : "The user name or password is incorrect.");
                    }
                    JToken json = null;
                    if (HttpMethods.IsPost(request.Method) || HttpMethods.IsPut(request.Method))
                    {
                        using (var reader = new StreamReader(request.Body, Encoding.UTF8))
                        {
                            var text = await reader.ReadToEndAsync();
                            json = text.Length == 0 ? null : JToken.Parse(text);
                        }
                    }
                    var call = new ApiCall(Store, _serializer, user, request.Query, json);
                    body = Wire.Write(_serializer, route.Handler(call));
                }
            }
            catch (ApiException ex)
            {
                status = ex.Status;
                body = Wire.Error(ex.Message);
            }
            catch (Exception ex)
            {
                status = 500;
                body = Wire.Error(ex.Message);
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = Wire.JsonMime + "; charset=utf-8";
            await context.Response.WriteAsync(body, Encoding.UTF8);
        }

        /// <summary>HTTP Basic, checked against the stored users; null when absent or wrong.</summary>
        StoreUser Authenticate(string header)
        {
            if (string.IsNullOrEmpty(header) || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string pair;
            try
            {
                pair = Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
            var colon = pair.IndexOf(':');
            if (colon < 0)
            {
                return null;
            }
            var user = Store.FindUser(pair.Substring(0, colon));
            return user != null && user.Password == pair.Substring(colon + 1) ? user : null;
        }
    }
}
