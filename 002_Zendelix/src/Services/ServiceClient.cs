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

        private ISerializer _engineSerializer;

        private static readonly byte[] apiCertHash;

        private Profile Profile { get; }

        public ServiceClient(string url, ISerializer engineSerializer, Workspace workspace)
        {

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
            private readonly ISerializer _strategy;

            private string _rootElement;

            private string _namespace;

            private string _dateFormat;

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

            public static void HandleStatusCode(IRestResponse response, ISerializer serializer)
            {
            }
        }
    }
}
