using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace AspxOS.Tests
{
    /// <summary>
    /// The administrator of a test run, made once by the first-run steps (DESIGN.md): register a member,
    /// make it 系统主管 while the security switch is open, then switch it to check (Access, default path).
    /// Other areas' tests that need an administrator or moderator use Boss() and Grant().
    /// </summary>
    public static class Admins
    {
        public const string Pwd = "pass1234";
        public const string Admin = "AspxOS_Admin.aspx";
        static Site boss;
        public static string BossName { get; private set; }

        /// <summary>Registers a member; registration logs it in.</summary>
        public static Site Register(string name)
        {
            return Site.Register(name, Pwd);
        }

        /// <summary>The core settings (D1_4 / install page fields) as the first-run steps leave them.</summary>
        public static string[] Core(string i10, string i5 = "Data/#AspxOS.MDB", string i7 = "")
        {
            return new[] { "I1", "127.0.0.1", "I2", "", "I3", "", "I4", "", "I5", i5, "I6", Site.Url.TrimEnd('/'),
                "I7", i7, "I8", "", "I9", "1", "I10", i10, "I9_25", "1" };
        }

        public static string[] With(string[] a, params string[] b)
        {
            var r = new string[a.Length + b.Length];
            a.CopyTo(r, 0); b.CopyTo(r, a.Length);
            return r;
        }

        /// <summary>The logged-in 系统主管 of this run.</summary>
        public static Site Boss()
        {
            if (boss != null) return boss;
            BossName = Site.NewName("boss");
            var s = Register(BossName);
            Assert.Contains("系 统 管 理 员 列 表", s.Get(Admin + "?A=D1_3_1"));
            string r = s.Post(Admin, "A", "D1_3_2", "U1_1", BossName, "U3_1", "A0", "U3_2", "1", "GoToBack", "D1_3_1");
            Assert.Contains("location.href='AspxOS_Admin.aspx?A=D1_3_1'", r);
            Assert.Contains("参数存档成功", s.Post(Admin, With(Core("1"), "A", "D1_4")));
            boss = s;
            return s;
        }

        /// <summary>Gives a member an administrator group (U3_1, e.g. A4) with the listed powers (U3_2, e.g. "2,5").</summary>
        public static void Grant(string name, string U3_1, string U3_2)
        {
            Assert.Contains("location.href", Boss().Post(Admin, "A", "D1_3_2", "U1_1", name, "U3_1", U3_1, "U3_2", U3_2, "GoToBack", "D1_2"));
        }
    }

    // Install page (E1, E2) and administration console (A1-A13, A18-A20), over HTTP.
    public class AdminTests
    {
        const string Admin = Admins.Admin;
        static Site Boss() { return Admins.Boss(); }
        static Site Register(string name) { return Admins.Register(name); }
        static string[] Core(string i10, string i5 = "Data/#AspxOS.MDB", string i7 = "") { return Admins.Core(i10, i5, i7); }
        static string[] With(string[] a, params string[] b) { return Admins.With(a, b); }
        static void Grant(string name, string U3_1, string U3_2) { Admins.Grant(name, U3_1, U3_2); }

        // the row (or block) of a list that holds the given text
        static string Row(string page, string text, string start = "<tr", string end = "</tr>")
        {
            int i = page.IndexOf(text, StringComparison.Ordinal);
            Assert.True(i >= 0, "not found: " + text);
            int a = page.LastIndexOf(start, i, StringComparison.Ordinal), b = page.IndexOf(end, i, StringComparison.Ordinal);
            return page.Substring(a, (b < 0 ? page.Length : b) - a);
        }

        static string Id(string row, string pattern)
        {
            Match m = Regex.Match(row, pattern);
            Assert.True(m.Success, "no " + pattern + " in " + row);
            return m.Groups[1].Value;
        }

        [Fact]
        public void E1_InstallPageShowsTheSettings()
        {
            string p = Boss().Get("AspxOS.aspx");
            Assert.Contains("数据库参数设置", p);
            Assert.Contains("name=I5 value='Data/#AspxOS.MDB'", p);
            Assert.Contains("name=I6 size=80 value='" + Site.Url.TrimEnd('/') + "'", p);
            Assert.Contains("name=I10 value='1'  checked", p);
            Assert.Contains("Access数据库连接成功", new Site().Post("AspxOS.aspx", With(Core("1"), "A", "D1_5")));
            // switch on (检查): a visitor is not shown the stored settings
            p = new Site().Get("AspxOS.aspx");
            Assert.Contains("权限不够", p);
            Assert.DoesNotContain("name=I5 value=", p);
        }

        [Fact]
        public void E2_InstallPageSavesMySetAndTheSiteRunsOnIt()
        {
            var s = Boss();
            var guest = new Site();
            Assert.Contains("还没有登陆", guest.Get(Admin + "?A=D1_3"));
            // switch on: a visitor cannot save (the switch stays on), the 系统主管 can
            Assert.Contains("权限不够", guest.Post("AspxOS.aspx", With(Core("0"), "A", "D1_4")));
            Assert.Contains("还没有登陆", guest.Get(Admin + "?A=D1_3"));
            try
            {
                // another Access file: the site writes there
                File.Copy(Path.Combine(Site.Root, "Data", "#AspxOS.MDB"), Path.Combine(Site.Root, "Data", "#E2.MDB"), true);
                Assert.Contains("参数存档成功", s.Post("AspxOS.aspx", With(Core("0", "Data/#E2.MDB", "e2@example.com"), "A", "D1_4")));
                Assert.Contains("value='e2@example.com'", guest.Get("AspxOS.aspx"));
                Assert.Contains("数据库参数设置", guest.Get(Admin + "?A=D1_3"));   // switch open
                string page = Site.NewName("e2p");
                guest.Post(Admin, "A", "D4_1_2", "W1_1", "E2", "W1_2", page, "W1_4", "x");
                Assert.Contains(page, File.ReadAllText(Path.Combine(Site.Root, "Data", "#E2.MDB")));
            }
            finally
            {
                s.Post("AspxOS.aspx", With(Core("1"), "A", "D1_4"));
            }
            Assert.Contains("还没有登陆", guest.Get(Admin + "?A=D1_3"));
            Assert.Contains("数据库参数设置", s.Get(Admin + "?A=D1_3"));
        }

        [Fact]
        public void GetPower1RefusesAMemberWhoIsNotAnAdministrator()
        {
            Boss();
            string name = Site.NewName("memb");
            var m = Register(name);
            Assert.Contains("权限不够", m.Get(Admin + "?A=D1_3"));
            Assert.Contains("权限不够", m.Post(Admin, "A", "D1_3_2", "U1_1", name, "U3_1", "A0", "U3_2", "1"));
            Assert.DoesNotContain(name, Boss().Get(Admin + "?A=D1_3_1"));
        }

        [Fact]
        public void A1_ConsoleFramesMenuStripAndWelcome()
        {
            var s = Boss();
            Assert.Contains("src=AspxOS_Admin.aspx?A=D1_1", s.Get(Admin));
            string menu = s.Get(Admin + "?A=D1_1");
            Assert.Contains("系统设置管理", menu);
            Assert.Contains("function IS(", menu);
            Assert.Contains("shiftwindow()", s.Get(Admin + "?A=D1_1_2"));
            Assert.Contains("欢迎使用AspxOS.Com系统", s.Get(Admin + "?A=D1_2"));
            Assert.StartsWith("GIF", s.Get("admin/img/turn_left.gif"));
        }

        [Fact]
        public void A2_CoreSettingsShowSaveAndTest()
        {
            var s = Boss();
            string p = s.Get(Admin + "?A=D1_3");
            Assert.Contains("name=I5 value='Data/#AspxOS.MDB'", p);
            Assert.Contains("name=I10 value='1'  checked", p);
            Assert.Contains("参数存档成功", s.Post(Admin, With(Core("1", "Data/#AspxOS.MDB", "a2@example.com"), "A", "D1_4")));
            Assert.Contains("value='a2@example.com'", s.Get(Admin + "?A=D1_3"));
            string[] test = Core("1");
            test[1] = "127.0.0.1,1";   // no SQL Server there
            string t = s.Post(Admin, With(test, "A", "D1_5"));
            Assert.Contains("Access数据库连接成功", t);
            Assert.Contains("MSSQL数据库连接出错", t);
        }

        [Fact]
        public void A3_SettingChangesTheFrontPage()
        {
            var s = Boss();
            Assert.Contains("网站title设置", s.Post(Admin, "A", "D2_1", "S1_1", "0"));
            string title = Site.NewName("标题");
            try
            {
                s.Post(Admin, "A", "D2_1_1", "S1_1", "0", "S1_2", title);
                Assert.Contains("<title>" + title + "</title>", new Site().Get("AspxOS_Home.aspx?A=index"));
                s.Post(Admin, "A", "D2_1_1", "S1_1", "0", "S1_2", title + "&lt;");
                Assert.Contains(">" + title + "&#38;lt;</textarea>", s.Post(Admin, "A", "D2_1", "S1_1", "0"));
            }
            finally { s.Post(Admin, "A", "D2_1_1", "S1_1", "0", "S1_2", "网站门户"); }
            Assert.Contains("头像", s.Post(Admin, "A", "D2_1_3", "S1_1", "10_8"));
            // the mail test sends through the server the mail setting names (the run's local SMTP server)
            string server = Id(s.Post(Admin, "A", "D2_1", "S1_1", "9_2"), @"name=S1_2 value='([^']+)'");
            Assert.Contains("邮件服务器设置正确，邮件发送成功", s.Post(Admin, "A", "D1_8", "S1_1", "9_2",
                "S1_2", server + ",web,,@aspxos.local,W", "EMail", "a3@example.com"));
        }

        [Fact]
        public void A4_SystemAdministrators()
        {
            var s = Boss();
            string name = Site.NewName("sys");
            Register(name);
            s.Post(Admin, "A", "D1_3_2", "U1_1", name, "U3_1", "A0", "U3_2", "2", "GoToBack", "D1_3_1");
            string row = Row(s.Get(Admin + "?A=D1_3_1"), name);
            Assert.Contains("事务主管", row);
            string id = Id(row, @"ChgU\('(\d+)'\)");
            Assert.Contains("修改系统管理员", s.Post(Admin, "A", "D1_3_5", "ID", id));
            s.Post(Admin, "A", "D1_3_4", "ID", id, "GoToBack", "D1_3_1");
            Assert.DoesNotContain(name, s.Get(Admin + "?A=D1_3_1"));
            Assert.Contains("没有这个帐号", s.Post(Admin, "A", "D1_3_2", "U1_1", "nosuch" + name, "U3_1", "A0", "U3_2", "2"));
        }

        [Fact]
        public void A5_ZoneManagers()
        {
            var s = Boss();
            string name = Site.NewName("zone");
            Register(name);
            s.Post(Admin, "A", "D1_3_2", "U1_1", name, "U3_1", "A1", "U3_2", "2,4", "GoToBack", "D1_6");
            string row = Row(s.Get(Admin + "?A=D1_6"), name);
            Assert.Contains("会员系统 社区系统", row);
            Assert.Contains("name=U3_2", s.Post(Admin, "A", "D1_6_2", "ID", Id(row, @"ChgU\('(\d+)'\)")));
        }

        [Fact]
        public void A6_SectionAdministrators()
        {
            var s = Boss();
            Grant(Admins.BossName, "A1", "1,2,3,4");
            string name = Site.NewName("sect");
            Register(name);
            string list = s.Post(Admin, "A", "D1_7_1", "S1_1", "A3", "MSG", "3", "MSG2", "A1");
            Assert.Contains("普 通 管 理 员 列 表", list);
            Assert.Contains("?A=D1_7_1&NextPage=", list);
            s.Post(Admin, "A", "D1_3_2", "U1_1", name, "U3_1", "A3", "U3_2", "1,2", "GoToBack", "D1_7_1");
            string row = Row(s.Get(Admin + "?A=D1_7_1"), name);
            Assert.Contains("模板管理 网页管理", row);
            Match m = Regex.Match(row, @"ChgU\('(\d+)','(\d+)'\)");
            Assert.True(m.Success, row);
            string edit = s.Post(Admin, "A", "D1_7_2", "ID", m.Groups[1].Value, "Admin", m.Groups[2].Value);
            Assert.Contains("修改管理员", edit);
            Assert.Contains("value='" + name + "'", edit);
        }

        [Fact]
        public void A7_MemberAccounts()
        {
            var s = Boss();
            Grant(Admins.BossName, "A1", "1,2,3,4");
            string name = Site.NewName("acct");
            Register(name);
            string list = s.Post(Admin, "A", "D1_6_3", "Search", name);
            string id = Id(Row(list, ">" + name + "</a>"), @"name=SelID value='(\d+)'");
            s.Post(Admin, "A", "D1_6_5", "SelID", id, "U8_1", "H2", "U8_2", "5");
            Assert.Contains("禁止发言", Row(s.Post(Admin, "A", "D1_6_3", "Search", name), ">" + name + "</a>"));
            s.Post(Admin, "A", "D1_6_6", "SelID", id);
            Assert.DoesNotContain("禁止发言", Row(s.Post(Admin, "A", "D1_6_3", "Search", name), ">" + name + "</a>"));
            s.Post(Admin, "A", "D1_6_J", "U8_1", "JI", "U8_2", "7");
            Assert.Contains("location.href", s.Post(Admin, "A", "D1_6_4", "SelID", id));
            Assert.DoesNotContain(">" + name + "<", s.Post(Admin, "A", "D1_6_3", "Search", name));
        }

        [Fact]
        public void A8_IpBlocking()
        {
            var s = Boss();
            Grant(Admins.BossName, "A1", "1,2,3,4");
            string ip = "10.9." + new Random().Next(1, 250) + "." + new Random().Next(1, 250);
            s.Post(Admin, "A", "D1_6_8", "U8_1", "H5", "U8_2", "5", "IP", ip);
            string row = Row(s.Get(Admin + "?A=D1_6_IP"), ip);
            Assert.Contains("锁死IP", row);
            s.Post(Admin, "A", "D1_6_9", "SelID", Id(row, @"name=SelID value='(\d+)'"));
            Assert.DoesNotContain(ip, s.Get(Admin + "?A=D1_6_IP"));
            s.Post(Admin, "A", "D1_6_8", "U8_1", "H6", "U8_2", "1", "IP", "127.0.0.0,127.0.0.9");
            try { Assert.Contains("你的IP已被锁定", new Site().Post("AspxOS_User.aspx?A=D1_3_1", "LoginName", Admins.BossName, "LoginPwd", "x", "NewLoginPwd", "x", "GoToBack", "")); }
            finally { s.Post(Admin, "A", "D1_6_9", "SelID", Id(Row(s.Get(Admin + "?A=D1_6_IP"), "127.0.0.0,127.0.0.9"), @"name=SelID value='(\d+)'")); }
        }

        [Fact]
        public void A9_ActivatingAnotherTemplateChangesThePage()
        {
            var s = Boss();
            Grant(Admins.BossName, "A3", "1,2");
            string list = s.Post(Admin, "A", "D2_1_4", "S1_1", "I", "MSG", "02");
            Assert.Contains("模 板 列 表", list);
            string old = Id(Row(list, "启用中"), @"ChgU\('(\d+)'\)");
            string mark = Site.NewName("nav");
            s.Post(Admin, "A", "D2_1_6", "M1_1", "I", "M1_2", "02", "M1_3", mark, "M1_4", "N", "M1_5", "<b>" + mark + "</b>");
            string id = Id(Row(s.Post(Admin, "A", "D2_1_4", "S1_1", "I", "MSG", "02"), mark), @"ChgU\('(\d+)'\)");
            try
            {
                s.Post(Admin, "A", "D2_1_9", "ID", id, "M1_1", "I", "M1_2", "02");
                Assert.Contains("<b>" + mark + "</b>", new Site().Get("AspxOS_Home.aspx?A=index"));
                string form = s.Post(Admin, "A", "D2_1_8", "ID", id);
                Assert.Contains(mark, form);
                Assert.Contains("ID=Set_1 ><tr>", form);
            }
            finally { s.Post(Admin, "A", "D2_1_9", "ID", old, "M1_1", "I", "M1_2", "02"); }
            Assert.DoesNotContain(mark, new Site().Get("AspxOS_Home.aspx?A=index"));
            s.Post(Admin, "A", "D2_1_7", "ID", id, "M1_1", "I", "M1_2", "02");
            Assert.DoesNotContain(mark, s.Post(Admin, "A", "D2_1_4", "S1_1", "I", "MSG", "02"));
        }

        [Fact]
        public void A10_NewWebPageAppearsAtItsCode()
        {
            var s = Boss();
            Grant(Admins.BossName, "A1", "1,2,3,4");
            string code = "p" + DateTime.Now.Ticks.ToString().Substring(11);
            s.Post(Admin, "A", "D4_1_2", "W1_1", "页" + code, "W1_2", code, "W1_4", "<p>内容" + code + "</p>");
            string id = Id(Row(s.Get(Admin + "?A=D4_1"), "页" + code), @"ChgU\('(\d+)'\)");
            s.Post(Admin, "A", "D4_1_5", "ID", id, "T", "Y");
            Assert.Contains("<p>内容" + code + "</p>", new Site().Get("AspxOS_Home.aspx?A=" + code));
            // the edit form keeps an entity of the code as it is
            Site.Db("update P_QZ_W1 set W1_4='a &lt; b' where W1_ID=" + id);
            Assert.Contains(">a &#38;lt; b</textarea>", s.Post(Admin, "A", "D4_1_3", "ID", id));
            s.Post(Admin, "A", "D4_1_6", "ID", id);
            Assert.DoesNotContain("内容" + code, new Site().Get("AspxOS_Home.aspx?A=" + code));
        }

        [Fact]
        public void A11_FriendLinks()
        {
            var s = Boss();
            string name = Site.NewName("link");
            s.Post(Admin, "A", "D2_4_1", "W2_1", name, "W2_2", "<a href=http://example.com>" + name + "</a>", "W2_3", "0", "W2_5", "3", "W2_4", "1");
            string row = Row(s.Get(Admin + "?A=D2_4&W2_4=1"), name);
            Assert.Contains("显示", row);
            string id = Id(row, @"ChgU\('(\d+)'\)");
            s.Post(Admin, "A", "D2_4_4", "ID", id);
            Assert.Contains("关闭</font></td><td>3", Row(s.Get(Admin + "?A=D2_4&W2_4=1"), name));
            s.Post(Admin, "A", "D2_4_8", "ID", id);
            Assert.DoesNotContain(name, s.Get(Admin + "?A=D2_4&W2_4=1"));
        }

        [Fact]
        public void A12_NewBoardAppearsInTheForumTree()
        {
            var s = Boss();
            Grant(Admins.BossName, "A1", "1,2,3,4");
            string name = Site.NewName("版");
            s.Post(Admin, "A", "D3_1_1", "B1_1", name, "B1_2", "100", "B1_3", "Y", "B1_4", "Y", "B1_5", "B");
            string block = Row(s.Get(Admin + "?A=D3_1&B1_5=B"), name, "<div class=IL2>", "</div>");
            Assert.Contains("name=B1_ID", block);
            Assert.Contains(name, new Site().Get("AspxOS_BBS.aspx?A=D1_1_tree"));
        }

        [Fact]
        public void A13_BoardFeatureRules()
        {
            var s = Boss();
            Grant(Admins.BossName, "A1", "1,2,3,4");
            string name = Site.NewName("规");
            s.Post(Admin, "A", "D3_1_1", "B1_1", name, "B1_2", "100", "B1_3", "Y", "B1_4", "Y", "B1_5", "B");
            string id = Id(Row(s.Get(Admin + "?A=D3_1&B1_5=B"), name, "<div class=IL2>", "</div>"), @"name=B1_ID value='(\d+)'");
            Assert.Contains("高级功能", s.Get(Admin + "?A=D3_1_2_L&B1_ID=" + id + "&B1_5=B"));
            s.Post(Admin, "A", "D3_1_2_2", "B1_ID", id, "B1_5", "B", "BT1_1", "B_4", "BT1_2", "", "BT1_3", "说明" + name);
            Assert.Contains("说明" + name, s.Get(Admin + "?A=D3_1_2_L&B1_ID=" + id + "&B1_5=B"));
            s.Post(Admin, "A", "D3_1_2_2", "B1_ID", id, "B1_5", "B", "BT1_1", "B_10", "BT1_2", "24", "BT1_3", Admins.BossName);
            Assert.Contains("自动过时</b>==><b>24==>", s.Get(Admin + "?A=D3_1_2_L&B1_ID=" + id + "&B1_5=B"));
        }

        [Fact]
        public void A18_ResetTheCounter()
        {
            var s = Boss();
            Assert.Contains("确定将计数器清零", s.Get(Admin + "?A=D1_2_1"));
            Assert.Contains("计数已清零", s.Post(Admin + "?A=D1_2_1", "OK", "Y"));
        }

        [Fact]
        public void A19_RestartTheSite()
        {
            var s = Boss();
            Assert.Contains("网站已重起", s.Post(Admin + "?A=D1_2_2", "OK", "Y"));
            Assert.Contains("数据库参数设置", s.Get(Admin + "?A=D1_3"));
        }

        [Fact]
        public void A20_RegistrationCard()
        {
            var s = Boss();
            string p = s.Get(Admin + "?A=MyCard");
            Assert.Contains("论坛系统", p);
            Assert.Contains("未注", p);
        }
    }
}
