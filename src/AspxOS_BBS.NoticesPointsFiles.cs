using System;//调用系统核心
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using AspxOS_Tools;
namespace AspxOS_EvviTor
{
    public partial class AspxOS_BBS : System.Web.UI.Page
	{
        //↓公告展示↓
        private void GB_SQL(string strSQL,string TreeID,string GB,string MyGB)
		{
			// Notice entries are numbered from 2, so this code never fills slots m[0] and m[1].
			// With three rows the script gets m[2], m[3] and m[4], and i ends at 5.
			int i=2;
			StringBuilder cssfile=new StringBuilder();
			SqlConnection myConnection=new SqlConnection(belrinia.MySQL());
			myConnection.Open();
			SqlCommand myCommand = new SqlCommand(strSQL,myConnection);
			SqlDataReader myReader;
			myReader=myCommand.ExecuteReader();
			while (myReader.Read()){
				// Each row becomes one JavaScript assignment: author in red, a linked title, then
				// the B11_3 value in grey, all inside one single-quoted string.
				cssfile.Append("m["+i+"] ='");
				cssfile.Append("<font color=red>");
				cssfile.Append(myReader["U1_1"]);
				cssfile.Append("</font>：");
				// The link opens the D1_5_2 action for this notice's B11_ID within the same tree,
				// in a new window.
				cssfile.Append("<a href=AspxOS_BBS.aspx?A=D1_5_2&ID="+myReader["B11_ID"]+"&T="+TreeID+" target=_blank>");
				// The title goes through belrinia.ubb before it is embedded, so its markup is
				// converted first.
				cssfile.Append(belrinia.ubb(myReader["B11_1"].ToString()));
				cssfile.Append("</a>");
				cssfile.Append(" [ <font color=#888888>");
				cssfile.Append(myReader["B11_3"]);
				cssfile.Append("</font> ]';");
				i++;
			}
			// The reader has been read to the end at this point, and closing the connection also
			// releases it.
			myConnection.Close();
			cssfile.Append("var i=0;");
			cssfile.Append("function play_GB()");
			cssfile.Append("{");
			cssfile.Append("GB.style.filter='revealTrans(Duration=1.5,Transition=12)';");
			cssfile.Append("GB.filters.revealTrans.apply();");
			cssfile.Append("GB.innerHTML=m[i++];");
			// The server-side counter is baked in as the wrap limit. With three rows this emits
			// "if(i>=5){i=0}", so the browser cycles its own i through 0..4.
			cssfile.Append("if(i>="+i+"){i=0}");
			cssfile.Append("GB.filters.revealTrans.play();");		
			// Each call schedules the next one, so after the first call the notice changes every
			// 6000 ms without stopping.
			cssfile.Append("timer = setTimeout('play_GB()',6000);");
			cssfile.Append("}");
			if (GB!=""||i>0){
				cssfile.Append("play_GB();");
			}
			// The StringBuilder itself is cached per tree, and the next build for the same TreeID
			// replaces it.
			Application["XZB_TreeID_ID_"+TreeID]=cssfile;
		} 
		/// <summary>
		/// Same output as GB_SQL, read through OleDb. It writes the same Application key, so
		/// whichever builder runs last for a tree decides the cached script.
		/// </summary>
		private void GB_MDB(string strSQL,string TreeID,string GB,string MyGB)
		{
			int i=2;
			StringBuilder cssfile=new StringBuilder();
			OleDbConnection myConnection=new OleDbConnection(belrinia.MyMDB());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand(strSQL,myConnection);
			OleDbDataReader myReader;
			myReader=myCommand.ExecuteReader();
			while (myReader.Read()){
				cssfile.Append("m["+i+"] ='");
				cssfile.Append("<font color=red>");
				cssfile.Append(myReader["U1_1"]);
				cssfile.Append("</font>：");
				cssfile.Append("<a href=AspxOS_BBS.aspx?A=D1_5_2&ID="+myReader["B11_ID"]+"&T="+TreeID+" target=_blank>");
				cssfile.Append(belrinia.ubb(myReader["B11_1"].ToString()));
				cssfile.Append("</a>");
				cssfile.Append(" [ <font color=#888888>");
				cssfile.Append(myReader["B11_3"]);
				cssfile.Append("</font> ]';");
				i++;
			}
			myConnection.Close();
			cssfile.Append("var i=0;");
			cssfile.Append("function play_GB()");
			cssfile.Append("{");
			cssfile.Append("GB.style.filter='revealTrans(Duration=1.5,Transition=12)';");
			cssfile.Append("GB.filters.revealTrans.apply();");
			cssfile.Append("GB.innerHTML=m[i++];");
			cssfile.Append("if(i>="+i+"){i=0}");
			cssfile.Append("GB.filters.revealTrans.play();");		
			cssfile.Append("timer = setTimeout('play_GB()',6000);");
			cssfile.Append("}");
			if (GB!=""||i>0){
				cssfile.Append("play_GB();");
			}
			Application["XZB_TreeID_ID_"+TreeID]=cssfile;
		}
        //↑公告展示↑
        //↓转账管理↓
        private void D1_6()
        {
            // A visitor who is not a member is sent to the login action with a "not logged in"
            // message.
            if (belrinia.User_HY(LoginName, "") != "Y") belrinia.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。");
            belrinia.IsReg(evvitor());
            String SQL;
            string TreeID = belrinia.cf("T");
            String TD = belrinia.cf("TD");
            String B6_ID = belrinia.cf("B6_ID");
            // The amount comes from the form as text. Text that is not an integer makes
            // Convert.ToInt32 throw before any check below runs.
            int B6_6 = Convert.ToInt32(belrinia.cf("B6_6"));
            String U1_1 = belrinia.cf("U1_1");
            String Sel = belrinia.cf("Sel");
            int U1_3 = 0, U1_13 = 0, U1_21 = 0, U1_5 = 0;
            // MyU fills the four counters by reference. U1_3 is the value every branch below
            // compares with the amount before moving points.
            belrinia.MyU(LoginName, ref U1_13, ref U1_3, ref U1_21, ref U1_5);
            belrinia.User_Power(LoginName, "A4", "5");
            int Power_Admin; string HYAdmin_TreeID;
            belrinia.NB_Admin(LoginName, M1_1, TreeID, out HYAdmin_TreeID, out Power_Admin);
            // User_U8_CK with "H2" returns a message when this user is blocked from the action. A
            // non-empty message sends the user back to the D1_2 list with that text.
            string T = belrinia.User_U8_CK(LoginName, "H2");
            if (T != "") belrinia.GoTo("AspxOS_BBS.aspx?A=D1_2&T="+TreeID, T);
            //禁止以零为基值送分
            if (B6_6 < 1)
            {
                // A zero or negative amount never reaches the switch. The Session flag only
                // decides whether the first-time warning or the repeat warning is shown before the
                // response ends.
                if (Session["B6_6_0"] == null)
                {
                    Session["B6_6_0"] = "Y";
                    Response.Write("<script>alert('这是欺诈行为！下不为例，否则信誉值会下降！')</script>");
                    Response.End();
                }
                else
                {
                    SQL = "update P_QZ_U1 set U1_19=U1_19-1  where U1_1='" + LoginName + "'";
                    Response.Write("<script>alert('这是欺诈行为！减去信誉值1分！')</script>");
                    Response.End();
                }
            }
            // Sel picks the transfer mode. "1" adds to the sender's and receiver's U1_16 and
            // redirects. "2" draws from a post's allowance into the receiver's U1_17. "7" is like
            // "1" but the receiver gets 80%. Any other value does nothing.
            switch (Sel)
            {
                case "1":
                    // The sender must hold at least the amount in U1_3.
                    if (U1_3 < B6_6)
                    {
                        Response.Write("<script>alert('你的积分不够多了！');window.history.go(-1)</script>");
                        Response.End();
                        return;
                    }
                    else
                    {
                        //加送分值
                        SQL = "update P_QZ_B6 set B6_12=B6_12+" + B6_6 + " where B6_ID=" + SqlNum(B6_ID);
                        belrinia.WriteDB(SQL);
                        //更新得主收到的分值
                        SQL = "update P_QZ_U1 set U1_16=U1_16+" + B6_6 + " where U1_1='" + SqlStr(U1_1) + "'";
                        belrinia.WriteDB(SQL);
                        //更新送主资金
                        SQL = "update P_QZ_U1 set U1_16=U1_16-" + B6_6 + " where U1_1='" + LoginName + "'";
                        belrinia.WriteDB(SQL);
                        //屏蔽多送
                        Session["B6_5_1_" + B6_ID] = "Y";
                        belrinia.User_Cache(LoginName);//更新缓存
                        belrinia.User_Cache(U1_1);//更新缓存
                        // Unlike modes "2" and "7", this mode finishes with a redirect to the D1_4
                        // view of the same tree and topic instead of an alert.
                        belrinia.GoTo("AspxOS_BBS.aspx?A=D1_4&T="+TreeID+"&TD="+TD);
                        return;
                    }
                case "2":
                    //检查有效的送分值
                    SQL = "select B6_6 from P_QZ_B6 where B6_ID=" + SqlNum(TD);
                    // The remaining allowance is the B6_6 column of the topic post TD, not of the
                    // post being rewarded (B6_ID).
                    int B6_6_1 = Convert.ToInt32(belrinia.GetDB(SQL, "B6_6"));
                    // An amount above the remaining allowance ends the response with an alert,
                    // before any balance check.
                    if (B6_6_1 < B6_6)
                    {
                        Response.Write("<script>alert('输入的数目超过了有效的送分值！')</script>");
                        Response.End();
                    }
                    if (U1_3 >= B6_6)
                    {
                        SQL = "select B6_4 from P_QZ_B6 where B6_ID=" + SqlNum(B6_ID);
                        string B6_4 = belrinia.GetDB(SQL, "B6_4");
                        // B6_4 becomes "3" if it was "2", and "1" in every other case, marking the
                        // post as having received points.
                        if (B6_4 == "2") B6_4 = "3"; else B6_4 = "1";
                        //加送分值，记录是否是加分贴
                        SQL = "update P_QZ_B6 set B6_12=B6_12+" + B6_6 + ",B6_4='" + B6_4 + "' where B6_ID=" + SqlNum(B6_ID);
                        belrinia.WriteDB(SQL);
                        // A log row records the post, kind '2', code '11' for this mode, the
                        // sender and the current time.
                        SQL = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + SqlNum(B6_ID) + ",'2','11','" + LoginName + "','" + DateTime.Now + "')";
                        belrinia.WriteDB(SQL);
                        //更新得主收到的分值
                        SQL = "update P_QZ_U1 set U1_17=U1_17+" + B6_6 + " where U1_1='" + SqlStr(U1_1) + "'";
                        belrinia.WriteDB(SQL);
                        //扣有效送分值
                        B6_6_1 = B6_6_1 - B6_6;
                        SQL = "update P_QZ_B6 set B6_6=" + B6_6_1 + " where B6_ID=" + SqlNum(TD);
                        belrinia.WriteDB(SQL);
                        // The sender's U1_19 grows by a fifth of the amount, rounded down by
                        // integer division. Giving 12 adds 2, and giving less than 5 adds 0.
                        int i = B6_6 / 5;
                        string X = i.ToString();
                        SQL = "update P_QZ_U1 set U1_19=U1_19+" + X + " where U1_1='" + LoginName + "'";
                        belrinia.WriteDB(SQL);
                        belrinia.User_Cache(LoginName);//更新缓存
                        belrinia.User_Cache(U1_1);//更新缓存
                        // The receiver's name goes through JsText before it is placed in the
                        // alert's string literal.
                        Response.Write("<script>alert('成功送出" + B6_6 + "分给" + JsText(U1_1) + "！')</script>");
                        Response.End();
                        return;
                    }
                    else
                    {
                        Response.Write("<script>alert('你的积分不够多了！')</script>");
                        Response.End();
                    }
                    return;
                case "7":
                    //检查有效的送分值
                    SQL = "select B6_6 from P_QZ_B6 where B6_ID=" + SqlNum(TD);
                    // Same allowance lookup as mode "2", on the topic post TD.
                    int B6_6_2 = Convert.ToInt32(belrinia.GetDB(SQL, "B6_6"));
                    // The receiver's share is 80% truncated to an integer. Giving 12 yields 9.6,
                    // so the receiver gets 9.
                    int B6_6_3 = (int)(B6_6 * 0.8);
                    if (B6_6_2 < B6_6)
                    {
                        Response.Write("<script>alert('输入的数目超过了有效的送分值！')</script>");
                        Response.End();
                    }
                    if (U1_3 >= B6_6)
                    {
                        SQL = "select B6_4 from P_QZ_B6 where B6_ID=" + SqlNum(B6_ID);
                        string B6_4 = belrinia.GetDB(SQL, "B6_4");
                        if (B6_4 == "2") B6_4 = "3"; else B6_4 = "1";
                        //加送分值，记录是否是加分贴
                        SQL = "update P_QZ_B6 set B6_12=B6_12+" + B6_6 + ",B6_4='" + B6_4 + "' where B6_ID=" + SqlNum(B6_ID);
                        belrinia.WriteDB(SQL);
                        // Logged with code '12' so this mode can be told apart from mode "2".
                        SQL = "insert into P_QZ_SJ(ID,SJ_1,SJ_2,SJ_3,SJ_4) values(" + SqlNum(B6_ID) + ",'2','12','" + LoginName + "','" + DateTime.Now + "')";
                        belrinia.WriteDB(SQL);
                        //更新得主收到的分值
                        SQL = "update P_QZ_U1 set U1_16=U1_16+" + B6_6_3 + " where U1_1='" + SqlStr(U1_1) + "'";
                        belrinia.WriteDB(SQL);
                        //更新送主资金
                        SQL = "update P_QZ_U1 set U1_16=U1_16-" + B6_6 + " where U1_1='" + LoginName + "'";
                        belrinia.WriteDB(SQL);
                        //扣有效送分值
                        B6_6_2 = B6_6_2 - B6_6;
                        SQL = "update P_QZ_B6 set B6_6=" + B6_6_2 + " where B6_ID=" + SqlNum(TD);
                        belrinia.WriteDB(SQL);
                        belrinia.User_Cache(LoginName);//更新缓存
                        belrinia.User_Cache(U1_1);//更新缓存
                        // The message reports the net amount the receiver got, not the amount
                        // deducted.
                        Response.Write("<script>alert('扣除20%的个人所得税后，成功转出" + B6_6_3 + "分给" + JsText(U1_1) + "！')</script>");
                        Response.End();
                        return;
                    }
                    else
                    {
                        Response.Write("<script>alert('你的积分不够多了！')</script>");
                        Response.End();
                    }
                    return;
            }
        }
        private void D1_7()
        {
            // A request carrying Temp=Y is the reload issued below, so it stops at once.
            if (belrinia.ck("Temp") == "Y") Response.End();
            belrinia.IsReg(evvitor());
            string BanQuan = "";
            string AID = belrinia.ck("B6_ID");
            // The Session entry is written by D1_7_2_SQL/MDB for a shielded post. It is read once
            // and cleared, so a later request for the same id gets nothing.
            if (Session["BanQuan_" + AID] != null)
            {
                // Single quotes become &#39; so the text cannot end the JavaScript string it is
                // placed in.
                BanQuan = Session["BanQuan_" + AID].ToString().Replace("'", "&#39;");
                Session["BanQuan_" + AID] = null;
                // The text is injected into the parent page's BanQuanT_<id> element.
                Response.Write("<script>parent.BanQuanT_" + AID + ".innerHTML='" + BanQuan + "';</script>");
                // The frame then reloads itself with Temp=Y, which ends on the first line of this
                // method.
                Response.Write("<script>window.location='AspxOS_BBS.aspx?A=D1_7&ID=" + AID + "&Temp=Y';</script>");
            }
            Response.End();
        }
        /// <summary>
        /// Routes the thread view to the SqlClient or OleDb builder. Any other SelSQL value writes
        /// nothing.
        /// </summary>
        private void D1_7_1()
        {
            switch (belrinia.SelSQL())
            {
                case "0":
                    D1_7_2_SQL();
                    break;
                case "1":
                    D1_7_2_MDB();
                    break;
            }
        }
        /// <summary>
        /// Builds the HTML of a question post and its replies and pushes it into the parent page's
        /// BT_&lt;TD&gt; element. LookTxt decides, through its ref outputs, whether each post's
        /// text may be shown.
        /// </summary>
        private void D1_7_2_SQL()
        {
            String SQL, T, TreeID, TD, U1_1, B6_5, B6_6, B6_11, B6_15, B6_16;
            string N19_U1_1 = "", N19_B6_5 = "", N19_B6_6 = "", J = "";
            string B6_4 = "N";
            string HuiFu = "";
            StringBuilder B6Text = new StringBuilder();
            int i = 0;
            TreeID = belrinia.ck("T");
            T = TreeID;
            TD = belrinia.ck("TD");
            J = TD;
            // Without a topic id there is nothing to render, so the response ends.
            if (J == "") Response.End();
            //判断权限
            int U1_3 = 0, U1_13 = 0, U1_21 = 0, U1_5 = 0;
            belrinia.MyU(LoginName, ref U1_3, ref U1_13, ref U1_21, ref U1_5);
            // MyPower is the user's "A4"/"5" power flag. It is handed to LookTxt together with the
            // counters and admin level from the next calls.
            string MyPower = belrinia.User_Power(LoginName, "A4", "5");
            int Power_Admin;
            string HYAdmin_TreeID;
            belrinia.NB_Admin(LoginName, M1_1, TreeID, out HYAdmin_TreeID, out Power_Admin);
            //读取发问贴
            SQL = "select B6_5,B6_6,B6_11,B6_15,B6_16,U1_1,B6_ID from P_QZ_B6 where SubID=0 and B6_7='1' and B6_ID=" + SqlNum(TD) + " order by B6_2 DESC";
            SqlConnection myConnection = new SqlConnection(belrinia.MySQL());
            myConnection.Open();
            SqlCommand myCommand = new SqlCommand(SQL, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                i++;
                if (i > 2) i = 1;
                J = myReader["B6_ID"].ToString();
                B6_5 = myReader["B6_5"].ToString();
                B6_6 = myReader["B6_6"].ToString();
                B6_11 = myReader["B6_11"].ToString();
                B6_15 = myReader["B6_15"].ToString();
                B6_16 = myReader["B6_16"].ToString();
                U1_1 = myReader["U1_1"].ToString();
                // The opening post's author, B6_5 and B6_6 are kept in the N19_ copies and passed
                // unchanged with every reply, so LookTxt judges each reply against the opening
                // post.
                N19_U1_1 = U1_1;
                N19_B6_5 = B6_5;
                N19_B6_6 = B6_6;
                // LookTxt returns B6_4 and HuiFu by reference. B6_4 "Y" lets the content through.
                LookTxt(MyPower, Power_Admin, U1_3, U1_21, N19_U1_1, U1_1, TreeID, TD, J, N19_B6_5, B6_5, N19_B6_6, B6_6, ref B6_4, ref HuiFu);
                //输出:内容
                B6Text.Append("<div class=BLK>" + belrinia.ubb3(HuiFu));
                if (B6_4 == "Y")
                {
                    // When B6_11 is "Y" the real text is parked in Session for D1_7 to deliver
                    // later, and only a notice goes into the thread HTML.
                    if (B6_11 == "Y")
                    {
                        Session["BanQuan_" + J] = "[ <b>" + U1_1 + "</b> ]：" + B6_15;
                        B6Text.Append("<font color=red>********此贴加了版权盾，不能以此方式阅读！**********</font>");
                    }
                    else
                    {
                        B6Text.Append("[ <b>" + U1_1 + "</b> ]：");
                        B6Text.Append(belrinia.ubb3(B6_15));
                    }
                }
                else
                {
                    // When LookTxt does not return "Y", the post body is replaced by a protection
                    // notice with the author's name.
                    B6Text.Append("<div style=color:red>[ <b>" + U1_1 + "</b> ]：******此贴为特殊性贴，获得了系统保护，不能以此方式阅读！******</div>");
                }
                B6Text.Append("</div>");
            }
            // The connection is closed before it is reopened for the reply query, which also ends
            // the first reader.
            myConnection.Close();
            //读取回复贴
            SQL = "select B6_5,B6_6,B6_11,B6_15,B6_16,U1_1,B6_ID from P_QZ_B6 where SubID=" + SqlNum(TD) + " and B6_7='1' order by B6_ID";
            myConnection.Open();
            myCommand = new SqlCommand(SQL, myConnection);
            myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                i++;
                if (i > 2) i = 1;
                J = myReader["B6_ID"].ToString();
                B6_5 = myReader["B6_5"].ToString();
                B6_6 = myReader["B6_6"].ToString();
                B6_11 = myReader["B6_11"].ToString();
                B6_15 = myReader["B6_15"].ToString();
                B6_16 = myReader["B6_16"].ToString();
                U1_1 = myReader["U1_1"].ToString();
                // B6_4 and HuiFu go in by reference again, holding whatever the previous LookTxt
                // call left in them.
                LookTxt(MyPower, Power_Admin, U1_3, U1_21, N19_U1_1, U1_1, TreeID, TD, J, N19_B6_5, B6_5, N19_B6_6, B6_6, ref B6_4, ref HuiFu);
                //输出:内容
                B6Text.Append("<div class=BLK>");
                if (B6_4 == "Y")
                {
                    if (B6_11 == "Y")
                    {
                        Session["BanQuan_" + J] = "[ <b>" + U1_1 + "</b> ]：" + B6_15;
                        B6Text.Append("<font color=red>********此贴加了版权盾，不能以此方式阅读！**********</font>");
                    }
                    else
                    {
                        B6Text.Append("[ <b>" + U1_1 + "</b> ]：");
                        B6Text.Append(belrinia.ubb3(B6_15));
                    }
                }
                else
                {
                    B6Text.Append("<div style=color:red>[ <b>" + U1_1 + "</b> ]：******此贴为特殊性贴，获得了系统保护，不能以此方式阅读！******</div>");
                }
                B6Text.Append("</div>");
            }
            myConnection.Close();
            // The whole thread becomes one single-quoted JavaScript string, with quotes turned
            // into &#39;, assigned to the parent's BT_<TD> element.
            Response.Write("<script>parent.BT_" + SqlNum(TD) + ".innerHTML='" + B6Text.ToString().Replace("'","&#39;") + "';</script>");
            // The frame then navigates to temp.aspx in place, leaving the parent page holding the
            // rendered thread.
            Response.Write("<script>window.open('temp.aspx','_self','')</script>");
        }
        /// <summary>
        /// Same rendering as D1_7_2_SQL, read through OleDb from the MDB connection.
        /// </summary>
        private void D1_7_2_MDB()
        {
            String SQL, T, TreeID, TD, U1_1, B6_5, B6_6, B6_11, B6_15, B6_16;
            string N19_U1_1 = "", N19_B6_5 = "", N19_B6_6 = "", J = "";
            string B6_4 = "N";
            string HuiFu = "";
            StringBuilder B6Text = new StringBuilder();
            int i = 0;
            TreeID = belrinia.ck("T");
            T = TreeID;
            TD = belrinia.ck("TD");
            J = TD;
            if (J == "") Response.End();
            //判断权限
            int U1_3 = 0, U1_13 = 0, U1_21 = 0, U1_5 = 0;
            belrinia.MyU(LoginName, ref U1_3, ref U1_13, ref U1_21, ref U1_5);
            string MyPower = belrinia.User_Power(LoginName, "A4", "5");
            int Power_Admin;
            string HYAdmin_TreeID;
            belrinia.NB_Admin(LoginName, M1_1, TreeID, out HYAdmin_TreeID, out Power_Admin);
            //读取发问贴
            SQL = "select B6_5,B6_6,B6_11,B6_15,B6_16,U1_1,B6_ID from P_QZ_B6 where SubID=0 and B6_7='1' and B6_ID=" + SqlNum(TD) + " order by B6_2 DESC";
            OleDbConnection myConnection = new OleDbConnection(belrinia.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand = new OleDbCommand(SQL, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                i++;
                if (i > 2) i = 1;
                J = myReader["B6_ID"].ToString();
                B6_5 = myReader["B6_5"].ToString();
                B6_6 = myReader["B6_6"].ToString();
                B6_11 = myReader["B6_11"].ToString();
                B6_15 = myReader["B6_15"].ToString();
                B6_16 = myReader["B6_16"].ToString();
                U1_1 = myReader["U1_1"].ToString();
                N19_U1_1 = U1_1;
                N19_B6_5 = B6_5;
                N19_B6_6 = B6_6;
                LookTxt(MyPower, Power_Admin, U1_3, U1_21, N19_U1_1, U1_1, TreeID, TD, J, N19_B6_5, B6_5, N19_B6_6, B6_6, ref B6_4, ref HuiFu);
                //输出:内容
                B6Text.Append("<div class=BLK>" + belrinia.ubb3(HuiFu));
                if (B6_4 == "Y")
                {
                    if (B6_11 == "Y")
                    {
                        Session["BanQuan_" + J] = "[ <b>" + U1_1 + "</b> ]：" + B6_15;
                        B6Text.Append("<font color=red>********此贴加了版权盾，不能以此方式阅读！**********</font>");
                    }
                    else
                    {
                        B6Text.Append("[ <b>" + U1_1 + "</b> ]：");
                        B6Text.Append(belrinia.ubb3(B6_15));
                    }
                }
                else
                {
                    B6Text.Append("<div style=color:red>[ <b>" + U1_1 + "</b> ]：******此贴为特殊性贴，获得了系统保护，不能以此方式阅读！******</div>");
                }
                B6Text.Append("</div>");
            }
            myConnection.Close();
            //读取回复贴
            SQL = "select B6_5,B6_6,B6_11,B6_15,B6_16,U1_1,B6_ID from P_QZ_B6 where SubID=" + SqlNum(TD) + " and B6_7='1' order by B6_ID";
            myConnection.Open();
            myCommand = new OleDbCommand(SQL, myConnection);
            myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                i++;
                if (i > 2) i = 1;
                J = myReader["B6_ID"].ToString();
                B6_5 = myReader["B6_5"].ToString();
                B6_6 = myReader["B6_6"].ToString();
                B6_11 = myReader["B6_11"].ToString();
                B6_15 = myReader["B6_15"].ToString();
                B6_16 = myReader["B6_16"].ToString();
                U1_1 = myReader["U1_1"].ToString();
                LookTxt(MyPower, Power_Admin, U1_3, U1_21, N19_U1_1, U1_1, TreeID, TD, J, N19_B6_5, B6_5, N19_B6_6, B6_6, ref B6_4, ref HuiFu);
                //输出:内容
                B6Text.Append("<div class=BLK>");
                if (B6_4 == "Y")
                {
                    if (B6_11 == "Y")
                    {
                        Session["BanQuan_" + J] = "[ <b>" + U1_1 + "</b> ]：" + B6_15;
                        B6Text.Append("<font color=red>********此贴加了版权盾，不能以此方式阅读！**********</font>");
                    }
                    else
                    {
                        B6Text.Append("[ <b>" + U1_1 + "</b> ]：");
                        B6Text.Append(belrinia.ubb3(B6_15));
                    }
                }
                else
                {
                    B6Text.Append("<div style=color:red>[ <b>" + U1_1 + "</b> ]：******此贴为特殊性贴，获得了系统保护，不能以此方式阅读！******</div>");
                }
                B6Text.Append("</div>");
            }
            myConnection.Close();
            Response.Write("<script>parent.BT_" + SqlNum(TD) + ".innerHTML='" + B6Text.ToString().Replace("'", "&#39;") + "';</script>");
            Response.Write("<script>window.open('temp.aspx','_self','')</script>");
        }
        //↑转账管理↑
        //↓附加资料↓
        private void D1_9()
        {
            // Sel is passed on as the list scope: "2" lists every attachment, and any other value
            // lists only the user's own.
            string A = belrinia.ck("Sel");
            // A visitor who is not a member is sent to the login action with a "not logged in"
            // message.
            if (belrinia.User_HY(LoginName, "") != "Y") belrinia.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。");
            string MyPower = belrinia.User_Power(LoginName, "A4", "5");
            StringBuilder HTM1 = new StringBuilder();
            // ReadMB loads template "10" for this M1_1.
            HTM1.Append(belrinia.ReadMB(M1_1, "10"));
            //载入资料绑定格式
            Regex reg = new Regex("<!--列表代码-->");
            String[] nAPPL = reg.Split(HTM1.ToString());
            // The builder is emptied once the template has been split, since only the pieces are
            // used from here on.
            HTM1.Length = 0;
            Response.Write(nAPPL[0]);
            switch (belrinia.SelSQL())
            {
                case "0":
                    D1_9_SQL(nAPPL[1].ToString(),LoginName,A,MyPower);
                    break;
                case "1":
                    D1_9_MDB(nAPPL[1].ToString(),LoginName,A,MyPower);
                    break;
            }
            Response.Write(nAPPL[2]);
            // GetS writes the chosen URL into field O.U and appends it to the story field of the
            // window that opened this one.
            Response.Write("<script>");
            Response.Write("function GetS(URL)");
            Response.Write("{");
            Response.Write("O.U.value=URL;");
            Response.Write("opener.document.all.LgS.story.value+=URL;");
            Response.Write("}");
            Response.Write("</script>");
        }
        //加载数据SQL
        private void D1_9_SQL(string HTM1, string U1_1, string A, string MyPower)
        {
            StringBuilder U1 = new StringBuilder();
            StringBuilder HTMX = new StringBuilder();
            string N19_1, N19_2, N19_3, N19_4, N19_5;
            string SQL_TS = "";
            string B11_4 = "";
            string SQL = "";
            // LinkList carries the Sel value into the pager links so paging keeps the same scope.
            string LinkList = "D1_9&Sel=" + A;
            int z = 0;
            // Each marker comment in the row template is replaced with one field of the current
            // record. StringBuilder.Replace replaces every occurrence.
            string Str17_M = "<!--CSS变换号-->";
            string Str17_H = "<!--编号-->";
            string Str17_I = "<!--操作管理-->";
            string Str17_J = "<!--文件大小-->";
            string Str17_K = "<!--上传日期-->";
            string Str17_L = "<!--文件名-->";
            string Str17_O = "<!--文件类型-->";
            string Str17_P = "<!--取出号-->";
            string Str30;
            // Eight rows per page.
            int n = 8;
            int S_len1 = 0;
            int MaxCount, m, M, nextPage, Rest;
            switch (A)
            {
                case "1":
                    SQL_TS = "select count(*) as c from P_QZ_B9 where U1_1='" + SqlStr(U1_1) + "'";
                    // The query is kept without its "select top N" prefix, which is added once N
                    // is known.
                    SQL = " * from P_QZ_B9 where U1_1='" + SqlStr(U1_1) + "' order By B9_ID DESC";
                    break;
                case "2":
                    SQL_TS = "select count(*) as c from P_QZ_B9";
                    SQL = " * from P_QZ_B9 order By B9_ID DESC";
                    break;
                default:
                    SQL_TS = "select count(*) as c from P_QZ_B9 where U1_1='" + SqlStr(U1_1) + "'";
                    SQL = " * from P_QZ_B9 where U1_1='" + SqlStr(U1_1) + "' order By B9_ID DESC";
                    break;
            }
            // The total row count drives all the paging arithmetic below.
            MaxCount = Convert.ToInt32(belrinia.GetSqlMax(SQL_TS));
            string NextPage = belrinia.ck("NextPage");
            string NextPage8 = belrinia.ck("NextPage8");
            // NextPage is a zero-based page index. NextPage8, if present, is one-based and
            // overrides it.
            if (NextPage != "") m = Convert.ToInt32(NextPage); else m = 0;
            if (NextPage8 != "") m = Convert.ToInt32(NextPage8) - 1;
            // A page starting beyond the data is pulled back. With 20 rows, a request for page 5
            // (start 40) becomes m = 20 / 8 = 2.
            if (m * n >= MaxCount) m = MaxCount / n;
            // M is the end of the page as a row count. For m = 2 it is 24, and S_len1, the rows to
            // skip, is 16.
            if (m >= 0) M = (m + 1) * n; else M = n;
            S_len1 = M - n;
            // Rest is the number of rows left after the skip, capped at one page. With 20 rows and
            // a skip of 16, Rest is 4 and M becomes 20, so rows 17-20 show.
            Rest = MaxCount - S_len1;
            nextPage = MaxCount / n;
            if (nextPage.ToString().IndexOf(".") > 0) nextPage++;
            if (Rest > n) Rest = n;
            if (Rest <= n) M = S_len1 + Rest;
            // PageEnd=Y shows the final eight rows. With 20 rows, M = 20 and S_len1 = 12, so rows
            // 13-20 show. With fewer than eight rows S_len1 goes negative and nothing is skipped.
            if (belrinia.ck("PageEnd") == "Y")
            {
                M = MaxCount;
                S_len1 = M - n;
                m = nextPage;
            }
            // M is kept at least 1, so an empty table still yields "select top 1".
            if (M < 1) M = 1;
            // The database returns the first M rows in B9_ID descending order. The reader then
            // steps over the first S_len1 of them, leaving just this page.
            SQL = "select top " + M + "" + SQL;
            SqlConnection myConnection = new SqlConnection(belrinia.MySQL());
            myConnection.Open();
            SqlCommand myCommand = new SqlCommand(SQL, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            for (int j = 0; j < S_len1; j++)
            {
                myReader.Read();
            }
            for (int j = S_len1; j < M; j++)
            {
                // If the reader runs out early, the remaining iterations add nothing.
                if (myReader.Read())
                {
                    N19_1 = myReader["B9_ID"].ToString();
                    N19_2 = myReader["B9_1"].ToString();
                    N19_3 = myReader["B9_2"].ToString();
                    N19_4 = myReader["B9_3"].ToString();
                    N19_5 = myReader["B9_4"].ToString();
                    HTMX.Append(HTM1);
                    // The B9_3 type code picks the icon and the UBB snippet. "1" gives a download
                    // link, "2" a flash tag, "3" and "4" a 500x350 rm player, "6" a text label
                    // with an IMG tag, and every other code a 50x40 thumbnail with an IMG tag.
                    switch (N19_4)
                    {
                        case "1":
                            B11_4 = "文件";
                            Str30 = "[URL=" + N19_2 + "]下载[/URL]";
                            break;
                        case "2":
                            B11_4 = "<img src=bbs/img/swf.gif>";
                            Str30 = "[flash]" + N19_2 + "[/flash]";
                            break;
                        case "3":
                            B11_4 = "<img src=bbs/img/mpg.gif>";
                            Str30 = "[rm=500,350]" + N19_2 + "[/rm]";
                            break;
                        case "4":
                            B11_4 = "<img src=bbs/img/mp3.gif>";
                            Str30 = "[rm=500,350]" + N19_2 + "[/rm]";
                            break;
                        case "5":
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        case "6":
                            B11_4 = "图标";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        case "7":
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        case "8":
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        case "9":
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        case "10":
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        case "11":
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                        default:
                            B11_4 = "<img src=" + N19_2 + " width=50 height=40>";
                            Str30 = "[IMG]" + N19_2 + "[/IMG]";
                            break;
                    }
                    // z alternates 1, 2, 1, 2 to give consecutive rows alternating CSS numbers.
                    z++;
                    if (z > 2) z = 1;
                    HTMX.Replace(Str17_M, z.ToString());
                    HTMX.Replace(Str17_H, N19_1);
                    HTMX.Replace(Str17_L, N19_2);
                    HTMX.Replace(Str17_J, N19_3);
                    HTMX.Replace(Str17_O, B11_4);
                    HTMX.Replace(Str17_K, N19_5);
                    HTMX.Replace(Str17_P, Str30);
                    string sAdmin = "";
                    // The delete link for D1_9_1 appears only when MyPower is "Y". Otherwise the
                    // marker is replaced with an empty string.
                    if (MyPower == "Y") { sAdmin = "<a href=AspxOS_BBS.aspx?A=D1_9_1&B9_ID=" + N19_1 + ">删除</a>"; }
                    HTMX.Replace(Str17_I, sAdmin);
                    U1.Append(HTMX);
                    // The row builder is emptied after being appended to U1, ready for the next
                    // record's copy of the template.
                    HTMX.Length = 0;
                }
            }
            myConnection.Close();
            Response.Write(U1);
            // belrinia.PageEnd renders the pager from template "7", using the total, page size,
            // last page index, current page and link stem.
            Response.Write(belrinia.PageEnd(M1_1, "7", MaxCount, n, nextPage,m,LinkList));
        }
        //↑附加资料↑
    }
}
