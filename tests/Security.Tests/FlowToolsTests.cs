using ResourceManager = System.Resources.ResourceManager;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    public class FlowToolsTests
    {
        [Fact]
        public void AboutTextShipsUnderTheNameThatTheResourcesClassReads()
        {
            // SystemSetItemType only locates the assembly; a base name that ships nowhere makes
            // GetString throw.
            var resources = new ResourceManager("DORREVEX.DF.Presentation.Flow.Properties.Resources", typeof(SystemSetItemType).Assembly);

            Assert.False(string.IsNullOrWhiteSpace(resources.GetString("AboutUs")));
        }
    }
}
