/*
 * Admin actions over two tables: categories in P_QZ_B1, linked to their parents through SubID, and
 * per-category tool rows in P_QZ_BT1 keyed by B1_ID plus a tool key BT1_1, where the switches
 * handle B_1 to B_12. Each handler pulls posted values through pnx, calls AdminNB with the B1_5
 * value, validates, builds SQL text and writes it with pnx.WriteDB, then calls pnx.Ref_NB and/or
 * pnx.Ref_NBT before redirecting with pnx.GoTo or redrawing the tool list with D3_1_ToolsNB and
 * ending the response. D3_1_2_3 and D3_1_3 render edit forms whose hidden A field points at
 * D3_1_2_4 and D3_1_4, which apply the edits. Moving a category goes through GetSubID, which walks
 * the parent chain so a category is not placed under one of its own descendants.
 */
namespace AspxOS_EvviTor
{
    using AspxOS_Tools;
    using System;
    using System.Data.OleDb;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public partial class AspxOS_Admin : Page
    {
        #region :========= 文章功能 ==========:

        #region :========= 文章功能(指令) ==========:

            /// <summary>
            /// Inserts one tool row into P_QZ_BT1 for the category in B1_ID, with key BT1_1 and
            /// values BT1_2 and BT1_3, after per-key duplicate and value checks; every path ends by
            /// redrawing the tool list with D3_1_ToolsNB and calling Response.End.
            /// </summary>
            private void D3_1_2_2()
            {
                string str;
                string strW = pnx.cf("B1_ID");
                string strW2;
                string strW3 = pnx.cf("BT1_1");
                string strW4 = pnx.cfw("BT1_2");
                string strW5 = pnx.cfw("BT1_3");
                strW2 = pnx.cf("B1_5");
                // AdminNB gets the B1_5 value before any input check runs.
                this.AdminNB(strW2);
                // A missing category id or tool key sends the admin back to the D3_1 list with a
                // timeout message.
                if ((strW == "") || (strW3 == ""))
                {
                    this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + strW2, "操作已超时！");
                }
                // Parsing as Int64 and back normalises the id before it is put into the SQL text,
                // e.g. "007" becomes "7"; non-numeric text throws FormatException here.
                strW = Convert.ToInt64(strW).ToString();
                // A value made only of spaces and line breaks collapses to empty, so the empty
                // checks below treat it as missing; any other value is kept as posted, inner
                // spaces included, e.g. " \r\n " becomes "" but "a b" stays "a b".
                string str3 = strW4.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
                if (str3 == "")
                {
                    strW4 = str3;
                }
                str3 = strW5.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
                if (str3 == "")
                {
                    strW5 = str3;
                }
                // Each case first refuses a second row with the same B1_ID and key, then checks
                // the value that key needs; a key outside B_1 to B_12 matches no case and goes
                // straight to the insert with no duplicate check.
                string index = strW3;
                int num2;
                switch (index)
                {
                    case "B_1":
                        // Trailing commas are cut from list-style values, e.g. "3,5," becomes
                        // "3,5"; B_3, B_11 and B_12 do the same.
                        strW5 = strW5.TrimEnd(new char[] { ',' });
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        // CkDB returning "Y" means a row for this category and key already exists,
                        // so the alert is shown and nothing is inserted.
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        // When BT1_2 is "6" or "7", BT1_3 must be a single Int32, so a list such
                        // as "3,5" fails the parse and shows the "must be a number" alert.
                        if ((strW4 == "6") || (strW4 == "7"))
                        {
                            if (strW5 == "")
                            {
                                this.Response.Write("<script>alert('级别＼积分不能为空！')</script>");
                                this.D3_1_ToolsNB(strW, strW2);
                                this.Response.End();
                            }
                            try
                            {
                                Convert.ToInt32(strW5);
                            }
                            catch (Exception)
                            {
                                this.Response.Write("<script>alert('级别＼积分必须是数字！')</script>");
                                this.D3_1_ToolsNB(strW, strW2);
                                this.Response.End();
                            }
                        }
                        break;

                    case "B_2":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        // B_2 needs a non-empty BT1_3; an empty one redraws the list without an
                        // alert and the insert below is never reached.
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_3":
                        strW5 = strW5.TrimEnd(new char[] { ',' });
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        // B_3 tests BT1_2 rather than BT1_3 for emptiness, as B_10 does.
                        if (strW4 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_4":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('简要说明已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_5":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('个性网页已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_6":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_7":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('标志图路径已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_8":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('这个功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_9":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('广告代码已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_10":
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('自动过时功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        // B_10 keeps its value in BT1_2, which must parse as an Int32 of at least
                        // 1; "abc" or "1.5" fail Convert.ToInt32 and raise the alert, while a
                        // value below 1 redraws the list.
                        if (strW4 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        try
                        {
                            num2 = Convert.ToInt32(strW4);
                            if (num2 < 1)
                            {
                                this.D3_1_ToolsNB(strW, strW2);
                                this.Response.End();
                            }
                        }
                        catch (Exception)
                        {
                            this.Response.Write("<script>alert('时间必须是数字！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_11":
                        strW5 = strW5.TrimEnd(new char[] { ',' });
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('自动关闭功能已经存在，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;

                    case "B_12":
                        strW5 = strW5.TrimEnd(new char[] { ',' });
                        str = "select BT1_ID from P_QZ_BT1 where B1_ID=" + strW + " and BT1_1='" + strW3 + "'";
                        if (this.pnx.CkDB(str) == "Y")
                        {
                            this.Response.Write("<script>alert('版主名单已经建立，不能重复设置！')</script>");
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        if (strW5 == "")
                        {
                            this.D3_1_ToolsNB(strW, strW2);
                            this.Response.End();
                        }
                        break;
                }
                // Reached only when no case ended the response; after the write Ref_NB gets the
                // B1_5 value and Ref_NBT the normalised category id, then the list is redrawn.
                str = "insert into P_QZ_BT1(B1_ID,BT1_1,BT1_2,BT1_3) values(" + strW + ",'" + strW3.Replace("'", "''") + "','" + strW4 + "','" + strW5 + "')";
                this.pnx.WriteDB(str);
                this.pnx.Ref_NB(strW2);
                this.pnx.Ref_NBT(strW);
                this.D3_1_ToolsNB(strW, strW2);
                this.Response.End();
            }

            /// <summary>
            /// Renders the edit form for one existing tool row: looks up the category name and the
            /// stored BT1_2/BT1_3, lets GetTools_Name build the tool's display name, explanation
            /// and input HTML from the key and those values, and wraps them in a form that posts
            /// the same ids back.
            /// </summary>
            private void D3_1_2_3(string BT1_ID, string BT1_1, string B1_ID, string B1_5)
            {
                string str;
                string str2;
                string strBT1_1_Name = "";
                string B_Explain = "";
                string B_Form = "";
                // Two slots pre-filled with "" receive BT1_2 and BT1_3 from GetDB2, in the order
                // of the column list.
                string[] strArray = new string[] { "", "" };
                str = "select B1_1 from P_QZ_B1 where B1_ID=" + B1_ID;
                this.Banner_Admin();
                str2 = this.pnx.GetDB(str, "B1_1");
                str = "select BT1_2,BT1_3 from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                this.pnx.GetDB2(str, "BT1_2,BT1_3", ref strArray);
                string strBT1_1_2 = strArray[0].ToString();
                string strBT1_1_3 = strArray[1].ToString();
                // GetTools_Name fills the three ref strings; B_Form is written unchanged into the
                // table as the input rows and B_Explain as the explanation text.
                this.GetTools_Name(BT1_1, ref strBT1_1_Name, ref B_Explain, ref B_Form, strBT1_1_2, strBT1_1_3);
                this.pnx.JsCo();
                this.pnx.JsIs();
                this.pnx.JsCk();
                this.Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
                this.Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
                this.Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ckck())>");
                this.Response.Write("<tr><td>");
                this.Response.Write("<table bgcolor=#eeeeee width=100% cellspacing=2 cellpadding=0 ID=Set_1 style='border:1 solid #888' >");
                this.Response.Write("<tr bgcolor=#ffffff><td height=25 colspan=68 align=center bgcolor=#dddddd><b><font color=red>" + str2 + "</font> => [ " + strBT1_1_Name + " ] 设置</b></td></tr>");
                this.Response.Write(B_Form);
                this.Response.Write("<tr bgcolor=#ffffff><td colspan=68><br><font color=red>功能说明：</font><br> " + B_Explain + "</td></tr>");
                this.Response.Write("<tr><td height=16 colspan=68><hr></td></tr>");
                // Hidden fields carry the ids back with the post, and A set to D3_1_2_4 points the
                // submission at the update action below.
                this.Response.Write("<input type=hidden name=B1_ID value='" + B1_ID + "'><input type=hidden name=BT1_ID value='" + BT1_ID + "'><input type=hidden name=BT1_1 value='" + BT1_1 + "'><input type=hidden name=B1_5 value='" + B1_5 + "'><input type=hidden name=A value='D3_1_2_4'>");
                this.Response.Write("<tr bgcolor=#ffffff><td align=center colspan=68><br><input type=button value=' 返 回 ' onclick=window.history.go(-1)>&nbsp;&nbsp;&nbsp;&nbsp;<input type=submit value=' 确 定 '> <br><br></td></tr>");
                this.Response.Write("</table>");
                this.Response.Write("</td></tr>");
                this.Response.Write("</form>");
                this.Response.Write("</table>");
            }

            /// <summary>
            /// Applies an edit from the D3_1_2_3 form: depending on the key, a cleared value
            /// deletes the tool row, an invalid value aborts with a redraw, and anything else
            /// updates BT1_2 and BT1_3 in place.
            /// </summary>
            private void D3_1_2_4()
            {
                string str;
                string strW = "";
                string B1_ID = pnx.cf("B1_ID");
                string BT1_ID = pnx.cf("BT1_ID");
                string BT1_1 = pnx.cf("BT1_1");
                string BT1_2 = pnx.cfw("BT1_2");
                string BT1_3 = pnx.cfw("BT1_3");
                string B1_5 = pnx.cf("B1_5");
                this.AdminNB(B1_5);
                // Category id, row id and key are all required; if any is missing the admin is
                // sent back to the D3_1 list with a timeout message.
                if ((B1_ID == "") || ((BT1_ID == "") || (BT1_1 == "")))
                {
                    this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "操作已超时！");
                }
                // BT1_ID is normalised through Int64, e.g. "042" becomes "42", and throws
                // FormatException when not numeric.
                BT1_ID = Convert.ToInt64(BT1_ID).ToString();
                // Same whitespace collapse as in D3_1_2_2, so a value of only blanks counts as
                // cleared.
                strW = BT1_2.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
                if (strW == "")
                {
                    BT1_2 = strW;
                }
                strW = BT1_3.Replace(" ", "").Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
                if (strW == "")
                {
                    BT1_3 = strW;
                }
                string index = BT1_1;
                int num2;
                // Which field decides deletion differs by key: B_3 and B_10 look at BT1_2; B_2,
                // B_4 to B_9, B_11 and B_12 look at BT1_3; B_1 never deletes. Each delete path
                // calls Ref_NBT and ends the response before the update below.
                switch (index)
                {
                    // B_1 repeats the add-time rule: with BT1_2 "6" or "7", BT1_3 must be a
                    // non-empty Int32.
                    case "B_1":
                        BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                        if ((BT1_2 == "6") || (BT1_2 == "7"))
                        {
                            if (BT1_3 == "")
                            {
                                this.Response.Write("<script>alert('级别＼积分不能为空！')</script>");
                                this.D3_1_ToolsNB(B1_ID, B1_5);
                                this.Response.End();
                            }
                            try
                            {
                                Convert.ToInt32(BT1_3);
                            }
                            catch (Exception)
                            {
                                this.Response.Write("<script>alert('级别＼积分必须是数字！')</script>");
                                this.D3_1_ToolsNB(B1_ID, B1_5);
                                this.Response.End();
                            }
                        }
                        break;

                    case "B_2":
                        // B_2 cannot be edited in place: a non-empty value only redraws the list
                        // and leaves the stored row as it was, while an empty value deletes the
                        // row.
                        if (BT1_3 != "")
                        {
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        else
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_3":
                        BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                        if (BT1_2 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_4":
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_5":
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    // Same as B_2: a non-empty value redraws without saving, an empty one deletes.
                    case "B_6":
                        if (BT1_3 != "")
                        {
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        else
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_7":
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_8":
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            // B_8 is the only delete path that also calls REF with B1_5, matching
                            // the REF call after the update.
                            this.REF(B1_5);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_9":
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_10":
                        if (BT1_2 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        else
                        {
                            try
                            {
                                num2 = Convert.ToInt32(BT1_2);
                                if (num2 < 1)
                                {
                                    // A value below 1 redraws the list before the alert is
                                    // written, the reverse order of the other alert paths.
                                    this.D3_1_ToolsNB(B1_ID, B1_5);
                                    this.Response.Write("<script>alert('时间必须是正数！')</script>");
                                    this.Response.End();
                                }
                            }
                            catch (Exception)
                            {
                                this.Response.Write("<script>alert('时间必须是数字！')</script>");
                                this.D3_1_ToolsNB(B1_ID, B1_5);
                                this.Response.End();
                            }
                        }
                        break;

                    case "B_11":
                        BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;

                    case "B_12":
                        BT1_3 = BT1_3.TrimEnd(new char[] { ',' });
                        if (BT1_3 == "")
                        {
                            str = "delete from P_QZ_BT1 where BT1_ID=" + BT1_ID;
                            this.pnx.WriteDB(str);
                            this.pnx.Ref_NBT(B1_ID);
                            this.D3_1_ToolsNB(B1_ID, B1_5);
                            this.Response.End();
                        }
                        break;
                }
                // Reached only when no case ended the response; REF runs with B1_5 and Ref_NBT
                // with the category id after the write.
                str = "update P_QZ_BT1 set BT1_2='" + BT1_2 + "',BT1_3='" + BT1_3 + "' where BT1_ID=" + BT1_ID;
                this.pnx.WriteDB(str);
                this.REF(B1_5);
                this.pnx.Ref_NBT(B1_ID);
                this.D3_1_ToolsNB(B1_ID, B1_5);
                this.Response.End();
            }

        #endregion

        #region :========= 文章功能(分类管理) ==========:

            /// <summary>
            /// Renders the edit form for one category, pre-filled from its P_QZ_B1 row, with a
            /// hidden A field pointing at the D3_1_4 save action.
            /// </summary>
            private void D3_1_3(string B1_ID, string B1_5)
            {
                string str;
                // Six slots pre-filled with "" are filled by GetDB2 in column-list order: index 1
                // is the name, 2 the sort value, 3 and 4 the Y/N flags, 5 the B1_5 value.
                string[] strArray = new string[6];
                for (int i = 0; i < 6; i++)
                {
                    strArray[i] = "";
                }
                this.Banner_Admin();
                this.AdminNB(B1_5);
                this.pnx.JsCo();
                this.pnx.JsIs();
                this.pnx.JsCk();
                // Convert.ToInt64 throws on a non-numeric B1_ID before any SQL runs.
                str = "select * from P_QZ_B1 where B1_ID=" + Convert.ToInt64(B1_ID);
                this.pnx.GetDB2(str, "B1_ID,B1_1,B1_2,B1_3,B1_4,B1_5", ref strArray);
                this.Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
                this.Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
                this.Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
                this.Response.Write("<tr><td><table width=100%>");
                this.Response.Write("<tr><td align=right>分类名称：</td><td><input type=text name=B1_1 value='" + strArray[1].ToString() + "' maxlength=20 size=20> ( 20个字符以内 )</td></tr>");
                this.Response.Write("<tr><td align=right>分类排序：</td><td><input type=text name=B1_2 value='" + strArray[2].ToString() + "' maxlength=20 size=4 onKeyPress=isnum()> ( 值越小排列越前。 )</td></tr>");
                this.Response.Write("<tr><td align=right>首页显示：</td><td><input type=radio name=B1_3 value='Y'");
                // A radio button is checked only when the stored flag is exactly "Y" or "N"; any
                // other value leaves both buttons unchecked.
                if (strArray[3].ToString() == "Y")
                {
                    this.Response.Write(" checked");
                }
                this.Response.Write(">显示&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_3 value='N'");
                if (strArray[3].ToString() == "N")
                {
                    this.Response.Write(" checked");
                }
                this.Response.Write(">隐藏</td></tr>");
                this.Response.Write("<tr><td align=right>开/关：</td><td><input type=radio name=B1_4 value='Y'");
                if (strArray[4].ToString() == "Y")
                {
                    this.Response.Write(" checked");
                }
                this.Response.Write(">开放&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=B1_4 value='N'");
                if (strArray[4].ToString() == "N")
                {
                    this.Response.Write(" checked");
                }
                this.Response.Write(">关闭</td></tr>");
                this.Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
                this.Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=B1_5 value='" + B1_5 + "'><input type=hidden name=B1_ID value='" + B1_ID + "'><input type=hidden name=A value='D3_1_4'><input type=submit value=' 修 改 '> <br><br></td></tr>");
                this.Response.Write("</table></td></tr></form></table>");
                // The client check ck() runs CkTxt2 on the name and CkNum on the sort value; when
                // either returns 0 it selects that field and cancels the submit.
                this.Response.Write("<script>function ck()");
                this.Response.Write("{");
                this.Response.Write("if(CkTxt2(document.L.B1_1.value,'分类名称')==0) {document.L.B1_1.select(); return false;}");
                this.Response.Write("if(CkNum(document.L.B1_2.value,'分类排序')==0) {document.L.B1_2.select(); return false;}");
                this.Response.Write("}</script>");
            }

            /// <summary>
            /// Saves the category form: IsReg runs first with the result of evvitor, then name,
            /// sort value, both flags and B1_5 are overwritten from the post.
            /// </summary>
            private void D3_1_4()
            {
                this.pnx.IsReg(this.evvitor());
                string str;
                string B1_ID = this.pnx.cf("B1_ID");
                string B1_1 = this.pnx.cfw("B1_1");
                string B1_2 = this.pnx.cf("B1_2");
                string B1_3 = this.pnx.cf("B1_3");
                string B1_4 = this.pnx.cf("B1_4");
                string B1_5 = this.pnx.cf("B1_5");
                this.AdminNB(B1_5);
                // B1_2 and B1_ID must parse as Int64, so an empty or non-numeric value throws
                // before the update is written.
                str = "update P_QZ_B1 set B1_1='" + B1_1 + "',B1_2=" + Convert.ToInt64(B1_2) + ",B1_3='" + B1_3 + "',B1_4='" + B1_4 + "',B1_5='" + B1_5 + "'  where B1_ID=" + Convert.ToInt64(B1_ID);
                this.pnx.WriteDB(str);
                // After writing, Ref_NB receives B1_5 and Ref_NBT the category id, then the admin
                // returns to the D3_1 list for that B1_5.
                this.pnx.Ref_NB(B1_5);
                this.pnx.Ref_NBT(B1_ID);
                this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
            }

            /// <summary>
            /// Lowers the category's B1_2 sort value by one inside the SQL, e.g. 5 becomes 4; the
            /// edit form's hint says a smaller value lists earlier, and no lower bound is applied,
            /// so 0 becomes -1.
            /// </summary>
            private void D3_1_5()
            {
                this.pnx.IsReg(this.evvitor());
                string str;
                string B1_ID = this.pnx.cf("B1_ID");
                string B1_5 = this.pnx.cf("B1_5");
                this.AdminNB(B1_5);
                str = "update P_QZ_B1 set B1_2=B1_2-1 where B1_ID=" + Convert.ToInt64(B1_ID);
                this.pnx.WriteDB(str);
                this.pnx.Ref_NB(B1_5);
                this.pnx.Ref_NBT(B1_ID);
                this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
            }

            /// <summary>
            /// Raises B1_2 by one, the counterpart of D3_1_5, with no upper bound.
            /// </summary>
            private void D3_1_6()
            {
                this.pnx.IsReg(this.evvitor());
                string str;
                string B1_ID = this.pnx.cf("B1_ID");
                string B1_5 = this.pnx.cf("B1_5");
                this.AdminNB(B1_5);
                str = "update P_QZ_B1 set B1_2=B1_2+1 where B1_ID=" + Convert.ToInt64(B1_ID);
                this.pnx.WriteDB(str);
                this.pnx.Ref_NB(B1_5);
                this.pnx.Ref_NBT(B1_ID);
                this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
            }

            /// <summary>
            /// Creates a category whose SubID is the posted B1_ID, so here B1_ID names the parent,
            /// not the new row.
            /// </summary>
            private void D3_1_7()
            {
                this.pnx.IsReg(this.evvitor());
                string str;
                string B1_ID = this.pnx.cf("B1_ID");
                string B1_1 = this.pnx.cfw("B1_1");
                string B1_2 = this.pnx.cf("B1_2");
                string B1_3 = this.pnx.cf("B1_3");
                string B1_4 = this.pnx.cf("B1_4");
                string B1_5 = this.pnx.cf("B1_5");
                this.AdminNB(B1_5);
                // An empty B1_5 aborts with a missing-variable message instead of inserting.
                if (B1_5 != "")
                {
                    // B1_ID and B1_2 must both parse as Int64; the new row's own id is not set in
                    // this statement.
                    str = "insert into P_QZ_B1(SubID,B1_1,B1_2,B1_3,B1_4,B1_5) values(" + Convert.ToInt64(B1_ID) + ",'" + B1_1 + "'," + Convert.ToInt64(B1_2) + ",'" + B1_3 + "','" + B1_4 + "','" + B1_5 + "')";
                    this.pnx.WriteDB(str);
                    this.pnx.Ref_NB(B1_5);
                    this.pnx.Ref_NBT(B1_ID);
                    this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
                }
                else
                {
                    this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "分类缺少变量，操作意外终止！");
                }
            }

            /// <summary>
            /// Moves the category named by ToB1_ID so that its parent becomes B1_ID, using GetSubID
            /// to learn whether ToB1_ID is an ancestor of B1_ID.
            /// </summary>
            private void D3_1_8()
            {
                this.pnx.IsReg(this.evvitor());
                string str3;
                string str4 = "N";
                string str5 = "";
                string strW = pnx.cf("B1_ID");
                string B1_5 = this.pnx.cf("B1_5");
                string str2 = this.pnx.cf("ToB1_ID");
                this.AdminNB(B1_5);
                // Placing a category under itself is refused; the comparison is on the posted
                // strings, before Int64 normalisation.
                if (strW != str2)
                {
                    strW = Convert.ToInt64(strW).ToString();
                    str2 = Convert.ToInt64(str2).ToString();
                    // GetSubID(ToB1_ID, B1_ID) returns "Y" when ToB1_ID is not on B1_ID's parent
                    // chain, so a plain re-parent cannot form a loop.
                    str4 = this.GetSubID(str2, strW);
                    if (str4 == "Y")
                    {
                        str3 = "update P_QZ_B1 set SubID=" + strW + " where B1_ID=" + str2;
                        this.pnx.WriteDB(str3);
                        this.pnx.Ref_NB(B1_5);
                        this.pnx.Ref_NBT(strW);
                        this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
                    }
                    else
                    {
                        // Otherwise ToB1_ID is an ancestor: its direct children first move up to
                        // its own parent, cutting the path down to B1_ID, then ToB1_ID goes under
                        // B1_ID. Example: with 5 under 0 and 8 under 5, B1_ID 8 and ToB1_ID 5 give
                        // 8 the SubID 0 and 5 the SubID 8.
                        str3 = "select SubID from P_QZ_B1 where B1_ID=" + str2;
                        str5 = this.pnx.GetDB(str3, "SubID");
                        str3 = "update P_QZ_B1 set SubID=" + str5 + " where SubID=" + str2;
                        this.pnx.WriteDB(str3);
                        str3 = "update P_QZ_B1 set SubID=" + strW + " where B1_ID=" + str2;
                        this.pnx.WriteDB(str3);
                        this.pnx.Ref_NB(B1_5);
                        this.pnx.Ref_NBT(strW);
                        // Both the new parent and the moved category go to Ref_NBT here; the plain
                        // branch refreshes only the new parent.
                        this.pnx.Ref_NBT(str2);
                        this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
                    }
                }
                else
                {
                    this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "不能选择自已，移动失败！");
                }
            }

            /// <summary>
            /// Sets one flag column of a category to the posted Sel value, with the column named by
            /// the posted DB.
            /// </summary>
            private void D3_1_9()
            {
                this.pnx.IsReg(this.evvitor());
                string str;
                string strW = pnx.cf("B1_ID");
                string B1_5 = this.pnx.cf("B1_5");
                string Sel = this.pnx.cf("Sel");
                string DB = this.pnx.cf("DB");
                this.AdminNB(B1_5);
                // The column name becomes part of the SQL text, so DB is checked against B1_3 and
                // B1_4 and any other name is sent back with a failure message.
                if (DB != "B1_3" && DB != "B1_4")
                {
                    this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5, "操作失败！");
                }
                // The value goes in as parameter @p0 through the two-argument WriteDB instead of
                // being placed in the text.
                str = "update P_QZ_B1 set " + DB + "=@p0 where B1_ID=" + Convert.ToInt64(strW);
                this.pnx.WriteDB(str, Sel);
                this.pnx.Ref_NB(B1_5);
                this.pnx.Ref_NBT(strW);
                this.pnx.GoTo("AspxOS_Admin.aspx?A=D3_1&B1_5=" + B1_5);
            }

            /// <summary>
            /// Walks up the parent chain from MoveToID and returns "N" if MoveID is met, or "Y"
            /// once SubID "0" is reached without meeting it; it relies on every chain ending at "0"
            /// or MoveID, since otherwise the loop does not stop.
            /// </summary>
            public string GetSubID(string MoveID, string MoveToID)
            {
                string B1_ID = MoveToID;
                string str = "N";
                string MoveID2 = "";
                int num = 0;
                // num only ever reaches 1, so the loop stops at the first match or at "0";
                // MoveToID itself is never compared, only its ancestors, which is why D3_1_8
                // rejects equal ids first. Example: if 12 has SubID 7, 7 has 3 and 3 has 0,
                // GetSubID("3","12") reads 7, then 3, and returns "N"; GetSubID("9","12") reads 7,
                // 3, 0 and returns "Y".
                while ((B1_ID != "0") && (num < 1))
                {
                    this.GetSubID2(B1_ID, ref MoveID2);
                    B1_ID = MoveID2;
                    if (MoveID2 == MoveID)
                    {
                        num++;
                    }
                }
                if (num < 1)
                {
                    str = "Y";
                }
                return str;
            }

            /// <summary>
            /// One step of the walk: reads the SubID of B1_ID through GetDB into MoveID2, which
            /// GetSubID then uses as the next id.
            /// </summary>
            private void GetSubID2(string B1_ID, ref string MoveID2)
            {
                string str = "select SubID from P_QZ_B1 where B1_ID=" + B1_ID;
                MoveID2 = this.pnx.GetDB(str, "SubID");
            }
        #endregion
        #endregion
    }
}
