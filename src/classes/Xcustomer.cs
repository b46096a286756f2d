/*
 * Maps a customer JSON record through Newtonsoft.Json attributes, with each JSON key named the
 * same as its property. Three read-only Visibility properties are left out of JSON and are
 * computed from the optional name strings, so a WPF view can collapse the empty ones.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace evrario.classes
{
    class Xcustomer
    {
        [Newtonsoft.Json.JsonProperty("type")]
        public string type { get; set; }
        [Newtonsoft.Json.JsonProperty("FLfio")]
        public string FLfio { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public Visibility isFLfio
        {
            get
            {
                if (String.IsNullOrEmpty(FLfio)) { return Visibility.Collapsed; }
                return Visibility.Visible;
            }
        }
        [Newtonsoft.Json.JsonProperty("YLname")]
        public string YLname { get; set; }
        [Newtonsoft.Json.JsonProperty("ogrn")]
        public string ogrn { get; set; }
        [Newtonsoft.Json.JsonProperty("inn")]
        public string inn { get; set; }
        [Newtonsoft.Json.JsonProperty("kpp")]
        public string kpp { get; set; }
        [Newtonsoft.Json.JsonProperty("phone")]
        public string phone { get; set; }
        /// <summary>
        /// If the JSON has no isRf key, the value stays false, the bool default.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isRf")]
        public bool isRf { get; set; }
        /// <summary>
        /// DefaultValue("") only affects Newtonsoft when a DefaultValueHandling setting uses it; it
        /// does not set the property, which starts null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("IPfio"),DefaultValue("")]
        public string IPfio { get; set; }
        /// <summary>
        /// Same null-or-empty rule as isFLfio, applied to IPfio.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Visibility isIPfio { get {
                if (String.IsNullOrEmpty(IPfio)) { return Visibility.Collapsed; }
                return Visibility.Visible;
            }
        }
        [Newtonsoft.Json.JsonProperty("alienYL"), DefaultValue("")]
        public string alienYL { get; set; }  
        /// <summary>
        /// Same rule again, applied to alienYL.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Visibility isalienYL
        {
            get
            {
                if (String.IsNullOrEmpty(alienYL)) { return Visibility.Collapsed; }
                return Visibility.Visible;
            }
        }        
    }
}
