using Xunit;

namespace AspxOS.Tests
{
    // H1: an administrator-defined web page with nav bar, banner, shared code and footer
    public class HomeTests
    {
        [Fact]
        public void FrontPageHasNavBarBannerSharedCodeAndFooter()
        {
            string page = new Site().Get("AspxOS_Home.aspx?A=index");
            Assert.DoesNotContain("<!--导航条模板-->", page);
            Assert.DoesNotContain("<!--总导航条-->", page);
            Assert.DoesNotContain("<!--公用代码-->", page);
            Assert.Contains("AspxOS_User.aspx", page);       // banner (setting 8)
            Assert.Contains("免费版（未注册）", page);          // footer: unregistered
        }

        [Fact]
        public void OnlyMyCodeGivesTheRawPage()
        {
            string page = new Site().Get("AspxOS_Home.aspx?A=index&OnlyMyCode=Y&NoLookBanQuan=Y");
            Assert.Contains("<!--导航条模板-->", page);
            Assert.DoesNotContain("版权申明", page);
        }

        [Fact]
        public void UnknownCodeGivesAnEmptyPageAndIndexRedirects()
        {
            string page = new Site().Get("AspxOS_Home.aspx?A=nosuchpage&OnlyMyCode=Y&NoLookBanQuan=Y");
            Assert.Equal("", page.Trim());
            // The handler in Site follows redirects, so the body checked is the page index.aspx
            // lands on.
            Assert.Contains("免费版（未注册）", new Site().Get("index.aspx"));
        }
    }
}
