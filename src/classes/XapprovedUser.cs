/*
 * Carries a person's three name parts, position and role as strings, bound to JSON keys by
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace evrario.classes
{
    internal class XapprovedUser
    {
        /// <summary>
        /// Renaming the property keeps this key.
        /// </summary>
        [JsonProperty("lastName")]
        public string lastName { get; set; }

        [JsonProperty("firstName")]
        public string firstName { get; set; }

        [JsonProperty("surName")]
        public string surName { get; set; }

        [JsonProperty("position")]
        public string position { get; set; }

        [JsonProperty("role")]
        public string role { get; set; }
    }
}
