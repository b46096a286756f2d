/*
 * Collects codes from the factor XML of every attested work place and turns them into a list of
 * names. fill_data takes Kod values from ChemicalAgent, ChemicalAgentNoNormValue and Enzyme
 * elements of factors with factor_id 1, and from ChemicalAgent elements of factors with factor_id
 * 3. It removes repeats within each list and looks each code up through util.Dictionary. him_ids
 * stays null until fill_data runs, and each call replaces it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.XPath;
using evrario.classes;
using evrario.classes.reports;

namespace evrario.classes.reports
{
    class XReport3
    {
        public List<string> him_ids { get; set; }

        public void fill_data(XAttestation Attestation)
        {
            him_ids = new List<string>();

            List<string> chem_ag = new List<string>();
            List<string> chem_ag_noval = new List<string>();
            List<string> enzyme = new List<string>();
            List<string> chem_ag_sout = new List<string>();

            //находим все вредные вещества и ферменты на аттестованных РМ
            IEnumerable<XElement> xens;
            foreach (XWorkPlaceAttested rm in Attestation.Enterprise.WorkPlaces.WorkPlacesAttested.RMs)
            {                
                foreach (XFactor f in rm.Conditions.factors)
                {
                    // Factors without XML are skipped.
                    if (f.factor_id == 1 && f.getXML != null)
                    {                        
                        //вредные вещества
                        xens = f.getXML.XPathSelectElements("descendant-or-self::ChemicalAgent/Kod");
                        // descendant-or-self matches a ChemicalAgent at the factor's root element
                        // or at any depth below it, and then takes each direct Kod child's text.
                        chem_ag.AddRange(xens.Select(m => m.Value));
                        xens = f.getXML.XPathSelectElements("descendant-or-self::ChemicalAgentNoNormValue/Kod");
                        chem_ag_noval.AddRange(xens.Select(m => m.Value));
                        //ферменты
                        xens = f.getXML.XPathSelectElements("descendant-or-self::Enzyme/Kod");
                        enzyme.AddRange(xens.Select(m => m.Value));                        
                    }                    
                }
                // A second pass over the same factors picks factor_id 3, whose ChemicalAgent codes
                // go into their own list.
                foreach (XFactor f in rm.Conditions.factors)
                {
                    if (f.factor_id == 3 && f.getXML != null)
                    {
                        //вредные вещества
                        xens = f.getXML.XPathSelectElements("descendant-or-self::ChemicalAgent/Kod");
                        chem_ag_sout.AddRange(xens.Select(m => m.Value));
                    }
                }                
            }

            // убираем  дубли
            chem_ag = chem_ag.Distinct().ToList();
            chem_ag_noval = chem_ag_noval.Distinct().ToList();
            enzyme = enzyme.Distinct().ToList();
            chem_ag_sout = chem_ag_sout.Distinct().ToList();

            //преобразуем ид_э в текст
            him_ids.AddRange(chem_ag.Select(m => util.Dictionary.get_himEx(m).Name));
            // Repeats are removed only inside each list, so a code found under both factor_id 1
            // and factor_id 3 yields its name twice. Names are appended in list order:
            // ChemicalAgent, ChemicalAgentNoNormValue, Enzyme, then the factor_id 3 agents.
            him_ids.AddRange(chem_ag_noval.Select(m => util.Dictionary.get_himEx(m).Name));
            him_ids.AddRange(enzyme.Select(m => util.Dictionary.get_enzymeEx(m).Name));
            him_ids.AddRange(chem_ag_sout.Select(m => util.Dictionary.get_himEx(m).Name));
        }

    }

    class him_cls
    {
        public string him_id { get; set; }
    }
}
