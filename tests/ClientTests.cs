using CydaNia;
using Xunit;

namespace Tests
{
    public class ClientTests
    {
        [Fact]
        public void ConnectsToTheServerAndNotToAClosedPort()
        {
            using (StandIn standIn = new StandIn())
            {
                Assert.True(new CydaNia.MAClient(standIn.Url, "Unknown", "d", "i", "test", null).Connected);
            }
            Assert.False(new CydaNia.MAClient("http://127.0.0.1:1/MAWebService2/Admin.asmx", "Unknown", "d", "i", "test", null).Connected);
        }
    }
}
