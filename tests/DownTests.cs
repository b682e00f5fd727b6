/*
 * Drives the download pages against the running site. Each test first has the administrator make a
 * fresh download category and sub-category through Categories, which scrapes their ids from the
 * admin list and the public index. A newly registered member then checks the markup the pages
 * return. Submit fills the publish form and returns the address the reply's script points to, so
 * D4 and D5 can follow it. D2 first moves the site onto a new SQL Server database and puts the
 * switch back in a finally block.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace AspxOS.Tests
{
    // Downloads (D1-D5) over HTTP as a member; the categories are made by the first-run administrator
    // in the admin console (boards with B1_5='D').
    public class DownTests
    {
        const string Down = "AspxOS_Down.aspx";

        // a download category with one sub-category; returns their ids
        static string[] Categories(string root, string sub)
        {
            var boss = Admins.Boss();
            boss.Post(Admins.Admin, "A", "D3_1_1", "B1_1", root, "B1_2", "100", "B1_3", "Y", "B1_4", "Y", "B1_5", "D");
            // The pattern takes the B1_ID value nearest before the root's name. The tempered token
            // refuses to cross another name=B1_ID, so an earlier row's id is never captured.
            string id = Id(boss.Get(Admins.Admin + "?A=D3_1&B1_5=D"), @"name=B1_ID value='(\d+)'>(?:(?!name=B1_ID).)*" + root);
            boss.Post(Admins.Admin, "A", "D3_1_7", "B1_ID", id, "B1_1", sub, "B1_2", "100", "B1_3", "Y", "B1_4", "Y", "B1_5", "D");
            // The sub-category id is read from the public index as an anonymous visitor, where
            // each link carries TD=id followed by ' >' and the name.
            return new[] { id, Id(new Site().Get(Down), @"TD=(\d+) >" + sub) };
        }

        static string Id(string page, string pattern)
        {
            Match m = Regex.Match(page, pattern, RegexOptions.Singleline);
            // A missing match fails the test, with the pattern in the message, instead of
            // returning an empty group.
            Assert.True(m.Success, "no " + pattern);
            return m.Groups[1].Value;
        }

        // D4: the form's fields; the reply sends the browser to the result page
        static string Submit(Site s, string B1_ID, string name)
        {
            string r = s.Post(Down + "?A=D2_1_1", "B1_ID", B1_ID, "D1_1", name, "D1_2", "1.0", "D1_3", "1MB", "D1_4", "简体中文",
                "D1_5", "0", "D1_6", "2024-01-01", "D1_13", "Win", "D1_14", "http://example.com/" + name + ".zip", "D1_15", "简介" + name, "D1_19", "");
            // The reply navigates through a script assignment to location.href rather than an HTTP
            // redirect, so the target is cut out of the body.
            return Id(r, @"location.href='(AspxOS_Down\.aspx\?A=D2_1_2[^']*)'");
        }

        /// <summary>
        /// Reads the member's available points from a result page; a page without that label fails
        /// inside Id.
        /// </summary>
        static int Points(string resultPage) { return int.Parse(Id(resultPage, @"现有可用分：(\d+)")); }

        [Fact]
        public void D1_IndexShowsTheCategoriesTheAdministratorMade()
        {
            string root = Site.NewName("类"), sub = Site.NewName("子");
            string[] id = Categories(root, sub);
            string page = Admins.Register(Site.NewName("dm")).Get(Down + "?A=D1_2");
            Assert.Contains("<a class=dl1 href=AspxOS_Down.aspx?A=D1_3&TD=" + id[0] + " >" + root + "</a>", page);
            Assert.Contains("<a class=dl1 href=AspxOS_Down.aspx?A=D1_3&TD=" + id[1] + " >" + sub + "</a>", page);
            Assert.Contains("免费版（未注册）", page);
        }

        [Fact]
        public void D2_ASubmittedEntryShowsInItsCategorysListOnSqlServer()
        {
            string root = Site.NewName("类"), sub = Site.NewName("子"), name = Site.NewName("软件");
            string[] id = Categories(root, sub);
            var boss = Admins.Boss();
            var m = Admins.Register(Site.NewName("dm"));
            string i10 = SqlSrv.Switch(), db = SqlSrv.NewDb("D");
            try
            {
                // the switch to SQL Server: tables made (A14), settings, members, rights, templates and boards copied (A15)
                SqlSrv.Install(db, "1", i10);
                Assert.Contains("P_QZ_SJ</font>创建成功", SqlSrv.CreateTables(boss));
                foreach (int n in new[] { 1, 2, 3, 4, 9 }) Assert.Contains("所有数据转换完成", SqlSrv.Copy(boss, "MDB", n));
                // Type '0' moves the site onto the new database only after its tables and copied
                // rows exist; the recorded switch value is passed through unchanged.
                SqlSrv.Install(db, "0", i10);

                // 13 entries fill one page of 12 and spill onto a second. The newest, _13, leads
                // page one, and the oldest, _1, moves to page two.
                for (int i = 1; i <= 13; i++) Submit(m, id[1], name + "_" + i);
                // The row on SQL Server carries the sub-category id, showing the submit wrote to
                // that database.
                Assert.Equal(id[1], SqlSrv.Query(db, "select B1_ID from P_QZ_D1 where D1_1='" + name + "_1'"));
                string list = m.Get(Down + "?A=D1_3&TD=" + id[0]);               // the category and its sub-categories
                Assert.Contains("<td>" + name + "_13</td><td>简介" + name + "_13</td>", list);
                // The trailing '<' keeps _10 to _13 from matching _1.
                Assert.DoesNotContain(name + "_1<", list);
                Assert.Contains(">" + sub + "</a>", list);                              // 子类名称
                Assert.Contains("共13条 每页12条 第1/2页", list);                         // pager D/6
                // NextPage=1 is the second page; its link is taken from the list, not assembled by
                // hand.
                string next = Id(list, "href=\"(AspxOS_Down\\.aspx\\?A=D1_3&TD=" + id[0] + "&NextPage=1)\"");
                Assert.Contains("<td>" + name + "_1</td>", m.Get(next));
            }
            finally { SqlSrv.Restore(i10); }
        }

        [Fact]
        public void D3_PublishFormOffersTheCategories()
        {
            string root = Site.NewName("类"), sub = Site.NewName("子");
            string[] id = Categories(root, sub);
            // Asked for the sub-category, the form lists the root first, marked selected, and the
            // sub-category indented beneath it.
            string page = Admins.Register(Site.NewName("dm")).Get(Down + "?A=D2_1&TD=" + id[1]);
            Assert.Contains("<option value='" + id[0] + "' selected >" + root, page);
            Assert.Contains("<option value='" + id[1] + "'>&nbsp;&nbsp;├" + sub, page);
            Assert.Contains("action=\"AspxOS_Down.aspx?A=D2_1_1\"", page);
            Assert.Contains("name=D1_14", page);
        }

        [Fact]
        public void D4_SubmitSendsToTheResultWithThePointsItGave()
        {
            string[] id = Categories(Site.NewName("类"), Site.NewName("子"));
            var m = Admins.Register(Site.NewName("dm"));
            // The expected address carries T=5 and the sub-category id as B1_ID; D5 checks the
            // matching +5 on that page.
            Assert.Equal("AspxOS_Down.aspx?A=D2_1_2&T=5&D1_16=1&B1_ID=" + id[1], Submit(m, id[1], Site.NewName("软件")));
        }

        [Fact]
        public void D5_ResultPageShowsThePointsGivenAndTheMembersPoints()
        {
            string[] id = Categories(Site.NewName("类"), Site.NewName("子"));
            var m = Admins.Register(Site.NewName("dm"));
            // The result page can be read before any submit, which gives the member's starting
            // points.
            int before = Points(m.Get(Down + "?A=D2_1_2"));
            string page = m.Get(Submit(m, id[1], Site.NewName("软件")));
            Assert.Contains("可用分变动：+5", page);
            // Comparing against before+5 keeps the test independent of what registration granted.
            Assert.Equal(before + 5, Points(page));
            Assert.Contains("待审", page);
            Assert.Contains("href=\"AspxOS_Down.aspx?A=D1_3&TD=" + id[1] + "\"", page);
        }
    }
}
