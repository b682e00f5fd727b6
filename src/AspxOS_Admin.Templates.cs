/*
 * Admin handlers for two kinds of stored settings: keyed values in P_QZ_S1, where each key has a
 * text row plus a companion "_1" flag row, and templates in P_QZ_MB grouped by M1_1 and M1_2.
 * Display methods write HTML forms straight to Response. Each form posts back to AspxOS_Admin.aspx
 * with a hidden A field that names the saving handler, such as D2_1_2, D2_1_5, D2_1_6 or D2_1_7.
 * Before reading or writing, handlers run Get_D2_1_0_Power or Get_D2_1_4_Power, which call
 * pnx.GoTo when the login check or a power pair fails. After each write the matching Application
 * entry is set to null under Application.Lock, and template handlers then redirect to the D2_1_4
 * list for the same M1_1 and M1_2.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using AspxOS_Tools;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {

        /// <summary> 权限鉴别 </summary>
        private void Get_D2_1_0_Power(string S1_1)
        {
            // Every setting key needs a logged-in user: pnx.User_HY must report "Y" for LoginName,
            // otherwise the user is sent to D1_2 with a not-logged-in message.
            if ((pnx.User_HY(LoginName, "") != "Y"))
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。");
            };

            string IN_String;

            // Whitelist of editable keys: 10_1 to 10_8, 11_1 to 11_7 and 12_1 to 12_7. Any other
            // S1_1, including an empty one, gets the insufficient-permission redirect.
            IN_String = "10_1,10_2,10_3,10_4,10_5,10_6,10_7,10_8,11_1,11_2,11_3,11_4,11_5,11_6,11_7,12_1,12_2,12_3,12_4,12_5,12_6,12_7";
            if ((pnx.IsIN(S1_1, IN_String) != "Y"))
            { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            // Key 10_8, the avatar setting that D2_1_3 edits, needs power A1/2 or A2/8; either one
            // is enough.
            IN_String = "10_8";
            if ((pnx.IsIN(S1_1, IN_String) == "Y"))
            { if ((pnx.User_Power(LoginName, "A1", "2") == "N") && (pnx.User_Power(LoginName, "A2", "8") == "N")) { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); } }

            // The other 10_x keys and every 11_x and 12_x key need A1/2 or A2/1. 10_8 is absent
            // from this list, so only the rule above applies to it.
            IN_String = "10_1,10_2,10_3,10_4,10_5,10_6,10_7,11_1,11_2,11_3,11_4,11_5,11_6,11_7,12_1,12_2,12_3,12_4,12_5,12_6,12_7";
            if ((pnx.IsIN(S1_1, IN_String) == "Y"))
            {
                if ((pnx.User_Power(LoginName, "A1", "2") == "N") && (pnx.User_Power(LoginName, "A2", "1") == "N"))
                { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }
            }

            // 11_x keys must also pass A1/3 or A3/1 on top of the previous check, so S1_1 = "11_3"
            // needs (A1/2 or A2/1) and (A1/3 or A3/1).
            IN_String = "11_1,11_2,11_3,11_4,11_5,11_6,11_7";
            if ((pnx.IsIN(S1_1, IN_String) == "Y"))
            { if ((pnx.User_Power(LoginName, "A1", "3") == "N") && (pnx.User_Power(LoginName, "A3", "1") == "N")) { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); } }

            // Same layering for 12_x keys, with A1/4 or A4/1 added to the A1/2 or A2/1
            // requirement.
            IN_String = "12_1,12_2,12_3,12_4,12_5,12_6,12_7";
            if ((pnx.IsIN(S1_1, IN_String) == "Y"))
            { if ((pnx.User_Power(LoginName, "A1", "4") == "N") && (pnx.User_Power(LoginName, "A4", "1") == "N")) { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); } }


        }

        /// <summary>
        /// Shows the editor for one setting key and posts it to D2_1_2, which stores both the text
        /// and the play flag.
        /// </summary>
        private void D2_1_0()
        {
            Banner_Admin(); 
            String SQLString, SQLString2;

            String Get_Text1 = ""; String Get_Text2 = ""; string S1_1,MSG;

            // S1_1 selects the setting; MSG is only echoed in the header bar.
            S1_1 = pnx.cf("S1_1");
            MSG = pnx.cf("MSG");
            // The permission check runs before either query, so an unlisted key never reaches the
            // SQL below.
            Get_D2_1_0_Power(S1_1);

            // A setting is split over two rows: S1_1 holds the text, and S1_1 + "_1" holds the Y
            // flag behind the play checkbox.
            SQLString = "select S1_2 from P_QZ_S1 where S1_1='" + S1_1 + "'";
            SQLString2 = "select S1_2 from P_QZ_S1 where S1_1='" + S1_1 + "_1'";

            
            Get_Text1 = pnx.GetDB(SQLString, "S1_2");
            Get_Text2 = pnx.GetDB(SQLString2, "S1_2");

            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + MSG + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");

            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");

           Response.Write("<tr><td><table width=100%>");
           // Replace("Y", "checked") turns a stored "Y" into the checked attribute; an empty or
           // other value leaves the box unchecked. The hidden PlayCode carries S1_1 + "_1", which
           // D2_1_2 compares with S1_1 before writing.
           Response.Write("<tr><td align=right>&nbsp;&nbsp;&nbsp;&nbsp;代码内容："+
               "<br>播放<input type=hidden name=PlayCode value='" + S1_1 + "_1'>"+
               "<input type=checkbox name=PlaySel value='Y' " + Get_Text2.Replace("Y", "checked")+">： "+
               "</td><td><input type=hidden name=S1_1 value='" + S1_1 + "'>"+
               "<textarea cols=88 rows=28 name=S1_2>" + Get_Text1 + "</textarea><br>支持HTML语法" +
               "</td></tr>");
           Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
           // The hidden A value routes the submit to D2_1_2.
           Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_1_2'><input type=submit value=' 确 定 '> <br><br></td></tr>");

           Response.Write("</table></td></tr></form></table>");
        }



        /// <summary>
        /// Saves only the text row of a setting, with trailing commas trimmed from S1_2 (for
        /// example "a,b,," becomes "a,b").
        /// </summary>
        private void D2_1_1()
        {
            pnx.IsReg(evvitor());
            String SQLString;
            String S1_1;
            String S1_2;

            S1_1 = pnx.cf("S1_1");
            S1_2 = pnx.cfw("S1_2");
            S1_2 = S1_2.TrimEnd(',');

            // An empty key is turned away with a failure message before any permission check or
            // write.
            if (S1_1 == "") { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "设置失败！"); return; }

            GetD2_1_Power(S1_1); 

            SQLString = "select S1_ID from P_QZ_S1 where S1_1='" + S1_1 + "'";

            // Upsert pattern: pnx.CkDB reports "Y" when a row for the key exists, and the value is
            // then updated; otherwise a row is inserted, so repeated saves keep one row per key.
            if (pnx.CkDB(SQLString) == "Y")
            { String[] A = { "update P_QZ_S1 set S1_2='",S1_2,"' where S1_1='",S1_1,"'" }; SQLString = String.Concat(A); pnx.WriteDB(SQLString); }
            else
            { String[] A = { "insert into P_QZ_S1(S1_1,S1_2) values('",S1_1,"','",S1_2,"')" }; SQLString = String.Concat(A); pnx.WriteDB(SQLString); }

            

            // Nulling the Application entry makes the next read of this setting come from the
            // database. Lock and UnLock keep other requests out of Application state during the
            // change.
            Application.Lock();
            Application["Set_S1_2_" + S1_1] = null;
            Application.UnLock();

            

            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2");
        }

        /// <summary> 头像增加播放功能 </summary>
        private void D2_1_2()
        {
            // Handles the forms from D2_1_0 and D2_1_3 by writing the text row and the "_1" flag
            // row of one key.
            pnx.IsReg(evvitor());
            String SQLString;
            String S1_1;
            String S1_2;

            string PlayCode; string PlaySel;

            S1_1 = pnx.cf("S1_1");
            S1_2 = pnx.cfw("S1_2");
            PlayCode = pnx.cfw("PlayCode");
            // Browsers do not post an unchecked box, so PlaySel then holds whatever pnx.cf yields
            // for an absent field, and that value is stored as the flag.
            PlaySel = pnx.cf("PlaySel");

            if (S1_1 == "") { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "设置失败！"); return; }

            Get_D2_1_0_Power(S1_1); 
            // PlayCode comes from the form, so it must equal S1_1 + "_1" exactly. This keeps the
            // second write on the companion row of the key that passed Get_D2_1_0_Power.
            if (PlayCode != S1_1 + "_1") { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            // Same exists-then-update-or-insert step as D2_1_1, for the text row.
            SQLString = "select S1_ID from P_QZ_S1 where S1_1='" + S1_1 + "'";
            string[] A;
            if (pnx.CkDB(SQLString) == "Y")
            { A = new string[] { "update P_QZ_S1 set S1_2='", S1_2, "' where S1_1='", S1_1, "'" }; SQLString = String.Concat(A); pnx.WriteDB(SQLString); }
            else
            { A = new string[] { "insert into P_QZ_S1(S1_1,S1_2) values('", S1_1, "','", S1_2, "')" }; SQLString = String.Concat(A); pnx.WriteDB(SQLString); }



            // Second upsert, for the flag row; key "10_8" stores PlaySel under "10_8_1".
            SQLString = "select S1_ID from P_QZ_S1 where S1_1='" + PlayCode + "'";
            if (pnx.CkDB(SQLString) == "Y")
            { A = new string[] { "update P_QZ_S1 set S1_2='", PlaySel, "' where S1_1='", PlayCode, "'" }; SQLString = String.Concat(A); pnx.WriteDB(SQLString); }
            else
            { A = new string[] { "insert into P_QZ_S1(S1_1,S1_2) values('", PlayCode ,"','", PlaySel ,"')" }; SQLString = String.Concat(A); pnx.WriteDB(SQLString); }



            // Both cached entries are dropped, the text one and the "_1" flag one, because both
            // rows may have changed.
            Application.Lock();
            Application["Set_S1_2_" + S1_1] = null;
            Application["Set_S1_2_" + S1_1 + "_1"] = null;
            Application.UnLock();



            pnx.GoTo("AspxOS_Admin.aspx?A=D1_2");
        }



        /// <summary> 头像设置 </summary>
        private void D2_1_3()
        {
            // Avatar settings page; it renders key 10_8 as a width field with a review checkbox
            // and posts to D2_1_2.
            Banner_Admin();
            if ((pnx.User_HY(LoginName, "") != "Y"))
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。");
            };

            // Same power rule that Get_D2_1_0_Power applies to key 10_8: A1/2 or A2/8.
            if ((pnx.User_Power(LoginName, "A1", "2") == "N") && (pnx.User_Power(LoginName, "A2", "8") == "N"))
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");

            string SQLString; string SQLString2;

            string Get_Text1 = ""; string Get_Text2 = "";
            string S1_1; string MSG; string HuiJi = "";

            S1_1 = pnx.cf("S1_1");
            MSG = pnx.cf("MSG");
            SQLString = "select S1_2 from P_QZ_S1 where S1_1='" + S1_1 + "'";
            SQLString2 = "select S1_2 from P_QZ_S1 where S1_1='" + S1_1 + "_1'";


            Get_Text1 = pnx.GetDB(SQLString, "S1_2");
            Get_Text2 = pnx.GetDB(SQLString2, "S1_2");

            // Only "10_8" builds form rows. For any other S1_1, HuiJi stays empty and the form has
            // no S1_1 field, so a submit reaches D2_1_2 with an empty key and is rejected there.
            switch (S1_1)
            {
                case "10_8":
                    MSG = "会员的头像上传参数";
                    // The value row holds the maximum avatar width, limited to three characters by
                    // maxlength, and the "_1" row holds the review flag. The hidden S1_1 and
                    // PlayCode fields match what D2_1_2 checks.
                    HuiJi = "<tr><td align=right>头像所允许的最大宽度 ( 默认值：150 )：" +
                        "<br>需要审核<input type=hidden name=PlayCode value='" + S1_1 + "_1'>" +
                        "<input type=checkbox name=PlaySel value='Y' " + Get_Text2.Replace("Y", "checked") + ">： " +
                        "</td><td><input type=hidden name=S1_1 value='" + S1_1 + "'>" +
                        "<input maxlength=3 name=S1_2 value='" + Get_Text1 + "' onKeyPress=isnum()> （ 超过这个值系统会自动进行图片的缩小处理 ）"+
                        "<br>审核：指会员每次上传头像后需要后台审核通过后才能生效使用。"+
                        "</td></tr>";
                    break;
            }

            pnx.JsCk();
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + MSG + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");

            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");

            Response.Write("<tr><td><table width=100%>");


            Response.Write(HuiJi);


            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            // Posts to D2_1_2 like D2_1_0, so Get_D2_1_0_Power runs again for key 10_8 when
            // saving.
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_1_2'><input type=submit value=' 确 定 '> <br><br></td></tr>");

            Response.Write("</table></td></tr></form></table>");
        }



        /// <summary> 验证功能 </summary>
        private void Get_D2_1_4_Power(string M1_1)
        {
            // Login is required before any group rule is looked at.
            if ((pnx.User_HY(LoginName, "") != "Y"))
            {
                pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。");
            }

            if ((M1_1 == "U") && (pnx.User_Power(LoginName, "A1", "2") == "N") && (pnx.User_Power(LoginName, "A2", "7") == "N"))
            { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            if ((M1_1 == "B") && (pnx.User_Power(LoginName, "A1", "4") == "N") && (pnx.User_Power(LoginName, "A4", "6") == "N"))
            { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            if ((M1_1 == "I") && (pnx.User_Power(LoginName, "A3", "1") == "N") && (pnx.User_Power(LoginName, "A3", "2") == "N"))
            { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            if ((M1_1 == "F") && (pnx.User_Power(LoginName, "A11", "3") == "N"))
            { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            if ((M1_1 == "D") && (pnx.User_Power(LoginName, "A9", "5") == "N"))
            { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

        }
        /// <summary> 模板编辑 </summary>
        private void D2_1_4()
        {

            // Template page for one group and subgroup: an add form prefilled from the enabled
            // template, then the paged list of all templates in that group.
            Banner_Admin(); 
            String SQLString;
            String Get_Text1 = "";
            String Get_Text2 = "";
            String Get_Text3 = "";
            String Get_Text4 = "";
            String[] Get_Text = new String[3];
            int i;

            for (i = 0; i < 3; i++)
            {
                Get_Text[i] = "";
            }

            String M1_1;
            String M1_2;
            // Group and subgroup arrive as S1_1 and MSG, the same names that D2_1_5, D2_1_6 and
            // D2_1_7 put in their redirect back here.
            M1_1 = pnx.ckw("S1_1");
            M1_2 = pnx.ckw("MSG");
            Get_D2_1_4_Power(M1_1);

            {
                // Loads the enabled template (M1_4='Y') of this group and subgroup; its
                // description and code prefill the add form.
                string[] A = {
                                 "select M1_3,M1_4,M1_5 from P_QZ_MB where M1_1='",
                                 M1_1,
                                 "' and M1_2='",
                                 M1_2,
                                 "' and M1_4='Y'",
                             };
                SQLString = String.Concat(A);
            }
            // pnx.GetDB2 fills Get_Text in field-list order, so index 0 is M1_3, index 1 is M1_4
            // and index 2 is M1_5.
            pnx.GetDB2(SQLString, "M1_3,M1_4,M1_5", ref Get_Text);
            Get_Text1 = Get_Text[0];
            Get_Text2 = Get_Text[1];
            Get_Text3 = pnx.strGL(Get_Text[2].ToString());
            // pnx.GetMB(M1_1, M1_2) supplies the label shown in the header and beside the
            // description field.
            Get_Text4 = pnx.GetMB(M1_1, M1_2);


            // Default description used when no enabled template exists.
            if (Get_Text1 == "") { Get_Text1 = "模板1"; }

            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();

            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + Get_Text4 + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            /* 添加新模板 */
            Response.Write("<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加新模板</b></a></td></tr>");
            {
                // The hidden Reg form is what the DelU, ChgU, UseM and ListU script functions
                // below submit. Each function sets A and ID, and M1_1 and M1_2 go along so the
                // handlers can redirect back to this list.
                string[] A = { "<form name=Reg method=post action='AspxOS_Admin.aspx'>", "<input type=hidden name=A value=''>", "<input type=hidden name=ID value=''>", "<input type=hidden name=M1_1 value='", M1_1, "'><input type=hidden name=M1_2 value='", M1_2, "'></form>" };
                Response.Write(String.Concat(A));
            }
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
            // The add form starts hidden and is shown through the CO('Set_1') link above.
            Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
            {
                // M1_4 is fixed to 'N', so D2_1_6 stores each new template as not enabled.
                string[] A = { "<tr><td align=right width=100>简要说明：</td>", "<td><input type=hidden name=M1_1 value='", M1_1, "'><input type=hidden name=M1_2 value='", M1_2, "'><input type=hidden name=M1_4 value='N'><input type=text name=M1_3 value='", Get_Text1, "' maxlength=20 size=50> ( ", Get_Text4, " )</td></tr>" };
                Response.Write(String.Concat(A));
            }
            Response.Write("<tr><td align=right>模板代码：</td>");
            {
                string[] A = { "<td><textarea cols=108 rows=28 name=M1_5>", Get_Text3, "</textarea> </td></tr>" };
                Response.Write(String.Concat(A));
            }
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            Response.Write("<tr><td align=center colspan=8><input type=hidden name=A value='D2_1_6'><input type=submit value=' 添 加 '> <br><br></td></tr>");

            Response.Write("</table></td></tr></form></table>");


            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=68>--== 模 板 列 表  ==--</td>");
            Response.Write("</tr>");
            Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>编号</td><td>模板名称</td><td>模板说明</td><td>启用</td><td>修改</td><td>删除</td></tr>");


            // pnx.SelSQL chooses the list renderer: "0" reads through SqlClient and "1" through
            // OleDb. Any other value writes no rows.
            switch (pnx.SelSQL())
            {
                case "0":
                    D2_1_5_SQL(M1_1, M1_2);
                    break;
                case "1":
                    D2_1_5_MDB(M1_1, M1_2);
                    break;
            }
            // Row links call these functions: DelU posts D2_1_7, ChgU posts D2_1_8, UseM posts
            // D2_1_9, and ListU posts D2_1_10 into the window or frame named List.
            Response.Write("<script>");
            Response.Write("function DelU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D2_1_7';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");

            Response.Write("function ChgU(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D2_1_8';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");

            Response.Write("function UseM(ID)");
            Response.Write("{");
            Response.Write("document.Reg.A.value='D2_1_9';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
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
        /// Writes one page of the template list for a group and subgroup from SQL Server, then the
        /// pager.
        /// </summary>
        private void D2_1_5_SQL(String M1_1, String M1_2)
        {
            {
                String SQLString; String SQLString2; String SQLString3;
                String Fields;
                Fields = "D2_1_4";

                String MB_ID, Get_Text1, Get_Text2, Get_Text3;

                // Rank is the page size, 12 rows.
                int Rank = 12;
                int inRest;
                int inTop;
                int inNumber;
                int inPage = 0;
                int PageCount; int inAll;



                String NextPage, NextPage8;
                SqlConnection cnn; SqlCommand cmm; SqlDataReader sdr; int ix; int i;

                {
                    string[] A = { "select count(*) as c from P_QZ_MB where M1_1='", M1_1, "' and M1_2='", M1_2, "'" };
                    SQLString = String.Concat(A);
                };
                {
                    string[] A = { " MB_ID,M1_1,M1_2,M1_3,M1_4 from P_QZ_MB where M1_1='", M1_1, "' and M1_2='", M1_2, "' order by M1_3" };
                    SQLString2 = String.Concat(A);
                };
                // inPage is the total row count of the group, not a page number.
                inPage = Convert.ToInt32(pnx.GetSqlMax(SQLString));

                NextPage = pnx.ck("NextPage"); NextPage8 = pnx.ck("NextPage8");

                // inTop is a zero-based page index. NextPage gives it directly; NextPage8 gives it
                // one-based and overrides NextPage when both are present.
                if (NextPage != "") inTop = Convert.ToInt32(NextPage); else inTop = 0;
                if (NextPage8 != "") inTop = Convert.ToInt32(NextPage8) - 1;
                // A page past the end is pulled back to inPage / Rank. With 30 rows and NextPage =
                // "5", 60 >= 30, so inTop = 2.
                if (inTop * Rank >= inPage) { inTop = inPage / Rank; }

                // inNumber is the last row of the page and inAll is the number of rows to skip;
                // with inTop = 2 these are 36 and 24, and inRest = 30 - 24 = 6. A negative inTop
                // (NextPage8 = "0") falls back to the first page.
                if (inTop >= 0) inNumber = (inTop + 1) * Rank; else inNumber = Rank; inAll = inNumber - Rank; inRest = inPage - inAll;

                // Integer division: 30 rows give 30 / 12 = 2.
                PageCount = inPage / Rank;//页数
                if ((PageCount).ToString().IndexOf(".") > 0) { PageCount++; }

                // Caps the page at Rank rows and moves inNumber to where the page really ends. The
                // example gives 24 + 6 = 30; page 0 of 30 rows clamps inRest from 30 to 12 and
                // keeps inNumber at 12.
                if (inRest > Rank) { inRest = Rank; }
                if (inRest <= Rank) inNumber = inAll + inRest;





                // PageEnd = "Y" shows the last Rank rows instead: with 30 rows, inNumber = 30 and
                // inAll = 18, so rows 19 to 30 are shown.
                if (pnx.ck("PageEnd") == "Y")
                { inNumber = inPage; inAll = inNumber - Rank; inTop = PageCount; }

                // Keeps the TOP count at least 1, for instance when the group is empty and
                // inNumber works out to 0.
                if (inNumber < 1) { inNumber = 1; };


                // SQLString2 starts with a space and the column list, so this yields "select top N
                // MB_ID,..." ordered by the description M1_3.
                SQLString3 = "select top " + inNumber.ToString() + SQLString2;




                cnn = new SqlConnection(pnx.MySQL());
                cnn.Open();
                cmm = new SqlCommand(SQLString3, cnn); sdr = cmm.ExecuteReader();
                // Paging happens in the reader: the first inAll rows are read and dropped, then up
                // to inNumber - inAll rows are written. A negative inAll skips nothing, and the
                // sdr.Read() test stops at the end of the data.
                for (ix = 0; ix < inAll; ix++) { sdr.Read(); }
                for (i = inAll; i < inNumber; i++)
                {
                    if (sdr.Read())
                    {
                        {
                            MB_ID = sdr["MB_ID"].ToString();
                            M1_1 = sdr["M1_1"].ToString();
                            M1_2 = sdr["M1_2"].ToString();
                            Get_Text1 = sdr["M1_3"].ToString();
                            Get_Text2 = sdr["M1_4"].ToString();
                            // The M1_1 and M1_2 parameters are overwritten with row values here;
                            // they are not read again after the loop.
                            Get_Text3 = pnx.GetMB(M1_1, M1_2);
                        }


                        Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                        {
                            string[] A = {
                                                    "<td>" + MB_ID + "</td>",
                                                    "<td><a title=' 编辑 ' href=javascript:ChgU('",
                                                    MB_ID,
                                                    "') >",
                                                    Get_Text3,
                                                    "</a></td>"
                                                };
                            Response.Write(String.Concat(A));
                        }
                        {
                            string[] A = {
                                                    "<td><a title=' 编辑 ' href=javascript:ChgU('",
                                                    MB_ID,
                                                    "') >",
                                                    Get_Text1,
                                                    "</a></td>"
                                                };
                            Response.Write(String.Concat(A));
                        }
                        // M1_4 = "Y" marks the enabled template. Other rows get a UseM link that
                        // posts D2_1_9 with that row's MB_ID.
                        if (Get_Text2 == "Y")
                        {
                            Response.Write("<td><font style=color:red>启用中</font></td>");
                        }
                        else
                        {
                            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('" + MB_ID + "')>未启用</font></td>");
                        }
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + MB_ID + "') >修改</a></td>");
                        // Delete goes through pnx.IS with a confirmation text, and DelU is passed
                        // to it as the action to run.
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + MB_ID + "\")','真的要删除吗？') >删除</a></td>");
                        Response.Write("</tr>");
                    }
                }
                cnn.Close();


                // pnx.PageEnd receives the total, page size, page count, current index and
                // "D2_1_4" to build the pager.
                Response.Write(pnx.PageEnd("", "", inPage, Rank, PageCount, inTop, Fields));
            }
        }

        /// <summary>
        /// OleDb form of D2_1_5_SQL. It uses the same queries, the same 12-row paging and the same
        /// row markup, but takes its connection from pnx.MyMDB and its count from pnx.GetMdbMax.
        /// </summary>
        private void D2_1_5_MDB(String M1_1, String M1_2)
        {

            {
                String SQLString; String SQLString2; String SQLString3;
                String Fields;
                Fields = "D2_1_4";

                String MB_ID, Get_Text1, Get_Text2, Get_Text3;

                int Rank = 12;
                int inRest;
                int inTop;
                int inNumber;
                int inPage = 0;
                int PageCount; int inAll;



                String NextPage, NextPage8;
                OleDbConnection cnn; OleDbCommand cmm; OleDbDataReader sdr; int ix; int i;

                {
                    string[] A = { "select count(*) as c from P_QZ_MB where M1_1='", M1_1, "' and M1_2='", M1_2, "'" };
                    SQLString = String.Concat(A);
                };
                {
                    string[] A = { " MB_ID,M1_1,M1_2,M1_3,M1_4 from P_QZ_MB where M1_1='", M1_1, "' and M1_2='", M1_2, "' order by M1_3" };
                    SQLString2 = String.Concat(A);
                };

                inPage = Convert.ToInt32(pnx.GetMdbMax(SQLString));

                NextPage = pnx.ck("NextPage"); NextPage8 = pnx.ck("NextPage8");

                // Same page-index selection as the SQL Server list: NextPage is zero-based, and
                // NextPage8 is one-based and overrides it.
                if (NextPage != "") inTop = Convert.ToInt32(NextPage); else inTop = 0;
                if (NextPage8 != "") inTop = Convert.ToInt32(NextPage8) - 1;
                if (inTop * Rank >= inPage) { inTop = inPage / Rank; }

                if (inTop >= 0) inNumber = (inTop + 1) * Rank; else inNumber = Rank; inAll = inNumber - Rank; inRest = inPage - inAll;

                PageCount = inPage / Rank;//页数
                if ((PageCount).ToString().IndexOf(".") > 0) { PageCount++; }

                if (inRest > Rank) { inRest = Rank; }
                if (inRest <= Rank) inNumber = inAll + inRest;





                // PageEnd = "Y" switches to the last Rank rows, as in D2_1_5_SQL.
                if (pnx.ck("PageEnd") == "Y")
                { inNumber = inPage; inAll = inNumber - Rank; inTop = PageCount; }

                if (inNumber < 1) { inNumber = 1; };


                SQLString3 = "select top " + inNumber.ToString() + SQLString2;




                cnn = new OleDbConnection(pnx.MyMDB());
                cnn.Open();
                cmm = new OleDbCommand(SQLString3, cnn); sdr = cmm.ExecuteReader();
                // Rows before the page are read and dropped here too, since the query only limits
                // with TOP.
                for (ix = 0; ix < inAll; ix++) { sdr.Read(); }
                for (i = inAll; i < inNumber; i++)
                {
                    if (sdr.Read())
                    {
                        {
                            MB_ID = sdr["MB_ID"].ToString();
                            M1_1 = sdr["M1_1"].ToString();
                            M1_2 = sdr["M1_2"].ToString();
                            Get_Text1 = sdr["M1_3"].ToString();
                            Get_Text2 = sdr["M1_4"].ToString();
                            Get_Text3 = pnx.GetMB(M1_1, M1_2);
                        }


                        Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                        {
                            string[] A = {
                                                    "<td>" + MB_ID + "</td>",
                                                    "<td><a title=' 编辑 ' href=javascript:ChgU('",
                                                    MB_ID,
                                                    "') >",
                                                    Get_Text3,
                                                    "</a></td>"
                                                };
                            Response.Write(String.Concat(A));
                        }
                        {
                            string[] A = {
                                                    "<td><a title=' 编辑 ' href=javascript:ChgU('",
                                                    MB_ID,
                                                    "') >",
                                                    Get_Text1,
                                                    "</a></td>"
                                                };
                            Response.Write(String.Concat(A));
                        }
                        if (Get_Text2 == "Y")
                        {
                            Response.Write("<td><font style=color:red>启用中</font></td>");
                        }
                        else
                        {
                            Response.Write("<td><font style=cursor:hand;color:blue onclick=UseM('" + MB_ID + "')>未启用</font></td>");
                        }
                        Response.Write("<td><a title=' 编辑 ' href=javascript:ChgU('" + MB_ID + "') >修改</a></td>");
                        Response.Write("<td><a href=javascript:IS('DelU(\"" + MB_ID + "\")','真的要删除吗？') >删除</a></td>");
                        Response.Write("</tr>");
                    }
                }
                cnn.Close();


                Response.Write(pnx.PageEnd("", "", inPage, Rank, PageCount, inTop, Fields));
            }

        }

        /// <summary>
        /// Saves edits posted from D2_1_8 to an existing template. Only the description M1_3 and
        /// the code M1_5 are updated.
        /// </summary>
        private void D2_1_5()
        {
            pnx.IsReg(evvitor());
            String SQL;
            String MB_ID;
            String M1_1;
            String M1_2;
            String M1_3;
            String M1_4;
            String M1_5;

            MB_ID = pnx.cf("MB_ID");
            M1_1 = pnx.cfw("M1_1");
            M1_2 = pnx.cfw("M1_2");
            M1_3 = pnx.cfw("M1_3");
            M1_4 = pnx.cfw("M1_4"); ;
            M1_5 = pnx.cfw("M1_5");

            if (M1_1 == "" || M1_2 == "") { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！"); return; }

            // The first check uses the group posted with the form.
            Get_D2_1_4_Power(M1_1);

            int MB_No;
            // MB_ID must parse as an integer, and the SQL below uses MB_No.ToString() rather than
            // the posted text.
            if (!int.TryParse(MB_ID, out MB_No)) { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！"); return; }

            // The second check uses the group stored on that row, so both the posted M1_1 and the
            // record's own group must pass.
            Get_D2_1_4_Power(pnx.GetDB("select M1_1 from P_QZ_MB where MB_ID=" + MB_No.ToString(), "M1_1"));

            { String[] A = { "update P_QZ_MB set M1_3='", M1_3, "',M1_5='", M1_5, "' where MB_ID=", MB_No.ToString() }; SQL = String.Concat(A); pnx.WriteDB(SQL); }

            // The cache entry "MB_" + M1_1 + "_" + M1_2 is built from the posted group and
            // subgroup and cleared so the edited template is reloaded.
            Application.Lock();
            Application["MB_" + M1_1 + "_" + M1_2] = null;
            Application.UnLock();

            // Returns to the list for the same group and subgroup through the S1_1 and MSG names
            // that D2_1_4 reads.
            pnx.GoTo("AspxOS_Admin.aspx?A=D2_1_4&S1_1=" + M1_1 + "&MSG=" + M1_2);
        }

        /// <summary>
        /// Inserts a new template from the add form in D2_1_4, storing M1_4 as posted, which that
        /// form fixes to 'N'.
        /// </summary>
        private void D2_1_6()
        {
            pnx.IsReg(evvitor());
            String SQL;
            String M1_1;
            String M1_2;
            String M1_3;
            String M1_4;
            String M1_5;

            M1_1 = pnx.cfw("M1_1");
            M1_2 = pnx.cfw("M1_2");
            M1_3 = pnx.cfw("M1_3");
            M1_4 = pnx.cfw("M1_4"); ;
            M1_5 = pnx.cfw("M1_5");

            // Both group and subgroup must be non-empty before anything is written.
            if (M1_1 == "" || M1_2 == "") { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！"); return; }

            Get_D2_1_4_Power(M1_1);
            {
                string[] A = { "insert into P_QZ_MB(M1_1,M1_2,M1_3,M1_4,M1_5) values('", M1_1, "','", M1_2, "','", M1_3, "','", M1_4, "','", M1_5, "')" };
                SQL = String.Concat(A);
            };
            {
                pnx.WriteDB(SQL);
            }

            Application.Lock();
            // Clears the cached template set for this group and subgroup after the insert.
            Application["MB_" + M1_1 + "_" + M1_2] = null;
            Application.UnLock();

            pnx.GoTo("AspxOS_Admin.aspx?A=D2_1_4&S1_1=" + M1_1 + "&MSG=" + M1_2);
        }

        /// <summary>
        /// Deletes one template row by the ID that DelU puts in the Reg form, then returns to the
        /// list.
        /// </summary>
        private void D2_1_7()
        {
            pnx.IsReg(evvitor());
            String SQL;
            String M1_1;
            String M1_2;
            String ID;

            ID = pnx.cf("ID");

            M1_1 = pnx.cfw("M1_1");
            M1_2 = pnx.cfw("M1_2");
            if (M1_1 == "" || M1_2 == "") { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！"); return; }

            Get_D2_1_4_Power(M1_1);

            int MB_No;
            // ID must parse as an integer before it is used in the SQL below.
            if (!int.TryParse(ID, out MB_No)) { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！"); return; }

            // Same double check as D2_1_5: the posted group and the group stored on the row must
            // both pass.
            Get_D2_1_4_Power(pnx.GetDB("select M1_1 from P_QZ_MB where MB_ID=" + MB_No.ToString(), "M1_1"));

            SQL = " delete from P_QZ_MB where MB_ID=" + MB_No.ToString();
            pnx.WriteDB(SQL);

            Application.Lock();
            Application["MB_" + M1_1 + "_" + M1_2] = null;
            Application.UnLock();

            pnx.GoTo("AspxOS_Admin.aspx?A=D2_1_4&S1_1=" + M1_1 + "&MSG=" + M1_2);
        }

        /// <summary>
        /// Edit page for one template. It loads the row by numeric ID and posts the changes to
        /// D2_1_5.
        /// </summary>
        private void D2_1_8()
        {
            pnx.IsReg(evvitor());
            Banner_Admin(); 
            String SQLString;
            String Get_Text1 = "";
            String Get_Text2 = "";
            String Get_Text3 = "";
            String Get_Text4 = "";
            String Get_Text5 = "";
            String Get_Text6 = "";
            // Six slots with the first three set to ""; GetDB2 fills indexes 0 to 4 in field-list
            // order M1_1 to M1_5.
            String[] Get_Text = new String[6];
            int i;

            for (i = 0; i < 3; i++)
            {
                Get_Text[i] = "";
            }

            String ID = pnx.cf("ID");

            int MB_No;
            // A non-numeric ID stops here, before any query runs.
            if (!int.TryParse(ID, out MB_No)) { pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "操作失败！"); return; }

            {
                string[] A = { "select M1_1,M1_2,M1_3,M1_4,M1_5 from P_QZ_MB where MB_ID=", MB_No.ToString() };
                SQLString = String.Concat(A);
            }
            pnx.GetDB2(SQLString, "M1_1,M1_2,M1_3,M1_4,M1_5", ref Get_Text);


            Get_Text1 = Get_Text[0];
            Get_Text2 = Get_Text[1];
            Get_Text3 = Get_Text[2];
            Get_Text4 = Get_Text[3];
            // Encodes &, < and > as numeric entities so the code shows literally in the textarea
            // and cannot close it. & goes first so the entities added for < and > are not encoded
            // again: "<b>&" becomes "&#60;b&#62;&#38;".
            Get_Text5 = Get_Text[4].Replace("&", "&#38;").Replace("<", "&#60;").Replace(">", "&#62;");
            Get_Text6 = pnx.GetMB(Get_Text1, Get_Text2);

            // Permission is checked against the group stored on the row, which is only known once
            // the row is loaded.
            Get_D2_1_4_Power(Get_Text1);

            pnx.JsCk();
            pnx.JsCo();
            pnx.JsIs();

            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：" + Get_Text6 + "</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr align=right><td colspan=2><table width=30% class=ad cellspacing=0 cellpadding=0>" +
                "<td ><a href=javascript:CO('Set_H') ><b>关于模板的帮助</b></a></td>" +
                "<td width=30></td>" +
                "<td><a href=# onclick=window.history.go(-1) ><b>返回上一页面</b></a></td></table></td></tr>");
            // The help block stays hidden until CO('Set_H') is clicked and shows the description
            // M1_3 in a read-only-style textarea.
            Response.Write("<tr><td><table width=100% ID=Set_H style=display:none>");
            Response.Write("<tr><td align=right width=100>模板说明：</td>" +
                "<td><textarea cols=100 rows=8>" + Get_Text3 + "</textarea></td></tr>");
            Response.Write("</table></td></tr>");
            {
                string[] A = { "<form name=Reg method=post action='AspxOS_Admin.aspx'>", "<input type=hidden name=A value=''>", "<input type=hidden name=ID value=''>", "<input type=hidden name=M1_1 value='", Get_Text1, "'><input type=hidden name=M1_2 value='", Get_Text2, "'></form>" };
                Response.Write(String.Concat(A));
            }
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
            Response.Write("<tr><td><table width=100% ID=Set_1 >");
            {
                // The hidden M1_4 of 'N' is posted, but D2_1_5 updates only M1_3 and M1_5, so the
                // enabled state does not change.
                string[] A = { "<tr><td align=right width=100>简要说明：</td>", "<td><input type=hidden name=M1_1 value='", Get_Text1, "'><input type=hidden name=M1_2 value='", Get_Text2, "'><input type=hidden name=M1_4 value='N'><input type=text name=M1_3 value='", Get_Text3, "' maxlength=20 size=50> ( ", Get_Text6, " )</td></tr>" };
                Response.Write(String.Concat(A));
            }
            Response.Write("<tr><td align=right>模板代码：</td>");
            {
                string[] A = { "<td><textarea cols=108 rows=28 name=M1_5>", Get_Text5, "</textarea> </td></tr>" };
                Response.Write(String.Concat(A));
            }
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            {
                // MB_ID carries the ID string as received, and D2_1_5 parses it again before use.
                string[] A = { "<tr><td align=center colspan=8><input type=hidden name=MB_ID value='", ID, "'><input type=hidden name=A value='D2_1_5'><input type=submit value=' 修 改 '> <br><br></td></tr>" };
                Response.Write(String.Concat(A));
            }

            Response.Write("</table></td></tr></form></table>");
        }


    }
}
