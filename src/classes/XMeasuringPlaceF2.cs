/*
 * Reads one measuring place from an XML element. It runs base.load on the element first, then
 * copies the text of the direct child elements Name, Date, ConcentrationMax, Duration and
 * FactorSource into string properties.
 */
using System.Xml.Linq;

namespace evrario.classes
{
	class XMeasuringPlaceF2 : XMeasuringPlace
	{
		public XMeasuringPlaceF2() : base() { }

		private string _Name;
		public string Name
		{ get { return _Name; } set { _Name = value; } }
		private string _Date;
		public string Date
		{ get { return _Date; } set { _Date = value; } }
		private string _ConcentrationMax;
		public string ConcentrationMax
		{ get { return _ConcentrationMax; } set { _ConcentrationMax = value; } }
		private string _Duration;
		public string Duration
		{ get { return _Duration; } set { _Duration = value; } }
		private string _FactorSource;
		public string FactorSource
		{ get { return _FactorSource; } set { _FactorSource = value; } }

		/// <summary>
		/// This method hides the base load rather than overriding it, so a call through an
		/// XMeasuringPlace reference runs only base.load. XMicroorganismPathogenic calls it on an
		/// XMeasuringPlaceF2 variable, so this version runs there.
		/// </summary>
		new public void load(XElement elt_com)
		{
			base.load(elt_com);
			// Only direct children are read and unknown names are ignored. If an element repeats,
			// its later value overwrites the earlier one.
			foreach (XElement elt in elt_com.Elements())
			{
				string name = elt.Name.ToString();
				switch (name)
				{
				case "Name":
					Name = elt.Value;
					break;
				case "Date":
					Date = elt.Value;
					break;
				case "ConcentrationMax":
					ConcentrationMax = elt.Value;
					break;
				case "Duration":
					Duration = elt.Value;
					break;
				case "FactorSource":
					FactorSource = elt.Value;
					break;
				}
			}
		}
	}
}
