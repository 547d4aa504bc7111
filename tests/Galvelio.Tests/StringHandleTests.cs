using System.Text;
using VellaLix.Utils;
using Xunit;

namespace Galvelio.Tests
{
    /// <summary>
    /// The share-centre page reads the player's address from the url= value of an obnerex-open
    /// link, as URL-escaped base64.
    /// </summary>
    public class StringHandleTests
    {
        [Fact]
        public void TheUrlValueIsTakenFromAmongOtherParametersAndDecoded()
        {
            string value = StringHandle.AnalysisCommon("?id=7&url=aHR0cDovL2EvP3g9MQ%3D%3D&w=2", "url=");

            Assert.Equal("aHR0cDovL2EvP3g9MQ%3D%3D", value);
            Assert.Equal("http://a/?x=1", StringHandle.DecodeBase64(Encoding.UTF8, value));
        }

        [Fact]
        public void AMissingOrUndecodableValueGivesAnEmptyString()
        {
            Assert.Equal(string.Empty, StringHandle.AnalysisCommon("?curl=x&id=7", "url="));
            Assert.Equal(string.Empty, StringHandle.DecodeBase64(Encoding.UTF8, "not base64!"));
        }
    }
}
