/*
 * Renders one page of a bulletin-board topic as HTML written straight to the response. D1_4A_1_SQL
 * reads through SqlClient and D1_4A_1_MDB through OleDb, and both run the same steps. They count
 * the topic's rows and work out a page window from the request's paging values. Next they load the
 * opening post, whose author and type fields are handed to every later render. They then stream
 * the page's replies through D1_4A_1_Look, which fills placeholders in the HTML1 template for each
 * post. Last they write a hidden-field form and the pager.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Data.OleDb;
using System.Data.SqlClient;
using AspxOS_Tools;

/// <summary>
/// aspx.os 笔笔说系统
/// 20080322 版
/// </summary>
namespace AspxOS_EvviTor
{
    public partial class AspxOS_BBS : System.Web.UI.Page
    {

        /// <summary>
        /// HTML-encodes a value for use inside a single-quoted attribute. Null becomes an empty
        /// string, and any apostrophe is forced to &amp;#39; so it cannot end the attribute value.
        /// </summary>
        private static string AttrEncode(string value)
        {
            return HttpUtility.HtmlEncode(value ?? "").Replace("'", "&#39;");
        }

        //==============================================
        //列出某节目贴子
        //==============================================
        private void D1_4A_1_SQL(string TreeID, string B6_ID, string HTM1, string MyPower, int MyAdminLev, int MyU1_14, int MyU1_18, ref string ZT, ref string Hit, string SelSQL)
        {
            // A B6_ID that does not parse as a long is replaced by "0" before it is placed into
            // the SQL text and links below. N and GL1 are taken from it after this check.
            long B6_No;
            if (!long.TryParse(B6_ID, out B6_No)) B6_ID = "0";

            string P_Num, NextPage, GL1;
            // Query-string tail handed to pnx.PageEnd, so pager links return to this same tree and
            // topic.
            string BBSID = "D1_4&T=" + TreeID + "&TD=" + B6_ID;
            string All_Num, SQLMaxTxt, N = B6_ID, ST = pnx.ck("ST");
            int PageSize = 18, q = 0, P = 0, TP = 0, LC = 0;
            // Page size defaults to 18 rows, and a non-empty setting 9_13 overrides it through
            // Convert.ToInt16.
            P_Num = pnx.GetSet("9_13");
            if (P_Num != "") PageSize = Convert.ToInt16(P_Num);
            int i = 1, VIPNo = 0, j = 1, X1 = 0;
            string U1_1 = "", U1_14 = "0", NextPage8, ShowPages = "1", EndTag = "";
            string B1_ID = "";
            string B6_1 = "", B6_2 = "", B6_3 = "", B6_4 = "", B6_5 = "", B6_6 = "", B6_9 = "", B6_10 = "", B6_11 = "";
            string B6_12 = "", B6_13 = "", B6_14 = "", B6_15 = "", B6_16 = "", B6_17 = "", B6_20 = "", B6_21 = "";

            string U1_1_ZZ = "", B6_5_ZZ = "", SelBBS1;

            //SelSQL="" 原始文档；SelSQL=“1”精华文章
            GL1 = Convert.ToString(N);
            string SQLTxt1, SQLTxt2;
            SqlConnection MyConn1 = new SqlConnection(pnx.MySQL());

            // X1 is the sum of settings 9_8 to 9_11, each falling back to its own default when
            // empty. With all four empty it is 10+10+30+10 = 60, and it is passed unchanged to
            // every D1_4A_1_Look call.
            VIPNo = 10; SelBBS1 = pnx.GetSet("9_8");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;
            VIPNo = 10; SelBBS1 = pnx.GetSet("9_9");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;
            VIPNo = 30; SelBBS1 = pnx.GetSet("9_10");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;
            VIPNo = 10; SelBBS1 = pnx.GetSet("9_11");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;

            //SelSQL=""返回所有贴子
            if (SelSQL == "")
            {
                if (ST == "9")
                {
                    // With ST "9" both queries match on B6_ID itself with B6_7='0'. The listing
                    // text has no select keyword because it is later prefixed with "select top
                    // End".
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B3 where B6_ID=" + B6_ID + " and B6_7='0'";
                    SQLTxt1 = " * from P_QZ_B3 where B6_ID=" + B6_ID + " and B6_7='0'";
                }
                else
                {
                    // Otherwise rows are matched by SubID equal to the topic id, excluding B6_7
                    // values '5' and '0'. They are ordered by B6_ID so that skipping by position
                    // gives stable pages.
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B3 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                    SQLTxt1 = " * from P_QZ_B3 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0' order by B6_ID";
                }

            }
            else
            {
                if (ST == "9")
                {
                    // A non-empty SelSQL switches both queries to table P_QZ_B6 with the same
                    // filters.
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B6 where B6_ID=" + B6_ID + " and B6_7='0'";
                    SQLTxt1 = " * from P_QZ_B6 where B6_ID=" + B6_ID + " and B6_7='0' ";
                }
                else
                {
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B6 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                    SQLTxt1 = " * from P_QZ_B6 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0' order by B6_ID";
                }
            }

            // P is the total number of matching rows, and it drives the page window and the pager.
            All_Num = (pnx.GetSqlMax(SQLMaxTxt));
            P = Convert.ToInt32(All_Num);

            SqlCommand MyCommand1;
            SqlDataReader MyReader;


            // NextPage carries a zero-based page index. NextPage8, when present, wins and is
            // one-based, so 3 becomes index 2.
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {

                q = Convert.ToInt32(NextPage);

            }
            else
            {
                q = 0;

            }
            if (NextPage8 != "") { q = Convert.ToInt32(NextPage8) - 1; }
            // Clamps a page past the data to the last page by integer division. For example, P=40
            // and PageSize=18 with q=5 gives 90 >= 40, so q becomes 40/18 = 2.
            if (q * PageSize >= P) { q = P / PageSize; }

            int End, First, ShowNum;
            // End is the exclusive row bound of page q and First is its first row; a negative q
            // falls back to the first page. For q=2 and PageSize=18: End=54, First=36.
            if (q >= 0) { End = (q + 1) * PageSize; } else { End = PageSize; };
            First = End - PageSize;
            // ShowNum is the number of rows left from First, capped at PageSize, and End is then
            // pulled back to First+ShowNum. For P=40, First=36: ShowNum=4, End=40.
            ShowNum = P - First;
            TP = P / PageSize;
            if (TP.ToString().IndexOf(".") > 0) TP = TP + 1;
            if (ShowNum > PageSize) { ShowNum = PageSize; };
            if (ShowNum <= PageSize) { End = First + ShowNum; }
            // PageEnd=Y shows the last PageSize rows ending at P and sets q to TP. First can go
            // negative when P < PageSize, and the skip loop then skips nothing.
            if (pnx.ck("PageEnd") == "Y") { End = P; First = End - PageSize; q = TP; }
            // Keeps the later "select top End" at no less than 1.
            if (End < 1) End = 1;

            //输出第一个会员
            if (SelSQL == "")
            {
                if (ST == "9")
                {
                    // SubID=0 selects the topic's opening row, the one whose B6_ID is the topic id
                    // itself.
                    SQLTxt2 = "select * from P_QZ_B3 where SubID=0 and B6_ID=" + N + " and B6_7='0'";
                }
                else
                {
                    SQLTxt2 = "select * from P_QZ_B3 where SubID=0 and B6_ID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                }
            }
            else
            {
                if (ST == "9")
                {
                    SQLTxt2 = "select * from P_QZ_B6 where SubID=0 and B6_ID=" + N + " and B6_7='0'";
                }
                else
                {
                    SQLTxt2 = "select * from P_QZ_B6 where SubID=0 and B6_ID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                }
            }
            MyConn1.Open();
            MyCommand1 = new SqlCommand(SQLTxt2, MyConn1);
            MyReader = MyCommand1.ExecuteReader();
            // If no opening row matches, every field stays empty and U1_14 stays "0", but the
            // opening render below still runs on the first page.
            if (MyReader.Read())
            {
                U1_1 = MyReader["U1_1"].ToString(); B1_ID = MyReader["B1_ID"].ToString();
                B6_ID = MyReader["B6_ID"].ToString(); B6_1 = MyReader["B6_1"].ToString();
                B6_2 = MyReader["B6_2"].ToString(); B6_3 = MyReader["B6_3"].ToString();
                B6_4 = MyReader["B6_4"].ToString(); B6_5 = MyReader["B6_5"].ToString(); B6_6 = MyReader["B6_6"].ToString();
                B6_9 = MyReader["B6_9"].ToString(); B6_10 = MyReader["B6_10"].ToString(); B6_11 = MyReader["B6_11"].ToString();
                B6_12 = MyReader["B6_12"].ToString(); B6_13 = MyReader["B6_13"].ToString(); B6_14 = MyReader["B6_14"].ToString();
                B6_15 = MyReader["B6_15"].ToString(); B6_16 = MyReader["B6_16"].ToString(); B6_17 = MyReader["B6_17"].ToString();
                B6_20 = MyReader["B6_20"].ToString(); B6_21 = MyReader["B6_21"].ToString();
                // Returned through ref: ZT gets the topic title column B6_14 and Hit gets B6_3.
                ZT = B6_14;
                Hit = B6_3;
                // The opening post's author, B6_5 and B6_6 are kept apart, because the reply loop
                // overwrites the plain variables. D1_4A_1_Look receives these saved copies for
                // every row.
                U1_1_ZZ = U1_1;
                B6_5_ZZ = B6_5;
                U1_14 = B6_6;
            }
            MyConn1.Close();
            //输出第一个会员，结束.....
            if (q < 1 || B6_4 != "")
            {
                // Drawn on the first page, and on later pages only when the opening row's B6_4 is
                // non-empty. LC is still 0 here, so the render takes its opening-post label.
                D1_4A_1_Look(HTM1, MyPower, MyAdminLev, MyU1_14, MyU1_18, B1_ID, N, U1_1_ZZ, U1_1, B6_ID, B6_1, B6_2, B6_3, B6_4, B6_5_ZZ, B6_5, U1_14, B6_6, B6_9, B6_10, B6_11, B6_12, B6_13, B6_14, B6_15, B6_16, B6_17, B6_20, B6_21, ShowPages, LC.ToString(), X1, EndTag);
            }
            // Reads rows 0..End-1 in one query, then discards the first First rows in code,
            // because plain TOP has no offset.
            SQLTxt2 = "select top " + Convert.ToString(End) + SQLTxt1;
            MyConn1.Open();
            MyCommand1 = new SqlCommand(SQLTxt2, MyConn1);
            MyReader = MyCommand1.ExecuteReader();
            for (int K1 = 0; K1 < First; K1++)
            {
                MyReader.Read();
            }
            // Renders at most End-First rows and stops producing output if the reader runs out
            // early.
            for (int K1 = First; K1 < End; K1++)
            {
                if (MyReader.Read())
                {
                    i++;
                    // i alternates 2,1,2,1… and is passed as ShowPages, the CSS variant number
                    // substituted into the template.
                    if (i > 2) { i = 1; };
                    j = j + 1;
                    // j starts at 1 and is raised before use, so the first reply on page q gets LC
                    // = q*PageSize+2. On page 0 the replies are numbered 2, 3, 4…
                    LC = q * PageSize + j;
                    // Marks the rows whose LC reaches End; EndTag is never reset, so every later
                    // row keeps "Y". With End=4, the third reply has LC=4, and 4+1 > 4 sets it.
                    if (LC + 1 > End)
                    {
                        EndTag = "Y";
                    }
                    ShowPages = Convert.ToString(i);
                    U1_1 = MyReader["U1_1"].ToString(); B1_ID = MyReader["B1_ID"].ToString();
                    B6_ID = MyReader["B6_ID"].ToString(); B6_1 = MyReader["B6_1"].ToString();
                    B6_2 = MyReader["B6_2"].ToString(); B6_3 = MyReader["B6_3"].ToString();
                    B6_4 = MyReader["B6_4"].ToString(); B6_5 = MyReader["B6_5"].ToString(); B6_6 = MyReader["B6_6"].ToString();
                    B6_9 = MyReader["B6_9"].ToString(); B6_10 = MyReader["B6_10"].ToString(); B6_11 = MyReader["B6_11"].ToString();
                    B6_12 = MyReader["B6_12"].ToString(); B6_13 = MyReader["B6_13"].ToString(); B6_14 = MyReader["B6_14"].ToString();
                    B6_15 = MyReader["B6_15"].ToString(); B6_16 = MyReader["B6_16"].ToString(); B6_17 = MyReader["B6_17"].ToString();
                    B6_20 = MyReader["B6_20"].ToString(); B6_21 = MyReader["B6_21"].ToString();
                    D1_4A_1_Look(HTM1, MyPower, MyAdminLev, MyU1_14, MyU1_18, B1_ID, N, U1_1_ZZ, U1_1, B6_ID, B6_1, B6_2, B6_3, B6_4, B6_5_ZZ, B6_5, U1_14, B6_6, B6_9, B6_10, B6_11, B6_12, B6_13, B6_14, B6_15, B6_16, B6_17, B6_20, B6_21, ShowPages, LC.ToString(), X1, EndTag);
                }
            }
            MyConn1.Close();

            //贴子列表结束......
            Response.Write("<table width=100% cellspacing=0 >");


            // Post-back form carrying action D1_3_3, the tree id and the checked topic id.
            // RunPower writes its content inside this form.
            Response.Write("<form name=Lg method=post action=AspxOS_bbs.aspx target=_self>");
            Response.Write("<input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='" + AttrEncode(TreeID) + "'><input type=hidden name=B6_ID value='" + GL1 + "'>");
            RunPower(MyPower, MyAdminLev);
            Response.Write("</form>");
            Response.Write("</table>");
            // The pager is built from the total P, page size, TP, current index q and the BBSID
            // link tail.
            Response.Write(pnx.PageEnd(M1_1, "7", P, PageSize, TP, q, BBSID));
        }





        //==============================================
        //列出某节目贴子
        //==============================================
        private void D1_4A_1_MDB(string TreeID, string B6_ID, string HTM1, string MyPower, int MyAdminLev, int MyU1_14, int MyU1_18, ref string ZT, ref string Hit, string SelSQL)
        {
            // Same paging, query and rendering steps as D1_4A_1_SQL, run against the database from
            // pnx.MyMDB through OleDb.
            long B6_No;
            if (!long.TryParse(B6_ID, out B6_No)) B6_ID = "0";

            string P_Num, NextPage, GL1;
            string BBSID = "D1_4&T=" + TreeID + "&TD=" + B6_ID;
            string All_Num, SQLMaxTxt, N = B6_ID, ST = pnx.ck("ST");
            int PageSize = 18, q = 0, P = 0, TP = 0, LC = 0;
            P_Num = pnx.GetSet("9_13");
            if (P_Num != "") PageSize = Convert.ToInt16(P_Num);
            int i = 1, VIPNo = 0, j = 1, X1 = 0;
            string U1_1 = "", U1_14 = "0", NextPage8, ShowPages = "1", EndTag = "";
            string B1_ID = "";
            string B6_1 = "", B6_2 = "", B6_3 = "", B6_4 = "", B6_5 = "", B6_6 = "", B6_9 = "", B6_10 = "", B6_11 = "";
            string B6_12 = "", B6_13 = "", B6_14 = "", B6_15 = "", B6_16 = "", B6_17 = "", B6_20 = "", B6_21 = "";

            string U1_1_ZZ = "", B6_5_ZZ = "", SelBBS1;

            //SelSQL="" 原始文档；SelSQL=“1”精华文章
            GL1 = Convert.ToString(N);
            string SQLTxt1, SQLTxt2;
            OleDbConnection MyConn1 = new OleDbConnection(pnx.MyMDB());

            VIPNo = 10; SelBBS1 = pnx.GetSet("9_8");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;
            VIPNo = 10; SelBBS1 = pnx.GetSet("9_9");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;
            VIPNo = 30; SelBBS1 = pnx.GetSet("9_10");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;
            VIPNo = 10; SelBBS1 = pnx.GetSet("9_11");
            if (SelBBS1 != "") VIPNo = Convert.ToInt32(SelBBS1);
            X1 = X1 + VIPNo;

            //SelSQL=""返回所有贴子
            if (SelSQL == "")
            {
                if (ST == "9")
                {
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B3 where B6_ID=" + B6_ID + " and B6_7='0'";
                    SQLTxt1 = " * from P_QZ_B3 where B6_ID=" + B6_ID + " and B6_7='0'";
                }
                else
                {
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B3 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                    SQLTxt1 = " * from P_QZ_B3 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0' order by B6_ID";
                }

            }
            else
            {
                if (ST == "9")
                {
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B6 where B6_ID=" + B6_ID + " and B6_7='0'";
                    SQLTxt1 = " * from P_QZ_B6 where B6_ID=" + B6_ID + " and B6_7='0' ";
                }
                else
                {
                    SQLMaxTxt = "select count(B6_ID) as c from P_QZ_B6 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                    SQLTxt1 = " * from P_QZ_B6 where SubID=" + N + " and B6_7<>'5' and B6_7<>'0' order by B6_ID";
                }
            }

            // The row count comes from pnx.GetMdbMax instead of GetSqlMax, with the same SQL text.
            All_Num = (pnx.GetMdbMax(SQLMaxTxt));
            P = Convert.ToInt32(All_Num);

            OleDbCommand MyCommand1;
            OleDbDataReader MyReader;


            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {

                q = Convert.ToInt32(NextPage);

            }
            else
            {
                q = 0;

            }
            if (NextPage8 != "") { q = Convert.ToInt32(NextPage8) - 1; }
            if (q * PageSize >= P) { q = P / PageSize; }

            int End, First, ShowNum;
            if (q >= 0) { End = (q + 1) * PageSize; } else { End = PageSize; };
            First = End - PageSize;
            ShowNum = P - First;
            TP = P / PageSize;
            if (TP.ToString().IndexOf(".") > 0) TP = TP + 1;
            if (ShowNum > PageSize) { ShowNum = PageSize; };
            if (ShowNum <= PageSize) { End = First + ShowNum; }
            if (pnx.ck("PageEnd") == "Y") { End = P; First = End - PageSize; q = TP; }
            if (End < 1) End = 1;

            //输出第一个会员
            if (SelSQL == "")
            {
                if (ST == "9")
                {
                    SQLTxt2 = "select * from P_QZ_B3 where SubID=0 and B6_ID=" + N + " and B6_7='0'";
                }
                else
                {
                    SQLTxt2 = "select * from P_QZ_B3 where SubID=0 and B6_ID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                }
            }
            else
            {
                if (ST == "9")
                {
                    SQLTxt2 = "select * from P_QZ_B6 where SubID=0 and B6_ID=" + N + " and B6_7='0'";
                }
                else
                {
                    SQLTxt2 = "select * from P_QZ_B6 where SubID=0 and B6_ID=" + N + " and B6_7<>'5' and B6_7<>'0'";
                }
            }
            MyConn1.Open();
            MyCommand1 = new OleDbCommand(SQLTxt2, MyConn1);
            MyReader = MyCommand1.ExecuteReader();
            if (MyReader.Read())
            {
                U1_1 = MyReader["U1_1"].ToString(); B1_ID = MyReader["B1_ID"].ToString();
                B6_ID = MyReader["B6_ID"].ToString(); B6_1 = MyReader["B6_1"].ToString();
                B6_2 = MyReader["B6_2"].ToString(); B6_3 = MyReader["B6_3"].ToString();
                B6_4 = MyReader["B6_4"].ToString(); B6_5 = MyReader["B6_5"].ToString(); B6_6 = MyReader["B6_6"].ToString();
                B6_9 = MyReader["B6_9"].ToString(); B6_10 = MyReader["B6_10"].ToString(); B6_11 = MyReader["B6_11"].ToString();
                B6_12 = MyReader["B6_12"].ToString(); B6_13 = MyReader["B6_13"].ToString(); B6_14 = MyReader["B6_14"].ToString();
                B6_15 = MyReader["B6_15"].ToString(); B6_16 = MyReader["B6_16"].ToString(); B6_17 = MyReader["B6_17"].ToString();
                B6_20 = MyReader["B6_20"].ToString(); B6_21 = MyReader["B6_21"].ToString();
                ZT = B6_14;
                Hit = B6_3;
                U1_1_ZZ = U1_1;
                B6_5_ZZ = B6_5;
                U1_14 = B6_6;
            }
            MyConn1.Close();
            //输出第一个会员，结束.....
            if (q < 1 || B6_4 != "")
            {
                D1_4A_1_Look(HTM1, MyPower, MyAdminLev, MyU1_14, MyU1_18, B1_ID, N, U1_1_ZZ, U1_1, B6_ID, B6_1, B6_2, B6_3, B6_4, B6_5_ZZ, B6_5, U1_14, B6_6, B6_9, B6_10, B6_11, B6_12, B6_13, B6_14, B6_15, B6_16, B6_17, B6_20, B6_21, ShowPages, LC.ToString(), X1, EndTag);
            }
            SQLTxt2 = "select top " + Convert.ToString(End) + SQLTxt1;
            MyConn1.Open();
            MyCommand1 = new OleDbCommand(SQLTxt2, MyConn1);
            MyReader = MyCommand1.ExecuteReader();
            for (int K1 = 0; K1 < First; K1++)
            {
                MyReader.Read();
            }
            for (int K1 = First; K1 < End; K1++)
            {
                if (MyReader.Read())
                {
                    i++;
                    if (i > 2) { i = 1; };
                    j = j + 1;
                    LC = q * PageSize + j;
                    if (LC + 1 > End)
                    {
                        EndTag = "Y";
                    }
                    ShowPages = Convert.ToString(i);
                    U1_1 = MyReader["U1_1"].ToString(); B1_ID = MyReader["B1_ID"].ToString();
                    B6_ID = MyReader["B6_ID"].ToString(); B6_1 = MyReader["B6_1"].ToString();
                    B6_2 = MyReader["B6_2"].ToString(); B6_3 = MyReader["B6_3"].ToString();
                    B6_4 = MyReader["B6_4"].ToString(); B6_5 = MyReader["B6_5"].ToString(); B6_6 = MyReader["B6_6"].ToString();
                    B6_9 = MyReader["B6_9"].ToString(); B6_10 = MyReader["B6_10"].ToString(); B6_11 = MyReader["B6_11"].ToString();
                    B6_12 = MyReader["B6_12"].ToString(); B6_13 = MyReader["B6_13"].ToString(); B6_14 = MyReader["B6_14"].ToString();
                    B6_15 = MyReader["B6_15"].ToString(); B6_16 = MyReader["B6_16"].ToString(); B6_17 = MyReader["B6_17"].ToString();
                    B6_20 = MyReader["B6_20"].ToString(); B6_21 = MyReader["B6_21"].ToString();
                    D1_4A_1_Look(HTM1, MyPower, MyAdminLev, MyU1_14, MyU1_18, B1_ID, N, U1_1_ZZ, U1_1, B6_ID, B6_1, B6_2, B6_3, B6_4, B6_5_ZZ, B6_5, U1_14, B6_6, B6_9, B6_10, B6_11, B6_12, B6_13, B6_14, B6_15, B6_16, B6_17, B6_20, B6_21, ShowPages, LC.ToString(), X1, EndTag);
                }
            }
            MyConn1.Close();

            //贴子列表结束......
            Response.Write("<table width=100% cellspacing=0 >");


            Response.Write("<form name=Lg method=post action=AspxOS_bbs.aspx target=_self>");
            Response.Write("<input type=hidden name=A value='D1_3_3'><input type=hidden name=T value='" + AttrEncode(TreeID) + "'><input type=hidden name=B6_ID value='" + GL1 + "'>");
            RunPower(MyPower, MyAdminLev);
            Response.Write("</form>");
            Response.Write("</table>");
            Response.Write(pnx.PageEnd(M1_1, "7", P, PageSize, TP, q, BBSID));
        }






        //写出某会员
        //==================================================================
        private void D1_4A_1_Look(string HTM1, string MyPower, int MyAdminLev, int MyU1_14, int MyU1_18, string B1_ID, string SubID, string U1_1_ZZ, string U1_1, string B6_ID, string B6_1, string B6_2, string B6_3, string B6_4, string B6_5_ZZ, string B6_5, string B6_6_ZZ, string B6_6, string B6_9, string B6_10, string B6_11, string B6_12, string B6_13, string B6_14, string B6_15, string B6_16, string B6_17, string B6_20, string B6_21, string ColorNo, string LC, int XinYong, string END)
        {

            // All 32 user fields start as empty strings, so the index reads below return "" rather
            // than null when GetDB2 fills nothing.
            string[] U1 = new string[32]; int i;
            for (i = 0; i < 32; i++) { U1[i] = ""; }
            string SelU1, U1_4_NC = "", U1_16_JB = "", Remarks = "", SJ_Txt = "", TX_Image = "";
            string ShowIP;

            // The author name is quoted by doubling apostrophes. The field list fixes the array
            // order: U1[9] is U1_9, U1[11] is U1_11, and so on.
            SelU1 = "select * from P_QZ_U1 where U1_1='" + (U1_1 == null ? "" : U1_1.Replace("'", "''")) + "'";
            pnx.GetDB2(SelU1, "U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31", ref U1);
            ShowIP = B6_16;
            // The raw IP is shown only when MyPower is "Y" or MyAdminLev is at least 1; everyone
            // else sees pnx.User_IP2's version of it.
            if (MyPower != "Y" && MyAdminLev < 1)
            {
                ShowIP = (pnx.User_IP2(ShowIP));
            }
            StringBuilder HTM2 = new StringBuilder();
            StringBuilder HTM3 = new StringBuilder();
            // HTM2 is a per-post copy of the template, so the caller's HTML1 is not changed by the
            // replacements.
            HTM2.Append(HTM1);


            // The icon depends on online status and U1[9]. Only "1" and "2" give an image; any
            // other value leaves the icon placeholder empty.
            if (pnx.User_OL_CK(U1_1) == "Y")
            {
                switch (U1[9].ToString())
                {
                    case "1":
                        TX_Image = "<img src=BBS/img/Male.gif width=23 align=absmiddle alt='该用户在线，是个帅哥哟！'>";
                        break;
                    case "2":
                        TX_Image = "<img src=BBS/img/FeMale.gif width=23 align=absmiddle alt='该用户在线，是个美女哟！'>";
                        break;
                }
            }
            else
            {
                switch (U1[9].ToString())
                {
                    case "1":
                        TX_Image = "<img src=BBS/img/ofMale.gif width=23 align=absmiddle alt='该用户离线，是个帅哥哟！'>";
                        break;
                    case "2":
                        TX_Image = "<img src=BBS/img/ofFeMale.gif width=23 align=absmiddle alt='该用户离线，是个美女哟！'>";
                        break;
                }
            }

            HTM2.Replace("<!--在线图标-->", (TX_Image));

            // The guest label is applied after the user lookup and online check, so those ran with
            // the empty name.
            if (U1_1 == "") U1_1 = "游客";
            // LC "0" is the opening post and gets the topic-starter label in both floor
            // placeholders. Other posts show the number in red followed by the floor suffix.
            if (LC == "0")
            {
                U1_16_JB = "楼主";
                U1_4_NC = "楼主";
            }
            else
            {
                U1_16_JB = "<font color=red>" + LC + "</font>楼";
                U1_4_NC = LC + "楼";
            }
            HTM2.Replace("<!--楼层编号2-->", U1_4_NC);
            HTM2.Replace("<!--楼层编号-->", U1_16_JB);

            U1_4_NC = "";
            // The income line is added only when B6_12 is anything but "0"; an empty B6_12 still
            // shows it.
            if (B6_12 != "0")
            {
                U1_4_NC = "<b><font color=#008800>收入累计：</font><font color=red>" + B6_12 + "</font></b>";
            }
            HTM2.Replace("<!--收入累计-->", U1_4_NC);



            //版权盾牌
            U1_4_NC = "";
            // B6_11 "Y" adds the © mark here and later switches the body to the scripted,
            // copy-blocked output.
            if (B6_11 == "Y") { U1_4_NC = "<span style=font-size:24;color:#f00;font-weight:900>&copy;</span>"; }
            HTM2.Replace("<!--版权盾标记-->", U1_4_NC);

            //系统事件记录；//B6_20 系统事件类型 0或空无事件记录；1社区事件 （通过SJ（"网址","类型")函数进行记录）
            if (B6_20 == "1") SJ_Txt = pnx.SJ(B6_ID, "2");
            //管理员可以看到所有贴子，包括无权看到；
            if (MyPower != "Y" && MyAdminLev < 1)
            {
                // For non-admins a non-empty H1 note on the author puts a red notice above the
                // post and empties the body. Remarks is then cleared so LookTxt starts from empty.
                Remarks = pnx.User_U8_CK(U1_1, "H1");
                if (Remarks != "")
                {
                    HTM3.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * " + Remarks + " * * *</center>");
                    B6_15 = "";
                }
                Remarks = "";
            }

            //帖子权限
            string BBS_S = "N";
            int OPN;
            // LookTxt decides visibility: BBS_S "Y" allows the body, and Remarks carries any text
            // it adds in either case.
            LookTxt(MyPower, MyAdminLev, MyU1_14, MyU1_18, U1_1_ZZ, U1_1, B1_ID, SubID, B6_ID, B6_5_ZZ, B6_5, B6_6_ZZ, B6_6, ref BBS_S, ref Remarks);
            if (BBS_S == "Y")
            {
                // B6_4 "1" puts LookTP's output ahead of the body.
                if (B6_4 == "1")
                {
                    HTM3.Append(LookTP(B1_ID, SubID, B6_ID));
                }
                HTM3.Append(Remarks);
                if (B6_17 != "")
                {
                    // An empty B6_17 counts as 0; a non-numeric one makes Convert.ToInt32 throw.
                    OPN = Convert.ToInt32(B6_17);
                }
                else
                {
                    OPN = 0;
                }
                // Above 250, the body is taken from P_QZ_B5 and cached in Application state, not
                // from B6_15. The cache keys are the body per post id, a timestamp per post id, a
                // last-sweep time and a comma list of cached ids.
                if (OPN > 250)
                {

                    //记录影响超过250字的转帖

                    string BML1, BBS_B6_ID = "";
                    StringBuilder JL1 = new StringBuilder();
                    System.DateTime Now = System.DateTime.Now;
                    System.DateTime Ref = Now;
                    // TimeY starts at 100 so that a sweep runs whenever no last-sweep time has
                    // been stored.
                    double TimeY = 100;

                    BML1 = "BBS_B5_1_TXT";
                    String B5_1_ID = BML1 + "_" + B6_ID;
                    String B5_1_IDREF = BML1 + "_Ref_" + B6_ID;
                    if (Application["All_B5_1_B6_ID"] != null) BBS_B6_ID = Application["All_B5_1_B6_ID"].ToString();
                    if (Application[BML1 + "_Ref"] != null)
                    {
                        Ref = Convert.ToDateTime(Application[BML1 + "_Ref"].ToString());
                        TimeY = (Now - Ref).TotalMinutes;
                    }
                    // Everything from the sweep to the list write-back happens under the
                    // application lock. The sweep time and id list read just above are taken
                    // before it.
                    Application.Lock();
                    // At most once every 30 minutes, each listed id is checked. Entries whose
                    // timestamp is over 30 minutes old lose both their body and timestamp; the
                    // rest are rebuilt into the list.
                    if (TimeY > 30)
                    {
                        Application[BML1 + "_Ref"] = Now;
                        foreach (string TN in BBS_B6_ID.Split(char.Parse(",")))
                        {

                            BBS_B6_ID = TN.ToString();
                            // Ids with no stored timestamp, and empty pieces from leading commas,
                            // are left out of the rebuilt list.
                            if (Application[BML1 + "_Ref_" + BBS_B6_ID] != null && BBS_B6_ID != "")
                            {
                                Ref = Convert.ToDateTime(Application[BML1 + "_Ref_" + BBS_B6_ID].ToString());
                                TimeY = (Now - Ref).TotalMinutes;
                                if (TimeY > 30)
                                {
                                    Application[BML1 + "_Ref_" + BBS_B6_ID] = null;
                                    Application[BML1 + "_" + BBS_B6_ID] = null;
                                }
                                else
                                {
                                    JL1.Append(BBS_B6_ID).Append(",");
                                }
                            }
                        }
                        BBS_B6_ID = JL1.ToString();
                        BBS_B6_ID = BBS_B6_ID.TrimEnd(char.Parse(","));
                    }
                    // Runs after the sweep, so a body just expired for this post is fetched again.
                    // The id is appended to the list only when pnx.IsIN reports it absent.
                    if (Application[B5_1_ID] == null)
                    {
                        SelU1 = "select B5_1 from P_QZ_B5 where B6_ID=" + B6_ID + "";
                        Application[B5_1_ID] = pnx.GetDB(SelU1, "B5_1");
                        Application[B5_1_IDREF] = Now;
                        if (pnx.IsIN(B6_ID, BBS_B6_ID) == "N")
                        {
                            BBS_B6_ID = BBS_B6_ID + "," + B6_ID;
                        }
                    }
                    Application["All_B5_1_B6_ID"] = BBS_B6_ID;
                    Application.UnLock();
                    // The body is read from the cache after the unlock, replacing B6_15.
                    B6_15 = Application[B5_1_ID].ToString();


                }




                U1_4_NC = "";
                // Text after the first source-code marker is moved into a textarea with a run
                // button. Only the pieces before and after the first marker are used, and the
                // second one is passed through pnx.strGL.
                System.Text.RegularExpressions.Regex AA1 = new System.Text.RegularExpressions.Regex("<!--源程序-->");
                string[] AA2 = AA1.Split(B6_15);
                if (AA2.Length > 1)
                {
                    B6_15 = AA2[0].ToString();
                    U1_4_NC = pnx.strGL(AA2[1].ToString());
                }
                if (U1_4_NC != "")
                {
                    HTM3.Append("<div class=TxtCode><textarea class=LookCode cols=80 rows=12>" + U1_4_NC + "</textarea><br><input type=button value=运行代码 onclick=runCode()  class=LookCodeButton> [ Ctrl+A 全部选择 提示：运行前检察代码的安全性！]</div>");
                }

                if (B6_11 == "Y")
                {
                    //写入Session防盗链

                    Session["BanQuan_" + B6_ID + ""] = pnx.strGL2(B6_15);
                    HTM3.Append("<div ID=BanQuanT_" + B6_ID + " oncontextmenu='return false' onselectstart='return false'></div><script>TimeScript+=1000;setTimeout(\"NoCP('" + B6_ID + "')\",TimeScript)</script>");
                }
                else
                {
                    HTM3.Append(B6_15);
                }

            }
            else
            {
                HTM3.Append(Remarks);
            }
            // An anchor named BBS_End is added to every post rendered while the caller's EndTag is
            // set.
            if (END != "") HTM3.Append("<a name=BBS_End></a>");

            //会员签名
            U1_1_ZZ = U1[11].ToString();
            // The signature placeholder is replaced only when U1_11 is non-empty; otherwise the
            // HTML comment stays in the output.
            if (U1_1_ZZ != "") HTM2.Replace("<!--会员签名-->", U1_1_ZZ);
            //删除贴子
            U1_4_NC = "";
            // The delete link is active for the author or when MyPower is "Y"; everyone else gets
            // the bare icon. U1_1 may already be the guest label at this point.
            if (LoginName == U1_1 || MyPower == "Y") { U1_4_NC = "<a href=javascript:IS('DelU(\"" + B6_ID + "\")','确定要删除吗？') ><img src=BBS/img/del.gif align=absmiddle alt='删除贴子'></a>&nbsp;&nbsp;"; } else { U1_4_NC = "<img src=BBS/img/del.gif align=absmiddle alt='删除贴子'>&nbsp;&nbsp;"; }
            HTM2.Replace("<!--删除贴子-->", U1_4_NC);


            //用户身份，金牌销售员，高级甲级讲师。。。。。。。
            int U1_18_DJ = 0, U1_S_14 = 0, Tx_Num = 0;
            // The level is derived from six user fields, and the call also returns the level score
            // and upgrade score through ref.
            U1_18_DJ = pnx.User_Lev(U1[14].ToString(), U1[15].ToString(), U1[17].ToString(), U1[18].ToString(), U1[19].ToString(), U1[24].ToString(), ref U1_S_14, ref Tx_Num);


            // ColorNo is the alternating 1/2 value from the caller's loop.
            HTM2.Replace("<!--CSS变换号-->", ColorNo);
            HTM2.Replace("<!--作者帐号-->", U1_1);
            HTM2.Replace("<!--作者身份-->", GetSF(U1_1, B1_ID));
            HTM2.Replace("<!--作者头像-->", pnx.User_Face(U1[10].ToString(), U1[20].ToString(), U1[21].ToString(), U1[22].ToString()));

            HTM2.Replace("<!--作者等级称号-->", pnx.User_LevTxt(U1_18_DJ));
            HTM2.Replace("<!--作者等级分-->", U1_S_14.ToString());
            HTM2.Replace("<!--升级级分-->", Tx_Num.ToString());
            HTM2.Replace("<!--作者等级-->", U1_18_DJ.ToString());


            //用户积分
            HTM2.Replace("<!--积分池-->", U1[26]);//注册级分
            HTM2.Replace("<!--总信誉值-->", U1[19].ToString());//级别
            HTM2.Replace("<!--发贴数量-->", U1[14].ToString());
            HTM2.Replace("<!--被删贴数-->", U1[18]);
            HTM2.Replace("<!--精华总数-->", U1[15]);
            HTM2.Replace("<!--可用积分-->", U1[16].ToString());

            HTM2.Replace("<!--贴子编号-->", B6_ID);
            HTM2.Replace("<!--主题编号-->", SubID);
            HTM2.Replace("<!--贴子类型-->", GetTypeBBS2(B6_5, B6_6));
            HTM2.Replace("<!--主题标题-->", B6_14);
            HTM2.Replace("<!--发贴时间-->", B6_1);

            HTM2.Replace("<!--作者IP-->", ShowIP);
            HTM2.Replace("<!--网站名称-->", pnx.GetSet("0"));
            HTM2.Replace("<!--事件记录-->", SJ_Txt);
            // The body placeholder is filled last with everything gathered in HTM3: notices,
            // LookTP output, remarks, body or code box, and anchor.
            HTM2.Replace("<!--贴子内容-->", HTM3.ToString());

            // HTM3 is emptied before the finished HTM2 is written to the response.
            HTM3.Length = 0;
            Response.Write(HTM2);
        }

    }

}
