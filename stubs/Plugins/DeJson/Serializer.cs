// Stand-in for DeJson (a JSON library no registry serves): Serializer hands the work to LitJson.
using LitJson;

namespace DeJson
{
    public class Serializer
    {
        /// <summary>The object's public fields as JSON text; includeTypeInfo is not written.</summary>
        public static string Serialize(object obj, bool includeTypeInfo = false)
        {
            return JsonMapper.ToJson(obj);
        }
    }
}
