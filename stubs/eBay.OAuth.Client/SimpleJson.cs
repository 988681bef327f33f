// Stand-in for the SimpleJson package, which NuGet does not serve here: hands on to RestSharp's own SimpleJson.
namespace SimpleJson
{
    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return global::RestSharp.SimpleJson.DeserializeObject<T>(json);
        }
    }
}
