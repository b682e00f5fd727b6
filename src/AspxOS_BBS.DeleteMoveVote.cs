/*
 * Handles forum work on posts: clearing poll and related rows before posts are deleted, moving
 * posts between boards, recording votes, and posting, showing and deleting short notices per
 * board. Database work is routed by pnx.SelSQL(). "0" goes to the SqlClient variants, "1" to the
 * OleDb variants, and any other value does nothing. Each backend variant opens its own connection,
 * reads the caller's query with a reader, and for every row issues further statements through pnx
 * helpers. Notice lists are cached in Application under "XZB_TreeID_ID_" plus the board id. Writes
 * clear that entry through XZB_Ref so that Play_XZB rebuilds it on the next display.
 */
using System;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Web.Mail;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
	/// <summary>
	/// 论坛 
	/// </summary>
	public partial class AspxOS_BBS : System.Web.UI.Page
	{
		#region 删除帖子和删除引用贴

        /// <summary>
        /// Sends the caller's query to the backend-specific poll cleanup. The query must return the
        /// columns B6_ID and B6_4.
        /// </summary>
        private void DelTP(string strSQL)
        {
            string SelectDB;
            SelectDB = pnx.SelSQL();
            switch(SelectDB)
            {
                case "0" :
                    DelTP_SQL(strSQL);
		            break;
	            case "1" :
		            DelTP_MDB(strSQL);
                    break;
	            default :
		            break;
            }
        }
        private void DelTP_SQL(string strSQL)
		{
			SqlConnection MyConn = new SqlConnection(pnx.MySQL());
			MyConn.Open();
			SqlCommand MyCommand = new SqlCommand(strSQL, MyConn);
			SqlDataReader MyReader;
			MyReader = MyCommand.ExecuteReader();

			string B6_ID;
			string B6_4;

			while(MyReader.Read())
			{					
				B6_ID=MyReader["B6_ID"].ToString();
				B6_4=MyReader["B6_4"].ToString();
        		// Only rows whose B6_4 is "1" lose poll data. For such a row, P_QZ_B8 rows keyed
        		// by the B7_ID looked up in P_QZ_B7 are deleted first, then the P_QZ_B7 row
        		// itself. An empty lookup skips the B8 delete, but the B7 delete still runs.
        		if(B6_4=="1")
				{
					
					// strSQL is reused for the follow-up statements. The reader was built from the
					// original command, so overwriting the variable does not change which rows the
					// loop visits.
					strSQL="select B7_ID from P_QZ_B7 where B7_3='1' and ID="+B6_ID;
					
					string B7_ID=pnx.GetDB(strSQL,"B7_ID");
					if(B7_ID!="")
					{
						strSQL="delete from P_QZ_B8 where ID="+B7_ID;
						pnx.WriteDB(strSQL);	
					}
					
					strSQL="delete from P_QZ_B7 where B7_3='1' and ID="+B6_ID;
					pnx.WriteDB(strSQL);	
		
				}	
			}
			MyConn.Close();	
		}
		/// <summary>
		/// Same steps as DelTP_SQL, but over an OleDb connection built from pnx.MyMDB().
		/// </summary>
		private void DelTP_MDB(string strSQL)
		{
			OleDbConnection MyConn = new OleDbConnection(pnx.MyMDB());
			MyConn.Open();
			OleDbCommand MyCommand = new OleDbCommand(strSQL, MyConn);
			OleDbDataReader MyReader;
			MyReader = MyCommand.ExecuteReader();

			string B6_ID;
			string B6_4;

			while(MyReader.Read())
			{					
				B6_ID=MyReader["B6_ID"].ToString();
				B6_4=MyReader["B6_4"].ToString();
        		if(B6_4=="1")
				{
					
					strSQL="select B7_ID from P_QZ_B7 where B7_3='1' and ID="+B6_ID;
					
					string B7_ID=pnx.GetDB(strSQL,"B7_ID");
					if(B7_ID!="")
					{
						strSQL="delete from P_QZ_B8 where ID="+B7_ID;
						pnx.WriteDB(strSQL);	
					}
					
					strSQL="delete from P_QZ_B7 where B7_3='1' and ID="+B6_ID;
					pnx.WriteDB(strSQL);	
		
				}	
			}
			MyConn.Close();	
		}

        /// <summary>
        /// Sends the caller's query to the backend-specific delete. The query must return a B6_ID
        /// column.
        /// </summary>
        private void DelB5(string strSQL)
        {
            string SelectDB;
            SelectDB = pnx.SelSQL();
            switch(SelectDB)
            {
                case "0" :
                    DelB5_SQL(strSQL);
		            break;
	            case "1" :
		            DelB5_MDB(strSQL);
                    break;
	            default :
		            break;
            }
        }
		private void DelB5_SQL(string strSQL)
		{
			SqlConnection MyConn = new SqlConnection(pnx.MySQL());
			MyConn.Open();
			SqlCommand MyCommand = new SqlCommand(strSQL, MyConn);
			SqlDataReader MyReader;
			MyReader = MyCommand.ExecuteReader();

			while(MyReader.Read())
			{					
				string B6_ID=MyReader["B6_ID"].ToString();
				
				
				// Every row's B6_ID removes all P_QZ_B5 rows carrying that id. The deletes go
				// through pnx.WriteDB, not through the connection the reader holds open.
				strSQL="delete from P_QZ_B5 where B6_ID="+B6_ID;
				pnx.WriteDB(strSQL);
			}
			MyConn.Close();	
		}
		private void DelB5_MDB(string strSQL)
		{
			OleDbConnection MyConn = new OleDbConnection(pnx.MyMDB());
			MyConn.Open();
			OleDbCommand MyCommand = new OleDbCommand(strSQL, MyConn);
			OleDbDataReader MyReader;
			MyReader = MyCommand.ExecuteReader();

			while(MyReader.Read())
			{					
				string B6_ID=MyReader["B6_ID"].ToString();
				
				
				strSQL="delete from P_QZ_B5 where B6_ID="+B6_ID;
				pnx.WriteDB(strSQL);
			}
			MyConn.Close();	
		}

		/// <summary>
		/// Works out the points taken from each author. This is the absolute value of setting "9_8"
		/// (2 when empty) plus the absolute value of "9_9" (1 when empty). For example, "-5" and
		/// empty give 5 + 1 = 6, and both empty give 3.
		/// </summary>
		private void Del_16(string strSQL)
		{
			string Temp_T1_2;
			int MyTemp=0;
			int T9_8=2;
			Temp_T1_2=pnx.GetSet("9_8");
			if(Temp_T1_2!="")
			{
				// Convert.ToInt32 throws if the stored setting is not an integer.
				T9_8=Convert.ToInt32(Temp_T1_2);
			}
			MyTemp=Math.Abs(T9_8);
			// T9_8 is reused to hold the second setting, so it is reset to that setting's default
			// of 1 first.
			T9_8=1;
			Temp_T1_2=pnx.GetSet("9_9");
			if(Temp_T1_2!="")
			{
				T9_8=Convert.ToInt32(Temp_T1_2);
			}
			MyTemp+=Math.Abs(T9_8);
            string SelectDB;
            SelectDB = pnx.SelSQL();
            switch(SelectDB)
            {
                case "0" :
                    Del_16_SQL(strSQL,MyTemp);
		            break;
	            case "1" :
		            Del_16_MDB(strSQL,MyTemp);
                    break;
	            default :
		            break;
            }
        }
		private void Del_16_SQL(string strSQL,int U1_16)
		{
			SqlConnection MyConn = new SqlConnection(pnx.MySQL());
			MyConn.Open();
			SqlCommand MyCommand = new SqlCommand(strSQL, MyConn);
			SqlDataReader MyReader;
			MyReader = MyCommand.ExecuteReader();

			string U1_1;
			while(MyReader.Read())
			{								
				U1_1=MyReader["U1_1"].ToString();
				
				// Each row charges its U1_1 the computed points and lowers U1_18 and U1_19 by one.
				// A user appearing in several rows is charged once per row.
				strSQL="update P_QZ_U1 set U1_16=U1_16-"+U1_16+",U1_18=U1_18-1,U1_19=U1_19-1 where U1_1='"+U1_1+"'";
				pnx.WriteSql(strSQL);
				
				// The user's cached data is refreshed after each update.
				pnx.User_Cache(U1_1);
			}
			MyConn.Close();		
		}
		private void Del_16_MDB(string strSQL,int U1_16)
		{
			OleDbConnection MyConn = new OleDbConnection(pnx.MyMDB());
			MyConn.Open();
			OleDbCommand MyCommand = new OleDbCommand(strSQL, MyConn);
			OleDbDataReader MyReader;
			MyReader = MyCommand.ExecuteReader();

			string U1_1;
			while(MyReader.Read())
			{								
				U1_1=MyReader["U1_1"].ToString();
				
				strSQL="update P_QZ_U1 set U1_16=U1_16-"+U1_16+",U1_18=U1_18-1,U1_19=U1_19-1 where U1_1='"+U1_1+"'";
				// This variant writes through WriteMdb, where the SQL variant uses WriteSql.
				pnx.WriteMdb(strSQL);
				
				pnx.User_Cache(U1_1);
			}
			MyConn.Close();		
		}
		#endregion

		#region 帖子的处理

		/// <summary>
		/// 帖子的处理
		/// </summary>
		private void D1_3_3_3()
		{
			// Moves the posts listed in form field B6_ID (comma-separated ids) from board T to
			// board ID. The move then refreshes both board listings and sends the user to the
			// target board.
			pnx.IsReg(evvitor());

			string strSQL="";
			string TpID="";
			
			string B6_ID;
			string ID;
			string MyTp;
			
			string[] MyArr=new string[2];
			
			MyArr[0]="";
			MyArr[1]="";

			MyTp=pnx.cf("T");

			B6_ID=pnx.cf("B6_ID");
			ID=pnx.cf("ID");
			
			if(B6_ID=="" || ID=="")
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+MyTp,"移动失败！");
			}

			// IsIdList rejects any empty piece, so "1,,2" or a trailing comma fails the same way
			// as a missing value.
			if(!IsIdList(B6_ID) || !IsId(ID) || !IsId(MyTp))
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+MyTp,"移动失败！");
			}

			if(pnx.User_HY(LoginName,"")!="Y")
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+MyTp,"很抱歉！您还没有登陆。");
			}
		
			int T1_16=0;
			int T1_18=0;
			int T1_19=0;
			int T1_20=0;
			
			pnx.MyU(LoginName,ref T1_16,ref T1_18,ref T1_19,ref T1_20);

			string U1_10=pnx.User_Power(LoginName,"A4","5");
			
			int B2_2=0;
			string BBS_Admin="";
			pnx.NB_Admin(LoginName,M1_1,MyTp,ref BBS_Admin,ref B2_2);

			// The move is allowed for holders of power "A4"/"5" or for board admins whose level
			// B2_2 is at least 1.
			if(U1_10!="Y" && B2_2<1)
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+MyTp,"移动失败！权限不够！");
			}
			
			DateTime PNX_Now=DateTime.Now;

			string Str="";
			// Power holders move every listed post. One P_QZ_SJ log row is written per post, then
			// B6 and B3 are each updated with a single IN statement.
			if(U1_10=="Y")
			{
				string[] words=B6_ID.Split(',');
				int i=0;
				for(i=0;i<words.Length;i++)
				{
					TpID=words[i].ToString();

					// The log text names the source and target boards via their B1_1 field, so it
					// is the same for every post in the batch.
					Str="从"+pnx.NB_Get(M1_1,MyTp,"B1_1")+"版块移入"+pnx.NB_Get(M1_1,ID,"B1_1")+"版";
					
					strSQL="insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values("+TpID+",'2','13','"+LoginName+"','"+PNX_Now+"','"+Str+"')";
					pnx.WriteDB(strSQL);              							
				}
				strSQL="update P_QZ_B6 set B1_ID="+ID+" where B6_ID in("+B6_ID+")";
				pnx.WriteDB(strSQL);

				strSQL="update P_QZ_B3 set B1_ID="+ID+" where B6_ID in("+B6_ID+")";
				pnx.WriteDB(strSQL);

			}
			else
			{
				string[] words2=B6_ID.Split(',');
				int i=0;
				// Other moderators move post by post. Each post is first looked up on the source
				// board, and MyArr receives B6_7 and B6_ID in that order.
				for(i=0;i<words2.Length;i++)
				{
					TpID=words2[i].ToString();

					strSQL="select * from P_QZ_B6 where B6_ID="+TpID+" and B1_ID="+MyTp;
					pnx.GetDB2(strSQL,"B6_7,B6_ID",ref MyArr);
					// A post is skipped when its B6_7 is "4" or when no row matched, which leaves
					// the returned id empty.
					if(MyArr[0]!="4" && MyArr[1]!="")
					
					{
						

						Str="从"+pnx.NB_Get(M1_1,MyTp,"B1_1")+"版块移入"+pnx.NB_Get(M1_1,ID,"B1_1")+"版";
					
						strSQL="insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4,SJ_5) values("+TpID+",'2','13','"+LoginName+"','"+PNX_Now+"','"+Str+"')";
						pnx.WriteDB(strSQL);              							
				
						// The B6_7<>'3' condition keeps posts in state 3 on their board even
						// though the log row above has already been written.
						strSQL="update P_QZ_B6 set B1_ID="+ID+" where B6_7<>'3' and B6_ID="+TpID;
						pnx.WriteDB(strSQL);

						strSQL="update P_QZ_B3 set B1_ID="+ID+" where B6_7<>'3' and B6_ID="+TpID;
						pnx.WriteDB(strSQL);

					}
				

				}
			}
			// Both boards' cached listings and the ZD listing are rebuilt before the redirect, so
			// the moved posts show in their new place.
			Ref_ListBBS(MyTp);
			
			Ref_ListBBS(ID);

			Ref_ListZD();

			pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+ID);

		}

		/// <summary>
		/// Returns true only when the string is non-null and, after trimming, is one or more ASCII
		/// digits. "12" and " 7 " pass, while "", "-1" and "1.5" fail. Callers keep using the
		/// untrimmed text.
		/// </summary>
		private static bool IsId(string s)
		{
			if(s==null) return false;
			string p=s.Trim();
			if(p.Length==0) return false;
			for(int j=0;j<p.Length;j++)
			{
				if(p[j]<'0' || p[j]>'9') return false;
			}
			return true;
		}

		/// <summary>
		/// Splits on commas and requires every piece to pass IsId. "3,4" passes, while "3," and ""
		/// fail, because splitting "" yields one empty piece.
		/// </summary>
		private static bool IsIdList(string s)
		{
			if(s==null) return false;
			string[] parts=s.Split(',');
			for(int i=0;i<parts.Length;i++)
			{
				if(!IsId(parts[i])) return false;
			}
			return true;
		}

		/// <summary>
		/// 移动贴子
		/// </summary>
		/// <param name="TreeID"></param>
		private void D1_3_3_Move(string TreeID,string B6_ID)
		{
			// Renders template "19" for the move page. Placeholders are filled with the post id,
			// the current board, the shared page parts and a radio list of target boards.
			web_head();
			
			pnx.NB_Get(M1_1,TreeID,"B1_1"); 

			
			StringBuilder ReadStat=new StringBuilder();
			ReadStat.Append(pnx.ReadMB(M1_1,"19"));

			ReadStat.Replace("<!--贴子编号-->",B6_ID);
			
			ReadStat.Replace("<!--分类编号-->",TreeID);
			ReadStat.Replace("<!--导航条模板-->",MB_Menu);
			ReadStat.Replace("<!--公用代码-->",Web_Code);
			ReadStat.Replace("<!--总导航条-->",Web_Banner);

			ReadStat.Replace("<!--树形导航-->",pnx.NB_List(M1_1,TreeID,LoginName));


			ReadStat.Replace("<!--分类树列-->",D1_3_3_MoveTree(TreeID,B6_ID));
			

			Response.Write(ReadStat);
			JsMenu(LoginName);
			web_end();
		}

		/// <summary>
		/// Builds the target-board radio list from every board id returned by NB_All_ID. Each
		/// board's name, flag and parent are read from Application keys "NB_Read_&lt;id&gt;_B1_1",
		/// "_B1_4" and "_SubID".
		/// </summary>
		private string D1_3_3_MoveTree(string TreeID,string B6_ID)
		{
			string B1_ID="";
			string B1_4="";
			string B4_ID="";

			string B1_1;
			string B_8a="";
			string B_8b="";
			
			string[] words=pnx.NB_All_ID(M1_1).Split(',');
			
			StringBuilder str2=new StringBuilder();
			
			int i=0;	
			for(i=0;i<words.Length;i++)
			{
				B1_ID=words[i].ToString();

				// When the name entry is missing, all three fields become empty, so the board
				// fails the test below and is left out. When the name exists, the other two
				// entries are expected to exist as well.
				if(Application["NB_Read_"+B1_ID+"_B1_1"]!=null)
				{
					B1_1=Application["NB_Read_"+B1_ID+"_B1_1"].ToString();
					B1_4=Application["NB_Read_"+B1_ID+"_B1_4"].ToString();
					B4_ID=Application["NB_Read_"+B1_ID+"_SubID"].ToString();
				}
				else
				{
					B1_1="";
					B1_4="";
					B4_ID="";
				}

				pnx.NBT_Get(B1_ID,"B_8",ref B_8a,ref B_8b);

				// Only top-level boards (parent "0") with B1_4 "Y" and a B_8 flag other than "Y"
				// get a button. Each one is followed by its nested children.
				if(B4_ID=="0" && B1_4=="Y" && B_8a!="Y")
				{
					str2.Append("<input type=radio name=ID value='"+B1_ID+"'><img align=absmiddle src=bbs/img/line_0.gif>"+B1_1+"<br>");

					str2.Append(D1_3_3_MoveTree2(B1_ID,0,TreeID));
				}
			}
			return str2.ToString();
		}
		/// <summary>
		/// Recursively lists the boards whose parent is ID and whose B1_4 is "Y". Each child is
		/// followed by its own children. W carries the indent width in pixels.
		/// </summary>
		private string D1_3_3_MoveTree2(string ID,int W,string TreeID)
		{
			string B1_ID="";
			string B1_1;
			string B1_4="";
			string B4_ID="";
			int w=0;
			string[] words=pnx.NB_All_ID(M1_1).Split(',');
			string str="";
			int i=0;	
			for(i=0;i<words.Length;i++)
			{
				B1_ID=words[i].ToString();

				if(Application["NB_Read_"+B1_ID+"_B1_1"]!=null)
				{
					B1_1=Application["NB_Read_"+B1_ID+"_B1_1"].ToString();
					B1_4=Application["NB_Read_"+B1_ID+"_B1_4"].ToString();
					B4_ID=Application["NB_Read_"+B1_ID+"_SubID"].ToString();
				}
				else
				{
					B1_1="";
					B1_4="";
					B4_ID="";
				}

				if(B4_ID==ID && B1_4=="Y")
				{
					// The 16 px step is added once per call, on the first matching child. For
					// example, children of a top-level board get 16 and grandchildren get 32.
					if(w<1){W=W+16;w=w+1;}

					str=str+"<input type=radio name=ID value='"+B1_ID+"'><img src=img/temp.gif width="+W+" height=1><img align=absmiddle src=bbs/img/line_1.gif>"+B1_1+"<br>";

					str=str+D1_3_3_MoveTree2(B1_ID,W,TreeID);
				}
			}
			return str;
		}

		#endregion

		#region 投票

		/// <summary>
		/// 投票
		/// </summary>
		private void D1_3_4()
		{
			// Records a vote. Form B7_ID is the poll id, B8_1 is the comma-separated chosen
			// options, and B7_2 selects how an earlier vote is detected.
			pnx.IsReg(evvitor());

			string strSQL="";

			string MyTp=pnx.ck("T");

			string MyTd;
			string Mytp2=pnx.cf("B7_ID");
			
			string B7_ID;
			string ID,Temp;		

			string B7_2=pnx.cf("B7_2");
			
			MyTd=pnx.cf("TD");

			B7_ID= pnx.cf("B8_1"); 

			if(B7_ID=="" || !IsIdList(B7_ID) || !IsId(Mytp2))
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_4&T="+MyTp+"&TD="+MyTd,"请选择投票！");
			}
			
			// Mode "0" treats any earlier vote by this user in the poll as a repeat. Mode "1"
			// counts only earlier votes for one of the same options. Any other mode leaves strSQL
			// empty when it is passed to CkDB.
			switch(B7_2)
			{
				case "0" :
					strSQL="select B8_ID from P_QZ_B8 where U1_1='"+LoginName+"' and ID="+Mytp2;
					break;
				case "1" :
					strSQL="select B8_ID from P_QZ_B8 where U1_1='"+LoginName+"' and ID="+Mytp2+" and B8_1 in("+B7_ID+")";
					break;
				default :
					break;
					
			}
			
			Temp=pnx.CkDB(strSQL);
			// Any CkDB result other than "Y" is taken as no earlier vote.
			if(Temp!="Y")
			{
		
				string[] words=B7_ID.Split(',');
				int i;
				for(i=0;i<words.Length;i++)
				{
					// One P_QZ_B8 row is written per chosen option, so a multi-choice vote adds
					// several rows.
					strSQL="insert into P_QZ_B8(ID,B8_1,U1_1) values("+Mytp2+","+words[i]+",'"+LoginName+"')";
					pnx.WriteDB(strSQL);
				}
		
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_4&T="+MyTp+"&TD="+MyTd);	
			}
			
			else
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_4&T="+MyTp+"&TD="+MyTd,"投票失败！你已经投过票了！");
			}

		}
		#endregion
		
		#region 小字报

		/// <summary>
		/// 发送小字报
		/// </summary>

		private void D1_5()
		{
			// Shows the form for sending a short notice on board T. The form includes the posting
			// cost, the reading condition and the user's own summary, followed by the current
			// notice list.
			web_head();

			Response.Write("<script src='bbs/js/ubb.js'></script>");

			pnx.JsCo();
			
			pnx.JsCk();
			
			

			string TreeID,TD2="",GG="";
			string PNX_Jfsz,MyLTD="100";
			string story;

			TreeID=pnx.ck("T");
			
			MyLTD=pnx.GetSet("9_17");
			// Setting "9_17" is the cost shown on the form, falling back to the text "100" when
			// empty.
			if(MyLTD!=""){PNX_Jfsz=MyLTD;}else{PNX_Jfsz="100";}
			
			int T1_14=0;
			int T1_16=0;
			int T1_18=0;
			int T1_19=0;
			pnx.MyU(LoginName,ref T1_14,ref T1_16,ref T1_18,ref T1_19);
			
			
			string pngree=pnx.User_Power(LoginName,"A4","5"); 	

			int B2_2=0;
			string BBS_Admin="";
			pnx.NB_Admin(LoginName,M1_1,TreeID,ref BBS_Admin,ref B2_2);
			
			string B_1="",B_1_1="",B_1_2="",first="";
			
			pnx.NBT_Get(TreeID,"B_1",ref B_1,ref B_1_1);
			if(B_1!="")
			{
				pnx.GetTools_Name("B_1_"+B_1,ref first,ref B_1_2);
				TD2 = "<span class=need>本版阅读条件：[ " + first + " ↑ "+B_1_1+" ]</span>";					          
			}
			
			story = GetMyGB(T1_14,T1_16,T1_18,T1_19); 
			
			// The checks run in order and each failing check overwrites the message, so the last
			// failure is the one reported. For example, a user with both too few points and too
			// little credit sees the credit message.
			string XZB="Y";
			string B_6=pnx.NBT_Get(TreeID,"B_6");
			
			MyLTD="本版已不再接受用户发小字报！";
			
			// Without B_6 set to "Y", posting needs an "OL_User_<name>_U1_1" entry in Application.
			if(B_6!="Y" && Application["OL_User_"+LoginName+"_U1_1"]==null)
			{
				XZB="N";
				MyLTD="本版不接受用游客发小字报！";	
			}	
			if(pnx.NBT_Get(TreeID,"B_2")=="Y")
			{
				XZB="N";
				MyLTD="本版已关闭发贴功能！";	
			}
			if(T1_16<1)
			{
				XZB="N";
				MyLTD="你的可用积分太低了，不能使用发小字报！";	
			}
			if(T1_19<1)
			{
				XZB="N";
				MyLTD="你的信用太低了，不能发小字报！";	
			}
			if(XZB=="N")
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+TreeID,MyLTD);	 	
			}


			StringBuilder ReadStat=new StringBuilder();
			
			ReadStat.Append(pnx.ReadMB(M1_1,"22"));
 
			ReadStat.Replace("<!--本版版主-->",BBS_Admin);
			ReadStat.Replace("<!--本版名称-->",GG);
			ReadStat.Replace("<!--本版广播-->",TD2);
			ReadStat.Replace("<!--分类编号-->",TreeID);
			ReadStat.Replace("<!--积分设置-->",PNX_Jfsz);
			ReadStat.Replace("<!--导航条模板-->",MB_Menu);
			ReadStat.Replace("<!--公用代码-->",Web_Code);
			ReadStat.Replace("<!--总导航条-->",Web_Banner);

			ReadStat.Replace("<!--树形导航-->",pnx.NB_List(M1_1,TreeID,LoginName));


			Response.Write(ReadStat);

			// BT prefixes the title with the option chosen in list bt2.
			Response.Write("<script>function BT(){if(LgS.bt2.options[document.LgS.bt2.selectedIndex].value.length>=1){LgS.B1.value=document.LgS.bt2.options[document.LgS.bt2.selectedIndex].value+LgS.B1.value}}</script>");
			
			Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");
			
			JsMenu(LoginName);

			// The client-side check requires a non-empty title of at most 60 by GetLen and
			// non-empty content. Ctrl+Enter submits once the check passes.
			Response.Write("<script>function ck(){");
			Response.Write("if(CkTxt2(document.LgS.B1.value,'标题')==0) {document.LgS.B1.select(); return false;}");		
			Response.Write("if(GetLen(document.LgS.B1.value)>60){document.LgS.B1.select(); alert('标题太长，最多60个字');return false;}");									
			Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
			Response.Write("}function ctlent(){if(event.ctrlKey && window.event.keyCode==13){if(ck()!=false){document.LgS.submit();return;}}}</script>");

			Play_XZB(TreeID,TD2,story);

			web_end();
			      
		}
		private void D1_5_1()
		{
			// Stores a short notice after repeating the form's checks. It charges the cost, purges
			// old notices and clears the board's cached list.
			pnx.IsReg(evvitor());

			string strSQL;
			int MyLTD=1000;

			
			string TreeID;
			string B1;
			string story;
			

			TreeID=pnx.ck("T");
			
			B1=pnx.cfw2("B1");
			story=pnx.cfw2("story");
			
			
			// When T is not a numeric id, the title and content are kept in session keys
			// BBS_Temp_B6_14 and BBS_Temp_B6_15.
			if(!IsId(TreeID))
			{
				Session["BBS_Temp_B6_14"]=B1;
				Session["BBS_Temp_B6_15"]=story;

				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID,"发送失败！没有所在版块的信息，系统临时记录了贴子！");
			}
		
			int T1_14=0;
			int T1_16=0;
			int T1_18=0;
			int T1_19=0;
			
			pnx.MyU(LoginName,ref T1_14,ref T1_16,ref T1_18,ref T1_19);

			string U1_10=pnx.User_HY(LoginName,"");

		
			string XZB="Y";
			string B_6=pnx.NBT_Get(TreeID,"B_6");
			
			MyLTD=1000;
			
			B_6=pnx.NBT_Get(TreeID,"B_6");
			
			string MyMS="本版已不再接受用户发小字报！";
			
			if(B_6!="Y" && Application["OL_User_"+LoginName+"_U1_1"]==null)
			{
				XZB="N";
				MyMS="本版不接受用游客发小字报！";	
			}	
			if(pnx.NBT_Get(TreeID,"B_2")=="Y")
			{
				XZB="N";
				MyMS="本版已关闭发贴功能！";	
			}
			if(T1_16<1)
			{
				XZB="N";
				MyMS="你的可用积分太低了，不能使用发小字报！";	
			}
			if(T1_19<1)
			{
				XZB="N";
				MyMS="你的信用太低了，不能发小字报！";	
			}
			if(XZB=="N")
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+TreeID,MyMS);	 		
			}

			
			string U8_Str;
			// Any non-empty text from User_U8_CK is shown as the refusal message.
			U8_Str=pnx.User_U8_CK(LoginName,"H2");
			if(U8_Str!="")
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+TreeID,U8_Str); 	
			}
			
			string MyTp=pnx.GetSet("9_17");
			// Here the cost defaults to 1000 when "9_17" is empty.
			if(MyTp!=""){MyLTD=Convert.ToInt32(MyTp);}

			// The user must hold at least the full cost. For example, with a cost of 100, a user
			// with 99 points is refused.
			if(T1_16<MyLTD)
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID,"积分不够！");
			}

			// The title is cut to 30 by strLen before it is stored.
			B1=pnx.strLen(B1,30);
			
			DateTime PNX_Now=DateTime.Now;

			strSQL="insert into P_QZ_B11(B1_ID,U1_1,B11_1,B11_2,B11_3) values("+TreeID+",'"+LoginName+"','"+B1+"','"+story+"','"+PNX_Now+"')";

			pnx.WriteDB(strSQL);
			
			//积分	
			strSQL="update P_QZ_U1 set U1_16=U1_16-"+MyLTD+" where U1_1='"+LoginName+"'";
			pnx.WriteDB(strSQL);

			// After the insert, notices on every board whose B11_3 is more than one day before now
			// are removed.
			strSQL="delete from P_QZ_B11 where DateDiff(\"d\",B11_3,'"+PNX_Now+"')>1";
            pnx.WriteDB(strSQL);
			    
			
			pnx.User_Cache(LoginName);

			// Cached data for the user and the temporary post list are refreshed, and the board's
			// notice cache is cleared so the new notice appears.
			Temp_B6_Ref();

			XZB_Ref(TreeID);
			
			pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID);
		}
		/// <summary>
		/// Formats the user's summary line. Login names longer than 20 characters are shown as the
		/// guest label.
		/// </summary>
		private string GetMyGB(int MyU1_14,int MyU1_16,int MyU1_18,int MyU1_19)
		{
			string MyName=LoginName;
			if(LoginName.Length>20){MyName="游客";}
			return "<span class=MyInfo>你的基本情况 => 帐号:"+MyName+"，可用分:"+MyU1_16+"分，发贴数:"+MyU1_14+"篇，信用分:"+MyU1_19+"，被删贴数:"+MyU1_18+"</span>";
		}

		private void D1_5_2()
		{
			// Shows one notice chosen by ID with a delete link. The notice list follows it.
			web_head();

			string TreeID,GG="",TD2="",strSQL,ID;
			string MyLTD;
			string[] TempArr=new string[5];
			string story="";
			for(int i=0;i<5;i++)
			{
				TempArr[i]="";			
			}

			TreeID=pnx.ck("T");

			ID=pnx.ck("ID");
			
			MyLTD=pnx.GetSet("9_17");
			
			int T1_14=0;
			int T1_16=0;
			int T1_18=0;
			int T1_19=0;
			
			pnx.MyU(LoginName,ref T1_14,ref T1_16,ref T1_18,ref T1_19);
			
			
			string pngree=pnx.User_Power(LoginName,"A4","5"); 

			int B2_2=0;
			string BBS_Admin="";
			pnx.NB_Admin(LoginName,M1_1,TreeID,ref BBS_Admin,ref B2_2);
			string B_1="",B_1_1="",B_1_2="",first="";
			pnx.NBT_Get(TreeID,"B_1",ref B_1,ref B_1_1);
			if(B_1!="")
			{
				pnx.GetTools_Name("B_1_"+B_1,ref first,ref B_1_2);
				TD2 = "<span class=need>本版阅读条件：[ " + first + " ↑ "+B_1_1+" ]</span>";					          
			}

			story=GetMyGB(T1_14,T1_16,T1_18,T1_19); 
			
			Response.Write("<script>function BT(){if(LgS.bt2.options[document.LgS.bt2.selectedIndex].value.length>=1){LgS.B1.value=document.LgS.bt2.options[document.LgS.bt2.selectedIndex].value+LgS.B1.value}}</script>");
			
			Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");

			
			if(!IsId(ID))
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID,"操作失败！");
			}

			strSQL="select * from P_QZ_B11 where B11_ID="+ID;
			
			// TempArr follows the column list: 0 title, 1 content, 2 time, 3 sender, 4 id.
			pnx.GetDB2(strSQL,"B11_1,B11_2,B11_3,U1_1,B11_ID",ref TempArr);
			
			// The delete link uses the id read back from the row.
			MyLTD="<a href=AspxOS_BBS.aspx?A=D1_5_3&T="+TreeID+"&ID="+TempArr[4]+">删除</a>";
			
			
			StringBuilder ReadStat=new StringBuilder();
			
			ReadStat.Append(pnx.ReadMB(M1_1,"28"));
			ReadStat.Replace("<!--标题-->",pnx.ubb2(TempArr[0]));
			ReadStat.Replace("<!--内容-->",pnx.ubb(TempArr[1]));
			ReadStat.Replace("<!--发报人-->",TempArr[3]);
			ReadStat.Replace("<!--时间-->",TempArr[2]);
			ReadStat.Replace("<!--编号-->",MyLTD);
			ReadStat.Replace("<!--本版版主-->",BBS_Admin);
			ReadStat.Replace("<!--本版名称-->",GG);
			ReadStat.Replace("<!--本版广播-->",TD2);
			ReadStat.Replace("<!--导航条模板-->",MB_Menu);
			ReadStat.Replace("<!--公用代码-->",Web_Code);
			ReadStat.Replace("<!--总导航条-->",Web_Banner);

			ReadStat.Replace("<!--树形导航-->",pnx.NB_List(M1_1,TreeID,LoginName));


			Response.Write(ReadStat);
			JsMenu(LoginName);

			Play_XZB(TreeID,TD2,story);
			web_end();



		}
		private void D1_5_3()
		{
			// Deletes one notice. This needs the A4/5 power or a board admin level of at least 1.
			// Afterwards the board's cached list is cleared and the window is closed.
			pnx.IsReg(evvitor());

			string strSQL;
			string TreeID;
			string ID;

			ID=pnx.ck("ID");
			
			TreeID=pnx.ck("T");
			
			if(!IsId(TreeID))
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID,"操作失败！没有所在版块的信息！");
			}

			int T1_14=0;
			int T1_16=0;
			int T1_18=0;
			int T1_19=0;
			
			pnx.MyU(LoginName,ref T1_14,ref T1_16,ref T1_18,ref T1_19);
			
			
			string pngree=pnx.User_Power(LoginName,"A4","5"); 
			
			int B2_2=0;
			string BBS_Admin="";
			pnx.NB_Admin(LoginName,M1_1,TreeID,ref BBS_Admin,ref B2_2);

			if(B2_2<1 && pngree!="Y")
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID,"权限不够！");	
			}

			if(!IsId(ID))
			{
				pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T="+TreeID,"操作失败！");
			}

			// The delete also matches board T, so an id belonging to another board removes
			// nothing.
			strSQL="delete from P_QZ_B11 where B11_ID="+ID+" and B1_ID="+TreeID;
			pnx.WriteDB(strSQL);
			
			XZB_Ref(TreeID);
			
			Response.Write("<script>window.close()</script>");Response.End();
		}

		/// <summary>
		/// Setting the entry to null under the lock makes the next Play_XZB call rebuild that
		/// board's list.
		/// </summary>
		private void XZB_Ref(string TreeID)
		{
			Application.Lock();
			Application["XZB_TreeID_ID_"+TreeID]=null;
			Application.UnLock();
		}

		/// <summary>
		/// Writes the script data for the notice display. GB falls back to MyGB when empty.
		/// </summary>
		private void Play_XZB(string TreeID,string GB,string MyGB)
		{
			if(GB==""){GB=MyGB;}

			// The list is rebuilt only when its cache entry is empty and the board id is numeric.
			// It holds up to 18 newest notices, and the lock is held while it is built.
			if(Application["XZB_TreeID_ID_"+TreeID]==null && IsId(TreeID))
			{	
			    string strSQLa="select top 18 B11_ID,B11_1,B11_3,U1_1 from P_QZ_B11 where B1_ID="+TreeID+" order by B11_3 DESC";
               
                Application.Lock();
                string SelectDB;
                SelectDB = pnx.SelSQL();
                switch(SelectDB)
                {
                    case "0" :
                        GB_SQL(strSQLa,TreeID,GB,MyGB);
		                break;
	                case "1" :
		                GB_MDB(strSQLa,TreeID,GB,MyGB);
                        break;
	                default :
		                break;
                }
                // With a backend value other than "0" or "1", nothing is built and the entry stays
                // empty.
                Application.UnLock();
			}

			// Emits array m with the board notice or summary in m[0] and the user summary in m[1],
			// then appends the cached list text.
			Response.Write("<script>");
			Response.Write("m = new Array();");	
			Response.Write("m[0] ='"+GB+"';");	
			Response.Write("m[1] ='"+MyGB+"';");	

			Response.Write(Application["XZB_TreeID_ID_"+TreeID]);
			Response.Write("</SCRIPT>");        
		}

		#endregion
	}
}
