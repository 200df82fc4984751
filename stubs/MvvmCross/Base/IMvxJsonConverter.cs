// Stands in for MvvmCross's JSON converter (MvvmCross.Base, MvvmCross.Plugin.Json), which is not served here: Newtonsoft.Json.
using Newtonsoft.Json;

namespace MvvmCross.Base
{
    /// <summary>
    /// Unlike MvvmCross's interface, this one has no overload that takes a Type.
    /// </summary>
    public interface IMvxJsonConverter
    {
        T DeserializeObject<T>(string inputText);
        string SerializeObject(object toSerialise);
    }
}

namespace MvvmCross.Plugin.Json
{
    public class MvxJsonConverter : MvvmCross.Base.IMvxJsonConverter
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat
        };

        public T DeserializeObject<T>(string inputText) => JsonConvert.DeserializeObject<T>(inputText, Settings);

        public string SerializeObject(object toSerialise) => JsonConvert.SerializeObject(toSerialise, Formatting.None, Settings);
    }
}
