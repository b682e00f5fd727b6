using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
using System.Data.SqlClient;
using System.Text;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        private void User_SQL_To_MDB(ref int Begin,ref int AllDB,ref int ERR,ref int Max)
        {
            string sql="";
            if(Begin<1)
            {
            sql="delete from P_QZ_U1";
            pnx.WriteMdb(sql);
            }
            SqlConnection myConn = new SqlConnection(pnx.MySQL());
            sql="select count(*) as c from P_QZ_U1";
            AllDB=System.Convert.ToInt32(pnx.GetSqlMax(sql));
            if(Begin>=AllDB) return;
            sql="select * from P_QZ_U1";
            myConn.Open();
            SqlCommand myCmd = new SqlCommand(sql, myConn);
            SqlDataReader Myrs = myCmd.ExecuteReader();
            for(int i=0;i<Begin;i++)
                Myrs.Read();
            for(int i=0;i<100;i++)
            if(Myrs.Read())
            {
             Begin=Begin+1;
             string U1_ID   = Myrs["U1_ID"].ToString().Replace("'","''");
             string U1_1 = Myrs["U1_1"].ToString().Replace("'","''");
             string U1_2     = Myrs["U1_2"].ToString().Replace("'","''");
             string U1_3    = Myrs["U1_3"].ToString().Replace("'","''");
             string U1_4    = Myrs["U1_4"].ToString().Replace("'","''");
             string U1_5    = Myrs["U1_5"].ToString().Replace("'","''");
             string U1_6    = Myrs["U1_6"].ToString().Replace("'","''");
             string U1_7    = Myrs["U1_7"].ToString().Replace("'","''");
             string U1_8    = Myrs["U1_8"].ToString().Replace("'","''");
             string U1_9    = Myrs["U1_9"].ToString().Replace("'","''");
             string U1_10    = Myrs["U1_10"].ToString().Replace("'","''");
             string U1_11    = Myrs["U1_11"].ToString().Replace("'","''");
             string U1_12    = Myrs["U1_12"].ToString().Replace("'","''");
             string U1_13    = Myrs["U1_13"].ToString().Replace("'","''");
             string U1_14    = Myrs["U1_14"].ToString().Replace("'","''");
             string U1_15    = Myrs["U1_15"].ToString().Replace("'","''");
             string U1_16    = Myrs["U1_16"].ToString().Replace("'","''");
             string U1_17    = Myrs["U1_17"].ToString().Replace("'","''");
             string U1_18    = Myrs["U1_18"].ToString().Replace("'","''");
             string U1_19    = Myrs["U1_19"].ToString().Replace("'","''");
             string U1_20    = Myrs["U1_20"].ToString().Replace("'","''");
             string U1_21    = Myrs["U1_21"].ToString().Replace("'","''");
             string U1_22    = Myrs["U1_22"].ToString().Replace("'","''");
             string U1_23    = Myrs["U1_23"].ToString().Replace("'","''");
             string U1_24    = Myrs["U1_24"].ToString().Replace("'","''");
             string U1_25    = Myrs["U1_25"].ToString().Replace("'","''");
             string U1_26    = Myrs["U1_26"].ToString().Replace("'","''");
             string U1_27    = Myrs["U1_27"].ToString().Replace("'","''");
             string U1_28    = Myrs["U1_28"].ToString().Replace("'","''");
             string U1_29    = Myrs["U1_29"].ToString().Replace("'","''");
             string U1_30    = Myrs["U1_30"].ToString().Replace("'","''");
             string U1_31    = Myrs["U1_31"].ToString().Replace("'","''");

             try{
                sql="insert into P_QZ_U1(U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,"+
                    "U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) values("+
                 U1_ID+",'"+U1_1+"','"+U1_2+"','"+U1_3+"','"+U1_4+"','"+U1_5+"','"+U1_6+"','"+U1_7+"','"+U1_8+"','"+U1_9+"','"+U1_10+"','"+U1_11+"','"+U1_12+"','"+U1_13+"',"+U1_14+","+U1_15+","+
                 U1_16+","+U1_17+","+U1_18+","+U1_19+",'"+U1_20+"','"+U1_21+"','"+U1_22+"','"+U1_23+"',"+U1_24+",'"+U1_25+"',"+U1_26+","+U1_27+","+U1_28+","+U1_29+","+U1_30+","+U1_31+")";

                pnx.WriteMdb(sql);Max=Max+1;
                }catch(Exception err){ERR=ERR+1;}
            }
            myConn.Close();
        }
        private void User_MDB_To_SQL(ref int Begin,ref int AllDB,ref int ERR,ref int Max)
        {
            string sql="";
            if(Begin<1)
            {
            sql="delete from P_QZ_U1";
            pnx.WriteSql(sql);
            OFF_SQL();
            try{
                sql="set identity_insert P_QZ_U1 on";
                pnx.WriteSql(sql);
                }catch(Exception err){}
            }
            OleDbConnection myConn = new OleDbConnection(pnx.MyMDB());

            sql="select count(*) as c from P_QZ_U1";
            AllDB=System.Convert.ToInt32(pnx.GetMdbMax(sql));
            if(Begin>=AllDB) return;
            sql="select * from P_QZ_U1";
            myConn.Open();
            OleDbCommand myCmd = new OleDbCommand(sql, myConn);
            OleDbDataReader Myrs = myCmd.ExecuteReader();
            for(int i=0;i<Begin;i++)
                Myrs.Read();
            for(int i=0;i<100;i++)
            if(Myrs.Read())
            {
             Begin=Begin+1;
             string U1_ID   = Myrs["U1_ID"].ToString().Replace("'","''");
             string U1_1 = Myrs["U1_1"].ToString().Replace("'","''");
             string U1_2     = Myrs["U1_2"].ToString().Replace("'","''");
             string U1_3    = Myrs["U1_3"].ToString().Replace("'","''");
             string U1_4    = Myrs["U1_4"].ToString().Replace("'","''");
             string U1_5    = Myrs["U1_5"].ToString().Replace("'","''");
             string U1_6    = Myrs["U1_6"].ToString().Replace("'","''");
             string U1_7    = Myrs["U1_7"].ToString().Replace("'","''");
             string U1_8    = Myrs["U1_8"].ToString().Replace("'","''");
             string U1_9    = Myrs["U1_9"].ToString().Replace("'","''");
             string U1_10    = Myrs["U1_10"].ToString().Replace("'","''");
             string U1_11    = Myrs["U1_11"].ToString().Replace("'","''");
             string U1_12    = Myrs["U1_12"].ToString().Replace("'","''");
             string U1_13    = Myrs["U1_13"].ToString().Replace("'","''");
             string U1_14    = Myrs["U1_14"].ToString().Replace("'","''");
             string U1_15    = Myrs["U1_15"].ToString().Replace("'","''");
             string U1_16    = Myrs["U1_16"].ToString().Replace("'","''");
             string U1_17    = Myrs["U1_17"].ToString().Replace("'","''");
             string U1_18    = Myrs["U1_18"].ToString().Replace("'","''");
             string U1_19    = Myrs["U1_19"].ToString().Replace("'","''");
             string U1_20    = Myrs["U1_20"].ToString().Replace("'","''");
             string U1_21    = Myrs["U1_21"].ToString().Replace("'","''");
             string U1_22    = Myrs["U1_22"].ToString().Replace("'","''");
             string U1_23    = Myrs["U1_23"].ToString().Replace("'","''");
             string U1_24    = Myrs["U1_24"].ToString().Replace("'","''");
             string U1_25    = Myrs["U1_25"].ToString().Replace("'","''");
             string U1_26    = Myrs["U1_26"].ToString().Replace("'","''");
             string U1_27    = Myrs["U1_27"].ToString().Replace("'","''");
             string U1_28    = Myrs["U1_28"].ToString().Replace("'","''");
             string U1_29    = Myrs["U1_29"].ToString().Replace("'","''");
             string U1_30    = Myrs["U1_30"].ToString().Replace("'","''");
             string U1_31    = Myrs["U1_31"].ToString().Replace("'","''");

             try{
                sql="insert into P_QZ_U1(U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,"+
                    "U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) values("+
                 U1_ID+",'"+U1_1+"','"+U1_2+"','"+U1_3+"','"+U1_4+"','"+U1_5+"','"+U1_6+"','"+U1_7+"','"+U1_8+"','"+U1_9+"','"+U1_10+"','"+U1_11+"','"+U1_12+"','"+U1_13+"',"+U1_14+","+U1_15+","+
                 U1_16+","+U1_17+","+U1_18+","+U1_19+",'"+U1_20+"','"+U1_21+"','"+U1_22+"','"+U1_23+"',"+U1_24+",'"+U1_25+"',"+U1_26+","+U1_27+","+U1_28+","+U1_29+","+U1_30+","+U1_31+")";

                pnx.WriteSql(sql);Max=Max+1;
                }catch(Exception err){ERR=ERR+1;}
            }
            myConn.Close();
        }
        private void TestSQL(ref string OK,ref string ERR_TXT)
        {
        StringBuilder RR = new StringBuilder();
        try{
            SqlConnection myConn = new SqlConnection(pnx.MySQL());
            myConn.Open();myConn.Close();
            RR.Append("<br>开始检测MSSQL数据库连接！连接成功！<br>");
            }catch(Exception err)
            {
            RR.Append("<br>开始检测MSSQL数据库连接！连接失败！<br>出错的数据库连接句："+pnx.MySQL()+"<br>");OK="N";
            }
        ERR_TXT= RR.ToString();
        }
        private string strGL(string T)
        {
            return T.Replace("'","''").Replace("\r\n","<br>").Replace("\r","<br>").Replace("\n","<br>").Replace(@"\",@"\\");
        }

        void D2_3()
        {
        Banner_Admin();
        GetPower12();
        string T="";
        switch (pnx.SelSQL())
        {
            case "1":T="Access";break;
            case "0":T="MSSQL";break;
        }

        Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：转换别的网站数据库资料</td></tr></table>");
        Response.Write("<div ID=J style='position:absolute;top:350;left:100;display:none;border:2 solid #acd'>"+
            "<iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe></div>");
        Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18>欢迎使用AspxOS.Com系统</td></tr>");
        Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' target=temp onsubmit=J.style.display=''><tr><td><table width=100%>");
        Response.Write("<tr><td height=16 colspan=8>以下操作将会把资料转换到本系统的<b> "+T+" </b>数据库中</td></tr>");
        Response.Write("<tr><td>数据库名：</td><td><input name=S1 value='MDB.MDB'> 如果是Access数据库，请把要转换的数据库放在Data目录下</td></tr>");
        Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0>");
        Response.Write("<table>");
        Response.Write("<tr>");
        Response.Write("<td>选择要转换的资料：</td>");
        Response.Write("<td><input type=radio name=S2 value='1' >用户帐号&nbsp;&nbsp;</td>");
        Response.Write("<td><input type=radio name=S2 value='2' >论坛分类&nbsp;&nbsp;</td>");
        Response.Write("<td><input type=radio name=S2 value='3' >论坛贴子&nbsp;&nbsp;</td>");
        Response.Write("</tr>");
        Response.Write("</table>");
        Response.Write("</td>");
        Response.Write("</tr>");
        Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0><center><b>选择被转换的数据库</b></center></td></tr>");
        Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0>");
        Response.Write("<table>");
        Response.Write("<tr>");
        Response.Write("<td><input type=radio name=Sel value='1'>1.动网论坛 v7.0&nbsp;&nbsp;</td>");
        Response.Write("<td><input type=radio name=Sel value='2'>2.LeadBBS v3.14&nbsp;&nbsp;</td>");
        Response.Write("<td><input type=radio name=Sel value='3'>3.BBSxp 5.00.SP1/Licence&nbsp;&nbsp;</td>");
        Response.Write("<td><input type=radio name=Sel value='4'>4.joekoeV6.5&nbsp;&nbsp;</td>");
        Response.Write("</tr>");
        Response.Write("</table>");
        Response.Write("</td></tr>");
        Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
        Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_3_1'><input type=hidden name=ID value='"+ID+"'>" +
            "<input type=submit value='开始转换数据'>&nbsp;&nbsp;<input type=button value='终止转换' onclick=J.style.display='none';window.open('temp.aspx','temp','')><br><br></td></tr>");
        Response.Write("</table>");
        Response.Write("<table width=100% bgcolor=#ffffff><tr><td><font color=red>帮助：转换后的贴子回复数都被设置零。进入后台“分类的创建管理”中，对每个版块进行“整理”操作后就可以获得回复数据。</font></td></tr>");
        Response.Write("<tr><td ID=Test style=color:#f00></td></tr></table>");
        Response.Write("</td></tr></form>");
        Response.Write("</table>");
        }
        private void Test_DB(ref string OK,ref string ERR_TXT)
        {
            OK="Y";
            ERR_TXT="";
            StringBuilder RR = new StringBuilder();RR.Length=0;
            switch (pnx.SelSQL())
            {
                case "0":
                    try{
                        SqlConnection myConn = new SqlConnection(pnx.MySQL());
                        myConn.Open();myConn.Close();
                        RR.Append("<br>开始检测本系统MSSQL数据库连接！连接成功！<br>");
                        }catch(Exception err)
                        {
                        RR.Append("<br>开始检测本系统MSSQL数据库连接！连接失败！<br>出错的数据库连接句："+pnx.MySQL()+"<br>");OK="N";
                        }
                    break;
                case "1":
                    try{
                        OleDbConnection myConn = new OleDbConnection(pnx.MyMDB());
                        myConn.Open();myConn.Close();
                        RR.Append("<br>开始检测本系统Access数据库连接！连接成功！<br>");
                        }catch(Exception err)
                        {
                        RR.Append("<br>开始检测本系统Access数据库连接！连接失败！<br>出错的数据库连接句："+pnx.MyMDB()+"<br>");OK="N";
                        }
                    break;
            }
            ERR_TXT= RR.ToString();
        }

        void D2_3_1()
        {
        GetPower12();
        string ck_MDB="";
        string ck_B1="";
        string OK="Y";
        string ERR_TXT="";
        string ck_Sel="";
        string G="D2_3_1";string PathFile="";
        StringBuilder R = new StringBuilder();
        R.Append("<style>body{font-size:12px}</style><body oncontextmenu='return false'>");
        int ERR=0;int Max=0;int TotalNum=0; int Begin=0;
        ck_MDB = pnx.ck("S1");
        ck_B1=pnx.ck("S2");
        ck_Sel=pnx.ck("Sel");
        string ERR2=pnx.ck("ERR2");string Max2=pnx.ck("Max2");string Begin2=pnx.ck("Begin2");
        string AllDB=pnx.ck("AllDB2");Session["AllDB"]=AllDB;
        if(ERR2!="")ERR=ERR+System.Convert.ToInt32(ERR2);
        if(Max2!="")Max=Max+System.Convert.ToInt32(Max2);
        if(Begin2!="")Begin=Begin+System.Convert.ToInt32(Begin2);

        Test_DB(ref OK,ref ERR_TXT);
        try{
            string DataDir=System.IO.Path.GetFullPath(Server.MapPath("")+"/Data/");
            string MdbFile=System.IO.Path.GetFullPath(DataDir+ck_MDB);
            if(!MdbFile.StartsWith(DataDir,StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException(ck_MDB);
            OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder();
            csb.Provider="Microsoft.Jet.OLEDB.4.0";
            csb.DataSource=MdbFile;
            PathFile=csb.ConnectionString;
            OleDbConnection myConn = new OleDbConnection(PathFile);
            myConn.Open();
            myConn.Close();
            R.Append("<br>开始检测来源Access数据库"+ck_MDB+"的连接！连接成功！<br>");
            }catch(Exception Err)
            {
            R.Append("<br>开始检测来源Access数据库"+ck_MDB+"连接！连接失败！<br>出错的数据库连接句："+PathFile+"<br>");OK="N";
            }
        if(OK=="N")
                   {R.Length=0;
                    R.Append("<br>由于数据库连接失败！资料转换操作被终止！<br>");
                    Response.Write(R);
                    return;}
        else
        {
                switch(ck_Sel)
                {
                    case "0":break;
                    case "1":
                        switch(ck_B1)
                        {case"1": To_DV7_USER(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"2": To_DV7_B1(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"3": To_DV7_BBS(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         default:R.Append("<br>请选择要转换的资料");Response.Write(R);REF("B");Response.End();break;
                        }break;
                    case "2":
                        switch(ck_B1)
                        {case"1": To_LeadBBS_USER(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"2": To_LeadBBS_B1(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"3": To_LeadBBS_BBS(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         default:R.Append("<br>请选择要转换的资料");Response.Write(R);REF("B");Response.End();break;
                        }break;
                    case "3":
                        switch(ck_B1)
                        {case"1": To_BBSXP5_USER(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"2": To_BBSXP5_B1(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"3": To_BBSXP5_BBS(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         default:R.Append("<br>请选择要转换的资料");Response.Write(R);REF("B");Response.End();break;
                        }break;
                    case "4":
                        switch(ck_B1)
                        {case"1": To_joekoeV65_USER(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"2": To_joekoeV65_B1(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         case"3": To_joekoeV65_BBS(PathFile,ref Begin,ref TotalNum,ref ERR,ref Max);break;
                         default:R.Append("<br>请选择要转换的资料");Response.Write(R);REF("B");Response.End();break;
                        }break;
                    default:R.Append("<br>请选择被转换的数据库");Response.Write(R);REF("B");Response.End();break;
                }
        }
        REF("B");
        Look_MSG(ck_Sel,ck_MDB,ck_B1,R.ToString(),Max,TotalNum,ERR,Begin,G);
        }
        private string Temp_GL(string str)
        {
            string A="";
            StringBuilder r = new StringBuilder();
            r.Append(str);
            for(int i=1;i<20;i++)
            {
                A="[IMG]bbs/face/face"+i+".gif[/IMG]";
                r.Replace(A,"");
            }
            return r.ToString();
            }
        private void To_joekoeV65_USER(string PathFile,ref int Begin,ref int AllDB,ref int ERR,ref int Max)
        {
            string sql="";
            string U1_1 = "";string U1_2 = "";string U1_3 = "";string U1_4 = "";string U1_5 = "";string U1_6 = "";string U1_7 = "";string U1_8 = "N";string U1_9 = "1";string U1_10 = "";
            string U1_11 = "";string U1_12 = "";string U1_13 = "";string U1_14 = "";string U1_15 = "";string U1_16 = "";string U1_17 = "";string U1_18 = "";string U1_19 = "";string U1_20 = "";
            string U1_21 = "";string U1_22 = "";string U1_23 = "";string U1_24 = "";string U1_25 = "";string U1_26 = "";string U1_27 = "";string U1_28 = "";string U1_29 = "";string U1_30 = "";
            string U1_31 = "";

            DateTime NowTime = DateTime.Now;
            string T= NowTime.ToString();
            U1_4=T;U1_6=T;

            if(Begin<1)
            {
                sql="delete from P_QZ_U1";
                pnx.WriteDB(sql);
            }

            OleDbConnection myConn = new OleDbConnection(PathFile);

            sql="select count(*) as c from user_data";
            AllDB=System.Convert.ToInt32(pnx.GetMdbMax(sql,PathFile));
            if(Begin>=AllDB) return;
            sql="select * from user_data";
            myConn.Open();
            OleDbCommand myCmd = new OleDbCommand(sql, myConn);
            OleDbDataReader Myrs = myCmd.ExecuteReader();
            for(int i=0;i<Begin;i++)
                Myrs.Read();
            for(int i=0;i<100;i++)
            if(Myrs.Read())
            {
                Begin=Begin+1;
                U1_1 = Myrs["UserName"].ToString().Replace("'","''");
                U1_3 = Myrs["password"].ToString().Replace("'","''");
                U1_4 = Myrs["tim"].ToString().Replace("'","''");
                U1_5 = Myrs["email"].ToString().Replace("'","''");
                U1_7 = Myrs["last_tim"].ToString().Replace("'","''");
                U1_12 = Myrs["qq"].ToString().Replace("'","''");

                U1_14="0";
                U1_15="0";
                U1_16="100";
                U1_17="0";
                U1_18="0";
                U1_19="100";
                U1_24="0";
                NowTime=DateTime.Now;NowTime=NowTime.AddDays(-1);
                U1_25=NowTime.ToString();
                U1_26="0";
                U1_27="0";
                U1_28="0";
                U1_29="0";
                U1_30="0";
                U1_31="0";
                U1_9="1";
                switch (Myrs["Sex"].ToString())
                {
                    case "true":U1_9="1";break;
                    default:U1_9="2";break;
                }
                try
                {sql="insert into P_QZ_U1(U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,"+
                          "U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31) values('"+U1_1+"','"+U1_2+"','"+U1_3+"','"+U1_4+"','"+U1_5+"','"+U1_6+"','"+U1_7+"','"+U1_8+"','"+U1_9+"','"+U1_10+"',"+
                          "'"+U1_11+"','"+U1_12+"','"+U1_13+"','"+U1_14+"','"+U1_15+"','"+U1_16+"','"+U1_17+"','"+U1_18+"','"+U1_19+"','"+U1_20+"','"+U1_21+"','"+U1_22+"','"+U1_23+"','"+U1_24+"','"+
                          U1_25+"','"+U1_26+"','"+U1_27+"','"+U1_28+"','"+U1_29+"','"+U1_30+"','"+U1_31+"')";

                 pnx.WriteDB(sql);Max=Max+1;
                }catch(Exception err){ERR=ERR+1;}
            }
            myConn.Close();
        }
        private void To_joekoeV65_B1(string PathFile,ref int Begin,ref int AllDB,ref int ERR,ref int Max)
        {
            string sql="";
            string B1_2="100";string B1_3="Y";string B1_4="Y";string B1_5="B";string SubID="0";

            if(Begin<1)
            {
            sql="delete from P_QZ_B1";
            pnx.WriteDB(sql);
            sql="delete from P_QZ_BT1";
            pnx.WriteDB(sql);
            OFF_SQL();
            if (pnx.SelSQL()=="0")
                {
                    sql="set identity_insert P_QZ_B1 on";
                    pnx.WriteSql(sql);
                }
            }

            OleDbConnection myConn = new OleDbConnection(PathFile);

            sql="select count(*) as c from bbs_class";
            AllDB=System.Convert.ToInt32(pnx.GetMdbMax(sql,PathFile));
            if(Begin>=AllDB) return;
            sql="select * from bbs_class";
            myConn.Open();
            OleDbCommand myCmd = new OleDbCommand(sql, myConn);
            OleDbDataReader Myrs = myCmd.ExecuteReader();
            for(int i=0;i<Begin;i++)
                Myrs.Read();
            for(int i=0;i<100;i++)
            if(Myrs.Read())
            {
                Begin=Begin+1;
                string B1_1 = Myrs["class_name"].ToString().Replace("'","''");
                B1_2 = Myrs["class_order"].ToString();
                string ID = Myrs["class_id"].ToString();
                SubID="0";

                try
                {sql="insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID) values('"+B1_1+"',"+B1_2+",'"+B1_3+"','"+B1_4+"','"+B1_5+"',"+
                          ""+SubID+")";
                 pnx.WriteDB(sql);
                 sql="select top 1 B1_ID from P_QZ_B1 order by B1_ID DESC";
                 string newID=pnx.GetDB(sql,"B1_ID");
                 Max=Max+1;
                 sql="select * from bbs_forum where class_id="+ID;
                 OleDbConnection myConn2 = new OleDbConnection(PathFile);
                 myConn2.Open();
                 OleDbCommand myCmd2 = new OleDbCommand(sql, myConn2);
                 OleDbDataReader Myrs2 = myCmd2.ExecuteReader();
                 while(Myrs2.Read())
                 {
                   B1_1 = Myrs2["forum_name"].ToString().Replace("'","''");
                   B1_2 = Myrs2["forum_order"].ToString();
                   SubID=newID;

                   try{
                   sql="insert into P_QZ_B1(B1_1,B1_2,B1_3,B1_4,B1_5,SubID) values('"+B1_1+"',"+B1_2+",'"+B1_3+"','"+B1_4+"','"+B1_5+"',"+
                          ""+SubID+")";

                   pnx.WriteDB(sql);Max=Max+1;
                  }catch(Exception err){ERR=ERR+1;}
                 }
                 myConn2.Close();
                }catch(Exception err){ERR=ERR+1;}
            }
            myConn.Close();
        }
    }
}
