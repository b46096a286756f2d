/*
 * JSON record pairing a type string with a name, keyed by the same names.
 */
namespace evrario.classes
{
    class XtestObject
    {
        [Newtonsoft.Json.JsonProperty("type")]
        public string type { get; set; }
        [Newtonsoft.Json.JsonProperty("name")]
        public string name { get; set; }
    }
}
