/*
 * Prunes old posts from a board, gets the ID of a newly inserted post, refills saved form values
 * in the browser, renders a post-result page and copies one post into P_QZ_B15. Each database step
 * branches on pnx.SelSQL(): "0" takes the SqlClient path, "1" the OleDb path, and any other value
 * does nothing. Pruning keeps the 300 newest matching top-level posts and deletes the rest
 * together with their replies. Temp_B6 writes session values that Temp_B6_Ref clears, so clearing
 * must come after the values have been written back to the page.
 */
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
	public partial class AspxOS_BBS : System.Web.UI.Page
	{

		/// <summary>
		/// A board ID that does not parse as an integer is rejected before it is concatenated into
		/// SQL. The while(true) loop always ends after one pass because of the trailing break.
		/// </summary>
		private void DelB6(string B1_ID)
		{
			int checkID;
			if (!int.TryParse(B1_ID,out checkID)) {return;}
			while(true)
			{
				switch (pnx.SelSQL())
				{
					case "0":
						DelB6_SQL(B1_ID);
						break;
					case "1":
						DelB6_MDB(B1_ID);
						break;
				}
				break;
			}
		}

		/// <summary>
		/// Counts the top-level posts (SubID=0) on the board that have B6_7='1', and does nothing
		/// when there are fewer than 300. For example, 320 posts gives MaxC=320: the reader skips
		/// the 300 newest by B6_ID descending and deletes the remaining 20.
		/// </summary>
		private void DelB6_SQL(string B1_ID)
		{
			string	strSQL="select count(*) as c from P_QZ_B6 where B6_7='1' and SubID=0 and B1_ID="+B1_ID;
			int MaxC=System.Convert.ToInt32(pnx.GetSqlMax(strSQL));
			string getid;
			if (MaxC<300) {return;}
			strSQL="select * from P_QZ_B6 where B6_7='1' and SubID=0 and B1_ID="+B1_ID+" order by B6_ID DESC";
			SqlConnection DB_Connection=new SqlConnection(pnx.MySQL());
			DB_Connection.Open();
			SqlCommand Cmd = new SqlCommand(strSQL,DB_Connection);
			SqlDataReader MyRead=Cmd.ExecuteReader();
			// Each call advances past one of the 300 newest rows, which are the ones kept.
			for (int i=0;i<300;i++)
				MyRead.Read();
			while (MyRead.Read())
			{
				getid=MyRead["B6_ID"].ToString();
				// Removes the post itself and every row whose SubID equals its ID, so its replies
				// go with it.
				strSQL="delete from P_QZ_B6 where B6_ID="+getid+" or SubID="+getid;
				pnx.WriteDB(strSQL);
			}
			DB_Connection.Close();
		}

		/// <summary>
		/// Does the same pruning as DelB6_SQL, but counts through pnx.GetMdbMax and reads over an
		/// OleDb connection from pnx.MyMDB.
		/// </summary>
		private void DelB6_MDB(string B1_ID)
		{
			string	strSQL="select count(*) as c from P_QZ_B6 where B6_7='1' and SubID=0 and B1_ID="+B1_ID;
			int MaxC=System.Convert.ToInt32(pnx.GetMdbMax(strSQL));
			string getid;
			if (MaxC<300) {return;}
			strSQL="select * from P_QZ_B6 where B6_7='1' and SubID=0 and B1_ID="+B1_ID+" order by B6_ID DESC";
			OleDbConnection DB_Connection=new OleDbConnection(pnx.MyMDB());
			DB_Connection.Open();
			OleDbCommand Cmd = new OleDbCommand(strSQL,DB_Connection);
			OleDbDataReader MyRead=Cmd.ExecuteReader();
			for (int i=0;i<300;i++)
				MyRead.Read();
			while (MyRead.Read())
			{
				getid=MyRead["B6_ID"].ToString();
				strSQL="delete from P_QZ_B6 where B6_ID="+getid+" or SubID="+getid;
				pnx.WriteDB(strSQL);
			}
			DB_Connection.Close();
		}

		/// <summary>
		/// Runs the insert in strSQL and returns the new row's ID. The result stays empty when
		/// SelSQL returns neither "0" nor "1".
		/// </summary>
		private string GetNewID(string strSQL)
		{
			string getNewID="";
			while(true)
			{
				switch (pnx.SelSQL())
				{
					case "0":
						getNewID=GetNewID_SQL(strSQL);
						break;
					case "1":
						getNewID=GetNewID_MDB(strSQL);
						break;
				}
				break;
			}
			return getNewID;
		}

		/// <summary>
		/// The new ID comes back through the ref argument of pnx.WriteSql.
		/// </summary>
		private string GetNewID_SQL(string strSQL)
		{
			string getNewID="";
			pnx.WriteSql(strSQL,ref getNewID);
			return getNewID;
		}

		/// <summary>
		/// With OleDb, the insert and the ID lookup are separate steps. After writing, it takes the
		/// highest B6_ID among posts whose U1_1 equals LoginName, with quotes doubled. A null
		/// LoginName matches an empty U1_1.
		/// </summary>
		private string GetNewID_MDB(string strSQL)
		{
			pnx.WriteMdb(strSQL);
			strSQL="select top 1 B6_ID from P_QZ_B6 where U1_1='"+(LoginName==null?"":LoginName.Replace("'","''"))+"' order by B6_ID Desc";
			return pnx.GetDB(strSQL,"B6_ID");
		}

		/// <summary>
		/// Emits one script per saved session value to refill a field of the LgS form. The
		/// try/catch inside each script stops a missing field from raising a browser error. Each
		/// value passes through pnx.strGL2 before it is placed inside single quotes.
		/// </summary>
		private void Temp_B6()
		{
			if (Session["BBS_Temp_TP_TXT"]!=null)
				Response.Write("<script>try{LgS.TP_TXT.value='"+pnx.strGL2(Session["BBS_Temp_TP_TXT"].ToString())+"'}catch(e){};</script>");
			if (Session["BBS_Temp_B6_14"]!=null)
				Response.Write("<script>try{LgS.B1.value='"+pnx.strGL2(Session["BBS_Temp_B6_14"].ToString())+"'}catch(e){};</script>");
			if (Session["BBS_Temp_Code"]!=null)
				Response.Write("<script>try{LgS.MyCode.value='"+pnx.strGL2(Session["BBS_Temp_Code"].ToString())+"'}catch(e){};</script>");
		}

		/// <summary>
		/// Clears the saved values, including BBS_Temp_B6_15, which Temp_B6 never writes back.
		/// </summary>
		private void Temp_B6_Ref()
		{
			Session["BBS_Temp_TP_TXT"]=null;
			Session["BBS_Temp_B6_14"]=null;
			Session["BBS_Temp_B6_15"]=null;
			Session["BBS_Temp_Code"]=null;
		}

		/// <summary>
		/// Builds the page shown after a post action. GetU1_16, GetU1_19 and GetU1_26 are shown as
		/// changes next to the current totals returned by pnx.MyU. SK is inserted unchanged at its
		/// marker.
		/// </summary>
		private void D1_3_2(string TreeID,string B6_ID,string SK,int GetU1_16,int GetU1_19,int GetU1_26)
		{
			web_head();
			pnx.JsCo();
			pnx.User_WZ(LoginName,M1_1,TreeID);
			string IyourIP="";
			int s=0,t=0,v=0,d=0;
			// Fills the online counts and the name list. The board count shown is v+d, so 4
			// members and 6 guests display as 10.
			pnx.User_WZ(M1_1,TreeID,ref s,ref t,ref v,ref d,ref IyourIP);
			string B1_1=pnx.NB_Get(M1_1,TreeID,"B1_1");
			int myfs=0,tz=0,my=0,xy=0;
			pnx.MyU(LoginName,ref myfs,ref my,ref tz,ref xy);
			pnx.User_Power(LoginName,"A4","5");
			int ii=0;string banzhu="";
			pnx.NB_Admin(LoginName,M1_1,TreeID,ref banzhu,ref ii);
			
			StringBuilder strBuilder=new StringBuilder();
			strBuilder.Append(pnx.ReadMB(M1_1,"5"));
			
			// Each marker is a plain text replacement, so a marker missing from the template is
			// simply left alone.
			strBuilder.Replace("<!--本版版主-->",banzhu);
			strBuilder.Replace("<!--本版名称-->",B1_1);
			strBuilder.Replace("<!--分类编号-->",TreeID);
			strBuilder.Replace("<!--贴子编号-->",B6_ID);
			
			strBuilder.Replace("<!--可用分变动-->",GetU1_16.ToString());
			strBuilder.Replace("<!--可用分-->",my.ToString());
			strBuilder.Replace("<!--信用分变动-->",GetU1_19.ToString());
			strBuilder.Replace("<!--信用分-->",xy.ToString());
			strBuilder.Replace("<!--积分池变动-->",GetU1_26.ToString());
			
			strBuilder.Replace("<!--审核信息-->",SK);
			
			strBuilder.Replace("<!--网站在线-->",s.ToString());
			strBuilder.Replace("<!--论坛在线-->",t.ToString());
			strBuilder.Replace("<!--本版在线-->",(v+d).ToString());
			strBuilder.Replace("<!--在线会员-->",v.ToString());
			strBuilder.Replace("<!--在线游客-->",d.ToString());
			strBuilder.Replace("<!--在线名单-->",IyourIP);
			strBuilder.Replace("<!--你的位置-->",GetYourWZ(TreeID));
			strBuilder.Replace("<!--我感兴趣的栏目-->",pnx.NB_List_My(M1_1,LoginName));
			strBuilder.Replace("<!--导航条模板-->",MB_Menu);
			strBuilder.Replace("<!--公用代码-->",Web_Code);
			strBuilder.Replace("<!--总导航条-->",Web_Banner);
			strBuilder.Replace("<!--树形导航-->",pnx.NB_List(M1_1,TreeID,LoginName));
			
			Response.Write(strBuilder);
			JsMenu(LoginName);
			// BBS_CZ requires the hidden board field T, then submits BBS_Temp with action D1_3
			// (plus SelCZ=SendNew) or D1_5. SK posts action D2_5 into the frame named Main.
			Response.Write("<script>");
			Response.Write("function BBS_CZ(Sel)");
			Response.Write("{");
			Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
			Response.Write("switch(Sel)");
			Response.Write("{");
			Response.Write("case 'SendNew':");
			Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
			Response.Write("break;");
			Response.Write("case 'SendXzb':");
			Response.Write("BBS_Temp.A.value='D1_5';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
			Response.Write("break;");
			Response.Write("}");
			Response.Write("}");
			// SelAll sets every checkbox named B6_ID to match the Lg.All checkbox.
			Response.Write("function SelAll()");
			Response.Write("{");
			Response.Write("n=Lg.elements.length;");
			Response.Write("for(i=0;i<n;i++){if(Lg.elements[i].name=='B6_ID'){Lg.elements[i].checked=Lg.All.checked}}");
			Response.Write("}");
			Response.Write("function SK()");
			Response.Write("{");
			Response.Write("BBS_Temp.A.value='D2_5';document.BBS_Temp.target='Main';document.BBS_Temp.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
			Response.Write("<table cellspacing=0 cellpadding=0>");
			Response.Write("<tr>");
			Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
			Response.Write("</tr>");
			Response.Write("<form name=BBS_Temp method=post action='AspxOS_BBS.aspx'>");
			Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='"+TreeID+"'>");
			Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
			Response.Write("</form>");
			Response.Write("<form name=SH method=post action=AspxOS_bbs.aspx>");
			Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
			Response.Write("<input type=hidden name=T>");
			Response.Write("</form>");
			Response.Write("</table>");
			Response.Write("<script>window.focus();</script>");
			web_end();
		}

		/// <summary>
		/// Copies one post into P_QZ_B15. It first deletes any existing copy, so repeated calls
		/// leave a single row. It then reads the post from P_QZ_B6, or from P_QZ_B3 when it is not
		/// found there.
		/// </summary>
		private void ZD_Set(string ID)
		{
			int checkID;
			if (!int.TryParse(ID,out checkID)) {return;}
			// All 31 slots start as empty strings, so GetData[0]=="" means no row was read. Only
			// the first 24 slots are used.
			string[] GetData=new string[31];
			for (int i=0;i<31;i++){GetData[i]="";}
			string strSQL=("delete from P_QZ_B15 where B6_ID="+ID);
			pnx.WriteDB(strSQL);
			strSQL=("select * from P_QZ_B6 where B6_ID="+ID);
			pnx.GetDB2(strSQL,"B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2",ref GetData);
			if (GetData[0].ToString()=="")
			{
				strSQL=("select * from P_QZ_B3 where B6_ID="+ID);
				pnx.GetDB2(strSQL,"B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2",ref GetData);
			}
			// Indexes 0, 1, 2, 7 and 23 are inserted unquoted as numbers. Text values go through
			// SqlStr, except index 16 (B6_14), which instead doubles quotes and strips
			// backslashes.
			strSQL=("insert into P_QZ_B15(B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2) values("+GetData[0]+","+GetData[1]+","+GetData[2]+",'"+SqlStr(GetData[3])+"','"+SqlStr(GetData[4])+"','"+SqlStr(GetData[5])+"','"+SqlStr(GetData[6])+"',"+GetData[7]+",'"+SqlStr(GetData[8])+"','"+SqlStr(GetData[9])+"','"+SqlStr(GetData[10])+"','"+SqlStr(GetData[11])+"','"+SqlStr(GetData[12])+"','"+SqlStr(GetData[13])+"','"+SqlStr(GetData[14])+"','"+SqlStr(GetData[15])+"','"+GetData[16].ToString().Replace("'","''").Replace("\\","")+"','"+SqlStr(GetData[17])+"','"+SqlStr(GetData[18])+"','"+SqlStr(GetData[19])+"','"+SqlStr(GetData[20])+"','"+SqlStr(GetData[21])+"','"+SqlStr(GetData[22])+"',"+GetData[23]+")");
			pnx.WriteDB(strSQL);
		}

	}
}
