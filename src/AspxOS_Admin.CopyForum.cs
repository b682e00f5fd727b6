using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        // B10
        void B10_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B10";
                pnx.WriteMdb(SQL);
            }
            string B10_1, B10_2, B10_3, B10_4, B10_5, B10_6, B10_ID;
            SqlConnection Conn = new SqlConnection(pnx.MySQL());
            SQL = "select count(*) as c from P_QZ_B10";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetSqlMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B10";
            Conn.Open();
            SqlCommand cmd = new SqlCommand(SQL, Conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B10_1 = sdr["B10_1"].ToString();
                    B10_2 = sdr["B10_2"].ToString().Replace("'", "''");
                    B10_3 = sdr["B10_3"].ToString().Replace("'", "''");
                    B10_4 = sdr["B10_4"].ToString();
                    B10_5 = sdr["B10_5"].ToString();
                    B10_6 = sdr["B10_6"].ToString();
                    B10_ID = sdr["B10_ID"].ToString();
                    try {
                        SQL = "insert into P_QZ_B10(B10_1,B10_2,B10_3,B10_4,B10_5,B10_6,B10_ID) values(" + B10_1 + ",'" + B10_2 + "','" + B10_3 + "',"+ B10_4 + "," + B10_5 + "," + B10_6 + "," + B10_ID + ")";
                        pnx.WriteMdb(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B10 参数：操作条数
        void B10_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B10";
                pnx.WriteSql(SQL);
                OFF_SQL();
                try { SQL = "set identity_insert P_QZ_B10 on"; pnx.WriteSql(SQL); }
                catch (System.Exception) { }
            }
            string B10_1, B10_2, B10_3, B10_4, B10_5, B10_6, B10_ID;
            OleDbConnection Conn = new OleDbConnection(pnx.MyMDB());
            SQL = "select count(*) as c from P_QZ_B10";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetMdbMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B10";
            Conn.Open();
            OleDbCommand cmd = new OleDbCommand(SQL, Conn);
            OleDbDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B10_1 = sdr["B10_1"].ToString();
                    B10_2 = sdr["B10_2"].ToString().Replace("'", "''");
                    B10_3 = sdr["B10_3"].ToString().Replace("'", "''");
                    B10_4 = sdr["B10_4"].ToString();
                    B10_5 = sdr["B10_5"].ToString();
                    B10_6 = sdr["B10_6"].ToString();
                    B10_ID = sdr["B10_ID"].ToString();
                    try {
                        SQL = "insert into P_QZ_B10(B10_1,B10_2,B10_3,B10_4,B10_5,B10_6,B10_ID) values(" + B10_1 + ",'" + B10_2 + "','" + B10_3 + "'," + B10_4 + "," + B10_5 + "," + B10_6 + "," + B10_ID + ")";
                        pnx.WriteSql(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B9
        void B9_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B9";
                pnx.WriteMdb(SQL);
            }
            string B9_1, B9_2, B9_3, B9_4, B9_5, U1_1, B9_ID;
            SqlConnection Conn = new SqlConnection(pnx.MySQL());
            SQL = "select count(*) as c from P_QZ_B9";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetSqlMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B9";
            Conn.Open();
            SqlCommand cmd = new SqlCommand(SQL, Conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B9_1 = sdr["B9_1"].ToString().Replace("'", "''");
                    B9_2 = sdr["B9_2"].ToString().Replace("'", "''");
                    B9_3 = sdr["B9_3"].ToString().Replace("'", "''");
                    B9_4 = sdr["B9_4"].ToString().Replace("'", "''");
                    B9_5 = sdr["B9_5"].ToString().Replace("'", "''");
                    U1_1 = sdr["U1_1"].ToString().Replace("'", "''");
                    B9_ID = sdr["B9_ID"].ToString();
                    try {
                        SQL = "insert into P_QZ_B9(B9_1,B9_2,B9_3,B9_4,B9_5,U1_1,B9_ID) values('" + B9_1 + "','" + B9_2 + "','" + B9_3 + "','" + B9_4 + "','" + B9_5 + "','" + U1_1 + "'," + B9_ID + ")";
                        pnx.WriteMdb(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B9 参数：操作条数
        void B9_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B9";
                pnx.WriteSql(SQL);
                OFF_SQL();
                try { SQL = "set identity_insert P_QZ_B9 on"; pnx.WriteSql(SQL); }
                catch (System.Exception) { }
            }
            string B9_1, B9_2, B9_3, B9_4, B9_5, U1_1, B9_ID;
            OleDbConnection Conn = new OleDbConnection(pnx.MyMDB());
            SQL = "select count(*) as c from P_QZ_B9";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetMdbMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B9";
            Conn.Open();
            OleDbCommand cmd = new OleDbCommand(SQL, Conn);
            OleDbDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B9_1 = sdr["B9_1"].ToString().Replace("'", "''");
                    B9_2 = sdr["B9_2"].ToString().Replace("'", "''");
                    B9_3 = sdr["B9_3"].ToString().Replace("'", "''");
                    B9_4 = sdr["B9_4"].ToString().Replace("'", "''");
                    B9_5 = sdr["B9_5"].ToString().Replace("'", "''");
                    U1_1 = sdr["U1_1"].ToString().Replace("'", "''");
                    B9_ID = sdr["B9_ID"].ToString();
                    try {
                        SQL = "insert into P_QZ_B9(B9_1,B9_2,B9_3,B9_4,B9_5,U1_1,B9_ID) values('" + B9_1 + "','" + B9_2 + "','" + B9_3 + "','" + B9_4 + "','" + B9_5 + "','" + U1_1 + "'," + B9_ID + ")";
                        pnx.WriteSql(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B6
        void B6_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B6";
                pnx.WriteMdb(SQL);
            }
            string B6_1, B6_2, B6_3, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_11, B6_12, B6_13, B6_14, B6_15, B6_16
                , B6_17, B6_18, B6_19, B6_20, B6_21, U1_1, U1_1_2, SubID, B6_ID, B1_ID, B6_3_2;
            SqlConnection Conn = new SqlConnection(pnx.MySQL());
            SQL = "select count(*) as c from P_QZ_B6";      //总条数
            SqlCommand cmd;
            SqlDataReader sdr;
            if (Session["AllDB"] != null) { 
                string S3 = Session["AllDB"].ToString();
                if (S3 != "") AllDB = System.Convert.ToInt32(Session["AllDB"].ToString());
            }
            if(AllDB<1) AllDB = System.Convert.ToInt32(pnx.GetSqlMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B6";
            Conn.Open();
            cmd = new SqlCommand(SQL, Conn);
            sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B6_1 = sdr["B6_1"].ToString().Replace("'", "''");
                    B6_2 = sdr["B6_2"].ToString().Replace("'", "''");
                    B6_3 = sdr["B6_3"].ToString();
                    B6_4 = sdr["B6_4"].ToString().Replace("'", "''");
                    B6_5 = sdr["B6_5"].ToString().Replace("'", "''");
                    B6_6 = sdr["B6_6"].ToString().Replace("'", "''");
                    B6_7 = sdr["B6_7"].ToString().Replace("'", "''");
                    B6_8 = sdr["B6_8"].ToString().Replace("'", "''");
                    B6_9 = sdr["B6_9"].ToString().Replace("'", "''");
                    B6_10 = sdr["B6_10"].ToString().Replace("'", "''");
                    B6_11 = sdr["B6_11"].ToString().Replace("'", "''");
                    B6_12 = sdr["B6_12"].ToString();
                    B6_13 = sdr["B6_13"].ToString().Replace("'", "''");
                    B6_14 = sdr["B6_14"].ToString().Replace("'", "''");
                    B6_15 = sdr["B6_15"].ToString().Replace("'", "''");
                    B6_16 = sdr["B6_16"].ToString().Replace("'", "''");
                    B6_17 = sdr["B6_17"].ToString();
                    B6_18 = sdr["B6_18"].ToString().Replace("'", "''");
                    B6_19 = sdr["B6_19"].ToString().Replace("'", "''");
                    B6_20 = sdr["B6_20"].ToString().Replace("'", "''");
                    B6_21 = sdr["B6_21"].ToString().Replace("'", "''");
                    U1_1 = sdr["U1_1"].ToString().Replace("'", "''");
                    U1_1_2 = sdr["U1_1_2"].ToString().Replace("'", "''");
                    SubID = sdr["SubID"].ToString();
                    B6_ID = sdr["B6_ID"].ToString();
                    B1_ID = sdr["B1_ID"].ToString();
                    B6_3_2 = sdr["B6_3_2"].ToString();
                    if (B6_2 == "") B6_2 = B6_1;
                    if (B6_8 == "") {
                        DateTime Date1 = System.DateTime.Now;
                        Date1 = Date1.AddDays(-1);
                        B6_8 = Date1.ToString();
                    }
                    if (B6_12 == "") B6_12 = "0";
                    try {
                        SQL = "insert into P_QZ_B6(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID"
                        + ",U1_1,U1_1_2,B6_ID) values('" + B6_1 + "','" + B6_2 + "'," + B6_3 + ",'" + B6_4 + "','" + B6_5 + "','" + B6_6 + "','" + B6_7 + "','" + B6_8 + "','" + B6_9
                        + "','" + B6_10 + "','" + B6_11 + "'," + B6_12 + ",'" + B6_13 + "','" + B6_14 + "','" + B6_15 + "','" + B6_16 + "'," + B6_17 + ",'" + B6_18 + "','" + B6_19 + "','" + B6_20 + "','" + B6_21 + "'," + B6_3_2 + "," + SubID + "," + B1_ID
                        + ",'" + U1_1 + "','" + U1_1_2 + "'," + B6_ID + ")";
                        pnx.WriteMdb(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B6 参数：操作条数
        void B6_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B6";
                pnx.WriteSql(SQL);
                OFF_SQL();
                try { SQL = "set identity_insert P_QZ_B6 on"; pnx.WriteSql(SQL); }
                catch (System.Exception) { }
            }
            string B6_1, B6_2, B6_3, B6_4, B6_5, B6_6, B6_7, B6_8, B6_9, B6_10, B6_11, B6_12, B6_13, B6_14, B6_15, B6_16
                , B6_17, B6_18, B6_19, B6_20, B6_21, U1_1, U1_1_2, SubID, B6_ID, B1_ID, B6_3_2;
            OleDbConnection Conn = new OleDbConnection(pnx.MyMDB());
            SQL = "select count(*) as c from P_QZ_B6";      //总条数
            OleDbCommand cmd;
            OleDbDataReader sdr;
            if (Session["AllDB"] != null)
            {
                string S3 = Session["AllDB"].ToString();
                if (S3 != "") AllDB = System.Convert.ToInt32(Session["AllDB"].ToString());
            }
            if (AllDB < 1) AllDB = System.Convert.ToInt32(pnx.GetMdbMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B6";
            Conn.Open();
            cmd = new OleDbCommand(SQL, Conn);
            sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B6_1 = sdr["B6_1"].ToString().Replace("'", "''");
                    B6_2 = sdr["B6_2"].ToString().Replace("'", "''");
                    B6_3 = sdr["B6_3"].ToString();
                    B6_4 = sdr["B6_4"].ToString().Replace("'", "''");
                    B6_5 = sdr["B6_5"].ToString().Replace("'", "''");
                    B6_6 = sdr["B6_6"].ToString().Replace("'", "''");
                    B6_7 = sdr["B6_7"].ToString().Replace("'", "''");
                    B6_8 = sdr["B6_8"].ToString().Replace("'", "''");
                    B6_9 = sdr["B6_9"].ToString().Replace("'", "''");
                    B6_10 = sdr["B6_10"].ToString().Replace("'", "''");
                    B6_11 = sdr["B6_11"].ToString().Replace("'", "''");
                    B6_12 = sdr["B6_12"].ToString();
                    B6_13 = sdr["B6_13"].ToString().Replace("'", "''");
                    B6_14 = sdr["B6_14"].ToString().Replace("'", "''");
                    B6_15 = sdr["B6_15"].ToString().Replace("'", "''");
                    B6_16 = sdr["B6_16"].ToString().Replace("'", "''");
                    B6_17 = sdr["B6_17"].ToString();
                    B6_18 = sdr["B6_18"].ToString().Replace("'", "''");
                    B6_19 = sdr["B6_19"].ToString().Replace("'", "''");
                    B6_20 = sdr["B6_20"].ToString().Replace("'", "''");
                    B6_21 = sdr["B6_21"].ToString().Replace("'", "''");
                    U1_1 = sdr["U1_1"].ToString().Replace("'", "''");
                    U1_1_2 = sdr["U1_1_2"].ToString().Replace("'", "''");
                    SubID = sdr["SubID"].ToString();
                    B6_ID = sdr["B6_ID"].ToString();
                    B1_ID = sdr["B1_ID"].ToString();
                    B6_3_2 = sdr["B6_3_2"].ToString();
                    if (B6_2 == "") B6_2 = B6_1;
                    if (B6_8 == "") {
                        DateTime Date1 = System.DateTime.Now;
                        Date1 = Date1.AddDays(-1);
                        B6_8 = Date1.ToString();
                    }
                    if (B6_12 == "") B6_12 = "0";
                    try {
                        SQL = "insert into P_QZ_B6(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID"
                        + ",U1_1,U1_1_2,B6_ID) values('" + B6_1 + "','" + B6_2 + "'," + B6_3 + ",'" + B6_4 + "','" + B6_5 + "','" + B6_6 + "','" + B6_7 + "','" + B6_8 + "','" + B6_9
                        + "','" + B6_10 + "','" + B6_11 + "'," + B6_12 + ",'" + B6_13 + "','" + B6_14 + "','" + B6_15 + "','" + B6_16 + "'," + B6_17 + ",'" + B6_18 + "','" + B6_19 + "','" + B6_20 + "','" + B6_21 + "'," + B6_3_2 + "," + SubID + "," + B1_ID
                        + ",'" + U1_1 + "','" + U1_1_2 + "'," + B6_ID + ")";
                        pnx.WriteSql(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B5
        void B5_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B5";
                pnx.WriteMdb(SQL);
            }
            string B5_1, B6_ID, B5_ID;
            SqlConnection Conn = new SqlConnection(pnx.MySQL());
            SQL = "select count(*) as c from P_QZ_B5";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetSqlMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B5";
            Conn.Open();
            SqlCommand cmd = new SqlCommand(SQL, Conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B5_ID = sdr["B5_ID"].ToString();
                    B6_ID = sdr["B6_ID"].ToString();
                    B5_1 = sdr["B5_1"].ToString().Replace("'", "''");
                    try {
                        SQL = "insert into P_QZ_B5(B6_ID,B5_ID,B5_1) values(" + B6_ID + "," + B5_ID + ",'" + B5_1 + "')";
                        pnx.WriteMdb(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B5 参数：操作条数
        void B5_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B5";
                pnx.WriteSql(SQL);
                OFF_SQL();
                try { SQL = "set identity_insert P_QZ_B5 on"; pnx.WriteSql(SQL); }
                catch (System.Exception) { }
            }
            string B5_1, B6_ID, B5_ID;
            OleDbConnection Conn = new OleDbConnection(pnx.MyMDB());
            SQL = "select count(*) as c from P_QZ_B5";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetMdbMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B5";
            Conn.Open();
            OleDbCommand cmd = new OleDbCommand(SQL, Conn);
            OleDbDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B5_ID = sdr["B5_ID"].ToString();
                    B6_ID = sdr["B6_ID"].ToString();
                    B5_1 = sdr["B5_1"].ToString().Replace("'", "''");
                    try {
                        SQL = "insert into P_QZ_B5(B6_ID,B5_ID,B5_1) values(" + B6_ID + "," + B5_ID + ",'" + B5_1 + "')";
                        pnx.WriteSql(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B4
        void B4_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B4";
                pnx.WriteMdb(SQL);
            }
            string B4_1, B4_2, B4_3;
            SqlConnection Conn = new SqlConnection(pnx.MySQL());
            SQL = "select count(*) as c from P_QZ_B4";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetSqlMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B4";
            Conn.Open();
            SqlCommand cmd = new SqlCommand(SQL, Conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B4_2 = sdr["U1_1"].ToString().Replace("'", "''");
                    B4_1 = sdr["B1_ID"].ToString().Replace("'", "''");
                    B4_3 = sdr["B4_ID"].ToString();
                    try {
                        SQL = "insert into P_QZ_B4(U1_1,B1_ID,B4_ID) values('" + B4_2 + "','" + B4_1 + "'," + B4_3 + ")";
                        pnx.WriteMdb(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B4 参数：操作条数
        void B4_MDB_To_SQL(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_B4";
                pnx.WriteSql(SQL);
                OFF_SQL();
                try { SQL = "set identity_insert P_QZ_B4 on"; pnx.WriteSql(SQL); }
                catch (System.Exception) { }
            }
            string B4_1, B4_2, B4_3;
            OleDbConnection Conn = new OleDbConnection(pnx.MyMDB());
            SQL = "select count(*) as c from P_QZ_B4";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetMdbMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B4";
            Conn.Open();
            OleDbCommand cmd = new OleDbCommand(SQL, Conn);
            OleDbDataReader sdr = cmd.ExecuteReader();
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B4_3 = sdr["B4_ID"].ToString();
                    B4_2 = sdr["U1_1"].ToString().Replace("'", "''");
                    B4_1 = sdr["B1_ID"].ToString().Replace("'", "''");
                    try {
                        SQL = "insert into P_QZ_B4(U1_1,B1_ID,B4_ID) values('" + B4_2 + "','" + B4_1 + "'," + B4_3 + ")";
                        pnx.WriteSql(SQL);
                        Max += 1;
                    }
                    catch (System.Exception) { ERR += 1; }
                }
            }
            Conn.Close();
        }

        // B1
        void B1_SQL_To_MDB(ref int Begin, ref int AllDB, ref int ERR, ref int Max)
        {
            string SQL = "";
            if (Begin < 1)
            {
                SQL = "delete from P_QZ_BT1"; pnx.WriteMdb(SQL);
                SQL = "delete from P_QZ_B1"; pnx.WriteMdb(SQL);
            }
            string B1_1, B1_2, B1_3, B1_4, B1_5, SubID, B1_ID, B6_ID;
            SqlConnection Conn = new SqlConnection(pnx.MySQL());
            SQL = "select count(*) as c from P_QZ_B1";      //总条数
            AllDB = System.Convert.ToInt32(pnx.GetSqlMax(SQL));
            if (Begin >= AllDB) return;
            SQL = "select * from P_QZ_B1";
            Conn.Open();
            SqlCommand cmd = new SqlCommand(SQL, Conn);
            SqlDataReader sdr = cmd.ExecuteReader();
            SqlConnection Conn1 = new SqlConnection(pnx.MySQL());
            SqlCommand cmd1;
            SqlDataReader sdr1;
            for (int i = 0; i < Begin; i++) { sdr.Read(); }
            for (int j = 0; j < 100; j++) {
                if (sdr.Read()) {
                    Begin += 1;
                    B1_1 = sdr["B1_1"].ToString().Replace("'", "''");
                    B1_2 = sdr["B1_2"].ToString();
                    B1_3 = sdr["B1_3"].ToString().Replace("'", "''");
                    B1_4 = sdr["B1_4"].ToString().Replace("'", "''");
                    B1_5 = sdr["B1_5"].ToString().Replace("'", "''");
                    B1_ID = sdr["B1_ID"].ToString();
                    SubID = sdr["SubID"].ToString();
                    try {
                        SQL = "insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID,B1_ID) values('" + B1_1 + "'," + B1_2 + ",'" + B1_3 + "','" + B1_4 + "','" + B1_5 + "'," + SubID + "," + B1_ID + ")";
                        pnx.WriteMdb(SQL);
                        Max += 1;
                        //继续转换BT1
                        SQL = "select * from P_QZ_BT1 where B1_ID=@B1_ID";
                        Conn1.Open();
                        cmd1 = new SqlCommand(SQL, Conn1);
                        cmd1.Parameters.AddWithValue("@B1_ID", B1_ID);
                        sdr1 = cmd1.ExecuteReader();
                        while (sdr1.Read()) {
                            B6_ID = sdr1["BT1_ID"].ToString();
                            B1_1 = sdr1["BT1_1"].ToString().Replace("'", "''");
                            B1_2 = sdr1["BT1_2"].ToString().Replace("'", "''");
                            B1_3 = sdr1["BT1_3"].ToString().Replace("'", "''");
                            try {
                                SQL = "insert into P_QZ_BT1(BT1_1,BT1_2,BT1_3,BT1_ID,B1_ID) values('" + B1_1 + "','" + B1_2 + "','" + B1_3 + "'," + B6_ID + "," + B1_ID + ")";
                                pnx.WriteMdb(SQL);
                                Max += 1;
                            }
                            catch (System.Exception) { ERR += 1; }//错误的记录条数
                        }
                        Conn1.Close();
                    }
                    catch (System.Exception) { ERR += 1; }//错误的记录条数
                }
            }
            Conn.Close();
        }
    }
}
