/*
 * Copies forum data from LeadBBS and Dvbbs Access databases into this site's P_QZ tables, and runs
 * the admin pages for the P_QZ_W2 link list. Each To_ converter handles one batch per call. The
 * ref argument Begin carries the resume offset between calls, AllDB gets the source row count, Max
 * counts rows inserted and ERR counts rows whose insert failed. D2_4 draws the link list and a
 * hidden post form whose A field picks the next handler. The D2_4_x handlers change P_QZ_W2, clear
 * the Application entry "WebLink_" plus the row's group, and redirect back to D2_4 for that group.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient; //导入命名空间

namespace AspxOS_EvviTor
{
	public partial class AspxOS_Admin:System.Web.UI.Page
	{
		//*************** LeadBBS数据转换
        void To_LeadBBS_B1(string PathFile, ref int Begin, ref int AllDB, ref int ERR,ref int Max)
        {
            string Sql;
            string S_SortID;
            string S_SortName;
            string S_OrderID;
            string S_Rand_, S_Rand2, S_Rand1;
            int i;
            string SSS;

            // S_OrderID is overwritten from each row. The three S_Rand values and SSS are the same
            // for every board this method writes, so every LeadBBS board gets SubID 0.
            S_OrderID = "100";
            S_Rand_ = "Y";
            S_Rand2 = "Y";
            S_Rand1 = "B";
            SSS = "0";
            // The target tables are emptied only on the first batch, when Begin is 0 or negative.
            // Later batches append to what earlier calls wrote. The delete runs before the source
            // count, so an empty source still leaves the targets cleared.
            if (Begin < 1)
            {
                Sql = "delete from P_QZ_B1";
                pnx.WriteDB(Sql);
                Sql = "delete from P_QZ_BT1";
                pnx.WriteDB(Sql);
                OFF_SQL();
                // In D2_4, SelSQL "0" selects the SQL Server listing. In that case identity insert
                // is switched on so the explicit B1_ID values taken from BoardID can be written
                // into the table's identity column.
                if (pnx.SelSQL() == "0")
                {
                    Sql = "set identity_insert P_QZ_B1 on";
                    pnx.WriteSql(Sql);
                }
            }
            OleDbConnection conn;
            OleDbCommand comm;
            OleDbDataReader read;
            conn = new OleDbConnection(PathFile);

            Sql = "select count(*) as c from LeadBBS_Boards";
            // The source is recounted on every call. AllDB therefore reflects the current size of
            // LeadBBS_Boards, not a value from an earlier batch.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Sql, PathFile));

            // Once all rows have been converted, the method returns before the connection is
            // opened. For example, Begin 250 with AllDB 250 does nothing.
            if (Begin >= AllDB)
            {
                return;
            }
            Sql = "select * from LeadBBS_Boards";
            conn.Open();
            comm = new OleDbCommand(Sql, conn);
            read = comm.ExecuteReader();
            // The data reader can only move forward, so rows converted by earlier calls are
            // skipped by reading past them. Begin 200 means 200 reads before the batch starts.
            for (i = 0; i < Begin; i++)
            {
                read.Read();
            }
            // Each call handles at most 100 rows. Once the reader is exhausted, the remaining
            // passes do nothing. With Begin 200 and AllDB 250, this pass reads 50 rows and leaves
            // Begin at 250.
            for (i = 0; i < 100; i++)
            {
                if (read.Read())
                {
                    // Begin advances for every row read, even if its insert fails. A failing row
                    // is therefore counted in ERR and never retried by the next batch.
                    Begin = Begin + 1;

                    // Doubling single quotes keeps the board name inside its quoted SQL literal.
                    // The column reads sit outside the try, so a missing column raises out of the
                    // method rather than adding to ERR.
                    S_SortName = read["BoardName"].ToString().Replace("'", "''");
                    S_OrderID = read["OrderID"].ToString();
                    S_SortID = read["BoardID"].ToString();
                    try
                    {
                        // BoardID is written as B1_ID, so the numbering of boards in the target
                        // matches the source. Posts converted later keep that numbering through
                        // their own B1_ID.
                        Sql = "insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID,B1_ID) values('" + S_SortName + "'," + S_OrderID + ",'" + S_Rand_ + "','" + S_Rand2 + "','" + S_Rand1 + "'," + SSS + "," + S_SortID + ")";
                        pnx.WriteDB(Sql);
                        Max = Max + 1;
                    }
                    catch (Exception x)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            conn.Close();
        }

        /// <summary>
        /// Converts LeadBBS_Announce posts into P_QZ_B3 in batches of 100, using the same
        /// Begin/AllDB/ERR/Max protocol as the board converter. When a body measures more than 250
        /// by pnx.strByte, the full text is also stored in P_QZ_B5.
        /// </summary>
        void To_LeadBBS_BBS(string PathFile, ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string Sql;
            string S_S;
            string S_S1;
            string S_S2;
            string S_S4;
            string S_S5;
            string S_S6;
            string S_S7;
            string S_S8;
            string S_S9, S_S10, S_S11,S_S12;
            string S_S13, S_S14,S_S15,S_S16,S_S18, S_S17,S_S19;
            string S_S20,S_S21;
            string S_S22;
            string S_S23;
            // S_S holds the conversion time and S_S8 the time one day earlier, both as strings.
            // Every post in the batch gets these same two values.
            DateTime regt = DateTime.Now;
            string rr = regt.ToString();
            S_S = rr;
            S_S4 = "";
            S_S5 = "";
            S_S6 = "";
            S_S7 = "1";
            regt = DateTime.Now;
            regt = regt.AddDays(-1);
            S_S8 = regt.ToString();
            S_S9 = "";
            S_S10 = "";
            S_S11 = "";
            S_S2 = "0";
            S_S12 = "";
            S_S15 = "";
            S_S22 = "";
            S_S23 = "0";
            //数据转换
            OleDbConnection conn;
            OleDbCommand comm;
            OleDbDataReader read;
            int i;
            // The three post tables are cleared on the first batch only.
            if (Begin < 1)
            {
                Sql = "delete from P_QZ_B3";
                pnx.WriteDB(Sql);
                Sql = "delete from P_QZ_B6";
                pnx.WriteDB(Sql);
                Sql = "delete from P_QZ_B5";
                pnx.WriteDB(Sql);
            }
            conn = new OleDbConnection(PathFile);

            Sql = "select count(*) as c from LeadBBS_Announce";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Sql, PathFile));

            if (Begin >= AllDB)
            {
                return;
            }
            Sql = "select * from LeadBBS_Announce";
            conn.Open();
            comm = new OleDbCommand(Sql, conn);
            read = comm.ExecuteReader();
            for (i = 0; i < Begin; i++)
            {
                read.Read();
            }
            for (i = 0; i < 100; i++)
            {
                if (read.Read())
                {
                    Begin = Begin + 1;
                    // S_S1 repeats S_S, so both time columns, B6_1 and B6_2, get the conversion
                    // time.
                    S_S1 = S_S;
                    S_S16 = read["Title"].ToString();
                    S_S17 = read["PrintContent"].ToString();
                    // Only the user name has its quotes doubled here. Title and body go through
                    // strGL inside the try.
                    S_S18 = read["UserName"].ToString().Replace("'", "''");
                    S_S19 = read["ParentID"].ToString();
                    S_S20 = read["ID"].ToString();
                    S_S21 = read["BoardID"].ToString();

                    try
                    {
                       S_S16=strGL(S_S16);
                       S_S17 = strGL(S_S17);
                        S_S4 = "";
                        S_S12 = "";

                        // The measured size of the body is kept as a string. It is written
                        // unquoted into B6_17 and is also the test for the P_QZ_B5 overflow insert
                        // below.
                        int SS_=pnx.strByte(S_S17);
                        S_S15= SS_.ToString();
                        S_S13 = "";
                        S_S14 = "";
                        S_S9 = "";
                        S_S10 = "";
                        S_S11 = "";
                        S_S6 = "";
                        S_S16 = pnx.strLen(S_S16, 50);
                        // The body written to B6_15 is passed through pnx.strLen with 250.
                        // ParentID, BoardID and ID go in unquoted as SubID, B1_ID and B6_ID.
                        Sql = "insert into P_QZ_B3(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('" + S_S + "','" + S_S1 + "'," + S_S2 + ",'" + S_S4 + "','" + S_S5 + "','" + S_S6 + "','" + S_S7 + "','" + S_S8 + "','" + S_S9 + "','" + S_S10 + "','" + S_S11 + "'," + S_S23 + ",'" + S_S12 + "','" + S_S16 + "','" + pnx.strLen(S_S17, 250) + "','" + S_S22 + "'," + S_S15 + ",'" + S_S13 + "','" + S_S14 + "','" + S_S6 + "',''," + S_S23 + "," + S_S19 + "," + S_S21 + ",'" + S_S18 + "',''," + S_S20 + ")";
                        pnx.WriteDB(Sql);


                        // For an oversized body, the key for P_QZ_B5 is read back as the highest
                        // B6_ID now in P_QZ_B3. That is why the P_QZ_B3 insert has to run first in
                        // this method.
                        if (Convert.ToInt32(S_S15) > 250)
                        {
                            Sql = "select top 1 B6_ID from P_QZ_B3 order by B6_ID DESC";
                            S_S20 = pnx.GetDB(Sql, "B6_ID");
                            Sql = "insert into P_QZ_B5(B6_ID,B5_1) values(" + S_S20 + ",'" + S_S17 + "')";
                            pnx.WriteDB(Sql);
                        }
                        Max = Max + 1;
                    }
                    catch (Exception x)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            conn.Close();
        }
		//*************** Dvbbs数据转换
        void To_DV7_USER(string PathFile, ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string Sql;
            string S_S;
            string S_S1;
            string S_S2;
            string S_S3;
            string S_S4;
            string S_S5;
            string S_S6;
            string S_S7;
            string S_S8;
            string S_S10, S_S11, S_S12;
            string S_S13, S_S14, S_S15, S_S16, S_S18, S_S17, S_S19;
            string S_S20, S_S21,S_S22,S_S23,S_S24,S_S25,S_S26,S_S27,S_S28,S_S29,S_S30,S_S31;
            // S_S is the conversion time, used as U1_4 for every user. S_S5 and S_S6 start with
            // the same value but are replaced from each row.
            DateTime regt = DateTime.Now;
            string rr = regt.ToString();
            S_S = rr;
            S_S3 = "";
            S_S5 = rr;
            S_S6 = rr;
            S_S7 = "";
            S_S8 = "N";
            S_S10 = "";
            S_S11 = "";
            S_S12 = "";
            S_S13 = "";
            S_S20 = "";
            S_S21 = "";
            S_S22 = "";
            S_S23 = "";
            //数据转换
            OleDbConnection conn;
            OleDbCommand comm;
            OleDbDataReader read;
            int i;
            if (Begin < 1)
            {
                Sql = "delete from P_QZ_U1";
                pnx.WriteDB(Sql);
                
            }
            conn = new OleDbConnection(PathFile);

            Sql = "select count(*) as c from Dv_User";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Sql, PathFile));

            if (Begin >= AllDB)
            {
                return;
            }
            Sql = "select * from Dv_User";
            conn.Open();
            comm = new OleDbCommand(Sql, conn);
            read = comm.ExecuteReader();
            for (i = 0; i < Begin; i++)
            {
                read.Read();
            }
            for (i = 0; i < 100; i++)
            {
                if (read.Read())
                {
                    Begin = Begin + 1;
                    // Name, password and email have their quotes doubled because they are placed
                    // inside quoted literals. Last login, IP and sex are copied as they stand.
                    S_S1 = read["UserName"].ToString().Replace("'", "''");
                    S_S2 = read["UserPassword"].ToString().Replace("'", "''");
                    S_S4 = read["UserEmail"].ToString().Replace("'", "''");
                    S_S5 = read["lastlogin"].ToString();
                    S_S6 = read["UserLastIP"].ToString();
                    S_S7 = read["UserSex"].ToString();
                    // These values, like S_S24 and S_S26 to S_S31, are written unquoted, so they
                    // must stay numeric text. S_S25 is recomputed per row as one day before now.
                    S_S17 = "0";
                    S_S18 = "0";
                    S_S19 = "100";
                    S_S14 = "0";
                    S_S15 = "0";
                    S_S16 = "100";
                    S_S24 = "0";
                    regt = DateTime.Now;
                    regt = regt.AddDays(-1);
                    S_S25 = regt.ToString();
                    S_S26 = "0";
                    S_S27 = "0";
                    S_S28 = "0";
                    S_S29 = "0";
                    S_S30 = "0";
                    S_S31 = "0";

                    try
                    {

                        // Column order matters here. U1_2 gets the empty S_S3, U1_3 gets the
                        // password, U1_4 the conversion time and U1_8 the fixed "N".
                        Sql = "insert into P_QZ_U1(U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) values('" + S_S1 + "','" + S_S3 + "','" + S_S2 + "','" + S_S + "','" + S_S4 + "','" + S_S5 + "','" + S_S6 + "','" + S_S8 + "','" + S_S7 + "','" + S_S10 + "','" + S_S11 + "','" + S_S12 + "','" + S_S13 + "'," + S_S14 + "," + S_S15 + "," + S_S16 + "," + S_S17 + "," + S_S18 + "," + S_S19 + ",'" + S_S20 + "','" + S_S21 + "','" + S_S22 + "','" + S_S23 + "'," + S_S24 + ",'" + S_S25 + "'," + S_S26 + "," + S_S27 + "," + S_S28 + "," + S_S29 + "," + S_S30 + "," + S_S31 + ")";
                        pnx.WriteDB(Sql);


                        Max = Max + 1;
                    }
                    catch (Exception x)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            conn.Close();
        }
        /// <summary>
        /// Converts Dv_Board rows into P_QZ_B1 in the same batch scheme as the LeadBBS board
        /// converter. Unlike that converter, it copies ParentID into SubID.
        /// </summary>
        void To_DV7_B1(string PathFile, ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string Sql;
            string S_SortID;
            string S_FatherID;
            string S_SortName;
            string S_OrderID;
            string S_Rand_, S_Rand2, S_Rand1;
            int i;
            S_OrderID = "100";
            S_Rand_ = "Y";
            S_Rand2 = "Y";
            S_Rand1 = "B";
            if (Begin < 1)
            {
                Sql = "delete from P_QZ_B1";
                pnx.WriteDB(Sql);
                Sql = "delete from P_QZ_BT1";
                pnx.WriteDB(Sql);
                // As in the LeadBBS version, identity insert is enabled only when SelSQL returns
                // "0", and only on the first batch, so boardid can be written as B1_ID.
                OFF_SQL();
                if (pnx.SelSQL() == "0")
                {
                    Sql = "set identity_insert P_QZ_B1 on";
                    pnx.WriteSql(Sql);
                }
            }
            OleDbConnection conn;
            OleDbCommand comm;
            OleDbDataReader read;
            conn = new OleDbConnection(PathFile);

            Sql = "select count(*) as c from Dv_Board";
            AllDB = Convert.ToInt32(pnx.GetMdbMax(Sql, PathFile));

            if (Begin >= AllDB)
            {
                return;
            }
            Sql = "select * from Dv_Board";
            conn.Open();
            comm = new OleDbCommand(Sql, conn);
            read = comm.ExecuteReader();
            for (i = 0; i < Begin; i++)
            {
                read.Read();
            }
            for (i = 0; i < 100; i++)
            {
                if (read.Read())
                {
                    Begin = Begin + 1;

                    S_SortName = read["BoardType"].ToString().Replace("'", "''");
                    S_OrderID = read["orders"].ToString();
                    S_SortID = read["boardid"].ToString();
                    S_FatherID = read["ParentID"].ToString();
                    try
                    {
                        // orders, ParentID and boardid are placed unquoted, so the insert fails
                        // and adds to ERR if any of them is empty.
                        Sql = "insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID,B1_ID) values('" + S_SortName + "'," + S_OrderID + ",'" + S_Rand_ + "','" + S_Rand2 + "','" + S_Rand1 + "'," + S_FatherID + "," + S_SortID + ")";
                        pnx.WriteDB(Sql);
                        Max = Max + 1;
                    }
                    catch (Exception x)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            conn.Close();
        }
        /// <summary>
        /// Converts Dv_bbs1 posts into P_QZ_B3, with oversized bodies also written to P_QZ_B5. The
        /// batch protocol is the same as the LeadBBS post converter. The row total can come from
        /// Session["AllDB"] instead of a count query.
        /// </summary>
        void To_DV7_BBS(string PathFile, ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string Sql;
            string S_S, S_S1;
            string S_S2 = "0";
            string S_S3 = "";
            string S_S4 = "";
            string S_S5 = "";
            string S_S6 = "1";
            string S_S7;
            string S_S9, S_S10, S_S11, S_S12;
            string S_S13, S_S14, S_S15, S_S16, S_S18, S_S17, S_S19;
            string S_S20, S_S21, S_S22, S_S23;
            // S_S7, one day before now, is the only timestamp not taken from the post. Both B6_1
            // and B6_2 use the post's DateAndTime.
            DateTime yest = DateTime.Now;
            yest = yest.AddDays(-1);
            S_S7 = yest.ToString();
            S_S9 = "";
            S_S10 = "";
            S_S11 = "";
            S_S12 = "0";
            S_S13 = "";
            S_S15 = "";
            S_S22 = "";
            S_S23 = "0";
            //数据转换
            OleDbConnection conn;
            OleDbCommand comm;
            OleDbDataReader read;
            int i;
            if (Begin < 1)
            {
                Sql = "delete from P_QZ_B3";
                pnx.WriteDB(Sql);
                Sql = "delete from P_QZ_B6";
                pnx.WriteDB(Sql);
                Sql = "delete from P_QZ_B5";
                pnx.WriteDB(Sql);
            }
            conn = new OleDbConnection(PathFile);
            Sql = "select count(*) as c from Dv_bbs1";
            // A non-empty Session["AllDB"] overrides the total, so a count of Dv_bbs1 is not run
            // on each batch. For example, a session value "5000" gives AllDB 5000. Convert.ToInt32
            // throws if the session text is not a number.
            if (Session["AllDB"] != null)
            {
                string AllDBB = Session["AllDB"].ToString();
                if (AllDBB != ""){
                    AllDB = Convert.ToInt32(AllDBB); 
                }
            }
             // The count query runs only when neither the session nor the caller supplied a
             // positive total.
             if (AllDB < 1) 
             {
                    AllDB = Convert.ToInt32(pnx.GetMdbMax(Sql, PathFile));
             }
            if (Begin >= AllDB)
            {
                return;
            }
            Sql = "select * from Dv_bbs1";
            conn.Open();
            comm = new OleDbCommand(Sql, conn);
            read = comm.ExecuteReader();
            for (i = 0; i < Begin; i++)
            {
                read.Read();
            }
            for (i = 0; i < 100; i++)
            {
                if (read.Read())
                {
                    Begin = Begin + 1;
                    S_S = read["DateAndTime"].ToString();
                    S_S1 = S_S;
                    S_S13 =read["Topic"].ToString();
                    S_S14 = read["Body"].ToString();
                    S_S18 = read["UserName"].ToString().Replace("'", "''");
                    S_S19 = read["ParentID"].ToString();
                    S_S20 =read["AnnounceID"].ToString();
                    S_S21 = read["BoardID"].ToString();
                
                    try
                    {
                        S_S13 = strGL(S_S13);
                        S_S14 = strGL(S_S14);
                        S_S3 = "";
                        S_S22 = "";
                        
                        int SS_ = pnx.strByte(S_S14);
                        S_S15 = SS_.ToString();
                        S_S16 = "";
                        S_S17 = "";
                        S_S10 = "";
                        S_S13 = pnx.strLen(S_S13, 50);

                        // Here the P_QZ_B5 row is written before P_QZ_B3 and keyed directly by
                        // AnnounceID. The same AnnounceID is then used as B6_ID below, so no
                        // read-back is needed.
                        if (Convert.ToInt32(S_S15) > 250)
                        { 
                            Sql = "insert into P_QZ_B5(B6_ID,B5_1) values(" + S_S20 + ",'" + S_S14 + "')";
                              pnx.WriteDB(Sql);
                        }
                        
                        // S_S10 fills several of the empty text columns. S_S12 and S_S23 put 0
                        // into the two numeric flag columns.
                        Sql = "insert into P_QZ_B3(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('" + S_S + "','" + S_S1 + "'," + S_S2 + ",'" + S_S3 + "','" + S_S4 + "','" + S_S5 + "','" + S_S6 + "','" + S_S7 + "','" + S_S9 + "','" + S_S10 + "','" + S_S11 + "'," + S_S12 + ",'" + S_S22 + "','" + S_S13 + "','" + pnx.strLen(S_S14, 250) + "','" + S_S10 + "'," + S_S15 + ",'" + S_S16 + "','" + S_S17 + "','" + S_S10 + "',''," + S_S23 + "," + S_S19 + "," + S_S21 + ",'" + S_S18 + "',''," + S_S20 + ")";
                        pnx.WriteDB(Sql);
                       
                        Max = Max + 1;
                    }
                    catch (Exception x)
                    {
                        ERR = ERR + 1;
                    }
                }
            }
            conn.Close();
        }
//***********维护首页*******************************************************************************
		void D2_4()
		{
			// Draws the link administration page for one group: a hidden add form, the list of
			// links and the script functions that post actions back to this page.
			Banner_Admin();
			GetPower12();

			string SortID;

			// The group ID is remembered in Session. A later visit without a W2_4 value shows the
			// last group used, and a new value replaces it.
			SortID=pnx.ckw("W2_4");
			if (SortID!="")
			{
				Session["W2_4"]=SortID;
			}
			if (Session["W2_4"]!=null && SortID=="")
			{
				SortID=Session["W2_4"].ToString();
			}

			pnx.JsCk();
			pnx.JsCo();
			pnx.JsIs();
			Response.Write("<style>img{border:0}</style><table width=100%><tr><td class=F1>&nbsp;操作：友情链接的管理</td></tr></table>");

			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			// CO('Set_1') is the only control here that reveals the add form. Set_1 starts with
			// display:none.
			Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新链接</b></a></td></tr>");
			// The Reg form has no visible fields. The script functions below set its A and ID
			// values and submit it.
			Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx'><input type=hidden name=A value=''><input type=hidden name=ID value=''></form>");
			Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
			Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
				Response.Write("<tr><td align=right width=100>网站名称：</td><td><input type=text name=W2_1 value='' maxlength=50 size=50> </td></tr>");
				Response.Write("<tr><td align=right>链接代码：</td><td><textarea maxlength=250 cols=100 rows=3 name=W2_2></textarea> </td></tr>");
				Response.Write("<tr><td align=right>显示状态：</td><td><input type=radio name=W2_3 value='0' checked>显示 &nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=W2_3 value='1'>关闭 &nbsp;&nbsp;</td></tr>");
				// The order field only takes digits through isnum on key press. The hint states
				// that a larger value lists the link later.
				Response.Write("<tr><td align=right>显示次序：</td><td><input size=4 name=W2_5 value='1' onKeyPress=isnum()> 值越大次序越后</td></tr>");
				Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
				// The hidden A value D2_4_1 sends this form to the add handler. The current group
				// travels in W2_4 so the new link is filed under it.
				Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_4_1'><input type=hidden name=W2_4 value='"+SortID+"'><input type=submit value=' 添 加 '> <br><br></td></tr>");
			Response.Write("</table></td></tr></form></table>");

			
			//LIST TABLE
			Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Response.Write("<td align=center>");
			Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
			Response.Write("<tr>");
			Response.Write("<td align=center colspan=8 height=68>--== 链 接 列 表  ==--</td>");
			Response.Write("</tr>");
			Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>网站名称</td><td>链接代码</td><td>状态</td><td>次序</td><td colspan=3>操作</td><td>修改</td><td>删除</td></tr>");
			
			// Rows come from D2_4_SQL or D2_4_MDB depending on SelSQL. Any other value leaves the
			// list with only its header row.
			switch(pnx.SelSQL())
			{
				case "0":
					D2_4_SQL(SortID);
					break;
				case "1":
					D2_4_MDB(SortID);
					break;
			}
			Response.Write("<script>");
			Response.Write("function DelU(ID)");
			Response.Write("{");
				// Each function posts the row ID with a different action. D2_4_8 deletes, D2_4_2
				// opens the edit form, D2_4_4 sets the status to '1', D2_4_5 sets it to '0',
				// D2_4_6 adds one to the order value and D2_4_7 subtracts one.
				Response.Write("document.Reg.A.value='D2_4_8';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("function ChgU(ID)");
			Response.Write("{");
				Response.Write("document.Reg.A.value='D2_4_2';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("function UseM(ID)");
			Response.Write("{");
				Response.Write("document.Reg.A.value='D2_4_4';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("function UseM2(ID)");
			Response.Write("{");
				Response.Write("document.Reg.A.value='D2_4_5';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("function UseM3(ID)");
			Response.Write("{");
				Response.Write("document.Reg.A.value='D2_4_6';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("function UseM4(ID)");
			Response.Write("{");
				Response.Write("document.Reg.A.value='D2_4_7';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("function ListU(ID)");
			Response.Write("{");
				// ListU posts D2_1_10 into a window or frame named List instead of this page.
				Response.Write("document.Reg.A.value='D2_1_10';document.Reg.target='List';document.Reg.ID.value=ID;document.Reg.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("</table>");
			Response.Write("</td>");
			Response.Write("</TR>");
			Response.Write("</table>");
		}
		/// <summary>
		/// Handles the add form from D2_4. It inserts one P_QZ_W2 row, clears the group's cached
		/// links and returns to that group's list.
		/// </summary>
		void D2_4_1()
		{
			GetPower12();
			string LID,Sql;

			string W2_1 = pnx.cfw("W2_1");
			string W2_2 = pnx.cfw("W2_2");
			string W2_3 = pnx.cfw("W2_3");
			LID = pnx.ckw("W2_4");
			string W2_5 = pnx.cfw("W2_5");
			int Order_;
			// The order value is placed unquoted in the SQL, so it is forced to an integer. "3"
			// stays 3, and blank or "abc" becomes 0 because TryParse leaves 0 on failure.
			int.TryParse(W2_5, out Order_);
			W2_5 = Order_.ToString();


			Sql = "insert into P_QZ_W2(W2_1,W2_2,W2_3,W2_4,W2_5) values('"+W2_1+"','"+W2_2+"','"+W2_3+"','"+LID+"',"+W2_5+")";
			pnx.WriteDB(Sql);

			// The lock serialises this write to Application state with other requests. Setting the
			// group's WebLink_ entry to null drops the cached value after a change.
			Application.Lock();
			Application["WebLink_"+LID]=null;
			Application.UnLock();

			pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4="+LID);
		}
		/// <summary>
		/// Draws the edit form for one link, filled from the P_QZ_W2 row whose W2_ID was posted. It
		/// submits to D2_4_3.
		/// </summary>
		void D2_4_2()
		{
			Banner_Admin();
			GetPower12();

			string Sql,LID,SortName,FatherID,OrderID,Rand_,Rand1,Rand2;
			string[] S_S=new string[6];
			int i;
			// The slots start empty, so the form shows blank fields when no ID is posted.
			for (i=0;i<6;i++){S_S[i]="";}
			
			LID=pnx.ck("ID");
			if (LID!="")
			{
				int ID_;
				// The ID is forced to an integer before it goes unquoted into the query. Text that
				// is not a number becomes 0.
				int.TryParse(LID, out ID_);
				LID = ID_.ToString();
				Sql="select * from P_QZ_W2 where W2_ID="+LID;
				pnx.GetDB2(Sql,"W2_1,W2_2,W2_3,W2_4,W2_5",ref S_S);
			}
			// Despite their names, FatherID holds the W2_2 link code, Rand_ the W2_3 status, Rand1
			// the W2_4 group and OrderID the W2_5 order.
			SortName=S_S[0].ToString();
			FatherID = pnx.strGL(S_S[1].ToString());
			Rand_ = S_S[2].ToString();
			Rand1 = S_S[3].ToString();
			OrderID = S_S[4].ToString();
		

			pnx.JsCk();
			pnx.JsCo();
			pnx.JsIs();
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：友情链接的管理</td></tr></table>");

			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
			Response.Write("<tr><td><table width=100%>");
			Response.Write("<tr><td align=right width=100>网站名称：</td><td><input type=text name=W2_1 value='" + SortName + "' maxlength=50 size=50> </td></tr>");
			Response.Write("<tr><td align=right>链接代码：</td><td><textarea maxlength=250 cols=100 rows=3 name=W2_2>" + FatherID + "</textarea> </td></tr>");
			Response.Write("<tr><td align=right>显示状态：</td><td><input type=radio name=W2_3 value='0' ");
			// Exactly one radio is pre-checked when the stored status is "0" or "1". Any other
			// value leaves both unchecked.
			if (Rand_ == "0") { Response.Write(" checked "); };
			Response.Write(">显示 &nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=W2_3 value='1'");
			if (Rand_ == "1") { Response.Write(" checked "); };
			Response.Write(" >关闭 &nbsp;&nbsp;</td></tr>");
			Response.Write("<tr><td align=right>显示次序：</td><td><input size=4 name=W2_5 value='"+OrderID+"' onKeyPress=isnum()> 值越大次序越后</td></tr>");
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// The row ID and its group go back as hidden fields. D2_4_3 uses W2_ID to pick the row
			// and W2_4 to choose which cache to clear and where to redirect.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_4_3'><input type=hidden name=W2_ID value='" + LID + "'><input type=hidden name=W2_4 value='" + Rand1 + "'><input type=submit value=' 修 改 '> <br><br></td></tr>");
			Response.Write("</table></td></tr></form></table>");

		}
		/// <summary>
		/// Saves the edit form. It updates name, link code, status and order of the row named by
		/// W2_ID, clears the posted group's cache and returns to its list.
		/// </summary>
		void D2_4_3()
		{
			GetPower12();
			string LID,Sql;

			string W2_1 = pnx.cfw("W2_1");
			string W2_2 = pnx.cfw("W2_2");
			string W2_3 = pnx.cfw("W2_3");
			LID = pnx.ckw("W2_4");
			string W2_5 = pnx.cfw("W2_5");
			string LID2 = pnx.cf("W2_ID");
			int ID_;
			// The row ID becomes an integer so it can be placed unquoted in the WHERE clause. Text
			// that is not a number becomes 0.
			int.TryParse(LID2, out ID_);
			LID2 = ID_.ToString();

			// The group column W2_4 is not part of the update, so editing never moves a link to
			// another group.
			Sql = "update P_QZ_W2 set W2_1='" + W2_1 + "',W2_2='" + W2_2 + "',W2_3='" + W2_3 + "',W2_5='" + W2_5 + "' where W2_ID=" + LID2;
			pnx.WriteDB(Sql);

			Application.Lock();
			Application["WebLink_" + LID] = null;
			Application.UnLock();

			pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4="+LID);
		}
		/// <summary>
		/// Sets a link's status to '1', the value of the second radio in the forms. It then clears
		/// the cache of the link's group and returns to that group's list.
		/// </summary>
		void D2_4_4()
		{
			GetPower12();
			string LID,Sql;
			string LID2=pnx.cf("ID");
			int ID_;
			int.TryParse(LID2, out ID_);
			LID2 = ID_.ToString();

			Sql="update P_QZ_W2 set W2_3='1' "+" where W2_ID="+LID2;
			pnx.WriteDB(Sql);


			// The group is read from the row itself after the update, because the Reg form posts
			// only the ID.
			Sql="select W2_4 from P_QZ_W2 where W2_ID="+LID2;
			LID=pnx.GetDB(Sql,"W2_4");

			Application.Lock();
			Application["WebLink_"+LID]=null;
			Application.UnLock();

			pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4="+LID);
		}
		/// <summary>
		/// Sets a link's status to '0', the value of the first radio in the forms. It then clears
		/// the group's cache and returns to its list.
		/// </summary>
		void D2_4_5()
		{
			GetPower12();
			string LID,Sql;
			string LID2=pnx.cf("ID");
			int ID_;
			int.TryParse(LID2, out ID_);
			LID2 = ID_.ToString();

			Sql="update P_QZ_W2 set W2_3='0' "+" where W2_ID="+LID2;
			pnx.WriteDB(Sql);


			// Looks up which group the row belongs to, for the cache key and the redirect.
			Sql="select W2_4 from P_QZ_W2 where W2_ID="+LID2;
			LID=pnx.GetDB(Sql,"W2_4");

			Application.Lock();
			Application["WebLink_"+LID]=null;
			Application.UnLock();

			pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4="+LID);
		}
		/// <summary>
		/// Raises a link's order value by one, which the form hint says places it later. For
		/// example, order 3 becomes 4.
		/// </summary>
		void D2_4_6()
		{
			GetPower12();
			string LID,Sql;
			string LID2=pnx.cf("ID");
			int ID_;
			int.TryParse(LID2, out ID_);
			LID2 = ID_.ToString();

			// The increment happens in SQL, so the stored value is read and changed by the
			// database itself, not by this code.
			Sql="update P_QZ_W2 set W2_5=W2_5+1 "+" where W2_ID="+LID2;
			pnx.WriteDB(Sql);


			Sql="select W2_4 from P_QZ_W2 where W2_ID="+LID2;
			LID=pnx.GetDB(Sql,"W2_4");

			Application.Lock();
			Application["WebLink_"+LID]=null;
			Application.UnLock();

			pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4="+LID);
		}
		/// <summary>
		/// Lowers a link's order value by one, moving it earlier. For example, 3 becomes 2, and 0
		/// becomes -1 since the statement has no lower bound.
		/// </summary>
		void D2_4_7()
		{
			GetPower12();
			string LID,Sql;
			string LID2=pnx.cf("ID");
			int ID_;
			int.TryParse(LID2, out ID_);
			LID2 = ID_.ToString();

			Sql="update P_QZ_W2 set W2_5=W2_5-1 "+" where W2_ID="+LID2;
			pnx.WriteDB(Sql);


			// As in the other row actions, the group is fetched after the change so the right
			// WebLink_ entry is cleared and the redirect shows the same list.
			Sql="select W2_4 from P_QZ_W2 where W2_ID="+LID2;
			LID=pnx.GetDB(Sql,"W2_4");

			Application.Lock();
			Application["WebLink_"+LID]=null;
			Application.UnLock();

			pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4="+LID);
		}
	}
}
