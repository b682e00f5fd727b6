/*
 * Manages web pages stored in table P_QZ_W1 through a set of admin pages, all written as raw HTML
 * straight to Response: a list with an add form, an edit form, and post handlers that insert,
 * update, toggle the enabled flag and delete rows. The list picks a SQL Server or an OleDb reader
 * through pnx.SelSQL, and both readers page rows the same way. Script on the list posts the hidden
 * Reg form with an action code in A and a row id in ID, and each handler reads its input from
 * posted fields through pnx.cf or pnx.cfw. The add, edit, update, toggle and delete handlers first
 * pass the token from evvitor to pnx.IsReg. Handlers that change a page clear the
 * application-state entry keyed by its page code, then redirect back to the list.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        /// <summary>
        /// Shared helper used by every method here for posted input, database reads and writes,
        /// redirects and client script output; one instance per page object.
        /// </summary>
        private pnx pnx = new pnx();
        /// <summary>
        /// Renders the page list: it checks login and rights, writes the hidden add form, delegates
        /// the table rows to the reader that matches the configured database, then writes the
        /// script that drives row actions.
        /// </summary>
        private void D4_1()
        {
            // Banner_Admin writes the shared style block and opening body, so it has to run before
            // any other markup on this page.
            Banner_Admin();
            string G1_21 = "I";
            string W1_1 = "";
            string W1_2 = "";
            string[] V1 = new string[3];
            for (int sx = 0; sx < 3; sx++) V1[sx] = "";
            // Any result other than "Y" from User_HY sends the user to the D1_2 page with a
            // not-logged-in message.
            if (pnx.User_HY(LoginName, "") != "Y") pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。");
            // G1_21 is fixed to "I", so this test always runs: the user is turned away only when
            // both rights checks return "N" (A1 at level 3 and A3 at level 2); either right alone
            // is enough.
            if (G1_21 == "I" && pnx.User_Power(LoginName, "A1", "3") == "N" && pnx.User_Power(LoginName, "A3", "2") == "N") pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
            // W1_1 starts empty, so the caption and the default title in the add form always show
            // this fallback text.
            if (W1_1 == "") W1_1 = "网页1";
            // These helpers emit the client functions the markup below calls, such as CO to show
            // the hidden add table and IS to confirm a delete, so they must be written before that
            // markup.
            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();
            Response.Write("<style>.bh{background-color:#ddd}</style><table width=100%><tr><td class=F1>&nbsp;操作：" + W1_1 + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新网页</b></a></td></tr>");
            // Reg is the hidden form the row links submit; its A, ID and T fields are filled in by
            // the script written at the end of this method.
            Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx'><input type=hidden name=A value=''><input type=hidden name=ID value=''><input type=hidden name=T value=''></form>");
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
            // The add table starts hidden and is shown by the CO('Set_1') link above; submitting
            // it posts A=D4_1_2 together with W1_1, W1_2 and W1_4.
            Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
            Response.Write("<tr><td align=right width=100>网页标题名称：</td><td><input size=20 maxlength=20 name=W1_1 value='" + W1_1 + "'> ( " + W1_1 + " )</td></tr>");
            Response.Write("<tr><td align=right>网页编号：</td><td><input size=20 maxlength=8 name=W1_2 value='" + W1_2 + "'> ( 8字以内 )</td></tr>");
            Response.Write("<tr><td align=right>网页代码：</td><td><textarea cols=100 rows=28 name=W1_4></textarea> </td></tr>");

            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D4_1_2'><input type=submit value=' 添 加 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form></table>");
            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=68>--== 网 页 列 表  ==--</td>");
            Response.Write("</tr>");
            Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>编号</td><td>网页名称</td><td>查看</td><td>链接方式</td><td>启用</td><td>修改</td><td>删除</td></tr>");

            // SelSQL picks the storage: "0" uses the SQL Server reader and "1" the OleDb reader;
            // any other value writes no rows but still writes the script below.
            switch (pnx.SelSQL())
            {
                case "0": D4_1_SQL(W1_2);
                    break;
                case "1": D4_1_MDB(W1_2);
                    break;
            }
            // Each function posts Reg with a different action code: DelU asks for D4_1_6 (delete),
            // ChgU for D4_1_3 (edit form), UseM for D4_1_5 with the new flag in T, and ListU for
            // D2_1_10 into the frame named List.
            Response.Write("<script>");
            Response.Write("function DelU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D4_1_6';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("function ChgU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D4_1_3';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("function UseM(ID,Sel)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D4_1_5';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.T.value=Sel;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("function ListU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D2_1_10';document.Reg.target='List';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("</table>");
            Response.Write("</td>");
            Response.Write("</TR>");

            Response.Write("</table>");
        }
        /// <summary>
        /// Writes one page of list rows from SQL Server. The W1_2 argument is overwritten by each
        /// row read and is not used to filter.
        /// </summary>
        private void D4_1_SQL(string W1_2)
        {
            string ID;
            string W1_1;
            string W1_3;
            // Page is passed to pnx.PageEnd so the page links it writes carry this list's action
            // code.
            string Page = "D4_1";	//==处理这个页的编号==
            string str;
            string Sel;
            int NextPage8 = 12;	//==每页显示的记录数量==
            int PageNum;	         	//==结束序号==
            int iPageNum;	        //==本页记录数量==
            int xPageNum;	         	//==开始序号==
            int Page_Posi = 0;			//==记录总数量==
            string UD1;
            str = "select count(*) as c from P_QZ_W1 ";
            Sel = " * from P_QZ_W1 order by W1_2";
            // Total row count, used for all the paging arithmetic below.
            Page_Posi = Convert.ToInt32(pnx.GetSqlMax(str));
            int i = 0;
            int j;
            // NextPage is a zero-based page index; NextPage8, when present, is a one-based page
            // number and takes priority over it.
            string NextPage = pnx.ck("NextPage");
            string NextPage88 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                i = Convert.ToInt32(NextPage);
            }
            else
            {
                i = 0;
            }
            if (NextPage88 != "")
            {
                i = Convert.ToInt32(NextPage88) - 1;
            }
            // An index past the end is pulled back to total/12. With 30 rows and a requested index
            // of 5, 60 >= 30, so i becomes 2.
            if ((i) * NextPage8 >= Page_Posi)
            {
                i = Page_Posi / NextPage8;
            }
            if (i >= 0)
            {
                // PageNum is first the end of the page window and xPageNum its start. With i=2
                // they are 36 and 24.
                PageNum = (i + 1) * NextPage8;
            }
            else
            {
                PageNum = NextPage8;
            }
            xPageNum = PageNum - NextPage8;
            // iPageNum is the number of rows left from the window start, capped at one page, and
            // PageNum is then moved back to start + that count. With 30 rows and i=2 it is 6, so
            // PageNum becomes 30 and the window covers rows 25 to 30.
            iPageNum = Page_Posi - xPageNum;
            // Integer division gives the number of full pages, which PageEnd receives as the page
            // count.
            j = Page_Posi / NextPage8;
            if (j.ToString().IndexOf(".") > 0) { j++; }
            if (iPageNum > NextPage8)
            {
                iPageNum = NextPage8;
            }
            if (iPageNum <= NextPage8)
            {
                PageNum = xPageNum + iPageNum;
            }
            // With PageEnd=Y the window is the last 12 rows: PageNum becomes the total and
            // xPageNum twelve less. With fewer than 12 rows xPageNum goes negative, so the skip
            // loop below does nothing.
            if (pnx.ck("PageEnd") == "Y")
            {
                PageNum = Page_Posi;
                xPageNum = PageNum - NextPage8;
                i = j;
            }
            // With no rows PageNum would be 0; raising it to 1 keeps the TOP clause a positive
            // count.
            if (PageNum < 1)
            {
                PageNum = 1;
            }
            // The query fetches rows from the first up to the end of the window in W1_2 order, and
            // the loop below reads and discards the first xPageNum of them, so later pages cost
            // more rows read.
            UD1 = "select top " + PageNum + Sel;
            SqlConnection conn = new SqlConnection(pnx.MySQL());
            conn.Open();
            {
                SqlCommand mycmd = new SqlCommand(UD1, conn);
                SqlDataReader myReader = mycmd.ExecuteReader();
                for (int t = 0; t < xPageNum; t++)
                {
                    myReader.Read();
                }
                for (int I6_90 = xPageNum; I6_90 < PageNum; I6_90++)
                {
                    // Read returns false once the rows run out, so a short last page just writes
                    // fewer rows.
                    if (myReader.Read())
                    {
                        ID = myReader["W1_ID"].ToString();
                        W1_1 = myReader["W1_1"].ToString();
                        W1_2 = myReader["W1_2"].ToString();
                        W1_3 = myReader["W1_3"].ToString();
                        Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                        Response.Write("<td class=bh>" + W1_2 + "</td>");
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + ID + "') >" + W1_1 + "</a></td>");
                        Response.Write("<td><a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>预览</a></td>");
                        Response.Write("<td align=left><input style='border:1' size=68 value='<a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>" + W1_1 + "</a>'></td>");
                        // W1_3 holds "Y" for an enabled page. The link sends the opposite value,
                        // so clicking toggles the flag through D4_1_5.
                        if (W1_3 == "Y")
                        {
                            Response.Write("<td><font style=cursor:hand;color:red onclick=UseM('" + ID + "','N')>启用中</font></td>");
                        }
                        else
                        {
                            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('" + ID + "','Y')>未启用</font></td>");
                        }
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + ID + "') >修改</a></td>");
                        // IS asks for confirmation and runs the quoted DelU call only when the
                        // user accepts.
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + ID + "\")','真的要删除吗？') >删除</a></td>");
                        Response.Write("</tr>");
                    }
                }
                conn.Close();
            }
            // PageEnd writes the page navigation from the total, page size, page count and current
            // index worked out above.
            Response.Write(pnx.PageEnd("", "", Page_Posi, NextPage8, j, i, Page));

        }
        /// <summary>
        /// Same paging and row markup as D4_1_SQL, but counts with GetMdbMax and reads through
        /// OleDb from the connection string returned by MyMDB. The two methods must be changed
        /// together so both databases render the same list.
        /// </summary>
        private void D4_1_MDB(string W1_2)
        {
            string ID;
            string W1_1;
            string W1_3;
            string Page = "D4_1";	//==处理这个页的编号==
            string str;
            string Sel;
            int NextPage8 = 12;	//==每页显示的记录数量==
            int PageNum;	         	//==结束序号==
            int iPageNum;	        //==本页记录数量==
            int xPageNum;	         	//==开始序号==
            int Page_Posi = 0;			//==记录总数量==
            string UD1;
            str = "select count(*) as c from P_QZ_W1 ";
            Sel = " * from P_QZ_W1 order by W1_2";
            Page_Posi = Convert.ToInt32(pnx.GetMdbMax(str));
            int i = 0;
            int j;
            string NextPage = pnx.ck("NextPage");
            string NextPage88 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                i = Convert.ToInt32(NextPage);
            }
            else
            {
                i = 0;
            }
            if (NextPage88 != "")
            {
                i = Convert.ToInt32(NextPage88) - 1;
            }
            if ((i) * NextPage8 >= Page_Posi)
            {
                i = Page_Posi / NextPage8;
            }
            if (i >= 0)
            {
                PageNum = (i + 1) * NextPage8;
            }
            else
            {
                PageNum = NextPage8;
            }
            xPageNum = PageNum - NextPage8;
            iPageNum = Page_Posi - xPageNum;
            j = Page_Posi / NextPage8;
            if (j.ToString().IndexOf(".") > 0) { j++; }
            if (iPageNum > NextPage8)
            {
                iPageNum = NextPage8;
            }
            if (iPageNum <= NextPage8)
            {
                PageNum = xPageNum + iPageNum;
            }
            if (pnx.ck("PageEnd") == "Y")
            {
                PageNum = Page_Posi;
                xPageNum = PageNum - NextPage8;
                i = j;
            }
            if (PageNum < 1)
            {
                PageNum = 1;
            }
            // The same TOP-then-skip windowing as the SQL Server reader; for 30 rows on index 1 it
            // selects 24 rows and discards the first 12.
            UD1 = "select top " + PageNum + Sel;
            OleDbConnection conn = new OleDbConnection(pnx.MyMDB());
            conn.Open();
            {
                OleDbCommand mycmd = new OleDbCommand(UD1, conn);
                OleDbDataReader myReader = mycmd.ExecuteReader();
                for (int t = 0; t < xPageNum; t++)
                {
                    myReader.Read();
                }
                for (int I6_90 = xPageNum; I6_90 < PageNum; I6_90++)
                {
                    if (myReader.Read())
                    {
                        ID = myReader["W1_ID"].ToString();
                        W1_1 = myReader["W1_1"].ToString();
                        W1_2 = myReader["W1_2"].ToString();
                        W1_3 = myReader["W1_3"].ToString();
                        Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                        Response.Write("<td class=bh>" + W1_2 + "</td>");
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + ID + "') >" + W1_1 + "</a></td>");
                        Response.Write("<td><a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>预览</a></td>");
                        Response.Write("<td align=left><input style='border:1' size=68 value='<a href=AspxOS_Home.aspx?A=" + W1_2 + " target=_blank>" + W1_1 + "</a>'></td>");
                        if (W1_3 == "Y")
                        {
                            Response.Write("<td><font style=cursor:hand;color:red onclick=UseM('" + ID + "','N')>启用中</font></td>");
                        }
                        else
                        {
                            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('" + ID + "','Y')>未启用</font></td>");
                        }
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + ID + "') >修改</a></td>");
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + ID + "\")','真的要删除吗？') >删除</a></td>");
                        Response.Write("</tr>");
                    }
                }
                conn.Close();
            }
            Response.Write(pnx.PageEnd("", "", Page_Posi, NextPage8, j, i, Page));

        }
        /// <summary>
        /// Handles the add form: inserts one row and returns to the list.
        /// </summary>
        private void D4_1_2()
        {
            pnx.IsReg(evvitor());
            string sql;
            string W1_1 = pnx.cfw("W1_1");
            string W1_2 = pnx.cfw("W1_2");
            string W1_4 = pnx.cfw("W1_4");
            // An empty page code is rejected before any write and redirects with a failure
            // message.
            if (W1_2 == "")
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！");
                return;
            }
            // New rows are always stored with W1_3='N', so a page starts disabled until it is
            // switched on from the list.
            sql = "insert into P_QZ_W1(W1_1,W1_2,W1_3,W1_4) values('" + W1_1 + "','" + W1_2 + "','N','" + W1_4 + "')";
            pnx.WriteDB(sql);
            pnx.GoTo("AspxOS_Admin.aspx?A=D4_1");
        }
        /// <summary>
        /// Builds the edit form for one row, chosen by the posted ID.
        /// </summary>
        private void D4_1_3()
        {
            pnx.IsReg(evvitor());
            Banner_Admin();
            string sql;
            string W1_1 = "";
            string W1_2 = "";
            string W1_3 = "";
            string W1_4 = "";
            string ID = "";
            string[] V1 = new string[6];
            for (int i = 0; i < 5; i++) V1[i] = "";
            ID = pnx.cf("ID");
            // Any ID that is not all ASCII digits becomes "0" before it is joined into the query.
            if (!IsDigits(ID)) ID = "0";
            sql = "select * from P_QZ_W1 where W1_ID=" + ID;
            // GetDB2 fills V1 with the listed columns in the order given, so V1[0] to V1[3] map to
            // W1_1 to W1_4.
            pnx.GetDB2(sql, "W1_1,W1_2,W1_3,W1_4", ref V1);
            W1_1 = V1[0];
            W1_2 = V1[1];
            W1_3 = V1[2];
            // The stored page code is escaped before it goes inside the textarea so its markup
            // shows as text and cannot close the textarea. '&' is replaced first so the entities
            // made by the later replacements are not escaped again.
            W1_4 = V1[3].Replace("&", "&#38;").Replace("<", "&#60;").Replace(">", "&#62;");
            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + W1_1 + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx'><input type=hidden name=A value=''><input type=hidden name=ID value=''></form>");
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
            Response.Write("<tr><td><table width=100% ID=Set_1>");
            Response.Write("<tr><td align=right width=100>网页名称：</td><td><input type=text name=W1_1 value='" + W1_1 + "' maxlength=20> ( " + W1_1 + " )</td></tr>");
            Response.Write("<tr><td align=right>网页编号：</td><td><input type=text name=W1_2 value='" + W1_2 + "' maxlength=8> ( " + W1_2 + " )</td></tr>");
            Response.Write("<tr><td align=right>网页代码：</td><td><textarea cols=100 rows=28 name=W1_4>" + W1_4 + "</textarea> </td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            // The row id travels back in the hidden W1_ID field, and A=D4_1_4 routes the post to
            // the update handler.
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=W1_ID value='" + ID + "'><input type=hidden name=A value='D4_1_4'><input type=submit value=' 修 改 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form></table>");
        }
        /// <summary>
        /// Saves the edit form. W1_3 is read but not written, so editing never changes the enabled
        /// flag.
        /// </summary>
        private void D4_1_4()
        {
            pnx.IsReg(evvitor());
            string sql;
            string ID;
            string W1_1;
            string W1_2;
            string W1_3;
            string W1_4;
            ID = pnx.cf("W1_ID");
            W1_1 = pnx.cfw("W1_1");
            W1_2 = pnx.cfw("W1_2");
            W1_3 = pnx.cfw("W1_3");
            W1_4 = pnx.cfw("W1_4");
            // Stops before any write when the id is missing or not all digits.
            if (!IsDigits(ID))
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！");
                return;
            }
            sql = "update P_QZ_W1 set W1_1='" + W1_1 + "',W1_2='" + W1_2 + "',W1_4='" + W1_4 + "' where W1_ID=" + ID;
            pnx.WriteDB(sql);
            // The lock keeps other requests from touching application state while the cached entry
            // for the submitted page code is cleared, so the next use reloads it from the table.
            Application.Lock();
            Application["W1_2_" + W1_2] = null;
            Application.UnLock();
            pnx.GoTo("AspxOS_Admin.aspx?A=D4_1");
        }
        /// <summary>
        /// Sets the enabled flag of one row. T carries the wanted state and ID the row.
        /// </summary>
        private void D4_1_5()
        {
            pnx.IsReg(evvitor());
            string sql;
            string W1_2;
            string ID = pnx.cf("ID");
            string Sel = pnx.cf("T");
            if (!IsDigits(ID))
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！");
                return;
            }
            // The page code is read first because the clear step and the cache key below both
            // depend on it.
            sql = "select W1_2 from P_QZ_W1 where W1_ID=" + ID;
            W1_2 = pnx.GetDB(sql, "W1_2");
            // Every row that shares this page code is disabled first, so after a "Y" request only
            // this row is enabled for that code. Single quotes are doubled so the code stays
            // inside the string literal, and a null result is treated as an empty code.
            sql = "update P_QZ_W1 set W1_3='N' where W1_2='" + (W1_2 ?? "").Replace("'", "''") + "'";
            pnx.WriteDB(sql);
            // Any T other than "Y" leaves every row with this code disabled.
            if (Sel == "Y")
            {
                sql = "update P_QZ_W1 set W1_3='Y' where W1_ID=" + ID;
                pnx.WriteDB(sql);
            }
            Application.Lock();
            Application["W1_2_" + W1_2] = null;
            Application.UnLock();
            pnx.GoTo("AspxOS_Admin.aspx?A=D4_1");
        }
        /// <summary>
        /// Deletes one row. Its page code is read before the delete because the row cannot be
        /// looked up once it is gone, and the cache key needs it.
        /// </summary>
        private void D4_1_6()
        {
            pnx.IsReg(evvitor());
            string sql;
            string W1_2;
            string ID = pnx.cf("ID");
            if (!IsDigits(ID))
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！");
                return;
            }
            sql = "select W1_2 from P_QZ_W1 where W1_ID=" + ID;
            W1_2 = pnx.GetDB(sql, "W1_2");
            sql = "delete from P_QZ_W1 where W1_ID=" + ID;
            pnx.WriteDB(sql);
            Application.Lock();
            Application["W1_2_" + W1_2] = null;
            Application.UnLock();
            pnx.GoTo("AspxOS_Admin.aspx?A=D4_1");
        }
        /// <summary>
        /// True only for a non-empty string made entirely of the ASCII digits 0 to 9. For example,
        /// "42" passes while "", "4a" and "-1" fail, which keeps the ids joined into queries
        /// numeric.
        /// </summary>
        private static bool IsDigits(string s)
        {
            if (string.IsNullOrEmpty(s)) return false;
            foreach (char ch in s)
            {
                if (ch < '0' || ch > '9') return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the shared style sheet, the opening body tag with its background color and a
        /// credit link line. Every page here calls it first so its styles apply to the markup that
        /// follows.
        /// </summary>
        private void Banner_Admin()
        {
            Response.Write("<style>");
            Response.Write("body,td,input,select,textarea{font-size:12px}");
            Response.Write("input,select,textarea{border:1 solid #888}");
            Response.Write("A:active{color:#000;text-decoration:none}");
            Response.Write("A:visited{color:#000;text-decoration:none}");
            Response.Write("A:hover{color: #00f;text-decoration:underline}");
            Response.Write("A{color:#000;text-decoration:none}");
            Response.Write(".F1{color:#fff;FILTER:glow(color=#000000,strength=2;)}");
            Response.Write(".F2{color:#000;FILTER:glow(color=#ffffff,strength=2;)}");
            Response.Write(".F3{font-size:18;color:#000;font-weight:900;FILTER:glow(color=#ffffff,strength=2;)}");
            Response.Write("</style>");
            Response.Write("<body bgcolor=#7B9AE7 topmargin=2>");
            Response.Write("<table width=100%><tr align=right><td class=F2><a class=link1 href=http://vendor.example target=_blank>策划、编程：张伟</a></td></tr></table>");
        }
        //==刷新==
        private void REF(string B1_5)
        {
            // Ref_NB refreshes the navigation data for B1_5, and the application-state entries for
            // its tree and list are then cleared under lock so both are rebuilt on their next use.
            pnx.Ref_NB(B1_5);
            Application.Lock();
            Application["NB_Tree_" + B1_5] = null;	//==将当前的导航树缓存清空，以便下次运行时重新载入新的导航树==
            Application["NB_List_" + B1_5] = null;	//==将当前的功能列表清空，以便下次运行时重新载入新的功能列表==
            Application.UnLock();
        }
        /// <summary>
        /// Shows the registration table: one row for each module index from 0 up to and including
        /// SoftNum.
        /// </summary>
        private void MyCard()
        {
            Banner_Admin();
            if (pnx.User_HY(LoginName, "") != "Y") pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。");
            // This screen needs only level 0 of right A1.
            if (pnx.User_Power(LoginName, "A1", "0") == "N") pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
            string C1_2 = "";
            string C1_3 = "";
            string C1_4 = "N";
            string C1_5 = "";
            string C1_6 = "";
            string C1_7 = "";
            string R3;
            int C1_1 = 0;
            Response.Write("<body><center>");
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：查看注册信息卡</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td>");
            Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;服务有效期内，商业版可以随意升级，不受限制，所能升到的最高版本是在服务有效期结束之前推出的最新版本。服务有效期过期以后，商业版不能继续升级，如果过了服务有效期以后作了升级，将会变成免费版本。所以，如果需要继续升级请重新购买商业版。如果不重新购买的话，<font color=red>记住，当注册有效期结束之后，只要不再去升级新版本，则你已注册的商业版永远是商业版，即为终身商业版。</font>");
            Response.Write("<br>(注意)免费版的最大值会因版本的升级而递减。最大值是指当前使用系统甩能容纳的最大用户数据或发贴量之类的");
            Response.Write("</td></tr>");
            Response.Write("<table bgcolor=#f0f0f0 width=100%>");
            Response.Write("<tr align=center style=font-weight:900 bgcolor=#e8e8f8 height=30><td>模块名称</td><td>版本</td><td>最大值</td><td>注册状态</td><td>注册时间</td><td>升级终止日期</td><td>当时实际费用</td></tr>");
            for (int s = 0; s <= pnx.SoftNum(); s++)
            {
                string G1_112 = s.ToString();
                R3 = "未注";
                // IsReg fills the module's name, version, maximum, registered flag, registration
                // time, upgrade end date and fee through the ref arguments; these variables are
                // declared outside the loop and reused for every row.
                pnx.IsReg(evvitor(), G1_112, ref C1_2, ref C1_3, ref C1_1, ref C1_4, ref C1_5, ref C1_6, ref C1_7);
                Response.Write("<tr bgcolor=#ffffff>");
                Response.Write("<td><li>" + C1_2 + "</td>");
                Response.Write("<td>ver " + C1_3 + ".*</td>");
                // A registered module (C1_4 = "Y") shows no limit, while an unregistered one shows
                // the numeric maximum from C1_1.
                if (C1_4 == "Y")
                {
                    R3 = "已注";
                    Response.Write("<td>不限</td>");
                    Response.Write("<td align=center><font color=red>" + R3 + "</font></td>");
                }
                else
                {
                    Response.Write("<td>" + C1_1 + "</td>");
                    Response.Write("<td align=center>" + R3 + "</td>");
                }
                Response.Write("<td>" + C1_5 + "</td>");
                Response.Write("<td>" + C1_6 + "</td>");
                Response.Write("<td>" + C1_7 + "</td>");
                Response.Write("</tr>");
            }
            Response.Write("</table>");
            Response.Write("</table></center>");
        }
        /// <summary>
        /// Builds the token passed to pnx.IsReg from the current time. sss is "1" and g3 is 1, so
        /// case "1" sets YT to "2", and YY becomes year, month, day, hour and minute joined without
        /// padding, such as "2024315930".
        /// </summary>
        private string evvitor()
        {
            string sss = "1";
            string Y1 = "";
            string Y2 = "";
            string Y3 = "";
            string Y4 = "";
            string Y5 = "";
            string YT = "";
            string YY = "";
            int y1 = 0;
            int y2 = 0;
            int y3 = 0;
            int y4 = 0;
            int y5 = 0;
            int g1 = 3;		//加密的密钥
            int g2 = 30;	//加密的密钥
            int g3 = 1;		//加密的密钥
            if (sss == g3.ToString())
            {
                switch (sss)
                {
                    case "1":
                        int iii = g3 + 1;
                        YT = iii.ToString();
                        break;
                    default:
                        if (YT == "4") return Y1 + "-" + Y2 + "-" + Y3;
                        if (y2 < 10) Y2 = "0" + y2.ToString();
                        if (y3 < 10) Y3 = "0" + y3.ToString();
                        if (y4 < 10) Y4 = "0" + y4.ToString();
                        if (y5 < 10) Y5 = "0" + y5.ToString();
                        if (YT == "1") YY = Y1 + Y2 + Y3;
                        if (YT == "3") YY = Y4 + ":" + Y5;
                        break;
                }
                if (YT == "2")
                {
                    DateTime time = System.DateTime.Now;
                    y1 = time.Year;
                    y2 = time.Month;
                    y3 = time.Day;
                    y4 = time.Hour;
                    y5 = time.Minute;
                    Y1 = y1.ToString();
                    Y2 = y2.ToString();
                    Y3 = y3.ToString();
                    Y4 = y4.ToString();
                    Y5 = y5.ToString();
                    YY = Y1 + Y2 + Y3 + Y4 + Y5;
                }
            }
            sss = YY;
            StringBuilder sb = new StringBuilder(); ;
            // First pass: each character's code plus 3 plus its position is written as decimal,
            // separated by '-'. For the leading '2' (code 50) at position 0 this gives "53".
            for (int i = 0; i < sss.Length; i++)
            {
                sb.Append((sss[i] + g1 + i).ToString()).Append("-");
            }
            sss = sb.ToString();
            sss = sss.TrimEnd('-');
            sb.Length = 0; ;
            // Second pass over the characters of the first result, digits and dashes alike, adding
            // 30 plus the position. "53" becomes 53+30+0 = 83 and 51+30+1 = 82, so the token
            // starts "83-82-".
            for (int i = 0; i < sss.Length; i++)
            {
                sb.Append((sss[i] + g2 + i).ToString()).Append("-");
            }
            sss = sb.ToString();
            sss = sss.TrimEnd('-');
            return sss;
        }
        /// <summary>
        /// Wires the Load handler before the base class raises Init, so Page_Load is attached
        /// before the page lifecycle reaches Load.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// Attaches Page_Load to the page's Load event.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
