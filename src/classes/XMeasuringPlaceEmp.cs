/*
 * Models one measuring place of the non-ionizing radiation report and the records nested in it.
 * XMeasuringPlaceEmp.load first lets the base class read the element. It then picks up its own
 * scalar fields, one MeasuringDataEmp per MeasuringData child and one XRadionuclide per
 * Radionuclide child. GetMeasuringData joins the loaded measurement values into the single text
 * that XElectricField shows in a place's row.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace evrario.classes
{
    class XMeasuringPlaceEmp : XMeasuringPlace
    {
        /// <summary>
        /// Both lists are created here so that load can append to them and GetMeasuringData can
        /// iterate them even when the XML has no such children.
        /// </summary>
        public XMeasuringPlaceEmp()
        {
            MeasuringDatas = new List<MeasuringDataEmp>();
            Radionuclides = new List<XRadionuclide>();
        }

        public string Value { get; set; }
        public string Name { get; set; }
        public string Date { get; set; }
        public string Duration { get; set; }
        public string FactorSource { get; set; }
        public string RadiationType { get; set; }
        public List<MeasuringDataEmp> MeasuringDatas { get; set; }
        public List<XRadionuclide> Radionuclides { get; set; }

        /// <summary>
        /// Repeated scalar tags overwrite earlier ones, while repeated MeasuringData and
        /// Radionuclide tags accumulate in document order. Tags not listed are left to the base
        /// load call.
        /// </summary>
        public void load(XElement elt_com)
        {
            base.load(elt_com);

            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "Value":
                        
                        Value = util.get_sign(el) + el.Value;

						break;
                    case "Name":

                        Name = el.Value;

						break;
                    case "Date":

                        Date = el.Value;

						break;
                    case "Duration":

                        Duration = el.Value;

						break;
                    case "FactorSource":

                        FactorSource = el.Value;

						break;
                    case "MeasuringData":

                        var md = new MeasuringDataEmp();
                        md.load(el);
                        MeasuringDatas.Add(md);

						break;
                    case "RadiationType":

                        RadiationType = el.Value;

						break;
                    case "Radionuclide":

                        LoadRadionuclides(el);

						break;
                }
            }
        }

        /// <summary>
        /// Builds one entry from the element's children. Missing children leave their fields null,
        /// and Caption is never set here.
        /// </summary>
        private void LoadRadionuclides(XElement elt_com)
        {
            XRadionuclide radionuclide = new XRadionuclide();

            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "Kod":
                        
                        radionuclide.Kod = el.Value;

						break;
                    case "InhalationCompoundType":
                        
                        radionuclide.InhalationCompoundType = el.Value;

						break;
                    case "VolumetricActivity":
                        
                        radionuclide.VolumetricActivity = el.Value;

						break;
                }
            }

            Radionuclides.Add(radionuclide);
        }

        /// <summary>
        /// Joins the values with "; ", so values 1.2 and 3.4 give "1.2; 3.4". While the result is
        /// still empty, a null or empty value adds nothing, so a leading null leaves no separator.
        /// A null after that adds a bare separator: 1.2 then null gives "1.2; ". With no data the
        /// result is an empty string.
        /// </summary>
        public string GetMeasuringData
        {
            get
            {
                string retval = ""; 
                foreach (var d in MeasuringDatas)
                {
                    retval = retval == "" ? d.Value ?? "" : retval + "; " + d.Value;                
                }
                return retval;
            }
        }
    }

    /// <summary>
    /// Plain data holder filled by XMeasuringPlaceEmp.LoadRadionuclides.
    /// </summary>
    class XRadionuclide
    {
        public string Caption { get; set; }

        public string Kod { get; set; }
        public string VolumetricActivity { get; set; }
        public string InhalationCompoundType { get; set; }
    }

    /// <summary>
    /// One reading at a place. Value carries the util.get_sign prefix in the same way as the field
    /// and place values.
    /// </summary>
    class MeasuringDataEmp
    {
        public string Height { get; set; }
        public string Value { get; set; }

        public void load(XElement elt_com)
        {
            string tagName;
            foreach (XElement el in elt_com.Elements())
            {
                tagName = el.Name.ToString();
                switch (tagName)
                {
                    case "Height":
                        
                        Height = el.Value;

						break;
                    case "Value":
                        
                        Value = util.get_sign(el) + el.Value;

						break;
                }
            }
        }

    }
}
