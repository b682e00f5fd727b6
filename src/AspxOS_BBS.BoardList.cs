/*
 * Renders one board's page as a single HTML stream. It loads a page template, replaces its comment
 * markers with board, online and user data, then writes the client-side scripts and hidden forms
 * those scripts submit. It then splits the filled template at the topic-list marker and writes the
 * first part. D1_2_1 writes the list, from the SQL that Get_TSQL builds, and the tail follows.
 * SelSQL tells whether a requested page number falls past the last row, and JsStr escapes text
 * before it goes into generated script literals.
 */
namespace AspxOS_EvviTor
{
    //--------论坛
    using System;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Text.RegularExpressions;
    using AspxOS_Tools;
    public partial class AspxOS_BBS : System.Web.UI.Page
    {
        //------------板块内容------
        void D1_2A(string TreeID, string TreeID_Sub)
        {
            web_head();
            pnx.JsCo();
            pnx.User_WZ(LoginName, M1_1, TreeID);
            string NR1 = "";
            string OLName = "";
            string ZT = "";
            int OL_Web = 0;//站在线
            int OL_BBS = 0;//论坛在线数
            int OL_NB = 0;//在线会员
            int OL_YK = 0;//在线游客
            // This overload fills the five online counters and the name list by ref; the "board
            // online" marker later shows members plus guests, so 3 members and 5 guests give 8.
            pnx.User_WZ(M1_1, TreeID, ref OL_Web, ref OL_BBS, ref OL_NB, ref OL_YK, ref OLName);
            string BBS_Name = pnx.NB_Get(M1_1, TreeID, "B1_1");
            //我的资金资料
            int MyID = 0, MyJB = 0, MyJF = 0, MyXJ = 0;
            pnx.MyU(LoginName, ref MyID, ref MyJB, ref MyJF, ref MyXJ);
            //是否有审核权限
            string LoginBM = pnx.User_Power(LoginName, "A4", "5");
            int SKCount = 0;
            //版主
            string BZ1 = "";
            pnx.NB_Admin(LoginName, M1_1, TreeID, ref BZ1, ref SKCount);
            //检查阅览条件
            string ReadNB = "";
            string ReadJF = "", Check_YL = "", Read_YL = "";
            pnx.NBT_Get(TreeID, "B_1", ref ReadNB, ref ReadJF);
            // A notice is built only when the board has a B_1 reading rule; otherwise NR1 stays
            // empty and the broadcast marker is replaced with nothing.
            if (ReadNB != "")
            {
                pnx.GetTools_Name("B_1_" + ReadNB, ref Read_YL, ref Check_YL);
                NR1 = "<span class=need>本版阅读条件：[ " + Read_YL + " ↑ " + ReadJF + " ]</span>";
            }
            //取得我感兴趣的栏目
            ZT = GetMyGB(MyID, MyJB, MyJF, MyXJ);
            // StringBuilder.Replace swaps every occurrence of each marker; a marker missing from
            // the template is simply left out, and the list marker is kept for the split further
            // down.
            StringBuilder s1 = new StringBuilder();
            s1.Append(pnx.ReadMB(M1_1, "3"));
            s1.Replace("<!--本版版主-->", BZ1);
            s1.Replace("<!--本版名称-->", BBS_Name);
            s1.Replace("<!--分类编号-->", TreeID);
            s1.Replace("<!--本版广播-->", NR1);
            s1.Replace("<!--网站在线-->", OL_Web.ToString());
            s1.Replace("<!--论坛在线-->", OL_BBS.ToString());
            s1.Replace("<!--本版在线-->", (OL_NB + OL_YK).ToString());
            s1.Replace("<!--在线会员-->", (OL_NB).ToString());
            s1.Replace("<!--在线游客-->", OL_YK.ToString());
            s1.Replace("<!--在线名单-->", OLName);
            s1.Replace("<!--待审核数-->", SK(TreeID, TreeID_Sub));
            s1.Replace("<!--你的位置-->", GetYourWZ(TreeID));
            s1.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
            s1.Replace("<!--导航条模板-->", MB_Menu);
            s1.Replace("<!--公用代码-->", Web_Code);
            s1.Replace("<!--总导航条-->", Web_Banner);
            s1.Replace("<!--树形导航-->", pnx.NB_List(M1_1, TreeID, LoginName));
            //switch开关代码
            base.Response.Write("<script>"
            + "function E(j){"
            + "x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.E'+j+'.src=\"bbs/img/o.gif\";}else{'+j+'.style.display=\"none\";document.images.E'+j+'.src=\"bbs/img/p.gif\";}';"
            + "eval(x);"
            + "B6_ID=j.replace('E','');"
            + "T='document.all.BT_'+B6_ID+'.innerHTML=\"<table width=100% bgcolor=#ffffcc><td>Loading ...</td></table>\"';"
            + "eval(T);"
            + "BBS_Temp.A.value='D1_7_1';BBS_Temp.TD.value=B6_ID;document.BBS_Temp.target='temp';document.BBS_Temp.submit();"
            + "return;"
            + "}</script>"
            );
            //实现js菜单
            JsMenu(LoginName);
            //js代码
            base.Response.Write("<script>");
            base.Response.Write("function BBS_CZ(Sel)");
            base.Response.Write("{");
            // T is preset to TreeID in the BBS_Temp form, so the alert appears only if script code
            // has cleared it.
            base.Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
            base.Response.Write("switch(Sel)");
            base.Response.Write("{");
            base.Response.Write("case 'SendNew':");//发帖
            base.Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            base.Response.Write("break;");
            base.Response.Write("case 'SendXzb':");//写漫画
            base.Response.Write("BBS_Temp.A.value='D1_5';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            base.Response.Write("break;");
            base.Response.Write("}");
            base.Response.Write("}");
            // SelAll copies the state of the "All" box onto every element named B6_ID in the Lg
            // form.
            base.Response.Write("function SelAll()");
            base.Response.Write("{");
            base.Response.Write("n=Lg.elements.length;");
            base.Response.Write("for(i=0;i<n;i++){if(Lg.elements[i].name=='B6_ID'){Lg.elements[i].checked=Lg.All.checked}}");
            base.Response.Write("}");
            base.Response.Write("function SK()");
            base.Response.Write("{");
            base.Response.Write("BBS_Temp.A.value='D2_5';document.BBS_Temp.target='Main';document.BBS_Temp.submit();return;");
            base.Response.Write("}");
            base.Response.Write("function LT(Sel)");
            base.Response.Write("{");
            base.Response.Write("BBS_Temp.A.value='D1_2';BBS_Temp.CZ.value=Sel;document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            base.Response.Write("}");
            // The target defaults to the same window; if the second win radio button is checked,
            // the topic opens in a new window instead.
            base.Response.Write("function LookBBS(Sel)");
            base.Response.Write("{");
            base.Response.Write("A='_self';");
            base.Response.Write("if(List.win[0].checked==true){A='_self'}");
            base.Response.Write("if(List.win[1].checked==true){A='_blank'}");
            base.Response.Write("BBS_Temp.A.value='D1_4';BBS_Temp.TD.value=Sel;document.BBS_Temp.target=A;document.BBS_Temp.submit();return;");
            base.Response.Write("}");
            base.Response.Write("</script>");
            base.Response.Write("<table cellspacing=0 cellpadding=0>");
            base.Response.Write("<tr>");
            // The 1x1 iframe named temp is the submit target used by the E toggle script, so those
            // requests do not replace the visible page.
            base.Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
            base.Response.Write("</tr>");
            // BBS_Temp carries every scripted action: each function sets A, plus T, TD, CZ or
            // SelCZ as it needs, and then submits this form.
            base.Response.Write("<form name=BBS_Temp method=post action='AspxOS_BBS.aspx'>");
            base.Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='" + TreeID + "'>");
            base.Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
            base.Response.Write("</form>");
            // The script written after the list fills this form's T field with the current board.
            base.Response.Write("<form name=SH method=post action=AspxOS_bbs.aspx>");
            base.Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
            base.Response.Write("<input type=hidden name=T>");
            base.Response.Write("</form>");
            base.Response.Write("</table>");
            //----初始化页面显示方式
            string IsYK = "Y";
            string BBS_YK = pnx.NBT_Get(TreeID, "B_6");//本版游客可否阅览
            // IsYK becomes "N" only when the board's B_6 setting isn't "Y" and no Application
            // entry exists for this login name.
            if (BBS_YK != "Y" && base.Application["OL_User_" + LoginName + "_U1_1"] == null)
            {
                IsYK = "N";
            }
            // When B_2 is "Y" or IsYK is "N", every element with class FT is hidden.
            if (pnx.NBT_Get(TreeID, "B_2") == "Y" || IsYK == "N")//审核开关
            {
                base.Response.Write("<style>.FT{display:none}</style>");
            }
            //---初始化参数
            //SQL语句标量
            string SQL1 = "", SQL1_Count = "";
            string Search = pnx.cf("Search");//取本地搜索关键词
            string ST = pnx.ck("ST");//取站内搜索条件
            string TT = pnx.cf("TT");//取站内搜索时间范围
            // Any non-empty search value is saved for the whole set. When all three are empty, the
            // saved values are restored, so a search carries over between list requests.
            if (Search != "" || ST != "" || TT != "") //保存本次浏览参数
            {
                pnx.WCK("pnx.Search", Search, 0.04);
                pnx.WCK("pnx.ST", ST, 0.04);
                pnx.WCK("pnx.TT", TT, 0.04);
            }
            else   //初始化本地搜索参数
            {
                Search = pnx.GCK("pnx.Search");
                ST = pnx.GCK("pnx.ST");
                TT = pnx.GCK("pnx.TT");
            }
            //初始化站内搜索时间
            if (TT == "") { TT = "30"; }
            //初始化本板块阅读条件(管理员可阅读全部)
            ReadNB = "";
            ReadJF = "";
            pnx.NBT_Get(TreeID, "B_10", ref ReadNB, ref ReadJF);
            // With a B_10 rule set, a login not found in ReadJF and no A4 power, ST is forced to
            // "AutoTime". This overrides any search choice before the SQL is built.
            if (ReadNB != ""
            && pnx.IsIN(LoginName, ReadJF) == "N"
            && LoginBM == "N")
            {
                ST = "AutoTime";
            }
            //过滤"<!--主题列表-->"
            Regex r = new Regex("<!--主题列表-->");
            // The template has to contain the marker twice: line[0] is written before the list,
            // line[1] is the row template given to D1_2_1, and line[2] is written after it. With
            // no marker at all, an error message is written and Response.End stops the request.
            string[] line = r.Split(s1.ToString());
            if (line.Length < 2)
            {
                base.Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
                base.Response.Write("没有发现可用模版！");
                base.Response.Write("请确信数据库中有模版资料。");
                base.Response.Write("</td></table></center>");
                base.Response.End();
            }
            base.Response.Write(line[0]);
            //取得本地搜索SQL语句
            Get_TSQL(ST, TreeID_Sub, ReadNB, Search, TT, ref SQL1, ref SQL1_Count);
            D1_2_1(ST, SQL1, SQL1_Count, TreeID, TreeID_Sub, line[1].ToString(), LoginBM, SKCount);
            base.Response.Write(line[2]);
            //加入站内搜索js脚本
            base.Response.Write("<script>");
            // Each value passes through JsStr before it goes into a single-quoted literal. The
            // switch preselects option 0 of SH_1.Sel for ST "1" and option 1 for "10"; any other
            // ST leaves the select as it is.
            base.Response.Write("Sel='" + JsStr(ST) + "';SH.T.value='" + JsStr(TreeID) + "';SH_1.Search.value='" + JsStr(Search) + "';SH_1.TT.value='" + JsStr(TT) + "';");
            base.Response.Write("switch(Sel)");
            base.Response.Write("{");
            base.Response.Write("case '1':");
            base.Response.Write("document.SH_1.Sel.options[0].selected=true;");
            base.Response.Write("break;");
            base.Response.Write("case '10':");
            base.Response.Write("document.SH_1.Sel.options[1].selected=true;");
            base.Response.Write("break;");
            base.Response.Write("}");
            base.Response.Write("</script>");
            //显示最新广播
            Play_XZB(TreeID, NR1, ZT);
            //缺省焦点
            base.Response.Write("<script>window.focus();</script>");
            web_end();
        }
        /// <summary>
        /// Returns "Y" when the first row of the requested page lies at or beyond the row count
        /// from GetMaxDB, and "" otherwise. Page size comes from setting 9_13, or 18 when it is
        /// empty. NextPage holds a zero-based page and NextPage8 a one-based one, and NextPage8
        /// wins when both are set. With size 18 and 40 rows, NextPage=2 gives page 3:
        /// 54-18=36&lt;40, so the result is "". NextPage=3 gives 72-18=54≥40, so the result is "Y".
        /// A non-numeric cookie or setting makes Convert.ToInt32 throw FormatException.
        /// </summary>
        string SelSQL(string MaxSQL)
        {
            int NextID;
            int MaxNextID, PageSize, NextRows;
            string ReVal = "";
            string PS_Set = pnx.GetSet("9_13");
            if (PS_Set == "")
            {
                PS_Set = "18";
            }
            PageSize = Convert.ToInt32(PS_Set);
            MaxNextID = Convert.ToInt32(pnx.GetMaxDB(MaxSQL));
            string n_NextPage = pnx.ck("NextPage"), n_NextPage8 = pnx.ck("NextPage8");
            if (n_NextPage != "")
            {
                NextID = Convert.ToInt32(n_NextPage);
            }
            else
            {
                NextID = 0;
            }
            if (n_NextPage8 != "")
            {
                NextID = Convert.ToInt32(n_NextPage8) - 1;
            }
            NextID = NextID + 1;
            NextRows = PageSize * NextID;
            if (NextRows - PageSize >= MaxNextID)
            {
                ReVal = "Y";//超界
            }
            return ReVal;
        }
        //把文本转成js字符串字面量中的内容
        private static string JsStr(string s)
        {
            // Null returns an empty string, so callers can pass unset values directly.
            if (s == null) { return ""; }
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
