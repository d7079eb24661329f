using Xunit;

namespace BraneLio.Tests
{
    [Collection("site")]
    public class SiteTests
    {
        readonly Site site;
        public SiteTests(Site site) { this.site = site; }

        [Fact]
        public void ErrorPageShowsTheUrlAndMessageItIsGiven()
        {
            var r = site.NewClient().Get("/Error.aspx?url=a%3Cb&message=b");
            Assert.Contains("a&lt;b<br>b", r.Body);
        }
    }
}
