/*
 * Reads one measuring place element for the lighting factor. Text children fill the string
 * properties, and each of the five parameter children becomes an XOsvParam with a fixed Russian
 * caption, which then loads its own contents. A parameter whose element is missing stays null;
 * XFactor12.getXAML uses that to decide which rows and buttons to show. Unknown children are
 * ignored, and element order does not matter.
 */
using System;
using System.Xml.Linq;

namespace evrario.classes
{
    class XMeasuringPlaceOsv: XMeasuringPlace
    {
        public string Name { get; set; }
        public string Date { get; set; }
        public string Duration { get; set; }
        public string WorkingConditions { get; set; }
        public string LevelAndOrientation { get; set; }
        public string RoomType { get; set; }
        /// <summary>
        /// Is set to empty before parsing, so it is not left null after load. getXAML treats any
        /// non-empty value as marking the place.
        /// </summary>
        public string RoomType996n { get; set; }
        public string VisualWorkCategory { get; set; }

        public XOsvParam GeneralIllumination { get; set; }
        public XOsvParam CombinedIlluminationTotal { get; set; }
        public XOsvParam CombinedIlluminationFromGeneral { get; set; }
        public XOsvParam DirectGlare { get; set; }
        public XOsvParam ReflectedGlare { get; set; }


        public void load(XElement elt_com)
        {
            // This reset runs before base.load and the loop, so a value from an earlier load of
            // the same object cannot survive when the element is absent.
            RoomType996n = "";
            base.load(elt_com);
            String elt_name = "";
            foreach (XElement elt_info in elt_com.Elements())
            {
                elt_name = elt_info.Name.ToString();
                switch (elt_name)
                {
                    case "Name":
                        this.Name = elt_info.Value;
                        break;
                    case "Date":
                        this.Date = elt_info.Value;
                        break;
                    case "Duration":
                        this.Duration = elt_info.Value;
                        break;
                    case "WorkingConditions":
                        this.WorkingConditions = elt_info.Value;
                        break;
                    case "LevelAndOrientation":
                        this.LevelAndOrientation = elt_info.Value;
                        break;
                    case "RoomType":
                        this.RoomType = elt_info.Value;
                        break;
                    case "RoomType996n":
                        this.RoomType996n = elt_info.Value;
                        break;
                    case "VisualWorkCategory":
                        this.VisualWorkCategory = elt_info.Value;
                        break;
                    case "GeneralIllumination":
                        // A repeated element creates a fresh object each time, so the last
                        // occurrence wins.
                        GeneralIllumination = new XOsvParam("Измеренное значение освещенности при общем освещении рабочей поверхности (лк)");
                        GeneralIllumination.load(elt_info);
                        break;
                    case "CombinedIlluminationTotal":
                        CombinedIlluminationTotal = new XOsvParam("Измеренное значение освещенности (всего) при комбинированном освещении рабочей поверхности (лк)");
                        CombinedIlluminationTotal.load(elt_info);
                        break;
                    case "CombinedIlluminationFromGeneral":
                        CombinedIlluminationFromGeneral = new XOsvParam("Измеренное значение освещенности (от общего) при комбинированном освещении рабочей поверхности (лк)");
                        CombinedIlluminationFromGeneral.load(elt_info);
                        break;
                    case "DirectGlare":
                        DirectGlare = new XOsvParam("Прямая блескость");
                        DirectGlare.load(elt_info);
                        break;
                    case "ReflectedGlare":
                        ReflectedGlare = new XOsvParam("Отраженная блескость");
                        ReflectedGlare.load(elt_info);
                        break;
                }
            }
        }

        /// <summary>
        /// Properties stay at their defaults until load runs.
        /// </summary>
        public XMeasuringPlaceOsv()
        {
        }



    }
}
