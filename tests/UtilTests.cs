using System.Xml.Linq;
using evrario.classes;
using Xunit;

namespace evrario.Tests
{
    public class UtilTests
    {
        [Fact]
        public void Val_reads_classes_and_gives_zero_for_dash()
        {
            Assert.Equal(3.2, util.Val("3.2"));
            Assert.Equal(4, util.Val("4"));
            Assert.Equal(0, util.Val("-"));
            Assert.Equal(0, util.Val(null));
        }
    }
}
