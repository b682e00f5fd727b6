/*
 * Adds admin maintenance actions to the page: a form that starts a batched rebuild of the forum
 * tables P_QZ_B6 and P_QZ_B2 from P_QZ_B3, a pass that recomputes forum statistics, clearing of
 * the P_QZ_B10 table, and clearing of application state. The rebuild runs across many requests.
 * D2_2_5 posts the form with A=D2_2_6 into a hidden iframe. D2_2_6 reads counters from the request
 * and calls the SQL Server or Access copy routine, chosen by pnx.SelSQL(). Look_MSG then reports
 * progress and emits a meta refresh that calls D2_2_6 again with the updated counters, plus the
 * category total held in Session["AllDB"]. The two clearing actions confirm first: a request
 * without OK=Y only renders a confirmation form.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using AspxOS_Tools;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Security.Cryptography;
namespace AspxOS_EvviTor
{
	public partial class AspxOS_Admin: System.Web.UI.Page
	{
		/// <summary>
		/// 系统数据库升级(D2_2_5)
		/// </summary>
		private void D2_2_5()
		{
			Banner_Admin();
			GetPower1();
			//-----------------------------
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：系统数据库升级</td></tr></table>");
			// The hidden div J holds the iframe named temp. The form targets that iframe and shows
			// J on submit, so the batched progress output runs inside the iframe. The stop button
			// hides J and reloads temp.aspx into the iframe, which replaces the page whose meta
			// refresh keeps the chain going.
			Response.Write("<div ID=J style='position:absolute;top:350;left:100;display:none;border:2 solid #acd'><iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe></div>");
			Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18>欢迎使用AspxOS.Com系统</td></tr>");
			Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' target=temp onsubmit=J.style.display=''><tr><td><table width=100%>");
			Response.Write("<table width=100%>");
			Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0><center>选择SQL版本升级方案</center></td></tr>");
			Response.Write("<tr>");
			// The values 1 and 2 match the cases in D2_2_6's switch. Submitting with no radio
			// selected falls to its default branch, which asks the user to choose an operation.
			Response.Write("<td><input type=radio name=Sel value='1'>1.整理论坛贴子</td>");
			Response.Write("<td><input type=radio name=Sel value='2'>2.统计论坛资料</td>");
			Response.Write("</tr>");			
			Response.Write("</table>");
			Response.Write("</td></tr>");
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// The hidden field A carries D2_2_6 as the action name for the next request.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_2_6'><input type=submit value='执行操作'>&nbsp;&nbsp;<input type=button value='终止操作' onclick=J.style.display='none';window.open('temp.aspx','temp','')><br><br></td></tr>") ;
			Response.Write("</table>");
			Response.Write("<table width=100% bgcolor=#ffffff><tr><td ID=Test style=color:#f00></td></tr></table>");
			Response.Write("</td></tr></form></table>");
		}

		/// <summary>
		/// 升级数据库(D2_2_6)
		/// </summary>
		private void D2_2_6()
		{
			pnx.IsReg(evvitor());
			GetPower1();						
			string Sel;
			string EM="";
			string DB="";
			string A="D2_2_6";
			//------------
			int Begin=0;
			int AllDB=0;
			int ERR=0;
			int Max=0;
			int B1_ID_NO=0;
			//-------------
			string Begin2,ERR2,Max2,B1_ID_NO2;
			
			//-------------
			System.Text.StringBuilder SB=new System.Text.StringBuilder();
			//-------------
			Sel=pnx.ck("Sel");
			// These counters come back through the refresh URL built by Look_MSG. On the first
			// submit they are empty, so every counter starts at 0. A non-numeric value would make
			// Convert.ToInt32 throw.
			ERR2=pnx.ck("ERR2");
			Max2=pnx.ck("Max2");
			Begin2=pnx.ck("Begin2");
			B1_ID_NO2=pnx.ck("B1_ID_NO2");
				
			//--------------------
			if(ERR2!=""){ERR+=Convert.ToInt32(ERR2);}
			if(Max2!=""){Max+=Convert.ToInt32(Max2);}
			if(Begin2!=""){Begin+=Convert.ToInt32(Begin2);}
			if(B1_ID_NO2!=""){B1_ID_NO=Convert.ToInt32(B1_ID_NO2);}
			// The category total travels through the session rather than a local variable.
			// D2_2_6_SQL reads it back and recounts whenever it is empty or below 1.
			Session["AllDB"]=pnx.ck("AllDB2");
			
			//-------------
			SB.Append("<style>body{font-size:12px}</style><body oncontextmenu='return false'>");
			// The connection test runs only for SelSQL "0". On the other path DB stays empty, so
			// the abort below cannot trigger.
			if(pnx.SelSQL()=="0")TestSQL(ref DB,ref EM);
			SB.Append(EM);
			if(DB=="N")
			{
				SB.Append("<br>由于数据库连接失败！操作被终止！");
				Response.Write(SB);
				return;
			}
			switch (Sel)
			{
				case "1":
					switch(pnx.SelSQL())
					{
						case "0":
							// The copy routine updates Begin, AllDB, ERR and Max by reference.
							// When every category is done it ends the response itself, so Look_MSG
							// is not reached.
							D2_2_6_SQL(B1_ID_NO,ref Begin,ref AllDB,ref ERR,ref Max);
							break;
						case "1":
							D2_2_6_MDB(B1_ID_NO,ref Begin,ref AllDB,ref ERR,ref Max);
							break;
					}													
					Look_MSG(Sel,SB.ToString(),Max,AllDB,ERR,Begin,B1_ID_NO,A);
					break;
				case "2":
					// Statistics are computed in one request, with no refresh chain.
					D2_2_6_2();
					Response.Write(SB);
					Response.Write("<br><font color=blue>数据已统计完！</font>");
					Response.End();
					break;
				default:	
					SB.Append("<br>请选择一个操作！");
					Response.Write(SB);
					Response.End();
					break;
			}
		}

		/// <summary>
		/// 记录反馈
		/// </summary>
		private void Look_MSG(string Sel,string EM,int Max,int AllDB,int ERR,int Begin,int B1_ID_NO,string A)
		{
			// EM already holds the style header and any connection messages built in D2_2_6, so
			// the progress text is appended after them.
			System.Text.StringBuilder SB=new System.Text.StringBuilder();
			SB.Append(EM);
			SB.Append("待整理的记录："+AllDB+"条。<br><br><font color=red>已经成功整理出 <b>"+Max+"</b> 条记录！有："+"<b>"+ERR+"</b>条记录没有整理成功！</font>");
			SB.Append("<br><br><font color=blue>下面正从第"+B1_ID_NO+"个分类的第："+"<b>"+Begin+"</b> 条记录开始整理......</font>");
			Response.Write(SB);
				// A category is finished once the rows read reach its total. The parameters here
				// are local copies, so this advance affects only the URL below. Example: with
				// AllDB=120, the first batch leaves Begin=100 and the chain stays on the category.
				// The second batch reads 20 more, making Begin=120, so B1_ID_NO moves to the next
				// index and Begin and AllDB reset to 0.
				if(AllDB<=Begin)
				{
					Response.Write("第"+B1_ID_NO+"个分类下的所有数据整理完成！开始下一个分类...");
					B1_ID_NO+=1;
					Begin=0;
					AllDB=0;
				}
				// A zero-delay refresh re-requests the page with the same action and Sel plus all
				// counters, which continues the batch loop until the copy routine ends the
				// response.
				Response.Write("<meta http-equiv='refresh' content='0;url="+"AspxOS_Admin.aspx?A="+A+"&Begin2="+Begin+"&Sel="+Sel+"&ERR2="+ERR+"&Max2="+Max+"&AllDB2="+AllDB+"&B1_ID_NO2="+B1_ID_NO+"'>"); 
		}


		/// <summary>
		/// 统计用户及分类资料
		/// </summary>
		private void D2_2_6_2()
		{
			string SQL;
			string cs="";
			string[] DB={"","",""};

			// pnx.NB_All_ID("B") returns a comma-separated list of category ids. Empty pieces,
			// such as the one after a trailing comma, are skipped.
			string B=pnx.NB_All_ID("B");	
			foreach(string s in B.Split(','))
			{
				cs=s.ToString();
				if(cs!="")
				{
					// For each category: the total row count is stored under slot "2", the count
					// of rows with SubID=0 under slot "1", and the count of rows whose B6_1 falls
					// within two days of now is stored separately.
					SQL="select count(*) as c from P_QZ_B3 where B1_ID="+cs+"";
					pnx.Write_MaxDB(cs,"2",pnx.GetMaxDB(SQL));
					SQL="select count(*) as c from P_QZ_B3 where SubID=0 and B1_ID="+cs+"";
					pnx.Write_MaxDB(cs,"1",pnx.GetMaxDB(SQL));
					// DateTime.Now is embedded as text, so its format follows the server's current
					// culture.
					SQL="select count(*) as c from P_QZ_B3 where DateDiff(\"d\",B6_1,'"+DateTime.Now+"')<2 and B1_ID="+cs+"";
					pnx.Write_MaxDB_ToDay(cs,pnx.GetMaxDB(SQL));
					// The category's P_QZ_B12 row is deleted before a fresh insert. A category
					// with no SubID=0 rows is left with no row at all, because the insert is
					// skipped when id is empty.
					SQL="delete from P_QZ_B12 where B1_ID="+cs;
					pnx.WriteDB(SQL);
					SQL="select top 1 * from P_QZ_B3 where SubID=0 and B1_ID="+cs+" order BY B6_ID DESC";
					pnx.GetDB2(SQL,"B6_ID,U1_1,B6_14",ref DB);
					string id=DB[0].ToString();
					// Single quotes are doubled so the user name and title can sit inside SQL
					// string literals.
					string U1=DB[1].ToString().Replace("'","''");
					string title=DB[2].ToString().Replace("'","''");
					if(id!="")
					{
						SQL="insert into P_QZ_B12(B1_ID,B6_ID,U1_1,B12_1,B12_2) values("+cs+","+id+",'"+U1+"','"+title+"','"+DateTime.Now+"')";
						pnx.WriteDB(SQL);
					}
				 }
				}
			// Site-wide figures use the same slot convention as above: "1" for the SubID=0 count
			// and "2" for all rows. They are written under H0 for users and B0 for posts, with the
			// newest user taken by highest U1_ID.
			SQL="select count(*) as c from P_QZ_U1";
			pnx.Write_MaxDB("H0","1",pnx.GetMaxDB(SQL));
			SQL="select top 1 U1_1 from P_QZ_U1 order by U1_ID DESC";
			pnx.Write_NewDB("0",pnx.GetDB(SQL,"U1_1"));
			SQL="select count(*) as c from P_QZ_B3 ";
			pnx.Write_MaxDB("B0","2",pnx.GetMaxDB(SQL));
			SQL="select count(*) as c from P_QZ_B3 where SubID=0";
			pnx.Write_MaxDB("B0","1",pnx.GetMaxDB(SQL));
		}
		
		/// <summary>
		/// 整理贴子 D2_2_6_SQL
		/// </summary>
		private void D2_2_6_SQL(int B1_ID_NO,ref int Begin,ref int AllDB,ref int ERR,ref int Max)
		{
			string B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_ID,B1_ID="",SubID,U1_1,U1_1_2;
			string Where="";
			string SQL;
			string RST="";
			int B=0;
			System.Data.SqlClient.SqlConnection MyConnection = new SqlConnection(pnx.MySQL());
			SqlDataReader MyReader;
			SqlConnection MyConnection2 = new SqlConnection(pnx.MySQL());
			// Only the very first batch of a run (category index 0, Begin 0) empties both target
			// tables. Every later batch appends.
			if(B1_ID_NO<1 && Begin<1)
			{
				SQL= "delete from P_QZ_B6";
				pnx.WriteSql(SQL);
				SQL= "delete from P_QZ_B2";
				pnx.WriteSql(SQL);
			}
			SqlCommand MyCommand2;
			SqlDataReader MyReader2;
			string[] B_ID=pnx.NB_All_ID("B").Split(',');
			B=B_ID.Length;
			// Once B1_ID_NO passes the last index, Where stays empty. The same happens for an
			// empty list entry. Either case ends the whole run here.
			if(B1_ID_NO<B)
			{
				Where=B_ID[B1_ID_NO];
			}

			if(Where=="")
			{
				Response.Write("总共有<b>"+B+"</b>条分类<br>第"+B1_ID_NO+"个分类下的所有数据整理完成！<font color=blue>所有数据整理完！</font>");
				Response.End();
			}

			SQL="select count(*) as c from P_QZ_B3 where SubID=0 and B1_ID="+Where;
			// A non-empty session total is reused, so P_QZ_B3 is counted only when no total is
			// carried or it is below 1.
			if(Session["AllDB"]!=null)
			{
				RST=Session["AllDB"].ToString();
				if(RST!=""){AllDB=Convert.ToInt32(RST);}
			}
			if(AllDB<1)
			{
				AllDB=Convert.ToInt32(pnx.GetSqlMax(SQL));
			}
	
			// The query below is capped at 300 rows, so reaching 300 ends the category. Resetting
			// Begin and AllDB to 0 makes Look_MSG see 0<=0 and advance to the next category index.
			if(Begin>=300)
			{
				Begin=0;
				AllDB=0;
				return;
			}

			SQL= "select top 300 * from P_QZ_B3 where SubID=0 and B1_ID="+Where+" order by B6_ID DESC";
			MyConnection.Open();
			SqlCommand MyCommand = new SqlCommand(SQL, MyConnection);
			MyReader = MyCommand.ExecuteReader();
			// Each request opens a fresh reader, so the Begin rows already handled are read and
			// discarded to reach the resume point.
			for(int i=0;i<Begin;i++)
			{
				MyReader.Read();		
			}	
			// Each request processes at most 100 top-level posts before handing back to Look_MSG.
			for(int i=0;i<100;i++)
			{
				if(MyReader.Read())
				{
					// Begin counts every row read, including rows that were skipped or failed, so
					// it always tracks the reader position.
					Begin+=1;
					B6_1=MyReader["B6_1"].ToString();
					B6_2=MyReader["B6_2"].ToString();
					B6_3=MyReader["B6_3"].ToString();
					B6_3_2=MyReader["B6_3_2"].ToString();
					B6_4=MyReader["B6_4"].ToString();
					B6_5=MyReader["B6_5"].ToString();
					B6_6=MyReader["B6_6"].ToString();
					B6_7=MyReader["B6_7"].ToString();
					B6_8=MyReader["B6_8"].ToString();
					B6_9=MyReader["B6_9"].ToString();
					B6_10=MyReader["B6_10"].ToString();
					B6_11=MyReader["B6_11"].ToString();
					B6_12=MyReader["B6_12"].ToString();
					B6_13=MyReader["B6_13"].ToString();
					// The title and body pass through strGL and pnx.strLen with limits 45 and 245.
					// The same processed text goes into both P_QZ_B6 and P_QZ_B2.
					B6_14=pnx.strLen(strGL(MyReader["B6_14"].ToString()),45);
					B6_15=pnx.strLen(strGL(MyReader["B6_15"].ToString()),245);
					B6_16=MyReader["B6_16"].ToString();
					B6_17=MyReader["B6_17"].ToString();
					B6_18=MyReader["B6_18"].ToString();
					B6_19=MyReader["B6_19"].ToString();
					B6_20=MyReader["B6_20"].ToString();
					B6_21=MyReader["B6_21"].ToString();
					B6_ID=MyReader["B6_ID"].ToString();
					B1_ID=MyReader["B1_ID"].ToString();
					SubID=MyReader["SubID"].ToString();
					U1_1=MyReader["U1_1"].ToString();
					U1_1_2=MyReader["U1_1_2"].ToString();
					 		
					try
					{
						SQL= "select * from P_QZ_B6 where SubID=0 and B6_ID="+B6_ID;
						// A post is copied only when pnx.CkDB reports N for its B6_ID in P_QZ_B6,
						// so rerunning over the same rows does not insert it again.
						if(pnx.CkDB(SQL)=="N")
						{									
							// Identity insert lets P_QZ_B6 keep the source B6_ID values, so
							// replies still point to their parent through SubID.
							SQL= "set identity_insert P_QZ_B6 on";
							pnx.WriteSql(SQL);
							// Text values are escaped by SqlStr. The numeric columns B6_3, B6_12,
							// B6_17, B6_3_2, SubID, B1_ID and B6_ID are embedded unquoted, exactly
							// as read.
							SQL= "insert into P_QZ_B6(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('"+SqlStr(B6_1)+"','"+SqlStr(B6_2)+"',"+B6_3+",'"+SqlStr(B6_4)+"','"+SqlStr(B6_5)+"','"+SqlStr(B6_6)+"','"+SqlStr(B6_7)+"','"+SqlStr(B6_8)+"','"+SqlStr(B6_9)+"','"+SqlStr(B6_10)+"','"+SqlStr(B6_11)+"',"+B6_12+",'"+SqlStr(B6_13)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"','"+SqlStr(B6_16)+"',"+B6_17+",'"+SqlStr(B6_18)+"','"+SqlStr(B6_19)+"','"+SqlStr(B6_20)+"','"+SqlStr(B6_21)+"',"+B6_3_2+","+SubID+","+B1_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(U1_1_2)+"',"+B6_ID+")";
							pnx.WriteSql(SQL);
							SQL= "insert into P_QZ_B2(B6_ID,U1_1,B6_1,B6_14,B6_15) values("+B6_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(B6_1)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"')";
							pnx.WriteSql(SQL);

							// Replies are the P_QZ_B3 rows whose SubID equals the parent's B6_ID.
							// They are read on a second connection because MyReader still holds
							// the first one open.
							SQL= "select * from P_QZ_B3 where SubID="+B6_ID;
							MyConnection2.Open();
							MyCommand2 = new SqlCommand(SQL, MyConnection2);
							MyReader2 = MyCommand2.ExecuteReader();
							while(MyReader2.Read())
							{
								B6_1=MyReader2["B6_1"].ToString();
								B6_2=MyReader2["B6_2"].ToString();
								B6_3=MyReader2["B6_3"].ToString();
								B6_3_2=MyReader2["B6_3_2"].ToString();
								B6_4=MyReader2["B6_4"].ToString();
								B6_5=MyReader2["B6_5"].ToString();
								B6_6=MyReader2["B6_6"].ToString();
								B6_7=MyReader2["B6_7"].ToString();
								B6_8=MyReader2["B6_8"].ToString();
								B6_9=MyReader2["B6_9"].ToString();
								B6_10=MyReader2["B6_10"].ToString();
								B6_11=MyReader2["B6_11"].ToString();
								B6_12=MyReader2["B6_12"].ToString();
								B6_13=MyReader2["B6_13"].ToString();
								B6_14=pnx.strLen(strGL(MyReader2["B6_14"].ToString()),45);
								B6_15=pnx.strLen(strGL(MyReader2["B6_15"].ToString()),245);
								B6_16=MyReader2["B6_16"].ToString();
								B6_17=MyReader2["B6_17"].ToString();
								B6_18=MyReader2["B6_18"].ToString();
								B6_19=MyReader2["B6_19"].ToString();
								B6_20=MyReader2["B6_20"].ToString();
								B6_21=MyReader2["B6_21"].ToString();
								B6_ID=MyReader2["B6_ID"].ToString();
								B1_ID=MyReader2["B1_ID"].ToString();
								SubID=MyReader2["SubID"].ToString();
								U1_1=MyReader2["U1_1"].ToString();
								U1_1_2=MyReader2["U1_1_2"].ToString();
								SQL= "set identity_insert P_QZ_B6 on";
								pnx.WriteSql(SQL);
								SQL= "insert into P_QZ_B6(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('"+SqlStr(B6_1)+"','"+SqlStr(B6_2)+"',"+B6_3+",'"+SqlStr(B6_4)+"','"+SqlStr(B6_5)+"','"+SqlStr(B6_6)+"','"+SqlStr(B6_7)+"','"+SqlStr(B6_8)+"','"+SqlStr(B6_9)+"','"+SqlStr(B6_10)+"','"+SqlStr(B6_11)+"',"+B6_12+",'"+SqlStr(B6_13)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"','"+SqlStr(B6_16)+"',"+B6_17+",'"+SqlStr(B6_18)+"','"+SqlStr(B6_19)+"','"+SqlStr(B6_20)+"','"+SqlStr(B6_21)+"',"+B6_3_2+","+SubID+","+B1_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(U1_1_2)+"',"+B6_ID+")";
								pnx.WriteSql(SQL);
								SQL= "insert into P_QZ_B2(B6_ID,U1_1,B6_1,B6_14,B6_15) values("+B6_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(B6_1)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"')";
								pnx.WriteSql(SQL);
							}
							MyConnection2.Close();
						}
						// Max counts top-level posts handled, including ones already present.
						// Replies are not counted.
						Max+=1;
					}
					catch(Exception)
					{
						// Closing here keeps MyConnection2 from being left open, which would make
						// the next parent's Open fail. ERR counts failed parents, not failed
						// replies.
						MyConnection2.Close();
						ERR+=1;
					}
				}
			}
			MyConnection.Close();
		}

		/// <summary>
		/// 整理贴子 D2_2_6_MDB
		/// </summary>
		private void D2_2_6_MDB(int B1_ID_NO,ref int Begin,ref int AllDB,ref int ERR,ref int Max)
		{
			string B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_ID,B1_ID,SubID,U1_1,U1_1_2;
			string Where="";
			string SQL;
			int B=0;
			System.Data.OleDb.OleDbConnection MyConnection = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
			OleDbDataReader MyReader;
			OleDbConnection MyConnection2 = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
			if(B1_ID_NO<1 && Begin<1)
			{
				SQL= "delete from P_QZ_B6";
				pnx.WriteMdb(SQL);
				SQL= "delete from P_QZ_B2";
				pnx.WriteMdb(SQL);
			}
			OleDbCommand MyCommand2;
			OleDbDataReader MyReader2;

			string[] B_ID=pnx.NB_All_ID("B").Split(',');
			B=B_ID.Length;
			if(B1_ID_NO<B)
			{
				Where=B_ID[B1_ID_NO];
			}

			if(Where=="")
			{
				Response.Write("总共有<b>"+B+"</b>条分类<br>第"+B1_ID_NO+"个分类下的所有数据整理完成！<font color=blue>所有数据整理完！</font>");
				Response.End();
			}

			SQL="select count(*) as c from P_QZ_B3 where SubID=0 and B1_ID="+Where;
			// Unlike the SQL Server routine, the total is recounted on every call and the session
			// value is ignored. There is no 300-row cap, so every top-level post in the category
			// is read.
			AllDB=Convert.ToInt32(pnx.GetMdbMax(SQL));
			// A finished category resets both counters to 0, so Look_MSG advances to the next
			// index.
			if(Begin>=AllDB)
			{
				Begin=0;
				AllDB=0;
				return;
			}		
			SQL= "select * from P_QZ_B3 where SubID=0 and B1_ID="+Where+" order by B6_ID DESC";
			MyConnection.Open();
			OleDbCommand MyCommand = new OleDbCommand(SQL, MyConnection);
			MyReader = MyCommand.ExecuteReader();
			for(int i=0;i<Begin;i++)
			{
				MyReader.Read();		
			}
			for(int i=0;i<100;i++)
			{
				if(MyReader.Read())
				{
					Begin+=1;
					B6_1=MyReader["B6_1"].ToString();
					B6_2=MyReader["B6_2"].ToString();
					B6_3=MyReader["B6_3"].ToString();
					B6_3_2=MyReader["B6_3_2"].ToString();
					B6_4=MyReader["B6_4"].ToString();
					B6_5=MyReader["B6_5"].ToString();
					B6_6=MyReader["B6_6"].ToString();
					B6_7=MyReader["B6_7"].ToString();
					B6_8=MyReader["B6_8"].ToString();
					B6_9=MyReader["B6_9"].ToString();
					B6_10=MyReader["B6_10"].ToString();
					B6_11=MyReader["B6_11"].ToString();
					B6_12=MyReader["B6_12"].ToString();
					B6_13=MyReader["B6_13"].ToString();
					B6_14=pnx.strLen(strGL(MyReader["B6_14"].ToString()),45);
					B6_15=pnx.strLen(strGL(MyReader["B6_15"].ToString()),245);
					B6_16=MyReader["B6_16"].ToString();
					B6_17=MyReader["B6_17"].ToString();
					B6_18=MyReader["B6_18"].ToString();
					B6_19=MyReader["B6_19"].ToString();
					B6_20=MyReader["B6_20"].ToString();
					B6_21=MyReader["B6_21"].ToString();
					B6_ID=MyReader["B6_ID"].ToString();
					B1_ID=MyReader["B1_ID"].ToString();
					SubID=MyReader["SubID"].ToString();
					U1_1=MyReader["U1_1"].ToString();
					U1_1_2=MyReader["U1_1_2"].ToString();			
					try
					{		
						// This path inserts without first checking P_QZ_B6 for an existing B6_ID
						// and does not set identity insert, leaving the id handling to the Access
						// table.
						SQL= "insert into P_QZ_B6(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('"+SqlStr(B6_1)+"','"+SqlStr(B6_2)+"',"+B6_3+",'"+SqlStr(B6_4)+"','"+SqlStr(B6_5)+"','"+SqlStr(B6_6)+"','"+SqlStr(B6_7)+"','"+SqlStr(B6_8)+"','"+SqlStr(B6_9)+"','"+SqlStr(B6_10)+"','"+SqlStr(B6_11)+"',"+B6_12+",'"+SqlStr(B6_13)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"','"+SqlStr(B6_16)+"',"+B6_17+",'"+SqlStr(B6_18)+"','"+SqlStr(B6_19)+"','"+SqlStr(B6_20)+"','"+SqlStr(B6_21)+"',"+B6_3_2+","+SubID+","+B1_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(U1_1_2)+"',"+B6_ID+")";
						pnx.WriteMdb(SQL);

						SQL= "insert into P_QZ_B2(B6_ID,U1_1,B6_1,B6_14,B6_15) values("+B6_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(B6_1)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"')";
						pnx.WriteMdb(SQL);
						SQL= "select * from P_QZ_B3 where SubID="+B6_ID;
						MyConnection2.Open();
						MyCommand2 = new OleDbCommand(SQL, MyConnection2);
						MyReader2 = MyCommand2.ExecuteReader();
						while(MyReader2.Read())
						{
							B6_1=MyReader2["B6_1"].ToString();
							B6_2=MyReader2["B6_2"].ToString();
							B6_3=MyReader2["B6_3"].ToString();
							B6_3_2=MyReader2["B6_3_2"].ToString();
							B6_4=MyReader2["B6_4"].ToString();
							B6_5=MyReader2["B6_5"].ToString();
							B6_6=MyReader2["B6_6"].ToString();
							B6_7=MyReader2["B6_7"].ToString();
							B6_8=MyReader2["B6_8"].ToString();
							B6_9=MyReader2["B6_9"].ToString();
							B6_10=MyReader2["B6_10"].ToString();
							B6_11=MyReader2["B6_11"].ToString();
							B6_12=MyReader2["B6_12"].ToString();
							B6_13=MyReader2["B6_13"].ToString();
							B6_14=pnx.strLen(strGL(MyReader2["B6_14"].ToString()),45);
							B6_15=pnx.strLen(strGL(MyReader2["B6_15"].ToString()),245);
							B6_16=MyReader2["B6_16"].ToString();
							B6_17=MyReader2["B6_17"].ToString();
							B6_18=MyReader2["B6_18"].ToString();
							B6_19=MyReader2["B6_19"].ToString();
							B6_20=MyReader2["B6_20"].ToString();
							B6_21=MyReader2["B6_21"].ToString();
							B6_ID=MyReader2["B6_ID"].ToString();
							B1_ID=MyReader2["B1_ID"].ToString();
							SubID=MyReader2["SubID"].ToString();
							U1_1=MyReader2["U1_1"].ToString();
							U1_1_2=MyReader2["U1_1_2"].ToString();
							SQL= "insert into P_QZ_B6(B6_1,B6_2,B6_3,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_20,B6_21,B6_3_2,SubID,B1_ID,U1_1,U1_1_2,B6_ID) values('"+SqlStr(B6_1)+"','"+SqlStr(B6_2)+"',"+B6_3+",'"+SqlStr(B6_4)+"','"+SqlStr(B6_5)+"','"+SqlStr(B6_6)+"','"+SqlStr(B6_7)+"','"+SqlStr(B6_8)+"','"+SqlStr(B6_9)+"','"+SqlStr(B6_10)+"','"+SqlStr(B6_11)+"',"+B6_12+",'"+SqlStr(B6_13)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"','"+SqlStr(B6_16)+"',"+B6_17+",'"+SqlStr(B6_18)+"','"+SqlStr(B6_19)+"','"+SqlStr(B6_20)+"','"+SqlStr(B6_21)+"',"+B6_3_2+","+SubID+","+B1_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(U1_1_2)+"',"+B6_ID+")";
							pnx.WriteMdb(SQL);
							SQL= "insert into P_QZ_B2(B6_ID,U1_1,B6_1,B6_14,B6_15) values("+B6_ID+",'"+SqlStr(U1_1)+"','"+SqlStr(B6_1)+"','"+SqlStr(B6_14)+"','"+SqlStr(B6_15)+"')";
							pnx.WriteMdb(SQL);
						}
						MyConnection2.Close();
						Max+=1;
					}
					catch(Exception)
					{
						MyConnection2.Close();
						ERR+=1;
					}
				}
			}
			MyConnection.Close();
		}
		
		/// <summary>
		/// SQL 字符串文字中的单引号转义
		/// </summary>
		private static string SqlStr(string s)
		{
			// Null becomes an empty string, and each single quote is doubled for use inside a
			// quoted SQL literal, for example O'Neil becomes O''Neil.
			return s==null?"":s.Replace("'","''");
		}

		/// <summary>
		/// 计数器清零(D1_2_1)
		/// </summary>
		private void D1_2_1()
		{
			Banner_Admin();
			GetPower1();
			string OK=pnx.ck("OK");
			
			// Without OK=Y the request only renders a confirmation form that posts A=D1_2_1 with
			// OK=Y. Response.End stops there, so the delete runs only on the confirmed post.
			if(OK!="Y")
			{
				Response.Write("<body><center><table><tr><td height=200></td></tr><form name=LZ method=post action='"+"AspxOS_Admin.aspx"+"'><tr><td align=center><input type=submit value='确定将计数器清零' style=height:30;background-color:#eee></td></tr><input type=hidden name=A value='"+"D1_2_1"+"'><input type=hidden name=OK value='Y'></form></table></center>");
				Response.End();	
			}
			// Every row of P_QZ_B10 is removed, with no filter.
			string SQL="delete from P_QZ_B10";
			pnx.WriteDB(SQL);

			pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","计数已清零！");
		}
		
		/// <summary>
		/// 重起网站清缓存(D1_2_2)
		/// </summary>
		private void D1_2_2()
		{
			Banner_Admin();
			GetPower1();
			
			string OK=pnx.ck("OK");
			
			// The same confirm-then-act pattern as D1_2_1, with the form posting A=D1_2_2.
			if(OK!="Y")
			{
				Response.Write("<body><center><table><tr><td height=200></td></tr><form name=LZ method=post action='"+"AspxOS_Admin.aspx"+"'><tr><td align=center><input type=submit value='确定要重起网站' style=height:30;background-color:#eee></td></tr><input type=hidden name=A value='"+"D1_2_2"+"'><input type=hidden name=OK value='Y'></form></table></center>");
				Response.End();	
			}

			// Locking around RemoveAll keeps other requests from writing application state
			// mid-clear. Only application-state entries are removed, while sessions and the
			// running process are left untouched.
			Application.Lock();
			Application.RemoveAll();
			Application.UnLock();
			pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","网站已重起！");
		}
	}
}
