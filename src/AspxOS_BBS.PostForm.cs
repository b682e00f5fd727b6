/*
 * Renders a forum's post-reading and post-writing pages inside a partial page class. LookTxt
 * decides whether one post's body may be shown and collects notice or action HTML, LookBBS vets a
 * board before reading, LookTP builds a poll block, and GetSF picks a role badge for a user. D1_3
 * builds the compose form for quoting, replying, editing or a new post and posts it back with
 * action D1_3_1. The methods share LoginName, M1_1, pnx, Session and Application, and SqlNum and
 * SqlStr shape the values placed into their SQL text.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
	/// <summary>
	/// Default 的摘要说明。
	/// </summary>
	public partial class AspxOS_BBS : System.Web.UI.Page
	{
        /// <summary>
        /// 数字参数检查，不是数字时返回0
        /// </summary>
        private static string SqlNum(string V)
        {
            // The value is parsed as a long and printed back, so only a plain integer gets
            // through; for example "12abc" or null becomes "0", and " 42 " becomes "42" because
            // the default integer style allows surrounding spaces.
            long N;
            return long.TryParse(V, out N) ? N.ToString() : "0";
        }

        /// <summary>
        /// 字符参数检查，单引号转义
        /// </summary>
        private static string SqlStr(string V)
        {
            // Each single quote is doubled, so "O'Neil" becomes "O''Neil", and null becomes an
            // empty string.
            return V == null ? "" : V.Replace("'", "''");
        }

        /// <summary>
        /// 验证阅读条件
        /// </summary>
        /// <param name="MyPower">我的权限</param>
        /// <param name="MyU1_14">文章数</param>
        /// <param name="MyU1_18">我的威望</param>
        /// <param name="U1_1_ZZ">作者</param>
        /// <param name="U1_1">主题作者</param>
        /// <param name="TreeID">分类编码</param>
        /// <param name="SubID">主题编码</param>
        /// <param name="B6_ID">贴子编码</param>
        /// <param name="B6_5_ZZ">回复作者</param>
        /// <param name="B6_5">阅读条件</param>
        /// <param name="B6_6_ZZ">处理金额</param>
        /// <param name="B6_6">条件数字</param>
        /// <param name="OK">是或否，本参数设为Y或N</param>
        /// <param name="MSG">消息</param>
        private void LookTxt(string MyPower,int MyAdminLev,int MyU1_14,int MyU1_18,string U1_1_ZZ,string U1_1,string TreeID,string SubID,string B6_ID,string B6_5_ZZ,string B6_5,string B6_6_ZZ,string B6_6,ref string OK,ref string MSG)
        {
            // A holds the reply-check query, and myexit turns "N" only when a reply-only topic
            // post is withheld, which stops the second switch's default case from granting access.
            string A;
            string myexit = "Y";
            System.Text.StringBuilder tmp = new System.Text.StringBuilder();
            tmp.Length=0;

            // OK starts at "N", and branches in either switch may set it to "Y"; neither switch
            // sets it back, so a grant from the first switch survives a refusal message from the
            // second.
            OK="N";
            // B6_5_ZZ selects the reply-related setting and B6_6_ZZ carries its point amount; a
            // value other than "2", "3" or "7" adds nothing here.
            switch(B6_5_ZZ)
            {
                case "2":         //专家
                    // A non-numeric B6_6_ZZ makes Convert.ToInt32 throw; with zero or fewer points
                    // nothing is shown.
                    if(Convert.ToInt32(B6_6_ZZ)>0)
                    {
                        // The award form appears when the viewer equals U1_1_ZZ but not U1_1, and
                        // it posts A=D1_6 with Sel=2 into the hidden frame named temp.
                        if(LoginName!=U1_1 && U1_1_ZZ==LoginName)
                        {	//是作者看就显示###########################
                            tmp.Append("<table width=100%><td align=right><form name=SFT"+B6_ID+" method=post action=AspxOS_bbs.aspx target=temp onsubmit=return(cb('SFT"+B6_ID+"'))><input type=hidden name=B6_ID value='"+B6_ID+"'><input type=hidden name=U1_1 value='"+U1_1+"'><input type=hidden name=TD value='"+SubID+"'><input type=hidden name=T value='"+TreeID+"'><input type=hidden name=A value='D1_6'>"+
                            "<input type=hidden name=Sel value='2'><input class=in name=B6_6 value=0 size=4 onKeyPress=isnum()> <input type=submit value='给分' class=input></form></td></table>");
                        }
                        else if(SubID==B6_ID && U1_1_ZZ!=LoginName)	//作者自已不给分－－－###
                        	tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***只要回复此贴就有机会得到作者送出的"+B6_6_ZZ+"点专家分。***</div><input type=button value='本贴还有专家分:D'></center>");
                    }
                    // This case never sets OK, so visibility of an expert post is decided only by
                    // the second switch.
                    break;
                case "3":        //回复
                    // Users with MyPower "Y", any admin level, or equal to U1_1_ZZ are granted at
                    // once; all others need an existing row of theirs under the same SubID in
                    // P_QZ_B6.
                    if(MyPower!="Y" && MyAdminLev<1 && U1_1_ZZ!=LoginName)
                    {
                        A="select B6_ID from P_QZ_B6 where SubID="+SqlNum(SubID)+" and U1_1='"+SqlStr(LoginName)+"'";
                        if(pnx.CkDB(A)=="Y") OK="Y";
                        else
                        {
                        	// Only the topic's first post (SubID equals B6_ID) is withheld; for a
                        	// later post myexit stays "Y", so the default case of the second
                        	// switch still grants it.
                        	if(SubID==B6_ID) {myexit="N";tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 回复后才能阅读本贴内容 * * *</center>");}
                        }
                    }
                    else OK="Y";

                    break;
                case "7":       //转帐
                    // Same layout as case "2", but the form posts Sel=7 and uses the transfer
                    // wording.
                    if(Convert.ToInt32(B6_6_ZZ)>0)
                    {
                        if(LoginName!=U1_1 && U1_1_ZZ==LoginName)
                        {	//是作者看就显示###########################
                            tmp.Append("<table width=100%><td align=right><form name=ZuanZT"+B6_ID+" method=post action=AspxOS_bbs.aspx target=temp onsubmit=return(cb('ZuanZT"+B6_ID+"'))>"+
                            "<input type=hidden name=Sel value='7'><input type=hidden name=TD value='"+SubID+"'><input type=hidden name=T value='"+TreeID+"'><input type=hidden name=B6_ID value='"+B6_ID+"'><input type=hidden name=U1_1 value='"+U1_1+"'><input type=hidden name=A value='D1_6'>"+            
                            "<input class=in name=B6_6 value=0 size=4 onKeyPress=isnum()> <input type=submit value='转帐' class=input1></form></td></table>");
                        }
                        else if(SubID==B6_ID && U1_1_ZZ!=LoginName)	//作者自已不给分－－－###
                        	tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***作者准备把"+B6_6_ZZ+"点积分转赠给回复者。( 个人所得税：20% )***</div><input type=button value='本贴还没转帐:D'></center>");
                    }
                    // Transfer posts are always readable; the block above only adds the form or
                    // notice.
                    OK="Y";//都显示
                    break;
                default:
                    break;
            }

            // B6_5 selects the read condition and B6_6 holds its price or threshold.
            switch(B6_5)
            {
                case "1":
                	// The purchase is remembered per post under the session key "B6_5_1_" plus
                	// B6_ID, so it lasts only for the current session.
                	if(Session["B6_5_1_"+B6_ID] ==null && MyPower!="Y" && MyAdminLev<1 && U1_1!=LoginName)
                    {
                        tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***<b>每次</b>阅读本贴的内容会扣除："+B6_6+"点的积分，你要购买吗？***</div><form method=post action=AspxOS_bbs.aspx ><input type=hidden name=Sel value='1'><input type=hidden name=A value='D1_6'><input type=hidden name=TD value='"+SubID+"'><input type=hidden name=T value='"+TreeID+"'><input type=hidden name=B6_ID value='"+B6_ID+"'><input type=hidden name=B6_5 value='"+B6_5+"'><input type=hidden name=B6_6 value='"+B6_6+"'><input type=hidden name=U1_1 value='"+U1_1+"'><input type=submit value=\"这不是问题！我买就是了:D\"></form></center>");
                    } //设置了收费，不是管理员和作者，没有阅读的权限
                    else
                    {
                        // The reminder tests only MyPower and U1_1, so a board admin with
                        // MyAdminLev above zero who lacks MyPower "Y" still sees it.
                        if(MyPower!="Y" && U1_1!=LoginName) tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>***提醒！一离开本窗口，或以后再来读本贴就须重新购买了，请务必马上阅读。***</div></center><br>");
                        OK="Y";
                    } //以前用过金钱买过阅读权，或者是管理员，都可以阅读
                    break;
                case "4":  
                	// Only MyPower "Y", a board admin level, or the topic author U1_1 may read;
                	// others get the moderator-only notice.
                	if(MyPower=="Y" || MyAdminLev>0 || U1_1==LoginName) OK="Y";		//管理员或作者
					else tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有版主或管理员才能阅读本贴内容 * * *</center>");
                    break;
                case "5":
                	// Prestige threshold: with B6_6 "3" and MyU1_18 2, a plain member gets the
                	// notice and OK keeps whatever the first switch set.
                	if(MyPower!="Y" && MyAdminLev < 1 && U1_1 != LoginName && MyU1_18<Convert.ToInt32(B6_6))
                    {
                        tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有威望达到 <font color=red><b>"+B6_6+"</b></font> 级后才能阅读本贴内容 * * *</center>");
                    }
                    else
                    {
                        OK="Y";
                    }
                    break;
                case "6":
                	// The same test as case "5", using the article count MyU1_14.
                	if(MyPower!="Y" && MyAdminLev < 1 && U1_1 != LoginName&& MyU1_14<Convert.ToInt32(B6_6))
                    {
                        tmp.Append("<center><div style='border:1 solid #eaeaea;background-color:#fafafa;color:#f00;font-size:14px;padding:18'>* * * 只有发表文章数达到 <font color=red><b>"+B6_6+"</b></font> 篇后才能阅读本贴内容 * * *</center>");
                    }
                    else
                    {
                        OK="Y";
                    }
                    break;
                default:
                    // With no read condition, access depends on myexit, so only an unreplied
                    // reply-only topic post stays hidden.
                    if(myexit=="Y") OK="Y";
                    break;
            }
            // MSG receives all collected HTML, including forms and notices, whether or not access
            // was granted.
            MSG=tmp.ToString();
        }

        /// <summary>
        /// 验证你是否可以浏览版块，如果
        /// </summary>
        /// <param name="TreeID">主题分类编号</param>
        /// <param name="MyPower">我的权限</param>
        /// <param name="MyAdminLev">管理员标志</param>
        /// <param name="MyU1_16">分值</param>
        /// <param name="MyU1_18">威望值</param>
        private void LookBBS(string TreeID,string MyPower,int MyAdminLev,int MyU1_16,int MyU1_18)
        {
            // B1_AdminV and B_1_1 act as the two outputs of each pnx.NBT_Get call below and are
            // overwritten each time, so each check must read them straight after its own call.
            string B1_4 = "";			//论坛关闭标志
            string B_1_1 = "";			//限制参数
            string B1_AdminV = "";		//论坛管理员
            string B_11=""; 			//时间锁

            // Checks run in order: board closed, private board, the board's read condition, then
            // the hour lock; each failure hands a target URL and message to pnx.GoTo.
            B1_4 = pnx.NB_Get(M1_1,TreeID,"B1_4");
            B1_AdminV = pnx.NBT_Get(TreeID, "B_1");
            if (B1_4 == "N")
            {
            	pnx.GoTo("AspxOS_BBS.aspx?A=D1_2", B1_4 + "你要阅读的贴子所属的版块已关闭！");
            }
            pnx.NBT_Get(TreeID, "B_3", ref B1_AdminV, ref B_1_1);
            // A private board has a non-empty owner; entry needs to be the owner, to hold power
            // A0/2, or to appear in the list in B_1_1.
            if ( B1_AdminV !="" && B1_AdminV !=LoginName && pnx.User_Power(LoginName,"A0","2")=="N" && pnx.IsIN(LoginName, B_1_1) == "N")
            {
                pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "这是私有版块，未经主人同意不得入内！");
            }
            pnx.NBT_Get(TreeID, "B_1", ref B1_AdminV, ref B_1_1);
            // The case value is the read-condition code stored under B_1, and B_1_1 is its
            // parameter.
            switch (B1_AdminV)
            {
                case "1":           //Asp系统管理员
                    if (pnx.User_Power(LoginName, "A0", "2") == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块中的贴子要求有系统管理权限！");
                    }
                    break;
                case "2":           //总操作员
                    if (pnx.User_Power(LoginName, "A1", "4") == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块中的贴子要求有总管员权限！");
                    }
                    break;
                case "3":           //论坛管理员
                    if (pnx.User_Power(LoginName, "A4", "5") == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块中的贴子要求有论坛管理权限！");
                    }
                    break;
                case "4":           //贵宾
                    // The guest case tests the same A0/2 power as case "1".
                    if (pnx.User_Power(LoginName, "A0", "2") == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块中的贴子要求有贵宾权限！");
                    }
                    break;
                case "5":           //特定用户通行证
                    if (pnx.User_Power(LoginName, "A0", "2") == "N" &&pnx.IsIN(LoginName, B_1_1)=="N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块中的贴子要求有通行证！");
                    }
                    break;
                case "6":           //等级高的用户
                    // B_1_1 must parse as Int16; with B_1_1 "10" and MyU1_18 7 the user is sent
                    // back unless they hold A0/2.
                    if (MyU1_18 < Convert.ToInt16(B_1_1) && pnx.User_Power(LoginName, "A0", "2") == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块中的贴子要求等级必须达到" + B_1_1 + "，你的等级还不够高！");
                    }
                    break;
                case "7":          //积分高的用户
                    if (MyU1_16 < Convert.ToInt16(B_1_1)&& pnx.User_Power(LoginName, "A0", "2") == "N")
                    {
                        pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "阅读这个版块的贴子要求可用分必须达到" + B_1_1 + "，你的积分还不够高！");
                    }
                    break;
                default:	//对所有人开放
                    break;
            }
            pnx.NBT_Get(TreeID, "B_11", ref B1_AdminV, ref B_1_1);
            // An empty B_11 parameter means no hour restriction.
            if (B_1_1 != "") //允许人进入的时间
            {
            	// The current server hour as text, so 14:30 becomes "14", and pnx.IsIN checks it
            	// against the allowed hours in B_1_1.
            	B_11 = DateTime.Now.Hour.ToString();
                if (pnx.User_Power(LoginName, "A0", "2") == "N" && pnx.IsIN(B_11, B_1_1)=="N")
                {
                    pnx.GoTo("AspxOS_bbs.aspx?A=D1_2&T=" + TreeID, "这个版块已关闭了，关闭时间为：" + B_1_1 + "点！");
                }
            }
        }

		/// <summary>
		/// 分类调查显示
		/// </summary>
        /// <param name="TreeID">分类编号</param>
		/// <param name="SubID">主题编号</param>
		/// <param name="B6_ID">贴子编号</param>
		/// <returns>数据表</returns>
		private string LookTP(string TreeID,string SubID,string B6_ID)
        {

            // A gathers the header and rows, and ST holds one row template at a time.
            System.Text.StringBuilder A= new System.Text.StringBuilder();
            System.Text.StringBuilder ST = new System.Text.StringBuilder();
            int B;//总数
            int C; //每一项的值
            int D=0;	//数字格式
            // NUM is the 1-based option number stored in P_QZ_B8.B8_1; D cycles bar styles 1 to 5.
            int NUM=1;	//选项数
            int v; //每项的百分比

            string TID;
            string S;
            string T;

            string DY_Type = "";
            string DY_Input = "";
            string[] For2 = new String[3];
            For2[0]="";
            For2[1]="";
            For2[2]="";

            // Only records with B7_3 '1' count as polls; For2 receives the poll id, the
            // newline-separated option text and the single or multiple choice type.
            S="select * from P_QZ_B7 where B7_3='1' and ID="+SqlNum(B6_ID);
            pnx.GetDB2(S,"B7_ID,B7_1,B7_2",ref For2);
            TID = For2[0].ToString();
            T = For2[1].ToString();
            DY_Type =For2[2].ToString();
            if(TID=="")	          //不是投票贴
            {
                return "";
            }

            S="select count(*) as c from P_QZ_B8 where ID="+TID;
            B=Convert.ToInt32(pnx.GetMaxDB(S));//投票的总数
            // Clamping the total to 1 keeps 100*C/B from dividing by zero when nobody has voted.
            if(B<1) B=1;

            switch(DY_Type)
            {
                case "0": //单选
                    DY_Input="radio";
                    break;
                case "1": //多选
                    DY_Input="checkbox";
                    break;
                default:  //单选
                    DY_Input="radio";
                    break;
            }
            
            string[] tmp = T.Split(new Char[]{'\n'}); //项目分开
            Regex r = new Regex("<!--投票统计-->"); 
            // Template 26 is split at the vote-tally marker into header, row and footer, so it
            // needs at least two markers for MB[1] and MB[2] to exist.
            string[] MB = r.Split(pnx.ReadMB(M1_1,"26"));
            A.Append(MB[0]);
            ST.Append(MB[1]);
            // Header placeholders are replaced before any rows are appended, so the rows' own
            // placeholders are untouched.
            A.Replace("<!--贴子编号-->",B6_ID);
            A.Replace("<!--投票贴编号-->",TID);
            A.Replace("<!--类型编码-->",DY_Type);
            A.Replace("<!--分类编号-->",TreeID);
            A.Replace("<!--主题编号-->",SubID);
            A.Replace("<!--总票数-->",B.ToString());
            for(int i=0;i<tmp.Length;i++)    //按记录循环
            {
            	// Carriage returns and trailing spaces are stripped, so Windows line endings don't
            	// create extra text.
            	string sti=tmp[i].Replace("\r","").TrimEnd(' ');
                if(sti!="")
                {
                    S="select count(*) as c from P_QZ_B8 where ID="+TID+" and B8_1="+NUM;
                    C=Convert.ToInt32(pnx.GetMaxDB(S));//投票的总数
                    
                    D=D+1;
                    if(D>5) D=1;
                    
                    // Integer percentage: 3 votes of 7 gives 300/7 = 42, and the remaining bar
                    // width is 58.
                    v=100*C/B;
                    ST.Replace("<!--投票编号-->",NUM.ToString());
                    ST.Replace("<!--投票类型-->",DY_Input);
                    ST.Replace("<!--投票项目-->",sti);
                    ST.Replace("<!--投票棒号-->",D.ToString());
                    ST.Replace("<!--投票棒宽-->",v.ToString());
                    ST.Replace("<!--投票棒宽2-->",(100-v).ToString());
                    ST.Replace("<!--投票人数-->",C.ToString());
                    // Each filled row is appended and ST is reset to the raw row template for the
                    // next option.
                    A.Append(ST);
                    ST.Length =0;
                    ST.Append(MB[1]);
                }
                // NUM advances even for blank lines, so numbers follow line positions: "A\n\nB"
                // gives A option 1 and B option 3.
                NUM=NUM+1;
            }
            A.Append(MB[2]);

            return A.ToString() ;
            
        }//函数

        /// <summary>
        /// 获到用户组
        /// </summary>
        /// <param name="U1_1">用户名</param>
        /// <param name="B1_ID">论坛编号</param>
        /// <returns></returns>
        private string GetSF(string U1_1, string B1_ID)
        {
            int mylev=0;
            string mypower="";
            string B1_SF = "";
            // Checks go from the highest role down and the first match wins, so a user with
            // several powers gets only the top badge.
            if (U1_1 == "")
            {
                B1_SF= "<b><font color=black>游客</font></b>";
            }
            else if (pnx.User_Power(U1_1, "A0", "1") == "Y")
            {
                B1_SF = "<span style=background-color:#f00;color:#fff;font-weight:900;padding:4>&nbsp;站&nbsp;&nbsp;长&nbsp;</span>";
            }
            else if (pnx.User_Power(U1_1, "A0", "2") == "Y")
            {
                B1_SF = "<span style=background-color:#fdd;color:#fff;>系统事务员</span>";
            }
            else if (pnx.User_Power(U1_1, "A1", "4") == "Y")
            {
                B1_SF = "<b><font color=red>社区总管</font></b>";
            }
            else if (pnx.User_Power(U1_1, "A4", "5") == "Y")
            {
                B1_SF = "<b><font color=red>论坛管理员</font></b>";
            }
            else
            {
                // Without a site-wide role, the board admin level decides: 1 gives the board
                // moderator badge, 2 or more gives the senior badge with the level, for example
                // "(级别：3)", and 0 gives the member badge.
                pnx.NB_Admin(U1_1, M1_1, B1_ID,ref mypower, ref mylev);
                if (mylev > 0)
                {
                    if(mylev<2)
                    {
                        B1_SF= "<b><font color=red>本版版主</font></b>";
                    }
                    else
                    {
                        B1_SF= "<b><font color=red>大版主</font></b>(级别："+mylev+")";
                    }
                }
                else
                {
                    B1_SF= "<b><font color=green>会员</font></b>";
                }
            }
            return (B1_SF);
        }

		/// <summary>
		/// 完成对贴子的创建工作
		/// </summary>
		private void D1_3()
		{

            // The page head and script helpers are written before any form output.
            web_head();
            pnx.JsCo();
            pnx.JsCk();
			
            String S;
            String T;
            String B;
            String B1;
            String VT="";
            String HZ="";
            String DIS="";
            string SQ;
            string TXT="";
            string SN="";
            string TID="";
            string ZT="";
            string FT="";
            // My receives the columns read by pnx.GetDB2 by position; the quote case fills indexes
            // 0 to 6.
            string[] My = new String[8];
            My[0]="";My[1]="";My[2]="";My[3]="";My[4]="";
			
			
            // T is the board id; S chooses the mode (YinYong, HuiFu, Edit or SendNew), B is the
            // post being quoted or edited, and B1 is the post being replied to.
            T=pnx.ck("T");
            S=pnx.cf("SelCZ");
			B=pnx.cf("SelCZ_T");
			B1=pnx.cf("SelCZ_T2");
			
			pnx.User_WZ(LoginName,M1_1,T);

			string ACC="";
			string ACC2="";
			pnx.NB_Get(M1_1,T,"B1_1");

            int MyU1_14=0;
            int MyU1_16=0;
            int MyU1_17=0;
            int MyU1_18=0;
			pnx.MyU(LoginName,ref MyU1_14,ref MyU1_16, ref MyU1_17, ref MyU1_18);
			//用户积分信息

			string User_Power=pnx.User_Power(LoginName,"A4","5");
			
			int MyAdminLev=0;
			string MyQX="";
			
			pnx.NB_Admin(LoginName,M1_1, T,ref MyQX,ref MyAdminLev);
			
            String B_1="";
            String B1_AdminV="";
            String B_1_1="";
            String zj="";
			
			// When the board has a read condition, its tool name and threshold are shown as a
			// banner through the placeholder for board broadcasts.
			pnx.NBT_Get(T, "B_1",ref B_1, ref B1_AdminV);
			if(B_1 !="")
			{
				pnx.GetTools_Name("B_1_"+B_1,ref zj, ref B_1_1);
				ACC = "<span class=need>本版阅读条件：[ "+zj+" ↑ "+ B1_AdminV + " ]</span>";
			}//局部论坛板块的阅读条件，在跳转页面显示出来
			
			ACC2=GetMyGB(MyU1_14,MyU1_16,MyU1_17,MyU1_18);  //用户工资和高贵标志
			
			JsMenu(LoginName);
			
			StringBuilder TMP=new StringBuilder();
			StringBuilder TMP1=new StringBuilder();
			StringBuilder TMP2=new StringBuilder();
			StringBuilder ALL=new StringBuilder();
			
			ALL.Append(pnx.ReadMB(M1_1,"9"));//取得论坛的模板
			
			ALL.Replace("<!--本版广播-->",ACC);
			ALL.Replace("<!--导航条模板-->",MB_Menu);
			ALL.Replace("<!--公用代码-->",Web_Code);
			ALL.Replace("<!--总导航条-->",Web_Banner);
			ALL.Replace("<!--树形导航-->",pnx.NB_List(M1_1,T,LoginName));
			
			#region 社区根判
            // C starts at "Y" and any failed check sets "N"; VT is overwritten each time, so the
            // last failure's message wins, for example both MyU1_16 and MyU1_18 at 0 give the
            // credit message.
            string C = "Y";//在线状态
            string D = pnx.NBT_Get(T, "B_6");//论坛状态
            VT = "本版已不再接受用户发表主题！";
            if (D != "Y")	//Y可以发表新主题，N不能发表新主题，不等于Y时就等于：N 
            {
                // When the board flag B_6 isn't "Y", a user without an online entry in Application
                // is refused.
                if (Application["OL_User_" + LoginName + "_U1_1"] == null)
                {
                    C = "N";
                    VT = "本版不接受用游客发表主题！";
                }
            }
            if (pnx.NBT_Get(T, "B_2") == "Y")	//版主关闭发帖
            {
                C = "N";
                VT = "本版已关闭发贴功能！";
            }
            if (MyU1_16 < 1)	//积分太少
            {
                C = "N";
                VT = "你的可用积分太低了，不能使用发贴功能！";
            }
            if (MyU1_18 < 1)	//威信太低
            {
                C = "N";
                VT = "你的信用太低了，不能使用发贴功能！";
            }

            if (C == "N")
            {
                pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+T, VT);
            }
			#endregion
			
			
			
            switch(S)  //SubAdd
            {
				
		case "YinYong":
			#region 引用发言
				TMP.Length=0;

                    SQ="select U1_1,B6_1,B6_15,B6_5,B6_11,B6_9,SubID from P_QZ_B6 where B6_ID="+SqlNum(B);//取引用的内容
                    pnx.GetDB2(SQ,"U1_1,B6_1,B6_15,B6_5,B6_11,B6_9,SubID",ref My);
                    SN=My[6].ToString(); //主题的编码
                    VT="13456";
                    // "13456".IndexOf("") is 0, so an empty condition passes only through the
                    // second test; the inner test then allows quoting only when B6_5 is empty and
                    // B6_11 isn't "Y".
                    if(VT.IndexOf(My[3].ToString())<0 || My[3].ToString()=="")	//允许引用
                    {
                        if(My[3].ToString()=="" && My[4].ToString()!="Y")//可以被引用
                        {
                            // B6_9 "1" means closed and "2" means only the author may reply,
                            // matching the HuiFu checks.
                            if(My[5].ToString()=="1")
                            {
                                pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+T,"本贴已关闭！");
                            }
                            else if(My[5].ToString()=="2" && My[0].ToString()!=LoginName)
                            {
                                pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+T,"本贴已加锁，只有作者本人能回复！");
                            }
                            else
                            {
                                // The quote is built as UBB markup with the author, time and
                                // original body, and it prefills the content box.
                                TMP.Append("[b]以下是引用 [i]"+My[0]+" 在 "+My[1]+"[/i] 的发言：[/b]"+"[quote]"+My[2]+"[/quote]");
                            }
                        }
                        else
                        {
                            Response.Write("<script>alert('为保障作者的权利，此贴禁止引用！')</script>");
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('为保障作者的权利，此贴禁止引用！')</script>");
                    }
				#endregion
				break;
				
		case "HuiFu":
			#region 回复贴子
				TMP.Length=0;
					// TID is reused here for the B6_9 status of the reply target.
					SQ="select U1_1,B6_9,SubID from P_QZ_B6 where B6_ID="+SqlNum(B1);//取引用的内容
                    pnx.GetDB2(SQ,"U1_1,B6_9",ref My);
                    SQ=My[0].ToString();
                    TID=My[1].ToString();
                    SN=My[2].ToString(); //主题的编码
					if(TID=="1")
					{
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+T,"本贴已关闭！");
                    }
                    else if(TID=="2" && LoginName!=SQ)
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+T,"本贴已加锁，只有作者本人能回复！");
					}
				#endregion
				break;
					
		case "Edit":
			#region 编辑贴子
				TMP.Length=0;
					// Edit data comes from P_QZ_B2; an empty B6_ID from that lookup is treated as
					// the edit window having passed.
					SQ="select * from P_QZ_B2 where B6_ID="+SqlNum(B);//取引用的内容
                    pnx.GetDB2(SQ,"U1_1,B6_1,B6_14,B6_15,B6_ID",ref My);



                    SQ = My[0].ToString();
                    FT = My[1].ToString();
                    TXT = My[2].ToString();
                    ZT = My[3].ToString();
                    if (My[4].ToString() == "")	//已经超时了
                    {
                        pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "从发贴到现在已经太长时间了，不允许编辑了！");
                    }

                    // The time limit applies only to users without A4/5 power and without a board
                    // admin level.
                    if (User_Power == "N"  && MyAdminLev<1)
                    {
                        int XS = 1;
                        TMP1.Length = 0;
                    	TMP1.Append(pnx.GetSet("10_2"));
                    	if(TMP1.ToString()!="")
                    	{
                        // Setting 10_2 gives the edit window in minutes, defaulting to 1 when
                        // empty.
                        XS = Convert.ToInt16(TMP1.ToString());
                        }
						TMP1.Length=0;
                        TMP1.Append(FT);
						// Elapsed whole minutes are truncated, so 5 minutes 59 seconds counts as
						// 5; posted at 10:00 with XS 5, an edit at 10:07 gives 7 and is refused.
						int C1=(int)(DateTime.Now - Convert.ToDateTime(TMP1.ToString())).TotalMinutes;
						TMP1.Length=0;
                        
                        if (C1 > XS)
                        {
                            pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "从发贴到现在已经太长时间了，不允许编辑了！");
                        }
						if(LoginName!=SQ)
                        {
                            pnx.GoTo("AspxOS_BBS.aspx?A=D1_2&T=" + T, "只能编辑自已发的贴子！");
                        }
                    }
					
					Regex reF = new Regex("<!--源程序-->"); 
					// Stored content holds the body before the source-code marker and the source
					// code after it; without the marker HZ stays empty.
					String[] tmpF = reF.Split(ZT);
					if(tmpF.Length>1)
					{
						ZT=tmpF[0].ToString();
						HZ=tmpF[1].ToString();
					}


					// This author check also covers board admins without A4/5 power, who skipped
					// the block above.
					if(LoginName!=SQ && User_Power!="Y")
					{
						pnx.GoTo("AspxOS_BBS.aspx?A=D1_4&T="+T+"&TD="+B,"权限不够！");
					}

					TMP.Append(ZT);
				#endregion
				break;
				
				
			default:
				break;
            }
			Regex re = new Regex("<!--发贴页面-->"); //设定新规则
            // Template 9 is split at the posting-page marker into text before the form, the form
            // body and text after it, so mlist[2] needs two markers.
            String[] mlist = re.Split(ALL.ToString());
            TMP1.Append(mlist[0]);
            TMP2.Append(mlist[1]); //第2部分，贴贴页面
			
			VT="";
			DIS="";
			// Only a new post may choose expert, reply-only or transfer types; for other modes
			// those radios are disabled.
			if(S!="SendNew") DIS=" disabled "; //跟贴限制
            VT = "<input type=checkbox name=B8 value='Y'>";
            TMP2.Replace("<!--版权盾-->", VT);
            VT = "<input type=radio name=B3 value='1'>";
            TMP2.Replace("<!--收费帖-->", VT);
            VT = "<input type=radio name=B3 value='2'" + DIS + ">";
            TMP2.Replace("<!--专家帖-->", VT);
            VT = "<input type=radio name=B3 value='3'" + DIS + ">";
            TMP2.Replace("<!--回复帖-->", VT);
            VT = "<input type=radio name=B3 value='4'>";
            TMP2.Replace("<!--版主帖-->", VT);
            VT = "<input type=radio name=B3 value='5'>";
            TMP2.Replace("<!--将军帖-->", VT);
            VT = "<input type=radio name=B3 value='6'>";
            TMP2.Replace("<!--文章帖-->", VT);
            VT = "<input type=radio name=B3 value='7'" + DIS + ">";
            TMP2.Replace("<!--散分帖-->", VT);
            TMP2.Replace("<!--源代码-->", pnx.strGL(HZ));
			// Content kept in the session under BBS_Temp_B6_15 replaces any quoted or edited text.
			if(Session["BBS_Temp_B6_15"]!=null) {
				TMP.Length=0;
				TMP.Append(Session["BBS_Temp_B6_15"]);
				}
            TMP2.Replace("<!--内容-->", pnx.strGL(TMP.ToString()));//将贴子的内容转换后显示出来
			
			Response.Write("<script src='bbs/js/ubb.js'></script>"); //UBB工具
			Response.Write("<script>function BT(){if(LgS.bt2.options[document.LgS.bt2.selectedIndex].value.length>=1){LgS.B1.value=document.LgS.bt2.options[document.LgS.bt2.selectedIndex].value+LgS.B1.value}}</script>"); //贴子标题的同步
			Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");
			Response.Write(TMP1);
			
			// The mode and ids are round-tripped as attribute-encoded hidden fields to action
			// D1_3_1.
			Response.Write("<form name=LgS method=post action='AspxOS_bbs.aspx' onsubmit=return(ck())><input type=hidden name=A value='D1_3_1'><input type=hidden name=T value='"+HttpUtility.HtmlAttributeEncode(T)+"'><input type=hidden name=SelCZ value='"+HttpUtility.HtmlAttributeEncode(S)+"'>");
			Response.Write("<input type=hidden name=SelCZ_T value='"+HttpUtility.HtmlAttributeEncode(B)+"'><input type=hidden name=SelCZ_T2 value='"+HttpUtility.HtmlAttributeEncode(B1)+"'>");
			Response.Write(TMP2);
			Response.Write("</form>");
			Response.Write(mlist[2]);
			
			
			//根据发帖类型的不同，可以进行有区别的输入检查，目前输入除源代码，内容和标题未堪判外，其它都得进行输入校验，确保数据的准确性
			
			Response.Write("<script>");
			Response.Write("function ck()");
			Response.Write("{");
			
			// The index checks assume the B3 radios appear in value order, so B3[0] is value 1 and
			// B3[6] is value 7; only those types need a number in B4.
			Response.Write("if(LgS.B3[0].checked==true){if(CkNum(document.LgS.B4.value,'收费数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[1].checked==true){if(CkNum(document.LgS.B4.value,'专家数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[4].checked==true){if(CkNum(document.LgS.B4.value,'等级数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[5].checked==true){if(CkNum(document.LgS.B4.value,'文章数字')==0){document.LgS.B4.select();return false}};");
			Response.Write("if(LgS.B3[6].checked==true){if(CkNum(document.LgS.B4.value,'散分数字')==0){document.LgS.B4.select();return false}};");
            Response.Write("if(GetLen(document.LgS.B1.value)>50){document.LgS.B1.select(); alert('标题太长，最多50个字');return false;}");//标题太长
            Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
            // A title is required only for a new post or when SN is "0"; in edit mode SN stays
            // empty, so it isn't required.
            if (SN == "0" || S=="SendNew")
                Response.Write("if(CkTxt2(document.LgS.B1.value,'标题')==0) {document.LgS.B1.select(); return false;}");
            Response.Write("}");
			
			Response.Write("function ctlent(){if(event.ctrlKey && window.event.keyCode==13){if(ck()!=false){document.LgS.submit();return;}}}");
			Response.Write("</script>");
			
			// TXT, from column B6_14 in edit mode, prefills the field that the check script labels
			// 标题, escaped by pnx.strGL2.
			if(TXT!="")
				Response.Write("<script>try{LgS.B1.value='"+pnx.strGL2(TXT)+"'}catch(e){};</script>");
			
            // After the form, the temp block, board text and score chart (with ACC and ACC2) are
            // written before the page end.
            Temp_B6();
            BBS_TXT();
            Play_XZB(T, ACC, ACC2); //显示积分榜数据
			
			web_end();
		
		}
		
	}
}
