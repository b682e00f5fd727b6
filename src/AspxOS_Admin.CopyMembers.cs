/*
 * Copies table contents between an Access database reached through OleDb and a SQL Server database
 * reached through SqlClient, in either direction, at most 100 source rows per call. Each method
 * shares the same four ref counters: Begin is the number of source rows already consumed, AllDB is
 * set to the source row count, ERR counts failed inserts and Max counts successful ones, so Begin
 * carries the position from one call to the next. On the first call (Begin below 1) the target
 * table is emptied, and a SQL Server target also gets OFF_SQL and identity insert switched on
 * before any row is written. Text values have single quotes doubled and numeric values pass
 * through NumLiteral, so one bad row raises inside its own try, adds to ERR and the batch
 * continues. B1 also copies the P_QZ_BT1 rows belonging to each copied B1 row.
 */
#pragma warning disable 1591

namespace AspxOS_EvviTor
{
    using System;
    
    
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        #region B1――专题

        /// <summary> 批注MDB格式转为SQL格式
        ///  
        ///  </summary>
        private void B1_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            // Reused for every statement the method builds; each value is assembled by string
            // concatenation, so the quote doubling and NumLiteral checks below are what keep each
            // row's text inside its literals.
            string tsql;

            // Only the first call of a run clears the target; later calls with Begin above zero
            // append to rows written earlier. With an empty source the clearing still happens, and
            // the method then returns at the count check with AllDB = 0.
            if (Begin < 1)
            {
                // P_QZ_BT1 holds rows keyed by B1_ID, so it is cleared before P_QZ_B1, the order a
                // foreign key from the child to the parent would require.
                tsql = "delete from P_QZ_BT1";
                pnx.WriteSql(tsql);

                tsql = "delete from P_QZ_B1";
                pnx.WriteSql(tsql);

                // OFF_SQL runs before identity insert is enabled for P_QZ_B1; a failure of the SET
                // statement itself is swallowed, so a table without an identity column does not
                // stop the copy.
                OFF_SQL();
                try
                {
                    // SET IDENTITY_INSERT lets the insert below write explicit B1_ID values, so
                    // copied parent and child rows keep the keys that link them.
                    tsql = "set identity_insert P_QZ_B1 on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }



            }

            String B1_1; String B1_2; String B1_3; String B1_4; String B1_5; string B1_ID; string SubID;
            string BT1_ID;

            // A second connection is needed for the child query because cnn stays busy with its
            // open reader for the whole batch, and an ADO.NET connection serving an open
            // DataReader cannot run another command.
            System.Data.OleDb.OleDbConnection cnn1 = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            System.Data.OleDb.OleDbCommand cmd3;
            System.Data.OleDb.OleDbDataReader dr3;

            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            tsql = "select count(*) as c from P_QZ_B1";
            // AllDB is refreshed on every call from the source count, so a caller can compare
            // Begin against it after each batch to know when the copy is done.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            // Returning here before cnn is opened means a finished run costs only the count query;
            // for example Begin = 320 and AllDB = 320 leaves every counter unchanged.
            if (Begin >= AllDB)
            {
                return;
            }

            // No ORDER BY is given, so resuming by position depends on the source returning rows
            // in the same order on every call.
            tsql = "select * from P_QZ_B1";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // A data reader only moves forward, so rows handled by earlier calls are read and
            // discarded here; the skip cost grows with Begin.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            // Caps the work of one call at 100 rows; if Begin = 250 and 70 rows remain, the loop
            // copies those 70 and Begin ends at 320.
            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Begin advances before the insert is tried, so a row that fails is counted in
                    // ERR and never retried by later calls.
                    Begin++;

                    // Doubling single quotes keeps each value inside its quoted SQL literal; for
                    // example O'Neil becomes O''Neil.
                    B1_1 = dr["B1_1"].ToString().Replace("'", "''");
                    // B1_2 is not quote-doubled because it is written unquoted through NumLiteral,
                    // which rejects any text that is not a number.
                    B1_2 = dr["B1_2"].ToString();

                    B1_3 = dr["B1_3"].ToString().Replace("'", "''");
                    B1_4 = dr["B1_4"].ToString().Replace("'", "''");
                    B1_5 = dr["B1_5"].ToString().Replace("'", "''");
                    B1_ID = dr["B1_ID"].ToString();
                    SubID = dr["SubID"].ToString().Replace("'", "''");

                    try
                    {

                        // An empty or non-numeric B1_2 or B1_ID makes NumLiteral throw here, so
                        // the parent insert and all its child rows are skipped and ERR rises by
                        // one.
                        tsql = "insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID,B1_ID) " + "values('" + B1_1 + "'," + NumLiteral(B1_2) + ",'" + B1_3 + "','" + B1_4 + "','" + B1_5 + "','" + SubID + "'," + NumLiteral(B1_ID) + ")";
                        pnx.WriteSql(tsql);
                        // Max counts parent and child rows together, so after a batch it can
                        // exceed the number of source rows consumed.
                        Max++;

                        // Child rows are selected by the same B1_ID just written, so only children
                        // of parents that were inserted get copied.
                        tsql = "select * from P_QZ_BT1 where B1_ID=" + NumLiteral(B1_ID);
                        // cnn1 is opened and closed once per parent row; closing it also ends the
                        // dr3 reader.
                        cnn1.Open();
                        cmd3 = new System.Data.OleDb.OleDbCommand(tsql, cnn1);
                        dr3 = cmd3.ExecuteReader();
                        // The parent variables B1_1 to B1_3 are reused for child fields; the
                        // parent insert has already run, so overwriting them is harmless within
                        // this row.
                        while (dr3.Read())
                        {
                            BT1_ID = dr3["BT1_ID"].ToString();
                            B1_1 = dr3["BT1_1"].ToString().Replace("'", "''");
                            B1_2 = dr3["BT1_2"].ToString().Replace("'", "''");

                            B1_3 = dr3["BT1_3"].ToString().Replace("'", "''");

                            try
                            {

                                // A child that fails, for instance through a non-numeric BT1_ID,
                                // adds one to ERR while the remaining children and parents
                                // continue.
                                tsql = "insert into P_QZ_BT1(BT1_1,BT1_2,BT1_3,BT1_ID,B1_ID) " + "values('" + B1_1 + "','" + B1_2 + "','" + B1_3 + "'," + NumLiteral(BT1_ID) + "," + NumLiteral(B1_ID) + ")";
                                pnx.WriteSql(tsql);
                                Max++;

                            }
                            catch (Exception) { ERR++; }
                        }

                        // Reached only when the whole parent block succeeds; an exception from the
                        // child query itself goes to the outer catch and counts once in ERR.
                        cnn1.Close();

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Closing the connection also ends the reader dr; rows beyond this batch are read
            // again from the start on the next call.
            cnn.Close();




        }

        /// <summary>
        /// Same batching and counter contract as B1_MDB_To_SQL, reversed: P_QZ_U7 rows are read
        /// from SQL Server and written into the Access database, with no identity step because the
        /// target is not SQL Server.
        /// </summary>
        private void U7_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            // Clears the Access copy of P_QZ_U7 on the first call only.
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U7";
                pnx.WriteMdb(tsql);
            }


            String U7_1; String U7_2; String U7_3; String U7_4; String U7_5; string U7_6;
            String U1_1; string U1_1_2; string U7_ID;
            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());

            tsql = "select count(*) as c from P_QZ_U7";
            // The total comes from the SQL Server source here, since that is the side being read.
            AllDB = Convert.ToInt32(pnx.GetSqlMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U7";
            cnn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(tsql, cnn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

            // Discards the rows consumed by earlier calls; with Begin = 0 nothing is skipped.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Counted before the insert, so a failing row is not offered again on the next
                    // call.
                    Begin++;
                    // U7_ID is read without quote doubling because it is written unquoted through
                    // NumLiteral.
                    U7_ID = dr["U7_ID"].ToString();
                    U7_1 = dr["U7_1"].ToString().Replace("'", "''");
                    U7_2 = dr["U7_2"].ToString().Replace("'", "''");

                    U7_3 = dr["U7_3"].ToString().Replace("'", "''");
                    U7_4 = dr["U7_4"].ToString().Replace("'", "''");
                    U7_5 = dr["U7_5"].ToString().Replace("'", "''");
                    U7_6 = dr["U7_6"].ToString().Replace("'", "''");

                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    U1_1_2 = dr["U1_1_2"].ToString().Replace("'", "''");
                    try
                    {

                        // Eight text columns are quoted and only U7_ID is numeric; a non-numeric
                        // U7_ID throws before WriteMdb and is counted in ERR.
                        tsql = "insert into P_QZ_U7(U7_1,U7_2,U7_3,U7_4,U7_5,U7_6,U1_1,U1_1_2,U7_ID) " + "values('" + U7_1 + "','" + U7_2 + "','" + U7_3 + "','" + U7_4 + "','" + U7_5 + "','" + U7_6 + "','" + U1_1 + "','" + U1_1_2 + "'," + NumLiteral(U7_ID) + ")";
                        pnx.WriteMdb(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Ends this batch; Begin now points at the first row for the next call.
            cnn.Close();
        }

        /// <summary>
        /// Copies P_QZ_U7 from the Access database into SQL Server, with the same columns as
        /// U7_SQL_To_MDB and explicit U7_ID values.
        /// </summary>
        private void U7_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U7";
                pnx.WriteSql(tsql);

                // The identity switch happens only on the first call; later calls rely on it still
                // being in effect for their inserts.
                OFF_SQL();
                try
                {
                    tsql = "set identity_insert P_QZ_U7 on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }

            }



            String U7_1; String U7_2; String U7_3; String U7_4; String U7_5; string U7_6;
            String U1_1; string U1_1_2; string U7_ID;
            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());

            tsql = "select count(*) as c from P_QZ_U7";
            // Counting the Access table gives the total for this direction.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U7";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // Skips already copied rows by reading past them.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Advancing before the insert keeps Begin equal to rows consumed, whether or
                    // not they were written.
                    Begin++;
                    U7_ID = dr["U7_ID"].ToString();
                    U7_1 = dr["U7_1"].ToString().Replace("'", "''");
                    U7_2 = dr["U7_2"].ToString().Replace("'", "''");

                    U7_3 = dr["U7_3"].ToString().Replace("'", "''");
                    U7_4 = dr["U7_4"].ToString().Replace("'", "''");
                    U7_5 = dr["U7_5"].ToString().Replace("'", "''");
                    U7_6 = dr["U7_6"].ToString().Replace("'", "''");

                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    U1_1_2 = dr["U1_1_2"].ToString().Replace("'", "''");
                    try
                    {

                        tsql = "insert into P_QZ_U7(U7_1,U7_2,U7_3,U7_4,U7_5,U7_6,U1_1,U1_1_2,U7_ID) " + "values('" + U7_1 + "','" + U7_2 + "','" + U7_3 + "','" + U7_4 + "','" + U7_5 + "','" + U7_6 + "','" + U1_1 + "','" + U1_1_2 + "'," + NumLiteral(U7_ID) + ")";
                        // Max rises only after WriteSql returns without an exception.
                        pnx.WriteSql(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Closes the Access connection and its reader at the end of the batch.
            cnn.Close();

        }

        /// <summary>
        /// Copies P_QZ_U6 from SQL Server to the Access database with the shared batching and
        /// counter rules.
        /// </summary>
        private void U6_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U6";
                // First call only: empties the Access table.
                pnx.WriteMdb(tsql);

            }
            String U6_1; String U6_2; String U6_3; 
            String U1_1;  string U6_ID;

            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            tsql = "select count(*) as c from P_QZ_U6";
            // If Begin has reached this count, the method returns before opening the source
            // connection.
            AllDB = Convert.ToInt32(pnx.GetSqlMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

 
            tsql = "select * from P_QZ_U6";
            cnn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(tsql, cnn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

            // Repeats the position skip used by every method here.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    Begin++;

                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    // U6_1 and U6_2 go through strGL, while U6_3 and U1_1 use plain quote
                    // doubling.
                    U6_1 = strGL(dr["U6_1"].ToString());
                    U6_2 = strGL(dr["U6_2"].ToString());
                    U6_3 = dr["U6_3"].ToString().Replace("'", "''");
                    // U6_ID is passed through NumLiteral in the insert below, so it is left
                    // unescaped.
                    U6_ID = dr["U6_ID"].ToString();
     

                    try
                    {

                        // Four quoted text values and one numeric ID; any exception from building
                        // or running it adds to ERR.
                        tsql = "insert into P_QZ_U6(U6_1,U6_2,U6_3,U1_1,U6_ID) " + "values('" + U6_1 + "','" + U6_2 + "','" + U6_3 + "','" + U1_1 + "'," + NumLiteral(U6_ID) + ")";
                       
                        pnx.WriteMdb(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // End of the batch.
            cnn.Close();



        }

        /// <summary>
        /// Copies P_QZ_U6 from the Access database into SQL Server, keeping U6_ID through identity
        /// insert.
        /// </summary>
        private void U6_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U6";
                pnx.WriteSql(tsql);

                // OFF_SQL, then identity insert for P_QZ_U6, and only on the first call.
                OFF_SQL();
                try
                {
                    tsql = "set identity_insert P_QZ_U6 on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }

            }
             String U6_1; String U6_2; String U6_3; 
            String U1_1;  string U6_ID; 

            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());

            tsql = "select count(*) as c from P_QZ_U6";
            // Total rows in the Access source.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U6";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // Rows below Begin were handled earlier and are read past.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Begin counts rows consumed, so failed rows are not read again.
                    Begin++;

                 

                    U6_ID = dr["U6_ID"].ToString();


                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    // Same per-field handling as the opposite direction: strGL for U6_1 and U6_2,
                    // quote doubling for the rest.
                    U6_1 = strGL(dr["U6_1"].ToString());
                    U6_2 = strGL(dr["U6_2"].ToString());
                    U6_3 = dr["U6_3"].ToString().Replace("'", "''");
                  
                    try
                    {

                        // A non-numeric U6_ID throws in NumLiteral and the row is counted in ERR.
                        tsql = "insert into P_QZ_U6(U6_1,U6_2,U6_3,U1_1,U6_ID) " + "values('" + U6_1 + "','" + U6_2 + "','" + U6_3 + "','" + U1_1 + "'," + NumLiteral(U6_ID) + ")";
                        

                        pnx.WriteSql(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Releases the Access connection for this batch.
            cnn.Close();



        }
        
        /// <summary>
        /// Copies P_QZ_U5 from SQL Server to the Access database, 100 rows per call at most.
        /// </summary>
        private void U5_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U5";
                // Clears the Access target on the first call.
                pnx.WriteMdb(tsql);

            }
              String U5_1; String U5_2; String U5_3; 
            String U1_1;  string U5_ID;

            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            tsql = "select count(*) as c from P_QZ_U5";
            // Source total, read from SQL Server.
            AllDB = Convert.ToInt32(pnx.GetSqlMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U5";
            cnn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(tsql, cnn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

            // Forward-only skip to the resume point.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Begin advances even when the insert below fails.
                    Begin++;
                    U5_1 = dr["U5_1"].ToString().Replace("'", "''");
                    U5_2 = dr["U5_2"].ToString().Replace("'", "''");

                    U5_3 = dr["U5_3"].ToString().Replace("'","''");
                   
                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    // U5_ID is numeric and checked by NumLiteral, so it is not quote-doubled.
                    U5_ID = dr["U5_ID"].ToString();
     

                    try
                    {

                        // Only U5_ID is unquoted; the three U5 fields and U1_1 are quoted text.
                        tsql = "insert into P_QZ_U5(U5_1,U5_2,U5_3,U1_1,U5_ID) " + "values('" + U5_1 + "','" + U5_2 + "','" + U5_3 + "','" + U1_1 + "'," + NumLiteral(U5_ID) + ")";
                       
                        pnx.WriteMdb(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Closes the reader's connection; the next call reopens and skips again.
            cnn.Close();



        }

        /// <summary>
        /// Copies P_QZ_U5 from the Access database into SQL Server, preserving U5_ID.
        /// </summary>
        private void U5_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U5";
                pnx.WriteSql(tsql);

                // Runs OFF_SQL and enables identity insert once, at the start of a run.
                OFF_SQL();
                try
                {
                    tsql = "set identity_insert P_QZ_U5 on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }

            }
             String U5_1; String U5_2; String U5_3; 
            String U1_1;  string U5_ID; 

            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            tsql = "select count(*) as c from P_QZ_U5";
            // Total rows in the Access source for this table.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U5";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // Reads past the rows already copied.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Rows consumed are counted whether they succeed or fail.
                    Begin++;
                    U5_1 = dr["U5_1"].ToString().Replace("'", "''");
                    U5_2 = dr["U5_2"].ToString().Replace("'", "''");

                    U5_3 = dr["U5_3"].ToString().Replace("'", "''");
                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    U5_ID = dr["U5_ID"].ToString();


                    try
                    {

                        // Non-numeric U5_ID makes NumLiteral throw here and the row adds to ERR.
                        tsql = "insert into P_QZ_U5(U5_1,U5_2,U5_3,U1_1,U5_ID) " + "values('" + U5_1 + "','" + U5_2 + "','" + U5_3 + "','" + U1_1 + "'," + NumLiteral(U5_ID) + ")";
                        
                        pnx.WriteSql(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Ends the batch.
            cnn.Close();



        }


        /// <summary>
        /// Copies P_QZ_U4 from SQL Server to the Access database; it differs from the others by
        /// carrying a numeric SubID as well as the ID.
        /// </summary>
        private void U4_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U4";
                // Clears the Access target on the first call only.
                pnx.WriteMdb(tsql);

            }
             String U4_1; String U4_2; 
            String U1_1; string SubID; string U4_ID;

            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            tsql = "select count(*) as c from P_QZ_U4";
            // Source total from SQL Server.
            AllDB = Convert.ToInt32(pnx.GetSqlMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U4 ";
            cnn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(tsql, cnn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

            // Forward-only skip to the resume point.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Begin increases before the insert attempt.
                    Begin++;
                    U4_ID = dr["U4_ID"].ToString();
                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    // SubID is not quote-doubled because the insert writes it unquoted through
                    // NumLiteral; an empty or text SubID therefore fails the whole row.
                    SubID = dr["SubID"].ToString();

                    U4_1 = dr["U4_1"].ToString().Replace("'", "''");
                    U4_2 = dr["U4_2"].ToString().Replace("'", "''");
                    try
                    {

                        // Two numeric values, SubID and U4_ID, each validated by NumLiteral; the
                        // first that fails throws and the row counts in ERR.
                        tsql = "insert into P_QZ_U4(U4_1,U4_2,SubID,U1_1,U4_ID) " + "values('" + U4_1 + "','" + U4_2 + "'," + NumLiteral(SubID) + ",'" + U1_1 + "'," + NumLiteral(U4_ID) + ")";
                        pnx.WriteMdb(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Closes the SQL Server connection for this batch.
            cnn.Close();



        }

        /// <summary>
        /// Copies P_QZ_U4 from the Access database into SQL Server, with explicit U4_ID values and
        /// a numeric SubID.
        /// </summary>
        private void U4_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U4";
                pnx.WriteSql(tsql);

                // First call only: OFF_SQL, then identity insert for P_QZ_U4, with failures of the
                // SET statement ignored.
                OFF_SQL();
                try
                {
                    tsql = "set identity_insert P_QZ_U4 on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }

            }
             String U4_1; String U4_2; 
            String U1_1; string SubID; string U4_ID;

            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            tsql = "select count(*) as c from P_QZ_U4";
            // Total rows in the Access source.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U4 ";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // Rows before Begin are read and discarded.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    Begin++;
                    U4_ID = dr["U4_ID"].ToString();
                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    // Left unescaped because NumLiteral checks it as a number in the insert.
                    SubID = dr["SubID"].ToString();

                    U4_1 = dr["U4_1"].ToString().Replace("'", "''");
                    U4_2 = dr["U4_2"].ToString().Replace("'", "''");
                    try
                    {

                        // Either a non-numeric SubID or U4_ID makes the row fail into ERR.
                        tsql = "insert into P_QZ_U4(U4_1,U4_2,SubID,U1_1,U4_ID) " + "values('" + U4_1 + "','" + U4_2 + "'," + NumLiteral(SubID) + ",'" + U1_1 + "'," + NumLiteral(U4_ID) + ")";
                        pnx.WriteSql(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Ends the batch.
            cnn.Close();

        }

        /// <summary>
        /// Copies P_QZ_MB from SQL Server to the Access database; its five M1 text columns are
        /// quoted and MB_ID is numeric.
        /// </summary>
        private void MB_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;


            if (Begin < 1)
            {
                tsql = "delete from P_QZ_MB";
                // Clears the Access table on the first call.
                pnx.WriteMdb(tsql);

            }
             String M1_1; String M1_2; String M1_3; String M1_4; String M1_5;
            string MB_ID;

            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            tsql = "select count(*) as c from P_QZ_MB";
            // Total rows in the SQL Server source.
            AllDB = Convert.ToInt32(pnx.GetSqlMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_MB";
            cnn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(tsql, cnn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

            // Skip to the resume point.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Counted before the insert so failures are not retried.
                    Begin++;
                    MB_ID = dr["MB_ID"].ToString();
                    M1_1 = dr["M1_1"].ToString().Replace("'", "''");
                    M1_2 = dr["M1_2"].ToString().Replace("'", "''");

                    M1_3 = dr["M1_3"].ToString().Replace("'", "''");
                    M1_4 = dr["M1_4"].ToString().Replace("'", "''");
                    M1_5 = dr["M1_5"].ToString().Replace("'","''");
                    try
                    {

                        // MB_ID is the only unquoted value and is validated by NumLiteral.
                        tsql = "insert into P_QZ_MB(M1_1,M1_2,M1_3,M1_4,M1_5,MB_ID) " + "values('" + M1_1 + "','" + M1_2 + "','" + M1_3 + "','" + M1_4 + "','" + M1_5 + "'," + NumLiteral(MB_ID) + ")";
                        pnx.WriteMdb(tsql);

                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Closes the SQL Server connection.
            cnn.Close();



        }

        /// <summary>
        /// Copies P_QZ_MB from the Access database into SQL Server, keeping MB_ID through identity
        /// insert.
        /// </summary>
        private void MB_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_MB";
                pnx.WriteSql(tsql);

                // OFF_SQL and identity insert on P_QZ_MB happen only when a run starts.
                OFF_SQL();
                try
                {
                    tsql = "set identity_insert P_QZ_MB on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }
            }
             String M1_1; String M1_2; String M1_3; String M1_4; String M1_5;
            string MB_ID;


            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            tsql = "select count(*) as c from P_QZ_MB";
            // Total from the Access source.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_MB";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // Forward-only skip past rows from earlier calls.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Begin tracks rows consumed, not rows written.
                    Begin++;
                    MB_ID = dr["MB_ID"].ToString();
                    M1_1 = dr["M1_1"].ToString().Replace("'", "''");
                    M1_2 = dr["M1_2"].ToString().Replace("'", "''");

                    M1_3 = dr["M1_3"].ToString().Replace("'", "''");
                    M1_4 = dr["M1_4"].ToString().Replace("'", "''");
                    M1_5 = dr["M1_5"].ToString().Replace("'", "''");
                    try
                    {

                        // A non-numeric MB_ID throws in NumLiteral and adds to ERR.
                        tsql = "insert into P_QZ_MB(M1_1,M1_2,M1_3,M1_4,M1_5,MB_ID) " + "values('" + M1_1 + "','" + M1_2 + "','" + M1_3 + "','" + M1_4 + "','" + M1_5 + "'," + NumLiteral(MB_ID) + ")";
                        pnx.WriteSql(tsql);
                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Ends the batch.
            cnn.Close();



        }

 
        /// <summary>
        /// Copies P_QZ_U3 from SQL Server to the Access database: three quoted text columns and a
        /// numeric U3_ID.
        /// </summary>
        private void U3_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U3";
                // Clears the Access target only at the start of a run.
                pnx.WriteMdb(tsql);

            }
             String U3_1; String U3_2; 
            String U1_1;   string U3_ID;

            System.Data.SqlClient.SqlConnection cnn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            tsql = "select count(*) as c from P_QZ_U3";
            // Source total from SQL Server.
            AllDB = Convert.ToInt32(pnx.GetSqlMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U3";
            cnn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(tsql, cnn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

            // Skips rows handled by earlier calls.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Advances before the insert is attempted.
                    Begin++;
                    U3_ID = dr["U3_ID"].ToString();
                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    U3_1 = dr["U3_1"].ToString().Replace("'", "''");

                    U3_2 = dr["U3_2"].ToString().Replace("'", "''");
                  

                    try
                    {

                        // U3_ID is written unquoted after NumLiteral accepts it.
                        tsql = "insert into P_QZ_U3(U1_1,U3_1,U3_2,U3_ID) " + "values('" + U1_1 + "','" + U3_1 + "','" + U3_2 + "'," + NumLiteral(U3_ID) + ")";
                        pnx.WriteMdb(tsql);

                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Closes the SQL Server connection.
            cnn.Close();



        }

        /// <summary>
        /// Copies P_QZ_U3 from the Access database into SQL Server, preserving U3_ID.
        /// </summary>
        private void U3_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string tsql;
            if (Begin < 1)
            {
                tsql = "delete from P_QZ_U3";
                pnx.WriteSql(tsql);

                // OFF_SQL and identity insert for P_QZ_U3 on the first call only.
                OFF_SQL();
                try
                {
                    tsql = "set identity_insert P_QZ_U3 on";
                    pnx.WriteSql(tsql);
                }
                catch (Exception) { }

            }
             String U3_1; String U3_2; 
            String U1_1;   string U3_ID;

            System.Data.OleDb.OleDbConnection cnn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            tsql = "select count(*) as c from P_QZ_U3";
            // Total from the Access source.
            AllDB = Convert.ToInt32(pnx.GetMdbMax(tsql));
            if (Begin >= AllDB)
            {
                return;
            }

            tsql = "select * from P_QZ_U3";
            cnn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(tsql, cnn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

            // Rows before Begin are read and dropped.
            for (int i = 0; i < Begin; i++)
            {
                dr.Read();
            }

            for (int i = 0; i < 100; i++)
            {
                if (dr.Read())
                {
                    // Rows consumed are counted even if their insert fails.
                    Begin++;
                    U3_ID = dr["U3_ID"].ToString();
                    U1_1 = dr["U1_1"].ToString().Replace("'", "''");
                    U3_1 = dr["U3_1"].ToString().Replace("'", "''");

                    U3_2 = dr["U3_2"].ToString().Replace("'", "''");
                  

                    try
                    {

                        // A non-numeric U3_ID throws in NumLiteral and the row counts in ERR.
                        tsql = "insert into P_QZ_U3(U1_1,U3_1,U3_2,U3_ID) " + "values('" + U1_1 + "','" + U3_1 + "','" + U3_2 + "'," + NumLiteral(U3_ID) + ")";
                        pnx.WriteSql(tsql);

                        Max++;

                    }
                    catch (Exception) { ERR++; }
                }
            }
            // Ends the batch.
            cnn.Close();



        }


        /// <summary>
        /// Validates text that the copy methods paste into SQL without quotes, returning it
        /// unchanged only when it parses as a decimal number.
        /// </summary>
        private static string NumLiteral(string value)
        {
            decimal number;
            // NumberStyles.Float with the invariant culture accepts a sign, a period as decimal
            // point and an exponent, but no thousands separator: 42 and -3.5 pass, 12,5 fails, and
            // a database NULL, which ToString turns into empty text, fails too.
            if (!decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                // The exception carries the rejected text as its message; each caller catches it
                // and counts the row in ERR.
                throw new FormatException(value);
            }
            // The original text is returned rather than the parsed number, so 1e3 is written as
            // 1e3, not 1000.
            return value;
        }

        #endregion

    }
}
