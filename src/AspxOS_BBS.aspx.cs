/*
 * Handles a submitted forum post for one board. It validates the board id and numeric inputs,
 * enforces a post cap when AspxOS_Reg is "N", and checks posting permission, a block flag and a
 * minimum gap between posts. It then filters, truncates and renders the title and body, and a
 * review-mode setting decides whether the post is stored as published ("1") or held ("5"). SelCZ
 * selects a new topic, a reply or an edit. New topics and replies insert rows into P_QZ_B6,
 * P_QZ_B3 and P_QZ_B2, plus optional P_QZ_B5/P_QZ_B7 rows, and adjust point columns in P_QZ_U1;
 * edits update existing rows. Each path ends in D1_3_2. Before several refusals the typed input is
 * copied into session keys so it can be refilled.
 */
using System;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

namespace AspxOS_EvviTor
{
	public partial class AspxOS_BBS : System.Web.UI.Page
	{
		/// <summary>
		/// Runs the whole submit path from top to bottom. Later sections read locals set by earlier
		/// ones, such as B6_20, B6_17 and the truncated strings, so the order of the sections
		/// matters.
		/// </summary>
		private void D1_3_1()
		{

			pnx.IsReg(evvitor());

			string Sql;
	
                        string tem0 = "";

			int Temp1=0;

			// Point change for the action. It starts at 2, is replaced by setting 9_8 or 9_9 when
			// that setting is non-empty, and in the gift case has the gifted amount subtracted
			// from it.
			int Temp_JF = 2;

			// Stays 0 except in the gift case ("2"), where it becomes the gift divided by ten,
			// rounded half up.
			int B1_18 = 0;

			int Temp1_2 = 0;

			string B6_4 = "";

			string NumInFo = "";
                        
                        string B6_ID = "";
                        
                        DateTime nTime = System.DateTime.Now;

			System.Text.StringBuilder U8_str= new System.Text.StringBuilder();
            		// Nothing is appended to U8_str in this method, so each new row gets an empty
            		// string in column B6_21.
            		U8_str.Length = 0;

			pnx.GCK("pnx.GS");

            		string B1_ID = pnx.ck("T");

                        string B1_12 = pnx.cfw2("B1");

                        // Default status; every arm of the review-mode switch below overwrites it.
                        string B6_20 = "1";


            		string B6_1 = pnx.cf("B3");
			string B6_2 = pnx.cf("B4");
                        string B6_11=pnx.cf("B8");
                        
			string B6_13 = pnx.cf("btC");

			string B7_3 = pnx.cf("TypeTP");

			string SelCZ = pnx.cfw2("SelCZ");

			string SelCZ_T = pnx.cfw2("SelCZ_T");
			string SelCZ_T2 = pnx.cfw2("SelCZ_T2");

			string B6_18=pnx.cf("BQ");
            		
			string B6_14 = pnx.cfw2("story");

                        string B6_15 = pnx.cfw("Code");

			string B7_1 = pnx.cfw2("TP_TXT");


			//编号只允许数字
			int Temp_ID = 0;
			// Temp_ID is only a scratch target. A board id or target id that is not a whole number
			// is blanked, and each blank id leads to a refusal further on: the board id just
			// below, SelCZ_T in Edit and SelCZ_T2 in replies.
			if(!int.TryParse(B1_ID,out Temp_ID))
			{
				B1_ID = "";
			}
			if(!int.TryParse(SelCZ_T,out Temp_ID))
			{
				SelCZ_T = "";
			}
			if(!int.TryParse(SelCZ_T2,out Temp_ID))
			{
				SelCZ_T2 = "";
			}


			//BBS临时记录的代码
			if(B1_ID=="")
			{
                    		// Session keys do not follow the variable names. The TP text goes to
                    		// BBS_Temp_TP_TXT, the title B1_12 to BBS_Temp_B6_14, the body B6_14
                    		// to BBS_Temp_B6_15 and the code B6_15 to BBS_Temp_Code. Each later
                    		// save point uses the same mapping.
                    		Session["BBS_Temp_TP_TXT"] = B7_1;
				Session["BBS_Temp_B6_14"] = B1_12;
			    	Session["BBS_Temp_B6_15"] = B6_14;
                    		Session["BBS_Temp_Code"] = B6_15;
                    		// B1_ID is empty at this point, so the redirect URL ends in "T=".
                    		pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"发送失败！没有所在版块的信息，系统临时记录了输入的内容！");
			}


			//是否是正式版

			int Temp_Sum = 0;

			// Counts every row of P_QZ_B6 and stops only when the count is strictly greater than
			// AspxOS_Max. With a cap of 1000, a count of 1000 still passes and 1001 is refused.
			if(AspxOS_Reg=="N")
			{
				Sql="select count(B6_ID) as c from P_QZ_B6";

				Temp_Sum = System.Convert.ToInt32(pnx.GetMaxDB(Sql));

  				if(Temp_Sum>AspxOS_Max)
				{
					Response.Write("<table width=100% height=50% ><td align=center><font color=red>*** 对不起！免费版最大发贴值为" 
					+ AspxOS_Max 
					+ "，现总贴数已超过最大值。***<br>请购买正式版，" 
					+ "作者联系地址：<a href=http://vendor.example>http://vendor.example</a>、<a href=http://vendor.example>http://vendor-home.example</a> </font></td></table>");
					// Response.End stops the page, so no posting code runs after the message is
					// written.
					Response.End();
				}
			}            	

            		pnx.User_Login_CK(LoginName);
	
	     		int U1_28 = 0;
			int B1_19 = 0;
			int U1_26 = 0;
			int U1_19 = 0;
			// MyU fills the four ints by reference. B1_19 is later compared with the amount to
			// give, and U1_19 times ten caps the size of a gift.
			pnx.MyU(LoginName,ref U1_28,ref B1_19,ref U1_26,ref U1_19);


			//无限发言权
	            	string TemP_4_5 = pnx.User_Power(LoginName,"A4","5");

			//无限发言权兼职版主
		    	int TemP_5_Amdin_B6=0;
			string Amdin_S1_ID="";
			// NB_Admin sets TemP_5_Amdin_B6 by reference. A value of 1 or more, like a TemP_4_5
			// other than "N", exempts the user from the posting gap and from the edit time and
			// ownership limits.
			pnx.NB_Admin(LoginName,M1_1,B1_ID,ref Amdin_S1_ID,ref TemP_5_Amdin_B6);


     		string TemP_6 = pnx.User_HY(LoginName,"");
			
            	//系统权限

           	string TemP_6_adv =pnx.NBT_Get(B1_ID,"B_6");


       
			// Posting is allowed when either the board flag B_6 or the User_HY result is "Y". Only
			// when both differ from "Y" is the input saved and the user sent back.
			if(TemP_6_adv!="Y" && TemP_6!="Y")
			{
                   		Session["BBS_Temp_TP_TXT"] = B7_1;
				Session["BBS_Temp_B6_14"] = B1_12;
			    	Session["BBS_Temp_B6_15"] = B6_14;
                    		Session["BBS_Temp_Code"] = B6_15;
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"请登陆后再发贴！系统临时记录了输入的内容！");
			}


			//是否被屏蔽U8
	            string U8_H2 = pnx.User_U8_CK(LoginName,"H2");
        	    	// A non-empty User_U8_CK result is itself the message shown; no input is saved
        	    	// on this path.
        	    	if(U8_H2!="")
			{
				pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,U8_H2);
			}


			//必须填写数值
			if(B6_1 == "1" || B6_1 == "2" || B6_1 == "5" || B6_1 == "6" || B6_1 == "7" )
			{
				// Types 1, 2, 5, 6 and 7 require B6_2 to parse as an int of at least 1, and Temp1
				// keeps that value for the point checks later. Every other type clears B6_2 so no
				// number is stored for it.
				if(B6_2 == "")
				{
                    			Session["BBS_Temp_TP_TXT"] = B7_1;
                    			Session["BBS_Temp_B6_14"] = B1_12;
                    			Session["BBS_Temp_B6_15"] = B6_14;
                    			Session["BBS_Temp_Code"] = B6_15;
					pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"发送失败！必须填写一个数值，系统临时记录了输入的内容！");
				}
				else
				{
					try 
					{
						// Convert.ToInt32 throws FormatException for text such as "12a" and
						// OverflowException for values beyond the int range; both land in the
						// catch.
						Temp1=System.Convert.ToInt32(B6_2);
					}
					catch(Exception ex)
					{
                        				Session["BBS_Temp_TP_TXT"] = B7_1;
                        				Session["BBS_Temp_B6_14"] = B1_12;
                        				Session["BBS_Temp_B6_15"] = B6_14;
                        				Session["BBS_Temp_Code"] = B6_15;
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"发送失败！数值里有非数字类的字符，填写不正确，系统临时记录了输入的内容！");
					}
					// Zero and negative numbers, such as "0" or "-5", parse fine but are refused
					// here.
					if(Temp1<1)
					{
                        				Session["BBS_Temp_TP_TXT"] = B7_1;
                        				Session["BBS_Temp_B6_14"] = B1_12;
                        				Session["BBS_Temp_B6_15"] = B6_14;
                        				Session["BBS_Temp_Code"] = B6_15;
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"发送失败！数值必须大于0，系统临时记录了输入的内容！");
					}
				}
			}
			else
			{
				B6_2 = "";
			}



			//垃圾贴限制
			if(TemP_4_5=="N" && TemP_5_Amdin_B6 < 1)
			{
				//设置垃圾帖限制时间(发帖时间) 以秒为单位
				int ComInt = 0;

			    	// Only users without TemP_4_5 power and without board-admin rights reach this
			    	// block. The default is 10 seconds when setting 9_31 is empty, and a setting
			    	// of "0" turns the check off at the comparison below.
			    	string Set9_31 = "10";

		       		string Set9_31_2 = pnx.GetSet("9_31");

			    	if(Set9_31_2!="")
		            	{
					Set9_31 = Set9_31_2;
				}

		        	DateTime UserTime_Now = System.DateTime.Now;

		        
			  	// With no stored time, the last post is taken as one year ago, so the elapsed
			  	// seconds (about 31.5 million) far exceed any usual limit.
			  	DateTime U1_65 = UserTime_Now.AddDays(365*-1);
                	
				string U1_65_CK = pnx.GCK("pnx.GS");
                
				if(U1_65_CK!="")
				{
					U1_65 = System.Convert.ToDateTime(U1_65_CK);
				}


               
				TimeSpan Temp_EndTime = UserTime_Now - U1_65;

				// Example: with a limit of 10 and a last post 4 seconds ago, ComInt is 4, which is
				// below 10, so the post is refused; at 12 seconds it passes.
				ComInt = (int)Temp_EndTime.TotalSeconds;
            		
				if(ComInt < System.Convert.ToInt32(Set9_31) && Set9_31 !="0")
				{
                        		Session["BBS_Temp_TP_TXT"] = B7_1;
					Session["BBS_Temp_B6_14"] = B1_12;
			    		Session["BBS_Temp_B6_15"] = B6_14;
                        		Session["BBS_Temp_Code"] = B6_15;
                        		pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"请隔"+Set9_31+"秒再发贴！系统临时记录了输入的内容！");
				}

				// The current time is written back after the interval check, so the next post is
				// measured from this one.
				pnx.WCKM("pnx.GS",System.DateTime.Now.ToString(),365);
			}

            		string U1_6=pnx.User_IP();

			
			// 新帖报告
			if(B7_1.Replace(" ","").Replace("\r\n","").Replace("\n","") != "")
			{
				// B6_4 becomes "1" only when the TP text has something other than spaces and line
				// breaks; "  \r\n" leaves it empty. A P_QZ_B7 row is written later only when B6_4
				// is "1".
				B6_4 = "1";
			}


			//Javascript过滤
            		B7_1 = pnx.GL_Set6(B7_1);            
			// These GL_Set6 calls run before the body and code are joined and measured, so the
			// filtered text is what gets stored and counted.
			B1_12 = pnx.GL_Set6(B1_12);
			B6_14 = pnx.GL_Set6(B6_14);
			B6_15 = pnx.GL_Set6(B6_15);


			//源程序
                        string B5_1 = B6_14;

			// When the code field has content, it is appended after the body with an HTML comment
			// marker between them. B5_1 is the combined text stored in P_QZ_B2.
			if(B6_15.Replace(" ","").Replace("\r\n","").Replace("\n","") != "")
			{
                       	 	B5_1 = B6_14 + "<!--源程序-->" + B6_15;
			}
 

			 //文章长度
			int B6_17 = pnx.strByte(B5_1);


			 //过长处理
			B6_14 = pnx.strLen(B5_1,250);
            		// B6_17 is the byte length of the full combined text, measured before any cut.
            		// B6_14 is reassigned to the first 250 of that text, so from here on it is a
            		// summary rather than the raw body. Posts over 250 get their full rendered
            		// text into P_QZ_B5 for this reason.
            		B1_12 = pnx.strLen(B1_12,50);
			B7_1 = pnx.strLen(B7_1,3500);
            		// The TP text is cut to 3500 both before and after ubb, since rendering can
            		// lengthen it.
            		B7_1 = pnx.strLen(pnx.ubb(B7_1),3500);


            		// B6_18_2 is the rendered title stored in the title column of P_QZ_B6/B3,
            		// while P_QZ_B2 keeps the plain B1_12.
            		string B6_18_2 = pnx.strLen(pnx.ubb2(B1_12),50);


            		//回复简介
            		string B6_14_2 = pnx.strLen(pnx.ubb(B6_14),250);
           


			// Full rendered body, used only for P_QZ_B5 rows.
			string B5_1_2 = pnx.ubb(B5_1);
            


			//审核方式
			string AspxOS_P_ReSize = "1";

			// Setting 9_32 overrides the review mode; an empty value keeps "1".
			string Set9_32 = pnx.GetSet("9_32");

			if(Set9_32!="")
            		{
				AspxOS_P_ReSize = Set9_32;
			}

            		// Mode "0" holds every post for an admin and "1" publishes at once. Mode "2"
            		// publishes for users listed in setting 9_24 or for posts that pass the GL_SK
            		// checks. Any other value holds the post. Only status "1" later triggers the
            		// new-post and statistics updates.
            		switch(AspxOS_P_ReSize)
            		{

                		case "0":
                			B6_20 = "5";

					NumInFo = "发送成功！管理员正在审核，请稍候！";
                			break;
                		case "1":
                			B6_20 = "1";

                			NumInFo = "";
                			break;

                
                		case "2":
                			B6_20 = "5";

                			NumInFo = "发送成功！系统正在审核，请稍候！";



                			//系统权限
                			string TemP_6_3 = pnx.GetSet("9_24").ToLower();

					// The list from setting 9_24 is lowercased before matching, while LoginName is
					// passed as it is.
					if(pnx.IsIN(LoginName,TemP_6_3) == "Y")
					{
                				B6_20 = "1";

                				NumInFo = "";
					}

					else
					{
                			
						//系统过滤无中文标题的信息
						string Sys_Check_1 = pnx.GL_SK(B1_12);
						string Sys_Check_2 = pnx.GL_SK(B5_1);
						string Sys_Check_3 = pnx.GL_SK(B7_1);

						// All three texts must pass GL_SK. Only if setting 10_3 is "0" must the
						// body also pass GL_SK_IMG. Any failure leaves B6_20 at "5".
						if( Sys_Check_1== "Y" && Sys_Check_2 == "Y" && Sys_Check_3 == "Y" )
						{
							string pm_img_ck = pnx.GetSet("10_3");
                        				
							if(pm_img_ck == "0")
							{
								
								string Sys_Check_4 = pnx.GL_SK_IMG(B5_1);

								if(Sys_Check_4 == "Y")
								{
                        	       					B6_20 = "1";
									NumInFo = "";
								}
							}
							else
							{
                         					B6_20 = "1";
								NumInFo = "";
							}
						}
					}


					break;


                		default:
             
					B6_20 = "5";
                			NumInFo = "发送成功！系统正在审核，请稍候！";

                			break;
            		}




			//不同的操作
			switch (SelCZ)
			{
				// New topic. The inner switch on type B6_1 has three arms: "2" (gift), "7" (needs
				// enough points) and every other type. Each arm inserts the same rows with SubID
				// 0, and the shared finish follows the inner switch.
				case "SendNew":
                            		//按操作赠散
			            	string Set9_8 = "3";

                    			Set9_8 = pnx.GetSet("9_8");

                    			if(Set9_8 != "")
                    			{
                        			// If setting 9_8 is empty, Temp_JF keeps its initial 2.
                        			Temp_JF = System.Convert.ToInt32(Set9_8);
                    			}
                
                    			switch(B6_1)
                    			{
                        			case "2":

                                                        // B6_2 already parsed as a positive int for type 2,
                                                        // so this gives the same value as Temp1.
                                                        Temp1 = System.Convert.ToInt32(B6_2);

                            				int B6_2_MaxPower = U1_19 * 10;
                                        		// The gift must be no more than the B1_19 balance
                                        		// and no more than ten times U1_19.
                                        		if(B1_19 < Temp1)
                                        		{
								pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"你的积分不够"+Temp1+"！");
							}
			      				else if(Temp1 > B6_2_MaxPower)
                                        		{
                                        			pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"你最多只能送"+B6_2_MaxPower+"分！");
                                        		}
							// Example: a gift of 25 gives 2.5 + 0.5 = 3, while 24 gives 2.9,
							// truncated to 2. That many are subtracted from U1_19.
							B1_18 = (int)(Temp1/10.0+0.5);

							// Example: Temp_JF 3 and a gift of 25 give Temp_JF -22 and Temp1_2 44,
							// so U1_16 drops by 22 while U1_26 grows by 44. Temp1_2 is twice the
							// absolute change in either direction.
							Temp_JF = Temp_JF - Temp1;
							Temp1_2 = Math.Abs(Temp_JF)*2;
							Sql = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + Temp_JF + ",U1_19=U1_19-"+B1_18+",U1_26=U1_26+" + Temp1_2 + " where U1_1='" + LoginName + "'";
							pnx.WriteDB(Sql);

							// Column positions do not follow the local names. Columns B6_1 and
							// B6_2 receive the time, B6_5 the type B6_1, B6_6 the number B6_2 and
							// B6_7 the status B6_20. B6_13 receives the BQ value B6_18, B6_14 the
							// rendered title, B6_15 the summary, B6_16 the IP and B6_18 the btC
							// value B6_13.
							Sql = "insert into P_QZ_B6(SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(0,"
							+ B1_ID + ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";

                            				// GetNewID receives the insert, and its result becomes
                            				// B6_ID, which keys the rows in P_QZ_B3, P_QZ_B2,
                            				// P_QZ_B5 and P_QZ_B7, so it must run first.
                            				B6_ID=GetNewID(Sql);
                            				Sql = "insert into P_QZ_B3(B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(" + B6_ID +",0," +B1_ID+ ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";
							pnx.WriteDB(Sql);
                            
                            				// P_QZ_B2 keeps the unrendered title and the full
                            				// combined text; Edit reads its U1_1 and B6_1 columns
                            				// to check owner and age.
                            				Sql = "insert into P_QZ_B2(U1_1,B6_ID,B6_1,B6_14,B6_15) values('" + LoginName + "'," + B6_ID+ ",'" + nTime + "','" + B1_12+ "','"+B5_1+"')";
							pnx.WriteDB(Sql);
                            
                            				//超长内容
                            				if(B6_17 > 250 && B6_ID!="")
                            				{
                                				// The B6_ID check skips this extra row when no id
                                				// came back.
                                				Sql = "insert into P_QZ_B5(B6_ID,B5_1) values("+ B6_ID + ",'"+ B5_1_2 + "')";
								pnx.WriteDB(Sql);
                            				}

							if(B6_4 == "1" && B6_ID != "")
							{
								Sql = "insert into P_QZ_B7(ID,B7_1,B7_2,B7_3) values(" +B6_ID + ",'" + B7_1+ "','" + B7_3+ "','1')";
								pnx.WriteDB(Sql);
							}
						break;


					// Type "7": Temp1 was set by the numeric check, and only the balance is
					// tested. U1_19 is not changed.
					case "7":


					if(B1_19 < Temp1)
					{
							pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"你的积分没够"+Temp1+"！");
						}

						Temp_JF = Temp_JF - Temp1;
						Temp1_2 = Math.Abs(Temp_JF)*2;

						Sql = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + Temp_JF + ",U1_26=U1_26+" + Temp1_2 + " where U1_1='" + LoginName + "'";
						pnx.WriteDB(Sql);

						Sql = "insert into P_QZ_B6(SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(0,"
						+ B1_ID + ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";

                            			B6_ID=GetNewID(Sql);
                            			Sql = "insert into P_QZ_B3(B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(" + B6_ID +",0," +B1_ID+ ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";
						pnx.WriteDB(Sql);
                            
                            			Sql = "insert into P_QZ_B2(U1_1,B6_ID,B6_1,B6_14,B6_15) values('" + LoginName + "'," + B6_ID+ ",'" + nTime + "','" + B1_12+ "','"+B5_1+"')";
						pnx.WriteDB(Sql);
                            
                            			//超长内容
                            			if(B6_17 > 250 && B6_ID!="")
                            			{
                                			Sql = "insert into P_QZ_B5(B6_ID,B5_1) values("+ B6_ID + ",'"+ B5_1_2 + "')";
							pnx.WriteDB(Sql);
                            			}


						if(B6_4 == "1" && B6_ID != "")
						{
							Sql = "insert into P_QZ_B7(ID,B7_1,B7_2,B7_3) values(" +B6_ID + ",'" + B7_1+ "','" + B7_3+ "','1')";
							pnx.WriteDB(Sql);
						}



						break;



					// Other types involve no amount, so the user gains Temp_JF in U1_16 and twice
					// its absolute value in U1_26.
					default:

						Temp1_2 = System.Math.Abs(Temp_JF)*2;

						Sql = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + Temp_JF + ",U1_26=U1_26+" + Temp1_2 + " where U1_1='" + LoginName + "'";
						pnx.WriteDB(Sql);

						Sql = "insert into P_QZ_B6(SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(0,"
						+ B1_ID + ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";

                            		B6_ID=GetNewID(Sql);
                            		Sql = "insert into P_QZ_B3(B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(" + B6_ID +",0," +B1_ID+ ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";
					pnx.WriteDB(Sql);
                            
                            
                            		Sql = "insert into P_QZ_B2(U1_1,B6_ID,B6_1,B6_14,B6_15) values('" + LoginName + "'," + B6_ID+ ",'" + nTime + "','" + B1_12+ "','"+B5_1+"')";
					pnx.WriteDB(Sql);

					//超长内容
					if(B6_17 > 250 && B6_ID!="")
					{
							Sql = "insert into P_QZ_B5(B6_ID,B5_1) values("+ B6_ID + ",'"+ B5_1_2 + "')";
						pnx.WriteDB(Sql);
					}



					if(B6_4 == "1" && B6_ID != "")
					{
						Sql = "insert into P_QZ_B7(ID,B7_1,B7_2,B7_3) values(" +B6_ID + ",'" + B7_1+ "','" + B7_3+ "','1')";
						pnx.WriteDB(Sql);
					}



					break;

				}


                                // Runs after whichever inner arm inserted the topic. The new-post
                                // record and the board and site counters are updated only for
                                // published posts.
                                DelB6(B1_ID);

                                if(B6_20 == "1")
                                {
                                    //今天新帖
                                    pnx.Write_NewDB(B1_ID,B6_ID,LoginName,B6_18_2);
                                    
                                    //更新系统统计
                                    pnx.Write_MaxDB(B1_ID,"1");
                                    pnx.Write_MaxDB(B1_ID,"2");
                                    pnx.Write_MaxDB_ToDay(B1_ID);
                                    pnx.Write_MaxDB("B0","1");
                                    pnx.Write_MaxDB("B0","2");
                                    
                                }
                                
				pnx.User_Cache(LoginName);
				
                                //存储发贴信息
				Temp_B6_Ref();

				
                                               
                                //刷新版块
                                Ref_ListBBS(B1_ID);
				
								//统计在线人数
								FT_UP();


				// Passes on the new topic id, the message from the review mode and the three point
				// values.
				D1_3_2(B1_ID,B6_ID,NumInFo,Temp_JF,B1_18,Temp1_2);

				break;


			// Reply and quote share one path. SelCZ_T2 is the parent topic id and becomes SubID of
			// the new row.
			case "YinYong":
			case "HuiFu":

					if(SelCZ_T2=="")
					{
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"操作已超时！");
					}


					//按操作赠散
			    		string Set9_9 = "3";

                   		// The reply point value comes from setting 9_9; an empty value keeps
                   		// Temp_JF at 2. B1_18 stays 0 here.
                   		Set9_9 = pnx.GetSet("9_9");

                    		if(Set9_9 != "")
                    		{
                        		Temp_JF = System.Convert.ToInt32(Set9_9);
                    		}
                
					Temp1_2 = Math.Abs(Temp_JF)*2;

					Sql = "update P_QZ_U1 set U1_14=U1_14+1,U1_16=U1_16+" + Temp_JF + ",U1_26=U1_26+" + Temp1_2 + " where U1_1='" + LoginName + "'";
					pnx.WriteDB(Sql);
                    
                    			Sql = "insert into P_QZ_B6(SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(" + SelCZ_T2
					+ "," + B1_ID + ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";

                    			string B6_ID_New = GetNewID(Sql);
                    			Sql = "insert into P_QZ_B3(B6_ID,SubID,B1_ID,U1_1,U1_1_2,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_9,B6_10,B6_11,B6_12,B6_13,B6_14,B6_15,B6_16,B6_17,B6_18,B6_19,B6_21) values(" + B6_ID_New +"," + SelCZ_T2+ "," +B1_ID+ ",'" + LoginName + "','" + LoginName + "','" + nTime + "','" + nTime + "',0,0,'" + B6_4 + "','" + B6_1 + "','" + B6_2 + "','" + B6_20 + "','','','" + B6_11+ "',0,'"+ B6_18+"','"+B6_18_2+"','"+B6_14_2+"','" + U1_6 + "'," + B6_17 + ",'"+B6_13+"','','"+U8_str+"')";
					pnx.WriteDB(Sql);
                            
                    			Sql = "insert into P_QZ_B2(U1_1,B6_ID,B6_1,B6_14,B6_15) values('" + LoginName + "'," + B6_ID_New+ ",'" + nTime + "','" + B1_12+ "','"+B5_1+"')";
					pnx.WriteDB(Sql);
                    

					//超长内容
					if(B6_17 > 250 && B6_ID_New!="")
					{
							Sql = "insert into P_QZ_B5(B6_ID,B5_1) values("+ B6_ID_New + ",'"+ B5_1_2 + "')";
						pnx.WriteDB(Sql);
					}


					if(B6_4 == "1" && B6_ID_New != "")
					{
						Sql = "insert into P_QZ_B7(ID,B7_1,B7_2,B7_3) values(" +B6_ID_New + ",'" + B7_1+ "','" + B7_3+ "','1')";
						pnx.WriteDB(Sql);
					}


                    			// The parent row gets the new time in column B6_2, its B6_3_2
                    			// counter raised by one and the latest replier in U1_1_2, whether
                    			// or not the reply itself is published.
                    			Sql = "update P_QZ_B6 set B6_2='" + nTime + "',B6_3_2=B6_3_2+1,U1_1_2='"+LoginName +"' where B6_ID=" + SelCZ_T2;
					pnx.WriteDB(Sql);
                            



                                        if(B6_20 == "1")
                                        {
                                                //更新最新回复人
                        			pnx.Write_UpDB(SelCZ_T2,LoginName);
                        			
                        			pnx.Write_MaxDB(B1_ID,"2");
                        			pnx.Write_MaxDB_ToDay(B1_ID);
                        			pnx.Write_MaxDB("B0","2");
                        		
                        		}

                                                pnx.User_Cache(LoginName);
				
                                                //刷新某贴
                                                Ref_ListBBS(SelCZ_T2);
				
                                                //存储发贴信息
				                Temp_B6_Ref();
				
				                
                                                //统计在线人数
				                FT_UP();


				                // The parent id, not the new reply id, is passed on.
				                D1_3_2(B1_ID,SelCZ_T2,NumInFo,Temp_JF,B1_18,Temp1_2);

				break;


			// Edit rewrites an existing post identified by SelCZ_T; no points are charged.
			case "Edit":

				if(SelCZ_T=="")
				{
					pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"操作已超时！");
				}


				//查询
				string[] sResult_B2 = new string[2];


				sResult_B2[0]=""; sResult_B2[1]="";


				Sql = "select * from P_QZ_B2 where B6_ID="+SelCZ_T;


				// GetDB2 fills the array by reference with the author and the post time from
				// P_QZ_B2. B6_13 is reused just below to hold the author.
				pnx.GetDB2(Sql,"U1_1,B6_1",ref sResult_B2);


				//发帖者
				B6_13 = sResult_B2[0].ToString();


				//发帖时间
				tem0 = sResult_B2[1].ToString();



               			if(TemP_4_5=="N" && TemP_5_Amdin_B6 < 1)
			    	{

					//在多长时间内可以编辑
					int MaxTime = 1;


					string Set10_2 = "10";
					Set10_2 = pnx.GetSet("10_2");
					if(Set10_2!="")
					{
						// Minutes allowed for editing, 1 when setting 10_2 is empty.
						// Convert.ToInt16 limits the setting to 32767.
						MaxTime = System.Convert.ToInt16(Set10_2);
					}

			
					TimeSpan ts_2 =  System.DateTime.Now - System.Convert.ToDateTime(tem0);
					// TotalMinutes is truncated. With a limit of 1, a post 90 seconds old gives 1
					// and may be edited, while 120 seconds gives 2 and is refused.
					int edit = (int)ts_2.TotalMinutes;

		      			if(edit > MaxTime)
					{
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"从发贴到现在已经太长时间了，不允许编辑了！");
					}


             				if(LoginName != B6_13)
					{
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+B1_ID,"只能编辑自已发的贴子！");
					}

				}


				// Writes '1' into the B6_20 column of P_QZ_B6 and P_QZ_B3 along with the new text,
				// and leaves author, times and type unchanged.
				Sql = "update P_QZ_B6 set B6_14='" + B6_18_2+ "',B6_15='" + B6_14_2 + "',B6_20='1',B6_11='" + B6_11 + "',B6_17=" + B6_17 + " where B6_ID=" + SelCZ_T;
				pnx.WriteDB(Sql);

				Sql = "update P_QZ_B3 set B6_14='" + B6_18_2+ "',B6_15='" + B6_14_2 + "',B6_20='1',B6_11='" + B6_11 + "',B6_17=" + B6_17 + " where B6_ID=" + SelCZ_T;
				pnx.WriteDB(Sql);

				Sql = "update P_QZ_B2 set B6_14='" + B1_12+ "',B6_15='" + B5_1 + "' where B6_ID=" + SelCZ_T;
				pnx.WriteDB(Sql);


				//超长原程序，每次都写新
					Sql = "delete from p_QZ_B5 where B6_ID=" + SelCZ_T;
					// The old long text is deleted first, so at most one P_QZ_B5 row remains for
					// this post and a shortened post keeps none.
					pnx.WriteDB(Sql);

				if(B6_17 > 250)
				{
					Sql = "insert into P_QZ_B5(B6_ID,B5_1) values("+ SelCZ_T + ",'"+ B5_1_2 + "')";
					pnx.WriteDB(Sql);

					//新建静态app---------
					string Temp_old_app = "BBS_B5_1_TXT";
					string Temp_old_app2 = Temp_old_app + "_" + SelCZ_T;
					string Temp_old_app3 = Temp_old_app + "_Ref_" + SelCZ_T;
					// Puts the full combined text and a timestamp into application state under
					// keys built from the post id. Lock/UnLock keeps other requests from
					// interleaving with the two writes.
					this.Application.Lock();
					this.Application[Temp_old_app2] = B5_1 ;
					this.Application[Temp_old_app3] = System.DateTime.Now;
					this.Application.UnLock();
				}


				//编辑记录
				Sql = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + SelCZ_T + ",'2','0','" + LoginName + "','"+nTime+"')";
				// SJ_1 '2', together with the editor name and the time, records the edit.
				pnx.WriteDB(Sql);

				//还新标题缓存
				Temp_B6_Ref();

				// Passes SelCZ_T2 with zero point values. The edit branch never checks SelCZ_T2,
				// so it may be empty.
				D1_3_2(B1_ID,SelCZ_T2,NumInFo,0,0,0);

				break;

			}
		}
	}
}
