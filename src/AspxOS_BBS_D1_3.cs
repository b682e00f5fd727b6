/*
 * Handles the bulk actions a user picks for selected forum posts on board T: collecting,
 * featuring, pinning, global pinning, bumping, awarding or revoking credits, unpinning, moving,
 * hiding and deleting. D1_3_3 reads the form fields and strips the ID list to digits and commas.
 * It requires a logged-in user, loads that user's credits, rank and moderator count, and reads
 * per-action prices from pnx.GetSet settings over built-in defaults. A switch on the Sel value
 * then runs one action: it checks rank or ownership, writes SQL through pnx.WriteDB for each
 * selected ID, and usually logs to P_QZ_SJ. It adjusts U1_16 credits where the action costs or
 * awards them, and refreshes cached lists with User_Cache, Ref_ListBBS and Ref_ListZD before
 * calling pnx.GoTo.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using AspxOS_Tools;


namespace AspxOS_EvviTor
{
    public partial class AspxOS_BBS : System.Web.UI.Page
    {
        /// <summary>
        /// Takes its input from posted form fields rather than parameters. The action code in Sel
        /// picks one switch branch, and an unknown code reaches the default branch and does
        /// nothing.
        /// </summary>
        private void D1_3_3()
        {
            pnx.IsReg(this.evvitor());
            // T is the board ID sent back in every redirect URL. B and D are reused scratch
            // strings for setting values, query results and log text. CZB is the chosen action
            // code, and CD is the single post ID from field TD.
            string sql, T = "", B = "", D = "", CZB = "", CD = "";
            StringBuilder SB = new StringBuilder();

            string U, ID, T7, T1, B_Year;
            int ln;


            // Default prices and durations. Each is replaced below by its pnx.GetSet value when
            // that setting is non-empty, and a non-integer setting makes Convert.ToInt32 throw.
            int Collect_Credits = 500,
                Top_Credits = 10,
                Down_Credits = 10,
                Select_SinTop_Credits = 500,
                Select_AllTop_Credits = 5000;
            // TopEnd defaults to 1 and feeds only the bump charge in case 19.
            int All_Credits, i, TopEnd = 1;
            // Y holds a computed charge as a long because price × days × 1440 × post count can
            // pass the int range. For example, 5000 × 365 × 1440 × 2 is 5256000000.
            long Y = 0;
            T = (pnx.cf("T"));
            CZB = pnx.cf("Sel");
            var ID_Array = pnx.cf("B6_ID");//可操作帖数
            CD = pnx.cf("TD");
            // Keeps only digits and commas, so "12, 3x,,4" becomes "12,3,,4". The cleaned list is
            // concatenated into the SQL below as single IDs or an IN list, and empty pieces
            // survive as empty strings after Split.
            if (ID_Array != null) ID_Array = Regex.Replace(ID_Array, "[^0-9,]", "");
            // CD is reduced to digits only, so it is either one ID or empty. Only case 8_2 uses
            // it.
            if (CD != null) CD = Regex.Replace(CD, "[^0-9]", "");
            double TopSinTime = Convert.ToDouble(pnx.cf("TopTime"));
            // NaN and negative durations are clamped to 0, which gives an expiry of now and a
            // charge of 0.
            if (double.IsNaN(TopSinTime) || TopSinTime < 0)
            {
                TopSinTime = 0;
            }
            // An empty selection, and below an empty action code, send the user back to the board
            // listing with a message.
            if (ID_Array == "")
            {
                pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "请选择要操作的贴子！");
            }
            if (CZB == "")
            {
                pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "请选择要执行的功能！");
            }
            // Three-slot buffer for the two-column reads done through pnx.GetDB2, pre-filled with
            // empty strings.
            string[] L1 = new string[3];
            for (int q = 0; q < 3; q++)
            {
                L1[q] = "";
            }
            // Only a user for whom User_HY returns "Y" may act; anyone else is sent back with a
            // not-logged-in message.
            if ((pnx.User_HY(LoginName, "")) != "Y")
            {
                pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "很抱歉！您还没有登陆。");
            }
            int U_Credits = 0, U_BBS = 0, U_R = 0, U_B = 0;
            // Fills the user's counters by ref. U_Credits is the balance every charge below is
            // checked against, while the deductions themselves are written to column U1_16.
            pnx.MyU(LoginName, ref U_BBS, ref U_Credits, ref U_R, ref U_B);
            // Rank "Y" passes every permission check below. Rank "N" with BanZhu below 1 is
            // refused by every guarded action, and cases 11, 12 and 15 to 18 refuse Rank "N"
            // whatever BanZhu is.
            string Rank = pnx.User_Power(LoginName, "A4", "5");
            int BanZhu = 0;
            string Name_BanZhu = "";
            // BanZhu is filled by NB_Admin for this user, module M1_1 and board T. Any value above
            // 0 is treated like a moderator in the checks below.
            pnx.NB_Admin(LoginName, M1_1, T, ref Name_BanZhu, ref BanZhu);

            LookBBS(T, Rank, BanZhu, U_Credits, U_R);

            // T4 is read once, so most log rows and pin expiries in this request share one
            // timestamp. Case 1's stored time and case 19's B6_2 read the clock again.
            DateTime T4 = System.DateTime.Now;
            D = pnx.GetSet("9_8");//置顶扣费方式 0为积分 1为点卷
            if (D != "")
            {
                Convert.ToInt32(D);
            }

            // Each setting below overrides its default only when non-empty, so a blank setting
            // keeps the value declared above.
            D = pnx.GetSet("9_9");//顶贴时长
            if (D != "")
            {
                TopEnd = Convert.ToInt32(D);
            }
            D = pnx.GetSet("9_10");//积分
            if (D != "")
            {
                Down_Credits = Convert.ToInt32(D);
            }

            D = pnx.GetSet("9_11");//点卷
            if (D != "")
            {
                Top_Credits = Convert.ToInt32(D);
            }

            D = pnx.GetSet("9_14");//收藏
            if (D != "")
            {
                Collect_Credits = Convert.ToInt32(D);
            }

            D = pnx.GetSet("9_15");//分时
            if (D != "")
            {
                Select_SinTop_Credits = Convert.ToInt32(D);
            }

            D = pnx.GetSet("9_16");//总置顶
            if (D != "")
            {
                Select_AllTop_Credits = Convert.ToInt32(D);
            }

            // Split keeps empty pieces, so ln counts them. Charges based on ln include them, while
            // most loops skip an empty U.
            U = ID_Array;
            string[] ID_Index = U.Split(',');
            ln = ID_Index.Length;
            // Each case ends by redirecting to the board listing, except one branch of 8_2, which
            // goes to the post page. Refreshes come after the writes so the rebuilt lists show the
            // new flags.
            switch (CZB)
            {
                case "1":
                    // Example: three selected posts at the default 500 each give All_Credits =
                    // 1500.
                    All_Credits = Collect_Credits * ln;
                    // Only Rank "N" is checked against the balance, but the deduction below runs
                    // for every rank.
                    if (U_Credits < All_Credits && Rank == "N")
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "积分不够！收藏需要积分:" + All_Credits + "，你的积分只有:" + U_Credits + "。");
                    }
                    // Builds one line per post, linking to the D1_4 view of that post. The post's
                    // B6_14 value is used as the link text.
                    for (int q = 0; q < ln; q++)
                    {
                        U = ID_Index[q].ToString();
                        sql = "select B6_14 from P_QZ_B6 where B6_ID=" + U;
                        SB.Append("[URL=AspxOS_bbs.aspx?A=D1_4&T=" + T + "&TD" + "=" + U + "&NP=0 ]" + pnx.GetDB(sql, "B6_14") + "[/URL]\r\n");
                    }

                    B = "[收藏论坛贴][时间：" + T4 + "]";
                    // The collected links are stored as one P_QZ_U6 row for the user, headed by B
                    // with the time. Single quotes in the link text are doubled so the SQL string
                    // literal stays intact.
                    sql = "insert into P_QZ_U6(U1_1,U6_1,U6_2,U6_3) values('" + LoginName + "','" + B + "','" + SB.ToString().Replace("'", "''") + "','" + System.DateTime.Now + "')";
                    pnx.WriteDB(sql);
                    // Charges All_Credits to U1_16. User_Cache then refreshes this user's cached
                    // data so the new balance is seen.
                    sql = ("update P_QZ_U1 set U1_16=U1_16-" + All_Credits + " where U1_1='" + LoginName + "'");
                    pnx.WriteDB(sql);
                    pnx.User_Cache(LoginName);
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "2"://精华
                    // Rank "Y" or a moderator may feature any selected post. Others fall to the
                    // branch below, which acts only on posts whose U1_1 equals LoginName.
                    if (Rank == "Y" || BanZhu > 0)
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            sql = "select B6_4 from P_QZ_B6 where B6_ID=" + U;
                            D = pnx.GetDB(sql, "B6_4");
                            if (D != "2" && D != "3")
                            {
                                D = "1";
                            }
                            sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','14','" + LoginName + "','" + T4 + "')";
                            pnx.WriteDB(sql);
                            // Sets B6_9 to '1', the value case 3 looks for when removing the mark,
                            // in both post tables.
                            sql = ("update P_QZ_B6 set B6_9='1',B6_20='1' where B6_ID=" + U);
                            pnx.WriteDB(sql);
                            sql = ("update P_QZ_B3 set B6_9='1',B6_20='1' where B6_ID=" + U);
                            pnx.WriteDB(sql);
                        }
                    }
                    else
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            sql = "select U1_1 from P_QZ_B6 where B6_ID=" + U;
                            D = pnx.GetDB(sql, "U1_1");
                            if (D == LoginName)
                            {
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','14','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                // The update repeats the owner condition in its WHERE clause, so
                                // it changes nothing unless the post belongs to LoginName.
                                sql = ("update P_QZ_B6 set B6_9='1',B6_20='1' where U1_1='" + LoginName + "' and B6_ID=" + U);
                                pnx.WriteDB(sql);
                                sql = ("update P_QZ_B3 set B6_9='1',B6_20='1' where U1_1='" + LoginName + "' and B6_ID=" + U);
                                pnx.WriteDB(sql);
                            }
                        }
                    }
                    // After the flags change, Ref_ListZD rebuilds that list once for the whole
                    // batch.
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "3"://取消精华
                    // Removal touches only posts whose B6_9 is exactly "1". A post with B6_9 "2",
                    // as set by case 13, is left alone.
                    if (Rank == "Y" || BanZhu > 0)
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            sql = "select B6_9 from P_QZ_B6 where B6_ID=" + U;
                            D = pnx.GetDB(sql, "B6_9");
                            if (D == "1")
                            {//1为精华标记
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','15','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                sql = ("update P_QZ_B6 set B6_9='',B6_20='1' where B6_ID=" + U);
                                pnx.WriteDB(sql);
                                sql = ("update P_QZ_B3 set B6_9='',B6_20='1' where B6_ID=" + U);
                                pnx.WriteDB(sql);
                            }
                        }
                    }
                    else
                    {
                        // Non-privileged users get the owner and the mark in one GetDB2 call, and
                        // may clear only their own featured posts.
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "select U1_1,B6_9 from P_QZ_B6 where B6_ID=" + U;
                                pnx.GetDB2(sql, "U1_1,B6_9", ref L1);
                                ID = L1[0].ToString();
                                D = L1[1].ToString();
                                if (ID == LoginName && D == "1")
                                {
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','15','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B6 set B6_9='',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B3 set B6_9='',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                }
                            }
                        }
                    }
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "4"://置顶
                    // Three tiers apply. Rank "Y" pins every selected post free. A moderator pins
                    // free except posts whose B6_7 is "3". Anyone else pays per minute.
                    if (Rank == "Y" || BanZhu > 0)
                    {
                        if (Rank == "Y")
                        {
                            for (i = 0; i < ID_Index.Length; i++)
                            {
                                U = ID_Index[i].ToString();
                                if (U != "")
                                {
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','1','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);
                                    // Pinning sets B6_7 to '2' and B6_8 to now plus TopSinTime
                                    // days, then calls ZD_Set for the post.
                                    sql = ("update P_QZ_B6 set B6_7='2',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B3 set B6_7='2',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    ZD_Set(U);
                                }
                            }
                        }
                        else
                        {
                            for (i = 0; i < ID_Index.Length; i++)
                            {
                                U = ID_Index[i].ToString();
                                if (U != "")
                                {
                                    sql = "select B6_7 from P_QZ_B6 where B6_ID=" + U;
                                    B = pnx.GetDB(sql, "B6_7");
                                    // A moderator cannot pin a post whose B6_7 is "3"; cases 8 and
                                    // 8_2 keep the same rule for unpinning.
                                    if (B != "3")
                                    {
                                        sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','1','" + LoginName + "','" + T4 + "')";
                                        pnx.WriteDB(sql);
                                        sql = ("update P_QZ_B6 set B6_7='2',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                        pnx.WriteDB(sql);
                                        sql = ("update P_QZ_B3 set B6_7='2',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                        pnx.WriteDB(sql);
                                        ZD_Set(U);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Example: the default 500, TopTime 0.5 days (720 minutes) and two posts
                        // give 500 × 0.5 × 1440 × 2 = 720000. The long cast drops any fraction of
                        // the double result.
                        Y = (long)(Select_SinTop_Credits * TopSinTime * (1440) * ln);
                        // When the charge exceeds the balance, the user is sent back with the
                        // required amount. Otherwise every non-empty ID is pinned first and the
                        // total is deducted once at the end.
                        if (Y > U_Credits)
                        {
                            pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "置顶需要积分：" + Y + "，你的积分不够！");
                        }
                        else
                        {
                            for (i = 0; i < ID_Index.Length; i++)
                            {
                                U = ID_Index[i].ToString();
                                if (U != "")
                                {
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','1','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B6 set B6_7='2',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B3 set B6_7='2',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    ZD_Set(U);
                                }
                            }
                            sql = ("update P_QZ_U1 set U1_16=U1_16-" + Y.ToString() + " where U1_1='" + LoginName + "'");
                            pnx.WriteDB(sql);
                        }
                    }
                    // Runs after any of the three tiers, so the user's cache and both lists are
                    // refreshed even when nothing was charged.
                    pnx.User_Cache(LoginName);
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "5":
                    // Moving needs a Rank other than "N" or a BanZhu of at least 1. D1_3_3_Move
                    // does the work with the board and the cleaned ID list.
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    D1_3_3_Move(T, ID_Array);
                    break;
                case "6":
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    // Cases 6 and 7 each award credits to a post's author only while B6_10 is
                    // empty. They record the award in B6_10, '1' here and '2' in case 7, so a post
                    // gets at most one award until case 11 or 12 clears the mark.
                    for (i = 0; i < ID_Index.Length; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            sql = "select B6_10,U1_1 from P_QZ_B6 where B6_ID=" + U;
                            pnx.GetDB2(sql, "B6_10,U1_1", ref L1);
                            T7 = L1[0].ToString();
                            ID = L1[1].ToString();
                            if (T7 == "")
                            {
                                // B is the log text naming the author and the amount, stored in
                                // SJ_5 under action code 8.
                                B = ID + "可用分+" + Top_Credits;
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + U + ",'2','8','" + LoginName + "','" + T4 + "','" + B + "')";
                                pnx.WriteDB(sql);

                                sql = "update P_QZ_B6 set B6_10='1',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B3 set B6_10='1',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);

                                // Credits go to the author ID read from the post, not to the
                                // acting user. That author's cache is refreshed next.
                                sql = ("update P_QZ_U1 set U1_16=U1_16+" + Top_Credits + " where U1_1='" + ID + "'");
                                pnx.WriteDB(sql);
                                pnx.User_Cache(ID);
                                Ref_ListBBS(T);
                            }
                        }
                    }
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "7"://奖券
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    for (i = 0; i < ln; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            B = "";
                            sql = "select U1_1,B6_10 from P_QZ_B6 where B6_ID=" + U;
                            pnx.GetDB2(sql, "U1_1,B6_10", ref L1);
                            ID = L1[0].ToString();
                            T7 = L1[1].ToString();
                            // Same one-time rule as case 6, but it awards Down_Credits and marks
                            // B6_10 as '2'.
                            if (T7 == "")
                            {
                                B = ID + "可用分+" + Down_Credits;
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + U + ",'2','7','" + LoginName + "','" + T4 + "','" + B + "')";
                                pnx.WriteDB(sql);
                                // The balance update is skipped when the post has no author name.
                                // The post is still marked and logged.
                                if (ID != "")
                                {
                                    sql = ("update P_QZ_U1 set U1_16=U1_16+" + Down_Credits + " where U1_1='" + ID + "'");
                                    pnx.WriteDB(sql);

                                }
                                sql = "update P_QZ_B6 set B6_10='2',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B3 set B6_10='2',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                pnx.User_Cache(ID);
                                Ref_ListBBS(T);
                            }
                        }
                    }
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "20":
                    // Recounts replies and releases the thread. B6_3_2 is set to the number of
                    // rows whose SubID is this ID, then B6_7 becomes '1' on the post and on every
                    // row under it.
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    for (i = 0; i < ln; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            sql = "select U1_1 from P_QZ_B6 where B6_ID=" + U;
                            ID = pnx.GetDB(sql, "U1_1");
                            sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','16','" + LoginName + "','" + T4 + "')";
                            pnx.WriteDB(sql);
                            // The first string is a count query read by GetMaxDB, and its result
                            // is concatenated into the update that replaces sql. Example: 4 rows
                            // with SubID = U give B6_3_2 = 4.
                            sql = "select count(B6_ID) as c from P_QZ_B6 where SubID=" + U;
                            sql = "update P_QZ_B6 set B6_3_2=" + pnx.GetMaxDB(sql) + " where B6_ID=" + U;
                            pnx.WriteDB(sql);
                            sql = "select count(B6_ID) as c from P_QZ_B3 where SubID=" + U;
                            sql = "update P_QZ_B3 set B6_3_2=" + pnx.GetMaxDB(sql) + " where B6_ID=" + U;
                            pnx.WriteDB(sql);
                            sql = "update P_QZ_B6 set B6_7='1',B6_20='1' where B6_ID=" + U + " or SubID=" + U;
                            pnx.WriteDB(sql);
                            sql = "update P_QZ_B3 set B6_7='1',B6_20='1' where B6_ID=" + U + " or SubID=" + U;
                            pnx.WriteDB(sql);
                        }
                    }
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "8":
                    B = "";
                    // Unpinning sets B6_7 to '0' and deletes the post's P_QZ_B15 row. Rank "Y" may
                    // do this to any post; a moderator only where B6_10 is empty and B6_7 is not
                    // "3".
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    // Rank "Y" skips the B6_10 and B6_7 checks.
                    if (Rank == "Y")
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','5','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B6 set B6_7='0',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B3 set B6_7='0',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "delete from P_QZ_B15 where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "select B1_ID from P_QZ_B6 where B6_ID=" + U;
                                // Refreshes the list of the board the post belongs to (its B1_ID),
                                // which may differ from T. T is refreshed again after the loop.
                                Ref_ListBBS(pnx.GetDB(sql, "B1_ID"));
                            }
                        }
                    }
                    else
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                // The B6_10='' filter means a post already awarded by case 6 or 7
                                // gives the moderator no row. B_Year receives the post's B1_ID for
                                // the list refresh.
                                sql = "select B6_7,B1_ID from P_QZ_B6 where B6_10='' and B6_ID=" + U;
                                pnx.GetDB2(sql, "B6_7,B1_ID", ref L1);
                                B = L1[0].ToString();
                                B_Year = L1[1].ToString();
                                if (B != "3")
                                {
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','5','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);
                                    sql = "update P_QZ_B6 set B6_7='0',B6_20='1' where B6_ID=" + U;
                                    pnx.WriteDB(sql);
                                    sql = "update P_QZ_B3 set B6_7='0',B6_20='1' where B6_ID=" + U;
                                    pnx.WriteDB(sql);
                                    sql = "delete from P_QZ_B15 where B6_ID=" + U;
                                    pnx.WriteDB(sql);
                                    Ref_ListBBS(B_Year);
                                }
                            }
                        }
                    }
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "8_2":
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    // Works on the single post CD from field TD. When the selection differs from
                    // CD, as with TD=57 and B6_ID "58,59", every selected row gets B6_7 '0' and
                    // CD's B6_3_2 drops by one. CD's P_QZ_B15 row is also removed, and the user
                    // goes to CD's D1_4 page. When the selection equals CD, only CD is unpinned,
                    // under case 8's rank rules.
                    if (CD != ID_Array)
                    {
                        sql = "update P_QZ_B6 set B6_7='0',B6_20='1' where B6_ID in(" + ID_Array + ")";
                        pnx.WriteDB(sql);
                        sql = "update P_QZ_B3 set B6_7='0',B6_20='1' where B6_ID in(" + ID_Array + ")";
                        pnx.WriteDB(sql);
                        sql = "update P_QZ_B6 set B6_3_2=B6_3_2-1 where B6_ID=" + CD;
                        pnx.WriteDB(sql);
                        sql = "update P_QZ_B3 set B6_3_2=B6_3_2-1 where B6_ID=" + CD;
                        pnx.WriteDB(sql);
                        sql = "delete from P_QZ_B15 where B6_ID=" + CD;
                        pnx.WriteDB(sql);

                        sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + CD + ",'2','5','" + LoginName + "','" + T4 + "')";
                        pnx.WriteDB(sql);
                        Ref_ListBBS(T);
                        // This branch redirects to the post view of CD rather than to the board
                        // listing.
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_4&T=" + T + "&TD=" + CD);
                    }
                    else
                    {
                        // Rank "Y" unpins CD without checks; others go through the B6_10 and B6_7
                        // lookup below.
                        if (Rank == "Y")
                        {
                            sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + CD + ",'2','5','" + LoginName + "','" + T4 + "')";
                            pnx.WriteDB(sql);
                            sql = "update P_QZ_B6 set B6_7='0',B6_20='1' where B6_ID=" + CD;
                            pnx.WriteDB(sql);
                            sql = "update P_QZ_B3 set B6_7='0',B6_20='1' where B6_ID=" + CD;
                            pnx.WriteDB(sql);
                            sql = "delete from P_QZ_B15 where B6_ID=" + CD;
                            pnx.WriteDB(sql);
                        }
                        else
                        {
                            // The moderator check looks in P_QZ_B6 first, and falls back to
                            // P_QZ_B3 when that lookup returns an empty value.
                            sql = "select B6_7 from P_QZ_B6 where B6_10='' and B6_ID=" + CD;
                            B = pnx.GetDB(sql, "B6_7");
                            if (B == "")
                            {
                                sql = "select B6_7 from P_QZ_B3 where B6_10='' and B6_ID=" + CD;
                                B = pnx.GetDB(sql, "B6_7");
                            }
                            // An empty B after both lookups is not "3", so the unpin still goes
                            // ahead.
                            if (B != "3")
                            {
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + CD + ",'2','5','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B6 set B6_7='0',B6_20='1' where B6_ID=" + CD;
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B3 set B6_7='0',B6_20='1' where B6_ID=" + CD;
                                pnx.WriteDB(sql);
                                sql = "delete from P_QZ_B15 where B6_ID=" + CD;
                                pnx.WriteDB(sql);
                            }
                        }
                        Ref_ListBBS(T);
                        Ref_ListZD();
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    }
                    // Ref_ListZD runs once more after either branch.
                    Ref_ListZD();
                    break;
                case "15":
                    // Only Rank "N" is refused here, so BanZhu plays no part in cases 15 to 18.
                    if (Rank == "N")
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    // DelTP and DelB5 are handed SELECT text, not rows. They run before the
                    // deletes below because those deletes remove the rows these queries match. The
                    // B6_4='1' and SubID=0 filters limit DelTP to those rows.
                    sql = "select B6_ID,B6_4 from P_QZ_B6 where B6_4='1' and SubID=0 and SubID in(" + ID_Array + ")";
                    DelTP(sql);
                    sql = "select B6_ID,B6_4 from P_QZ_B3 where B6_4='1' and SubID=0 and SubID in(" + ID_Array + ")";
                    DelTP(sql);
                    sql = "select B6_ID,B6_4 from P_QZ_B6 where B6_4='1' and SubID=0 and B6_ID in(" + ID_Array + ")";
                    DelTP(sql);
                    sql = "select B6_ID,B6_4 from P_QZ_B3 where B6_4='1' and SubID=0 and B6_ID in(" + ID_Array + ")";
                    DelTP(sql);
                    // Rows whose B6_ID is selected, or whose SubID points at a selected ID, go to
                    // DelB5, the same set the delete below removes.
                    sql = "select B6_ID from P_QZ_B6 where  B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ")";
                    DelB5(sql);
                    sql = "select B6_ID from P_QZ_B3 where  B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ")";
                    DelB5(sql);
                    // Deletes each selected row and every row under it from both tables, then the
                    // P_QZ_B15 rows of the selected IDs.
                    sql = "delete from P_QZ_B6 where B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ")";
                    pnx.WriteDB(sql);
                    sql = "delete from P_QZ_B3 where B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ")";
                    pnx.WriteDB(sql);
                    sql = "delete from P_QZ_B15 where B6_ID in(" + ID_Array + ")";
                    pnx.WriteDB(sql);
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;
                case "16":
                    // Same as case 15, with two differences. Del_16 also receives the author names
                    // of the selected posts, and Ref_ListBBS is called with each selected ID
                    // afterwards.
                    if (Rank == "N")
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    sql = "select B6_ID,B6_4 from P_QZ_B6 where B6_4='1' and SubID=0 and (B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + "))";
                    DelTP(sql);
                    sql = "select B6_ID,B6_4 from P_QZ_B3 where B6_4='1' and SubID=0 and (B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + "))";
                    DelTP(sql);
                    sql = "select U1_1 from P_QZ_B6 where B6_ID in(" + ID_Array + ") ";
                    Del_16(sql);
                    sql = "select U1_1 from P_QZ_B3 where B6_ID in(" + ID_Array + ") ";
                    Del_16(sql);
                    sql = "select B6_ID from P_QZ_B6 where  B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ")";
                    DelB5(sql);
                    sql = "select B6_ID from P_QZ_B3 where  B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ")";
                    DelB5(sql);
                    sql = "delete from P_QZ_B6 where B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ") ";
                    pnx.WriteDB(sql);
                    sql = "delete from P_QZ_B3 where B6_ID in(" + ID_Array + ") or SubID in(" + ID_Array + ") ";
                    pnx.WriteDB(sql);
                    sql = "delete from P_QZ_B15 where B6_ID in(" + ID_Array + ") ";
                    pnx.WriteDB(sql);
                    // Each piece of the selection, empty ones included, is passed to Ref_ListBBS
                    // in turn.
                    for (i = 0; i < ln; i++)
                    {
                        U = ID_Index[i].ToString();
                        Ref_ListBBS(U);
                    }
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);

                    break;
                case "17":
                    // Cases 17 and 18 ignore which posts were selected. They purge every row in
                    // both tables whose B6_7 is '0', running DelTP and DelB5 on those rows first.
                    // No list refresh is done before the redirect.
                    if (Rank == "N")
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    sql = "select B6_ID,B6_4 from P_QZ_B6 where B6_4='1' and SubID=0 and B6_7='0'";
                    DelTP(sql);
                    sql = "select B6_ID,B6_4 from P_QZ_B3 where B6_4='1' and SubID=0 and B6_7='0'";
                    DelTP(sql);
                    sql = "select B6_ID from P_QZ_B6 where  B6_7='0'";
                    DelB5(sql);
                    sql = "select B6_ID from P_QZ_B3 where  B6_7='0'";
                    DelB5(sql);
                    sql = "delete from P_QZ_B6 where B6_7='0'";
                    pnx.WriteDB(sql);
                    sql = "delete from P_QZ_B3 where B6_7='0'";
                    pnx.WriteDB(sql);
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;

                case "18":
                    if (Rank == "N")
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    sql = "select B6_ID,B6_4 from P_QZ_B6 where B6_4='1' and SubID=0 and B6_7='0'";
                    DelTP(sql);
                    sql = "select B6_ID,B6_4 from P_QZ_B3 where B6_4='1' and SubID=0 and B6_7='0'";
                    DelTP(sql);
                    // Case 18 also passes the authors of all B6_7 '0' rows to Del_16 before they
                    // are deleted.
                    sql = "select U1_1 from P_QZ_B6 where B6_7='0'";
                    Del_16(sql);
                    sql = "select U1_1 from P_QZ_B3 where B6_7='0'";
                    Del_16(sql);
                    sql = "select B6_ID from P_QZ_B6 where  B6_7='0'";
                    DelB5(sql);
                    sql = "select B6_ID from P_QZ_B3 where  B6_7='0'";
                    DelB5(sql);
                    sql = "delete from P_QZ_B6 where B6_7='0'";
                    pnx.WriteDB(sql);
                    sql = "delete from P_QZ_B3 where B6_7='0'";
                    pnx.WriteDB(sql);
                    pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T);
                    break;

                case "9"://总置顶
                    // Global pinning sets B6_7 to '4' with the same expiry rule as case 4. Rank
                    // "Y" and moderators pin free; others pay Select_AllTop_Credits per minute per
                    // post.
                    if (Rank == "Y" || BanZhu > 0)
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','3','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                sql = ("update P_QZ_B6 set B6_7='4',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                pnx.WriteDB(sql);
                                sql = ("update P_QZ_B3 set B6_7='4',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                pnx.WriteDB(sql);
                                ZD_Set(U);
                            }
                        }
                    }
                    else
                    {
                        // Example: the default 5000, TopTime 1 day and one post give 5000 × 1 ×
                        // 1440 × 1 = 7200000 credits.
                        Y = (long)(Select_AllTop_Credits * TopSinTime * 1440 * ln);
                        if (Y > U_Credits)
                        {
                            pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "总置顶需要积分：" + Y + "，你的积分不够！");
                        }
                        else
                        {
                            // Each paid post also gets Ref_ListBBS with its own ID inside the
                            // loop.
                            for (i = 0; i < ID_Index.Length; i++)
                            {
                                U = ID_Index[i].ToString();
                                if (U != "")
                                {
                                    sql = "select U1_1 from P_QZ_B6 where B6_ID=" + U;
                                    ID = pnx.GetDB(sql, "U1_1");
                                    if (ID == "")
                                    {
                                        sql = ("update P_QZ_B3 set B6_7='4',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                        pnx.WriteDB(sql);
                                    }
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','3','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B6 set B6_7='4',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B3 set B6_7='4',B6_8='" + T4.AddDays(TopSinTime) + "',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                    ZD_Set(U);
                                    Ref_ListBBS(U);
                                }
                            }
                            // The total is deducted once after all posts are updated, then the
                            // cache is refreshed.
                            sql = ("update P_QZ_U1 set U1_16=U1_16-" + Y.ToString() + " where U1_1='" + LoginName + "'");
                            pnx.WriteDB(sql);
                            pnx.User_Cache(LoginName);
                        }
                    }
                    Ref_ListBBS(T);

                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);

                    break;

                case "10"://分时总置顶取消
                    // Returns posts to B6_7 '1', the value case 20 also sets, removes their
                    // P_QZ_B15 rows and logs them under code 4.
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    for (i = 0; i < ln; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','4','" + LoginName + "','" + T4 + "')";
                            pnx.WriteDB(sql);
                            sql = ("update P_QZ_B6 set B6_7='1',B6_20='1' where B6_ID=" + U);
                            pnx.WriteDB(sql);
                            sql = ("update P_QZ_B3 set B6_7='1',B6_20='1' where B6_ID=" + U);
                            pnx.WriteDB(sql);
                            sql = "delete from P_QZ_B15 where B6_ID=" + U;
                            pnx.WriteDB(sql);
                            Ref_ListBBS(U);
                        }
                    }
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);

                    break;
                case "11"://顶贴取消奖券
                    // Reverses case 6. Only posts with B6_10 '1' are handled: Top_Credits is taken
                    // back from the author and B6_10 is cleared in both tables, so case 6 or 7 may
                    // award again.
                    if (Rank == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    for (i = 0; i < ln; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            B = "";
                            sql = "select U1_1,B6_10 from P_QZ_B6 where B6_ID=" + U;
                            pnx.GetDB2(sql, "U1_1,B6_10", ref L1);
                            ID = L1[0].ToString();
                            T7 = L1[1].ToString();
                            // Only case 6's '1' mark is reversed here; a '2' mark is left for case
                            // 12.
                            if (T7 == "1")
                            {
                                B = ID + "可用分-" + Top_Credits;
                                sql = ("update P_QZ_U1 set U1_16=U1_16-" + Top_Credits + " where U1_1='" + ID + "'");
                                pnx.WriteDB(sql);
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + U + ",'2','10','" + LoginName + "','" + T4 + "','" + B + "')";
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B6 set B6_10='',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B3 set B6_10='',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                pnx.User_Cache(ID);
                                Ref_ListBBS(T);
                            }
                        }
                    }
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);
                    break;
                // Reverses case 7 for B6_10 '2', taking back Down_Credits from the author. B6_10
                // is cleared in P_QZ_B6 only.
                case "12"://顶贴取消可用分
                    if (Rank == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    for (i = 0; i < ID_Index.Length; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            B = "";
                            sql = "select U1_1,B6_10 from P_QZ_B6 where B6_ID=" + U;
                            pnx.GetDB2(sql, "U1_1,B6_10", ref L1);
                            ID = L1[0].ToString();
                            T7 = L1[1].ToString();
                            if (T7 == "2")
                            {
                                B = ID + "可用分-" + Down_Credits;
                                sql = ("update P_QZ_U1 set U1_16=U1_16-" + Down_Credits + " where U1_1='" + ID + "'");
                                pnx.WriteDB(sql);
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values(" + U + ",'2','9','" + LoginName + "','" + T4 + "','" + B + "')";
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B6 set B6_10='',B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                pnx.User_Cache(ID);
                                Ref_ListBBS(T);
                            }
                        }
                    }
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);
                    break;

                case "13"://兑换
                    // Sets B6_9 to '2' in P_QZ_B6 only. Rank "Y" and moderators may do this on any
                    // post; other users only on posts they wrote.
                    if (Rank == "Y" || BanZhu > 0)
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','21','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                sql = ("update P_QZ_B6 set B6_9='2',B6_20='1' where B6_ID=" + U);
                                pnx.WriteDB(sql);
                            }
                        }
                    }
                    else
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "select U1_1 from P_QZ_B6 where B6_ID=" + U;
                                ID = pnx.GetDB(sql, "U1_1");
                                if (ID == LoginName)
                                {
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','21','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);

                                    sql = ("update P_QZ_B6 set B6_9='2',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                }
                            }
                        }
                    }

                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);
                    break;

                case "14":
                    // Clears B6_9 only where it is '2', leaving case 2's '1' mark untouched.
                    if (Rank == "Y" || BanZhu > 0)
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "select B6_9 from P_QZ_B6 where B6_ID=" + U;
                                D = pnx.GetDB(sql, "B6_9");
                                if (D == "2")
                                {//2为兑换标记
                                    sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','22','" + LoginName + "','" + T4 + "')";
                                    pnx.WriteDB(sql);
                                    sql = ("update P_QZ_B6 set B6_9='',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "select B6_9,U1_1 from P_QZ_B6 where B6_ID=" + U;
                                pnx.GetDB2(sql, "B6_9,U1_1", ref L1);
                                D = L1[0].ToString();
                                ID = L1[1].ToString();
                                // Both conditions must hold: the user wrote the post and its B6_9
                                // is '2'. This owner branch writes no P_QZ_SJ log.
                                if (ID == LoginName && D == "2")
                                {
                                    sql = ("update P_QZ_B6 set B6_9='',B6_20='1' where B6_ID=" + U);
                                    pnx.WriteDB(sql);
                                }
                            }
                        }
                    }

                    Ref_ListBBS(T);

                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);
                    break;
                case "19"://批量顶贴

                    // The bump charge is half of TopEnd rounded half up, times ln. Example: TopEnd
                    // 3 gives (int)(1.5 + 0.5) = 2, and three posts give Y = 6; TopEnd 1 gives 1
                    // per post.
                    Y = Convert.ToInt64((int)(TopEnd / 2.0 + 0.5) * ln);
                    // There is no rank check, so every user pays for bumping.
                    if (Y > U_Credits)
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T, "顶贴需要积分：" + Y + "，你的积分不够！");
                    }
                    for (i = 0; i < ID_Index.Length; i++)
                    {
                        U = ID_Index[i].ToString();
                        if (U != "")
                        {
                            sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','23','" + LoginName + "','" + T4 + "')";
                            pnx.WriteDB(sql);
                            // Bumping rewrites B6_2 with the current time, in P_QZ_B6 only.
                            sql = ("update P_QZ_B6 set B6_2='" + System.DateTime.Now + "',B6_20='1' where B6_ID=" + U);
                            pnx.WriteDB(sql);
                            // Deducts Y / ln for each non-empty ID inside the loop, so an empty
                            // piece counted in ln is never charged. The cache is refreshed after
                            // each deduction.
                            sql = ("update P_QZ_U1 set U1_16=U1_16-" + (Y / ln) + " where U1_1='" + LoginName + "'");
                            pnx.WriteDB(sql);
                            pnx.User_Cache(LoginName);
                            Ref_ListBBS(T);
                        }
                    }
                    Ref_ListBBS(T);
                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);


                    break;

                case "21"://设为隐藏
                    // Hiding moves posts to another board. The target comes from the
                    // application-level "NB_Read_<T>_SubID" entry, which is read only when T
                    // appears in the comma list from NB_All_ID(M1_1).
                    if (Rank == "N" && BanZhu < 1)
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T, "权限不够！");
                    }
                    // CZB is reused to hold the target board, with "0" meaning none was found. If
                    // it stays "0" or is empty, the posts are left where they are.
                    CZB = "0";
                    B = pnx.NB_All_ID(M1_1);
                    foreach (string item in B.Split(','))
                    {
                        U = item.ToString();
                        if (U == T)
                        {
                            // The stored value becomes the target B1_ID and is concatenated into
                            // the updates below.
                            CZB = base.Application["NB_Read_" + U + "_SubID"].ToString();
                            break;
                        }

                    }
                    if (CZB != "0" && CZB != "")
                    {
                        for (i = 0; i < ID_Index.Length; i++)
                        {
                            U = ID_Index[i].ToString();
                            if (U != "")
                            {
                                sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + U + ",'2','24','" + LoginName + "','" + T4 + "')";
                                pnx.WriteDB(sql);
                                // Writes the target as B1_ID in both tables and deletes the post's
                                // P_QZ_B15 row.
                                sql = "update P_QZ_B6 set B1_ID=" + CZB + ",B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "update P_QZ_B3 set B1_ID=" + CZB + ",B6_20='1' where B6_ID=" + U;
                                pnx.WriteDB(sql);
                                sql = "delete from P_QZ_B15 where B6_ID=" + U;
                                pnx.WriteDB(sql);
                            }
                        }
                    }
                    // U here is the last value assigned above. That is the last selected piece
                    // when the move loop ran, otherwise the last board ID the foreach examined.
                    Ref_ListBBS(U);

                    Ref_ListBBS(T);

                    Ref_ListZD();
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + T);
                    break;
                // Unknown action codes make no writes and no redirect.
                default:
                    break;
            }

        }
    }
}
