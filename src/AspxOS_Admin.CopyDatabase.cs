/*
 * Copies the rows of one chosen table between the MSSQL and Access databases, in the direction the
 * admin picks, at most 100 rows per request. D2_2 renders the form, which posts A=D2_2_1 into a
 * hidden iframe. D2_2_1 tests both connections, then passes Begin, AllDB, ERR and Max by ref to
 * one per-table copy method. Look_MSG prints the running totals and, while rows remain, emits a
 * meta refresh that requests D2_2_1 again with those totals in the query string, so progress is
 * carried by the URL. The first batch (Begin 0) empties the target table.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace AspxOS_EvviTor {
    public partial class AspxOS_Admin : System.Web.UI.Page {

#region "网站数据库转换"
/// <summary>
/// Runs set identity_insert off for every listed table and ignores any error. A later set
/// identity_insert on for one table then does not fail while another table still has it on, since
/// SQL Server allows it on for only one table at a time per session.
/// </summary>
private void OFF_SQL(){
string sql="";
String[] Tables={"P_QZ_S1","P_QZ_W1","P_QZ_B11","P_QZ_B10","P_QZ_B9","P_QZ_B6","P_QZ_B5","P_QZ_B4","P_QZ_B1","P_QZ_U7","P_QZ_U6","P_QZ_U5","P_QZ_U4","P_QZ_MB","P_QZ_U3","P_QZ_U1"};
foreach(String T in Tables){
try{
sql="set identity_insert "+T+" off";
pnx.WriteSql(sql);
}catch(Exception){
}
}
}

/// <summary>
/// Renders the conversion form: radio S1 picks the direction (SQL or MDB), radio Sel picks a table
/// number from 1 to 16 matching the cases in D2_2_1, and a hidden A=D2_2_1 carries the same value
/// the refresh URL later sends.
/// </summary>
private void D2_2(){
Banner_Admin();GetPower12();
Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：转换网站数据库的资料</td></tr></table>"+
"<div ID=J style='position:absolute;top:350;left:100;display:none;border:2 solid #acd'>"+
"<iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe>"+
"</div>");

Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18>欢迎使用SiteOS.example系统</td></tr>");
// The form targets the iframe named temp, so each batch and each refresh replaces only the iframe
// content; onsubmit shows the J panel that holds it.
Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' target=temp onsubmit=J.style.display=''><tr><td><table width=100%>");
Response.Write("<tr><td height=16 colspan=8></td></tr>");
Response.Write("<tr><td align=right width=200>数据备份：</td><td><input checked type=radio name=S1 value='SQL'>MSSQL数据库 ==> Access数据库&nbsp;&nbsp;&nbsp;&nbsp;");
Response.Write("<input type=radio name=S1 value='MDB'>Access数据库 ==> SQL数据库 ");
Response.Write("</td></tr>");

Response.Write("<table width=100%>");
Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0><center>选择要转换的数据资料</center></td></tr>");
Response.Write("<tr>");
Response.Write("<td><input type=radio name=Sel value='1'>1.基本设置</td>");
Response.Write("<td><input type=radio name=Sel value='2'>2.会员帐号</td>");
Response.Write("<td><input type=radio name=Sel value='3'>3.权限</td>");
Response.Write("<td><input type=radio name=Sel value='4'>4.模版</td>");
Response.Write("<td><input type=radio name=Sel value='5'>5.收藏夹</td>");
Response.Write("<td><input type=radio name=Sel value='6'>6.通讯录</td>");
Response.Write("<td><input type=radio name=Sel value='7'>7.记事本</td>");
Response.Write("<td><input type=radio name=Sel value='8'>8.信箱</td>");
Response.Write("</tr><tr>");
Response.Write("<td><input type=radio name=Sel value='9'>9.论坛分类</td>");
Response.Write("<td><input type=radio name=Sel value='10'>10.论坛上传</td>");
Response.Write("<td><input type=radio name=Sel value='11'>11.历史记录</td>");
Response.Write("<td><input type=radio name=Sel value='12'>12.感兴趣</td>");
Response.Write("<td><input type=radio name=Sel value='13'>13.小字报</td>");
Response.Write("<td><input type=radio name=Sel value='14'>14.贴子标题</td>");
Response.Write("<td><input type=radio name=Sel value='15'>15.贴子内容</td>");
Response.Write("<td><input type=radio name=Sel value='16'>16.网页代码</td>");
Response.Write("</tr>");
Response.Write("</table>");

Response.Write("</td></tr>");
Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
// The stop button hides the panel and loads temp.aspx into the iframe, which replaces the page
// carrying the meta refresh and so ends the chain of batches.
Response.Write("<tr><td align=center colspan=8>"+
"<br><input type=hidden name=A value='D2_2_1'>"+
"<input type=hidden name=ID value='"+this.ID+"'>"+
"<input type=submit value='开始转换数据'>&nbsp;&nbsp;"+
"<input type=button value='终止转换' onclick=J.style.display='none';window.open('temp.aspx','temp','')>"+
"<br><br></td></tr>");
Response.Write("</table><table width=100% bgcolor=#ffffff><tr><td height=16 colspan=8><font color=red>说明：</font>数据备份时会把要备份的目标数据库中的旧资料全部删除。</td></tr><tr><td ID=Test style=color:#f00></td></tr></table></td></tr></form></table>");

}

/// <summary>
/// Opens and closes one connection to each database. OK becomes N if either attempt throws, and
/// ERR_TXT gets one status line per database, with the connection text on failure. The second
/// database is still tested when the first fails.
/// </summary>
private void Test_SQL(ref String OK,ref String ERR_TXT){

OK="Y"; ERR_TXT="";
StringBuilder OP=new StringBuilder();
OP.Length=0;
OleDbConnection MDB;
SqlConnection SQL;
try{
MDB= new OleDbConnection(pnx.MyMDB());
MDB.Open();
MDB.Close();
OP.Append("<br>开始检测Access数据库连接！连接成功！<br>");
}catch(Exception ERR){
OP.Append("<br>开始检测Access数据库连接！连接失败！<br>出错的数据库连接句："+pnx.MyMDB()+"<br>");
OK="N";
}
try{
SQL = new SqlConnection(pnx.MySQL());
SQL.Open();
SQL.Close();
OP.Append("<br>开始检测MSSQL数据库连接！连接成功！<br>");
}catch(Exception ERR){
OP.Append("<br>开始检测MSSQL数据库连接！连接失败！<br>出错的数据库连接句："+pnx.MySQL()+"<br>");
OK="N";
}

ERR_TXT=OP.ToString();
}

/// <summary>
/// Writes the progress text, then either ends the response when Begin has reached AllDB or emits a
/// zero-second meta refresh carrying Sel, S1, S2 and the counters. Example: with AllDB 250 and
/// Begin 200, the refresh sends Begin2=200. The next request copies rows 201 to 250, Begin becomes
/// 250, and that same call ends the chain.
/// </summary>
private void Look_MSG(String Sel,String S1,String S2,String EM,int Max,int AllDB,int ERR,int Begin,String A){
StringBuilder T= new StringBuilder();
T.Append(EM);
T.Append("总记录："+AllDB+"条。<br><br><font color=red>已经成功把 <b>"+Max+"</b> 条记录转到目的数据库！有：<b>"+ERR+"</b>条记录没有转成功！</font><br><br><font color=blue>下面正从第：<b>"+Begin+"</b> 条开始转换......</font>");
Response.Write(T);

if(AllDB<=Begin){Session["AllDB"]=null;Response.Write("所有数据转换完成！");Response.End();}
// AllDB2 is sent, but D2_2_1 does not read it; the copy methods recount the source table on each
// request.
Response.Write("<meta http-equiv='refresh' content='0;url=AspxOS_Admin.aspx?A="+A+"&Begin2="+Begin+"&Sel="+Sel+"&S1="+S1+"&S2="+S2+"&ERR2="+ERR+"&Max2="+Max+"&AllDB2="+AllDB+"'>");
}

/// <summary>
/// Handles one batch: it restores the counters from the query string, tests both connections and
/// stops with a message if either fails. It then dispatches on S1 (SQL means MSSQL to Access, MDB
/// the reverse) and Sel (table 1 to 16) to the matching copy method.
/// </summary>
private void D2_2_1(){
GetPower12();
String TEST_IF="Y";//测试连接
String TEST_RESULT="";//测试返回值
String xA="D2_2_1";
StringBuilder MSG=new StringBuilder();
MSG.Append("<style>body{font-size:12px}</style><body oncontextmenu='return false'>");
int ERR=0;
int Max=0;
int AllDB=0;
int Begin=0;
String S1=pnx.ckw("S1");
String Sel=pnx.ckw("Sel");
 
String S2="";

String ERR2,Max2,Begin2;


// The counters start at zero on the first post and come from the previous batch's refresh URL
// afterwards; Convert.ToInt32 throws on a non-numeric value.
ERR2=pnx.ck("ERR2");
Max2=pnx.ck("Max2");
Begin2=pnx.ck("Begin2");

if(ERR2!=""){ERR+=Convert.ToInt32(ERR2);}
if(Max2!=""){Max+=Convert.ToInt32(Max2);}
if(Begin2!=""){Begin+=Convert.ToInt32(Begin2);}

Test_SQL(ref TEST_IF,ref TEST_RESULT);
MSG.Append(TEST_RESULT);
if(TEST_IF=="N"){
MSG.Append("<br>由于数据库连接失败！资料转换操作被终止！<br>");
Response.Write(MSG);
return;
}

if(S1=="SQL" || S1=="MDB"){
switch(Sel){
case "1": if(S1=="SQL"){Set_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{Set_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "2": if(S1=="SQL"){User_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{User_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "3": if(S1=="SQL"){U3_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{U3_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "4": if(S1=="SQL"){MB_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{MB_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "5": if(S1=="SQL"){U4_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{U4_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "6": if(S1=="SQL"){U5_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{U5_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "7": if(S1=="SQL"){U6_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{U6_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "8": if(S1=="SQL"){U7_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{U7_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "9": if(S1=="SQL"){B1_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B1_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "10":if(S1=="SQL"){B9_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B9_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "11":if(S1=="SQL"){B10_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B10_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "12":if(S1=="SQL"){B4_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B4_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "13":if(S1=="SQL"){B11_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B11_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "14":if(S1=="SQL"){B6_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B6_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "15":if(S1=="SQL"){B5_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{B5_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
case "16":if(S1=="SQL"){W1_SQL_To_MDB(ref Begin,ref AllDB,ref ERR,ref Max);}else{W1_MDB_To_SQL(ref Begin,ref AllDB,ref ERR,ref Max);}break;
// When no table is chosen, the message is written and Response.End stops the request before any
// counter text.
default:
	MSG.Append("<br>请选择要转换的数据资料<br>");
	Response.Write(MSG);
	Response.End();
	break;
}
}
if(S1=="SQL"){
	MSG.Append("<br>已经成功转换"+Max+"条记录到Access数据中！转过程中出现错误："+ERR+"<br>");
}
if(S1=="MDB"){
MSG.Append("<br>已经成功转换"+Max+"条记录到MSSQL数据中！转过程中出现错误："+ERR+"<br>");
}
Look_MSG(Sel,S1,S2,MSG.ToString(),Max,AllDB,ERR,Begin,xA);
}

/// <summary>
/// Copies P_QZ_S1 from MSSQL into Access. The Access table is emptied only on the first batch;
/// later batches append after the rows already copied.
/// </summary>
private void Set_SQL_To_MDB(ref int Begin,
ref int AllDB,
ref int ERR,
ref int Max){
string sql="";
if(Begin<1){
sql="delete from P_QZ_S1";
pnx.WriteMdb(sql);
}
string S1_1,S1_2,S1_ID;

SqlConnection sqlcon = new SqlConnection(pnx.MySQL());

// AllDB is recounted on every request, so rows added to the source between batches change the
// total.
sql="select count(*) as c from P_QZ_S1";
AllDB=Convert.ToInt32(pnx.GetSqlMax(sql));
if(Begin>=AllDB){
return;
}
sql = "select * from P_QZ_S1";
sqlcon.Open();
SqlCommand cmd = new SqlCommand(sql,sqlcon);
SqlDataReader sqldr = cmd.ExecuteReader();
// The data reader only moves forward, so rows copied by earlier batches are skipped by reading and
// discarding Begin rows. With Begin 200, there are 200 discarded reads before copying starts.
for(int i=0;i<Begin;i++){
	sqldr.Read();
}
// This copies at most 100 rows per request; once Read returns false, the remaining iterations do
// nothing. Begin counts every row read, Max only successful inserts and ERR failed ones, so a
// later batch does not retry a failed row.
for(int i=0;i<100;i++){
	if(sqldr.Read()){
	Begin=Begin+1;
	// Single quotes are doubled because the text goes inside a quoted SQL literal, e.g. it's
	// becomes 'it''s'. The ID column is written unquoted as a number and keeps its source value.
	S1_1=sqldr["S1_1"].ToString().Replace("'","''");
	S1_2=sqldr["S1_2"].ToString().Replace("'","''");
	S1_ID=sqldr["S1_ID"].ToString();
	try{
	sql="insert into P_QZ_S1(S1_1,S1_2,S1_ID) values('"+S1_1+"','"+S1_2+"',"+S1_ID+")";
	pnx.WriteMdb(sql);
	Max=Max+1;
	}catch(Exception ERRs){
	ERR=ERR+1;
	}
	}
}

// The connection is opened anew on each request, so the reader's position does not survive between
// batches; Begin is what carries it forward.
sqlcon.Close();
}

/// <summary>
/// Same copy in the other direction. On the first batch the SQL table is emptied, identity insert
/// is switched off on all listed tables and then on for P_QZ_S1, so the explicit S1_ID values can
/// be inserted.
/// </summary>
private void Set_MDB_To_SQL(ref int Begin,
ref int AllDB,
ref int ERR,
ref int Max){
string sql="";
if(Begin<1){
sql="delete from P_QZ_S1";
pnx.WriteSql(sql);
OFF_SQL();
try{
sql="set identity_insert P_QZ_S1 on";
pnx.WriteSql(sql);
}catch(Exception ERR0){
}
}
string S1_1,S1_2,S1_ID;

OleDbConnection oleconn = new OleDbConnection(pnx.MyMDB());
sql="select count(*) as c from P_QZ_S1";
AllDB=Convert.ToInt32(pnx.GetMdbMax(sql));
// When every row has been read, identity insert for P_QZ_S1 is switched off before returning.
if(Begin>=AllDB){
sql="set identity_insert P_QZ_S1 off";
pnx.WriteSql(sql);
return;
}
sql = "select * from P_QZ_S1";
oleconn.Open();
OleDbCommand olecmd = new OleDbCommand(sql,oleconn);
OleDbDataReader oledr = olecmd.ExecuteReader();
for(int i=0;i<Begin;i++){
	oledr.Read();
}
for(int i=0;i<100;i++){
	if(oledr.Read()){
	Begin=Begin+1;
	S1_1=oledr["S1_1"].ToString().Replace("'","''");
	S1_2=oledr["S1_2"].ToString().Replace("'","''");
	S1_ID=oledr["S1_ID"].ToString();
	try{
	sql="insert into P_QZ_S1(S1_1,S1_2,S1_ID) values('"+S1_1+"','"+S1_2+"',"+S1_ID+")";
	pnx.WriteSql(sql);
	Max=Max+1;
	}catch(Exception ERRs){
	ERR=ERR+1;
	}
	}
}

oleconn.Close();
}

/// <summary>
/// Copies the P_QZ_W1 rows, with their four text columns and W1_ID, from MSSQL to Access. It uses
/// the same skip-then-copy batching as Set_SQL_To_MDB.
/// </summary>
private void W1_SQL_To_MDB(ref int Begin,ref int AllDB,ref int ERR,ref int Max){
string sql="";
if(Begin<1){
sql="delete from P_QZ_W1";
pnx.WriteMdb(sql);
}
string W1_1,W1_2,W1_3,W1_4,W1_ID;



SqlConnection sqlcon = new SqlConnection(pnx.MySQL());

sql="select count(*) as c from P_QZ_W1";
AllDB=Convert.ToInt32(pnx.GetSqlMax(sql));
if(Begin>=AllDB){
return;
}
sql = "select * from P_QZ_W1";
sqlcon.Open();
SqlCommand cmd = new SqlCommand(sql,sqlcon);
SqlDataReader sqldr = cmd.ExecuteReader();
for(int i=0;i<Begin;i++){
	sqldr.Read();
}
for(int i=0;i<100;i++){
	if(sqldr.Read()){
	Begin=Begin+1;
	W1_1=sqldr["W1_1"].ToString().Replace("'","''");
	W1_2=sqldr["W1_2"].ToString().Replace("'","''");
	W1_3=sqldr["W1_3"].ToString().Replace("'","''");
	W1_4=sqldr["W1_4"].ToString().Replace("'","''");
	W1_ID=sqldr["W1_ID"].ToString();
	try{
	sql="insert into P_QZ_W1(W1_1,W1_2,W1_3,W1_4,W1_ID) values('"+W1_1+"','"+W1_2+"','"+W1_3+"','"+W1_4+"',"+W1_ID+")";
	pnx.WriteMdb(sql);
	Max=Max+1;
	}catch(Exception ERRs){
	ERR=ERR+1;
	}
	}
}

sqlcon.Close();
}
/// <summary>
/// Access-to-MSSQL copy of P_QZ_W1. As with P_QZ_S1, the first batch clears the table and prepares
/// identity insert, so W1_ID keeps its source value.
/// </summary>
private void W1_MDB_To_SQL(ref int Begin,ref int AllDB,ref int ERR,ref int Max){
string sql="";
if(Begin<1){
sql="delete from P_QZ_W1";
pnx.WriteSql(sql);
OFF_SQL();
try{
sql="set identity_insert P_QZ_W1 on";
pnx.WriteSql(sql);
}catch(Exception ERR0){
}
}
string W1_1,W1_2,W1_3,W1_4,W1_ID;

OleDbConnection oleconn = new OleDbConnection(pnx.MyMDB());
sql="select count(*) as c from P_QZ_W1";
AllDB=Convert.ToInt32(pnx.GetMdbMax(sql));
if(Begin>=AllDB){
return;
}
sql = "select * from P_QZ_W1";
oleconn.Open();
OleDbCommand olecmd = new OleDbCommand(sql,oleconn);
OleDbDataReader oledr = olecmd.ExecuteReader();
for(int i=0;i<Begin;i++){
	oledr.Read();
}
for(int i=0;i<100;i++){
	if(oledr.Read()){
	Begin=Begin+1;
	W1_1=oledr["W1_1"].ToString().Replace("'","''");
	W1_2=oledr["W1_2"].ToString().Replace("'","''");
	W1_3=oledr["W1_3"].ToString().Replace("'","''");
	W1_4=oledr["W1_4"].ToString().Replace("'","''");
	W1_ID=oledr["W1_ID"].ToString();
	try{
	sql="insert into P_QZ_W1(W1_1,W1_2,W1_3,W1_4,W1_ID) values('"+W1_1+"','"+W1_2+"','"+W1_3+"','"+W1_4+"',"+W1_ID+")";
	pnx.WriteSql(sql);
	Max=Max+1;
	}catch(Exception ERRs){
	ERR=ERR+1;
	}
	}
}

oleconn.Close();
}

/// <summary>
/// Copies P_QZ_B11 from MSSQL to Access. B11_ID and B1_ID go in as numbers; the title, content,
/// time and user columns go in as quoted text.
/// </summary>
private void B11_SQL_To_MDB(ref int Begin,
ref int AllDB,
ref int ERR,
ref int Max){
string sql="";
if(Begin<1){
sql="delete from P_QZ_B11";
pnx.WriteMdb(sql);
}
string B11_1,B11_2,B11_3,B11_ID,B1_ID,U1_1;

SqlConnection sqlcon = new SqlConnection(pnx.MySQL());

sql="select count(*) as c from P_QZ_B11";
AllDB=Convert.ToInt32(pnx.GetSqlMax(sql));
if(Begin>=AllDB){
return;
}
sql = "select * from P_QZ_B11";

sqlcon.Open();
SqlCommand cmd = new SqlCommand(sql,sqlcon);
SqlDataReader sqldr = cmd.ExecuteReader();
for(int i=0;i<Begin;i++){
	sqldr.Read();
}
for(int i=0;i<100;i++){
	if(sqldr.Read()){
	Begin=Begin+1;

	B11_1=sqldr["B11_1"].ToString().Replace("'","''");//标题
	B11_2=sqldr["B11_2"].ToString().Replace("'","''");//内容
	B11_3=sqldr["B11_3"].ToString().Replace("'","''");//时间
	B11_ID=sqldr["B11_ID"].ToString();
	B1_ID=sqldr["B1_ID"].ToString();//分类
	U1_1=sqldr["U1_1"].ToString().Replace("'","''");//用户

	try{
	sql="insert into P_QZ_B11(B11_1,B11_2,B11_3,B11_ID,B1_ID,U1_1) values('"+B11_1+"','"+B11_2+"','"+B11_3+"',"+B11_ID+","+B1_ID+",'"+U1_1+"')";
	pnx.WriteMdb(sql);
	Max=Max+1;
	}catch(Exception ERRs){
	ERR=ERR+1;
	}
	}
}

sqlcon.Close();
}

/// <summary>
/// Access-to-MSSQL copy of P_QZ_B11, with the same first-batch clearing and identity-insert
/// preparation as the other MDB-to-SQL methods.
/// </summary>
private void B11_MDB_To_SQL(ref int Begin,
ref int AllDB,
ref int ERR,
ref int Max){
string sql="";
if(Begin<1){
sql="delete from P_QZ_B11";
pnx.WriteSql(sql);
this.OFF_SQL();
try{
sql="set identity_insert P_QZ_B11 on";
pnx.WriteSql(sql);
}catch(Exception ERR0){
}
}

string B11_1,B11_2,B11_3,B11_ID,B1_ID,U1_1;

OleDbConnection oleconn = new OleDbConnection(pnx.MyMDB());
sql="select count(*) as c from P_QZ_B11";
AllDB=Convert.ToInt32(pnx.GetMdbMax(sql));
if(Begin>=AllDB){
return;
}
sql = "select * from P_QZ_B11";

oleconn.Open();
OleDbCommand olecmd = new OleDbCommand(sql,oleconn);
OleDbDataReader oledr = olecmd.ExecuteReader();
for(int i=0;i<Begin;i++){
	oledr.Read();
}
for(int i=0;i<100;i++){
	if(oledr.Read()){
	Begin=Begin+1;

	B11_1=oledr["B11_1"].ToString().Replace("'","''");//标题
	B11_2=oledr["B11_2"].ToString().Replace("'","''");//内容
	B11_3=oledr["B11_3"].ToString().Replace("'","''");//时间
	B11_ID=oledr["B11_ID"].ToString();
	B1_ID=oledr["B1_ID"].ToString();//分类
	U1_1=oledr["U1_1"].ToString().Replace("'","''");//用户

	try{
	sql="insert into P_QZ_B11(B11_1,B11_2,B11_3,B11_ID,B1_ID,U1_1) values('"+B11_1+"','"+B11_2+"','"+B11_3+"',"+B11_ID+","+B1_ID+",'"+U1_1+"')";
	pnx.WriteSql(sql);
	Max=Max+1;
	}catch(Exception ERRs){
	ERR=ERR+1;
	}
	}
}

oleconn.Close();
}
#endregion

    }
}
