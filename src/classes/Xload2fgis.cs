/*
 * Top-level JSON document that holds format and sender metadata plus a list of protocol entries.
 */
using System.Collections.ObjectModel;


namespace evrario.classes
{
    class Xload2fgis
    {
        [Newtonsoft.Json.JsonProperty("formatVersion")]
        public string formatVersion { get; set; }
        [Newtonsoft.Json.JsonProperty("sender")]
        public string sender { get; set; }
        [Newtonsoft.Json.JsonProperty("senderVersion")]
        public string senderVersion { get; set; }
        public ObservableCollection<Xload2fgis_protocol> protocols { get; set; }

        public Xload2fgis()
        {
            // Created here so protocols is not null right after construction; Newtonsoft's default
            // handling fills this existing collection when it reads JSON.
            protocols = new ObservableCollection<Xload2fgis_protocol>();
        }
    }
}
