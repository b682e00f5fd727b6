/*
 * Renders and maintains a tree of categories stored in table P_QZ_B1, where each row points to its
 * parent through SubID (0 for top level) and B1_5 groups the tree. Each reader-based method has
 * two copies: one for SqlClient and one for OleDb. pnx.SelSQL() chooses between them, with "0" for
 * SqlClient and "1" for OleDb. D3_1_Move builds the page, and the row renderers recurse down the
 * tree writing nested hidden divs. D3_1_2 dispatches posted actions such as delete, move, orphan
 * collection and recount, then redirects back to the list. Session keys LookBBS_NB and LockBBS_NB
 * carry the expand-subtree and lock choices between requests.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        #region +分类管理+

        #region +DB1_F1+

        /******************函数：生成DB1栏目 ******/
        private void D3_1_MDB(string strSQL, string LookSub, string B1_5)
        {
            // tempNB_ID holds the current row's B1_ID, and temp holds the column name built in the
            // inner loop.
            string tempNB_ID, temp;//论坛栏目当前过程
            int i = 0;
            // Slots 1 to 4 receive columns B1_1 to B1_4, so each number matches its column; slot 0
            // stays empty.
            string[] NB = new string[5];
            for (int j = 0; j < 5; j++)
            {
                NB[j] = "";
            }
            {
                // Opens its own OleDb connection and reads strSQL, which the caller has already
                // built for the top-level rows.
                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(this.pnx.MyMDB());
                conn.Open();
                {
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSQL, conn);
                    System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

                    // Writes one row per category: id, a radio button, an expand icon, a numbered
                    // link, the sort value with up/down arrows, and two Y/N toggle links.
                    while (dr.Read())
                    {
                        tempNB_ID = dr["B1_ID"].ToString();
                        // Copies the four data columns as text, so a database null becomes "" and
                        // the later == "Y" checks fall to the red branch.
                        for (int j = 1; j < 5; j++)
                        {
                            temp = "B1_" + j.ToString();
                            NB[j] = dr[temp].ToString();
                        }
                        // The counter is raised before output, so the top-level rows are numbered
                        // 1, 2, 3 and so on.
                        i++;
                        Response.Write("<div class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
                        Response.Write("<div class=IL1>" + tempNB_ID + "</div>");
                        Response.Write("<div class=IL2><input type=radio name=B1_ID value='" + tempNB_ID + "'>");
                        // Only rows for which Sub_CK reports "Y" get a clickable icon. X toggles
                        // this row's child div, and NBC collapses every other top-level branch.
                        if (this.pnx.Sub_CK(B1_5, tempNB_ID) == "Y")
                        {
                            Response.Write("<img ID=PT" + tempNB_ID + " align=absmiddle src=admin/img/line_2.gif onclick=X('T" + tempNB_ID + "');NBC('" + tempNB_ID + "');>");
                        }
                        else
                        {

                            Response.Write("<img align=absmiddle src=admin/img/line_0.gif >");
                        }

                        // The name links to the D3_1_2_L tools view, carrying this id and the B1_5
                        // group.
                        Response.Write("<b>" + i + "</b>.<a href=AspxOS_Admin.aspx?A=D3_1_2_L&B1_ID=" + tempNB_ID + "&B1_5=" + B1_5 + ">" + NB[1] + "</a></div>");
                        Response.Write("<div class=IL3>" + NB[2] + "<a style=color:red href=# onclick=pxU('" + tempNB_ID + "')>↑</a><a style=color:red href=# onclick=pxD('" + tempNB_ID + "')>↓</a></div>");

                        Response.Write("<div class=IL4>");
                        // The link shows the current state but sends the opposite value. For
                        // example, B1_3 = "Y" shows the 显示 link, which posts 'N' to D3_1_9 for
                        // column B1_3.
                        if (NB[3].ToString() == "Y")
                        {
                            Response.Write("<a href=# onclick=LookYN('" + tempNB_ID + "','N','D3_1_9','B1_3')>显示</a>");
                        }
                        else
                        {
                            Response.Write("<a style=color:red href=# onclick=LookYN('" + tempNB_ID + "','Y','D3_1_9','B1_3')>隐藏</a>");
                        }

                        Response.Write("</div>");
                        Response.Write("<div class=IL5>");
                        // Same flip pattern for column B1_4, using the 开放 and 关闭 labels.
                        if (NB[4].ToString() == "Y")
                        {
                            Response.Write("<a href=# onclick=LookYN('" + tempNB_ID + "','N','D3_1_9','B1_4')>开放</a>");
                        }
                        else
                        {
                            Response.Write("<a style=color:red href=# onclick=LookYN('" + tempNB_ID + "','Y','D3_1_9','B1_4')>关闭</a>");
                        }

                        Response.Write("</div></div>");
                        //下一级
                        Response.Write("<div ID=T" + tempNB_ID + " style=display:none>");
                        // The subtree is filled in only when LookSub is "A". Otherwise the wrapper
                        // stays empty, and the expand icon has nothing to open.
                        if (LookSub == "A")
                        {
                            // Starts the recursion with indent 0, so the first child level is
                            // drawn at 12 pixels.
                            D3_1_Sub_MDB(tempNB_ID, 0, B1_5);
                        }
                        Response.Write("</div>");

                    }
                    conn.Close();
                }
            }

        }


        /// <summary>
        /// Recursively writes every child of B1_ID within group B1_5, depth first, with each level
        /// nested inside its parent's hidden T div. W is the spacer width in pixels inherited from
        /// the parent.
        /// </summary>
        private void D3_1_Sub_SQL(string B1_ID, int W, string B1_5)
        {
            string temp;//论坛栏目当前过程
            int i = 0;
            // Only slots 0 to 4 are initialised and used, even though the array is larger.
            string[] NB = new string[15];
            for (int j = 0; j < 5; j++)
            {
                NB[j] = "";
            }
            {
                string strSQL;
                // B1_ID goes into the SQL text as it stands. In this file it comes either from a
                // row read from the database or from the caller.
                strSQL = "select * from P_QZ_B1 where SubID=" + B1_ID + " and B1_5='" + SafeSqlText(B1_5) + "' order by B1_2";
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.pnx.MySQL());
                // A new connection is opened at each level, so a tree N levels deep holds N open
                // connections and readers during the recursion.
                conn.Open();
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL, conn);
                    System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        // The indent grows by 12 only once per level, on the first row. i then
                        // becomes 1, which is also the number shown for that row. Example:
                        // children of a top-level row get a 12-pixel spacer, and grandchildren get
                        // 24.
                        if (i < 1)
                        {
                            W = W + 12;
                            i++;
                        }
                        // The parameter is reused for the current row's id, and that id is what
                        // gets passed down to the next level.
                        B1_ID = dr["B1_ID"].ToString();
                        for (int j = 1; j < 5; j++)
                        {
                            temp = "B1_" + j.ToString();
                            NB[j] = dr[temp].ToString();
                        }

                        Response.Write("<div class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
                        Response.Write("<div class=IL1>" + B1_ID + "</div>");
                        Response.Write("<div class=IL2><input type=radio name=B1_ID value='" + B1_ID + "'><img src=admin/img/temp.gif width=" + W + " height=1>");
                        // Child rows show the line_1 icon when they have no children. Their expand
                        // icon calls only X, not NBC, so sibling branches stay open.
                        if (this.pnx.Sub_CK(B1_5, B1_ID) == "Y")
                        {

                            Response.Write("<img ID=PT" + B1_ID + " align=absmiddle src=admin/img/line_2.gif onclick=X('T" + B1_ID + "')>");
                        }
                        else
                        {
                            Response.Write("<img align=absmiddle src=admin/img/line_1.gif>");
                        }

                        Response.Write("<b>" + i + "</b>.<a href=AspxOS_Admin.aspx?A=D3_1_2_L&B1_ID=" + B1_ID + "&B1_5=" + B1_5 + ">" + NB[1] + "</a></div>");
                        Response.Write("<div class=IL3>" + NB[2] + "<a style=color:red href=# onclick=pxU('" + B1_ID + "')>↑</a><a style=color:red href=# onclick=pxD('" + B1_ID + "')>↓</a></div>");

                        Response.Write("<div class=IL4>");
                        if (NB[3].ToString() == "Y")
                        {
                            Response.Write("<a href=# onclick=LookYN('" + B1_ID + "','N','D3_1_9','B1_3')>显示</a>");
                        }
                        else
                        {
                            Response.Write("<a style=color:red href=# onclick=LookYN('" + B1_ID + "','Y','D3_1_9','B1_3')>隐藏</a>");
                        }

                        Response.Write("</div>");
                        Response.Write("<div class=IL5>");
                        if (NB[4].ToString() == "Y")
                        {
                            Response.Write("<a href=# onclick=LookYN('" + B1_ID + "','N','D3_1_9','B1_4')>开放</a>");
                        }
                        else
                        {
                            Response.Write("<a style=color:red href=# onclick=LookYN('" + B1_ID + "','Y','D3_1_9','B1_4')>关闭</a>");
                        }

                        Response.Write("</div>");

                        Response.Write("</div>");
                        // Second increment for each row, so numbering goes 1, 2, 3. The first row
                        // reaches 1 through the indent step, not through this line.
                        i++;
                        //下一级
                        Response.Write("<div ID=T" + B1_ID + " style=display:none>");
                        // Recursion ends at a category with no children, because the reader then
                        // returns no rows and nothing more is written.
                        D3_1_Sub_SQL(B1_ID, W, B1_5);
                        Response.Write("</div>");

                    }
                    conn.Close();
                }
            }


        }
        /// <summary>
        /// OleDb copy of D3_1_Sub_SQL, with the same indent, numbering and recursion rules.
        /// </summary>
        private void D3_1_Sub_MDB(string B1_ID, int W, string B1_5)
        {
            string temp;//论坛栏目当前过程
            int i = 0;
            string[] NB = new string[5];
            for (int j = 0; j < 5; j++)
            {
                NB[j] = "";
            }
            {
                string strSQL;
                strSQL = "select * from P_QZ_B1 where SubID=" + B1_ID + " and B1_5='" + SafeSqlText(B1_5) + "' order by B1_2";
                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(this.pnx.MyMDB());
                conn.Open();
                {
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSQL, conn);
                    System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        if (i < 1)
                        {
                            W = W + 12;
                            i++;
                        }
                        B1_ID = dr["B1_ID"].ToString();
                        for (int j = 1; j < 5; j++)
                        {
                            temp = "B1_" + j.ToString();
                            NB[j] = dr[temp].ToString();
                        }

                        // Unlike the SqlClient copy, this wrapper has no nb_tr class at first. It
                        // only gains a class once the mouse moves over it.
                        Response.Write("<div onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
                        Response.Write("<div class=IL1>" + B1_ID + "</div>");
                        Response.Write("<div class=IL2><input type=radio name=B1_ID value='" + B1_ID + "'><img src=admin/img/temp.gif width=" + W + " height=1>");
                        if (this.pnx.Sub_CK(B1_5, B1_ID) == "Y")
                        {

                            Response.Write("<img ID=PT" + B1_ID + " align=absmiddle src=admin/img/line_2.gif onclick=X('T" + B1_ID + "')>");
                        }
                        else
                        {
                            Response.Write("<img align=absmiddle src=admin/img/line_1.gif>");
                        }

                        Response.Write("<b>" + i + "</b>.<a href=AspxOS_Admin.aspx?A=D3_1_2_L&B1_ID=" + B1_ID + "&B1_5=" + B1_5 + ">" + NB[1] + "</a></div>");
                        Response.Write("<div class=IL3>" + NB[2] + "<a style=color:red href=# onclick=pxU('" + B1_ID + "')>↑</a><a style=color:red href=# onclick=pxD('" + B1_ID + "')>↓</a></div>");

                        Response.Write("<div class=IL4>");
                        if (NB[3].ToString() == "Y")
                        {
                            Response.Write("<a href=# onclick=LookYN('" + B1_ID + "','N','D3_1_9','B1_3')>显示</a>");
                        }
                        else
                        {
                            Response.Write("<a style=color:red href=# onclick=LookYN('" + B1_ID + "','Y','D3_1_9','B1_3')>隐藏</a>");
                        }

                        Response.Write("</div>");
                        Response.Write("<div class=IL5>");
                        if (NB[4].ToString() == "Y")
                        {
                            Response.Write("<a href=# onclick=LookYN('" + B1_ID + "','N','D3_1_9','B1_4')>开放</a>");
                        }
                        else
                        {
                            Response.Write("<a style=color:red href=# onclick=LookYN('" + B1_ID + "','Y','D3_1_9','B1_4')>关闭</a>");
                        }

                        Response.Write("</div>");

                        Response.Write("</div>");
                        i++;
                        //下一级
                        Response.Write("<div ID=T" + B1_ID + " style=display:none>");
                        // Recurses through the OleDb method, so a tree started by D3_1_MDB stays
                        // on OleDb all the way down.
                        D3_1_Sub_MDB(B1_ID, W, B1_5);
                        Response.Write("</div>");

                    }
                    conn.Close();
                }
            }
        }
        /******************函数：开启关闭 ******/
        private void D3_1_Look()
        {
            // Sel picks the action. Any value other than A, D or UnLock changes nothing and only
            // redirects.
            string temp = this.pnx.cf("Sel");
            string B1_5 = this.pnx.cf("B1_5");

            switch (temp)
            {
                case "A":
                    // "A" makes D3_1_Move expand every subtree on later requests. "D" removes the
                    // key, and D3_1_Move then also defaults to "A".
                    HttpContext.Current.Session["LookBBS_NB"] = "A";
                    break;
                case "D":
                    HttpContext.Current.Session["LookBBS_NB"] = null;
                    break;
                case "UnLock":
                    // Clears the id that the Lock action in D3_1_2 stored.
                    HttpContext.Current.Session["LockBBS_NB"] = null;
                    break;
            }

            // Always returns to the category list for the same B1_5 group.
            this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
        }


        /******************函数：移动分类 ******/
        private void D3_1_Move(string B1_ID, string B1_5)
        {

            // Builds the move page. The category being moved (B1_ID) is kept in a hidden field,
            // and the user picks a destination radio button, or the root entry with value 0.
            Banner_Admin();
            string B1_ID2 = B1_ID;
            AdminNB(B1_5);
            // B1_5 becomes part of a JavaScript variable name, so it is kept only if every
            // character is a letter, digit or underscore. Otherwise the suffix is empty. Example:
            // "B" gives NB_ID_B, and "a-b" gives NB_ID_.
            string B1_5Js=B1_5 ?? "";
            foreach(char c in B1_5Js){if(!char.IsLetterOrDigit(c) && c!='_'){B1_5Js="";break;}}

            this.pnx.JsCo();
            this.pnx.JsIs();
            this.pnx.JsCk();

            // X(j) flips the display of element j and swaps the image named P plus j between the
            // line_0 and line_2 icons. It builds that code as a string and runs it with eval.
            Response.Write("<script>function X(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"admin/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"admin/img/line_2.gif\";}';eval(x);}</script>");
            Response.Write("<script>function NBC(ID2)");
            Response.Write("{");
            // Fills the array with every category id in the group. NBC then hides every T div
            // except the one clicked, and try/catch skips ids that have no such element on the
            // page.
            Response.Write("NB_ID_" + B1_5Js + "=new Array(" + pnx.NB_All_ID(B1_5).ToString().TrimEnd(',') + ");");
            Response.Write("for(i=0;i<NB_ID_" + B1_5Js + ".length;i++)");
            Response.Write("{");
            Response.Write("ID=NB_ID_" + B1_5Js + "[i];");
            Response.Write("try{if(ID!=ID2){T='T'+ID+'.style.display=\"none\";document.images.PT'+ID+'.src=\"bbs/img/line_2.gif\"';eval(T);}}catch(e){}");
            Response.Write("}");
            Response.Write("}");
            Response.Write("</script>");


            Response.Write("<style>");
            Response.Write(".nb_tr{background-color:#f0f0f0}");
            Response.Write(".nb_trm{background-color:#f0f0ff}");

            Response.Write(".IL1{height:16;display:inline;width:50;padding:0;background-color:#ddd}");
            Response.Write(".IL2{height:16;display:inline;width:500;padding:0}");
            Response.Write(".IL3{height:16;display:inline;width:80;padding:0;background-color:#ddd}");
            Response.Write(".IL4{height:16;display:inline;width:50;padding:0;text-align:center}");
            Response.Write(".IL5{height:16;display:inline;width:50;padding:0;text-align:center}");
            Response.Write("</style>");

            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style>");
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");

            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用Portal.example系统</td></tr>");

            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");

            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=38>--== 类 别 列 表  ==--</td>");
            Response.Write("</tr>");

            // The form posts action D3_1_8, and Ck2 must pass before it is sent.
            Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx' onsubmit=return(Ck2())>");


            Response.Write("<input type=hidden name=A value='D3_1_8'>");
            // '移动表
            Response.Write("<tr>");
            Response.Write("<td><hr><input type=submit value=' 移 动 '></td></tr>");
            Response.Write("<tr><td><table>");
            // Value 0 stands for the root level, which matches SubID=0 for top-level rows.
            Response.Write("<input type=radio name=B1_ID value='0'>根目录<br>");
            //总区块列表

            string LookSub, strSQL;

            // Subtrees are drawn unless the session holds some other value. Only D3_1_Look sets
            // this key.
            LookSub = "A";
            if (HttpContext.Current.Session["LookBBS_NB"] != null)
            {
                LookSub = HttpContext.Current.Session["LookBBS_NB"].ToString();
            }

            // Selects the top-level rows of the group, ordered by B1_2. The renderers then descend
            // from these rows.
            strSQL = "select * from P_QZ_B1 where SubID=0 and B1_5='" + SafeSqlText(B1_5) + "' order by B1_2";
            // If SelSQL returns anything other than "0" or "1", no category rows are rendered, but
            // the rest of the form is still written.
            switch (pnx.SelSQL())
            {
                case "0":
                    D3_1_SQL(strSQL, LookSub, B1_5);
                    break;
                case "1":
                    D3_1_MDB(strSQL, LookSub, B1_5);
                    break;
            }
            // B1_5 and the id being moved are attribute-encoded here, because they are written
            // inside quoted value attributes.
            Response.Write("<div><hr><input type=hidden name=B1_5 value='" + AttrEncode(B1_5) + "'><input type=hidden name=ToB1_ID value='" + AttrEncode(B1_ID2) + "'><input type=submit value=' 移 动 '></div>");

            Response.Write("</form>");
            Response.Write("<script>");
            Response.Write("function Ck2()");
            Response.Write("{");
            Response.Write("n=Reg.elements.length;S=0;Sel='';");
            // Counts checked B1_ID radios and remembers the last one, so S stays 0 when nothing is
            // chosen.
            Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='B1_ID'){if(Reg.elements[i].checked==true){Sel=Reg.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择分类！');return false;}");
            // Refuses a destination equal to the category being moved (ToB1_ID).
            Response.Write("if(Sel==Reg.ToB1_ID.value){alert('不能选择自已，请选择另一个分类！');return false;}");
            Response.Write("}");

            Response.Write("function pxU(B1_ID)");
            Response.Write("{");
            // pxU and pxD post the id with action D3_1_5 or D3_1_6 through a form named RR. The
            // arrows written in each row call them.
            Response.Write("document.RR.A.value='D3_1_5';document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
            Response.Write("}");
            Response.Write("function pxD(B1_ID)");
            Response.Write("{");
            Response.Write("document.RR.A.value='D3_1_6';document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("</table>");
            Response.Write("</td>");

            Response.Write("</TR>");
            Response.Write("</table>");

        }
        /******************函数：创建分类 ******/
        private void D3_1_1()
        {
            // IsReg is called before any input is read. It is also the first step in D3_1_2.
            pnx.IsReg(this.evvitor());

            string strSQL;
            // B1_1 is read through cfw and the other fields through cf. Both take their value by
            // form field name.
            string NB_Name = this.pnx.cfw("B1_1");
            string NB_F = this.pnx.cf("B1_2");
            string NB_D = this.pnx.cf("B1_3");
            string NB_G = this.pnx.cf("B1_4");
            string B1_5 = this.pnx.cf("B1_5");

            AdminNB(B1_5);
            // Ref_NB runs for the group both before and after the insert. The second call follows
            // the new row.
            this.pnx.Ref_NB(B1_5);
            // A blank group stops the insert and redirects with an error message. New categories
            // are always created at top level (SubID 0).
            if (B1_5 != "")
            {
                // Text fields have their quotes doubled, and B1_2 is forced to an integer, so
                // non-numeric input is stored as 0.
                strSQL = "insert into P_QZ_B1(SubID,B1_1,B1_2,B1_3,B1_4,B1_5) values(0,'" + SafeSqlText(NB_Name) + "'," + SafeSqlNum(NB_F) + ",'" + SafeSqlText(NB_D) + "','" + SafeSqlText(NB_G) + "','" + SafeSqlText(B1_5) + "')";
                this.pnx.WriteDB(strSQL);
                this.pnx.Ref_NB(B1_5);

                this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
            }
            else
            {
                this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "分类缺少变量，操作意外终止！");

            }
        }

        /******************函数：分类操作 ******/
        private void D3_1_2()
        {
            pnx.IsReg(this.evvitor());
            {
                string strSQL;
                string NB_F;
                string NB;
                string Man;
                System.Text.StringBuilder strWhere = new System.Text.StringBuilder();

                // strWhere is only filled by the Lost action, which builds its WHERE clause from
                // it.
                strWhere.Length = 0;
                int j, Num;
                string Sel = this.pnx.cf("Sel");
                string B1_ID = this.pnx.cf("B1_ID");
                string B1_5 = this.pnx.cf("B1_5");

                AdminNB(B1_5);

                // Edit, Sub, Move, Lost, INT, INT2 and Tools end the response themselves. Del (on
                // success), Lock and any unknown Sel fall through to the redirect at the end.
                switch (Sel)
                {

                    case "Del":
                        #region

                        // Deletion goes ahead only when CkDB reports "N" for the query listing
                        // rows whose SubID is this category.
                        strSQL = "select SubID from P_QZ_B1 where SubID=" + SafeSqlNum(B1_ID);
                        if (this.pnx.CkDB(strSQL) == "N")
                        {
                            strSQL = "select SubID from P_QZ_B1 where B1_ID=" + SafeSqlNum(B1_ID);
                            // Looks up the parent id. Items in P_QZ_B6 are moved up to that
                            // parent, or to 0 for a top-level category, before the row itself is
                            // deleted.
                            NB = this.pnx.GetDB(strSQL, "SubID");
                            strSQL = "update P_QZ_B6 set B1_ID=" + NB + " where B1_ID=" + SafeSqlNum(B1_ID);
                            this.pnx.WriteDB(strSQL);
                            strSQL = "delete from P_QZ_B1 where B1_ID=" + SafeSqlNum(B1_ID);
                            this.pnx.WriteDB(strSQL);
                            // Also removes rows in P_QZ_B1's companion table P_QZ_B1T… tied to
                            // this id. Both caches are then refreshed with Ref_NB and Ref_NBT.
                            strSQL = "delete from P_QZ_BT1 where B1_ID=" + SafeSqlNum(B1_ID);
                            this.pnx.WriteDB(strSQL);

                            this.pnx.Ref_NB(B1_5);
                            this.pnx.Ref_NBT(B1_ID);

                        }
                        else
                        {
                            this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "由于分类下面还存在子类，删除失败！");
                        }

                        break;

                    #endregion

                    #region


                    case "Edit":
                        //修改版块信息
                        D3_1_3(B1_ID, B1_5);
                        HttpContext.Current.Response.End();
                        break;
                    #endregion

                    #region


                    case "Sub"://进入下一级
                        D3_1_Sub(B1_ID, B1_5);
                        HttpContext.Current.Response.End();
                        break;
                    #endregion

                    #region


                    case "Move"://移动分类
                        D3_1_Move(B1_ID, B1_5);
                        HttpContext.Current.Response.End();
                        break;
                    #endregion

                    #region


                    // Stores the chosen id in the session. The UnLock action in D3_1_Look clears
                    // it.
                    case "Lock":
                        HttpContext.Current.Session["LockBBS_NB"] = B1_ID;
                        break;
                    #endregion

                    #region


                    case "Lost":
                        //收集遗失主题
                        strSQL = "";
                        // Gathers every category id in every group, then builds "B1_ID<>x" terms
                        // joined by "and". Example: ids "3,5" give "B1_ID<>3,B1_ID<>5," and then
                        // "B1_ID<>3 and B1_ID<>5".
                        NB_F = GetB1_ID();
                        string[] TempB6_ID = NB_F.Split(',');
                        Num = TempB6_ID.Length;
                        for (j = 0; j < Num; j++)
                        {
                            ID = TempB6_ID[j].ToString();
                            if (ID != "")
                            {
                                strWhere.Append("B1_ID<>").Append(ID).Append(",");
                            }
                        }
                        strSQL = "select count(B6_ID) as c from P_QZ_B6 where " + strWhere.ToString().TrimEnd(',').Replace(",", " and ");

                        // Counts the P_QZ_B6 rows that match no existing category, then reassigns
                        // them to the selected B1_ID. The count shown is taken before the update.
                        Man = this.pnx.GetMaxDB(strSQL);
                        strSQL = "Update P_QZ_B6 set B1_ID=" + SafeSqlNum(B1_ID) + " where " + strWhere.ToString().TrimEnd(',').Replace(",", " and ");
                        this.pnx.WriteDB(strSQL);

                        this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "收集到" + Man + "条记录！");
                        HttpContext.Current.Response.End();
                        break;

                    #endregion

                    #region


                    case "INT":
                        //整理统计
                        strSQL = "select B6_ID from P_QZ_B6 where B1_ID=" + SafeSqlNum(B1_ID);

                        IntBBS(strSQL);

                        this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "这个分类已整理完毕！");
                        HttpContext.Current.Response.End();


                        break;
                    #endregion

                    #region


                    case "INT2":
                        //整理回应
                        strSQL = "select B6_ID from P_QZ_B5";

                        IntBBS2(strSQL);

                        this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "整个论坛下的垃圾已清理完毕！");
                        HttpContext.Current.Response.End();


                        break;
                    #endregion

                    #region

                    case "Tools":
                        D3_1_ToolsNB(B1_ID, B1_5);
                        HttpContext.Current.Response.End();
                        break;
                    #endregion
                }

            }
            // Reads B1_5 from the request again, with the same cf call used at the start.
            this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + this.pnx.cf("B1_5"));
        }


        /******************函数：分类操作 ******/
        private void D3_1_2_L()
        {
            // Reads the id and group through ck rather than cf. This is the target of the name
            // links written by the row renderers.
            string B1_ID = this.pnx.ck("B1_ID");
            string B1_5 = this.pnx.ck("B1_5");
            D3_1_ToolsNB(B1_ID, B1_5);
        }
        /// <summary>
        /// Runs the recount on the backend SelSQL selects. It always returns an empty string.
        /// </summary>
        public string IntBBS(string strSQL)
        {
            string Str = "";
            switch (this.pnx.SelSQL())
            {
                case "0":
                    this.IntBBS_SQL(strSQL);
                    break;
                case "1":
                    this.IntBBS_MDB(strSQL);
                    break;
            }

            return Str;
        }

        /// <summary>
        /// For each B6_ID that strSQL returns, counts the P_QZ_B6 rows whose SubID equals that id
        /// and stores the count in that item's B6_3_2 column.
        /// </summary>
        private void IntBBS_SQL(string strSQL)
        {
            string ID;

            {

                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.pnx.MySQL());
                conn.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL, conn);
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ID = dr["B6_ID"].ToString();
                    // This count query is only passed into GetMaxDB on the next line. The variable
                    // is then overwritten with the UPDATE that uses the result.
                    strSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=" + ID;
                    strSQL = "update P_QZ_B6 set B6_3_2=" + pnx.GetMaxDB(strSQL) + " where B6_ID=" + ID;
                    this.pnx.WriteDB(strSQL);
                }
                conn.Close();
            }
        }
        /// <summary>
        /// OleDb copy of IntBBS_SQL, with the same count-and-store step for each row.
        /// </summary>
        private void IntBBS_MDB(string strSQL)
        {
            string ID;

            {

                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(this.pnx.MyMDB());
                conn.Open();
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSQL, conn);
                System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ID = dr["B6_ID"].ToString();
                    strSQL = "select count(B6_ID) as c from P_QZ_B6 where SubID=" + ID;
                    strSQL = "update P_QZ_B6 set B6_3_2=" + pnx.GetMaxDB(strSQL) + " where B6_ID=" + ID;
                    this.pnx.WriteDB(strSQL);
                }
                conn.Close();
            }
        }


        /// <summary>
        /// Dispatcher for the orphan cleanup. Like IntBBS, it returns an empty string.
        /// </summary>
        public string IntBBS2(string strSQL)
        {
            string Str = "";
            switch (this.pnx.SelSQL())
            {
                case "0":
                    this.IntBBS2_SQL(strSQL);
                    break;
                case "1":
                    this.IntBBS2_MDB(strSQL);
                    break;
            }

            return Str;
        }

        private void IntBBS2_SQL(string strSQL)
        {
            string ID, MaxID;

            {

                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(this.pnx.MySQL());
                conn.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL, conn);
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ID = dr["B6_ID"].ToString();
                    strSQL = "select B6_ID from P_QZ_B6 where B6_ID=" + ID;
                    // An empty result means no P_QZ_B6 row has this id, so every P_QZ_B5 row
                    // carrying it is deleted.
                    MaxID = this.pnx.GetSql(strSQL, "B6_ID");
                    if (MaxID == "")
                    {
                        strSQL = "delete from P_QZ_B5 where B6_ID=" + ID;
                        this.pnx.WriteSql(strSQL);
                    }
                }
                conn.Close();
            }
        }
        private void IntBBS2_MDB(string strSQL)
        {
            string ID, MaxID;

            {

                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(this.pnx.MyMDB());
                conn.Open();
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSQL, conn);
                System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ID = dr["B6_ID"].ToString();
                    strSQL = "select B6_ID from P_QZ_B6 where B6_ID=" + ID;
                    // OleDb counterpart: it uses GetMdb and WriteMdb instead of GetSql and
                    // WriteSql.
                    MaxID = this.pnx.GetMdb(strSQL, "B6_ID");
                    if (MaxID == "")
                    {
                        strSQL = "delete from P_QZ_B5 where B6_ID=" + ID;
                        this.pnx.WriteMdb(strSQL);
                    }
                }
                conn.Close();
            }
        }
        /// <summary>
        /// Returns every B1_ID in P_QZ_B1 as a comma-separated string, across all groups. It
        /// returns "" when the table is empty or SelSQL matches neither backend.
        /// </summary>
        public string GetB1_ID()
        {
            string ID = "";
            switch (this.pnx.SelSQL())
            {
                case "0":
                    ID = this.GetB1_ID_SQL();
                    break;
                case "1":
                    ID = this.GetB1_ID_MDB();
                    break;
            }

            return ID;
        }

        public string GetB1_ID_SQL()
        {
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            strWhere.Length = 0;
            string strSQL = "select B1_ID from P_QZ_B1";
            string B1_ID;
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
            conn.Open();
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL, conn);
            System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                B1_ID = dr["B1_ID"].ToString();
                // Each id is followed by a comma, and the trailing one is trimmed at the end.
                // Example: rows 3 and 5 give "3,5".
                strWhere.Append(B1_ID).Append(",");
            }
            conn.Close();


            return strWhere.ToString().TrimEnd(',');
        }

        public string GetB1_ID_MDB()
        {
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            strWhere.Length = 0;
            string strSQL = "select B1_ID from P_QZ_B1";
            string B1_ID;
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
            conn.Open();
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSQL, conn);
            System.Data.OleDb.OleDbDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                B1_ID = dr["B1_ID"].ToString();
                strWhere.Append(B1_ID).Append(",");
            }
            conn.Close();

            return strWhere.ToString().TrimEnd(',');
        }
        /// <summary>
        /// Group "B" gives 12, and every other group, including null, gives 0.
        /// </summary>
        private int GetTools_Max(string B1_5)
        {
            int Max = 0;
            switch (B1_5)
            {
                case "B":
                    Max = 12;
                    break;
            }
            return Max;
        }

        /// <summary>
        /// Returns the long value re-formatted, or "0" when parsing fails. That covers null, blank,
        /// non-numeric and out-of-range input. Example: "42" gives "42", and "4a" gives "0".
        /// </summary>
        private string SafeSqlNum(string Value)
        {
            long Num;
            if (long.TryParse(Value, out Num))
            {
                return Num.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside '…' in SQL text, and turns null
        /// into "". Example: O'Neil becomes O''Neil.
        /// </summary>
        private string SafeSqlText(string Value)
        {
            return (Value ?? "").Replace("'", "''");
        }
        #endregion
        #endregion
    }
}
