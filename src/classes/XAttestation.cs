/*
 * Holds the data of one attestation record: file details, identifiers, work-place counts, region,
 * and the nested committee, attestation organization, enterprise, laboratory and report objects
 * that other code fills in.
 */
using System.Collections.Generic;

namespace evrario.classes
{
    class XAttestation
    {
        /// <summary>
        /// Creates every nested object and an empty laboratory list up front, so code that fills
        /// them in needs no null checks; SoutID, Date and the single OuterLaboratory stay null
        /// until set.
        /// </summary>
        public XAttestation()
        {
            FileInfo = new XFileInfo();
            Committee = new XCommittee();
            AttestationOrganization = new XAttestationOrganization();
            Enterprise = new XEnterprise();
            ved_data = new XVed();
            OuterLaboratories = new List<XLaboratory>();
            Reports = new XReports();
            ProductionControlProtocol = "";
        }
        public XFileInfo FileInfo { get; set; }

        public string SoutID { get; set; }

        public string Date { get; set; }

        public int WorkPlacesQuantity { get; set; }

        public int WorkPlacesAttested { get; set; }

        public int Region { get; set; }

        public XCommittee Committee { get; set; }

        public XAttestationOrganization AttestationOrganization { get; set; }
        
        public XLaboratory OuterLaboratory { get; set; }

        public List<XLaboratory> OuterLaboratories { get; set; }

        public XEnterprise Enterprise { get; set; }

        public XVed ved_data { get; set; }

        public XReports Reports { get; set; }

        public string ProductionControlProtocol { get; set; }
    }
}
