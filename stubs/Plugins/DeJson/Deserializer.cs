// Stand-in for DeJson (a JSON library no registry serves): Deserializer hands the work to LitJson.
using LitJson;

namespace DeJson
{
    public class Deserializer
    {
        /// <summary>The object of type T that the JSON text describes (public fields by name).</summary>
        public T Deserialize<T>(string json)
        {
            return JsonMapper.ToObject<T>(json);
        }
    }
}
