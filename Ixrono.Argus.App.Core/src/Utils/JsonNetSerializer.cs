/*
 * Adapts Json.NET to RestSharp: request bodies and parameter values are written by
 * JsonConvert.SerializeObject, and response content is read by JsonConvert.DeserializeObject, with
 * no settings passed in.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serialization;

namespace Ixrono.Argus.App.Core.Utils
{
    /// <summary>
    /// RestSharp serializer on Json.NET: request bodies are written and responses read with it.
    /// </summary>
    public class JsonNetSerializer : IRestSerializer
    {
        public string[] SupportedContentTypes { get; } =
        {
            "application/json", "text/json", "text/x-json", "text/javascript", "*+json"
        };

        public DataFormat DataFormat => DataFormat.Json;

        public string ContentType { get; set; } = "application/json";

        public string Serialize(object obj) => JsonConvert.SerializeObject(obj);

        /// <summary>
        /// Writes only the parameter's Value; its name is not part of the body.
        /// </summary>
        public string Serialize(Parameter parameter) => JsonConvert.SerializeObject(parameter.Value);

        public T Deserialize<T>(IRestResponse response) => JsonConvert.DeserializeObject<T>(response.Content);
    }
}
