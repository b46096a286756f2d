/*
 * Describes one equipment item as four strings, each bound to a same-named JSON key via
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace evrario.classes
{
    internal class Xequipment
    {
        [JsonProperty("name")]
        public string name { get; set; }
        
        [JsonProperty("factoryNumber")]
        public string factoryNumber { get; set; }

        [JsonProperty("inventoryNumber")]
        public string inventoryNumber { get; set; }

        /// <summary>
        /// The year is typed as a string, not a number.
        /// </summary>
        [JsonProperty("exploitationStartYear")]
        public string exploitationStartYear { get; set; }
    }
}
