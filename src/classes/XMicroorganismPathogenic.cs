/*
 * Builds a pathogenic microorganism record from an XML element. The element's Name attribute sets
 * Name. Its direct children set Kod, NormValue and WorkingConditions, add NormativeAct texts to a
 * list, and add MeasuringPlace entries, each loaded by XMeasuringPlaceF2. The constructor sets "-"
 * defaults and an empty acts list, but MeasuringPlaces stays null until load runs.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows;

namespace evrario.classes
{
	class XMicroorganismPathogenic
	{
		public List<XMeasuringPlaceF2> MeasuringPlaces;

		public XMicroorganismPathogenic()
		{
			NormativeActs = new List<string>();
			WorkingConditions = "-";
			Name = "-";
		}

		private string _kod;
		public string Kod
		{
			get { return _kod;}
			set { _kod = value;}
		}

		private string _normValue;
		public string NormValue
		{
			get { return _normValue;}
			set { _normValue = value;}
		}

		private string _name;
		public string Name
		{
			get { return _name;}
			set { _name = value;}
		}

		private string _working_conditions;
		public string WorkingConditions
		{
			get { return _working_conditions;}
			set { _working_conditions = value;}
		}

		private List<string> _normativeActs;
		public List<string> NormativeActs
		{
			get { return _normativeActs;}
			set { _normativeActs = value;}
		}

		/// <summary>
		/// Returns the value of the attribute named Name, or "-" if the element has none.
		/// </summary>
		public string GetEltName(XElement elt)
		{
			string result = "-";
			foreach (XAttribute atr in elt.Attributes())
				if (atr.Name == "Name")
					result = atr.Value;
			return result;
		}

		public void load(XElement elt_com, string node)
		{
			Name = GetEltName(elt_com);
			// MeasuringPlaces is rebuilt on every load, but NormativeActs is not. Loading twice
			// therefore appends new acts after those already held.
			MeasuringPlaces = new List<XMeasuringPlaceF2>();
			foreach (XElement elt in elt_com.Elements())
			{
				string name = elt.Name.ToString();
				switch (name)
				{
					case "Kod":
						Kod = elt.Value;
						break;
					case "NormValue":
						NormValue = elt.Value;
						break;
					case "WorkingConditions":
						WorkingConditions = elt.Value;
						break;
					case "NormativeAct":
						NormativeActs.Add(elt.Value);
						break;
					case "MeasuringPlace":
						XMeasuringPlaceF2 place = new XMeasuringPlaceF2();
						MeasuringPlaces.Add(place);
						place.load(elt);
						break;
				}
			}
		}
	}
}
