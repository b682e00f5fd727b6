/*
 * Builds a pair of SQL strings for a board listing: a count query and the body of a row query,
 * both chosen by a mode string, and then sends the listing to one of two renderers. Get_TSQL first
 * cleans its inputs. It then picks a filter for the mode and builds both strings against P_QZ_B6.
 * For every mode, it switches both strings to P_QZ_B3 when SelSQL on the count query returns "Y".
 * The results come back through the two ref parameters, and D1_2_1 takes the same two strings as
 * parameters. ToIdList puts a comma-separated id list into a standard form before it is pasted
 * into IN clauses.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using AspxOS_Tools;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_BBS : Page
    {
        /// <summary>
        /// Fills MaxSQL with a "select count(...) as c" query. Fills T_SQL with a column list plus
        /// the from, where and order-by tail, without the leading select keyword, so whoever runs
        /// T_SQL must add it. Every mode sorts by B6_7 and then B6_2, both descending. An unknown
        /// ST falls to default, which builds the same strings as "0".
        /// </summary>
        void Get_TSQL(string ST, string TreeID_Sub, string BT1_2, string Search, string TT,
            ref string MaxSQL, ref string T_SQL)
        {
            // Doubling each single quote keeps a quote inside Search from closing the SQL literal
            // it is pasted into. A null Search stays null and later joins as empty text, so in
            // mode "1" the pattern becomes '%%'.
            Search = Search == null ? null : Search.Replace("'", "''");
            // This runs for every ST, including modes that never use TreeID_Sub, so a malformed id
            // list throws even in the author or time modes. See ToIdList for the cases that fail.
            TreeID_Sub = ToIdList(TreeID_Sub);
            // Only modes "1" and "10" set TempNum, and they take it from TT.
            int TempNum = 0;
            switch (ST)
            {
                case "AutoTime":
                    // Passing BT1_2 through Int32 and back means only digits and an optional sign
                    // reach the SQL. A null gives "0", and non-numeric text throws
                    // FormatException. For example, " 30" becomes "30", and the filter then keeps
                    // rows whose B6_1 is more than 30 minutes before now.
                    BT1_2 = Convert.ToInt32(BT1_2).ToString();
                    // DateDiff with "n" counts minutes. DateTime.Now is joined through its default
                    // ToString, so the date literal follows the server's current culture format.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' " +
                   "and DateDiff(\"n\",B6_1,'" + System.DateTime.Now + "')>" + BT1_2 + " and B1_ID in(" + TreeID_Sub + ")";
                    // The count and the row query share the same where clause, so the count equals
                    // the number of rows the row query returns.
                    T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                    " from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"n\",B6_1,'" + System.DateTime.Now + "')>" + BT1_2 + " and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";

                    // SelSQL's answer on the count query decides the table. On "Y", both strings
                    // are rebuilt with P_QZ_B3 in place of P_QZ_B6 and otherwise identical
                    // filters. Any other answer keeps the P_QZ_B6 version. Every case below
                    // repeats this check.
                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' " +
                       "and DateDiff(\"n\",B6_1,'" + System.DateTime.Now + "')>" + BT1_2 + " and B1_ID in(" + TreeID_Sub + ")";
                        T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                        " from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"n\",B6_1,'" + System.DateTime.Now + "')>" + BT1_2 + " and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";

                    }
                    break;
                case "0": //按主题查询
                    // Limits the results to root rows (SubID=0) with B6_7='1' whose B1_ID is among
                    // the cleaned board ids.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' and B1_ID in(" + TreeID_Sub + ")";
                    T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                    " from P_QZ_B6 where SubID=0 and B6_7='1' and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";
                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' and B1_ID in(" + TreeID_Sub + ")";
                        T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                      " from P_QZ_B3 where SubID=0 and B6_7='1' and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";

                    }
                    break;
                case "1": //按时间查询
                    // Convert.ToInt16 accepts -32768 to 32767. Larger values throw
                    // OverflowException, and a null TT gives 0. For example, TT="7" lets day
                    // differences 0 to 6 pass, so the window is today and the six previous
                    // calendar days.
                    TempNum = Convert.ToInt16(TT);
                    // Search is matched as a substring of B6_14 or B6_15, and TreeID_Sub is
                    // ignored here, so the search covers every board. Only quotes are escaped, so
                    // % and _ in Search act as LIKE wildcards.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum + " and ( B6_14 like '%" + Search + "%' or B6_15 like '%" + Search + "%')";
                    T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                    " from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum + " and ( B6_14 like '%" + Search + "%' or B6_15 like '%" + Search + "%') order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum + " and ( B6_14 like '%" + Search + "%' or B6_15 like '%" + Search + "%')";
                        T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                       " from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum + " and ( B6_14 like '%" + Search + "%' or B6_15 like '%" + Search + "%') order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                case "2": //按作者查询
                    // There is no SubID filter, so both replies and root posts count. The author
                    // must match U1_1 or U1_1_2 exactly, and the post must fall within 365 days.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where B6_7='1' and (U1_1='" + Search + "' or U1_1_2='" + Search + "') and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<365 ";
                    // This column list starts with SubID and repeats it near the end. That gives
                    // one more column than the AutoTime, "0" and default lists.
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                    " from P_QZ_B6 where B6_7='1' and (U1_1='" + Search + "' or U1_1_2='" + Search + "') and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<365 order by B6_7 Desc,B6_2 DESC";
                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where B6_7='1' and (U1_1='" + Search + "' or U1_1_2='" + Search + "') and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<365 ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                      " from P_QZ_B3 where B6_7='1' and (U1_1='" + Search + "' or U1_1_2='" + Search + "') and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<365 order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                case "3": //按今日作者查询
                    // Only root posts qualify, matched on U1_1 alone (not U1_1_2), within a 90-day
                    // window.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                   " from P_QZ_B6 where SubID=0 and B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                      " from P_QZ_B3 where SubID=0 and B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 order by B6_7 Desc,B6_2 DESC";

                    }

                    break;
                case "4": //按今日回复作者查询
                    // SubID<>0 keeps only replies, with the same 90-day U1_1 match as "3".
                    // count(*) also counts rows whose B6_ID is null, which count(B6_ID) elsewhere
                    // would skip.
                    MaxSQL = "select count(*) as c from P_QZ_B6 where SubID<>0 and  B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                  " from P_QZ_B6 where SubID<>0 and  B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90  order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(*) as c from P_QZ_B3 where SubID<>0 and  B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90 ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                     " from P_QZ_B3 where SubID<>0 and  B6_7='1' and U1_1='" + Search + "' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<90  order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                case "5": //按今日更新查询
                    // A day difference below 3 covers today and the two previous calendar days.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<3 ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                " from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<3 order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<3 ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                      " from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<3 order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                case "6": //按期限内查询
                    // This mode tests B6_2 rather than B6_1, in minutes. Under 1440 means within
                    // the last 24 hours, and B6_3_2>0 also requires a positive value in that
                    // column.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"n\",B6_2,'" + System.DateTime.Now + "')<1440 and B6_3_2>0 ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                  " from P_QZ_B6 where SubID=0 and B6_7='1' and DateDiff(\"n\",B6_2,'" + System.DateTime.Now + "')<1440 and B6_3_2>0 order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"n\",B6_2,'" + System.DateTime.Now + "')<1440 and B6_3_2>0 ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                     " from P_QZ_B3 where SubID=0 and B6_7='1' and DateDiff(\"n\",B6_2,'" + System.DateTime.Now + "')<1440 and B6_3_2>0 order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                case "7": //球友请进
                    // Selects root posts whose B6_10 is '1'. Mode "8" is the same with '2'.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1' and B6_10='1' ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                " from P_QZ_B6 where SubID=0 and B6_7='1' and B6_10='1' order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1' and B6_10='1' ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                     " from P_QZ_B3 where SubID=0 and B6_7='1' and B6_10='1' order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                case "8": //不喷人留
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1'  and B6_10='2' ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                " from P_QZ_B6 where SubID=0 and B6_7='1' and B6_10='2' order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1'  and B6_10='2' ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                     " from P_QZ_B3 where SubID=0 and B6_7='1' and B6_10='2' order by B6_7 Desc,B6_2 DESC";
                    }

                    break;

                case "9":
                    // This is the only mode that selects B6_7='0' instead of '1'. It spans all
                    // boards and includes both root posts and replies. Every row shares the same
                    // B6_7, so only the B6_2 sort has an effect.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where B6_7='0' ";
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                " from P_QZ_B6 where B6_7='0' order by B6_7 Desc,B6_2 DESC";
                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where B6_7='0' ";
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                       " from P_QZ_B3 where B6_7='0' order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                //最近发贴作者查询
                case "10":
                    TempNum = Convert.ToInt16(TT);
                    // Uses the same author match as "2", but with the TT day window from TempNum
                    // instead of a fixed 365.
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where (U1_1='" + Search + "' or U1_1_2='" + Search + "') and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum;
                    T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
               " from P_QZ_B6 where (U1_1='" + Search + "' or U1_1_2='" + Search + "') and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum + " order by B6_7 Desc,B6_2 DESC";

                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where (U1_1='" + Search + "' or U1_1_2='" + Search + "') and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum;
                        T_SQL = " SubID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                     " from P_QZ_B3 where (U1_1='" + Search + "' or U1_1_2='" + Search + "') and B6_7='1' and DateDiff(\"d\",B6_1,'" + System.DateTime.Now + "')<" + TempNum + " order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
                default:
                    // Builds the same strings as mode "0".
                    MaxSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=0 and B6_7='1'  and B1_ID in(" + TreeID_Sub + ")";
                    T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                   " from P_QZ_B6 where SubID=0 and B6_7='1' and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";
                    if (SelSQL(MaxSQL) == "Y")
                    {
                        MaxSQL = "select count(B6_ID) as c from P_QZ_B3 where SubID=0 and B6_7='1'  and B1_ID in(" + TreeID_Sub + ")";
                        T_SQL = " B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,SubID,B6_ID,B1_ID" +
                      " from P_QZ_B3 where SubID=0 and B6_7='1' and B1_ID in(" + TreeID_Sub + ") order by B6_7 Desc,B6_2 DESC";
                    }

                    break;
            }
        }

        ///顶部
        void D1_2_1(string ST, string MaxSQL, string T_SQL, string TreeID,
            string TreeID_Sub, string HTM1, string MyPower, int MyAdminLev)
        {
            // Branches on the result of pnx.SelSQL(). "0" renders through D1_2_1_SQL and "1"
            // through D1_2_1_MDB, each getting the arguments unchanged. Any other value renders
            // nothing.
            switch (pnx.SelSQL())
            {
                case "0":
                    D1_2_1_SQL(ST, MaxSQL, T_SQL, TreeID, TreeID_Sub, HTM1, MyPower, MyAdminLev);
                    break;
                case "1":
                    D1_2_1_MDB(ST, MaxSQL, T_SQL, TreeID, TreeID_Sub, HTM1, MyPower, MyAdminLev);
                    break;
            }
        }

        /// <summary>
        /// Puts a comma-separated id list into a standard form by parsing each piece as Int64 and
        /// joining the pieces again. For example, "3, 07,12" becomes "3,7,12". Null or empty input
        /// is returned as is. An empty piece, as in "1,,2" or a trailing comma, or non-numeric
        /// text, throws FormatException. A value outside the Int64 range throws OverflowException.
        /// In both cases the caller gets an exception, not a partial list.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return ids;
            string[] parts = ids.Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = Convert.ToInt64(parts[i]).ToString();
            return string.Join(",", parts);
        }

    }
}
