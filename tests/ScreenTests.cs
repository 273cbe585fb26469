using Xunit;
using static Security.Tests.Site;

namespace Security.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void OpensTheScreenWithTheFirstTCodeOfTheNetwork()
        {
            Fresh();
            string cPage = Page("ZZLiveBlock=DEMO");
            Assert.Equal("T100", Shown(cPage));
            Assert.Contains("Gate alarm", cPage);
        }
    }
}
