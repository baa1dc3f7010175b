// Stand-in for UnityEngine.JsonUtility: the public fields of a serializable class, to and from JSON.
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = true }
        };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }
}
