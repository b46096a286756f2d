/*
 * Checks the util helpers that loaders and reports rely on: parsing classes, comparison signs,
 * percent text and flattening text to one line.
 */
using System.Xml.Linq;
using evrario.classes;
using Xunit;

namespace evrario.Tests
{
    /// <summary>
    /// The rules of util that the loaders and reports rest on.
    /// </summary>
    public class UtilTests
    {
        [Fact]
        public void Val_reads_classes_and_gives_zero_for_dash_or_nothing()
        {
            // The invariant culture makes "3.2" parse the same under any system locale.
            Assert.Equal(3.2, util.Val("3.2"));
            Assert.Equal(4, util.Val("4"));
            Assert.Equal(0, util.Val("-"));
            Assert.Equal(0, util.Val(null));
        }

        [Fact]
        public void get_sign_returns_the_sign_attribute_or_nothing()
        {
            // The XML entity &lt; in the attribute is read back as "<".
            Assert.Equal("<", util.get_sign(XElement.Parse("<ConcentrationMax Sign=\"&lt;\">0.5</ConcentrationMax>")));
            Assert.Equal("", util.get_sign(XElement.Parse("<ConcentrationMax>0.5</ConcentrationMax>")));
        }

        [Fact]
        public void get_procent_from_duration_is_empty_without_a_duration()
        {
            Assert.Equal("60%", util.get_procent_from_duration("60"));
            Assert.Equal("", util.get_procent_from_duration(null));
            Assert.Equal("", util.get_procent_from_duration(""));
        }

        [Fact]
        public void replace_chars_makes_one_line_and_never_null()
        {
            // "\r\n" becomes one space, not two, and a tab becomes a space.
            Assert.Equal("ГОСТ 12.1.005 п.2 табл.1", util.replace_chars("ГОСТ 12.1.005\r\nп.2\tтабл.1"));
            Assert.Equal("", util.replace_chars(null));
        }
    }
}
