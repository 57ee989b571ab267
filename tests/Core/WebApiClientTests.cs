/*
 * Checks how WebApiClient builds a GET URL from its Swagger model. A recording handler stands in
 * for the network and captures the request URI, so the test can compare the exact URL sent.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Velroren.AvocetVM.Web;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class WebApiClientTests
    {
        /// <summary>
        /// Records the request and answers an empty JSON list.
        /// </summary>
        private class RecordingHandler : HttpMessageHandler
        {
            public Uri RequestUri;

            /// <summary>
            /// Never reaches the network. Every request gets 200 OK with the JSON body "[]".
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                RequestUri = request.RequestUri;
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("[]") });
            }
        }

        [Fact]
        public async Task CallUrlCarriesOnlyTheQueryParametersTheApiDescriptionDeclares()
        {
            const string path = "/avocet/mobile/v1/referenceitemcache/GetRouteReferenceItems";
            var handler = new RecordingHandler();
            var client = new WebApiClient("http://127.0.0.1:5000", new HttpClient(handler), false);
            client.SetSwagger(new SwaggerModel
            {
                paths = new Dictionary<string, PathItem>
                {
                    { path, new PathItem { get = new Operation { parameters = new List<Parameter> { new Parameter { name = "routeId", @in = "query", required = true } } } } }
                }
            });

            // "undeclared" is not among the operation's parameters, and "R 1" contains a space.
            await client.CallMethod(path, new Dictionary<string, object> { { "routeId", "R 1" }, { "undeclared", "x" } }, needAuthentication: false);

            // OriginalString is compared so the exact text sent counts: only routeId is present,
            // and its space is escaped as %20.
            Assert.Equal("http://127.0.0.1:5000" + path + "?routeId=R%201", handler.RequestUri.OriginalString);
        }
    }
}
