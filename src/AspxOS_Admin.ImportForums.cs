/*
 * Copies users, categories and posts from OleDb source databases into P_QZ tables in batches of at
 * most 100 source rows. Every method takes the source connection string in PathFile and four ref
 * counters: Begin counts source rows already consumed, AllDB receives the source total, ERR counts
 * rows whose processing threw, and Max counts rows inserted. A call with Begin below 1 first
 * empties its target tables. Each call then counts the source rows, returns at once if Begin has
 * reached that count, skips Begin rows and reads up to 100 more. Repeating the call with the
 * updated Begin walks through the whole source, and the post imports also pull each topic's
 * replies and keep long texts in P_QZ_B5.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
    public partial class  AspxOS_Admin : System.Web.UI.Page
    {
        /// <summary>
        /// Imports topics and their replies. Each joined row with a non-empty topic becomes a
        /// P_QZ_B3 row with SubID 0, and the rows with an empty topic and the same reply_id follow
        /// with SubID set to that topic's B6_ID. Begin counts topics only, while Max counts topics
        /// plus replies.
        /// </summary>
        private void To_joekoeV65_BBS(String PathFile, ref Int32 Begin, ref Int32 AllDB, ref Int32 ERR, ref Int32 Max)
        {

            String Str;
            String B6_1;
            String B6_2;
            // Fields given a value here and not reassigned below (B6_5 to B6_12, B6_3_2, U1_1_2)
            // are written with the same value into every topic and reply row.
            String B6_3 = "0";
            String B6_4 = "";
            String B6_5 = "";
            String B6_6 = "";
            String B6_7 = "1";
            // One day before the import time, as text in the current culture's format; the same
            // string goes into every row.
            String B6_8 = System.DateTime.Now.AddDays(-1).ToString();
            String B6_9 = "";
            String B6_10 = "";
            String B6_11 = "";
            String B6_12 = "0";
            String B6_13 = "";
            String B6_14;
            String B6_16 = "";
            String B6_17;
            String B6_18;
            String B6_19;
            String B6_20;
            String B6_21;
            String B6_3_2 = "0";
            String U1_1;
            String U1_1_2 = "";
            String B1_ID = "0";
            String SubID = "0";
            // Only the first batch clears the topic, P_QZ_B6 and long-text tables, so later
            // batches add to what earlier batches wrote.
            if (Begin < 1)
            {
                Str = "delete from P_QZ_B3";
                pnx.WriteDB(Str);
                Str = "delete from P_QZ_B6";
                pnx.WriteDB(Str);
                Str = "delete from P_QZ_B5";
                pnx.WriteDB(Str);
            }

            OleDbConnection myOLCon = new OleDbConnection(PathFile);
            // Same join and topic filter as the row query below, so AllDB is the number of topics
            // that Begin is compared with.
            Str = "select count(*) as c from bbs_data,bbs_forum where bbs_forum.forum_id=bbs_data.forum_id and topic<>''";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Str, PathFile));
            // Once every topic has been consumed, the call returns before opening the connection
            // and leaves Begin, ERR and Max unchanged.
            if (Begin >= AllDB)
            {
                return;
            }
            // Each call re-runs this query from the start, so ordering by reply_id is what gives
            // the skip loop below the same topics on every call.
            Str = "select * from bbs_data,bbs_forum where bbs_forum.forum_id=bbs_data.forum_id and topic<>'' order by reply_id";
            myOLCon.Open();
            OleDbCommand myOLComm = new OleDbCommand(Str, myOLCon);
            OleDbDataReader MiniLineRed = myOLComm.ExecuteReader();
            // Discards the rows already handled by earlier calls; with Begin 250, 250 rows are
            // read and dropped before any new work.
            for (int i = 0; i < Begin; i++)
            {
                MiniLineRed.Read();
            }
            // Handles at most 100 topics; with AllDB 320 and Begin 250, 70 reads succeed, Begin
            // ends at 320, the other 30 passes do nothing, and the next call returns at the check
            // above.
            for (int i = 0; i < 100; i++)
            {

                if (MiniLineRed.Read())
                {
                    // Begin moves on before the try, so a topic that throws counts toward Begin
                    // and is not retried by the next call.
                    Begin = Begin + 1;
                    B6_1 = MiniLineRed["tim"].ToString();
                    B6_2 = B6_1;
                    B6_14 = MiniLineRed["topic"].ToString();
                    String Word = MiniLineRed["word"].ToString();
                    // Single quotes are doubled because the value is placed inside a quoted SQL
                    // literal below.
                    U1_1 = MiniLineRed["UserName"].ToString().Replace("'", "''");
                    String ReplyID = MiniLineRed["reply_id"].ToString();
                    String ForumName = MiniLineRed["forum_name"].ToString().Replace("'", "''");
                    // The category id comes from a name match in P_QZ_B1, so categories must
                    // already be in that table; replies reuse the id found here.
                    Str = "select B1_ID from P_QZ_B1 where B1_1='" + ForumName + "'";
                    B1_ID = pnx.GetDB(Str, "B1_ID");

                    // SubID 0 marks the inserted row as a topic rather than a reply.
                    SubID = "0";
                    // Any exception in this block, including one raised while reading replies,
                    // adds one to ERR and moves on to the next topic, so the remaining replies of
                    // that topic are not imported.
                    try
                    {
                        B6_14 = strGL(B6_14);
                        Word = strGL(Word);
                        B6_4 = "";
                        B6_13 = "";
                        // B6_17 is the strByte count of the text; it is inserted unquoted and
                        // tested against 250 below.
                        B6_17 = pnx.strByte(Word).ToString();
                        B6_18 = "";
                        B6_19 = "";
                        B6_20 = "";
                        B6_21 = "";
                        B6_14 = pnx.strLen(B6_14, 50);
                        B6_16 = "";

                        // The new id is one above the highest B6_ID present; for a top id of "57",
                        // "057" parses to 57 and formats as "58". The "0" prefix only adds a
                        // leading zero and does not change the number.
                        String B6_ID = (Convert.ToDecimal("0" + pnx.GetDB("select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC", "B6_ID")) + 1).ToString("0");
                        // The B6_15 column gets the text through pnx.strLen with limit 250, while
                        // the full text goes to P_QZ_B5 below when its count exceeds 250.
                        Str = "insert into P_QZ_B3(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('" + B6_1 + "','" + B6_2 + "'," + B6_3 + ",'" + B6_4 + "','" + B6_5 +
                            "','" + B6_6 + "','" + B6_7 + "','" + B6_8 + "','" + B6_9 + "','" + B6_10 + "','" + B6_11 + "'," + B6_12 +
                            ",'" + B6_13 + "','" + B6_14 + "','" + pnx.strLen(Word, 250) + "','" + B6_16 + "'," + B6_17 +
                            ",'" + B6_18 + "','" + B6_19 + "','" + B6_20 + "','" + B6_21 + "'," + B6_3_2 + "," + SubID + "," + B1_ID + ",'" + U1_1 + "','" + U1_1_2 + "'," + B6_ID + ")";
                        pnx.WriteDB(Str);

                        // Long posts also get a P_QZ_B5 row keyed by the id of the post just
                        // written.
                        if (Convert.ToInt32(B6_17) > 250)
                        {
                            // The inserted id was one above the previous maximum, so the highest
                            // B6_ID is the row written just above.
                            Str = "select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC";
                            String Doc = pnx.GetDB(Str, "B6_ID");
                            Str = "insert into P_QZ_B5(B6_ID,B5_1) values(" + Doc + ",'" + Word + "')";
                            pnx.WriteDB(Str);
                        }

                        // Max is raised only after the insert returns without throwing.
                        Max = Max + 1;

                        // SubID now holds this topic's id, and every reply inserted below carries
                        // it to link it to the topic.
                        Str = "select top 1 B6_ID from P_QZ_B3 order By B6_ID DESC";
                        SubID = pnx.GetDB(Str, "B6_ID");
                        // Replies are written with B6_3 set to "0".
                        B6_3 = "0";
                        // Replies share the topic's reply_id and have an empty topic; ordering by
                        // id DESC writes the highest source id first, so it gets the lowest new
                        // B6_ID.
                        Str = "select * from bbs_data,bbs_forum where bbs_forum.forum_id=bbs_data.forum_id and topic='' and reply_id=" + ReplyID + "  order by id DESC";
                        // A second connection is used because myOLCon still has the outer reader
                        // open.
                        OleDbConnection myOLCon2 = new OleDbConnection(PathFile);
                        myOLCon2.Open();
                        OleDbCommand myOLComm2 = new OleDbCommand(Str, myOLCon2);
                        OleDbDataReader MiniLineRed2 = myOLComm2.ExecuteReader();

                        while (MiniLineRed2.Read())
                        {
                            B6_1 = MiniLineRed2["tim"].ToString();
                            B6_2 = B6_1;
                            B6_14 = MiniLineRed2["topic"].ToString();
                            Word = MiniLineRed2["word"].ToString();
                            U1_1 = MiniLineRed2["UserName"].ToString().Replace("'", "''");
                            ReplyID = MiniLineRed2["reply_id"].ToString();

                            // ForumName is read again but not looked up, so replies keep the
                            // topic's B1_ID.
                            ForumName = MiniLineRed2["forum_name"].ToString();
                            // A failing reply adds one to ERR and the loop goes on with the next
                            // reply of the same topic.
                            try
                            {
                                B6_14 = strGL(B6_14);
                                Word = strGL(Word);
                                B6_4 = "";
                                B6_13 = "";
                                B6_17 = pnx.strByte(Word).ToString();
                                B6_18 = "";
                                B6_19 = "";
                                B6_20 = "";
                                B6_21 = "";
                                B6_16 = "";
                                B6_14 = pnx.strLen(B6_14, 50);
                                // Same derivation as for the topic: the highest B6_ID plus one.
                                B6_ID = (Convert.ToDecimal("0" + pnx.GetDB("select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC", "B6_ID")) + 1).ToString("0");
                                Str = "insert into P_QZ_B3(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('" + B6_1 + "','" + B6_2 + "'," + B6_3 + ",'" + B6_4 +
                                    "','" + B6_5 + "','" + B6_6 + "','" + B6_7 + "','" + B6_8 + "','" + B6_9 + "','" + B6_10 + "','" + B6_11 + "'," + B6_12 + ",'" + B6_13 + "','" + B6_14 + "','" + pnx.strLen(Word, 250) +
                                    "','" + B6_16 + "'," + B6_17 + ",'" + B6_18 + "','" + B6_19 + "','" + B6_20 + "','" + B6_21 + "'," + B6_3_2 + ",'" + SubID + "'," + B1_ID + ",'" + U1_1 + "','" + U1_1_2 + "'," + B6_ID + ")";
                                pnx.WriteDB(Str);
                                if (Convert.ToInt32(B6_17) > 250)
                                {
                                    Str = "select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC";
                                    String Doc = pnx.GetDB(Str, "B6_ID");
                                    Str = "insert into P_QZ_B5(B6_ID,B5_1) values(" + Doc + ",'" + Word + "')";
                                    pnx.WriteDB(Str);
                                }
                                // Each reply inserted without an exception adds one to Max.
                                Max = Max + 1;

                            }
                            catch (Exception e1)
                            {
                                ERR = ERR + 1;
                            }
                        }
                        // The reply connection is closed before the next topic opens a new one.
                        myOLCon2.Close();

                    }
                    catch (Exception e1)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            // Closing the connection ends the outer reader; the remaining rows are read again by
            // the next call.
            myOLCon.Close();
        }

        /// <summary>
        /// Imports users from the [user] table into P_QZ_U1, one insert per source row, with fixed
        /// values for the fields the source does not provide.
        /// </summary>
        private void To_BBSXP5_USER(String PathFile, ref Int32 Begin, ref Int32 AllDB, ref Int32 ERR, ref Int32 Max)
        {

            String Str;
            //公共变量
            String U1_1;
            String U1_2 = "";
            String U1_3;
            // U1_8 takes this import-time string once, so it stays the import time even after U1_6
            // is replaced by each user's regtime.
            String U1_6 = System.DateTime.Now.ToString();
            String U1_7;
            String U1_8 = U1_6;
            String U1_9 = "";
            String U1_10 = "N";
            String U1_11 = "1";
            String U1_12 = "";
            String U1_13 = "";
            String U1_14 = "";
            String U1_15 = "";
            String U1_16;
            String U1_17;
            String U1_18 = "0";
            String U1_19 = "0";
            String U1_20 = "0";
            String U1_21 = "100";
            String U1_22 = "";
            String U1_23 = "";
            String U1_24 = "";
            String U1_25 = "";
            String U1_26 = "0";
            String U1_27 = System.DateTime.Now.AddDays(-1).ToString();
            String U1_28 = "0";
            String U1_29 = "0";
            String U1_30 = "0";
            String U1_31 = "0";
            String U1_32 = "0";
            String U1_33 = "0";
            U1_11 = "1";
            // Only the first batch empties P_QZ_U1.
            if (Begin < 1)
            {
                Str = "delete from P_QZ_U1";
                pnx.WriteDB(Str);
            }
            OleDbConnection myOLCon = new OleDbConnection(PathFile);
            Str = "select count(*) as c from [user]";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Str, PathFile));
            if (Begin >= AllDB)
            {
                return;
            }
            // This query has no ORDER BY, so the skip loop relies on the provider returning the
            // rows in the same order on every call.
            Str = "select * from [user]";
            myOLCon.Open();

            OleDbCommand myOLComm = new OleDbCommand(Str, myOLCon);
            OleDbDataReader MiniLineRed = myOLComm.ExecuteReader();
            for (int i = 0; i < Begin; i++)
            {
                MiniLineRed.Read();
            }
            for (int i = 0; i < 100; i++)
            {

                if (MiniLineRed.Read())
                {
                    Begin = Begin + 1;
                    // Text fields have their quotes doubled for the SQL literal; posttopic and
                    // goodtopic are copied as they stand and inserted unquoted.
                    U1_1 = MiniLineRed["UserName"].ToString().Replace("'", "''");
                    U1_3 = MiniLineRed["userpass"].ToString().Replace("'", "''");
                    U1_6 = MiniLineRed["regtime"].ToString();
                    U1_7 = MiniLineRed["usermail"].ToString().Replace("'", "''");
                    U1_9 = "";
                    // Quotes are doubled first, then each "<br>" becomes a newline.
                    U1_13 = MiniLineRed["sign"].ToString().Replace("'", "''").Replace("<br>", "\n");
                    U1_14 = MiniLineRed["userqq"].ToString().Replace("'", "''");
                    U1_16 = MiniLineRed["posttopic"].ToString();
                    U1_17 = MiniLineRed["goodtopic"].ToString();
                    // These fields are reset to fixed values for every user; U1_18 gets "100"
                    // although its declaration sets "0".
                    U1_18 = "100";
                    U1_19 = "0";
                    U1_20 = "0";
                    U1_21 = "100";
                    U1_26 = "0";
                    U1_27 = System.DateTime.Now.AddDays(-1).ToString();
                    U1_28 = "0";
                    U1_29 = "0";
                    U1_30 = "0";
                    U1_31 = "0";
                    U1_32 = "0";
                    U1_33 = "0";
                    U1_11 = "1";
                    // "male" gives "1" and any other value, including empty, gives "2".
                    switch (MiniLineRed["Sex"].ToString())
                    {
                        case "male":
                            U1_11 = "1";
                            break;
                        default:
                            U1_11 = "2";
                            break;
                    }




                    try
                    {
                        // Values are matched to columns by position: the first three go to U1_1 to
                        // U1_3, then U1_4 receives U1_6, U1_5 receives U1_7, and so on, up to
                        // U1_31 receiving U1_33.
                        Str = "insert into P_QZ_U1(U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) values('" + U1_1 +
                            "','" + U1_2 + "','" + U1_3 + "','" + U1_6 + "','" + U1_7 + "','" + U1_8 + "','" + U1_9 + "','" + U1_10 + "','" + U1_11 +
                            "','" + U1_12 + "','" + U1_13 + "','" + U1_14 + "','" + U1_15 + "'," + U1_16 + "," + U1_17 + "," + U1_18 + "," + U1_19 + "," + U1_20 + "," + U1_21 + ",'" + U1_22 + "','" + U1_23 + "','" + U1_24 + "','" + U1_25 + "'," + U1_26 + ",'" + U1_27 + "'," + U1_28 + "," + U1_29 + "," + U1_30 + "," + U1_31 + "," + U1_32 + "," + U1_33 + ")";
                        pnx.WriteDB(Str);
                        Max = Max + 1;

                    }
                    catch (Exception e1)
                    {
                        // A failed insert adds one to ERR; Begin has already moved past the row.
                        ERR = ERR + 1;
                    }
                }
            }
            myOLCon.Close();
        }

        //导入分类
        private void To_BBSXP5_B1(String PathFile, ref Int32 Begin, ref Int32 AllDB, ref Int32 ERR, ref Int32 Max)
        {


            // Imports categories from bbsconfig into P_QZ_B1, keeping each source ID as B1_ID and
            // followid as SubID.
            String Str;
            String B1_1 = "";
            String B1_2 = "100";
            String B1_3 = "Y";
            String B1_4 = "Y";
            String B1_5 = "B";
            String B1_ID = "0";
            String B1_7 = "0";

            // The first batch also clears P_QZ_BT1, calls OFF_SQL, and when pnx.SelSQL returns "0"
            // turns on identity_insert so explicit B1_ID values can be inserted.
            if (Begin < 1)
            {

                Str = "delete from P_QZ_B1";
                pnx.WriteDB(Str);
                Str = "delete from P_QZ_BT1";
                pnx.WriteDB(Str);
                OFF_SQL();
                if (pnx.SelSQL() == "0")
                {
                    Str = "set identity_insert P_QZ_B1 on";
                    pnx.WriteSql(Str);
                }

            }

            OleDbConnection myOLCon = new OleDbConnection(PathFile);
            Str = "select count(*) as c from bbsconfig";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Str, PathFile));
            if (Begin >= AllDB)
            {
                return;
            }
            // No ORDER BY here either, so resuming depends on the provider returning rows in a
            // stable order.
            Str = "select * from bbsconfig";
            myOLCon.Open();
            OleDbCommand myOLComm = new OleDbCommand(Str, myOLCon);
            OleDbDataReader MiniLineRed = myOLComm.ExecuteReader();
            for (int i = 0; i < Begin; i++)
            {
                MiniLineRed.Read();
            }
            for (int i = 0; i < 100; i++)
            {

                if (MiniLineRed.Read())
                {
                    Begin = Begin + 1;
                    B1_1 = MiniLineRed["bbsname"].ToString().Replace("'", "''");
                    B1_2 = MiniLineRed["SortNum"].ToString();
                    // The source ID is kept as B1_ID, so the forumid that the post import copies
                    // into B1_ID refers to the same number.
                    B1_ID = MiniLineRed["ID"].ToString();
                    B1_7 = MiniLineRed["followid"].ToString();
                    // "0" gives "Y" and "1" gives "N"; any other value leaves B1_3 as the previous
                    // row set it, or "Y" for the first row.
                    switch (MiniLineRed["hide"].ToString())
                    {
                        case "0":
                            B1_3 = "Y";
                            break;
                        case "1":
                            B1_3 = "N";
                            break;
                    }
                    try
                    {

                        // B1_2, followid and ID are inserted unquoted, while B1_4 and B1_5 keep
                        // their fixed values "Y" and "B" for every row.
                        Str = "insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID,B1_ID) values('" + B1_1 +
                            "'," + B1_2 + ",'" + B1_3 + "','" + B1_4 + "','" + B1_5 +
                            "'," + B1_7 + "," + B1_ID + ")";
                        pnx.WriteDB(Str);
                        Max = Max + 1;
                        
                    }
                    catch (Exception e1)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            myOLCon.Close();


        }

        /// <summary>
        /// Imports topics from forum and their replies from reforum into P_QZ_B3. Topics get SubID
        /// 0 and their forumid as B1_ID; replies get the topic's new B6_ID as SubID. Begin and
        /// AllDB count topics only.
        /// </summary>
        private void To_BBSXP5_BBS(String PathFile, ref Int32 Begin, ref Int32 AllDB, ref Int32 ERR, ref Int32 Max)
        {

            //公共变量

            String Str;
            String B6_1;
            String B6_2;
            String B6_3 = "0";
            String B6_4 = "";
            String B6_5 = "";
            String B6_6 = "";
            String B6_7 = "1";
            String B6_8 = System.DateTime.Now.AddDays(-1).ToString();
            String B6_9 = "";
            String B6_10 = "";
            String B6_11 = "";
            String B6_12 = "0";
            String B6_13 = "";
            String B6_14;
            String B6_15;
            String B6_16 = "";
            String B6_17;
            String B6_18;
            String B6_19;
            String B6_20;
            String B6_21;
            String B6_3_2 = "0";
            String U1_1;
            String U1_1_2 = "";
            String TopicID;
            String B1_ID;
            String SubID;


            // The first batch clears the post, P_QZ_B6 and long-text tables.
            if (Begin < 1)
            {
                Str = "delete from P_QZ_B3";
                pnx.WriteDB(Str);
                Str = "delete from P_QZ_B6";
                pnx.WriteDB(Str);
                Str = "delete from P_QZ_B5";
                pnx.WriteDB(Str);

            }

            OleDbConnection myOLCon = new OleDbConnection(PathFile);
            // AllDB counts forum rows only, since replies are fetched per topic.
            Str = "select count(*) as c from forum";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Str, PathFile));
            if (Begin >= AllDB)
            {
                return;
            }
            Str = "select * from forum";
            myOLCon.Open();
            OleDbCommand myOLComm = new OleDbCommand(Str, myOLCon);
            OleDbDataReader MiniLineRed = myOLComm.ExecuteReader();
            for (int i = 0; i < Begin; i++)
            {
                MiniLineRed.Read();
            }
            for (int i = 0; i < 100; i++)
            {

                if (MiniLineRed.Read())
                {
                    Begin = Begin + 1;
                    // The topic keeps posttime as B6_1 and lasttime as B6_2, along with views,
                    // reply count, author and last poster.
                    B6_1 = MiniLineRed["posttime"].ToString();
                    B6_2 = MiniLineRed["lasttime"].ToString();
                    B6_3 = MiniLineRed["Views"].ToString();
                    B6_3_2 = MiniLineRed["replies"].ToString();
                    B6_14 = MiniLineRed["topic"].ToString();
                    B6_15 = MiniLineRed["content"].ToString();
                    U1_1 = MiniLineRed["UserName"].ToString().Replace("'", "''");
                    U1_1_2 = MiniLineRed["lastname"].ToString().Replace("'", "''");
                    TopicID = MiniLineRed["ID"].ToString();
                    B1_ID = MiniLineRed["forumid"].ToString();

                    SubID = "0";
                    B6_7 = "1";
                    B6_10 = "";
                    // A goodtopic of "1" sets B6_10 to "2"; otherwise it stays empty.
                    switch (MiniLineRed["goodtopic"].ToString())
                    {
                        case "1":
                            B6_10 = "2";
                            break;
                    }
                    // A toptopic of "1" sets B6_7 to "2" and B6_8 to a year ahead; B6_8 is not
                    // reset for later topics, so topics that follow keep that value.
                    switch (MiniLineRed["toptopic"].ToString())
                    {
                        case "1":
                            B6_7 = "2";
                            B6_8 = System.DateTime.Now.AddDays(365).ToString();
                            break;
                    }
                    try
                    {
                        B6_14 = strGL(B6_14);
                        B6_15 = strGL(B6_15);
                        B6_4 = "";
                        B6_13 = "";
                        B6_17 = pnx.strByte(B6_15).ToString();
                        B6_18 = "";
                        B6_19 = "";
                        B6_20 = "";
                        B6_21 = "";
                        B6_16 = "";
                        B6_14 = pnx.strLen(B6_14, 50);
                        // New id is the highest B6_ID plus one, as in the other post imports.
                        String B6_ID = (Convert.ToDecimal("0" + pnx.GetDB("select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC", "B6_ID")) + 1).ToString("0");
                        Str = "insert into P_QZ_B3(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('" + B6_1 + "','" + B6_2 + "'," + B6_3 + ",'" + B6_4 +
                            "','" + B6_5 + "','" + B6_6 + "','" + B6_7 + "','" + B6_8 + "','" + B6_9 + "','" + B6_10 + "','" + B6_11 + "'," + B6_12 + ",'" + B6_13 + "','" + B6_14 + "','" + pnx.strLen(B6_15, 250) +
                            "','" + B6_16 + "'," + B6_17 + ",'" + B6_18 + "','" + B6_19 + "','" + B6_20 + "','" + B6_21 + "'," + B6_3_2 + "," + SubID + "," + B1_ID + ",'" + U1_1 + "','" + U1_1_2 + "'," + B6_ID + ")";
                        pnx.WriteDB(Str);
                        Max = Max + 1;
                        // The topic was just inserted with SubID 0 and the highest id, so this
                        // returns its B6_ID for the long-text row and for the replies.
                        Str = "select top 1 B6_ID from P_QZ_B3 where SubID=0 order by B6_ID DESC";
                        SubID = pnx.GetDB(Str, "B6_ID");
                        // Text whose strByte count exceeds 250 also goes whole into P_QZ_B5.
                        if (Convert.ToInt32(B6_17) > 250)
                        {
                            Str = "insert into P_QZ_B5(B6_ID,B5_1) values(" + SubID + ",'" + B6_15 + "')";
                            pnx.WriteDB(Str);
                        }
                        // Replies keep the topic's B6_1, B1_ID, B6_3_2 and B6_10, get an empty
                        // B6_14 and B6_3 "0", and take B6_2 from their own posttime.
                        B6_14 = "";
                        U1_1 = "";
                        B6_3 = "0";
                        // Replies are matched by topicid against the source ID of the topic; a
                        // separate connection is needed while the outer reader stays open.
                        Str = "select * from reforum where topicid=" + TopicID;
                        OleDbConnection myOLCon2 = new OleDbConnection(PathFile);
                        myOLCon2.Open();
                        OleDbCommand myOLComm2 = new OleDbCommand(Str, myOLCon2);
                        OleDbDataReader MiniLineRed2 = myOLComm2.ExecuteReader();
                        while (MiniLineRed2.Read())
                        {
                            B6_2 = MiniLineRed2["posttime"].ToString();
                            // Reply text has quotes doubled and each "<br>" turned into a newline
                            // before strGL runs on it.
                            B6_15 = MiniLineRed2["content"].ToString().Replace("'", "''").Replace("<br>", "\n");
                            U1_1_2 = MiniLineRed2["UserName"].ToString().Replace("'", "''");
                            // The reply's author goes into both user columns.
                            U1_1 = U1_1_2;
                            B6_7 = "1";
                            try
                            {
                                B6_14 = strGL(B6_14);
                                B6_15 = strGL(B6_15);
                                B6_4 = "";
                                B6_13 = "";
                                B6_17 = pnx.strByte(B6_15).ToString();
                                B6_18 = "";
                                B6_19 = "";
                                B6_20 = "";
                                B6_21 = "";
                                B6_16 = "";
                                // Recomputed for each reply, so consecutive replies get
                                // consecutive ids.
                                B6_ID = (Convert.ToDecimal("0" + pnx.GetDB("select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC", "B6_ID")) + 1).ToString("0");
                                Str = "insert into P_QZ_B3(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('" + B6_1 + "','" + B6_2 + "'," + B6_3 + ",'" + B6_4 +
                                    "','" + B6_5 + "','" + B6_6 + "','" + B6_7 + "','" + B6_8 + "','" + B6_9 + "','" + B6_10 + "','" + B6_11 + "'," + B6_12 + ",'" + B6_13 + "','" + B6_14 + "','" + pnx.strLen(B6_15, 250) +
                                    "','" + B6_16 + "'," + B6_17 + ",'" + B6_18 + "','" + B6_19 + "','" + B6_20 + "','" + B6_21 + "'," + B6_3_2 + "," + SubID + "," + B1_ID + ",'" + U1_1 + "','" + U1_1_2 + "'," + B6_ID + ")";
                                pnx.WriteDB(Str);
                                if (Convert.ToInt32(B6_17) > 250)
                                {
                                    Str = "select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC";

                                    String Doc = pnx.GetDB(Str, "B6_ID");
                                    Str = "insert into P_QZ_B5(B6_ID,B5_1) values(" + Doc + ",'" + B6_15 + "')";
                                    pnx.WriteDB(Str);
                                }

                                // A reply adds to Max, not to Begin.
                                Max = Max + 1;

                            }
                            catch (Exception e1)
                            {
                                ERR = ERR + 1;
                            }
                        }

                        myOLCon2.Close();
                    }
                    catch (Exception e1)
                    {
                        // A failure before or during the topic insert skips its replies and counts
                        // one error for the whole topic.
                        ERR = ERR + 1;
                    }
                }
            }
            myOLCon.Close();
        }

        /// <summary>
        /// Imports users from LeadBBS_User into P_QZ_U1 in the same batched way, taking name,
        /// password, mail and IP from the source and fixed values for the rest.
        /// </summary>
        private void To_LeadBBS_USER(String PathFile, ref Int32 Begin, ref Int32 AllDB, ref Int32 ERR, ref Int32 Max)
        {

            String Str;
            //公共变量

            String U1_1;
            String U1_2 = "";
            String U1_3;
            // U1_6 and U1_8 stay at the import time for every user, since neither is read from the
            // source.
            String U1_6 = System.DateTime.Now.ToString();
            String U1_7;
            String U1_8 = U1_6;
            String U1_9 = "";
            String U1_10 = "N";
            String U1_11 = "1";
            String U1_12 = "";
            String U1_13 = "";
            String U1_14 = "";
            String U1_15 = "";
            String U1_16;
            String U1_17;
            String U1_18 = "0";
            String U1_19 = "0";
            String U1_20 = "0";
            String U1_21 = "100";
            String U1_22 = "";
            String U1_23 = "";
            String U1_24 = "";
            String U1_25 = "";
            String U1_26 = "0";
            String U1_27 = System.DateTime.Now.AddDays(-1).ToString();
            String U1_28 = "0";
            String U1_29 = "0";
            String U1_30 = "0";
            String U1_31 = "0";
            String U1_32 = "0";
            String U1_33 = "0";
            U1_11 = "1";
            // Only the first batch empties P_QZ_U1.
            if (Begin < 1)
            {
                Str = "delete from P_QZ_U1";
                pnx.WriteDB(Str);
            }

            OleDbConnection myOLCon = new OleDbConnection(PathFile);
            Str = "select count(*) as c from LeadBBS_User";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Str, PathFile));

            if (Begin >= AllDB)
            {
                return;
            }

            // No ORDER BY, so resuming relies on a stable row order from the provider.
            Str = "select * from LeadBBS_User";
            myOLCon.Open();

            OleDbCommand myOLComm = new OleDbCommand(Str, myOLCon);
            OleDbDataReader MiniLineRed = myOLComm.ExecuteReader();
            for (int i = 0; i < Begin; i++)
            {
                MiniLineRed.Read();
            }
            for (int i = 0; i < 100; i++)
            {

                if (MiniLineRed.Read())
                {
                    Begin = Begin + 1;

                    U1_1 = MiniLineRed["UserName"].ToString().Replace("'", "''");

                    U1_3 = MiniLineRed["Pass"].ToString().Replace("'", "''");

                    U1_7 = MiniLineRed["Mail"].ToString().Replace("'", "''");
                    // The IP column goes into U1_9, which the other user import leaves empty.
                    U1_9 = MiniLineRed["IP"].ToString().Replace("'", "''");
                    U1_11 = "1";
                    // "男" gives "1" and "女" gives "2"; any other value keeps the "1" set just
                    // above.
                    switch (MiniLineRed["Sex"].ToString())
                    {
                        case "男":
                            U1_11 = "1";
                            break;
                        case "女":
                            U1_11 = "2";
                            break;
                    }
                    // Post counts are not taken from this source and start at "0".
                    U1_16 = "0";
                    U1_17 = "0";
                    U1_18 = "100";
                    U1_19 = "0";
                    U1_20 = "0";
                    U1_21 = "100";
                    U1_26 = "0";
                    U1_27 = System.DateTime.Now.AddDays(-1).ToString();
                    U1_28 = "0";
                    U1_29 = "0";
                    U1_30 = "0";
                    U1_31 = "0";
                    U1_32 = "0";
                    U1_33 = "0";




                    try
                    {
                        // Positional as in the other user import: from U1_4 on, each column gets
                        // the variable numbered two higher, and here U1_26 is written as a quoted
                        // literal.
                        Str = "insert into P_QZ_U1(U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) values('" + U1_1 +
                            "','" + U1_2 + "','" + U1_3 + "','" + U1_6 + "','" + U1_7 + "','" + U1_8 + "','" + U1_9 + "','" + U1_10 + "','" + U1_11 +
                            "','" + U1_12 + "','" + U1_13 + "','" + U1_14 + "','" + U1_15 + "'," + U1_16 + "," + U1_17 + "," + U1_18 + "," + U1_19 + "," + U1_20 + "," + U1_21 + ",'" + U1_22 + "','" + U1_23 + "','" + U1_24 + "','" + U1_25 + "','" + U1_26 + "','" + U1_27 + "'," + U1_28 + "," + U1_29 + "," + U1_30 + "," + U1_31 + "," + U1_32 + "," + U1_33 + ")";
                        pnx.WriteDB(Str);
                        Max = Max + 1;

                    }
                    catch (Exception e1)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            // Closing ends the reader; the next call re-reads and skips the rows already counted
            // in Begin.
            myOLCon.Close();
        }
    }
}
