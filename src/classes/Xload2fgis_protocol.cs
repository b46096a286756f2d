/*
 * Describes one protocol of the upload file as a Json.NET model. Each attribute names the JSON
 * key, and the nested customer, test object, addresses, equipment and users become JSON objects
 * and arrays. The two JsonIgnore properties are left out of the JSON and only show the boolean
 * flags as Да or Нет.
 */
using System.Collections.ObjectModel;

namespace evrario.classes
{
    /// <summary>
    /// One measurement protocol of the upload file; the JSON names match the property names.
    /// </summary>
    class Xload2fgis_protocol
    {
        [Newtonsoft.Json.JsonProperty("number")]
        public string number { get; set; }
        [Newtonsoft.Json.JsonProperty("date")]
        public string date { get; set; }
        [Newtonsoft.Json.JsonProperty("testStartDate")]
        public string testStartDate { get; set; }
        [Newtonsoft.Json.JsonProperty("testEndDate")]
        public string testEndDate { get; set; }
        [Newtonsoft.Json.JsonProperty("applicationDate")]
        public string applicationDate { get; set; }
        [Newtonsoft.Json.JsonProperty("isCustomerPlace")]
        public bool isCustomerPlace { get; set; }
        /// <summary>
        /// Left out of the JSON; it shows isCustomerPlace as Да for true and Нет for false.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string isCustomerPlaceString
        {
            get { return isCustomerPlace ? "Да" : "Нет"; }
        }
        [Newtonsoft.Json.JsonProperty("isEquipmentNotSpecified")]
        public bool isEquipmentNotSpecified { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string isEquipmentNotSpecifiedString
        {
            get { return isEquipmentNotSpecified ? "Да" : "Нет"; }
        }
        [Newtonsoft.Json.JsonProperty("customer")]
        public Xcustomer customer { get; set; }
        [Newtonsoft.Json.JsonProperty("testObject")]
        public XtestObject testObject { get; set; }
        /// <summary>
        /// ObservableCollection lets a bound grid see items added or removed after binding.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("testAddresses")]
        public ObservableCollection<XtestAddress> testAddresses { get; set; }
        [Newtonsoft.Json.JsonProperty("equipments")]
        public ObservableCollection<Xequipment> equipments { get; set; }
        [Newtonsoft.Json.JsonProperty("approvedUsers")]
        public ObservableCollection<XapprovedUser> approvedUsers { get; set; }
    }
}
