/*
 * Checks that loading the Enterprise element of the sample file builds the expected workplace
 * groups, factor classes, analogue links and committee. Most tests load the sample through
 * LoadEnterprise, and some then call load again on a single workplace or factor to see what a
 * fresh element changes. The rest build factors or conditions straight from inline XML.
 */
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using evrario.classes;
using Xunit;

namespace evrario.Tests
{
    /// <summary>
    /// Opening an assessment file: the Enterprise element of tests/data/sample.xml and the loaders
    /// under it, as MainWindow.loadXML calls them.
    /// </summary>
    public class EnterpriseTests
    {
        /// <summary>
        /// Reads the sample anew on each call, relative to the working folder, and returns the
        /// first element the XPath matches.
        /// </summary>
        private static XElement Sample(string xpath)
        {
            return XDocument.Load("data/sample.xml").XPathSelectElement(xpath);
        }

        private static XEnterprise LoadEnterprise()
        {
            XEnterprise enterprise = new XEnterprise();
            enterprise.load(Sample("//Attestation/Enterprise"));
            return enterprise;
        }

        [Fact]
        public void Enterprise_load_builds_the_workplace_tree_with_factor_classes()
        {
            XEnterprise enterprise = LoadEnterprise();
            XWorkPlaces wp = enterprise.WorkPlaces;

            // The four groups are expected in PlaceGroups in exactly this order: declared,
            // impossible, attested, similar.
            Assert.Equal(new object[] { wp.WorkPlacesDeclared, wp.WorkPlacesImpossible, wp.WorkPlacesAttested, wp.SimilarWorkPlaces }, wp.PlaceGroups);
            Assert.Equal(new[] { "1", "2" }, wp.WorkPlacesAttested.RMs.Select(m => m.Id));
            Assert.Equal("5", wp.SimilarWorkPlaces.RMs.Single().Id);
            // Each OKVED code is expected to be followed by a semicolon, the last one included.
            Assert.Equal("25.62;26.51;", enterprise.OKVEDstr);
            Assert.Equal(new[] { "Легкие несчастные случаи", "Со смертельным исходом" }, enterprise.Accidents.Select(a => a.CategoryName));

            XWorkPlaceAttested rm1 = wp.WorkPlacesAttested.RMs[0];
            Assert.Equal("Токарь", rm1.Position);
            Assert.Equal(3, rm1.WorkersQuantity);
            Assert.Equal("3.2", rm1.WorkingConditionsSum);
            // The need for a compensation is expected as 1 or 0, not as a bool.
            Assert.Equal(1, rm1.Compensations.PayIncrease.NeedToEstablish);
            Assert.Equal(0, rm1.Compensations.HalfDay.NeedToEstablish);
            Assert.Equal(1, wp.WorkPlacesAttested.RMs[1].WorkPlaceDeclared);
            // Declared workplaces are expected to get a Compensations object too, even though only
            // attested ones are checked for values.
            Assert.NotNull(wp.WorkPlacesDeclared.RMs.Single().Compensations);

            // Fourteen fixed factors, then the high-pressure factor and the diver and caisson ones.
            Assert.Equal(17, rm1.Conditions.factors.Count);
            // Index 3 is the fourth factor, noise; its protocol is expected as the number and date
            // joined by " от ".
            XFactor noise = rm1.Conditions.factors[3];
            Assert.Equal("3.2", noise.WorkingConditions);
            Assert.Equal("3.1", noise.WorkingConditionsPPE);
            Assert.Equal("4-Ш от 2024-03-15", noise.Protocol);
            Assert.Equal("Просмотр", noise.Action);
            // Positions 4 and 10 are expected to hold their own factor subclasses rather than the
            // plain XFactor.
            Assert.IsType<XFactor5>(rm1.Conditions.factors[4]);
            Assert.IsType<XFactor11>(rm1.Conditions.factors[10]);
            Assert.Equal("2", rm1.Conditions.factors[10].WorkingConditions);

            Assert.Equal("5", enterprise.AnalGroups.FindAnalRMNums("1"));
            Assert.Equal("1", wp.SimilarWorkPlaces.RMs[0].AnalRMNums);
            Assert.Equal("", enterprise.AnalGroups.FindAnalRMNums("3"));
        }

        [Fact]
        public void Workplace_class_is_the_stricter_and_a_similar_one_takes_its_analogue_class()
        {
            XEnterprise enterprise = LoadEnterprise();
            XSimilarWorkPlace similar = enterprise.WorkPlaces.SimilarWorkPlaces.RMs[0];
            Assert.Equal("3.2", similar.WorkingConditionsSum);

            // A second load replaces the earlier 3.2: with classes 2 and 3.1 the result is
            // expected to be 3.1, the stricter of the two.
            similar.load(XElement.Parse("<SimilarWorkPlace><WorkingConditions>2</WorkingConditions><WorkingConditionsPPE>3.1</WorkingConditionsPPE></SimilarWorkPlace>"));
            Assert.Equal("3.1", similar.WorkingConditionsSum);

            XWorkPlaceImpossible impossible = enterprise.WorkPlaces.WorkPlacesImpossible.RMs[0];
            // Workplaces where an assessment is impossible are expected to show "-" as their
            // class.
            Assert.Equal("-", impossible.WorkingConditionsSum);
            // A quantity that is not a number, such as "два", is expected to give 0 instead of
            // throwing.
            impossible.load(XElement.Parse("<W><WorkersQuantity>два</WorkersQuantity></W>"));
            Assert.Equal(0, impossible.WorkersQuantity);
        }

        [Fact]
        public void Factor_conclusion_joins_protocols_and_sets_the_view_action_only_with_a_class()
        {
            XFactor4 noise = new XFactor4();
            // Three protocols: number and date, date only, number only; the one without a number
            // is dropped, the one without a date gives its number alone, and they are joined by ";
            // ".
            noise.load_kut(XElement.Parse("<Noise><Protocol><Number>4</Number><Date>2024-03-15</Date></Protocol><Protocol><Date>2024-03-16</Date></Protocol><Protocol><Number>5</Number></Protocol><NormativeAct>СП 2.2.3670-20</NormativeAct></Noise>"));
            Assert.Equal("4 от 2024-03-15; 5", noise.Protocol);
            // Without a WorkingConditions element the class is expected to be "-" and no view
            // action is set.
            Assert.Equal("-", noise.WorkingConditions);
            Assert.Null(noise.Action);
            Assert.Single(noise.NormativeActs);

            XFactor2 bio = new XFactor2();
            bio.load_kut(XElement.Parse("<BiologicalFactors><WorkingConditions>3.1</WorkingConditions></BiologicalFactors>"));
            Assert.Equal("3.1", bio.WorkingConditions);
            // Unlike noise in the sample, the biological factor is expected to have no action even
            // though it has a class.
            Assert.Null(bio.Action);
        }

        [Fact]
        public void Special_factors_take_the_highest_class_of_their_parameters()
        {
            XConditions conditions = new XConditions();
            conditions.load_kuts(XElement.Parse(
                "<Factors><AirGasHighPressureSpecificity>" +
                "<AirGasHighPressure><WorkingConditions>3.1</WorkingConditions><Date>2024-03-15</Date></AirGasHighPressure>" +
                "<MedicalOxigenHighPartialPressure><WorkingConditions>3.3</WorkingConditions></MedicalOxigenHighPartialPressure>" +
                "<OxigenNitrogenCarbonDioxideHighPartialPressure><WorkingConditions>2</WorkingConditions></OxigenNitrogenCarbonDioxideHighPartialPressure>" +
                "</AirGasHighPressureSpecificity></Factors>"));

            // Index 14 is the high-pressure factor; 3.3 is the highest of 3.1, 3.3 and 2, and the
            // date comes from the one parameter that carries one.
            XFactor1102 f = (XFactor1102)conditions.factors[14];
            Assert.Equal("3.3", f.WorkingConditions);
            Assert.Equal("2024-03-15", f.izm_date);
        }

        [Fact]
        public void Committee_lists_the_chairman_first()
        {
            XCommittee committee = new XCommittee();
            committee.load(Sample("//Attestation/Committee"));
            // The chairman is expected first, then the members in the order they are listed.
            Assert.Equal(new[] { "Председатель", "Член комиссии", "Член комиссии" }, committee.All.Select(m => m.status));
            Assert.StartsWith("Смирнов ", committee.All[0].fio);

            // A committee that has loaded nothing already holds a single chairman entry.
            Assert.Equal("Председатель", new XCommittee().All.Single().status);
        }
    }
}
