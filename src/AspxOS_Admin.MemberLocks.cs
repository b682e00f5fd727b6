/*
 * Builds the member-moderation screens of the admin page and the handlers that the forms post back
 * to. D1_6_3 writes the page frame, then D1_6_3_SQL or D1_6_3_MDB pages through P_QZ_U1 members 18
 * at a time, with each member's state looked up in P_QZ_U8, and D1_6_3T appends the action
 * toolbar. A client script turns the chosen radio button into an action name, and D1_6_4, D1_6_5,
 * D1_6_6 and D1_6_J act on it. P_QZ_U8 rows are keyed by a name (a member login, or an IP string
 * written by D1_6_7) plus a code in U8_1, and most writers call User_U8_Ref afterwards. SqlText
 * and SafeIDs prepare values before they are concatenated into SQL.
 */
using System;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using AspxOS_Tools;
namespace AspxOS_EvviTor
{
	public partial class AspxOS_Admin : System.Web.UI.Page
	{
		/// <summary>
		/// Lists the P_QZ_U8 lock rows from the Access database, pages them with the same
		/// arithmetic as the member lists, then writes the IP toolbar, the closing form tag and the
		/// pager.
		/// </summary>
		private void D1_6_IP_MDB()
		{
			Int32 c=0;
			string s,t,u,r1;
			string a="D1_6_IP";
			string sql,sql1,sql2;
			// Page size: rows per page, used by every paging step below and passed to PageEnd.
			Int32 Count_00=18;
            Int32 i, n, strt;
            Int32 MaxNum = 0;
			
			
			// The LIKE pattern '%H_' keeps rows whose code ends in H plus exactly one character,
			// such as H1 to H6 or HH.
			sql="select count(*) as c from P_QZ_U8 where U8_1 like '%H_' ";
			sql2=" * from P_QZ_U8 where U8_1 like '%H_' order by U8_ID DESC";
			// The total matching row count, which bounds the page number and drives the last-page
			// arithmetic.
			MaxNum = Convert.ToInt32(belrinia.GetMdbMax(sql));
			
			
			
			Int32 NextPage;
			string NextPage1=belrinia.ck("NextPage");
			string NextPage2=belrinia.ck("NextPage8");
			
			// "NextPage" is a zero-based page index and defaults to the first page when it is
			// absent.
			if(NextPage1!="")
			{
				NextPage=Convert.ToInt32(NextPage1);
			}
			else
			{
				NextPage=0;
			}
			
			// "NextPage8" is one-based and takes precedence, so a value of 3 selects zero-based
			// page 2; a value of 0 gives -1, which the strt branch below treats as the first page.
			if(NextPage2!="")
			{
				NextPage=Convert.ToInt32(NextPage2)-1;
			}
			
			// Clamps a page past the end to MaxNum/Count_00, e.g. with MaxNum 40 a request for
			// page 3 (54 rows in) becomes page 2.
			if(NextPage*Count_00>=MaxNum){NextPage=MaxNum/Count_00;}
			
			
			
			// strt is the number of rows to fetch with TOP and is one page past the start; n is
			// the number of rows to skip. For page 1, strt is 36 and n is 18.
			if(NextPage>=0)
			{
				strt=(NextPage+1)*Count_00;
			}
			else
			{
				strt=Count_00;
			}
			
			
			
			 // i is how many rows remain after the skipped ones, e.g. 40 - 18 = 22, and is capped
			 // to one page below.
			 n=strt-Count_00;
			i = MaxNum - n;
			
			
			
			/*计算总页数*/
				Int32 AllPage;
				// Integer division: 40 rows at 18 per page gives 2.
				AllPage=MaxNum/Count_00;
				if(AllPage.ToString().IndexOf(".")>0){AllPage=AllPage+1;}
			
			
			// Shrinks strt to the real end of the page: on page 2 of 40 rows, n is 36 and i is 4,
			// so strt becomes 40 rather than 54.
			if(i > Count_00){i=Count_00;}
			/*===========特殊页处理===========*/
				if(i <= Count_00){strt=n+i;}
				// "PageEnd=Y" jumps to the last full page: strt becomes MaxNum and n becomes
				// MaxNum-18, so with 40 rows the rows shown are 22 to 39.
				if(belrinia.ck("PageEnd")=="Y"){strt=MaxNum;n=strt-Count_00;NextPage=AllPage;}
				// With no rows, strt would be 0 and "top 0" would be issued; it is raised to 1,
				// and the read loop then finds nothing.
				if(strt<1){strt=1;}
			
			
			
			// sql2 begins with a space and the column list, so this yields "select top N * from
			// ... order by ...".
			sql1 = "select top "+strt.ToString()+sql2;
			OleDbConnection conn = new OleDbConnection(belrinia.MyMDB());
			conn.Open();
			OleDbCommand cmd=new OleDbCommand(sql1,conn);
			// Access has no OFFSET here, so the reader fetches TOP strt rows and discards the
			// first n before writing up to strt-n rows; when n is negative the skip loop does not
			// run.
			OleDbDataReader dr=cmd.ExecuteReader();for(int j=0;j<n;j++){dr.Read();}for(int j=n;j<strt;j++)
			{
				if(dr.Read())
				{
					t=dr["U8_ID"].ToString();
					u=dr["U1_1"].ToString();
					
					s=dr["U8_1"].ToString();
					r1=dr["U8_2"].ToString();
					
					
					// c alternates 1, 2, 1, ... to pick the bg1/bg2 row classes that D1_6_3
					// defines.
					c++;
					if(c>2){c=1;}
					
					Response.Write("<tr class=bg"+c+" align=center>");
					Response.Write("<td><input type=checkbox name=SelID value='"+t+"'></td>");
					Response.Write("<td><a href=\"AspxOS_User.aspx?A=LookUser&LookUser="+HttpUtility.HtmlEncode(u)+"\" target=_blank>"+HttpUtility.HtmlEncode(u)+"</a></td>");
					Response.Write("<td>"+belrinia.GetZT(s)+"</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r1)+"</td>");
					Response.Write("</tr>");
				}
			}
			conn.Close();
						// The toolbar is written inside the list table, before the form is closed,
						// so its inputs are posted with the checkboxes.
						D1_6_IPT();

			Response.Write("</form>");
			// Receives the clamped NextPage and AllPage computed above, and the action name in a
			// so the pager links back to this listing.
			Response.Write(belrinia.PageEnd("","",MaxNum,Count_00,AllPage,NextPage,a));
		}
		/// <summary>
		/// Writes the toolbar for the IP listing: select-all, a validity period, delete, and the
		/// H5/H6 IP options with a text field named IP.
		/// </summary>
		private void D1_6_IPT()
		{
			Response.Write("<tr>");
			Response.Write("<td colspan=18>");
				Response.Write("<table bgcolor=#f0f0f0 cellSpacing=1 cellPadding=0 width=100%>");
					Response.Write("<tr>");
						// The Sel() function it calls is emitted by D1_6_3's script and toggles
						// every checkbox named SelID.
						Response.Write("<td bgcolor=#fdfdfd align=center width=105 colspan=18><input type=checkbox name=All onclick=Sel()> 全选</td>");
					Response.Write("</tr>");
					Response.Write("<tr>");
						Response.Write("<td bgcolor=#fdfdfd><br>");
							// Option values are day counts (0.01 of a day is 14.4 minutes); D1_6_5
							// and D1_6_7 add them to the current time with AddDays.
							Response.Write("选择有效时间：<select name=U8_2T>");
							Response.Write("<Option value=0.01>15分钟内");
							Response.Write("<Option value=0.02>30分钟内");
							Response.Write("<Option value=0.04>一小时内");
							Response.Write("<Option value=1>1天内");
							Response.Write("<Option value=2>2天内");
							Response.Write("<Option value=3>3天内");
							Response.Write("<Option value=4>4天内");
							Response.Write("<Option value=5>5天内");
							Response.Write("<Option value=6>6天内");
							Response.Write("<Option value=7>7天内");
							Response.Write("<Option value=30>30天内");
							Response.Write("<Option value=365>1年内");
							Response.Write("</select>");
						Response.Write("</td>");
					Response.Write("</tr>");
					Response.Write("<tr>");
						Response.Write("<td bgcolor=#fdfdfd colspan=18>");
							Response.Write("<input type=radio name=U8_1T value='Del'> 删 除&nbsp;&nbsp;&nbsp;&nbsp;");
						Response.Write("</td>");
					Response.Write("</tr>");
					Response.Write("<tr>");
						Response.Write("<td bgcolor=#fdfdfd colspan=18>");
							Response.Write("<input type=radio name=U8_1T value='H5'> 锁死一个IP&nbsp;&nbsp;&nbsp;&nbsp;");
							Response.Write("<input type=radio name=U8_1T value='H6'> 封闭一个IP段 ( 如果是IP段则用逗号分隔，如：127.0.0.1,127.0.0.8 ) &nbsp;&nbsp;&nbsp;&nbsp;IP地址/段： <input type=text name=IP value=''></td>");
					Response.Write("</tr>");
					Response.Write("<tr>");
						Response.Write("<td colspan=18 align=right>");
							Response.Write("<input type=submit value=' 执行命令 '>&nbsp;&nbsp;&nbsp;&nbsp;");
						Response.Write("</td></tr>");
				Response.Write("</table>");
			Response.Write("</td></tr>");
		}
		/// <summary>
		/// Renders the member-management page: it checks the login and power, writes the search
		/// form and the action form L, fills the rows through the database-specific lister, and
		/// emits the client script that routes the chosen action.
		/// </summary>
		private void D1_6_3()
		{
            Banner_Admin();
			// Redirects when the current login is not a member, and then when it lacks level "2"
			// in both A1 and A2.
			if(belrinia.User_HY(LoginName,"")!="Y"){belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2","很抱歉！您还没有登陆。");}
			if(belrinia.User_Power(LoginName,"A1","2")=="N" && belrinia.User_Power(LoginName,"A2","2")=="N"){belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2","权限不够！");}
			belrinia.JsCo();
			belrinia.JsIs();
			belrinia.JsCk();

			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：会员的帐号管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr></table>");
			Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Response.Write("<td align=center>");
				Response.Write("<table cellSpacing=1 cellPadding=0 width=100%>");
					Response.Write("<tr>");
					Response.Write("<td align=center colspan=8 height=38>--== 会 员 列 表  ==--</td>");
					Response.Write("</tr>");
					
					// The search form posts A=D1_6_3 back to this page; the listers read the
					// Search value and filter U1_1 with LIKE.
					Response.Write("<tr><form name=Se method=post action='AspxOS_Admin.aspx'><input type=hidden name=A value='D1_6_3'>");
					Response.Write("<td align=center colspan=8>按 <font color=red>[ 登陆帐号 ]</font> 进行查找：<input type=text name=Search value=\""+HttpUtility.HtmlEncode(belrinia.ck("Search"))+"\"><input type=submit value='Go'></td>");
					Response.Write("</tr></form>");
					
					// Form L carries hidden A, U8_1 and U8_2 fields, which CZ() fills before
					// submitting, so the action chosen in the browser decides which handler runs.
					Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(CZ())><input type=hidden name=A value=''><input type=hidden name=U8_1 value=''><input type=hidden name=U8_2 value=''>");
					Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>选择</td><td>状态</td><td>帐号</td><td>手机</td><td>邮箱</td><td>注册/连续未登陆</td><td>最后登陆时的IP</td><td>发贴</td><td><nobr>积分</nobr></td></tr>");
					// SelSQL picks the backend: "0" for SQL Server and "1" for Access; any other
					// value writes no rows.
					switch(belrinia.SelSQL())
					{
						case "0":D1_6_3_SQL();break;
						case "1":D1_6_3_MDB();break;
					}
					// The script is written after the rows and the toolbar, so CZ() and Sel()
					// refer to inputs that already exist in form L.
					Response.Write("<script>");
						Response.Write("function CZ()");
						Response.Write("{");
							Response.Write("n=L.elements.length;S=0;");
							// Finds the checked U8_1T radio button; if none is checked, the alert
							// fires and the submission is stopped.
							Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U8_1T'){if(L.elements[i].checked==true){SEL=L.elements[i].value;S++;}}}");
							Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
							Response.Write("switch(SEL)");
							Response.Write("{");
								Response.Write("case 'Del':");
								Response.Write("document.L.U8_2.value=L.U8_2T.value;document.L.A.value='D1_6_4';");
								Response.Write("break;");
								
								Response.Write("case 'H1':");
								Response.Write("document.L.U8_2.value=L.U8_2T.value;document.L.A.value='D1_6_5';");
								Response.Write("break;");
								
								Response.Write("case 'H2':");
								Response.Write("document.L.U8_2.value=L.U8_2T.value;document.L.A.value='D1_6_5';");
								Response.Write("break;");
								
								Response.Write("case 'H3':");
								Response.Write("document.L.U8_2.value=L.U8_2T.value;document.L.A.value='D1_6_5';");
								Response.Write("break;");
								
								Response.Write("case 'HH':");
								Response.Write("document.L.U8_2.value=L.U8_2T.value;document.L.A.value='D1_6_6';");
								Response.Write("break;");
								
								// H4 takes its value from the DieNum field and JI from JiNum,
								// while the other cases copy the selected period from U8_2T.
								Response.Write("case 'H4':");
								Response.Write("document.L.U8_2.value=L.DieNum.value;document.L.A.value='D1_6_5';");
								Response.Write("break;");
								
								Response.Write("case 'JI':");
								Response.Write("document.L.U8_2.value=L.JiNum.value;document.L.A.value='D1_6_J';");
								Response.Write("break;");
							Response.Write("}");
							// The selected code goes into U8_1 so the handler knows which
							// restriction to apply.
							Response.Write("L.U8_1.value=SEL;document.L.target='_self';document.L.submit();return;");
						Response.Write("}");
						
						// Sets every SelID checkbox to the state of the All checkbox.
						Response.Write("function Sel()");
						Response.Write("{");
						Response.Write("n=L.elements.length;");
						Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='SelID'){L.elements[i].checked=L.All.checked}}");
						Response.Write("}");
					Response.Write("</script>");
				Response.Write("</table>");
			Response.Write("</td>");
			Response.Write("</TR>");
			Response.Write("</table>");
		}
		/// <summary>
		/// Writes the member toolbar: select-all, a period selector and radio buttons H1 to H4, HH,
		/// Del and JI, whose values CZ() reads.
		/// </summary>
		private void D1_6_3T()
		{
			Response.Write("<tr>");
			Response.Write("<td colspan=18>");
				Response.Write("<table bgcolor=#f0f0f0 cellSpacing=1 cellPadding=0 width=100%>");
					Response.Write("<tr>");
						Response.Write("<td bgcolor=#fdfdfd align=center width=68><input type=checkbox name=All onclick=Sel()> 全选</td>");
					Response.Write("</tr>");
					Response.Write("<tr bgcolor=#fdfdfd>");
						Response.Write("<td><br>");
							Response.Write("有效时间：<select name=U8_2T>");
							Response.Write("<Option value=0.01>15分钟内");
							Response.Write("<Option value=0.02>30分钟内");
							Response.Write("<Option value=0.04>一小时内");
							Response.Write("<Option value=1>1天内");
							Response.Write("<Option value=2>2天内");
							Response.Write("<Option value=3>3天内");
							Response.Write("<Option value=4>4天内");
							Response.Write("<Option value=5>5天内");
							Response.Write("<Option value=6>6天内");
							Response.Write("<Option value=7>7天内");
							Response.Write("<Option value=30>30天内");
							Response.Write("<Option value=365>1年内");
							Response.Write("</select>");
							Response.Write("<input type=radio name=U8_1T value='H1'>屏蔽发言&nbsp;&nbsp;&nbsp;&nbsp;");
							Response.Write("<input type=radio name=U8_1T value='H2'>禁止发言&nbsp;&nbsp;&nbsp;&nbsp;");
							Response.Write("<input type=radio name=U8_1T value='H3'>禁止登陆&nbsp;&nbsp;&nbsp;&nbsp;");
							// Clicking H4 reveals the DieNum count field, which defaults to 1.
							Response.Write("<input type=radio name=U8_1T value='H4' onclick=DIE.style.display=''>死机 <span ID=DIE style=display:none>次数：<input size=2 type=text name=DieNum value='1' onKeyPress=isnum() style=height:18></span>&nbsp;&nbsp;&nbsp;&nbsp;");
							Response.Write("<input type=radio name=U8_1T value='HH'>恢复正常&nbsp;&nbsp;&nbsp;&nbsp;");
							Response.Write("<input type=radio name=U8_1T value='Del'>删除帐号&nbsp;&nbsp;&nbsp;&nbsp;");
						Response.Write("</td>");
					Response.Write("</tr>");
					Response.Write("<tr bgcolor=#fdfdfd>");
						Response.Write("<td>");
							// Clicking JI reveals the JiNum field; D1_6_J adds the number to every
							// member's U1_16 value.
							Response.Write("<input type=radio name=U8_1T value='JI' onclick=J1_1.style.display=''>全体加分 <span ID=J1_1 style=display:none>分数：<input size=4 type=text name=JiNum value='100' onKeyPress=isnum() style=height:18></span>&nbsp;&nbsp;&nbsp;&nbsp;");
						Response.Write("</td>");
					Response.Write("</tr>");
					Response.Write("<tr>");
						Response.Write("<td colspan=18 align=right>");
							Response.Write("<input type=submit value=' 执行命令 '>&nbsp;&nbsp;&nbsp;&nbsp;");
						Response.Write("</td></tr>");
				Response.Write("</table>");
			Response.Write("</td></tr>");
		}
		/// <summary>
		/// Lists one page of members from SQL Server. The paging arithmetic matches D1_6_IP_MDB,
		/// and for each member it adds the P_QZ_U8 state, the day counts and the profile columns.
		/// </summary>
		private void D1_6_3_SQL()
		{
			string[] RNum=new string[2];
			RNum[0]="";
			RNum[1]="";
			Int32 c=0;
			string s,t,u,v,r,r1,r2,r3,r4,r5,r6,r7,r14,r16,id;
			string a="D1_6_3";
			string sql,sql1,sql2;
			Int32 Count_00=18;
            Int32 i, n, strt;
            Int32 MaxNum = 0;
			string Search=belrinia.ck("Search");
			// Quotes in the search text are doubled by SqlText before the text is placed inside
			// LIKE '%...%'.
			if(Search!="")
			{
				sql="select count(*) as c from P_QZ_U1 where U1_1 like '%"+SqlText(Search)+"%'";
				sql2=" * from P_QZ_U1  where U1_1 like '%"+SqlText(Search)+"%' order by U1_ID DESC";
			}
			else
			{
				sql="select count(*) as c from P_QZ_U1";
				sql2=" * from P_QZ_U1 order by U1_ID DESC";
			}
			// The count uses the same filter as the row query, so MaxNum and the pages agree.
			MaxNum = Convert.ToInt32(belrinia.GetSqlMax(sql));
			
			
			
			Int32 NextPage;
			string NextPage1=belrinia.ck("NextPage");
			string NextPage2=belrinia.ck("NextPage8");
			
			if(NextPage1!="")
			{
				NextPage=Convert.ToInt32(NextPage1);
			}
			else
			{
				NextPage=0;
			}
			
			if(NextPage2!="")
			{
				NextPage=Convert.ToInt32(NextPage2)-1;
			}
			
			if(NextPage*Count_00>=MaxNum){NextPage=MaxNum/Count_00;}
			
			
			
			if(NextPage>=0)
			{
				strt=(NextPage+1)*Count_00;
			}
			else
			{
				strt=Count_00;
			}
			
		    n=strt-Count_00;
			i = MaxNum - n;
			
			/*计算总页数*/
				Int32 AllPage;
				AllPage=MaxNum/Count_00;
				if(AllPage.ToString().IndexOf(".")>0){AllPage=AllPage+1;}
			
			

			
			if(i > Count_00){i=Count_00;}
			/*===========特殊页处理===========*/
				if(i <= Count_00){strt=n+i;}
				if(belrinia.ck("PageEnd")=="Y"){strt=MaxNum;n=strt-Count_00;NextPage=AllPage;}
				if(strt<1){strt=1;}
			
			sql1 = "select top "+strt.ToString()+sql2;
			SqlConnection conn = new SqlConnection(belrinia.MySQL());
			conn.Open();
			SqlCommand cmd=new SqlCommand(sql1,conn);
			// The reader skips n rows, then writes up to strt-n rows, stopping early when the
			// result set ends.
			SqlDataReader dr=cmd.ExecuteReader();for(int j=0;j<n;j++){dr.Read();}for(int j=n;j<strt;j++)
			{
				if(dr.Read())
				{
					id=dr["U1_ID"].ToString();
					r=dr["U1_1"].ToString();
					
					r1=dr["U1_2"].ToString();
					r4=dr["U1_4"].ToString();
					r5=dr["U1_5"].ToString();
					r6=dr["U1_6"].ToString();
					r7=dr["U1_7"].ToString();
					r14=dr["U1_14"].ToString();
					r16=dr["U1_16"].ToString();
					
					c++;
					if(c>2){c=1;}
					
			            // A second query per member fetches its U8_1 code and U8_2 value from
			            // P_QZ_U8 into RNum.
			            s="select U8_1,U8_2 from P_QZ_U8 where U1_1='"+SqlText(r)+"'";
			            belrinia.GetDB2(s,"U8_1,U8_2",ref RNum);
						
						r2=RNum[0].ToString();
						r3=RNum[1].ToString();
			            u=belrinia.GetZT(r2);
			            // The status cell shows GetZT's text for the code, followed by "->" and
			            // the stored value; when GetZT returns an empty string, the cell is left
			            // empty.
			            if(u!=""){u=u+"->"+HttpUtility.HtmlEncode(r3);}
					
					
					// Days since U1_6, using whole days from TimeSpan.Days; Convert.ToDateTime
					// throws FormatException if the stored text is not a date.
					TimeSpan s1 = (DateTime.Now - Convert.ToDateTime(r6));int l;l=s1.Days;
					
					t=l.ToString();
				
					s1 = (DateTime.Now - Convert.ToDateTime(r4));l=s1.Days;
					
					
					v=l.ToString();
					
					
					
					
					Response.Write("<tr class=bg"+c+" align=center>");
					Response.Write("<td><input type=checkbox name=SelID value='"+id+"'></td>");
					Response.Write("<td>"+u+"</td>");
					Response.Write("<td align=left><a href=\"AspxOS_User.aspx?A=LookUser&LookUser="+HttpUtility.HtmlEncode(r)+"\" target=_blank>"+HttpUtility.HtmlEncode(r)+"</a></td>");
					Response.Write("<td><a href=\"AspxOS_User.aspx?A=LookUser&LookUser="+HttpUtility.HtmlEncode(r)+"\" target=_blank>"+HttpUtility.HtmlEncode(r1)+"</a></td>");
					Response.Write("<td align=left>"+HttpUtility.HtmlEncode(r5)+"</td>");
					// The cell under the 注册/连续未登陆 header shows v (days since U1_4), then t (days
					// since U1_6).
					Response.Write("<td>"+v+"天/"+t+"天</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r7)+"</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r14)+"</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r16)+"</td>");
					Response.Write("</tr>");
				}
			}
			conn.Close();
			// As in the IP listing, the toolbar goes in before the form closes and the pager
			// follows.
			D1_6_3T();

			Response.Write("</form>");
			Response.Write(belrinia.PageEnd("","",MaxNum,Count_00,AllPage,NextPage,a));
		}
		/// <summary>
		/// The Access counterpart of D1_6_3_SQL: the filters, paging, per-member lookup and HTML
		/// are the same, with an OleDb connection and GetMdbMax for the count.
		/// </summary>
		private void D1_6_3_MDB()
		{
			string[] RNum=new string[2];
			RNum[0]="";
			RNum[1]="";
			Int32 c=0;
			string s,t,u,v,r,r1,r2,r3,r4,r5,r6,r7,r14,r16,id;
			string a="D1_6_3";
			string sql,sql1,sql2;
			Int32 Count_00=18;
            Int32 i, n, strt;
            Int32 MaxNum = 0;
			string Search=belrinia.ck("Search");
			if(Search!="")
			{
				sql="select count(*) as c from P_QZ_U1 where U1_1 like '%"+SqlText(Search)+"%' ";
				sql2=" * from P_QZ_U1  where U1_1 like '%"+SqlText(Search)+"%' order by U1_ID DESC";
			}
			else
			{
				sql="select count(*) as c from P_QZ_U1";
				sql2=" * from P_QZ_U1 order by U1_ID DESC";
			}
			MaxNum = Convert.ToInt32(belrinia.GetMdbMax(sql));
			
			
			
			Int32 NextPage;
			string NextPage1=belrinia.ck("NextPage");
			string NextPage2=belrinia.ck("NextPage8");
			
			if(NextPage1!="")
			{
				NextPage=Convert.ToInt32(NextPage1);
			}
			else
			{
				NextPage=0;
			}
			
			if(NextPage2!="")
			{
				NextPage=Convert.ToInt32(NextPage2)-1;
			}
			
			if(NextPage*Count_00>=MaxNum){NextPage=MaxNum/Count_00;}
			
			
			
			if(NextPage>=0)
			{
				strt=(NextPage+1)*Count_00;
			}
			else
			{
				strt=Count_00;
			}
			
			
			
			n=strt-Count_00;
			i = MaxNum - n;
			
			/*计算总页数*/
				Int32 AllPage;
				AllPage=MaxNum/Count_00;
				if(AllPage.ToString().IndexOf(".")>0){AllPage=AllPage+1;}
			
			
			if(i > Count_00){i=Count_00;}
			/*===========特殊页处理===========*/
				if(i <= Count_00){strt=n+i;}
				if(belrinia.ck("PageEnd")=="Y"){strt=MaxNum;n=strt-Count_00;NextPage=AllPage;}
				if(strt<1){strt=1;}
			sql1 = "select top "+strt.ToString()+sql2;
			OleDbConnection conn = new OleDbConnection(belrinia.MyMDB());
			conn.Open();
			OleDbCommand cmd=new OleDbCommand(sql1,conn);
			OleDbDataReader dr=cmd.ExecuteReader();for(int j=0;j<n;j++){dr.Read();}for(int j=n;j<strt;j++)
			{
				if(dr.Read())
				{
					id=dr["U1_ID"].ToString();
					r=dr["U1_1"].ToString();
					
					r1=dr["U1_2"].ToString();
					r4=dr["U1_4"].ToString();
					r5=dr["U1_5"].ToString();
					r6=dr["U1_6"].ToString();
					r7=dr["U1_7"].ToString();
					r14=dr["U1_14"].ToString();
					r16=dr["U1_16"].ToString();
			
					c++;
					if(c>2){c=1;}
					
			            s="select U8_1,U8_2 from P_QZ_U8 where U1_1='"+SqlText(r)+"'";
			            belrinia.GetDB2(s,"U8_1,U8_2",ref RNum);
						
						r2=RNum[0].ToString();
						r3=RNum[1].ToString();
			            u=belrinia.GetZT(r2);
			            if(u!=""){u=u+"->"+HttpUtility.HtmlEncode(r3);}
					
					
					
					TimeSpan s1 = (DateTime.Now - Convert.ToDateTime(r6));int l;l=s1.Days;
					
					t=l.ToString();
				
					s1 = (DateTime.Now - Convert.ToDateTime(r4));l=s1.Days;
					
					
					
					v=l.ToString();
					
					
					
					Response.Write("<tr class=bg"+c+" align=center>");
					Response.Write("<td><input type=checkbox name=SelID value='"+id+"'></td>");
					Response.Write("<td>"+u+"</td>");
					Response.Write("<td align=left><a href=\"AspxOS_User.aspx?A=LookUser&LookUser="+HttpUtility.HtmlEncode(r)+"\" target=_blank>"+HttpUtility.HtmlEncode(r)+"</a></td>");
					Response.Write("<td><a href=\"AspxOS_User.aspx?A=LookUser&LookUser="+HttpUtility.HtmlEncode(r)+"\" target=_blank>"+HttpUtility.HtmlEncode(r1)+"</a></td>");
					Response.Write("<td align=left>"+HttpUtility.HtmlEncode(r5)+"</td>");
					Response.Write("<td>"+v+"天/"+t+"天</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r7)+"</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r14)+"</td>");
					Response.Write("<td>"+HttpUtility.HtmlEncode(r16)+"</td>");
					Response.Write("</tr>");
				}
			}
			conn.Close();
			D1_6_3T();

			Response.Write("</form>");
			Response.Write(belrinia.PageEnd("","",MaxNum,Count_00,AllPage,NextPage,a));
		}
		/// <summary>
		/// Shared permission gate: it redirects when the user is not logged in, or when User_Power
		/// returns "N" for the given power name and level.
		/// </summary>
		public void GetPower(string U3_1,string U3_2)
		{
			string RNum="";
			if(belrinia.User_HY(LoginName,"")!="Y"){belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2","很抱歉！您还没有登陆。");}
			RNum=belrinia.User_Power(LoginName,U3_1,U3_2);
			if(RNum=="N"){belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2","权限不够！");}
		}
		/// <summary>
		/// Deletes the selected members and their P_QZ_U8 rows, refreshes with User_U8_Ref, and
		/// returns to the member list.
		/// </summary>
		private void D1_6_4()
		{
			belrinia.IsReg(evvitor());
			GetPower("A1","2");
			string sql;
			// SafeIDs reduces the posted list to comma-separated integers before it is
			// concatenated into the id queries.
			string SelID=SafeIDs(belrinia.cf("SelID"));

			if(SelID!="")
			{
				// Each id is first turned into the login name, because P_QZ_U8 rows are keyed by
				// name, not by id.
				string[] SelIDs=SelID.Split(',');
				for(int i=0;i<SelIDs.Length;i++)
				{
					this.ID=SelIDs[i].ToString();
					sql="select U1_1 from P_QZ_U1 where U1_ID="+this.ID;
					string U1_1=belrinia.GetDB(sql,"U1_1");
					// These deletes run before the P_QZ_U1 delete; once the member row is gone,
					// the name lookup would return nothing.
					sql="delete from P_QZ_U8 where U1_1='"+SqlText(U1_1)+"'";belrinia.WriteDB(sql);
				}
			}
			sql = "delete from P_QZ_U1 where U1_ID in("+SelID+")";
			belrinia.WriteDB(sql);
			// Called after the writes so that the refresh reflects the new P_QZ_U8 state.
			belrinia.User_U8_Ref();
			belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_3");
		}
		/// <summary>
		/// Adds the posted number to U1_16 for every member, since the update has no WHERE clause,
		/// then refreshes the user cache.
		/// </summary>
		private void D1_6_J()
		{
			belrinia.IsReg(evvitor());
			GetPower("A1","2");
			string sql;
			belrinia.cf("SelID");
			belrinia.cf("U8_1");
			string U8_2=belrinia.cf("U8_2");

			int JiNum;
			// A value that is not an integer skips the update, but the cache refresh and redirect
			// still happen.
			if(int.TryParse(U8_2,out JiNum))
			{
				sql = "update P_QZ_U1 set U1_16=U1_16+"+JiNum.ToString();
				belrinia.WriteDB(sql);
			}
			belrinia.Ref_User_Cache();
			belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_3");
		}
		/// <summary>
		/// Writes or refreshes a restriction for each selected member: it converts U8_2 into an
		/// expiry time or a count, then upserts one P_QZ_U8 row per member and code.
		/// </summary>
		private void D1_6_5()
		{
			belrinia.IsReg(evvitor());
			string sql;
			string RNum="";
			string U8_ID;
			GetPower("A1","2");
			string SelID=SafeIDs(belrinia.cf("SelID"));
			string U8_1=belrinia.cf("U8_1");
			string U8_2=belrinia.cf("U8_2");
			if(U8_1=="H1" || U8_1=="H2" || U8_1=="H3")
			{
				DateTime dt=DateTime.Now;dt=dt.AddDays(Convert.ToDouble(U8_2));
				U8_2=dt.ToString();
			}
			// H4 stores a count rather than a date, and an empty count is treated as 1.
			if(U8_1=="H4" && U8_2==""){U8_2="1";}

			// H5 needs a non-empty value and stores an expiry of now plus 0.02 days (28.8
			// minutes), whatever period was posted.
			if(U8_1=="H5")
			{
				if(U8_2!=""){RNum=U8_2;}
				else{belrinia.GoTo("AspxOS_Admin.aspx","操作失败！");}
				DateTime dt=DateTime.Now;dt=dt.AddDays(0.02);
				U8_2=dt.ToString();
			}
			
			// H6 stores an expiry of now plus 365 days.
			if(U8_1=="H6")
			{
				if(U8_2!=""){RNum=U8_2;}
				else{belrinia.GoTo("AspxOS_Admin.aspx","操作失败！");}
				DateTime dt=DateTime.Now;dt=dt.AddDays(365);
				U8_2=dt.ToString();
			}
			
			// Inside the loop, RNum is set to each member's login name and used as the P_QZ_U8
			// key.
			if(SelID!="")
			{
				string[] SelIDs=SelID.Split(',');
				for(int i=0;i<SelIDs.Length;i++)
				{
					this.ID=SelIDs[i].ToString();
					sql="select U1_1 from P_QZ_U1 where U1_ID="+this.ID;
					RNum=belrinia.GetDB(sql,"U1_1");
					sql="select U8_ID from P_QZ_U8 where U1_1='"+SqlText(RNum)+"' and U8_1='"+SqlText(U8_1)+"'";
					U8_ID=belrinia.GetDB(sql,"U8_ID");
					// Looking up the (name, code) pair first means a repeated action updates the
					// existing row's U8_2 rather than adding a second row.
					if(U8_ID=="")
					{
						sql="insert into P_QZ_U8(U1_1,U8_1,U8_2) values('"+SqlText(RNum)+"','"+SqlText(U8_1)+"','"+SqlText(U8_2)+"')";
						belrinia.WriteDB(sql);
					}
					else
					{
						sql="update P_QZ_U8 set U8_2='"+SqlText(U8_2)+"' where U8_ID="+U8_ID;
						belrinia.WriteDB(sql);
					}
				}
			}
			belrinia.User_U8_Ref();
			belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_3");
		}
		/// <summary>
		/// Restores the selected members by deleting their P_QZ_U8 rows whose code matches '%H_',
		/// which covers H1 to H6 and HH.
		/// </summary>
		private void D1_6_6()
		{
			belrinia.IsReg(evvitor());
			GetPower("A1","2");
			string sql;
			string SelID=SafeIDs(belrinia.cf("SelID"));
			if(SelID!="")
			{
				string[] SelIDs=SelID.Split(',');
				for(int i=0;i<SelIDs.Length;i++)
				{
					this.ID=SelIDs[i].ToString();
					sql="select U1_1 from P_QZ_U1 where U1_ID="+this.ID;
					string U1_1=belrinia.GetDB(sql,"U1_1");
					// Rows whose code does not end in H plus one character are left in place.
					sql="delete from P_QZ_U8 where U1_1='"+SqlText(U1_1)+"' and U8_1 like '%H_'";belrinia.WriteDB(sql);
				}
			}
			belrinia.User_U8_Ref();
			belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_3");
		}
		/// <summary>
		/// Locks an IP or IP range typed into the IP field: the text itself becomes the
		/// P_QZ_U1-style name key in P_QZ_U8, with an expiry of now plus the posted day count.
		/// </summary>
		private void D1_6_7()
		{
			belrinia.IsReg(evvitor());
			string sql;
			string RNum="";
			string U8_2="";
			string U8_ID="";
			GetPower("A1","2");
			belrinia.cf("SelID");
			string U8_1=belrinia.cf("U8_1");
			U8_2=belrinia.cf("U8_2");

			// For H6 this text may hold two addresses separated by a comma, as the toolbar
			// describes; it is stored as it is typed.
			string U1_1=belrinia.cf("IP");
			
			// H5 and H6 differ only in their code; both convert U8_2 from days into an absolute
			// expiry time.
			if(U8_1=="H5")
			{
				if(U1_1!=""){RNum=U1_1;}
				else{belrinia.GoTo("AspxOS_Admin.aspx","操作失败！");}
				DateTime dt=DateTime.Now;dt=dt.AddDays(Convert.ToDouble(U8_2));
				U8_2=dt.ToString();
			}
			
			if(U8_1=="H6")
			{
				if(U1_1!=""){RNum=U1_1;}
				else{belrinia.GoTo("AspxOS_Admin.aspx","操作失败！");}
				DateTime dt=DateTime.Now;dt=dt.AddDays(Convert.ToDouble(U8_2));
				U8_2=dt.ToString();
			}
					// The same upsert as D1_6_5: an existing row for this IP text and code gets
					// the new expiry; otherwise a row is inserted.
					sql="select U8_ID from P_QZ_U8 where U1_1='"+SqlText(RNum)+"' and U8_1='"+SqlText(U8_1)+"'";
					U8_ID=belrinia.GetDB(sql,"U8_ID");
					if(U8_ID=="")
					{
						sql="insert into P_QZ_U8(U1_1,U8_1,U8_2) values('"+SqlText(RNum)+"','"+SqlText(U8_1)+"','"+SqlText(U8_2)+"')";
						belrinia.WriteDB(sql);
					}
					else
					{
						sql="update P_QZ_U8 set U8_2='"+SqlText(U8_2)+"' where U8_ID="+U8_ID;
						belrinia.WriteDB(sql);
					}
			belrinia.User_U8_Ref();
			belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_3");
		}
		/// <summary>
		/// Doubles single quotes so a value stays inside a quoted SQL literal, e.g. O'Neil becomes
		/// O''Neil; null becomes an empty string.
		/// </summary>
		private string SqlText(string s)
		{
			if(s==null){return "";}
			return s.Replace("'","''");
		}
		/// <summary>
		/// Normalizes a comma-separated id list: it trims each part, drops parts that do not parse
		/// as Int32 and rejoins the rest, so " 3, x,07" becomes "3,7" and null becomes an empty
		/// string.
		/// </summary>
		private string SafeIDs(string SelID)
		{
			if(SelID==null){return "";}
			StringBuilder sb=new StringBuilder();
			foreach(string id in SelID.Split(','))
			{
				int n;
				// int.TryParse also accepts a leading sign, so "-2" is kept as -2.
				if(int.TryParse(id.Trim(),out n))
				{
					if(sb.Length>0){sb.Append(",");}
					sb.Append(n.ToString());
				}
			}
			return sb.ToString();
		}
	}
}
