using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace AspxOS.Tests
{
    // Forum jobs B1-B16 over HTTP (seed boards: 1 社区广场 (root), 2 灌水乐园, 3 站务公告 (B_2 closed), 4 游客天地 (B_6 guests)).
    // The administrator is the one the first-run steps make (Admins.Boss, 系统主管: every right);
    // a moderator is made through the admin console (board tool B_12).
    public class BBSTests
    {
        const string F = "AspxOS_BBS.aspx";
        const string Admin = "AspxOS_Admin.aspx";

        static Site Boss() { return Admins.Boss(); }


        // writes a new topic (or a reply when topic is given) and returns its id; the anti-flood interval is 3 s
        static string Send(Site s, string T, string title, string story, string topic = "", params string[] more)
        {
            var f = new System.Collections.Generic.List<string> { "A", "D1_3_1", "T", T, "SelCZ", topic == "" ? "SendNew" : "HuiFu",
                "SelCZ_T2", topic, "B1", title, "story", story };
            f.AddRange(more);
            Assert.Contains("发贴成功", s.Post(F, f.ToArray()));
            Thread.Sleep(3200);
            return Site.Db("select max(B6_ID) from P_QZ_B6");
        }

        static string Topic(Site s, out string name, string T = "2", params string[] more)
        {
            name = Site.NewName("bm");
            string title = Site.NewName("主题");
            return Send(Site.Register(name), T, title, "内容" + title, "", more);
        }

        static string Sel(Site s, string T, string id, string sel)
        {
            return s.Post(F, "A", "D1_3_3", "T", T, "B6_ID", id, "Sel", sel, "TopTime", "1", "TD", "");
        }

        [Fact]
        public void B1_EnterTheForum()
        {
            var s = new Site();
            string frames = s.Get(F);
            Assert.Contains("A=D1_1_tree", frames);
            Assert.Contains("A=D1_1_2", frames);
            string tree = s.Get("aspxos_bbs.aspx?A=D1_1_tree");
            Assert.Contains("NB_ID_B=new Array(", tree);
            Assert.Contains("A=D1_2&T=2&ST=0>灌水乐园", tree);
            Assert.Contains("ID=OC", s.Get("AspxOS_bbs.aspx?A=D1_1_2"));
        }

        [Fact]
        public void B2_ForumHomeTiledAndOverview()
        {
            string name;
            string id = Topic(null, out name);
            string title = Site.Db("select B6_14 from P_QZ_B6 where B6_ID=" + id);
            var s = new Site();
            string tiled = s.Get(F + "?A=index");
            Assert.Contains("社区广场", tiled);
            Assert.Contains("A=D1_2&T=2&ST=0\"><b>灌水乐园", tiled);
            Assert.Contains("主题总数", tiled);
            Assert.Contains(title, s.Get(F + "?A=index_2"));
        }

        [Fact]
        public void B3_BoardListSearchAndFilters()
        {
            string name;
            new Site().Get(F + "?A=D1_2&T=2&ST=0");
            string id = Topic(null, out name);
            string title = Site.Db("select B6_14 from P_QZ_B6 where B6_ID=" + id);
            var s = new Site();
            Assert.Contains(title, s.Get(F + "?A=D1_2&T=2&ST=0"));
            string r = Site.NewName("bv"), reply = Send(Site.Register(r), "2", "", "回复", id);
            Assert.Contains(title, s.Post(F + "?ST=6", "A", "D1_2", "T", "2", "Search", "", "TT", "30"));
            string both = s.Post(F + "?ST=2", "A", "D1_2", "T", "3", "Search", r, "TT", "30");
            Assert.Contains("value=\"" + id + "\"", both);
            Assert.Contains("value=\"" + reply + "\"", both);
            Assert.Contains(title, s.Post(F + "?ST=1", "A", "D1_2", "T", "2", "Search", title, "TT", "30"));
            string mine = new Site().Post(F + "?ST=3", "A", "D1_2", "T", "2", "Search", name, "TT", "30");
            Assert.Contains(title, mine);
            Assert.DoesNotContain(title, new Site().Post(F + "?ST=8", "A", "D1_2", "T", "2", "Search", "", "TT", "30"));
        }

        [Fact]
        public void B4_InlinePreview()
        {
            string name;
            string id = Topic(null, out name);
            string r = new Site().Post(F + "?A=D1_7_1&T=2&TD=" + id);
            Assert.Contains("parent.BT_" + id + ".innerHTML=", r);
            Assert.Contains("内容主题", r);
        }

        [Fact]
        public void B5_ReadTopicWithRepliesAndShieldedText()
        {
            string name = Site.NewName("bm");
            var s = Site.Register(name);
            string id = Send(s, "2", Site.NewName("盾"), "受保护的正文", "", "B8", "Y");
            Send(s, "2", "", "第一条回复", id);
            var v = Site.Register(Site.NewName("bv"));
            string page = v.Get(F + "?A=D1_4&T=2&TD=" + id);
            Assert.Contains("第一条回复", page);
            Assert.Contains("<b>" + name + "</b>", page);
            Assert.Contains("parent.BanQuanT_" + id + ".innerHTML='", v.Post(F + "?A=D1_7&B6_ID=" + id));
        }

        [Fact]
        public void B6_WriteReplyQuoteEditAndPoll()
        {
            string name = Site.NewName("bm");
            var s = Site.Register(name);
            string form = s.Post(F, "A", "D1_3", "T", "2", "SelCZ", "SendNew");
            Assert.Contains("value='D1_3_1'", form);
            Assert.Contains("name=BQ value=\"1\"><img src=\"bbs/face/face1.gif\">", form);
            Assert.Contains("<select name=btC>", form);
            string id = Send(s, "2", Site.NewName("票"), "请投票", "", "TypeTP", "0", "TP_TXT", "甲\r\n乙");
            Assert.Equal("1", Site.Db("select count(*) from P_QZ_B7 where ID=" + id));
            string page = s.Get(F + "?A=D1_4&T=2&TD=" + id);
            Assert.Contains("A=D1_3_4", page);
            Assert.Contains("javascript:YinYong(" + id + "," + id + ")\">引用</a> <a href=\"javascript:Edit(" + id + ")\">编辑</a>", page);
            Assert.DoesNotContain("楼楼", page);
            Assert.Contains("[quote]请投票[/quote]", s.Post(F, "A", "D1_3", "T", "2", "SelCZ", "YinYong", "SelCZ_T", id, "SelCZ_T2", id));
            Assert.Contains("LgS.B1.value='回复：标题'", s.Post(F, "A", "D1_3", "T", "2", "SelCZ", "HuiFu", "SelCZ_T", "回复：标题", "SelCZ_T2", id));
            string reply = Send(s, "2", "", "引用后的回复", id);
            Assert.Equal(id + "|1", Site.Db("select SubID||'|'||(select B6_3_2 from P_QZ_B6 where B6_ID=" + id + ") from P_QZ_B6 where B6_ID=" + reply));
            Assert.Contains("name=story", s.Post(F, "A", "D1_3", "T", "2", "SelCZ", "Edit", "SelCZ_T", reply, "SelCZ_T2", id));
            Assert.Contains("&ST=0\">返回版块", s.Post(F, "A", "D1_3_1", "T", "2", "SelCZ", "Edit", "SelCZ_T", reply, "SelCZ_T2", id, "B1", "", "story", "改过的回复"));
            Assert.Equal("改过的回复", Site.Db("select B6_15 from P_QZ_B6 where B6_ID=" + reply));
        }

        [Fact]
        public void B7_VoteInAPoll()
        {
            string name;
            string id = Topic(null, out name, "2", "TypeTP", "0", "TP_TXT", "甲\r\n乙");
            string b7 = Site.Db("select B7_ID from P_QZ_B7 where ID=" + id);
            var v = Site.Register(Site.NewName("bv"));
            string[] vote = { "T", "2", "TD", id, "B7_ID", b7, "B7_2", "0", "B8_1", "1" };
            Assert.Contains("location.href='AspxOS_BBS.aspx?A=D1_4&T=2&TD=" + id + "'", v.Post(F + "?A=D1_3_4&T=2", vote));
            Assert.Equal("1", Site.Db("select count(*) from P_QZ_B8 where ID=" + b7 + " and B8_1=1"));
            Assert.Contains("你已经投过票了", v.Post(F + "?A=D1_3_4&T=2", vote));
        }

        [Fact]
        public void B8_TopicActions()
        {
            string name;
            string id = Topic(null, out name);
            Assert.Contains("权限不够", Sel(Site.Register(Site.NewName("bv")), "2", id, "6"));
            var a = Boss();
            Func<string> row = () => Site.Db("select B6_7||'|'||ifnull(B6_9,'')||'|'||ifnull(B6_10,'') from P_QZ_B6 where B6_ID=" + id);
            Sel(a, "2", id, "4"); Assert.Equal("2||", row());
            Sel(a, "2", id, "9"); Assert.Equal("4||", row());
            Sel(a, "2", id, "10"); Assert.Equal("1||", row());
            Sel(a, "2", id, "6"); Assert.Equal("1||1", row());
            Sel(a, "2", id, "11"); Sel(a, "2", id, "7"); Assert.Equal("1||2", row());
            Sel(a, "2", id, "2"); Assert.Equal("1|1|2", row());
            Sel(a, "2", id, "3"); Sel(a, "2", id, "13"); Assert.Equal("1|2|2", row());
            Sel(a, "2", id, "14"); Assert.Equal("1||2", row());
            Site.Db("update P_QZ_B6 set B6_2='2000-01-01 00:00:00' where B6_ID=" + id);
            Sel(a, "2", id, "19");
            Assert.NotEqual("2000-01-01 00:00:00", Site.Db("select B6_2 from P_QZ_B6 where B6_ID=" + id));
            Assert.Contains("置顶了本贴", a.Get(F + "?A=D1_4&T=2&TD=" + id));
            Assert.Contains("积分不够", Sel(Site.Register(name + "f"), "2", id, "1"));
            Sel(a, "2", id, "1");
            Assert.Equal("1", Site.Db("select count(*) from P_QZ_U6 where U1_1='" + Admins.BossName + "' and U6_2 like '%TD=" + id + "%'"));
        }

        [Fact]
        public void B9_MoveTopics()
        {
            string name;
            string id = Topic(null, out name);
            var a = Boss();
            string form = a.Post(F, "A", "D1_3_3", "T", "2", "B6_ID", id, "Sel", "5", "TopTime", "1");
            Assert.Contains("value='D1_3_3_3'".Replace("'", "\""), form);
            Assert.Contains("type=radio name=ID value='4'", form);
            Assert.Contains("A=D1_2&T=4", a.Post(F, "A", "D1_3_3_3", "T", "2", "B6_ID", id, "ID", "4"));
            Assert.Equal("4", Site.Db("select B1_ID from P_QZ_B6 where B6_ID=" + id));
            Assert.Equal("从灌水乐园版块移入游客天地版", Site.Db("select SJ_5 from P_QZ_SJ where SJ_2='13' and ID=" + id));
            Sel(a, "4", id, "21");
            Assert.Equal("1", Site.Db("select B1_ID from P_QZ_B6 where B6_ID=" + id));
        }

        [Fact]
        public void B10_DeleteRecycleRestoreAndEmpty()
        {
            string name;
            string id = Topic(null, out name);
            string title = Site.Db("select B6_14 from P_QZ_B6 where B6_ID=" + id);
            var a = Boss();
            Sel(a, "2", id, "8");
            Assert.Equal("0", Site.Db("select B6_7 from P_QZ_B6 where B6_ID=" + id));
            Assert.Contains(title, a.Post(F + "?ST=9", "A", "D1_2", "T", "2", "Search", "", "TT", "30"));
            Sel(a, "2", id, "20");
            Assert.Equal("1", Site.Db("select B6_7 from P_QZ_B6 where B6_ID=" + id));
            string poll = Topic(null, out name, "2", "TypeTP", "0", "TP_TXT", "甲\r\n乙");
            Sel(a, "2", poll, "16");
            Assert.Equal("0|0", Site.Db("select (select count(*) from P_QZ_B6 where B6_ID=" + poll + ")||'|'||(select count(*) from P_QZ_B7 where ID=" + poll + ")"));
            Sel(a, "2", id, "8");
            Sel(a, "2", id, "17");
            Assert.Equal("0", Site.Db("select count(*) from P_QZ_B6 where B6_7='0'"));
        }

        [Fact]
        public void B11_ReviewQueueByModerator()
        {
            var a = Boss();
            string mod = Site.NewName("bz");
            var m = Site.Register(mod);
            a.Post(Admin, "A", "D3_1_2_2", "B1_ID", "4", "B1_5", "B", "BT1_1", "B_12", "BT1_2", "", "BT1_3", mod);
            a.Post(Admin, "A", "D2_1_1", "S1_1", "9_32", "S1_2", "0");
            string id, name;
            try { id = Topic(null, out name, "4"); }
            finally { a.Post(Admin, "A", "D2_1_1", "S1_1", "9_32", "S1_2", "1"); }
            Assert.Equal("5", Site.Db("select B6_7 from P_QZ_B6 where B6_ID=" + id));
            Assert.Contains("D2_5_2&B6_ID=" + id, m.Get(F + "?A=D2_5&T=4"));
            Assert.Contains("内容主题", m.Get(F + "?A=D2_5_2&B6_ID=" + id));
            Assert.Contains("A=D2_5", m.Post(F, "A", "D2_5_1", "Sel", "Pass", "B6_ID", id, "T", "4"));
            Assert.Equal("1", Site.Db("select B6_7 from P_QZ_B6 where B6_ID=" + id));
            Assert.Contains("权限不够", Site.Register(Site.NewName("bv")).Get(F + "?A=D2_5&T=4"));
        }

        [Fact]
        public void B12_SmallNotices()
        {
            var s = Site.Register(Site.NewName("bm"));
            Assert.Contains("name=A value=\"D1_5_1\"", s.Post(F, "A", "D1_5", "T", "2"));
            string title = Site.NewName("报");
            s.Post(F, "A", "D1_5_1", "T", "2", "B1", title, "story", "小字报内容");
            string id = Site.Db("select B11_ID from P_QZ_B11 where B11_1='" + title + "'");
            Assert.NotEqual("", id);
            Assert.Contains("（<a href=AspxOS_BBS.aspx?A=D1_5_3&T=2&ID=" + id + ">删除</a>）<br>小字报内容", new Site().Get(F + "?A=D1_5_2&T=2&ID=" + id));
            Assert.Contains("权限不够", s.Get(F + "?A=D1_5_3&T=2&ID=" + id));
            Assert.Contains("window.close()", Boss().Get(F + "?A=D1_5_3&T=2&ID=" + id));
            Assert.Equal("0", Site.Db("select count(*) from P_QZ_B11 where B11_ID=" + id));
        }

        [Fact]
        public void B13_PayToReadAndTransfer()
        {
            string name;
            string id = Topic(null, out name, "2", "B3", "1", "B4", "5");
            var v = Site.Register(Site.NewName("bv"));
            Assert.Contains("你要购买吗", v.Get(F + "?A=D1_4&T=2&TD=" + id));
            string before = Site.Db("select U1_16 from P_QZ_U1 where U1_1='" + name + "'");
            Assert.Contains("A=D1_4&T=2&TD=" + id, v.Post(F, "A", "D1_6", "Sel", "1", "TD", id, "T", "2", "B6_ID", id, "B6_5", "1", "B6_6", "5", "U1_1", name));
            Assert.Equal((int.Parse(before) + 5).ToString(), Site.Db("select U1_16 from P_QZ_U1 where U1_1='" + name + "'"));
            Assert.Contains("内容主题", v.Get(F + "?A=D1_4&T=2&TD=" + id));
            // each transfer adds to the topic's income (收入累计)
            for (int i = 0; i < 2; i++) v.Post(F, "A", "D1_6", "Sel", "7", "TD", id, "T", "2", "B6_ID", id, "B6_6", "2", "U1_1", name);
            Assert.Equal("9", Site.Db("select B6_12 from P_QZ_B6 where B6_ID=" + id));
        }

        [Fact]
        public void B14_InterestBoards()
        {
            var s = Site.Register(Site.NewName("bm"));
            Assert.Contains("A=D1_1_5", s.Post(F, "A", "D1_1_5_3", "ID", "2,4"));
            string p = s.Get(F + "?A=D1_1_5");
            Assert.Contains("value=\"4\"  checked", p);
            Assert.Contains("A=D1_2&T=4&ST=0 >游客天地", s.Get(F + "?A=D1_1_tree"));
            Assert.Contains("还没有登陆", new Site().Post(F, "A", "D1_1_5_3", "ID", "2"));
        }

        [Fact]
        public void B15_AttachmentsUploadPickDelete()
        {
            string name = Site.NewName("bm");
            var s = Site.Register(name);
            string form = s.Get("AspxOS_UpLoad.aspx?A=BBS");
            Func<string, string> field = n => Regex.Match(form, "name=\"" + n + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
            s.PostFile("AspxOS_UpLoad.aspx?A=BBS", "UpFileName", "note.txt", Encoding.UTF8.GetBytes("hello"),
                "__VIEWSTATE", field("__VIEWSTATE"), "__EVENTVALIDATION", field("__EVENTVALIDATION"), "Up", "上 传");
            string id = Site.Db("select B9_ID from P_QZ_B9 where U1_1='" + name + "'");
            Assert.NotEqual("", id);
            Assert.DoesNotContain(DateTime.Now.Year + "/", Site.Db("select B9_1 from P_QZ_B9 where B9_ID=" + id));
            Assert.Contains(Site.Db("select B9_1 from P_QZ_B9 where B9_ID=" + id), s.Get(F + "?A=D1_9&Sel=1"));
            Assert.Contains(Site.Db("select B9_1 from P_QZ_B9 where B9_ID=" + id), Boss().Get(F + "?A=D1_9&Sel=2"));
            Assert.DoesNotContain("删除失败", Boss().Get(F + "?A=D1_9_1&B9_ID=" + id));
            Assert.Equal("0", Site.Db("select count(*) from P_QZ_B9 where B9_ID=" + id));
        }

        [Fact]
        public void B16_RegistrationState()
        {
            string p = new Site().Get(F + "?A=DY");
            Assert.Contains("论坛系统", p);
            Assert.Contains("未注册（免费版）", p);
        }

        [Fact]
        public void GuestOnABoardWithoutGuestsIsRefused()
        {
            string title = Site.NewName("游");
            string r = new Site().Post(F, "A", "D1_3_1", "T", "2", "SelCZ", "SendNew", "B1", title, "story", "游客的内容");
            Assert.Contains("请登陆后再发贴", r);
            Assert.Equal("0", Site.Db("select count(*) from P_QZ_B6 where B6_14='" + title + "'"));
        }

        [Fact]
        public void ClosedBoardRefusesANewTopic()
        {
            Assert.Contains("本版已关闭发贴功能", Site.Register(Site.NewName("bm")).Post(F, "A", "D1_3", "T", "3", "SelCZ", "SendNew"));
        }
    }
}
