using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace AspxOS.Tests
{
    /// <summary>The SQL Server stand-in of this run (ASPXOS_MSSQL = host,port) and the settings that point the site at it.</summary>
    public static class SqlSrv
    {
        public const string Admin = "AspxOS_Admin.aspx";
        public static readonly string Server = Environment.GetEnvironmentVariable("ASPXOS_MSSQL") ?? "127.0.0.1,11190";

        /// <summary>A database name no other test uses: the stand-in makes it empty at first log-in.</summary>
        public static string NewDb(string prefix) { return prefix + DateTime.Now.Ticks.ToString().Substring(6); }

        /// <summary>The install page's fields: SQL Server at the stand-in (database i4), Access at i5, type i9, switch i10.</summary>
        public static string[] Core(string i4, string i9, string i10, string i5 = "Data/#AspxOS.MDB")
        {
            return new[] { "I1", Server, "I2", "sa", "I3", "x", "I4", i4, "I5", i5, "I6", Site.Url.TrimEnd('/'),
                "I7", "", "I8", "", "I9", i9, "I10", i10, "I9_25", "1" };
        }

        /// <summary>Saves the settings through the install page (as the 系统主管 while the switch is on) and restarts the site (caches).</summary>
        public static void Install(string i4, string i9, string i10, string i5 = "Data/#AspxOS.MDB")
        {
            var s = Switch() == "1" ? Admins.Boss() : new Site();
            Assert.Contains("参数存档成功", s.Post("AspxOS.aspx", Admins.With(Core(i4, i9, i10, i5), "A", "D1_4")));
            if (i10 == "0") s.Post(Admin, "A", "D1_2_2", "OK", "Y");
        }

        /// <summary>The security switch as the install page shows it to a visitor (refused while it is on).</summary>
        public static string Switch()
        {
            return new Site().Get("AspxOS.aspx").Contains("name=I10 value='0' checked") ? "0" : "1";
        }

        /// <summary>Back to Access at the default path, the switch as it was (the site restarted while it is open).</summary>
        public static void Restore(string i10)
        {
            Install("", "1", "0");
            if (i10 != "0") Install("", "1", i10);
        }

        /// <summary>D2_2_4: creates the ticked tables (all 32) in the database the settings name.</summary>
        public static string CreateTables(Site s)
        {
            var f = new List<string> { "A", "D2_2_4" };
            for (int i = 1; i <= 32; i++) { f.Add("Sel"); f.Add(i.ToString()); }
            return s.Post(Admin, f.ToArray());
        }

        /// <summary>D2_2_1: copies one table group (Sel 1..16) in direction S1 (MDB: Access to SQL Server, SQL: back),
        /// following the batches' refreshes; returns the last page.</summary>
        public static string Copy(Site s, string S1, int sel, List<string> pages = null)
        {
            string page = s.Post(Admin, "A", "D2_2_1", "S1", S1, "Sel", sel.ToString());
            for (int n = 0; n < 50; n++)
            {
                if (pages != null) pages.Add(page);
                Match m = Regex.Match(page, "url=(AspxOS_Admin\\.aspx\\?A=D2_2_1[^']*)'");
                if (!m.Success) break;
                page = s.Get(m.Groups[1].Value);
            }
            return page;
        }

        /// <summary>Rows of a query on the stand-in, columns joined by '|', rows by '\n'.</summary>
        public static string Query(string db, string sql)
        {
            var sb = new StringBuilder();
            using (var c = new SqlConnection("Data Source=" + Server + ";Initial Catalog=" + db + ";User ID=sa;Password=x;"))
            {
                c.Open();
                using (var r = new SqlCommand(sql, c).ExecuteReader())
                    while (r.Read())
                    {
                        for (int i = 0; i < r.FieldCount; i++) sb.Append(i > 0 ? "|" : "").Append(r.GetValue(i));
                        sb.Append('\n');
                    }
            }
            return sb.ToString().Trim();
        }

        /// <summary>Registers a member (it is logged in) and, while the switch is open, gives it the listed groups.</summary>
        public static Site Owner(string name)
        {
            var s = Admins.Register(name);
            foreach (var g in new[] { "A0:1", "A1:0,1,2,3,4", "A2:1,2,3,4,5,6,7,8", "A3:1,2", "A4:1,2,4,5,6,7", "A5:2,4", "A9:2,3,4,5,6,7", "A11:1,3" })
                Assert.Contains("location.href", s.Post(Admin, "A", "D1_3_2", "U1_1", name, "U3_1", g.Split(':')[0], "U3_2", g.Split(':')[1], "GoToBack", "D1_2"));
            return s;
        }
    }

    /// <summary>The settings of the SQL Server job tests: switch open, SQL Server at the stand-in; put back at the end.</summary>
    public class SqlJobsFixture : IDisposable
    {
        public readonly string I10 = SqlSrv.Switch();
        public SqlJobsFixture() { SqlSrv.Install(SqlSrv.NewDb("J"), "1", "0"); }
        public void Dispose() { SqlSrv.Restore(I10); }
    }

    // SQL Server jobs of the admin console (A2 test, A14, A15, the switch to SQL Server), the site on Access meanwhile.
    public class SqlServerJobTests : IClassFixture<SqlJobsFixture>
    {
        const string Admin = SqlSrv.Admin;

        [Fact]
        public void A2_ConnectionTestReportsBothDatabasesAndAnUnreachableServer()
        {
            var s = new Site();
            string ok = s.Post(Admin, Admins.With(SqlSrv.Core(SqlSrv.NewDb("T"), "1", "0"), "A", "D1_5"));
            Assert.Contains("Access数据库连接成功", ok);
            Assert.Contains("MSSQL数据库连接成功", ok);
            var down = SqlSrv.Core("AspxOS", "1", "0");
            down[1] = "127.0.0.1,1";
            string bad = s.Post(Admin, Admins.With(down, "A", "D1_5"));
            Assert.Contains("MSSQL数据库连接出错", bad);
            Assert.DoesNotContain("MSSQL数据库连接成功", bad);
        }

        [Fact]
        public void A14_CreateAll32TablesThenAgainEachFails()
        {
            string db = SqlSrv.NewDb("C");
            SqlSrv.Install(db, "1", "0");
            var s = new Site();
            Assert.Contains("操作：创建SQL数据库表", s.Get(Admin + "?A=D2_2_3"));
            string first = SqlSrv.CreateTables(s);
            Assert.Contains("连接成功", first);
            Assert.Equal(32, Regex.Matches(first, "创建成功！").Count);
            Assert.Contains("表<font color=red>P_QZ_U1_1</font>创建成功！", first);
            // the 32 of A14 (P_QZ_D1 comes with each new database: start.sh gives the stand-in Data/SqlServer/P_QZ_D1.sql)
            Assert.Equal("32", SqlSrv.Query(db, "select count(*) from sqlite_master where type='table' and name like 'P\\_QZ\\_%' escape '\\' and name<>'P_QZ_D1'"));
            string again = SqlSrv.CreateTables(s);
            Assert.DoesNotContain("创建成功！", again);
            Assert.Equal(32, Regex.Matches(again, "创建失败！原因：可能数据表已存在。").Count);
        }

        // the 16 groups of D2_2_1, the tables each copies and their ID columns
        static readonly string[][] Groups =
        {
            new[] { "S1" }, new[] { "U1" }, new[] { "U3" }, new[] { "MB" }, new[] { "U4" }, new[] { "U5" }, new[] { "U6" }, new[] { "U7" },
            new[] { "B1", "BT1" }, new[] { "B9" }, new[] { "B10" }, new[] { "B4" }, new[] { "B11" }, new[] { "B6" }, new[] { "B5" }, new[] { "W1" },
        };

        [Fact]
        public void A15_CopyEachGroupToSqlServerWithItsIdsAndBack()
        {
            // an Access file of its own with rows (IDs from 7001) in every group, 230 notebook rows = 3 batches
            File.Copy(Path.Combine(Site.Root, "Data", "#AspxOS.MDB"), Path.Combine(Site.Root, "Data", "#A15.MDB"), true);
            const string d = "2026-11-02 08:30:00";
            var sql = new StringBuilder();
            sql.Append("insert into P_QZ_U1(U1_ID,U1_1,U1_3,U1_4,U1_6,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) " +
                "values(7001,'a15m','x','" + d + "','" + d + "',3,0,50,0,0,100,0,'" + d + "',0,0,0,0,0,0);");
            sql.Append("insert into P_QZ_U3(U3_ID,U1_1,U3_1,U3_2) values(7001,'a15m','A3','2');");
            sql.Append("insert into P_QZ_U4(U4_ID,SubID,U1_1,U4_1,U4_2) values(7001,'0','a15m','http://a15.example/','甲十五');");
            sql.Append("insert into P_QZ_U5(U5_ID,U1_1,U5_1,U5_2,U5_3) values(7001,'a15m','王五','13500000000','广州');");
            for (int i = 0; i < 230; i++)
                sql.Append("insert into P_QZ_U6(U6_ID,U1_1,U6_1,U6_2,U6_3) values(" + (7001 + i) + ",'a15m','记" + i + "','文" + i + "','" + d + "');");
            sql.Append("insert into P_QZ_U7(U7_ID,U1_1,U7_1,U7_2,U7_3,U7_4,U7_5,U7_6,U1_1_2) values(7001,'a15m','函','文','N','1','" + d + "','N','a15m');");
            sql.Append("insert into P_QZ_B1(B1_ID,SubID,B1_1,B1_2,B1_3,B1_4,B1_5) values(7001,0,'十五区',9,'Y','Y','B');");
            sql.Append("insert into P_QZ_BT1(BT1_ID,B1_ID,BT1_1,BT1_2,BT1_3) values(7001,7001,'B_12','a15m','');");
            sql.Append("insert into P_QZ_B9(B9_ID,U1_1,B9_1,B9_2,B9_3,B9_4,B9_5) values(7001,'a15m','bbs/upload/a15.gif','3','gif','" + d + "','Y');");
            sql.Append("insert into P_QZ_B10(B10_ID,B10_1,B10_2,B10_3,B10_4,B10_5,B10_6) values(7001,15,'8','8',2026,11,2);");
            sql.Append("insert into P_QZ_B4(B4_ID,B1_ID,U1_1) values(7001,'7001','a15m');");
            sql.Append("insert into P_QZ_B11(B11_ID,B1_ID,B11_1,B11_2,B11_3,U1_1) values(7001,7001,'十五报','文','" + d + "','a15m');");
            sql.Append("insert into P_QZ_B6(B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_20,B6_21) " +
                "values(7001,0,7001,'a15m','a15m','" + d + "','" + d + "',0,0,'N','1','0','" + d + "','N','N','N',0,'1','十五题','文','127.0.0.1',3,'Y','N');");
            sql.Append("insert into P_QZ_B5(B5_ID,B6_ID,B5_1) values(7001,7001,'长文');");
            sql.Append("update P_QZ_B6 set B6_14='十五\\题' where B6_ID=7001;insert into P_QZ_B5(B5_ID,B6_ID,B5_1) values(7002,7001,'长\\文');");
            string page = SqlSrv.NewDb("p");
            sql.Append("insert into P_QZ_W1(W1_ID,W1_1,W1_2,W1_3,W1_4) values(7001,'十五页','" + page + "','Y','<i>access</i>');");
            Site.Db(sql.ToString(), "#A15.MDB");

            string db = SqlSrv.NewDb("M");
            SqlSrv.Install(db, "1", "0", "Data/#A15.MDB");
            var s = new Site();
            Assert.Contains("MSSQL数据库 ==> Access数据库", s.Get(Admin + "?A=D2_2"));
            SqlSrv.CreateTables(s);
            for (int g = 1; g <= 16; g++)
            {
                var pages = new List<string>();
                string last = SqlSrv.Copy(s, "MDB", g, pages);
                Assert.Contains("所有数据转换完成！", last);
                Assert.True(last.Contains("有：<b>0</b>条记录没有转成功"), g + ": " + last);
                if (g == 7) Assert.Equal(3, pages.Count);
                foreach (string t in Groups[g - 1])
                {
                    string id = t == "MB" ? "MB_ID" : t + "_ID";
                    Assert.Equal(Site.Db("select count(*)||','||ifnull(sum(" + id + "),0) from P_QZ_" + t, "#A15.MDB"),
                        SqlSrv.Query(db, "select count(*),isnull(sum(" + id + "),0) from P_QZ_" + t).Replace("|", ","));
                }
            }
            Assert.Equal("7001|十五区", SqlSrv.Query(db, "select B1_ID,B1_1 from P_QZ_B1 where B1_ID=7001"));
            Assert.Equal("7001|a15m", SqlSrv.Query(db, "select BT1_ID,BT1_2 from P_QZ_BT1 where B1_ID=7001"));
            Assert.Equal("十五\\题|长\\文", SqlSrv.Query(db, "select B6_14,B5_1 from P_QZ_B6 join P_QZ_B5 on P_QZ_B5.B6_ID=P_QZ_B6.B6_ID where B5_ID=7002"));

            // back: what SQL Server holds replaces the Access rows
            SqlSrv.Query(db, "update P_QZ_W1 set W1_4='<i>from sql</i>' where W1_ID=7001");
            SqlSrv.Query(db, "delete from P_QZ_U6 where U6_ID>7099");
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "SQL", 16));
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "SQL", 7));
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "SQL", 9));
            Assert.Contains("<i>from sql</i>", new Site().Get("AspxOS_Home.aspx?A=" + page));
            Assert.Equal("99", Site.Db("select count(*) from P_QZ_U6 where U6_ID>=7001", "#A15.MDB"));
            Assert.Equal("7001|7001|a15m", Site.Db("select BT1_ID,B1_ID,BT1_2 from P_QZ_BT1 where BT1_ID=7001", "#A15.MDB"));
        }

        [Fact]
        public void SwitchToSqlServerOnlyWhenItHoldsTheSettings()
        {
            var s = new Site();
            string name = Site.NewName("sw");
            // an empty database: the site stays on Access
            string empty = SqlSrv.NewDb("E");
            SqlSrv.Install(empty, "1", "0");
            string r = s.Post(Admin, Admins.With(SqlSrv.Core(empty, "0", "0"), "A", "D1_4"));
            Assert.Contains("系统接管了你的设置操作", r);
            Assert.Contains("name=I9 value='1'  checked", s.Get(Admin + "?A=D1_3"));

            // tables made and the settings (with 9_25) copied: the switch is taken, the site then runs on SQL Server
            string db = SqlSrv.NewDb("W");
            SqlSrv.Install(db, "1", "0");
            SqlSrv.CreateTables(s);
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "MDB", 1));
            Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "MDB", 4));
            try
            {
                r = s.Post(Admin, Admins.With(SqlSrv.Core(db, "0", "0"), "A", "D1_4"));
                Assert.Contains("参数存档成功", r);
                Assert.DoesNotContain("系统接管", r);
                Assert.Contains("name=I9 value='0' checked", new Site().Get("AspxOS.aspx"));
                Admins.Register(name);
                Assert.Equal(name, SqlSrv.Query(db, "select U1_1 from P_QZ_U1 where U1_1='" + name + "'"));
            }
            finally { SqlSrv.Install(SqlSrv.NewDb("J"), "1", "0"); }
            Assert.Equal("", Site.Db("select U1_1 from P_QZ_U1 where U1_1='" + name + "'", "#AspxOS.MDB"));
        }
    }

    /// <summary>The site on SQL Server: tables created in a new database, the 16 groups copied from Access, the
    /// switch taken through A2 (D1_4), an owner with every administrator group. Back on Access at the end.</summary>
    public class SqlSiteFixture : IDisposable
    {
        public readonly string I10 = SqlSrv.Switch();
        public readonly string Db = SqlSrv.NewDb("S");
        public readonly string OwnerName = Site.NewName("sqo");
        public readonly Site Owner;

        public SqlSiteFixture()
        {
            SqlSrv.Install(Db, "1", "0");
            var s = new Site();
            SqlSrv.CreateTables(s);
            for (int g = 1; g <= 16; g++) Assert.Contains("所有数据转换完成！", SqlSrv.Copy(s, "MDB", g));
            Assert.DoesNotContain("系统接管", s.Post(SqlSrv.Admin, Admins.With(SqlSrv.Core(Db, "0", "0"), "A", "D1_4")));
            s.Post(SqlSrv.Admin, "A", "D1_2_2", "OK", "Y");
            Owner = SqlSrv.Owner(OwnerName);
            Assert.Equal(OwnerName, SqlSrv.Query(Db, "select U1_1 from P_QZ_U1 where U1_1='" + OwnerName + "'"));
        }

        public void Dispose() { SqlSrv.Restore(I10); }
    }

    // With the site on SQL Server: A17, and each distinct _SQL branch a member, forum or admin list takes.
    public class SqlServerSiteTests : IClassFixture<SqlSiteFixture>
    {
        const string U = "AspxOS_User.aspx";
        const string Admin = SqlSrv.Admin;
        readonly SqlSiteFixture f;
        public SqlServerSiteTests(SqlSiteFixture f) { this.f = f; }

        [Fact]
        public void A17_RebuildLiveForumTablesFromTheArchiveAndRecount()
        {
            string board = SqlSrv.Query(f.Db, "select top 1 B1_ID from P_QZ_B1 where B1_5='B' and SubID<>0 order by B1_ID");
            const string c = "B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21";
            string v = ",'" + f.OwnerName + "','" + f.OwnerName + "','2026-10-05 07:00:00','2026-10-05 07:20:00',4,1,'N','1','','0','2026-10-05 07:20:00','N','N','N',0,'3',";
            SqlSrv.Query(f.Db, "insert into P_QZ_B3(" + c + ") values(9101,0," + board + v + "'存档主题','存档正文','127.0.0.1',12,'','','Y','N')");
            SqlSrv.Query(f.Db, "insert into P_QZ_B3(" + c + ") values(9102,9101," + board + v + "'存档回复','回复正文','127.0.0.1',12,'','','Y','N')");
            // in another board, a reply that cannot be written (no byte count) leaves the topics after it whole
            string other = SqlSrv.Query(f.Db, "select top 1 B1_ID from P_QZ_B1 where B1_5='B' and B1_ID<>" + board + " order by B1_ID");
            SqlSrv.Query(f.Db, "insert into P_QZ_B3(" + c + ") values(9011,0," + other + v + "'前一主题','正文','127.0.0.1',12,'','','Y','N')");
            SqlSrv.Query(f.Db, "insert into P_QZ_B3(" + c + ") values(9012,9011," + other + v + "'前一回复','正文','127.0.0.1',12,'','','Y','N')");
            SqlSrv.Query(f.Db, "insert into P_QZ_B3(" + c + ") values(9013,0," + other + v + "'后一主题','正文','127.0.0.1',12,'','','Y','N')");
            SqlSrv.Query(f.Db, "insert into P_QZ_B3(" + c + ") values(9014,9013," + other + v + "'字数为空','正文','127.0.0.1',null,'','','Y','N')");
            var s = f.Owner;
            Assert.Contains("1.整理论坛贴子", s.Get(Admin + "?A=D2_2_5"));
            string page = s.Post(Admin, "A", "D2_2_6", "Sel", "1");
            for (int n = 0; n < 30; n++)
            {
                Match m = Regex.Match(page, "url=(AspxOS_Admin\\.aspx\\?A=D2_2_6[^']*)'");
                if (!m.Success) break;
                page = s.Get(m.Groups[1].Value);
            }
            Assert.Contains("所有数据整理完！", page);
            Assert.Equal("9101|0|存档主题\n9102|9101|存档回复", SqlSrv.Query(f.Db, "select B6_ID,SubID,B6_14 from P_QZ_B6 where B6_ID>9100 order by B6_ID"));
            Assert.Equal("9101|存档主题", SqlSrv.Query(f.Db, "select B6_ID,B6_14 from P_QZ_B2 where B6_ID=9101"));
            Assert.Equal("9011\n9012\n9013", SqlSrv.Query(f.Db, "select B6_ID from P_QZ_B6 where B6_ID between 9011 and 9014 order by B6_ID"));
            Assert.Contains("数据已统计完！", s.Post(Admin, "A", "D2_2_6", "Sel", "2"));
            Assert.Equal("9101|存档主题", SqlSrv.Query(f.Db, "select B6_ID,B12_1 from P_QZ_B12 where B1_ID=" + board));
            Assert.Equal(SqlSrv.Query(f.Db, "select count(*) from P_QZ_B3 where B1_ID=" + board),
                SqlSrv.Query(f.Db, "select B13_3 from P_QZ_B13 where B13_1='" + board + "' and B13_2='2'"));
        }

        [Fact]
        public void Sql_Mailbox()
        {
            string a = Site.NewName("sma"), b = Site.NewName("smb");
            var sa = Admins.Register(a); var sb = Admins.Register(b);
            sa.Post(U, "A", "D1_4_1", "U1_1_2", b, "U7_1", "库信" + a, "U7_2", "[u]在SQL里[/u]", "U1_1", a);
            Assert.Contains("库信" + a, sb.Get(U + "?A=D1_4"));
            Assert.Contains("库信" + a, sa.Get(U + "?A=D1_4_8"));
            Assert.NotEqual("0", SqlSrv.Query(f.Db, "select count(*) from P_QZ_U7 where U7_1='库信" + a + "'"));
        }

        [Fact]
        public void Sql_Favourites()
        {
            string n = Site.NewName("sfv");
            var s = Admins.Register(n);
            s.Post(U, "A", "D1_5_2", "U4_1N", "库类" + n.Substring(3), "U1_1", n);
            string id = Regex.Match(s.Get(U + "?A=D1_5"), "<option value='(\\d+)'>库类" + n.Substring(3) + "</option>").Groups[1].Value;
            Assert.NotEqual("", id);
            s.Post(U, "A", "D1_5_1", "U4_1", "http://sql.example/", "U4_2", "库站", "U4_1_2", id, "U1_1", n);
            Assert.Contains("库站", s.Get(U + "?A=D1_5"));
            Assert.Contains("http://sql.example/", s.Get(U + "?A=D1_5&U4_1_2=" + id));
        }

        [Fact]
        public void Sql_AddressBook()
        {
            string n = Site.NewName("sab");
            var s = Admins.Register(n);
            s.Post(U + "?A=D1_6_1", "U5_1", "钱七", "U5_2", "13611112222", "U5_3", "杭州", "U1_1", n);
            string list = s.Get(U + "?A=D1_6");
            Assert.Contains("钱七", list);
            Assert.Contains("13611112222", list);
        }

        [Fact]
        public void Sql_Notebook()
        {
            string n = Site.NewName("snb");
            var s = Admins.Register(n);
            s.Post(U + "?A=D1_7_1", "U6_1", "库中笔记", "U6_2", "[i]三点开会[/i]", "U1_1", n);
            string list = s.Get(U + "?A=D1_7");
            Assert.Contains("库中笔记", list);
            string id = Regex.Match(list, "ID=(\\d+)").Groups[1].Value;
            Assert.Contains("<i>三点开会</i>", s.Get(U + "?A=D1_7_2&ID=" + id));
        }

        [Fact]
        public void Sql_Ranking()
        {
            string n = Site.NewName("srk");
            Admins.Register(n);
            string js = new Site().Get(U + "?A=D2_1&TopNum=97&TopType=1&dy_bt=" + Uri.EscapeDataString("积分榜") + "&URL=AspxOS_User.aspx");
            Assert.StartsWith("document.write(\"<table class=DY_TOP_TB", js.Trim());
            Assert.Contains("积分榜", js);
            Assert.Contains("LookUser=" + n, js);
        }

        [Fact]
        public void Sql_AdminLists()
        {
            var s = f.Owner;
            Assert.Contains(f.OwnerName, s.Get(Admin + "?A=D1_3_1"));                       // D1_3_3_SQL
            Assert.Contains(f.OwnerName, s.Get(Admin + "?A=D1_6"));                         // D1_6_1_SQL
            Assert.Contains(f.OwnerName, s.Post(Admin, "A", "D1_7_1", "S1_1", "A3", "MSG", "3", "MSG2", "A1"));   // D1_7_1_SQL
            Assert.Contains(f.OwnerName, s.Get(Admin + "?A=D1_6_3"));                       // D1_6_3_SQL
            string ip = "10.9.8." + (DateTime.Now.Ticks % 200 + 1);
            s.Post(Admin, "A", "D1_6_8", "U8_1", "H5", "U8_2", "3", "IP", ip);
            Assert.Contains(ip, s.Get(Admin + "?A=D1_6_IP"));                               // D1_6_IP_SQL
            Assert.Contains("模 板 列 表", s.Post(Admin, "A", "D2_1_4", "S1_1", "U", "MSG", "3"));   // D2_1_5_SQL
            string code = SqlSrv.NewDb("w").Substring(0, 8);
            s.Post(Admin, "A", "D4_1_2", "W1_1", "库页", "W1_2", code, "W1_4", "<u>sql</u>");
            Assert.Contains(code, s.Get(Admin + "?A=D4_1"));                                // D4_1_SQL
            s.Post(Admin, "A", "D2_4_1", "W2_1", "库链", "W2_2", "<a href=http://sql.example>库链</a>", "W2_3", "0", "W2_5", "3", "W2_4", "1");
            Assert.Contains("库链", s.Get(Admin + "?A=D2_4&W2_4=1"));                        // D2_4_SQL
            string name = "库区" + code.Substring(5);
            s.Post(Admin, "A", "D3_1_1", "B1_1", name, "B1_2", "7", "B1_3", "Y", "B1_4", "Y", "B1_5", "B");
            Assert.Contains(name, s.Get(Admin + "?A=D3_1&B1_5=B"));                         // D3_1_SQL
            string child = SqlSrv.Query(f.Db, "select top 1 B1_1 from P_QZ_B1 where B1_5='B' and SubID<>0 order by B1_ID");
            Assert.Contains(">" + child + "<", s.Get(Admin + "?A=D3_1&B1_5=B"));           // D3_1_Sub_SQL
            string id = SqlSrv.Query(f.Db, "select B1_ID from P_QZ_B1 where B1_1='" + name + "'");
            SqlSrv.Query(f.Db, "insert into P_QZ_BT1(B1_ID,BT1_1,BT1_2,BT1_3) values(" + id + ",'B_12','" + f.OwnerName + "','')");
            Assert.Contains(f.OwnerName, s.Get(Admin + "?A=D3_1_2_L&B1_ID=" + id + "&B1_5=B"));   // D3_1_Tools_SQL
        }
    
        const string B = "AspxOS_BBS.aspx";

        // the n-th board of the forum (a child board of the seed)
        string Board(int n)
        {
            return SqlSrv.Query(f.Db, "select B1_ID from P_QZ_B1 where B1_5='B' and SubID<>0 order by B1_ID").Split('\n')[n];
        }

        // the owner posts a new topic; its B6_ID on SQL Server
        string Topic(string board, string title, string body)
        {
            f.Owner.Post(B, "A", "D1_3_1", "T", board, "SelCZ", "SendNew", "SelCZ_T", "", "SelCZ_T2", "", "B1", title, "story", body,
                "Code", "", "B3", "0", "B4", "", "B8", "", "btC", "", "BQ", "1", "TypeTP", "", "TP_TXT", "");
            string id = SqlSrv.Query(f.Db, "select B6_ID from P_QZ_B6 where B6_14='" + title + "'");
            Assert.NotEqual("", id);
            return id;
        }

        [Fact]
        public void Sql_TopicList()
        {
            string t = "库表题" + Site.NewName("").Substring(6);
            Topic(Board(0), t, "列表正文");
            Assert.Contains(t, new Site().Get(B + "?A=D1_2&T=" + Board(0)));
        }

        [Fact]
        public void Sql_ReadTopic()
        {
            string t = "库读题" + Site.NewName("").Substring(6);
            string id = Topic(Board(0), t, "[b]读到库中正文[/b]");
            string p = new Site().Get(B + "?A=D1_4&T=" + Board(0) + "&TD=" + id);
            Assert.Contains(t, p);
            Assert.Contains("<b>读到库中正文</b>", p);
        }

        [Fact]
        public void Sql_Preview()
        {
            string id = Topic(Board(0), "库览题" + Site.NewName("").Substring(6), "预览库中正文");
            string p = new Site().Post(B, "A", "D1_7_1", "TD", id, "T", Board(0));
            Assert.Contains("parent.BT_" + id + ".innerHTML=", p);
            Assert.Contains("预览库中正文", p);
        }

        [Fact]
        public void Sql_SmallNotices()
        {
            string t = "库报" + Site.NewName("").Substring(8);
            f.Owner.Post(B, "A", "D1_5_1", "T", Board(0), "B1", t, "story", "小字报库中正文");
            Assert.Equal(t, SqlSrv.Query(f.Db, "select B11_1 from P_QZ_B11 where B11_1='" + t + "'"));
            Assert.Contains(t, new Site().Get(B + "?A=D1_2&T=" + Board(0)));
        }

        [Fact]
        public void Sql_FilePicker()
        {
            string n = Site.NewName("sfp");
            var s = Admins.Register(n);
            string form = s.Get("AspxOS_UpLoad.aspx?A=BBS");
            Func<string, string> field = k => Regex.Match(form, "name=\"" + k + "\" id=\"" + k + "\" value=\"([^\"]*)\"").Groups[1].Value;
            var gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");
            s.PostFile("AspxOS_UpLoad.aspx?A=BBS", "UpFileName", "ku.gif", gif,
                "__VIEWSTATE", field("__VIEWSTATE"), "__EVENTVALIDATION", field("__EVENTVALIDATION"), "Up", "上 传");
            string path = SqlSrv.Query(f.Db, "select B9_1 from P_QZ_B9 where U1_1='" + n + "'");
            Assert.NotEqual("", path);
            Assert.Contains(path, s.Get(B + "?A=D1_9&Sel=1"));
        }

        [Fact]
        public void Sql_ReviewQueue()
        {
            string t = "库审题" + Site.NewName("").Substring(6);
            string id = Topic(Board(1), t, "待审库中正文");
            SqlSrv.Query(f.Db, "update P_QZ_B6 set B6_7='5' where B6_ID=" + id);     // held for review, as review mode 9_32=0 leaves it
            Assert.Contains(t, f.Owner.Get(B + "?A=D2_5&T=" + Board(1)));
            f.Owner.Post(B, "A", "D2_5_1", "Sel", "Pass", "B6_ID", id);
            Assert.Equal("1", SqlSrv.Query(f.Db, "select B6_7 from P_QZ_B6 where B6_ID=" + id));
        }
    }
}
