using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace AspxOS.Tests
{
    /// <summary>The import tests run the site on Access files of their own (the import empties the target tables),
    /// switch open; the settings are put back at the end.</summary>
    public class ImportFixture : IDisposable
    {
        public readonly string I10 = SqlSrv.Switch();
        public void Dispose() { SqlSrv.Restore(I10); }
    }

    // A16: import another forum's Access database (D2_3, D2_3_1) for each of the four kinds, on Access and on
    // SQL Server; A17 (D2_2_6) then brings the imported posts (archive table) to the live forum.
    public class ImportTests : IClassFixture<ImportFixture>
    {
        const string Admin = SqlSrv.Admin;

        /// <summary>A foreign forum: its kind (Sel), the tables and columns its importer reads, and what must arrive.</summary>
        class Source
        {
            public string Sel, Sql, Root, Child, Topic;
            public string[] Texts; // shown when the topic is read
            public string[] Users;
        }

        // a body over 250 bytes goes to P_QZ_B5 under the post's ID
        static readonly string Long = string.Join("", System.Linq.Enumerable.Repeat("长文", 100)) + "完";

        static readonly Source DV = new Source
        {
            Sel = "1", Users = new[] { "dvuser1", "dvuser2" }, Root = "动网根版", Child = "动网子版", Topic = "动网主题", Texts = new[] { "动网回复内容" },
            Sql = "create table Dv_User(UserID integer primary key, UserName text, UserPassword text, UserEmail text, lastlogin datetime, UserLastIP text, UserSex int);" +
                "insert into Dv_User(UserName,UserPassword,UserEmail,lastlogin,UserLastIP,UserSex) values('dvuser1','0123456789abcdef','d1@example.com','2005-03-04 10:11:12','10.0.0.1',1),('dvuser2','fedcba9876543210','d2@example.com','2005-03-05 10:11:12','10.0.0.2',0);" +
                "create table Dv_Board(boardid integer primary key, BoardType text, orders int, ParentID int);" +
                "insert into Dv_Board values(1,'动网根版',1,0),(2,'动网子版',2,1);" +
                "create table Dv_bbs1(AnnounceID integer primary key, ParentID int, BoardID int, UserName text, Topic text, Body text, DateAndTime datetime);" +
                "insert into Dv_bbs1 values(1,0,2,'dvuser1','动网主题','动网主题内容','2005-03-04 10:11:12'),(2,1,2,'dvuser2','','动网回复内容','2005-03-04 11:11:12');"
        };

        static readonly Source Lead = new Source
        {
            Sel = "2", Users = new[] { "leaduser1", "leaduser2" }, Root = "Lead根版", Child = "Lead子版", Topic = "Lead主题", Texts = new[] { "Lead回复内容" },
            Sql = "create table LeadBBS_User(ID integer primary key, UserName text, Pass text, Mail text, IP text, Sex text);" +
                "insert into LeadBBS_User(UserName,Pass,Mail,IP,Sex) values('leaduser1','p1','l1@example.com','10.0.0.1','男'),('leaduser2','p2','l2@example.com','10.0.0.2','女');" +
                "create table LeadBBS_Boards(BoardID integer primary key, BoardName text, OrderID int, ParentBoard int);" +
                "insert into LeadBBS_Boards values(1,'Lead根版',1,0),(2,'Lead子版',2,1);" +
                "create table LeadBBS_Announce(ID integer primary key, ParentID int, BoardID int, UserName text, Title text, PrintContent text);" +
                "insert into LeadBBS_Announce values(1,0,2,'leaduser1','Lead主题','Lead主题内容'),(2,1,2,'leaduser2','','Lead回复内容');"
        };

        static readonly Source XP = new Source
        {
            Sel = "3", Users = new[] { "xpuser1", "xpuser2" }, Root = "XP根版", Child = "XP子版", Topic = "XP主题", Texts = new[] { "XP回复内容" },
            Sql = "create table [user](ID integer primary key, UserName text, userpass text, regtime datetime, usermail text, sign text, userqq text, posttopic int, goodtopic int, Sex text);" +
                "insert into [user](UserName,userpass,regtime,usermail,sign,userqq,posttopic,goodtopic,Sex) values('xpuser1','p1','2005-03-04 10:11:12','x1@example.com','签名','10001',1,0,'male'),('xpuser2','p2','2005-03-05 10:11:12','x2@example.com','','10002',0,0,'female');" +
                "create table bbsconfig(ID integer primary key, bbsname text, SortNum int, followid int, hide int);" +
                "insert into bbsconfig values(1,'XP根版',1,0,0),(2,'XP子版',2,1,0);" +
                "create table forum(ID integer primary key, forumid int, UserName text, lastname text, topic text, content text, posttime datetime, lasttime datetime, Views int, replies int, goodtopic int, toptopic int);" +
                "insert into forum values(1,2,'xpuser1','xpuser2','XP主题','XP主题内容','2005-03-04 10:11:12','2005-03-04 11:11:12',3,1,0,0);" +
                "create table reforum(ID integer primary key, topicid int, UserName text, content text, posttime datetime);" +
                "insert into reforum values(1,1,'xpuser2','XP回复内容','2005-03-04 11:11:12');"
        };

        static readonly Source JK = new Source
        {
            Sel = "4", Users = new[] { "jkuser1", "jkuser2" }, Root = "JK根版", Child = "JK子版", Topic = "JK主题", Texts = new[] { "JK主题内容" + Long, "JK回复内容" + Long },
            Sql = "create table user_data(id integer primary key, UserName text, password text, tim datetime, email text, last_tim datetime, qq text, Sex text);" +
                "insert into user_data(UserName,password,tim,email,last_tim,qq,Sex) values('jkuser1','p1','2005-03-04 10:11:12','j1@example.com','2005-03-06 10:11:12','10001','true'),('jkuser2','p2','2005-03-05 10:11:12','j2@example.com','2005-03-06 10:11:12','10002','false');" +
                "create table bbs_class(class_id integer primary key, class_name text, class_order int);" +
                "insert into bbs_class values(1,'JK根版',1);" +
                "create table bbs_forum(forum_id integer primary key, class_id int, forum_name text, forum_order int);" +
                "insert into bbs_forum values(1,1,'JK子版',1);" +
                "create table bbs_data(id integer primary key, forum_id int, reply_id int, UserName text, topic text, word text, tim datetime);" +
                "insert into bbs_data values(1,1,1,'jkuser1','JK主题','JK主题内容" + Long + "','2005-03-04 10:11:12'),(2,1,1,'jkuser2','','JK回复内容" + Long + "','2005-03-04 11:11:12');"
        };

        /// <summary>Posts a batch job and follows its refreshes; returns the last page.</summary>
        static string Run(Site s, string a, params string[] form)
        {
            string page = s.Post(Admin, Admins.With(new[] { "A", a }, form));
            for (int n = 0; n < 50; n++)
            {
                Match m = Regex.Match(page, "url=(AspxOS_Admin\\.aspx\\?A=" + a + "&[^']*)'");
                if (!m.Success) break;
                page = s.Get(m.Groups[1].Value);
            }
            return page;
        }

        /// <summary>The site on a fresh Access file of its own, or on a fresh SQL Server database made from it
        /// (tables, settings and templates copied); returns a query on that database (rows '|'-joined).</summary>
        static Func<string, string> NewSite(bool sqlServer)
        {
            string mdb = "#" + SqlSrv.NewDb("I") + ".MDB";
            File.Copy(Path.Combine(Site.Root, "Data", "#AspxOS.MDB"), Path.Combine(Site.Root, "Data", mdb));
            if (!sqlServer) { SqlSrv.Install("", "1", "0", "Data/" + mdb); return q => Site.Db(q + ";", mdb); }
            string db = SqlSrv.NewDb("I");
            SqlSrv.Install(db, "1", "0", "Data/" + mdb);
            var s = new Site();
            SqlSrv.CreateTables(s);
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "MDB", 1));
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "MDB", 4));
            SqlSrv.Install(db, "0", "0", "Data/" + mdb);
            return q => SqlSrv.Query(db, q);
        }

        /// <summary>Imports users, boards and posts of a source file made in Data/, tidies (A17) and finds them in the site.</summary>
        static void Import(Source src, bool sqlServer)
        {
            var query = NewSite(sqlServer);
            string file = SqlSrv.NewDb("src") + ".mdb";
            Site.Db(src.Sql, file);
            var s = new Site();
            Assert.DoesNotContain(src.Root, s.Get("AspxOS_BBS.aspx?A=D1_1_tree"));
            Assert.Contains("name=Sel value='" + src.Sel + "'", s.Get(Admin + "?A=D2_3"));
            foreach (string what in new[] { "1", "2", "3" })
            {
                string done = Run(s, "D2_3_1", "S1", file, "S2", what, "Sel", src.Sel);
                Assert.Contains("开始检测来源Access数据库" + file + "的连接！连接成功！", done);
                Assert.Contains("所有数据转换完成！", done);
                Assert.True(done.Contains("有：<b>0</b>条记录没有转成功"), what + ": " + done);
            }
            string forumTree = s.Get("AspxOS_BBS.aspx?A=D1_1_tree");
            Assert.Contains(src.Root, forumTree);
            Assert.Contains(src.Child, forumTree);

            // the posts wait in the archive table P_QZ_B3 (the forum reads it too); A17 copies them to the live P_QZ_B6
            string child = query("select B1_ID from P_QZ_B1 where B1_1='" + src.Child + "'");
            string live = "select count(*) from P_QZ_B6 where B1_ID=" + child;
            Assert.Equal("0", query(live));
            Assert.Contains("所有数据整理完！", Run(s, "D2_2_6", "Sel", "1"));
            Assert.Equal("2", query(live));
            string board = s.Get("AspxOS_BBS.aspx?A=D1_2&T=" + child);
            Match topic = Regex.Match(board, "href=\"(AspxOS_BBS\\.aspx\\?A=D1_4&T=" + child + "&TD=\\d+[^\"]*)\">" + src.Topic);
            Assert.True(topic.Success, board);
            string read = s.Get(topic.Groups[1].Value);
            foreach (string t in src.Texts) Assert.Contains(t, read);
            Assert.Contains(src.Users[1], read);

            // an administrator of the imported site finds the members and the boards in the console
            var owner = SqlSrv.Owner(Site.NewName("imp"));
            string members = owner.Post(Admin, "A", "D1_6_3");
            foreach (string u in src.Users) Assert.Contains(">" + u + "</a>", members);
            string tree = owner.Get(Admin + "?A=D3_1&B1_5=B");
            Assert.Contains(">" + src.Root + "</a>", tree);
            Assert.Contains("B1_ID=" + child + "&B1_5=B>" + src.Child + "</a>", tree);
        }

        [Fact] public void A16_Dvbbs() { Import(DV, false); Import(DV, true); }
        [Fact] public void A16_LeadBBS() { Import(Lead, false); Import(Lead, true); }
        [Fact] public void A16_BBSxp() { Import(XP, false); Import(XP, true); }
        [Fact] public void A16_joekoe() { Import(JK, false); Import(JK, true); }

        [Fact]
        public void A17_OnAccessAReplyThatCannotBeWrittenLeavesTheTopicsAfterIt()
        {
            var query = NewSite(false);
            const string c = "B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21";
            const string v = ",2,'a','a','2026-10-05 07:00:00','2026-10-05 07:20:00',4,1,'N','1','','1','2026-10-05 07:20:00','N','N','N',0,'3','题','正文','127.0.0.1',";
            query("insert into P_QZ_B3(" + c + ") values(9011,0" + v + "12,'','','Y','N'),(9012,9011" + v + "12,'','','Y','N')," +
                "(9013,0" + v + "12,'','','Y','N'),(9014,9013" + v + "null,'','','Y','N')");   // the last reply has no byte count
            Assert.Contains("所有数据整理完！", Run(new Site(), "D2_2_6", "Sel", "1"));
            Assert.Equal("9011\n9012\n9013", query("select B6_ID from P_QZ_B6 where B6_ID>9010 order by B6_ID"));
        }

        [Fact]
        public void A16_OnlyAFileInDataThatExists()
        {
            NewSite(false);
            string name = Site.NewName("imp");
            var owner = SqlSrv.Owner(name);
            Site.Db(DV.Sql, "../out.mdb");
            string outside = owner.Post(Admin, "A", "D2_3_1", "S1", "../out.mdb", "S2", "1", "Sel", "1");
            Assert.Contains("由于数据库连接失败！资料转换操作被终止！", outside);
            string missing = owner.Post(Admin, "A", "D2_3_1", "S1", "nosuch.mdb", "S2", "1", "Sel", "1");
            Assert.Contains("由于数据库连接失败！资料转换操作被终止！", missing);
            string members = owner.Post(Admin, "A", "D1_6_3");
            Assert.Contains(">" + name + "</a>", members);
            Assert.DoesNotContain("dvuser1", members);
        }
    }
}
