/*
 * Renders one board's post list as HTML rows inside a moderation form. There is one method per
 * database kind: D1_2_1_SQL reads through SqlClient and D1_2_1_MDB through OleDb, and both take
 * the same steps. Each works out a page window from the total count and the request's page values,
 * writes the pinned rows on the first page, then takes the page's rows from an Application cache
 * or rebuilds them with a top-N query. It ends with RunPower, the closing form tag and the pager
 * from pnx.PageEnd. Every row comes from ListBBS_A, which fills placeholder comments in the HTM1
 * row template and calls GetZtBBS and GetTypeBBS for the status icon and type label. Ref_ListZD
 * and Ref_ListBBS clear the shared Application keys so the next request rebuilds them.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using AspxOS_Tools;
namespace AspxOS_EvviTor
{
	public partial class AspxOS_BBS: System.Web.UI.Page
	{

        #region 列表文章
        /// <summary>
        /// Writes one page of the board's list through SqlClient. MaxSQL must return the total row
        /// count, and T_SQL is appended after "select top N", so it must begin with a space and
        /// yield every column read in the row loop below. Pinned rows, page rows and the pager are
        /// written straight to Response in that order.
        /// </summary>
        void D1_2_1_SQL(string ST, string MaxSQL, string T_SQL, string TreeID, string TreeID_Sub, string HTM1, string MyPower, int MyAdminLev)
        {
            StringBuilder StrJS = new StringBuilder();
            // Opens a form that the later rows, RunPower's output and the closing tag at the end
            // all sit inside. TreeID goes through HtmlText because it lands in a single-quoted
            // value attribute.
            Response.Write("<form name=Lg method=post action=AspxOS_bbs.aspx target=_self><input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='" + HtmlText(TreeID) + "'>");

            string MyCode, ApplicationName;
            // Passed to pnx.PageEnd so the pager's links come back to this list for the same
            // board.
            string PageEndKind = "D1_2&T=" + TreeID;
            string str;
            int subs;
            // Default page size, used when setting 9_12 is empty. Later code divides by PageOn, so
            // the setting must hold a positive whole number, and ToInt16 throws on text that is
            // not a number.
            int PageOn = 18;
            int MaxNo = 0;
            int NextPage = 0;
            int MaxPage = 0;

            #region 每页数量
            str = pnx.GetSet("9_12");
            if (str != "")
            {
                PageOn = System.Convert.ToInt16(str);
            }
            #endregion

            int css = 0;
            int TitleNumWenZi;
            // Setting 9_13, defaulting to 18, reaches ListBBS_A as PageNo2, where it sets how many
            // replies each per-thread page link covers.
            str = pnx.GetSet("9_13");
            if (str == "") { str = "18"; }
            TitleNumWenZi = Convert.ToInt32(str);
            string B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, U1_1, U1_1_2, B6_ID, B1_ID;
            string SubID;
            string B6_14Temp = "";


            // Total number of matching posts; every page bound below is derived from it.
            MaxNo = Convert.ToInt32(pnx.GetMaxDB(MaxSQL));

            string ckpg = pnx.ck("NextPage"); string ckpg2 = pnx.ck("NextPage8");
            // NextPage is zero-based. NextPage8 carries a one-based page number and, when present,
            // overrides NextPage after subtracting 1.
            if (ckpg != "") { NextPage = Convert.ToInt32(ckpg); } else { NextPage = 0; } if (ckpg2 != "") { NextPage = Convert.ToInt32(ckpg2) - 1; }
            // Pulls a page past the end back to the last one by integer division: with MaxNo 40
            // and PageOn 18, a request for page 5 (90 >= 40) becomes page 2.
            if (NextPage * PageOn >= MaxNo) { NextPage = MaxNo / PageOn; }
            // subs is the exclusive end of the wanted window: page 2 of 18 gives 54. A negative
            // page falls back to the first window.
            if (NextPage >= 0) { subs = (NextPage + 1) * PageOn; } else { subs = PageOn; }

            int SKIP, TTCount;
            // SKIP is the number of rows to discard before the page starts; TTCount is how many
            // rows remain from there: page 2 of 40 gives SKIP 36 and TTCount 4.
            SKIP = subs - PageOn; TTCount = MaxNo - SKIP;

            // MaxNo / PageOn is already an integer division, so the added 0.5 is truncated away:
            // 40 posts at 18 per page gives MaxPage 2.
            MaxPage = (int)(MaxNo / PageOn + 0.5);
            if (TTCount > PageOn) { TTCount = PageOn; }
            // TTCount never exceeds PageOn after the line above, so this always runs and trims
            // subs to the real end: 36 + 4 = 40.
            if (TTCount <= PageOn) { subs = SKIP + TTCount; }

            // A PageEnd=Y request jumps to the last PageOn rows: with 40 posts, subs 40 and SKIP
            // 22. When MaxNo is below PageOn, SKIP goes negative and the skip loop simply does not
            // run.
            if (pnx.ck("PageEnd") == "Y") { subs = MaxNo; SKIP = subs - PageOn; NextPage = MaxPage; }

            // Keeps "select top" at 1 or more when the count is 0.
            if (subs < 1) { subs = 1; }

            // One connection object is opened and closed up to three times in turn (two pinned
            // queries, then the page query). Each Open needs the previous Close to have run first.
            System.Data.SqlClient.SqlConnection My_SQLConnection = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            System.Data.SqlClient.SqlCommand My_SQLCommand;
            System.Data.SqlClient.SqlDataReader My_SQLverClass;

            int i, ii;
            int MyTime;
            // Pinned rows are handled only on the first page (NextPage 0 or a negative page) and
            // not when ST is "9".
            if (ST != "9" && NextPage < 1)//9显示全部
            {

                // Seeds the timestamp so that the ToDateTime reads below always find a value.
                if (Application["ListBBS_ZD1_Ref"] == null)//取得记录时间
                {
                    Application.Lock();
                    Application["ListBBS_ZD1_Ref"] = DateTime.Now;
                    Application.UnLock();
                }
                if (Application["ListBBS_ZD2_Ref"] == null)//取得记录时间
                {
                    Application.Lock();
                    Application["ListBBS_ZD2_Ref"] = DateTime.Now;
                    Application.UnLock();
                }

                TimeSpan ts1 = new TimeSpan();
                // The age is measured through a string round trip of the stored DateTime. After
                // more than 60 seconds, the pinned HTML is dropped so the block below rebuilds it.
                ts1 = DateTime.Now - Convert.ToDateTime(Application["ListBBS_ZD1_Ref"].ToString());
                MyTime = (int)ts1.TotalSeconds;
                if (MyTime > 60)
                {
                    Application.Lock();
                    Application["ListBBS_ZD1"] = null;
                    Application.UnLock();
                }

                ts1 = DateTime.Now - Convert.ToDateTime(Application["ListBBS_ZD2_Ref"].ToString());
                MyTime = (int)ts1.TotalSeconds;
                if (MyTime > 60)
                {
                    Application.Lock();
                    Application["ListBBS_ZD2"] = null;
                    Application.UnLock();
                }

                // Rebuilds the rows with B6_7 '4'. The query has no board filter, so this cached
                // HTML is shared by every board.
                if (Application["ListBBS_ZD1"] == null)//文章 置顶全局
                {
                    MyCode = "select B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,B6_ID,B1_ID,SubID from P_QZ_B15 where SubID=0 and B6_7='4' order by B6_2 DESC";
                    My_SQLConnection.Open();
                    My_SQLCommand = new System.Data.SqlClient.SqlCommand(MyCode, My_SQLConnection);
                    My_SQLverClass = My_SQLCommand.ExecuteReader();
                    while (My_SQLverClass.Read())
                    {

                        // css alternates 1, 2, 1… across all rows of this request and carries on
                        // into the page rows. When both pinned blocks come from cache, the page
                        // rows start again from 1.
                        css++;
                        if (css > 2) { css = 1; }
                        B6_ID = My_SQLverClass["B6_ID"].ToString();
                        B1_ID = My_SQLverClass["B1_ID"].ToString();
                        // SubID is read from the B6_ID column here, so in ListBBS_A the thread id
                        // s1 comes out as the post's own id.
                        SubID = My_SQLverClass["B6_ID"].ToString();
                        B6_1 = My_SQLverClass["B6_1"].ToString();
                        B6_2 = My_SQLverClass["B6_2"].ToString();
                        B6_3 = My_SQLverClass["B6_3"].ToString();
                        B6_3_2 = My_SQLverClass["B6_3_2"].ToString();
                        B6_4 = My_SQLverClass["B6_4"].ToString();
                        B6_5 = My_SQLverClass["B6_5"].ToString();
                        B6_6 = My_SQLverClass["B6_6"].ToString();
                        B6_7 = My_SQLverClass["B6_7"].ToString();
                        B6_8 = My_SQLverClass["B6_8"].ToString();
                        B6_9 = My_SQLverClass["B6_9"].ToString();
                        B6_10 = My_SQLverClass["B6_10"].ToString();
                        B6_13 = My_SQLverClass["B6_13"].ToString();
                        B6_14 = My_SQLverClass["B6_14"].ToString();
                        B6_17 = My_SQLverClass["B6_17"].ToString();
                        B6_18 = My_SQLverClass["B6_18"].ToString();
                        U1_1 = My_SQLverClass["U1_1"].ToString();
                        U1_1_2 = My_SQLverClass["U1_1_2"].ToString();
                        // NextPage is 0 or negative here, because this block runs only on the
                        // first page.
                        StrJS.Append(ListBBS_A(TreeID, B1_ID, HTM1, ST, U1_1, U1_1_2, B6_ID, SubID, B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, TitleNumWenZi, css, NextPage.ToString()));
                    }

                    My_SQLConnection.Close();

                    // Stores the HTML and restarts its 60-second clock under one lock. StrJS is
                    // then emptied so the B6_7 '2' block starts clean.
                    Application.Lock();
                    Application["ListBBS_ZD1"] = StrJS.ToString();
                    Application["ListBBS_ZD1_Ref"] = DateTime.Now;
                    StrJS.Length = 0;
                    Application.UnLock();
                }

                // Same as the block above, for rows with B6_7 '2'.
                if (Application["ListBBS_ZD2"] == null)//文章 置顶本类
                {
                    MyCode = "select B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,B6_ID,B1_ID,SubID from P_QZ_B15 where SubID=0 and B6_7='2' order by B6_2 DESC";
                    My_SQLConnection.Open();
                    My_SQLCommand = new System.Data.SqlClient.SqlCommand(MyCode, My_SQLConnection);
                    My_SQLverClass = My_SQLCommand.ExecuteReader();
                    while (My_SQLverClass.Read())
                    {

                        css++;
                        if (css > 2) { css = 1; }
                        B6_ID = My_SQLverClass["B6_ID"].ToString();
                        B1_ID = My_SQLverClass["B1_ID"].ToString();
                        SubID = My_SQLverClass["B6_ID"].ToString();
                        B6_1 = My_SQLverClass["B6_1"].ToString();
                        B6_2 = My_SQLverClass["B6_2"].ToString();
                        B6_3 = My_SQLverClass["B6_3"].ToString();
                        B6_3_2 = My_SQLverClass["B6_3_2"].ToString();
                        B6_4 = My_SQLverClass["B6_4"].ToString();
                        B6_5 = My_SQLverClass["B6_5"].ToString();
                        B6_6 = My_SQLverClass["B6_6"].ToString();
                        B6_7 = My_SQLverClass["B6_7"].ToString();
                        B6_8 = My_SQLverClass["B6_8"].ToString();
                        B6_9 = My_SQLverClass["B6_9"].ToString();
                        B6_10 = My_SQLverClass["B6_10"].ToString();
                        B6_13 = My_SQLverClass["B6_13"].ToString();
                        B6_14 = My_SQLverClass["B6_14"].ToString();
                        B6_17 = My_SQLverClass["B6_17"].ToString();
                        B6_18 = My_SQLverClass["B6_18"].ToString();
                        U1_1 = My_SQLverClass["U1_1"].ToString();
                        U1_1_2 = My_SQLverClass["U1_1_2"].ToString();
                        StrJS.Append(ListBBS_A(TreeID, B1_ID, HTM1, ST, U1_1, U1_1_2, B6_ID, SubID, B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, TitleNumWenZi, css, NextPage.ToString()));
                    }

                    My_SQLConnection.Close();

                    Application.Lock();
                    Application["ListBBS_ZD2"] = StrJS.ToString();
                    Application["ListBBS_ZD2_Ref"] = DateTime.Now;
                    StrJS.Length = 0;
                    Application.UnLock();
                }

                // Pinned rows are written only when ST is "0" or empty. Other ST values still
                // refresh the caches but show nothing from them.
                if (ST == "0" || ST == "")
                {

                    Response.Write(Application["ListBBS_ZD1"]);
                    Response.Write(Application["ListBBS_ZD2"]);
                }

            }

            // Makes sure the builder holds only the page rows that follow.
            StrJS.Length = 0;
            // Cache key for one board and one page number, e.g. board 7 page 0 gives
            // "ListBBS_TreeID_7_NP_0".
            ApplicationName = "ListBBS_TreeID_" + TreeID + "_NP_" + NextPage;

            string REFApp = "ListBBS_TreeID_REF_" + TreeID + "_NP_" + NextPage;
            if (Application[REFApp] == null)//取得记录时间
            {
                Application.Lock();
                Application[REFApp] = DateTime.Now;
                Application.UnLock();
            }

            TimeSpan ts2 = new TimeSpan();
            ts2 = DateTime.Now - Convert.ToDateTime(Application[REFApp].ToString());
            MyTime = (int)ts2.TotalSeconds;
            // Page caches live 9 seconds. Expiry also clears the board's BBS_SK_TreeID_ entry,
            // which other code uses.
            if (MyTime > 9)//缓存过期时间
            {
                Application.Lock();
                Application[ApplicationName] = null;
                Application["BBS_SK_TreeID_" + TreeID] = null;
                Application.UnLock();
            }

            // The query runs when the cache is empty, for pages beyond 10, or for any ST other
            // than "0". So pages 11 to 100 with ST "0" query on every request, while the output is
            // still taken from the cache written below.
            if (Application[ApplicationName] == null || NextPage > 10 || ST != "0")//更新缓存
            {
                // TOP subs returns every row up to the end of the window; the rows before SKIP are
                // then read and thrown away. With subs 40 and SKIP 36, 40 rows come back and 4 are
                // shown.
                MyCode = "select top " + subs + T_SQL;

                My_SQLConnection.Open();
                My_SQLCommand = new System.Data.SqlClient.SqlCommand(MyCode, My_SQLConnection);
                My_SQLverClass = My_SQLCommand.ExecuteReader();

                // Discards rows by reading past them; the result of Read is ignored, so a short
                // result just ends the skip early.
                for (i = 0; i < SKIP; i++)//循环1
                {
                    My_SQLverClass.Read();
                }

                // Counts out at most subs - SKIP rows. Once Read returns false the loop keeps
                // counting but appends nothing.
                for (ii = SKIP; ii < subs; ii++)//循环2
                {
                    if (My_SQLverClass.Read())
                    {
                        css++;
                        if (css > 2) { css = 1; }
                        B6_ID = My_SQLverClass["B6_ID"].ToString();
                        B1_ID = My_SQLverClass["B1_ID"].ToString();
                        B6_1 = My_SQLverClass["B6_1"].ToString();
                        B6_2 = My_SQLverClass["B6_2"].ToString();
                        B6_3 = My_SQLverClass["B6_3"].ToString();
                        B6_3_2 = My_SQLverClass["B6_3_2"].ToString();
                        B6_4 = My_SQLverClass["B6_4"].ToString();
                        B6_5 = My_SQLverClass["B6_5"].ToString();
                        B6_6 = My_SQLverClass["B6_6"].ToString();
                        B6_7 = My_SQLverClass["B6_7"].ToString();
                        B6_8 = My_SQLverClass["B6_8"].ToString();
                        B6_9 = My_SQLverClass["B6_9"].ToString();
                        B6_10 = My_SQLverClass["B6_10"].ToString();
                        B6_13 = My_SQLverClass["B6_13"].ToString();
                        B6_14 = My_SQLverClass["B6_14"].ToString();
                        B6_17 = My_SQLverClass["B6_17"].ToString();
                        B6_18 = My_SQLverClass["B6_18"].ToString();
                        SubID = My_SQLverClass["SubID"].ToString();
                        U1_1 = My_SQLverClass["U1_1"].ToString();
                        U1_1_2 = My_SQLverClass["U1_1_2"].ToString();
                        // For a reply row, the topic's B6_14 is looked up in P_QZ_B6 by its SubID
                        // and replaces the title with a "reply => topic" label. This costs one
                        // extra query per reply row.
                        if (SubID != "0")
                        {
                            MyCode = "select B6_14 from P_QZ_B6 where B6_ID=" + SubID;
                            B6_14Temp = "";
                            B6_14Temp += pnx.GetDB(MyCode, "B6_14");
                            B6_14 = "类型：回贴=>主题：" + B6_14Temp;
                        }

                        StrJS.Append(ListBBS_A(TreeID, B1_ID, HTM1, ST, U1_1, U1_1_2, B6_ID, SubID, B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, TitleNumWenZi, css, NextPage.ToString()));
                    }

                }

                My_SQLConnection.Close();

                // Only pages up to 100 with ST "0" are stored. Deeper pages and other ST values
                // are built fresh on every request.
                if (NextPage < 101 && ST == "0")
                {
                    Application.Lock();
                    Application[ApplicationName] = StrJS.ToString();
                    Application[REFApp] = DateTime.Now;
                    Application.UnLock();
                }
            }

            // This mirrors the store rule above: anything not cached is written from StrJS, and
            // everything else from the Application entry just read or refreshed.
            if (NextPage > 100 || ST != "0")//显示
            {
                Response.Write(StrJS);
            }
            else
            {
                Response.Write(Application[ApplicationName]);
            }


            // Runs inside the open form, before it is closed.
            RunPower(MyPower, MyAdminLev);
            Response.Write("</form>");

            // The pager gets the count, page size, last page and current page worked out above.
            Response.Write(pnx.PageEnd(M1_1, "7", MaxNo, PageOn, MaxPage, NextPage, PageEndKind));

        }
        /// <summary>
        /// Same steps as D1_2_1_SQL, but through OleDb on pnx.MyMDB(). Two things differ: pinned
        /// rows read SubID from its own column, and the page query is skipped for cached pages up
        /// to 100 rather than 10.
        /// </summary>
        void D1_2_1_MDB(string ST, string MaxSQL, string T_SQL, string TreeID, string TreeID_Sub, string HTM1, string MyPower, int MyAdminLev)
        {
            StringBuilder StrJS = new StringBuilder();
            Response.Write("<form name=Lg method=post action=AspxOS_bbs.aspx target=_self><input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='" + HtmlText(TreeID) + "'>");

            string MyCode, ApplicationName;
            string PageEndKind = "D1_2&T=" + TreeID;
            string str;
            int subs;
            int PageOn = 18;
            int MaxNo = 0;
            int NextPage = 0;
            int MaxPage = 0;

            #region 每页数量
            str = pnx.GetSet("9_12");
            if (str != "")
            {
                PageOn = System.Convert.ToInt16(str);
            }
            #endregion

            int css = 0;
            int TitleNumWenZi;
            str = pnx.GetSet("9_13");
            if (str == "") { str = "18"; }
            TitleNumWenZi = Convert.ToInt32(str);
            string B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, U1_1, U1_1_2, B6_ID, B1_ID;
            string SubID;
            string B6_14Temp = "";

            MaxNo = Convert.ToInt32(pnx.GetMaxDB(MaxSQL));

            string ckpg = pnx.ck("NextPage"); string ckpg2 = pnx.ck("NextPage8");
            if (ckpg != "") { NextPage = Convert.ToInt32(ckpg); } else { NextPage = 0; } if (ckpg2 != "") { NextPage = Convert.ToInt32(ckpg2) - 1; }
            // Same clamp as the SqlClient version: 40 posts at 18 per page turn page 5 into page
            // 2.
            if (NextPage * PageOn >= MaxNo) { NextPage = MaxNo / PageOn; }
            if (NextPage >= 0) { subs = (NextPage + 1) * PageOn; } else { subs = PageOn; }


            int SKIP, TTCount;
            SKIP = subs - PageOn; TTCount = MaxNo - SKIP;

            // Integer division before the 0.5, so 40 posts at 18 per page gives 2.
            MaxPage = (int)(MaxNo / PageOn + 0.5);
            if (TTCount > PageOn) { TTCount = PageOn; }
            if (TTCount <= PageOn) { subs = SKIP + TTCount; }

            // PageEnd=Y shows the last PageOn rows: with 40 posts, SKIP 22 and subs 40.
            if (pnx.ck("PageEnd") == "Y") { subs = MaxNo; SKIP = subs - PageOn; NextPage = MaxPage; }

            if (subs < 1) { subs = 1; }

            // One connection reused for up to three queries in turn; each Open needs the previous
            // Close.
            System.Data.OleDb.OleDbConnection My_OleDbConnection = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            System.Data.OleDb.OleDbCommand My_OleDbCommand;
            System.Data.OleDb.OleDbDataReader My_OleDbverClass;

            int i, ii;
            int MyTime;
            // Pinned rows are considered only on the first page and when ST is not "9".
            if (ST != "9" && NextPage < 1)//9显示全部
            {

                if (Application["ListBBS_ZD1_Ref"] == null)//取得记录时间
                {
                    Application.Lock();
                    Application["ListBBS_ZD1_Ref"] = DateTime.Now;
                    Application.UnLock();
                }
                if (Application["ListBBS_ZD2_Ref"] == null)//取得记录时间
                {
                    Application.Lock();
                    Application["ListBBS_ZD2_Ref"] = DateTime.Now;
                    Application.UnLock();
                }

                TimeSpan ts1 = new TimeSpan();
                ts1 = DateTime.Now - Convert.ToDateTime(Application["ListBBS_ZD1_Ref"].ToString());
                MyTime = (int)ts1.TotalSeconds;
                // The pinned HTML expires after 60 seconds measured from its _Ref timestamp.
                if (MyTime > 60)
                {
                    Application.Lock();
                    Application["ListBBS_ZD1"] = null;
                    Application.UnLock();
                }

                ts1 = DateTime.Now - Convert.ToDateTime(Application["ListBBS_ZD2_Ref"].ToString());
                MyTime = (int)ts1.TotalSeconds;
                if (MyTime > 60)
                {
                    Application.Lock();
                    Application["ListBBS_ZD2"] = null;
                    Application.UnLock();
                }

                // Global pinned rows (B6_7 '4') cached for all boards together.
                if (Application["ListBBS_ZD1"] == null)//文章 置顶全局
                {
                    MyCode = "select B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,B6_ID,B1_ID,SubID from P_QZ_B15 where SubID=0 and B6_7='4' order by B6_2 DESC";
                    My_OleDbConnection.Open();
                    My_OleDbCommand = new System.Data.OleDb.OleDbCommand(MyCode, My_OleDbConnection);
                    My_OleDbverClass = My_OleDbCommand.ExecuteReader();
                    while (My_OleDbverClass.Read())
                    {

                        css++;
                        if (css > 2) { css = 1; }
                        B6_ID = My_OleDbverClass["B6_ID"].ToString();
                        // Read from the SubID column, which the query's filter makes 0. ListBBS_A
                        // then keeps the post's own id as the thread id.
                        SubID = My_OleDbverClass["SubID"].ToString();
                        B1_ID = My_OleDbverClass["B1_ID"].ToString();
                        B6_1 = My_OleDbverClass["B6_1"].ToString();
                        B6_2 = My_OleDbverClass["B6_2"].ToString();
                        B6_3 = My_OleDbverClass["B6_3"].ToString();
                        B6_3_2 = My_OleDbverClass["B6_3_2"].ToString();
                        B6_4 = My_OleDbverClass["B6_4"].ToString();
                        B6_5 = My_OleDbverClass["B6_5"].ToString();
                        B6_6 = My_OleDbverClass["B6_6"].ToString();
                        B6_7 = My_OleDbverClass["B6_7"].ToString();
                        B6_8 = My_OleDbverClass["B6_8"].ToString();
                        B6_9 = My_OleDbverClass["B6_9"].ToString();
                        B6_10 = My_OleDbverClass["B6_10"].ToString();
                        B6_13 = My_OleDbverClass["B6_13"].ToString();
                        B6_14 = My_OleDbverClass["B6_14"].ToString();
                        B6_17 = My_OleDbverClass["B6_17"].ToString();
                        B6_18 = My_OleDbverClass["B6_18"].ToString();
                        U1_1 = My_OleDbverClass["U1_1"].ToString();
                        U1_1_2 = My_OleDbverClass["U1_1_2"].ToString();
                        StrJS.Append(ListBBS_A(TreeID, B1_ID, HTM1, ST, U1_1, U1_1_2, B6_ID, SubID, B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, TitleNumWenZi, css, NextPage.ToString()));
                    }

                    My_OleDbConnection.Close();

                    Application.Lock();
                    Application["ListBBS_ZD1"] = StrJS.ToString();
                    Application["ListBBS_ZD1_Ref"] = DateTime.Now;
                    // Emptied inside the lock so the next pinned block starts with an empty
                    // builder.
                    StrJS.Length = 0;
                    Application.UnLock();
                }

                // Board-pinned rows (B6_7 '2'), rebuilt after their own 60-second expiry.
                if (Application["ListBBS_ZD2"] == null)//文章 置顶本类
                {
                    MyCode = "select B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,B6_ID,B1_ID,SubID from P_QZ_B15 where SubID=0 and B6_7='2' order by B6_2 DESC";
                    My_OleDbConnection.Open();
                    My_OleDbCommand = new System.Data.OleDb.OleDbCommand(MyCode, My_OleDbConnection);
                    My_OleDbverClass = My_OleDbCommand.ExecuteReader();
                    while (My_OleDbverClass.Read())
                    {

                        css++;
                        if (css > 2) { css = 1; }
                        B6_ID = My_OleDbverClass["B6_ID"].ToString();
                        B1_ID = My_OleDbverClass["B1_ID"].ToString();
                        SubID = My_OleDbverClass["SubID"].ToString();
                        B6_1 = My_OleDbverClass["B6_1"].ToString();
                        B6_2 = My_OleDbverClass["B6_2"].ToString();
                        B6_3 = My_OleDbverClass["B6_3"].ToString();
                        B6_3_2 = My_OleDbverClass["B6_3_2"].ToString();
                        B6_4 = My_OleDbverClass["B6_4"].ToString();
                        B6_5 = My_OleDbverClass["B6_5"].ToString();
                        B6_6 = My_OleDbverClass["B6_6"].ToString();
                        B6_7 = My_OleDbverClass["B6_7"].ToString();
                        B6_8 = My_OleDbverClass["B6_8"].ToString();
                        B6_9 = My_OleDbverClass["B6_9"].ToString();
                        B6_10 = My_OleDbverClass["B6_10"].ToString();
                        B6_13 = My_OleDbverClass["B6_13"].ToString();
                        B6_14 = My_OleDbverClass["B6_14"].ToString();
                        B6_17 = My_OleDbverClass["B6_17"].ToString();
                        B6_18 = My_OleDbverClass["B6_18"].ToString();
                        U1_1 = My_OleDbverClass["U1_1"].ToString();
                        U1_1_2 = My_OleDbverClass["U1_1_2"].ToString();
                        StrJS.Append(ListBBS_A(TreeID, B1_ID, HTM1, ST, U1_1, U1_1_2, B6_ID, SubID, B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, TitleNumWenZi, css, NextPage.ToString()));
                    }

                    My_OleDbConnection.Close();

                    Application.Lock();
                    Application["ListBBS_ZD2"] = StrJS.ToString();
                    Application["ListBBS_ZD2_Ref"] = DateTime.Now;
                    StrJS.Length = 0;
                    Application.UnLock();
                }

                // Pinned rows reach the page only for ST "0" or empty.
                if (ST == "0" || ST == "")
                {

                    Response.Write(Application["ListBBS_ZD1"]);
                    Response.Write(Application["ListBBS_ZD2"]);
                }

            }

            StrJS.Length = 0;
            ApplicationName = "ListBBS_TreeID_" + TreeID + "_NP_" + NextPage;

            string REFApp = "ListBBS_TreeID_REF_" + TreeID + "_NP_" + NextPage;
            if (Application[REFApp] == null)//取得记录时间
            {
                Application.Lock();
                Application[REFApp] = DateTime.Now;
                Application.UnLock();
            }

            TimeSpan ts2 = new TimeSpan();
            ts2 = DateTime.Now - Convert.ToDateTime(Application[REFApp].ToString());
            MyTime = (int)ts2.TotalSeconds;
            // The page cache and the board's BBS_SK_TreeID_ entry are dropped after 9 seconds.
            if (MyTime > 9)//缓存过期时间
            {
                Application.Lock();
                Application[ApplicationName] = null;
                Application["BBS_SK_TreeID_" + TreeID] = null;
                Application.UnLock();
            }

            // Pages 0 to 100 with ST "0" are served from cache while it lasts; only deeper pages
            // or other ST values query every time.
            if (Application[ApplicationName] == null || NextPage > 100 || ST != "0")//更新缓存
            {
                MyCode = "select top " + subs + T_SQL;

                My_OleDbConnection.Open();
                My_OleDbCommand = new System.Data.OleDb.OleDbCommand(MyCode, My_OleDbConnection);
                My_OleDbverClass = My_OleDbCommand.ExecuteReader();

                // Reads and discards the SKIP rows before the page.
                for (i = 0; i < SKIP; i++)//循环1
                {
                    My_OleDbverClass.Read();
                }

                // Appends at most subs - SKIP rows and stops appending once the reader runs out.
                for (ii = SKIP; ii < subs; ii++)//循环2
                {
                    if (My_OleDbverClass.Read())
                    {
                        css++;
                        if (css > 2) { css = 1; }
                        B6_ID = My_OleDbverClass["B6_ID"].ToString();
                        B1_ID = My_OleDbverClass["B1_ID"].ToString();
                        B6_1 = My_OleDbverClass["B6_1"].ToString();
                        B6_2 = My_OleDbverClass["B6_2"].ToString();
                        B6_3 = My_OleDbverClass["B6_3"].ToString();
                        B6_3_2 = My_OleDbverClass["B6_3_2"].ToString();
                        B6_4 = My_OleDbverClass["B6_4"].ToString();
                        B6_5 = My_OleDbverClass["B6_5"].ToString();
                        B6_6 = My_OleDbverClass["B6_6"].ToString();
                        B6_7 = My_OleDbverClass["B6_7"].ToString();
                        B6_8 = My_OleDbverClass["B6_8"].ToString();
                        B6_9 = My_OleDbverClass["B6_9"].ToString();
                        B6_10 = My_OleDbverClass["B6_10"].ToString();
                        B6_13 = My_OleDbverClass["B6_13"].ToString();
                        B6_14 = My_OleDbverClass["B6_14"].ToString();
                        B6_17 = My_OleDbverClass["B6_17"].ToString();
                        B6_18 = My_OleDbverClass["B6_18"].ToString();
                        SubID = My_OleDbverClass["SubID"].ToString();
                        U1_1 = My_OleDbverClass["U1_1"].ToString();
                        U1_1_2 = My_OleDbverClass["U1_1_2"].ToString();
                        // Replies show their topic's title, fetched from P_QZ_B6 by SubID.
                        if (SubID != "0")
                        {
                            MyCode = "select B6_14 from P_QZ_B6 where B6_ID=" + SubID;
                            B6_14Temp = "";
                            B6_14Temp += pnx.GetDB(MyCode, "B6_14");
                            B6_14 = "类型：回贴=>主题：" + B6_14Temp;
                        }

                        StrJS.Append(ListBBS_A(TreeID, B1_ID, HTM1, ST, U1_1, U1_1_2, B6_ID, SubID, B6_1, B6_2, B6_3, B6_3_2, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_13, B6_14, B6_17, B6_18, TitleNumWenZi, css, NextPage.ToString()));
                    }

                }

                My_OleDbConnection.Close();

                // Stores pages up to 100 for ST "0" and restarts their 9-second clock.
                if (NextPage < 101 && ST == "0")
                {
                    Application.Lock();
                    Application[ApplicationName] = StrJS.ToString();
                    Application[REFApp] = DateTime.Now;
                    Application.UnLock();
                }
            }

            // Fresh output for uncached cases, cached HTML otherwise.
            if (NextPage > 100 || ST != "0")//显示
            {
                Response.Write(StrJS);
            }
            else
            {
                Response.Write(Application[ApplicationName]);
            }

            RunPower(MyPower, MyAdminLev);
            Response.Write("</form>");
            Response.Write(pnx.PageEnd(M1_1, "7", MaxNo, PageOn, MaxPage, NextPage, PageEndKind));

        }

        /// <summary>
        /// Drops both pinned-row caches so the next first-page request rebuilds them and resets
        /// their timestamps.
        /// </summary>
        void Ref_ListZD()
        {
            Application.Lock();
            Application["ListBBS_ZD1"] = null;
            Application["ListBBS_ZD2"] = null;
            Application.UnLock();
        }

        /// <summary>
        /// Clears only page 0 of the given board. Other cached pages of that board stay until their
        /// own 9-second expiry.
        /// </summary>
        void Ref_ListBBS(string TreeID)
        {
            Application.Lock();
            Application["ListBBS_TreeID_" + TreeID + "_NP_0"] = null;
            Application.UnLock();
        }

        #endregion


        #region ListBBS_A(列表子程序)
        /// <summary>
        /// Builds one row's HTML from the HTM1 template. The parameter names do not follow the
        /// callers: B1_ID receives the board's TreeID, B1_ID2 the row's B1_ID, PageNo2 the setting
        /// 9_13 value, and c the alternating 1/2 css number.
        /// </summary>
        object ListBBS_A(string B1_ID, string B1_ID2, string HTM1, string ST, string U1_1, string U1_1_2, string B6_ID, string SubID, string B6_1, string B6_2, string B6_3, string B6_3_2, string B6_4, string B6_5, string B6_6, string B6_7, string B6_8, string B6_9, string B6_10, string B6_13, string B6_14, string B6_17, string B6_18, int PageNo2, int c, string NextPage)
        {
            string MyCode = "";
            string B6_3x = "0"; string s, s1;
            int b3 = 0; int n = 0;
            int PageNo3 = 1;
            System.Text.StringBuilder R = new System.Text.StringBuilder();
            System.Text.StringBuilder ST2 = new System.Text.StringBuilder();
            s = U1_1_2;
            // B6_3_2 must parse as an integer or ToInt32 throws. b3 drives the reply-page links
            // and the count display below.
            b3 = Convert.ToInt32(B6_3_2);
            s1 = B6_ID;
            // A reply with a nonzero SubID links to its thread (SubID) unless ST is "9"; otherwise
            // the post's own id is used.
            if (SubID != B6_ID && SubID != "0" && ST != "9") { s1 = SubID; }//日回UP主题关联

            string B1_Name = "";
            B1_Name = pnx.NB_Get(M1_1, B1_ID2, "B1_1");
            // R starts as a copy of the template. Each Replace below fills every occurrence of its
            // placeholder, and a placeholder missing from the template is simply skipped.
            R.Append(HTM1);

            #region 标题图片处理
            // B6_13 selects a face image file by its number.
            if (B6_13 != "")
            {
                ST2.Append("<img src=bbs/face/face" + B6_13 + ".gif align=absmiddle>");
            }
            if (B6_18 != "")
            {
                // The colour is HTML-encoded because it sits inside a quoted attribute. The title
                // itself goes through pnx.ubb2.
                ST2.Append("<font color=\"" + HtmlText(B6_18) + "\">" + pnx.ubb2(B6_14) + "</font>");
            }
            else
            {
                ST2.Append(pnx.ubb2(B6_14));
            }


            // B1_ID and ST pass through HtmlText; the ids, board name, page number and title are
            // inserted as they arrive.
            R.Replace("<!--CSS变换号-->", c.ToString());
            R.Replace("<!--贴子状态-->", GetZtBBS(B6_1, B6_3, B6_4, B6_7, B6_8, B6_9, b3));
            R.Replace("<!--贴子编号-->", B6_ID);
            R.Replace("<!--主贴编号-->", s1);
            R.Replace("<!--分类编号-->", HtmlText(B1_ID));
            R.Replace("<!--本类编号-->", B1_ID2);
            R.Replace("<!--分类名称-->", B1_Name);
            R.Replace("<!--下一页号-->", NextPage);
            R.Replace("<!--贴子标题-->", ST2.ToString());
            R.Replace("<!--回收-->", HtmlText(ST));
            // ST2 is reused below for the page links, so it is emptied here.
            ST2.Length = 0;

            #endregion

            #region 推荐处理

            // B6_10 "1" adds a text badge and "2" an image; any other value removes the
            // placeholder.
            switch (B6_10)
            {
                case "1":
                    R.Replace("<!--精华推荐-->", "<span class=jian> 荐 </span>");
                    break;
                case "2":
                    R.Replace("<!--精华推荐-->", " <img src=bbs/img/isbest.gif> ");
                    break;
                default:
                    R.Replace("<!--精华推荐-->", "");
                    break;
            }
            #endregion

            #region 贴数链接 数字链接
            n = 0;
            // Links are added only when the reply count exceeds PageNo2. Each link opens D1_4 at a
            // page of the thread, and n is the page number sent.
            if (b3 > PageNo2)
            {
                // Above 80 replies, every PageNo3-th page gets a link, keeping the link count near
                // 80 / PageNo2 or fewer.
                if (b3 > 80) { PageNo3 = b3 / 80; }
                ST2.Append("[<img src=bbs/img/d.gif> ");
                // With 200 replies and PageNo2 18: PageNo3 2, step 36, i takes 0, 36, 72, 108,
                // 144, 180, giving six links labelled 1, 3, 5, 7, 9, 11. With 40 replies the step
                // is 18 and the links are 1, 2, 3.
                for (int i = 0; i < b3; i += (PageNo3 * PageNo2))
                {
                    ST2.Append("<a class=c href=AspxOS_bbs.aspx?A=D1_4&T=" + HttpUtility.UrlEncode(B1_ID) + "&TD=" + B6_ID + "&NextPage=" + n + "&NP=" + NextPage + " >" + (n + 1) + "</a>&nbsp;");
                    n += PageNo3;
                }
                ST2.Append(" ]");
            }



            R.Replace("<!--贴数链接-->", ST2.ToString());
            ST2.Length = 0;
            #endregion

            R.Replace("<!--贴子类型-->", GetTypeBBS(B6_5, B6_6));
            // For B6_4 "2" or "3", the column shows a vote total instead of replies and views. It
            // is found through P_QZ_B7 (B7_3 '1') and counted in P_QZ_B8, and it stays "0" when no
            // P_QZ_B7 row exists.
            if (B6_4 == "2" || B6_4 == "3")
            {
                MyCode = "select B7_ID from P_QZ_B7 where B7_3='1' and ID=" + B6_ID;
                string MyNext;
                MyNext = pnx.GetDB(MyCode, "B7_ID");

                if (MyNext != "")
                {
                    MyCode = "select count(*) as c from P_QZ_B8 where ID=" + MyNext;
                    B6_3x = pnx.GetMaxDB(MyCode);
                }


                R.Replace("<!--回复点击-->", "<b><font color=red>" + B6_3x + "</font></b> 票");
            }
            else
            {

                // Otherwise the column shows reply count / B6_3, e.g. "12/340".
                R.Replace("<!--回复点击-->", b3 + "/" + B6_3);

            }

            R.Replace("<!--字节数-->", B6_17);
            R.Replace("<!--发贴时间-->", B6_1);
            R.Replace("<!--回贴时间-->", B6_2);
            R.Replace("<!--作者帐号-->", HtmlText(U1_1));
            R.Replace("<!--回贴帐号-->", HtmlText(s));
            return R.ToString();
        }
        #endregion

        /// <summary>
        /// HTML-encodes a value and also turns single quotes into &amp;#39;, so it can sit inside
        /// single-quoted attributes. Null comes back unchanged.
        /// </summary>
        private static string HtmlText(string s)
        {
            if (s == null) { return s; }
            return HttpUtility.HtmlEncode(s).Replace("'", "&#39;");
        }

        #region 精帖与主题(作者贴不是那中状态)
        /// <summary>
        /// Chooses the status icon from the post's age, reply count HF and states. B6_1 must parse
        /// as a date or ToDateTime throws. DayNow is whole days since posting, truncated.
        /// </summary>
        string GetZtBBS(string B6_1, string B6_3, string B6_4, string B6_7, string B6_8, string B6_9, int HF)
        {
            string R = "";
            int DayNow;
            DateTime BB = DateTime.Now;
            DateTime TT = Convert.ToDateTime(B6_1);
            TimeSpan ts = BB - TT;
            DayNow = ts.Days;

            // B6_7 "1" takes the ordinary branch; every other value is treated as pinned.
            if (B6_7 == "1")//判断置顶状态

            {
                // Reply-count tiers: under 18 shows a state or age icon, 18–59 hot, 60–179 hot1,
                // 180 and up hot2. The tiers are checked before B6_9, so a closed or locked thread
                // with 18 or more replies still shows a hot icon.
                if (HF < 18)//判断回贴数
                {

                    switch (B6_9)
                    {
                        case "1"://关闭，注意有些文章状态是'0'
                            R = "<img src=bbs/img/close.gif>";
                            break;
                        case "2"://锁定
                            R = "<img src=bbs/img/lock.gif>";
                            break;
                        default://正常
                            // Vote types get tp.gif. Otherwise, under 2 days gives new_2, over 30
                            // gives old, and 2 to 30 gives new_1.
                            if (B6_4 == "2" || B6_4 == "3")
                            {
                                R = "<img src=bbs/img/tp.gif>";
                            }
                            else if (DayNow < 2)
                            {
                                R = "<img src=bbs/img/new_2.gif>";//今日很新帖
                            }
                            else if (DayNow > 30)
                            {
                                R = "<img src=bbs/img/old.gif>";//旧帖
                            }
                            else
                            {
                                R = "<img src=bbs/img/new_1.gif>";//一月内新帖
                            }
                            break;
                    }
                }
                else if (HF >= 18 && HF < 60)
                {
                    R = "<img src=bbs/img/hot.gif>";//热帖
                }
                else if (HF >= 60 && HF < 180)
                {
                    R = "<img src=bbs/img/hot1.gif>";//海帖
                }
                else if (HF >= 180)
                {
                    R = "<img src=bbs/img/hot2.gif>";//霸帖
                }
            }
            else
            {
                #region 置顶处理
                // The tooltip counts down to B6_8, with both casts truncating toward zero: 2 days
                // and 3 hours ahead gives 3060 minutes and 2 days. A B6_8 in the past gives
                // negative numbers.
                if (B6_8 != "") { R = " 置顶时间：" + (int)(Convert.ToDateTime(B6_8) - System.DateTime.Now).TotalMinutes + " 分钟( 即：" + (int)(Convert.ToDateTime(B6_8) - System.DateTime.Now).TotalDays + "天 )"; }
                else
                {
                    R = "";
                }
                #endregion

                // Values 2, 3 and 4 wrap the tooltip in their icon. Any other B6_7 except "1"
                // returns the bare tooltip text, or empty when B6_8 is empty.
                switch (B6_7)
                {
                    case "2"://论坛置顶
                        R = "<img src=bbs/img/IsTop.gif title='" + R + "'>";
                        break;
                    case "3"://版内置顶
                        R = "<img src=bbs/img/ZTopB.gif title='" + R + "'>";
                        break;
                    case "4"://全局置顶
                        R = "<img src=bbs/img/ZTop.gif title='" + R + "'>";
                        break;
                }

            }
            return R;
        }

        #endregion

        #region 收费帖与主题
        /// <summary>
        /// Maps B6_5 codes 1–7 to a type label. Codes 1, 2, 5, 6 and 7 also show B6_6 in red above
        /// the label, unencoded. Any other code gives an empty string.
        /// </summary>
        string GetTypeBBS(string B6_5, string B6_6)
        {
            string R = "";

            switch (B6_5)
            {
                case "1"://收费帖
                    R = "<font color=red>" + B6_6 + "</font><br>收费贴";
                    break;
                case "2"://专家帖
                    R = "<font color=red>" + B6_6 + "</font><br>专家贴";
                    break;
                case "3"://回复贴
                    R = "回复贴";
                    break;
                case "4"://版主帖
                    R = "版主贴";
                    break;
                case "5"://将军帖
                    R = "<font color=red>" + B6_6 + "</font><br>将军贴";
                    break;
                case "6"://文章帖
                    R = "<font color=red>" + B6_6 + "</font><br>文章贴";
                    break;
                case "7"://散分帖
                    R = "<font color=red>" + B6_6 + "</font><br>散分贴";
                    break;
                default: break;
            }
            return R;
        }
        #endregion
    }

}
