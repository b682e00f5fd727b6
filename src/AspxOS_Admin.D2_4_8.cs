/*
 * Handles the admin pages for two kinds of records: rows of P_QZ_W2 grouped by W2_4, and the
 * category tree in P_QZ_B1 keyed by B1_5. Each entry point first runs a permission check
 * (GetPower12 or AdminNB), then builds SQL and writes HTML and script straight to Response. The
 * list renderers come in pairs, one over OleDb and one over SqlClient, and pnx.SelSQL() chooses
 * which one runs. The generated pages post back to AspxOS_Admin.aspx with an A field naming the
 * next action, so the client-side functions written here and the server handlers must agree on
 * those action names.
 */
namespace AspxOS_EvviTor {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using AspxOS_Tools;

    public partial class AspxOS_Admin : Page {

        /// <summary>
        /// Deletes one P_QZ_W2 row, clears its cached Application entry, and redirects back to the
        /// list for the same W2_4 group.
        /// </summary>
        private void D2_4_8()
        {
            // The permission check runs before anything is read or deleted.
            GetPower12();
            string strSQL,ID;
            ID=pnx.cf("ID");
            int IDNum;
            // If ID is not a number, TryParse leaves IDNum at 0, so the SQL below always receives
            // an integer literal.
            int.TryParse(ID,out IDNum);
            ID=IDNum.ToString();
            // W2_4 has to be read before the delete, because the row is gone afterwards; it is
            // needed both for the cache key and for the redirect target.
            strSQL="select W2_4 from P_QZ_W2 where W2_ID="+ID+"";
            string W2_4;
            W2_4=pnx.GetDB(strSQL,"W2_4");
            strSQL="delete from P_QZ_W2 where W2_ID="+ID+"";
            pnx.WriteDB(strSQL);
            // Application state is shared across requests, so Lock/UnLock keeps other requests
            // from touching it while the WebLink_ entry for this group is reset.
            Application.Lock();
            Application["WebLink_" + W2_4] = null;
            Application.UnLock();
            pnx.GoTo("AspxOS_Admin.aspx?A=D2_4&W2_4=" + W2_4 + "");
        }


        /// <summary>
        /// The login and level checks only apply when pnx.GetMy("I10") returns "1"; for any other
        /// value the method returns without checking anything.
        /// </summary>
        private void GetPower12()
        {
            string strSQL="";
            string MyOS;
            MyOS=pnx.GetMy("I10");
            if(MyOS=="1")
            {
            if(pnx.User_HY(LoginName,"")!="Y")
            {
            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","很抱歉！您还没有登陆。");
            }
            // Despite its name, strSQL holds the value User_U3_2_Get returns for A0, not SQL. This
            // variant accepts "1" or "2"; GetPower1 below accepts only "1".
            strSQL=pnx.User_U3_2_Get(LoginName,"A0");
            if(strSQL!="1" && strSQL!="2")
            {
            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","权限不够！");
            }
            }
        }

        /// <summary>
        /// Same flow as GetPower12, but stricter: only an A0 value of "1" passes.
        /// </summary>
        private void GetPower1()
        {
            string strSQL="";
            string MyOS;
            MyOS=pnx.GetMy("I10");
            if(MyOS=="1")
            {
            if(pnx.User_HY(LoginName,"")!="Y")
            {
            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","很抱歉！您还没有登陆。");
            }
            strSQL=pnx.User_U3_2_Get(LoginName,"A0");
            if(strSQL!="1")
            {
            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","权限不够！");
            }
            }
        }

        /// <summary>
        /// Renders one page of up to 12 P_QZ_W2 rows for group W2_4, ordered by W2_5, using the
        /// OleDb connection. D2_4_SQL is identical except that it uses SqlClient.
        /// </summary>
        private void D2_4_MDB(string W2_4)
        {
            string W2_ID,W2_1,W2_2,W2_3,W2_5;
            string USELab="D2_4";
            string strSQL,Field;
            int Max=12;
            int Page,Page1,Page2;
            int LastPage=0;
            string strCon;
            // Single quotes are doubled so the value can sit inside the quoted SQL literal. A null
            // value becomes an empty string.
            string W2_4SQL=(W2_4 ?? "").Replace("'","''");
            strSQL="select count(*) as c from P_QZ_W2 where W2_4='" + W2_4SQL + "' ";
            Field=" * from P_QZ_W2 where W2_4='" + W2_4SQL + "' order by W2_5";
            // LastPage actually holds the total row count of the group, not a page number.
            LastPage=Convert.ToInt32(pnx.GetMdbMax(strSQL));
            int PageID=0;
            int PageCount;
            string NextPage=pnx.ck("NextPage");
            string NextPage8=pnx.ck("NextPage8");
            if(NextPage!="")
            {
            PageID=Convert.ToInt32(NextPage);
            }
            // When both are present, NextPage8 wins; it is 1-based, so 1 is subtracted to get the
            // 0-based PageID.
            if(NextPage8!="")
            {
            PageID=Convert.ToInt32(NextPage8)-1;
            }
            // Worked example: with 30 rows and a requested PageID of 5, 60 ≥ 30, so PageID becomes
            // 30/12 = 2, the last partial page.
            if(PageID*Max>=LastPage){PageID=LastPage/Max;}
            // Continuing the example, Page2 = 36 and Page1 = 24. Page = 30 − 24 = 6 rows are left,
            // so Page2 is reduced to 30 on the next lines. A negative PageID falls back to the
            // first page.
            if(PageID>=0){Page2=(PageID+1)*Max;}else{Page2=Max;}
            Page1=Page2-Max;Page=LastPage-Page1;
            PageCount=LastPage/Max;if(PageCount.ToString().IndexOf(".")>0){PageCount=PageCount+1;}
            if(Page>Max){Page=Max;}if(Page<=Max){Page2=Page1+Page;}
            // The PageEnd flag shows the last 12 rows instead: with 30 rows, Page1 = 18 and Page2
            // = 30.
            if(pnx.ck("PageEnd")=="Y")
            {Page2=LastPage;Page1=Page2-Max;PageID=PageCount;}
            // Keeps the TOP count at 1 or more when the group is empty.
            if(Page2<1){Page2=1;}
            // TOP Page2 fetches every row up to the end of the page; the first loop below then
            // skips Page1 rows, so only rows Page1 through Page2 − 1 are written out.
            strCon="select top "+Page2.ToString()+Field+"";
            OleDbConnection MyConn = new OleDbConnection(pnx.MyMDB());
            MyConn.Open();
            OleDbCommand MyCmd = new OleDbCommand(strCon, MyConn);
            OleDbDataReader MyReader = MyCmd.ExecuteReader();
            for (int i = 0;i<Page1; i++){MyReader.Read();}
            for (int i = Page1;i<Page2; i++)
            {
            // Read is checked so that a shorter result set just ends the page without error.
            if(MyReader.Read())
            {
            W2_ID=MyReader["W2_ID"].ToString();
            W2_1=MyReader["W2_1"].ToString();
            W2_2=MyReader["W2_2"].ToString();
            W2_3=MyReader["W2_3"].ToString();
            W2_4=MyReader["W2_4"].ToString();
            W2_5=MyReader["W2_5"].ToString();
            Response.Write("<tr bgcolor=#f0f0f0 align=center>");
            Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W2_ID + "') >"+W2_1+"</a></td>");
            Response.Write("<td>"+W2_2+"</td>");
            // Only a W2_3 value of "0" gets the plain label; every other value gets the red one.
            if(W2_3=="0")
            {
                Response.Write("<td>显示</td>");
            }else
            {
                Response.Write("<td><font color=red>关闭</font></td>");
            }
            Response.Write("<td>"+W2_5+"</td>");
            // Each action control passes W2_ID to a client-side function that the page must
            // define. Deletion goes through IS together with a confirmation text.
            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('"+W2_ID+"')>关闭</font></td>");
            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM2('"+W2_ID+"')>显示</font></td>");
            Response.Write("<td>");
            Response.Write("<font style=cursor:hand;color:blue onclick=UseM3('"+W2_ID+"')>↓</font>");
            Response.Write("<font style=cursor:hand;color:blue onclick=UseM4('"+W2_ID+"')>↑</font>");
            Response.Write("</td>");
            Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W2_ID + "') >修改</a></td>");
            Response.Write("<td><a href=javascript:IS('DelU(\"" + W2_ID + "\")','真的要删除吗？') >删除</a></td>");
            Response.Write("</tr>");
            }
            }
            MyConn.Close();
            // The paging footer receives the same row count, page size and PageID that were used
            // above.
            Response.Write(pnx.PageEnd("","",LastPage,Max,PageCount,PageID,USELab));
        }


        /// <summary>
        /// Same paging and rendering as D2_4_MDB, but the count comes from GetSqlMax and the rows
        /// are read through a SqlConnection from pnx.MySQL().
        /// </summary>
        private void D2_4_SQL(string W2_4)
        {
            string W2_ID,W2_1,W2_2,W2_3,W2_5;
            string USELab="D2_4";
            string strSQL,Field;
            int Max=12;
            int Page,Page1,Page2;
            int LastPage=0;
            string strCon;
            string W2_4SQL=(W2_4 ?? "").Replace("'","''");
            strSQL="select count(*) as c from P_QZ_W2 where W2_4='" + W2_4SQL + "' ";
            Field=" * from P_QZ_W2 where W2_4='" + W2_4SQL + "' order by W2_5";
            LastPage=Convert.ToInt32(pnx.GetSqlMax(strSQL));
            int PageID=0;
            int PageCount;
            string NextPage=pnx.ck("NextPage");
            string NextPage8=pnx.ck("NextPage8");
            if(NextPage!="")
            {
            PageID=Convert.ToInt32(NextPage);
            }
            if(NextPage8!="")
            {
            PageID=Convert.ToInt32(NextPage8)-1;
            }
            // Clamps an out-of-range page to LastPage/Max, as in the OleDb version.
            if(PageID*Max>=LastPage){PageID=LastPage/Max;}
            if(PageID>=0){Page2=(PageID+1)*Max;}else{Page2=Max;}
            Page1=Page2-Max;Page=LastPage-Page1;
            PageCount=LastPage/Max;if(PageCount.ToString().IndexOf(".")>0){PageCount=PageCount+1;}
            if(Page>Max){Page=Max;}if(Page<=Max){Page2=Page1+Page;}
            if(pnx.ck("PageEnd")=="Y")
            {Page2=LastPage;Page1=Page2-Max;PageID=PageCount;}
            if(Page2<1){Page2=1;}
            // Fetches the first Page2 rows; the loops below skip the first Page1 of them.
            strCon="select top "+Page2.ToString()+Field+"";
            SqlConnection MyConn = new SqlConnection(pnx.MySQL());
            MyConn.Open();
            SqlCommand MyCmd = new SqlCommand(strCon, MyConn);
            SqlDataReader MyReader = MyCmd.ExecuteReader();
            for (int i = 0;i<Page1; i++){MyReader.Read();}
            for (int i = Page1;i<Page2; i++)
            {
            if(MyReader.Read())
            {
            W2_ID=MyReader["W2_ID"].ToString();
            W2_1=MyReader["W2_1"].ToString();
            W2_2=MyReader["W2_2"].ToString();
            W2_3=MyReader["W2_3"].ToString();
            W2_4=MyReader["W2_4"].ToString();
            W2_5=MyReader["W2_5"].ToString();
            Response.Write("<tr bgcolor=#f0f0f0 align=center>");
            Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W2_ID + "') >"+W2_1+"</a></td>");
            Response.Write("<td>"+W2_2+"</td>");
            if(W2_3=="0")
            {
                Response.Write("<td>显示</td>");
            }else
            {
                Response.Write("<td><font color=red>关闭</font></td>");
            }
            Response.Write("<td>"+W2_5+"</td>");
            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('"+W2_ID+"')>关闭</font></td>");
            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM2('"+W2_ID+"')>显示</font></td>");
            Response.Write("<td>");
            Response.Write("<font style=cursor:hand;color:blue onclick=UseM3('"+W2_ID+"')>↓</font>");
            Response.Write("<font style=cursor:hand;color:blue onclick=UseM4('"+W2_ID+"')>↑</font>");
            Response.Write("</td>");
            Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + W2_ID + "') >修改</a></td>");
            Response.Write("<td><a href=javascript:IS('DelU(\"" + W2_ID + "\")','真的要删除吗？') >删除</a></td>");
            Response.Write("</tr>");
            }
            }
            MyConn.Close();
            Response.Write(pnx.PageEnd("","",LastPage,Max,PageCount,PageID,USELab));
        }


        /// <summary>
        /// Requires a login, then a per-section permission: B1_5 "B" accepts A1 level 4 or A4 level
        /// 2, "N" accepts A5 level 4 or 2, and "D" accepts A9 level 4 or 2.
        /// </summary>
        private void AdminNB(string B1_5)
        {
            string PD1="N";
            if(pnx.User_HY(LoginName,"")!="Y")
            {
            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","很抱歉！您还没有登陆。");
            }
            switch (B1_5)
            {
            case "B":
            if(pnx.User_Power(LoginName,"A1","4")=="Y" || pnx.User_Power(LoginName,"A4","2")=="Y")
            {
            PD1="Y";
            }
            break;
            case "N":
            if(pnx.User_Power(LoginName,"A5","4")=="Y" || pnx.User_Power(LoginName,"A5","2")=="Y")
            {
            PD1="Y";
            }
            break;
            case "D":
            if(pnx.User_Power(LoginName,"A9","4")=="Y" || pnx.User_Power(LoginName,"A9","2")=="Y")
            {
            PD1="Y";
            }
            break;
            }
            // Any other B1_5 value, including null, matches no case, leaves PD1 at "N", and
            // redirects.
            if(PD1=="N")
            {
            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2","权限不够！");
            }
        }


        /// <summary>
        /// Builds the category management page for section B1_5: a hidden form for creating a root
        /// category, the category list inside the Reg form, and the scripts those controls call.
        /// </summary>
        private void D3_1()
        {
            Banner_Admin();
            string strSQL;
            string B1_5=pnx.ck("B1_5");
            pnx.Ref_NB(B1_5);
            AdminNB(B1_5);
            // The value is encoded once for HTML attributes here. A separate copy is made for
            // script use, because it is spliced into a JavaScript identifier.
            string B1_5Html=HttpUtility.HtmlEncode(B1_5);
            string B1_5Js=B1_5 ?? "";
            // If any character is not a letter, digit or underscore, the script copy is emptied,
            // so NB_ID_ then stays a valid name.
            foreach(char c in B1_5Js){if(!char.IsLetterOrDigit(c) && c!='_'){B1_5Js="";break;}}
            pnx.JsCo();
            pnx.JsIs();
            pnx.JsCk();
// X(j) toggles the display of element j and switches the image named P+j between the expanded and
// collapsed icons.
Response.Write("<script>function X(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"admin/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"admin/img/line_2.gif\";}';eval(x);}</script>");
Response.Write("<script>function NBC(ID2)");
Response.Write("{");
// TrimEnd removes the trailing comma from the id list, so the array literal ends cleanly. NBC then
// collapses every listed category block except ID2, and try/catch skips ids that have no element
// on the page.
Response.Write("NB_ID_" + B1_5Js + "=new Array(" + pnx.NB_All_ID(B1_5).ToString().TrimEnd(',') + ");");
Response.Write("for(i=0;i<NB_ID_" + B1_5Js + ".length;i++)");
Response.Write("{");
Response.Write("ID=NB_ID_" + B1_5Js + "[i];");
Response.Write("try{if(ID!=ID2){T='T'+ID+'.style.display=\"none\";document.images.PT'+ID+'.src=\"bbs/img/line_2.gif\"';eval(T);}}catch(e){}");
Response.Write("}");
Response.Write("}");
Response.Write("</script>");
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>创建根分类</b></a></td></tr>");
            // This form posts A=D3_1_1 to create a root category. ck() must pass before it is
            // sent.
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
            Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
            Response.Write("<tr><td align=right>分类名称：</td><td><input type=text name=B1_1 value='' maxlength=20 size=20> ( 20个字符以内 )</td></tr>");
            Response.Write("<tr><td align=right>分类排序：</td><td><input type=text name=B1_2 value='100' maxlength=20 size=4 onKeyPress=isnum()> ( 值越小排列越前。 )</td></tr>");
            Response.Write("<tr><td align=right>首页显示：</td><td><input type=radio name=B1_3 value='Y' checked>显示&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_3 value='N'>隐藏</td></tr>");
            Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B1_4 value='Y' checked>开放&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_4 value='N'>关闭</td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=B1_5 value='" + B1_5Html + "'><input type=hidden name=A value='D3_1_1'><input type=submit value=' 创 建 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form></table>");
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.B1_1.value,'分类名称')==0) {document.L.B1_1.select(); return false;}");
            Response.Write("if(CkNum(document.L.B1_2.value,'分类排序')==0) {document.L.B1_2.select(); return false;}");
            Response.Write("}</script>");
            Response.Write("<style>");
            Response.Write(".nb_tr{background-color:#f0f0f0}");
            Response.Write(".nb_trm{background-color:#f0f0ff}");
            Response.Write(".IL1{height:16;display:inline;width:50;padding:0;background-color:#ddd}");
            Response.Write(".IL2{height:16;display:inline;width:500;padding:0}");
            Response.Write(".IL3{height:16;display:inline;width:80;padding:0;background-color:#ddd}");
            Response.Write(".IL4{height:16;display:inline;width:50;padding:0;text-align:center}");
            Response.Write(".IL5{height:16;display:inline;width:50;padding:0;text-align:center}");
            Response.Write("</style>");

            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=2 cellPadding=2 width=100%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=38>--== 类 别 列 表  ==--</td>");
            Response.Write("</tr>");
            // Form R carries the session-level actions (unlock, look modes), and form RR carries
            // single-row actions. Script functions fill their hidden fields and submit them.
            Response.Write("<form name=R method=post action='AspxOS_Admin.aspx'><input type=hidden name=B1_5 value='" + B1_5Html + "'><input type=hidden name=A value='D3_1_Look'><input type=hidden name=Sel value=''></form>");
            Response.Write("<form name=RR method=post action='AspxOS_Admin.aspx'><input type=hidden name=B1_ID value=''><input type=hidden name=B1_5 value='" + B1_5Html + "'><input type=hidden name=A value=''><input type=hidden name=Sel value=''><input type=hidden name=DB value=''></form>");
            // Form Reg stays open until the list has been rendered, so the B1_ID radios written by
            // D3_1_SQL and D3_1_MDB are submitted with it.
            Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D3_1_2'>");
            Response.Write("<tr><td>");
            Response.Write("<div style=background-color:#ddd>");
            Response.Write("<div class=IL1>编号</div><div class=IL2>分类名称</div><div class=IL3>排队/操作</div><div class=IL4>首页</div><div class=IL5>开/关</div></div>");

            string U_1,LookSub;
            LookSub="";
            U_1="A";
            // A LockBBS_NB session value limits the list to the children of that SubID. Without
            // it, only root categories (SubID 0) are listed.
            if(Session["LockBBS_NB"]!=null)
            LookSub=Session["LockBBS_NB"].ToString();
            // U_1 defaults to "A". It reaches the list renderer as its LookSub argument, where "A"
            // also expands subcategories.
            if(Session["LookBBS_NB"]!=null)
            U_1=Session["LookBBS_NB"].ToString();
            string B1_5SQL=(B1_5 ?? "").Replace("'","''");
            if(LookSub=="")
            {
            strSQL="select * from P_QZ_B1 where SubID=0 and B1_5='" + B1_5SQL + "' order by B1_2";
            }else
            {
            Response.Write("<input type=button onclick=UnLock() value=' 解 锁 '>&nbsp;&nbsp;&nbsp;&nbsp;");
            strSQL="select * from P_QZ_B1 where SubID=" + LookSub + " and B1_5='" + B1_5SQL + "' order by B1_2";
            }
            // Both branches dispatch the same way. If SelSQL returns neither "0" nor "1", no rows
            // are rendered.
            if(U_1=="A")
            {
                switch (pnx.SelSQL())
                {
                case "0":
                D3_1_SQL(strSQL,U_1,B1_5);
                break;
                case "1":
                D3_1_MDB(strSQL,U_1,B1_5);
                break;
                }
            }else
            {
                switch (pnx.SelSQL())
                {
                case "0":
                D3_1_SQL(strSQL,U_1,B1_5);
                break;
                case "1":
                D3_1_MDB(strSQL,U_1,B1_5);
                break;
                }
            }
            Response.Write("<tr><td colspan=18><hr>");
            Response.Write("<div style=display:none>");
            // The INT2 option is hidden; only ClearBBS selects it, before submitting Reg.
            Response.Write("<input type=radio name=Sel value='INT2' title='把这个分类下面的贴子进行一次垃圾清理'>");
            Response.Write("</div>");
            Response.Write("<input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
            // The tally and collect options are offered only in section "B".
            if (B1_5 == "B"){
                Response.Write("<input type=radio name=Sel value='INT' title='把这个分类下面的贴子进行一次整理统计'>统计论坛贴&nbsp;&nbsp;");
                Response.Write("<input type=radio name=Sel value='Lost' title='把一些已经不属于任何分类的文件收集进这个分类下面'>收集&nbsp;&nbsp;");
            }

            Response.Write("<input type=radio name=Sel value='Edit'>修改&nbsp;&nbsp;");
            Response.Write("<input type=radio name=Sel value='Move'>移动&nbsp;&nbsp;");
            Response.Write("<input type=radio name=Sel value='Sub'>建子类&nbsp;&nbsp;");
            Response.Write("<input type=radio name=Sel value='Lock'>锁定&nbsp;&nbsp;");
            Response.Write("<input type=radio name=Sel value='Tools'>高级设置&nbsp;&nbsp;");

            Response.Write("<input type=hidden name=B1_5 value='" + B1_5Html + "'><input type=submit value=' 执 行 '>");
            Response.Write("</form>");
            if (B1_5 == "B"){
                Response.Write("<input type=button value='清理论坛的垃圾' onclick=ClearBBS() > ");
            }
            Response.Write("<br><br><font color=red>说明：</font>锁定功能是方便管理员对分类进行管理用的。比如当网站建有很多的分类时，通过锁定要操作的分类就能只显示要修改的分类系，方便管理和加快速度。");
            Response.Write("</td></tr></table></td></tr>");

            Response.Write("<script>");
            Response.Write("function Ck2()");
            Response.Write("{");
            // Ck2 blocks the submit unless at least one category radio and one operation radio are
            // checked.
            Response.Write("n=Reg.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='B1_ID'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择分类！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
            Response.Write("}");
            Response.Write("function ClearBBS()");
            Response.Write("{");
            Response.Write("n=Reg.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].value=='INT2'){Reg.elements[i].checked=true;}}}");
            Response.Write("document.Reg.submit();return;");
            Response.Write("}");

            // pxU and pxD post the chosen B1_ID through RR with actions D3_1_5 and D3_1_6.
            Response.Write("function pxU(B1_ID)");
            Response.Write("{");
            Response.Write("document.RR.A.value='D3_1_5';document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
            Response.Write("}");
            Response.Write("function pxD(B1_ID)");
            Response.Write("{");
            Response.Write("document.RR.A.value='D3_1_6';document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
            Response.Write("}");
            // LookYN lets the caller choose the action, the target column (DB) and the new value
            // (Sel). The list uses it to flip B1_3 and B1_4.
            Response.Write("function LookYN(B1_ID,YN,URL,DB)");
            Response.Write("{");
            Response.Write("document.RR.A.value=URL;document.RR.DB.value=DB;document.RR.Sel.value=YN;document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
            Response.Write("}");
            Response.Write("function UnLock()");
            Response.Write("{");
            Response.Write("document.R.Sel.value='UnLock';document.R.submit();return;");
            Response.Write("}");
            Response.Write("function LookA()");
            Response.Write("{");
            Response.Write("document.R.Sel.value='A';document.R.submit();return;");
            Response.Write("}");
            Response.Write("function LookD()");
            Response.Write("{");
            Response.Write("document.R.Sel.value='D';document.R.submit();return;");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("</table>");
            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }


        /// <summary>
        /// Renders the form for creating a child under B1_ID in section B1_5. It posts A=D3_1_7,
        /// and both hidden values are HTML-encoded.
        /// </summary>
        private void D3_1_Sub(string B1_ID,string B1_5)
        {
            Banner_Admin();
            // The section permission is checked before any output, in the same way as in D3_1.
            AdminNB(B1_5);
            pnx.JsCo();
            pnx.JsIs();
            pnx.JsCk();
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：子分类的创建与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
            Response.Write("<tr><td><table width=100%>");
            Response.Write("<tr><td align=right>子分类名称：</td><td><input type=text name=B1_1 value='' maxlength=20 size=20> ( 20个字符以内 )</td></tr>");
            Response.Write("<tr><td align=right>子分类排序：</td><td><input type=text name=B1_2 value='100' maxlength=20 size=4 onKeyPress=isnum()> ( 值越小排列越前。 )</td></tr>");
            Response.Write("<tr><td align=right>首页显示：</td><td><input type=radio name=B1_3 value='Y' checked>显示&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_3 value='N'>隐藏</td></tr>");
            Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B1_4 value='Y' checked>开放&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_4 value='N'>关闭</td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=B1_5 value='" + HttpUtility.HtmlEncode(B1_5) + "'><input type=hidden name=A value='D3_1_7'><input type=hidden name=B1_ID value='" + HttpUtility.HtmlEncode(B1_ID) + "'><input type=submit value=' 创建子类 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form></table>");
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.B1_1.value,'分类名称')==0) {document.L.B1_1.select(); return false;}");
            Response.Write("if(CkNum(document.L.B1_2.value,'分类排序')==0) {document.L.B1_2.select(); return false;}");
            Response.Write("}</script>");
        }


        /// <summary>
        /// Runs strSQL over SqlClient and writes one row block per category. Each block is followed
        /// by a hidden container T+B1_ID that X and NBC toggle.
        /// </summary>
        private void D3_1_SQL(string strSQL,string LookSub,string B1_5)
        {
            string B1_ID,B1_Name="",Field;
            int Max=0;
            // Index 0 is never used; indexes 1 to 4 hold columns B1_1 to B1_4, so B1_1[n]
            // corresponds to column B1_n.
            string[] B1_1=new string[5];
            for (int i = 0;i<5; i++){B1_1[i]="";}
            SqlConnection MyConn = new SqlConnection(pnx.MySQL());
            MyConn.Open();
            SqlCommand MyCmd = new SqlCommand(strSQL, MyConn);
            SqlDataReader MyReader = MyCmd.ExecuteReader();
            while (MyReader.Read())
            {
            B1_ID=MyReader["B1_ID"].ToString();
            for (int i = 1;i<5; i++){Field="B1_"+i.ToString();B1_1[i]=MyReader[Field].ToString();}
            // Max is the 1-based position shown next to each name, not a limit.
            Max=Max+1;

            Response.Write("<div class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
            Response.Write("<div class=IL1>"+B1_ID+"</div>");
            Response.Write("<div class=IL2><input type=radio name=B1_ID value='"+B1_ID+"'>");
            // Only categories for which Sub_CK returns "Y" get the clickable expander that opens
            // this block and collapses the others.
            if(pnx.Sub_CK(B1_5,B1_ID)=="Y")
            {
            Response.Write("<img ID=PT"+B1_ID+" align=absmiddle src=admin/img/line_2.gif onclick=X('T"+B1_ID+"');NBC('"+B1_ID+"');>");
            }else
            {
            Response.Write("<img align=absmiddle src=admin/img/line_0.gif >");
            }
            Response.Write("<b>"+Max+"</b>.<a href=AspxOS_Admin.aspx?A=D3_1_2_L&B1_ID="+B1_ID+"&B1_5="+HttpUtility.UrlEncode(B1_5)+">"+B1_1[1]+"</a></div>");
            Response.Write("<div class=IL3>"+B1_1[2]+"<a style=color:red href=# onclick=pxU('"+B1_ID+"')>↑</a><a style=color:red href=# onclick=pxD('"+B1_ID+"')>↓</a> </div>");
            Response.Write("<div class=IL4>");
            // Each toggle link posts the opposite value: a "Y" row sends 'N' and any other value
            // sends 'Y', both to D3_1_9 naming the column.
            if(B1_1[3].ToString()=="Y")
            {
            Response.Write("<a href=# onclick=LookYN('"+B1_ID+"','N','D3_1_9','B1_3')>显示</a>");
            }else
            {
            Response.Write("<a style=color:red href=# onclick=LookYN('"+B1_ID+"','Y','D3_1_9','B1_3')>隐藏</a>");
            }
            Response.Write("</div>");
            Response.Write("<div class=IL5>");
            if(B1_1[4].ToString()=="Y")
            {
            Response.Write("<a href=# onclick=LookYN('"+B1_ID+"','N','D3_1_9','B1_4')>开放</a>");
            }else
            {
            Response.Write("<a style=color:red href=# onclick=LookYN('"+B1_ID+"','Y','D3_1_9','B1_4')>关闭</a>");
            }
            Response.Write("</div>");
            Response.Write("</div>");
            Response.Write("<div ID=T"+B1_ID+" style=display:none>");
            // Children are rendered into the hidden container only when LookSub is "A", and
            // D3_1_Sub_SQL is called with 0 as its middle argument.
            if(LookSub=="A"){D3_1_Sub_SQL(B1_ID,0,B1_5);}
            Response.Write("</div>");

            }
            // The connection is closed only after every row, including nested children, has been
            // written.
            MyConn.Close();
        }


    }
}
