// Replacement of the app's server, for running and testing the app here: the served calls.
// The same table dispatches requests and is written out as the API description document
// (Swagger/swaggerDocument), so every path, verb and parameter the client looks up is declared
// exactly as served.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AvocetMobile.Server
{
    public class ApiException : Exception
    {
        public int Status { get; }

        public ApiException(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    /// <summary>One request as a handler sees it.</summary>
    public class ApiCall
    {
        readonly IQueryCollection _query;

        public ApiCall(DataStore store, JsonSerializer serializer, StoreUser user, IQueryCollection query, JToken body)
        {
            Store = store;
            Serializer = serializer;
            User = user;
            _query = query;
            Body = body;
        }

        public DataStore Store { get; }
        public JsonSerializer Serializer { get; }
        /// <summary>The authenticated user, or null on an anonymous call.</summary>
        public StoreUser User { get; }
        /// <summary>The JSON body (the value of the declared body parameter), or null.</summary>
        public JToken Body { get; }

        public string Query(string name)
        {
            foreach (var pair in _query)
            {
                if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Value.ToString();
                }
            }
            return null;
        }

        public T BodyAs<T>()
        {
            return Body == null || Body.Type == JTokenType.Null ? default(T) : Body.ToObject<T>(Serializer);
        }

        public StoreUser RequireUser()
        {
            return User ?? throw new ApiException(401, "Authorization has been denied for this request.");
        }
    }

    public class ApiParameter
    {
        public string Name;
        public string In;
        public bool Required;
    }

    public class ApiRoute
    {
        public string Path;
        public string Verb;
        public bool Anonymous;
        public ApiParameter[] Parameters;
        public Func<ApiCall, object> Handler;
    }

    public class ApiCatalog
    {
        public const string DescriptionPath = "/Swagger/swaggerDocument";
        /// <summary>The API version whose paths these calls are written for.</summary>
        public const string DefaultApiVersion = "1";
        public const string CorePrefix = "/avocet/v" + DefaultApiVersion;
        public const string MobilePrefix = "/avocet/mobile/v" + DefaultApiVersion;

        /// <summary>
        /// The version the API description reports; when it is not the default, every call is also
        /// served under that version's prefixes (the client calls the lower of it and its own).
        /// </summary>
        public string ApiVersion { get; }

        readonly Dictionary<string, ApiRoute> _routes = new Dictionary<string, ApiRoute>(StringComparer.OrdinalIgnoreCase);

        public JObject Description { get; }

        public ApiCatalog(DataStore store, JsonSerializer serializer, string apiVersion = DefaultApiVersion)
        {
            ApiVersion = apiVersion;
            var auth = new AuthApi();
            var caches = new CacheApi(store, serializer);
            var navigation = new NavigationApi();
            var stopData = new StopDataApi(store);

            Add(CorePrefix + "/Authentication/AuthenticationInfo", "get", auth.AuthenticationInfo, anonymous: true);
            Add(MobilePrefix + "/authentication/AppIds", "get", caches.AppIds, anonymous: true);
            Add(CorePrefix + "/Authentication/Login", "get", auth.Login, parameters: new[] { Query("appId", true), Query("culture", false) });
            Add(MobilePrefix + "/Authentication/VerifyLicensing", "get", auth.VerifyLicensing, anonymous: true);
            Add(CorePrefix + "/Authentication/AuthenticationState", "get", auth.AuthenticationState);
            Add(MobilePrefix + "/cacheVersion/Verify", "post", caches.Verify, parameters: new[] { Body("parameterList") });
            Add(MobilePrefix + "/config/Versioned", "get", caches.Config);
            Add(MobilePrefix + "/uiconfig/DataVersioned", "get", caches.UiConfig);
            Add(MobilePrefix + "/typeDef/itemDefsVersioned", "get", caches.TypeDefinitions);
            Add(MobilePrefix + "/itemSubTypeDef/jsonDataVersioned", "get", caches.SubTypeDefinitions);
            Add(MobilePrefix + "/codelist/DataVersioned", "get", caches.CodeLists);
            Add(MobilePrefix + "/resource/DataVersioned", "get", caches.Resources);
            Add(MobilePrefix + "/security/DataVersioned", "get", caches.Security);
            Add(MobilePrefix + "/units/DataVersioned", "get", caches.Units, parameters: new[] { Query("isCultureChanged", false) });
            Add(MobilePrefix + "/constants/DataVersioned", "get", caches.Constants);
            if (store.Features.Contains("SOURCE_COLOR"))
            {
                Add(MobilePrefix + "/SourceColor/DataVersioned", "get", caches.SourceColors);
            }
            Add(CorePrefix + "/typeDef/fullTypes", "post", caches.FullTypes, parameters: new[] { Body("types") });
            // Both route queries of the client post to this path, one under "args" and one under
            // "qry"; only one body parameter can be declared, so "qry" arrives as null (see NavigationApi).
            Add(CorePrefix + "/navigation/TableFromAxl", "post", navigation.TableFromAxl, parameters: new[] { Body("args") });
            Add(MobilePrefix + "/referenceitemcache/GetRouteReferenceItems", "get", stopData.RouteReferenceItems, parameters: new[] { Query("routeId", true) });
            Add(MobilePrefix + "/routesandstops/GetStopData", "post", stopData.GetStopData, parameters: new[] { Body("request") });
            Add(MobilePrefix + "/offlinesaving/SaveMobileChanges", "post", stopData.SaveMobileChanges, parameters: new[] { Body("invokerParms") });

            var paths = new JObject();
            foreach (var route in _routes.Values)
            {
                var parameters = new JArray(route.Parameters.Select(p => new JObject
                {
                    ["name"] = p.Name,
                    ["in"] = p.In,
                    ["required"] = p.Required
                }));
                paths[route.Path] = new JObject { [route.Verb] = new JObject { ["parameters"] = parameters } };
            }
            Description = new JObject { ["apiVersion"] = ApiVersion, ["paths"] = paths };
        }

        static ApiParameter Query(string name, bool required)
        {
            return new ApiParameter { Name = name, In = "query", Required = required };
        }

        static ApiParameter Body(string name)
        {
            return new ApiParameter { Name = name, In = "body", Required = true };
        }

        void Add(string path, string verb, Func<ApiCall, object> handler, bool anonymous = false, ApiParameter[] parameters = null)
        {
            var paths = new[] { path, path.Replace("/v" + DefaultApiVersion + "/", "/v" + ApiVersion + "/") };
            foreach (var served in paths.Distinct())
            {
                _routes[served] = new ApiRoute
                {
                    Path = served,
                    Verb = verb,
                    Anonymous = anonymous,
                    Parameters = parameters ?? new ApiParameter[0],
                    Handler = handler
                };
            }
        }

        public ApiRoute Find(string path)
        {
            return _routes.TryGetValue(path, out var route) ? route : null;
        }
    }
}
