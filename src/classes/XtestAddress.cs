/*
 * Address record for JSON: five strings, from country down to a free-form otherAddress, each read
 * from and written to the JSON key with its own name.
 */
using System.Windows;

namespace evrario.classes
{
    class XtestAddress
    {
        [Newtonsoft.Json.JsonProperty("country")]
        public string country { get; set; }
        [Newtonsoft.Json.JsonProperty("subject")]
        public string subject { get; set; }
        [Newtonsoft.Json.JsonProperty("subregion")]
        public string subregion { get; set; }
        [Newtonsoft.Json.JsonProperty("city")]
        public string city { get; set; }
        [Newtonsoft.Json.JsonProperty("otherAddress")]
        public string otherAddress { get; set; }        
    }
}
