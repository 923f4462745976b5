using Xunit;
namespace Security.Tests
{
    public class ProbeTests
    {
        [Fact]
        public void Probe()
        {
            var p = new DORREVEX.DF.Presentation.Flow.PieDataPoint("a", 2);
            Assert.Equal(2, p.Value);
        }
    }
}
