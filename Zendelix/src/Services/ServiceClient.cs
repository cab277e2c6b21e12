/*
 * Typed REST client: holds a RestSharp client for the base URL and a JSON wrapper around the
 * engine ISerializer, and exposes per-resource clients such as ScaleFingerings. Each resource
 * method builds a RestRequest and hands it to the shared private Execute. Execute attaches the
 * wrapper and sends the request. It turns transport errors and status codes of 400 or more into
 * exceptions, then deserializes the response text into the requested type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PianoCompanion.Engine.Services;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;
using RestSharp.Serializers;
using Zendelix.Dto;
using Zendelix.Engine;

namespace Zendelix.Services
{
    public sealed partial class ServiceClient
    {
        private readonly bool AllowSSL;

        private string _url;

        private readonly RestClient _client;

        private readonly RestClient _secureClient;

        private ServiceClient.ServiceStackSerializer _serializer;

        private Workspace _workspace;

        /// <summary>
        /// Name lookup finds the enclosing namespace's ISerializer before the using directives, so
        /// this is the Zendelix.Services interface; the nested class therefore names the RestSharp
        /// one in full.
        /// </summary>
        private ISerializer _engineSerializer;

        private static readonly byte[] apiCertHash;

        private Profile Profile { get; }

        public ServiceClient(string url, ISerializer engineSerializer, Workspace workspace)
        {
            _url = url;
            _engineSerializer = engineSerializer;
            _workspace = workspace;
            // ContentType marks the wrapper as JSON for RestSharp.
            _serializer = new ServiceClient.ServiceStackSerializer(engineSerializer) { ContentType = "application/json" };
            _client = new RestClient(url);
            // Passing this lets the nested client call the private Execute, which nested types are
            // allowed to access.
            ScaleFingerings = new ScaleFingeringsClient(this);
        }

        public ScaleFingeringsClient ScaleFingerings { get; }

        /// <summary>
        /// Checks status before deserializing, so responses of 400 and up are never parsed as T.
        /// </summary>
        async Task<T> Execute<T>(RestRequest request)
        {
            request.JsonSerializer = _serializer;
            var response = await _client.ExecuteAsync(request);
            ServiceStackSerializer.HandleStatusCode(response, _engineSerializer);
            return _serializer.Deserialize<T>(response);
        }

        public sealed class ScaleFingeringsClient
        {
            readonly ServiceClient _owner;

            internal ScaleFingeringsClient(ServiceClient owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Sends GET to scales/{id}/fingerings with the scale's Id in the path; a null identity
            /// is sent as an empty identity query value.
            /// </summary>
            public Task<List<FingeringShortDto>> ShortList(Scale scale, string identity)
            {
                var request = new RestRequest("scales/{id}/fingerings", Method.GET);
                request.AddUrlSegment("id", scale.Id);
                request.AddQueryParameter("identity", identity ?? "");
                return _owner.Execute<List<FingeringShortDto>>(request);
            }

            public Task<FingeringShortDto> Save(FingeringDto fingering, Scale scale, string identity)
            {
                var request = new RestRequest("scales/{id}/fingerings", Method.POST);
                request.AddUrlSegment("id", scale.Id);
                request.AddQueryParameter("identity", identity ?? "");
                // The fingering goes as the JSON body, and the reply is read as a single
                // FingeringShortDto.
                request.AddJsonBody(fingering);
                return _owner.Execute<FingeringShortDto>(request);
            }
        }

        static ServiceClient()
        {
            ServiceClient.apiCertHash = new byte[]
            {
		  0xB5,
		  0x00,
		  0x55,
		  0xB3,
		  0xE3,
		  0xD2,
		  0x40,
		  0x42,
		  0x46,
		  0xD3,
		  0x92,
		  0xAE,
		  0x02,
		  0xF5,
		  0x63,
		  0x95,
		  0xD1,
		  0xC6,
		  0x39,
		  0xA4
            };
        }

        public sealed partial class ServiceStackSerializer : IDeserializer, RestSharp.Serializers.ISerializer
        {
            /// <summary>
            /// Engine serializer that does the actual string conversion in both directions.
            /// </summary>
            private readonly ISerializer _strategy;

            private string _rootElement;

            private string _namespace;

            private string _dateFormat;

            /// <summary>
            /// RootElement, Namespace and DateFormat satisfy the RestSharp serializer interfaces;
            /// conversion goes through _strategy alone.
            /// </summary>
            public string RootElement
            {
                get { return this._rootElement; }
                set { this._rootElement = value; }
            }

            public string Namespace
            {
                get { return this._namespace; }
                set { this._namespace = value; }
            }

            public string DateFormat
            {
                get { return this._dateFormat; }
                set { this._dateFormat = value; }
            }

            public string ContentType
            {
                get;
                set;
            }

            public ServiceStackSerializer(ISerializer strategy)
            {
                this._strategy = strategy;
            }

            public string Serialize(object obj)
            {
                return _strategy.ToString(obj);
            }

            /// <summary>
            /// Converts response.Content through the engine serializer into T.
            /// </summary>
            public T Deserialize<T>(IRestResponse response)
            {
                return _strategy.FromString<T>(response.Content);
            }

            /// <summary>
            /// A transport failure rethrows the response's own exception. Otherwise any status of
            /// 400 or more throws InvalidOperationException with code and description; a 404
            /// described as Not Found gives "404 Not Found".
            /// </summary>
            public static void HandleStatusCode(IRestResponse response, ISerializer serializer)
            {
                if (response.ErrorException != null)
                    throw response.ErrorException;
                if ((int)response.StatusCode >= 400)
                    throw new InvalidOperationException($"{(int)response.StatusCode} {response.StatusDescription}");
            }
        }
    }
}
