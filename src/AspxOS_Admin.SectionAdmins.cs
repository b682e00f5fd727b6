/*
 * Admin-page handlers that manage rows in P_QZ_U8 keyed by account and setting code, list, add and
 * edit section administrators stored in P_QZ_U3, send a test mail, and check whether the logged-in
 * user holds the rights a section code needs. Each handler reads posted values through belrinia
 * and checks login or rights with IsReg, GetPower, User_HY or User_Power. It then either writes
 * the database and calls belrinia.GoTo, or writes HTML straight to Response. D1_7_1 builds the
 * administrator list and hands paging and row output to D1_7_1_SQL or D1_7_1_MDB, chosen by
 * belrinia.SelSQL. The edit links in that list post back to D1_7_2 through the hidden Reg form,
 * carrying the row ID and the right list that D1_7_2 checks again.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        #region - 界面5： 管理员设置 -
        /// <summary>
        /// Saves one setting row in P_QZ_U8 and returns to the D1_6_IP page. A row is matched on
        /// the pair (U1_1, U8_1): if one exists its U8_2 is overwritten, otherwise a new row is
        /// inserted, so repeating the same post updates one row rather than adding another. IsReg
        /// and GetPower("A1","2") run first, before anything is read or written.
        /// </summary>
        void D1_6_8()
        {
            belrinia.IsReg(evvitor());
            GetPower("A1", "2");
            // MaxID holds the U8_ID text returned by GetDB, and an empty string there means no
            // matching row.
            string SQL, MaxID = "";
            string UserName = "", CkValue2 = "", CkValue = "";
            CkValue2 = belrinia.cf("SelID");
            // CkValue is the setting code; only "H5" and "H6" get special handling below, and any
            // other code is saved with an empty UserName and the raw U8_2 text.
            CkValue = belrinia.cf("U8_1");
            CkValue2 = belrinia.cf("U8_2");
            string IPAddress = belrinia.cf("IP");
            DateTime s;
            if (CkValue == "H5")
            {
                //管理员IP
                if (IPAddress != "")
                {
                    UserName = IPAddress;
                }
                else
                {
                    // GoTo is called when no IP was posted; the date work below still runs
                    // afterwards unless GoTo stops the request.
                    belrinia.GoTo("AspxOS_Admin.aspx", "操作失败！");
                }
                s = System.DateTime.Now;
                s = s.AddDays(Convert.ToDouble(CkValue2));
                CkValue2 = s.ToString();
            }

            // H6 uses the same date conversion as H5, but here the empty check is on the day count
            // rather than on the IP, and the key again comes from the posted IP.
            if (CkValue == "H6")
            {
                //遗忘密码是否可用
                if (CkValue2 != "")
                {
                    UserName = IPAddress;
                }
                else
                {
                    belrinia.GoTo("AspxOS_Admin.aspx", "操作失败！");
                }
                s = System.DateTime.Now;
                s = s.AddDays(Convert.ToDouble(CkValue2));
                CkValue2 = s.ToString();
            }
            // This lookup decides between the insert and update branches; text values pass through
            // SqlText before they are placed in the statement.
            SQL = "select U8_ID from P_QZ_U8 where U1_1='" + SqlText(UserName) + "' and U8_1='" + SqlText(CkValue) + "'";
            MaxID = belrinia.GetDB(SQL, "U8_ID");
            if (MaxID == "")
            {
                SQL = "insert into P_QZ_U8(U1_1,U8_1,U8_2) values('" + SqlText(UserName) + "','" + SqlText(CkValue) + "','" + SqlText(CkValue2) + "')";
                belrinia.WriteDB(SQL);
            }
            else
            {
                // MaxID goes into the statement as a bare number because it was read from the
                // U8_ID column of the lookup just made.
                SQL = "update P_QZ_U8 set U8_2='" + SqlText(CkValue2) + "' where U8_ID=" + MaxID;
                belrinia.WriteDB(SQL);
            }
            // User_U8_Ref runs after every write, whether a row was inserted or updated.
            belrinia.User_U8_Ref();
            belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_IP");
        }
        /// <summary>
        /// Deletes the P_QZ_U8 rows whose IDs appear in the posted comma list, then runs the same
        /// refresh and return as D1_6_8.
        /// </summary>
        void D1_6_9()
        { 
            belrinia.IsReg(evvitor());
            GetPower("A1", "2");
            string SQL;
            string CkValue2 = belrinia.cf("SelID");
            // SqlNumber keeps only digits and commas, so a post of "3,7x,9" becomes "in(3,79)";
            // stripping the letter joins its neighbours into one ID.
            SQL = "delete from P_QZ_U8 where U8_ID in(" + SqlNumber(CkValue2) + ")";
            belrinia.WriteDB(SQL);
            belrinia.User_U8_Ref();
            belrinia.GoTo("AspxOS_Admin.aspx?A=D1_6_IP");
        }
        #endregion

        #region - 界面6： -
        /// <summary>
        /// Renders the ordinary-administrator page: a hidden Reg form used by the row links, a
        /// collapsible add form with one checkbox per right, and the paged list of P_QZ_U3 rows for
        /// the current section.
        /// </summary>
        void D1_7_1()
        {

            Banner_Admin();

            belrinia.JsCo();
            belrinia.JsIs();
            // Login is checked through User_HY before anything of the section is read; this page
            // does not call IsReg.
            if (belrinia.User_HY(LoginName, "") != "Y") { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。"); }
            string SQL;
            string U3_1 = belrinia.cf("S1_1");
            string U3_2 = belrinia.cf("MSG");
            string Admin = belrinia.cf("MSG2");
            // S1_1, MSG and MSG2 arrive only on the first post. They are saved with WCK under
            // fixed keys, and later requests without S1_1, such as paging clicks, read the same
            // keys back with GCK. Without this, the section and right list would be lost when
            // moving between pages.
            if (U3_1 != "")
            {
                belrinia.WCK("belrinia.U3_1", U3_1, 0.1);
                belrinia.WCK("belrinia.U3_2", U3_2, 0.1);
                belrinia.WCK("belrinia.Admin", Admin, 0.1);
            }
            else
            {
                U3_1 = belrinia.GCK("belrinia.U3_1");
                U3_2 = belrinia.GCK("belrinia.U3_2");
                Admin = belrinia.GCK("belrinia.Admin");
            }
            // The result of User_Power is kept as a flag. "N" turns the submit button and every
            // row's edit and delete links into alert-only links, and any other value enables them.
            // The name SQL is reused here for that flag.
            SQL = belrinia.User_Power(LoginName, Admin, U3_2);
            belrinia.JsCk();
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：普通管理员设置</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr align=right><td class=ad><a href=javascript:CO('Set_1') ><b>添加新的管理员</b></a></td></tr>");
            // The Reg form is empty when sent. The DelU and ChgU scripts at the end of the page
            // fill in A, ID and Admin and submit it, so its field names must match those scripts.
            Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx'><input type=hidden name=A value=''><input type=hidden name=Admin value=''><input type=hidden name=GoToBack value='D1_7_1'><input type=hidden name=ID value=''></form>");

            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())><tr><td><table width=100% ID=Set_1 style=display:none>");
            Response.Write("<tr><td align=right width=200>管理员的登陆帐号：</td><td><input type=hidden name=U3_1 value='" + HttpUtility.HtmlAttributeEncode(U3_1) + "'><input type=text name=U1_1 value='' maxlength=20 size=30> <input type=checkbox name=All onclick=Sel()>全选 &nbsp;&nbsp;&nbsp;&nbsp;（这个帐号将拥有指定栏目最高权限！）</td></tr>");
            Response.Write("<tr><td bgcolor=#eeeeee height=18 colspan=8 align=center>- = = 分 配 权 限 = = -</td></tr>");
            Response.Write("<tr><td colspan=8>");
            Response.Write("<table bgcolor=#f0f0f0 width=100%>");
            string A1 = "";
            string A2 = "";
            // j counts cells in the current table row. A new <tr> opens when j is 0 and closes
            // after six cells. For example, n = 8 puts rights 1–6 on the first row and leaves 7
            // and 8 on a second row that the loop does not close.
            int j = 0;
            int n = belrinia.GetPowerNum(U3_1);
            for (int i = 1; i <= n; i++)
            {
                if (j + "" == "0") { Response.Write("<tr>"); }
                // A2 receives the display name of right number i, and every checkbox carries i as
                // its value, so the posted U3_2 is the list of checked numbers.
                belrinia.GetPowerName(U3_1, i + "", ref A1, ref A2);
                Response.Write("<td><input type=checkbox name=U3_2 value='" + i + "'>" + A2 + "</td>");
                j++;
                if (j > 5) { Response.Write("</tr>"); j = 0; }
            }
            Response.Write("</table>");
            Response.Write("</td></tr>");

            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");

            if (SQL == "N")
            {
                Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_7_1'><input type=button value=' 确 定 ' onclick=alert('权限不够！')> <br><br></td></tr>");
            }
            else
            {
                Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_7_1'><input type=submit value=' 确 定 '> <br><br></td></tr>");
            }
            Response.Write("</table></td></tr></form></table>");

            // ck() cancels the submit and selects the account box when either CkTxt2 or CkTxt
            // returns 0 for the account text.
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("}");

            // Sel() copies the state of the All box onto every U3_2 checkbox in form L.
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){L.elements[i].checked=L.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=68>--== 普 通 管 理 员 列 表  ==--</td>");
            Response.Write("</tr>");
            Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>身份/权限</td><td>帐号 / IP地址</td><td>手机</td><td>权限/时间</td><td>修改</td><td>删除</td></tr>");

            // SelSQL "0" pages through SQL Server and "1" through an OleDb connection; any other
            // value writes no list rows and no paging bar, but the scripts and closing tags below
            // are still written.
            switch (belrinia.SelSQL())
            {
                case "0":
                    D1_7_1_SQL(U3_1, U3_2, SQL);
                    break;
                case "1":
                    D1_7_1_MDB(U3_1, U3_2, SQL);
                    break;
            }

            Response.Write("<script>");
            // DelU posts the row ID with A set to D1_3_4, and ChgU posts the ID and right list
            // with A set to D1_7_2, which is the edit handler below.
            Response.Write("function DelU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D1_3_4';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("function ChgU(ID,Admin)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D1_7_2';document.Reg.target='_self';document.Reg.Admin.value=Admin;document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("</table>");
            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }
        /// <summary>
        /// Pages through the P_QZ_U3 rows of section U3_1 on SQL Server, newest U3_ID first, twelve
        /// per page. It selects the top N rows, reads past the earlier ones, and writes each
        /// remaining row as a table line. U3_2 is the right list passed on to the edit links, and
        /// Power is the flag from D1_7_1.
        /// </summary>
        void D1_7_1_SQL(string U3_1, string U3_2, string Power)
        {
            string U3_ID, U1_1;
            string GoToBack = "D1_7_1";
            string LastLine = "";
            string A1, A2;
            string CkValue = U3_2;
            string SQL, RSSQL, SqlTable;
            int PageSize = 12;
            int ThisPageNeedValue, ThisPageMaxValue, ThisPageMinValue;
            int MaxID = 0;
            // The count sets MaxID, the total row count for the section, which drives every page
            // bound below.
            RSSQL = "select count(*) as c from P_QZ_U3 where U3_1='" + SqlText(U3_1) + "'";
            SqlTable = " * from P_QZ_U3 where U3_1='" + SqlText(U3_1) + "' order by U3_ID DESC";
            MaxID = Convert.ToInt32(belrinia.GetSqlMax(RSSQL));
            int ThisPage, AllPage;
            string NextPagea = belrinia.ck("NextPage");
            string NextPagen = belrinia.ck("NextPage8");
            // NextPage holds a zero-based page number and NextPage8 a one-based one. When both are
            // present NextPage8 wins because it is applied second.
            if (NextPagea != "")
            {
                ThisPage = Convert.ToInt32(NextPagea); //本页
            }
            else
            {
                ThisPage = 0;
            }
            if (NextPagen != "")
            {
                ThisPage = Convert.ToInt32(NextPagen) - 1;
            }
            // A page past the end is pulled back to MaxID / PageSize. For example, with 30 rows
            // and page 5, 60 >= 30 gives page 30 / 12 = 2.
            if ((ThisPage * PageSize) >= MaxID)
            {
                ThisPage = MaxID / PageSize;
            }
            // A negative page appears when NextPage8 is "0". It is treated as the first page, with
            // ThisPageMaxValue 12 and ThisPageMinValue 0.
            if (ThisPage >= 0)
            {
                ThisPageMaxValue = (ThisPage + 1) * PageSize;
            }
            else
            {
                ThisPageMaxValue = PageSize;
            }
            ThisPageMinValue = ThisPageMaxValue - PageSize;
            // Worked case, 30 rows on page 1: max 24, min 12, need 18, capped to 12, so rows 12–23
            // are shown. On page 2: max 36, min 24, need 6, so max becomes 30 and rows 24–29 are
            // shown.
            ThisPageNeedValue = MaxID - ThisPageMinValue;
            // Integer division rounds down, so 30 rows give AllPage 2 for pages 0–2. An int never
            // prints a dot, so the check on the next line leaves AllPage unchanged.
            AllPage = MaxID / PageSize;

            if (AllPage.ToString().IndexOf(".") > 0) { AllPage++; }

            if (ThisPageNeedValue > PageSize) { ThisPageNeedValue = PageSize; }
            if (ThisPageNeedValue <= PageSize) { ThisPageMaxValue = ThisPageMinValue + ThisPageNeedValue; }
            // With PageEnd set to "Y", the window is the last twelve rows ending at MaxID, and
            // ThisPage is set to AllPage.
            if (belrinia.ck("PageEnd") == "Y")
            {
                ThisPageMaxValue = MaxID;
                ThisPageMinValue = ThisPageMaxValue - PageSize;
                ThisPage = AllPage;
            }

            // The floor of 1 keeps the statement from becoming "top 0" when the section has no
            // rows. With MaxID 0, the read loop then runs once and finds nothing.
            if (ThisPageMaxValue < 1) { ThisPageMaxValue = 1; }
            // SqlTable starts with a space, so the number and the column list join into a valid
            // "select top 24 * from ..." text.
            SQL = "select top " + ThisPageMaxValue + "" + SqlTable;

            SqlConnection myConn = new SqlConnection(belrinia.MySQL());
            myConn.Open();
            SqlCommand myCmd = new SqlCommand(SQL, myConn);
            SqlDataReader myReader = myCmd.ExecuteReader();

            // The result of Read is ignored while skipping; when fewer rows come back than
            // ThisPageMinValue, later Read calls simply return false.
            for (int i = 0; i < ThisPageMinValue; i++)
            {
                myReader.Read();
            }
            for (int k = ThisPageMinValue; k < ThisPageMaxValue; k++)
            {
                // The Read check ends output quietly if the reader runs out before
                // ThisPageMaxValue.
                if (myReader.Read())
                {
                    U3_ID = myReader["U3_ID"].ToString();
                    U1_1 = myReader["U1_1"].ToString();

                    // U3_1 and U3_2 are overwritten per row with that row's section and right
                    // list, so GetPowerName works on the row's own values. CkValue keeps the list
                    // passed in, and that list is what the edit link sends.
                    U3_1 = myReader["U3_1"].ToString();
                    U3_2 = myReader["U3_2"].ToString();
                    A1 = "";
                    A2 = "";
                    // A1 and A2 are reset before each call so that one row's names cannot carry
                    // into the next row.
                    belrinia.GetPowerName(U3_1, U3_2, ref A1, ref A2);

                    Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                    Response.Write("<td>" + A1 + "</td>");
                    Response.Write("<td>" + HttpUtility.HtmlEncode(U1_1) + "</td>");
                    Response.Write("<td>" + LastLine + "</td>");
                    Response.Write("<td align=left>" + A2 + "</td>");
                    if (Power == "N")
                    {
                        Response.Write("<td><a href=javascript:alert('权限不够！') >修改</a></td>");
                        Response.Write("<td><a href=javascript:alert('权限不够！') >删除</a></td>");
                    }
                    else
                    {
                        // The right list is JavaScript-string encoded, then URI-escaped, because
                        // it sits inside a javascript: href. The row ID is taken from the U3_ID
                        // column and written without encoding.
                        Response.Write("<td><a href=javascript:ChgU('" + U3_ID + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(CkValue)) + "') >修改</a></td>");
                        // IS is asked to run DelU with this row's ID, together with a confirmation
                        // message.
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + U3_ID + "\")','真的要删除吗？') >删除</a></td>");
                    }
                    Response.Write("</tr>");
                }
            }
            // The connection is closed after the loop, and the reader is left to that close. An
            // exception above would skip this line, since there is no try block.
            myConn.Close();

            // The paging bar receives the same MaxID, PageSize, AllPage and ThisPage used here,
            // with D1_7_1 as the page to return to.
            Response.Write(belrinia.PageEnd("", "", MaxID, PageSize, AllPage, ThisPage, GoToBack));
        }
        /// <summary>
        /// Same paging and row output as D1_7_1_SQL, but the count goes through GetMdbMax and the
        /// rows are read over OleDb with belrinia.MyMDB. Any change to the paging arithmetic has to
        /// be made in both methods.
        /// </summary>
        void D1_7_1_MDB(string U3_1, string U3_2, string Power)
        {
            string U3_ID, U1_1;
            string GoToBack = "D1_7_1";
            string LastLine = "";
            string A1, A2;
            string CkValue = U3_2;
            string SQL, RSSQL, SqlTable;
            int PageSize = 12;
            int ThisPageNeedValue, ThisPageMaxValue, ThisPageMinValue;
            int MaxID = 0;
            RSSQL = "select count(*) as c from P_QZ_U3 where U3_1='" + SqlText(U3_1) + "'";
            SqlTable = " * from P_QZ_U3 where U3_1='" + SqlText(U3_1) + "' order by U3_ID DESC";
            // MaxID comes from GetMdbMax here, and the rest of the bounds below follow the SQL
            // Server trace step for step.
            MaxID = Convert.ToInt32(belrinia.GetMdbMax(RSSQL));
            int ThisPage, AllPage;
            string NextPagea = belrinia.ck("NextPage");
            string NextPagen = belrinia.ck("NextPage8");
            if (NextPagea != "")
            {
                ThisPage = Convert.ToInt32(NextPagea); //本页
            }
            else
            {
                ThisPage = 0;
            }
            if (NextPagen != "")
            {
                ThisPage = Convert.ToInt32(NextPagen) - 1;
            }
            if ((ThisPage * PageSize) >= MaxID)
            {
                ThisPage = MaxID / PageSize;
            }
            if (ThisPage >= 0)
            {
                ThisPageMaxValue = (ThisPage + 1) * PageSize;
            }
            else
            {
                ThisPageMaxValue = PageSize;
            }
            ThisPageMinValue = ThisPageMaxValue - PageSize;
            ThisPageNeedValue = MaxID - ThisPageMinValue;
            AllPage = MaxID / PageSize;

            if (AllPage.ToString().IndexOf(".") > 0) { AllPage++; }

            if (ThisPageNeedValue > PageSize) { ThisPageNeedValue = PageSize; }
            if (ThisPageNeedValue <= PageSize) { ThisPageMaxValue = ThisPageMinValue + ThisPageNeedValue; }
            if (belrinia.ck("PageEnd") == "Y")
            {
                ThisPageMaxValue = MaxID;
                ThisPageMinValue = ThisPageMaxValue - PageSize;
                ThisPage = AllPage;
            }

            if (ThisPageMaxValue < 1) { ThisPageMaxValue = 1; }
            // The same "top N then skip" approach as the SQL Server version, so the database
            // returns every row up to the end of the page being shown.
            SQL = "select top " + ThisPageMaxValue + "" + SqlTable;

            OleDbConnection myConn = new OleDbConnection(belrinia.MyMDB());
            myConn.Open();
            OleDbCommand myCmd = new OleDbCommand(SQL, myConn);
            OleDbDataReader myReader = myCmd.ExecuteReader();

            // Rows before the page start are read and dropped one at a time.
            for (int i = 0; i < ThisPageMinValue; i++)
            {
                myReader.Read();
            }
            for (int k = ThisPageMinValue; k < ThisPageMaxValue; k++)
            {
                if (myReader.Read())
                {
                    U3_ID = myReader["U3_ID"].ToString();
                    U1_1 = myReader["U1_1"].ToString();

                    U3_1 = myReader["U3_1"].ToString();
                    U3_2 = myReader["U3_2"].ToString();
                    A1 = "";
                    A2 = "";
                    belrinia.GetPowerName(U3_1, U3_2, ref A1, ref A2);

                    Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                    Response.Write("<td>" + A1 + "</td>");
                    Response.Write("<td>" + HttpUtility.HtmlEncode(U1_1) + "</td>");
                    Response.Write("<td>" + LastLine + "</td>");
                    Response.Write("<td align=left>" + A2 + "</td>");
                    if (Power == "N")
                    {
                        Response.Write("<td><a href=javascript:alert('权限不够！') >修改</a></td>");
                        Response.Write("<td><a href=javascript:alert('权限不够！') >删除</a></td>");
                    }
                    else
                    {
                        Response.Write("<td><a href=javascript:ChgU('" + U3_ID + "','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(CkValue)) + "') >修改</a></td>");
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + U3_ID + "\")','真的要删除吗？') >删除</a></td>");
                    }
                    Response.Write("</tr>");
                }
            }
            // As in the SQL Server version, the connection is closed only on the normal path.
            myConn.Close();

            Response.Write(belrinia.PageEnd("", "", MaxID, PageSize, AllPage, ThisPage, GoToBack));
        }
        /// <summary>
        /// Shows the edit form for one administrator row. It first checks that the posted Admin
        /// value is one of the rights the current user may manage, then loads the row and pre-ticks
        /// its rights with an inline script.
        /// </summary>
        void D1_7_2()
        {
            // The right list saved by D1_7_1 is used only if User_Power grants it to this user.
            // Otherwise CkValue is empty and the request is sent away.
            string CkValue = belrinia.User_Power(LoginName, belrinia.GCK("belrinia.Admin"), belrinia.GCK("belrinia.U3_2")) == "Y" ? belrinia.GCK("belrinia.U3_2") : "";
            string U3_2;
            int JsThisPower = 0;
            string U3_1;
            string U3_ID = belrinia.cf("ID");
            U3_2 = belrinia.cf("Admin");
            if (belrinia.User_HY(LoginName, "") != "Y") { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。"); }
            string A1, A2;
            string[] ls;
            int i;
            string[] arrSql;
            int l;
            string RsSql;
            int m, n, j;
            // The posted Admin value must equal one entry of the comma list exactly. For example,
            // with "2,5", "5" passes and "25" fails, and JsThisPower counts the matches.
            if (CkValue == "") { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); } else { ls = CkValue.Split(','); for (i = 0; i < ls.Length; i++) { if (U3_2 == ls[i].ToString()) { JsThisPower++; } } }
            if (JsThisPower < 1)
            {
                belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
            }
            // IsReg and the banner run only after the rights check, so a refused request writes no
            // page chrome here.
            belrinia.IsReg(evvitor());
            Banner_Admin();

            belrinia.JsCk();
            belrinia.JsIs();
            // All four slots start as "" so that, when no ID is posted, the account, section and
            // right list render empty instead of null. Only the first three slots are filled from
            // U1_1, U3_1 and U3_2.
            arrSql = new string[4];
            for (l = 0; l < 4; l++) { arrSql[l] = ""; }
            if (U3_ID != "")
            {
                RsSql = "select * from P_QZ_U3 where U3_ID=" + SqlNumber(U3_ID);
                belrinia.GetDB2(RsSql, "U1_1,U3_1,U3_2", ref arrSql);


            }
            string U1_1 = arrSql[0].ToString();
            U3_1 = arrSql[1].ToString();
            // U3_2 now holds the row's stored right list, replacing the posted Admin value. Sel2
            // later uses it to tick boxes.
            U3_2 = arrSql[2].ToString();

            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：修改管理员</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");

            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");

            Response.Write("<tr><td><table width=100%>");
            Response.Write("<tr><td align=right width=100>管理员登陆帐号：</td><td><input type=hidden name=U3_1 value='" + HttpUtility.HtmlAttributeEncode(U3_1) + "'><input type=text name=U1_1 value='" + HttpUtility.HtmlAttributeEncode(U1_1) + "' maxlength=20 size=30><input type=checkbox name=All onclick=Sel()>全选 </td></tr>");
            Response.Write("<tr><td colspan=8>");
            Response.Write("<table bgcolor=#f0f0f0 width=100%>");
            A1 = "";
            A2 = "";
            j = 0;
            // The checkbox grid is built the same way as in D1_7_1, from the row's own section, so
            // its values match the numbers stored in U3_2.
            n = belrinia.GetPowerNum(U3_1);
            for (m = 1; m <= n; m++)
            {
                if (j + "" == "0") { Response.Write("<tr>"); }
                belrinia.GetPowerName(U3_1, m + "", ref A1, ref A2);
                Response.Write("<td><input type=checkbox name=U3_2 value='" + m + "'>" + A2 + "</td>");
                j++;
                if (j > 5) { Response.Write("</tr>"); j = 0; }
            }

            Response.Write("</table>");
            Response.Write("</td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            // The form posts with A set to D1_3_2 and GoToBack set to D1_7_1, the same action as
            // the add form.
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_7_1'><input type=submit value=' 修 改 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form></table>");

            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("}");

            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){L.elements[i].checked=L.All.checked}}");
            Response.Write("}");



            Response.Write("function Sel2()");
            Response.Write("{");
            // Sel2 splits the stored right list on commas and ticks each U3_2 checkbox whose value
            // equals one entry. For example, "1,4" ticks rights 1 and 4. The list is inserted into
            // the script as written, without encoding.
            Response.Write("n=L.elements.length;U3_2='" + U3_2 + "';T=U3_2.split(',');");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){a=L.elements[i].value;for(j=0;j<T.length;j++){if(T[j]==a){L.elements[i].checked=true}}}}");
            Response.Write("}");
            // Sel2 is called at once, so the boxes are ticked when the script runs after the form
            // above has been written.
            Response.Write("Sel2();");

            Response.Write("</script>");
        }
        #endregion


        #region - 界面7： BELRINIA.ASP TEST -
        /// <summary>
        /// Sends a test mail with the posted server settings and returns to D1_2 with a message
        /// that says whether SendMail returned "Y".
        /// </summary>
        void D1_8()
        {
            string EMail = belrinia.cf("EMail");
            string TestMsg = "";
            string Server, Account, Pwd, Suffix, Com;
            string MailBody, MailSubject, From;
            //获取信息
            string MSG1 = belrinia.cf("S1_2");
            // S1_2 must have at least five comma-separated parts: server, account, password,
            // suffix and one more value. With fewer parts the indexing below throws
            // IndexOutOfRangeException.
            string[] cks = MSG1.Split(',');
            Server = cks[0];
            Account = cks[1];
            Pwd = cks[2];
            Suffix = cks[3];
            Com = cks[4];
            // The sender address is the account joined to the suffix with nothing between them, so
            // the suffix has to carry its own separator.
            From = Account + Suffix;
            MailSubject = "测试邮件服务器的设置";
            MailBody = "OK！已设置正确！";
            // The test address is kept in the session under TestSend, and it is written before the
            // send, whatever its outcome.
            Session["TestSend"] = EMail;
            //调用发送邮件
            if (belrinia.SendMail(EMail, MailSubject, MailBody, Server, Account, Pwd, Suffix, Com, From) == "Y")
            {
                TestMsg = "邮件服务器设置正确，邮件发送成功！";
            }
            else
            {
                TestMsg = "邮件服务器设置错误，请检查：邮箱服务器、邮箱、邮箱密码是否都填写正确！邮件发送不成功！";
            }
            belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", TestMsg);
        }
        #endregion
        /// <summary>
        /// Checks a section code against groups of codes, each with the rights that allow it, and
        /// calls GoTo with a refusal when none of a group's rights are held. Each group is tested
        /// on its own, so a code in several groups has to pass all of them. For example, "6" needs
        /// a right from the second group and also from the general-information group.
        /// </summary>
        void GetD2_1_Power(string S1_1)
        {
            if (belrinia.User_HY(LoginName, "") != "Y") { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。"); }
            // IsIN is called with the code and a comma list; this first group needs right 1 in A0.
            string MSG = "0,3,7,9,9_1,9_2,9_20,9_22,10_4";
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                if (belrinia.User_Power(LoginName, "A0", "1") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            MSG = "1,4,5,6,10_8_2";
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                // Either A1 right 2 or A2 right 8 lets codes 1, 4, 5, 6 and 10_8_2 through.
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "8") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }

            MSG = "9_3,9_4";
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "3") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            // The codes 9_5, 9_6 and 9_7 each accept A1 right 2, or a different A2 right: 5, 4 and
            // 6 in that order.
            if (S1_1 == "9_5")
            {
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "5") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            if (S1_1 == "9_6")
            {
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "4") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            if (S1_1 == "9_7")
            {
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "6") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            //普通信息管理
            MSG = "9_8,9_9,9_10,9_11,9_12,9_13,9_14,9_15,9_16,9_17,9_18,9_19,9_21,9_23,9_24,9_25,9_26,9_27,9_28,9_29,6,9_31,9_32" +
            ",10_1,10_2,10_3";
            // The general-information group, which also holds 9_21 and 6, accepts A1 right 4 or A4
            // right 4.
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                if (belrinia.User_Power(LoginName, "A1", "4") == "N" && belrinia.User_Power(LoginName, "A4", "4") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            //留言中心
            if (S1_1 == "8")
            {
                if (belrinia.User_Power(LoginName, "A1", "3") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            //调查管理
            MSG = "12_8,12_9";
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                if (belrinia.User_Power(LoginName, "A1", "4") == "N" && belrinia.User_Power(LoginName, "A4", "4") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            //网站描述
            MSG = "9_33,8";
            // Code 8 is also checked in this group after the guestbook check above. A user with A1
            // right 3 alone passes the guestbook check but still needs one of these five rights.
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "7") == "N" && belrinia.User_Power(LoginName, "A1", "4") == "N" && belrinia.User_Power(LoginName, "A4", "6") == "N"
                    && belrinia.User_Power(LoginName, "A3", "2") == "N"
                    )
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            //文件管理
            MSG = "10_5,10_6";
            if (belrinia.IsIN(S1_1, MSG) == "Y")
            {
                if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A9", "3") == "N" && belrinia.User_Power(LoginName, "A9", "4") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }
            //皮肤中心
            if (S1_1 == "9_21")
            {
                if (belrinia.User_Power(LoginName, "A11", "1") == "N")
                {
                    belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
                }
            }

        }
        /// <summary>
        /// Keeps only the digits and commas of Value, in order, and returns "" for null. For
        /// example, "12, 7;8" becomes "12,78". The result is meant for numeric ID lists placed in
        /// SQL text, as in D1_6_9 and D1_7_2.
        /// </summary>
        string SqlNumber(string Value)
        {
            if (Value == null) { return ""; }
            string Str = "";
            foreach (char c in Value)
            {
                if ((c >= '0' && c <= '9') || c == ',') { Str += c; }
            }
            return Str;
        }
    }
}
