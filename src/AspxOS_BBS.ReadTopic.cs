/*
 * Renders the forum page that shows one topic and its replies. D1_4 takes the topic id from the
 * request and looks up the topic's board in P_QZ_B6, falling back to P_QZ_B3. It then hands off to
 * D1_4A. D1_4A gathers online counts, the user's rights and the board's broadcast, decides whether
 * the reply form may appear and raises the topic's view counter. It then fills page template 14
 * and writes it in three parts around the topic body, which D1_4A_1 renders through a
 * database-specific method. The moderation toolbar (RunPower), the navigation scripts (JsMenu) and
 * the post-type labels (GetTypeBBS2) are helpers for this page and its body renderers.
 */
using System;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
using System.Data.OleDb;            //ACCESS数据库驱动引用
using System.Data.SqlClient;        //SQL数据库驱动引用
using System.Text.RegularExpressions;
using System.Data.Odbc;
namespace AspxOS_EvviTor
{
    public partial class AspxOS_BBS : System.Web.UI.Page
    {
        //============================D1公共区域============================
        private string GetTypeBBS2(string B6_5,string B6_6)
        {
            //说明:获取主贴类型
            string SS = "";

            //====================贴子类型：开始=======================
            switch (B6_5)
            {
                // Maps a post-type code to its label. Codes 1, 2, 5, 6 and 7 append the value in
                // B6_6, so ("1","50") gives "收费贴：50". Codes 3 and 4 return a fixed label, and any
                // other code, including null, falls through and returns the empty string.
                case "1":
                    SS="收费贴："+B6_6;
                    break;
                case "2":
                    SS="专家贴："+B6_6;
                    break;
                case "3":
                    SS="回复贴";
                    break;
                case "4":
                    SS="版主贴";
                    break;
                case "5":
                    SS="将军贴："+B6_6;
                    break;
                case "6":
                    SS="文章贴："+B6_6;
                    break;
                case "7":
                    SS="散分贴："+B6_6;
                    break;
            }
            //====================贴子类型：结束=======================
            return SS;
        }
        //========================版块功能：将其分放开======================
        private void RunPower(string MyPower, int MyAdminLev)
        {
            //权限模式
            string B9_14 = "500";
            // These defaults are the point costs shown in the tooltips. Each one is replaced below
            // only when the matching system setting is non-empty.
            string B9_15 = "500";
            string SS = "";
            string B9_16 = "5000";
            string user="";
            string O1 = " style=display:none";
            // A non-empty setting 9_9 replaces this default before it is halved.
            int LevNum = 10;
            //========================系统设置：开始========================
            SS = pnx.GetSet("9_9");
            if (SS != "")
            {
                // Convert.ToInt32 throws FormatException if setting 9_9 holds text that is not an
                // integer. Only the empty string is guarded against.
                LevNum = Convert.ToInt32(SS);
            }
            // Integer division: the default 10 becomes 5, and a setting of "7" becomes 3.
            LevNum = LevNum / 2;

            //========================系统设置==============================
            SS = pnx.GetSet("9_14");
            if (SS != "")
            {
                B9_14 = SS;
            }
            SS = pnx.GetSet("9_15");
            if (SS != "")
            {
                B9_15 = SS;
            }
            SS = pnx.GetSet("9_16");
            if (SS != "")
            {
                B9_16 = SS;
            }
            //===============版块功能：开始=========================
            Response.Write("<tr bgcolor=#ffffff>");
            // The toolbar sits in one row spanning 18 columns of the enclosing board table. The
            // checked radio's value is posted as Sel, so each action is identified only by its
            // number (19 = 顶贴, 1 = 收藏, and so on).
            Response.Write("<td colspan=18 class=MyP1>");
            Response.Write("<table class=MyP2 width=100% cellspacing=0 cellpadding=0>");
            Response.Write("<tr class=rp1>");
            Response.Write("<td><input class=inL type=checkbox name=All onclick=SelAll()>全选</td>");
            Response.Write("<td title='消耗：按回贴积分的一半'><input class=inL type=radio name=Sel value='19' checked>顶贴</td>");
            // The costs are inserted as text into the tooltips only. The shown code charges
            // nothing here.
            Response.Write("<td title=' 收藏到记事本中，每收藏一贴需要积分" + B9_14 + " '><input class=inL type=radio name=Sel value='1'>收藏</td>");
            Response.Write("<td title=' 不给普通会员回复'><input class=inL type=radio name=Sel value='2'>关闭</td>");
            Response.Write("<td><input class=inL type=radio name=Sel value='3'>打开</td>");
            Response.Write("<td title=' 仅作者本人能回复 '><input class=inL type=radio name=Sel value='13'>加锁</td>");
            Response.Write("<td><input class=inL type=radio name=Sel value='14'>解锁</td>");
            Response.Write("<td title=' 普通会员使用时收费：" + B9_15 + "点积分/分钟'><input class=inL type=radio name=Sel value='4'>置顶</td>");
            Response.Write("<td title=' 普通会员使用时收费：" + B9_16 + "点积分/分钟'><input class=inL type=radio name=Sel value='9'>总置顶</td>");
            Response.Write("<td>");
            // TopTime values are in days: 0.04 is about one hour (1/24 ≈ 0.0417), 0.4 is about ten
            // hours, and 3650 (ten years) stands for the permanent option.
            Response.Write("<select name=TopTime class=inL>");
            Response.Write("<option value='3650'>永久置顶");
            Response.Write("<option value='0.04'>1小时");
            Response.Write("<option value='0.08'>2小时");
            Response.Write("<option value='0.12'>3小时");
            Response.Write("<option value='0.16'>4小时");
            Response.Write("<option value='0.2'>5小时");
            Response.Write("<option value='0.4'>10小时");
            Response.Write("<option value='1'>1天");
            Response.Write("<option value='3'>3天");
            Response.Write("<option value='5'>5天");
            Response.Write("<option value='7'>7天");
            Response.Write("<option value='15'>15天");
            Response.Write("<option value='30'>1个月");
            Response.Write("<option value='180'>半年");
            Response.Write("<option value='365'>一年");
            Response.Write("</select>");
            Response.Write("</td>");
            Response.Write("<td align=right><input type=submit value='执&nbsp;&nbsp;行'></td>");
            Response.Write("</tr>");
            //===============版块功能：开始=========================
            user = " disabled ";
            O1 = " style=display:none";
            // The cells stay in the markup even when hidden, so the column layout of the row is
            // unchanged.
            if (MyPower == "Y" || MyAdminLev > 0)
            {
                user = "";
                O1 = "";
            }
            Response.Write("<tr >");
            Response.Write("<td></td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='6'" + user + ">推荐</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='7'" + user + ">精华</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='5'" + user + ">移动</td>");
            Response.Write("<td " + O1 + " colspan=2><input class=inL type=radio name=Sel value='21'" + user + " >移到父版</td>");
            Response.Write("<td " + O1 + " title='仅仅是放进回收站里'><input class=inL type=radio name=Sel value='8'" + user + ">删除</td>");
            Response.Write("<td colspan=5></td>");
            Response.Write("</tr>");
            Response.Write("<tr class=rp3 ><td colspan=12>");
            //===============版块功能：开始=========================
            Response.Write("<table cellspacing=0 cellpadding=0 width=100% >");
            Response.Write("<tr>");
            //===============版块功能：开始=========================
            user = " disabled ";
            O1 = " style=display:none";
            // The third row (undo, hard delete, recycle bin) needs MyPower == "Y". A moderator
            // level alone is not enough, unlike the row above.
            if (MyPower == "Y")
            {
                user = "";
                O1 = "";
            }
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='10'" + user + ">取消置顶</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='11'" + user + ">取消推荐</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='12'" + user + ">取消精华</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='15'" + user + " title='真正从数据库中删除,不扣分'><font color=red>删除</font></td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='16'" + user + " title='真正从数据库中删除'><b><font color=red>删除并扣分</font></b></td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='17'" + user + " title='真正从数据库中删除,不扣分'>清回收站</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='18'" + user + " title='真正从数据库中删除'>清回收站并扣分</td>");
            Response.Write("<td " + O1 + "><input class=inL type=radio name=Sel value='20'" + user + ">还原</td>");
            Response.Write("<td></td>");
            // GoDel is defined by JsMenu, so that script must be written into the same page for
            // this button to work.
            Response.Write("<td " + O1 + " align=right><input type=button value='回收站' onclick=GoDel()></td>");
            //===============版块功能：开始=========================
            Response.Write("</tr>");
            Response.Write("</table>");
            //===============版块功能：开始=========================
            Response.Write("</td></tr>");
            // Closes the inner table and the 18-column cell and row opened at the start of this
            // method.
            Response.Write("</table></td></tr>");
            //===============版块功能：结束=========================
        }

        private void JsMenu(string LoginName)
        {
            //说明:论坛导航菜单
            //===================客户端脚本：开始==============
            Response.Write("<script>");
            // Each generated function sets the hidden Search and ST fields of form SH and submits
            // it. ST picks the listing mode (3 to 9 here), and SH posts action D1_2 with the board
            // id filled in later by D1_4A.
            Response.Write("function MySend()");
            Response.Write("{");
            // MySend and MyBBS search by the current login name. The functions below clear Search
            // and rely on the ST code alone.
            Response.Write("SH.Search.value='" + LoginName + "';SH.ST.value='3';document.SH.submit();return;");
            Response.Write("}");
            Response.Write("function MyBBS()");
            Response.Write("{");
            Response.Write("SH.Search.value='" + LoginName + "';SH.ST.value='4';document.SH.submit();return;");
            Response.Write("}");

            //===================
            Response.Write("function BBS3Day()");
            Response.Write("{");
            Response.Write("SH.Search.value='';SH.ST.value='5';document.SH.submit();return;");
            Response.Write("}");
            //===================
            Response.Write("function BBS24Hour()");
            Response.Write("{");
            Response.Write("SH.Search.value='';SH.ST.value='6';document.SH.submit();return;");
            Response.Write("}");
            //===================
            Response.Write("function BBS_Good()");
            Response.Write("{");
            Response.Write("SH.Search.value='';SH.ST.value='7';document.SH.submit();return;");
            Response.Write("}");
            //===================
            Response.Write("function BBS_Best()");
            Response.Write("{");
            Response.Write("SH.Search.value='';SH.ST.value='8';document.SH.submit();return;");
            Response.Write("}");
            Response.Write("function GoDel()");
            Response.Write("{");
            Response.Write("SH.Search.value='';SH.ST.value='9';document.SH.submit();return;");
            Response.Write("}");
            Response.Write("function Search1()");
            Response.Write("{");
            // Search1 stops when CkNum returns 0 for the time field, selecting it so the user can
            // correct it.
            Response.Write("if(CkNum(document.SH_1.TT.value,'时间')==0) {document.SH_1.TT.select(); return false;}");
            // Copies the visible search form SH_1 (from the page template) into the hidden SH
            // form, so every search goes through the same D1_2 entry.
            Response.Write("SH.Search.value=SH_1.Search.value;SH.ST.value=SH_1.Sel.value;SH.TT.value=SH_1.TT.value;document.SH.submit();return;");
            Response.Write("}");
            Response.Write("</script>");

        }

        private void D1_4()
        {
            //函数:显示版块信息(显示贴子)
            string S_SQL;
            string ID;
            // T and TD come from the request. Only TD, the topic id, drives the lookups below.
            string BBS_ID = pnx.ck("T");
            string BBS_ID2 = pnx.ck("TD");
            string SelSQL = "";
            long TD_Num;
            // A TD that is not a whole number is replaced with "0". The id is concatenated
            // straight into the queries below, so it must stay numeric.
            if (!long.TryParse(BBS_ID2, out TD_Num))
            {
                BBS_ID2 = "0";
            }
            //主从表结构：开始
            //"主表：查询语句"
            //"从表：BBS_ID" 可以称自编号

            //===================取版块信息
            String[] ar = { "",""  };
            // The topic is looked up first in P_QZ_B6. GetDB2 fills ar from the selected row.
            S_SQL = "select B6_ID,B1_ID from P_QZ_B6 where B6_ID=" + BBS_ID2;
            pnx.GetDB2(S_SQL,"B1_ID,B6_ID",ref ar);
            ID = ar[0].ToString();
            SelSQL = ar[1].ToString();
            // An empty second slot means no row was found in P_QZ_B6, so the topic is looked up in
            // P_QZ_B3 instead. SelSQL then stays empty, and D1_4A uses that to pick P_QZ_B3 for
            // every later query.
            if (SelSQL == "")
            {
                S_SQL = "select B6_ID,B1_ID from P_QZ_B3 where B6_ID=" + BBS_ID2;
                pnx.GetDB2(S_SQL, "B1_ID,B6_ID", ref ar);
                ID = ar[0].ToString();
            }
            //===================取版块信息
            if (ID == "")
            {
                // With no board id the visitor gets the index page. Response.End stops the request
                // there, so D1_4A is never reached.
                index();
                Response.End();
            }
            else
            { D1_4A(ID, BBS_ID2, SelSQL); }
        }
        private void D1_4A(string TreeID, string BBS_ID, string SelSQL)
        {
            //说明:WEB界面
            //======================程序设计开始======================

            //==============广播
            web_head();
            pnx.JsCo();
            pnx.JsIs();
            //=========模版文件
            //网络传输数组
            StringBuilder S3 = new StringBuilder();
            String S_SQL;


            //传值
            string STrue = pnx.cf("Search");
            string STT = pnx.ck("ST");
            string TT1 = pnx.cf("TT");

            //===================
            //更新在线用户信息

            pnx.User_WZ(LoginName, M1_1, TreeID);

            string G ="";
            //=============
            string OL_List = "";
            int OnlineUsers = 0;
            int OnlineUsers2 = 0;
            int OnlineUsers3 = 0;
            int OnlineUsers4 = 0;
            // Fills four counters and the name list by reference. They are used only in the
            // template placeholders below. There the board total is OnlineUsers3 + OnlineUsers4,
            // so 12 members and 30 guests show 42.
            pnx.User_WZ(M1_1, TreeID, ref OnlineUsers, ref OnlineUsers2, ref OnlineUsers3, ref OnlineUsers4, ref OL_List);

            //===================
            String BBS_Name = pnx.NB_Get(M1_1, TreeID, "B1_1");

            //=========身份：开始
            int MyU1_14 = 0;
            int MyU1_18 = 0;
            int MyU1_19 = 0;
            int MyU1_24 = 0;

            // MyU fills the user's numeric profile values. These feed GetMyGB and the body
            // renderer.
            pnx.MyU(LoginName, ref MyU1_14, ref MyU1_18, ref MyU1_19, ref MyU1_24);
            String MyPower = pnx.User_Power(LoginName, "A4", "5");   //用户权限
            int MyAdminLev = 0;
            String FMName = "";
            // NB_Admin returns the board's moderator names for the template and the user's
            // moderator level, which gates the toolbar rows in RunPower.
            pnx.NB_Admin(LoginName, M1_1, TreeID, ref FMName, ref MyAdminLev);
            //=========身份：结束

            //===============================
            //版块广播
            String BBS_GB = "";
            String BBS_GB1 = "";
            String BBS_GB2 = "";
            String BBS_GB3 = "";
            String BBS_GB4 = "";

            // Board setting B_1 yields two values. When the first is non-empty, it names a tool
            // whose display name forms a reading-condition notice. Otherwise BBS_GB stays empty
            // and the placeholder is cleared.
            pnx.NBT_Get(TreeID, "B_1", ref BBS_GB1, ref BBS_GB2);
            if (BBS_GB1 != "")
            {
                pnx.GetTools_Name("B_1_" + BBS_GB1, ref BBS_GB3, ref BBS_GB4);
                BBS_GB = "<span class=need>本版阅读条件：[ " + BBS_GB3 + " ↑ " + BBS_GB2 + " ]</span>";
            }
            //===============================
            G = GetMyGB(MyU1_14, MyU1_18, MyU1_19, MyU1_24);

            //===============更新在线状态

            LookBBS(TreeID, MyPower, MyAdminLev, MyU1_18, MyU1_19);
            // BBS_Type1 decides whether the reply part of the footer template is written: "Y"
            // shows it, "N" leaves it out.
            string BBS_Type1 = "Y";



            string B_6 = pnx.NBT_Get(TreeID, "B_6");
            // On boards where B_6 is not "Y", only users with an entry in the Application online
            // list may reply.
            if (B_6 != "Y" && Application["OL_User_" + LoginName + "_U1_1"] == null)
            {
                BBS_Type1 = "N";
            }

            //===================帖子锁定
            if (pnx.NBT_Get(TreeID, "B_2") == "Y" || BBS_Type1 == "N")
            {
                // A locked board (B_2 == "Y") or a barred user also hides every element of class
                // FT through an inline style.
                BBS_Type1 = "N";
                Response.Write("<style>.FT{display:none}</style>");
            }
            else
            {
                // Reset to "Y" explicitly, because only the two conditions above may block replies
                // at this point.
                BBS_Type1 = "Y";
            }
            //==============取贴子信息
            String[] AR = { "","" };
            // B_Print holds the topic's B6_9 flag and UU its author, read from the same table the
            // topic was found in.
            String B_Print;
            string UU;
            B_Print = "";
            UU = "";

            // An empty SelSQL means the topic lives in P_QZ_B3. Otherwise it lives in P_QZ_B6.
            if (SelSQL == "")
            {
                S_SQL = "select U1_1,B6_9 from P_QZ_B3 where B6_ID=" + BBS_ID;
                pnx.GetDB2(S_SQL, "U1_1,B6_9", ref AR);
                UU = AR[0].ToString();
                B_Print = AR[1].ToString();
            }
            else
            {
                S_SQL = "select U1_1,B6_9 from P_QZ_B6 where B6_ID=" + BBS_ID;
                pnx.GetDB2(S_SQL, "U1_1,B6_9", ref AR);
                UU = AR[0].ToString();
                B_Print = AR[1].ToString();
            }
            // B6_9 = "1" closes replies for everyone, and "2" leaves them open only to the author.
            // Either way only the footer form is affected, since the FT style above was already
            // decided.
            if (B_Print == "1")
            {
                BBS_Type1 = "N";
            }
            else if (B_Print == "2")
            {
                if (UU != LoginName)
                {
                    BBS_Type1 = "N";
                }
            }

            //===================更新访问计数器
            if (SelSQL == "")
            {
                // The view counter goes up by one on every render of this page, whoever views it.
                S_SQL = "update P_QZ_B3 set B6_3=B6_3+1 where B6_ID=" + BBS_ID;
                pnx.WriteDB(S_SQL);
            }
            else
            {
                S_SQL = "update P_QZ_B6 set B6_3=B6_3+1 where B6_ID=" + BBS_ID;
                pnx.WriteDB(S_SQL);
            }
            //===================更新访问计数器
            StringBuilder SS = new StringBuilder();
            // Template 14 is loaded for the site M1_1, and each placeholder comment is replaced
            // with live data before the template is split.
            SS.Append(pnx.ReadMB(M1_1, "14"));
            SS.Replace("<!--本版版主-->", FMName);
            SS.Replace("<!--本版名称-->", BBS_Name);
            SS.Replace("<!--分类编号-->", TreeID);
            SS.Replace("<!--本版广播-->", BBS_GB);
            SS.Replace("<!--网站在线-->", OnlineUsers.ToString());
            SS.Replace("<!--论坛在线-->", OnlineUsers2.ToString());
            // The board's online figure is the members count plus the guests count, as in the two
            // placeholders below.
            SS.Replace("<!--本版在线-->", (OnlineUsers3 + OnlineUsers4).ToString());
            SS.Replace("<!--在线会员-->", OnlineUsers3.ToString());
            SS.Replace("<!--在线游客-->", OnlineUsers4.ToString());
            SS.Replace("<!--在线名单-->", OL_List);
            SS.Replace("<!--你的位置-->", GetYourWZ(TreeID));
            SS.Replace("<!--我感兴趣的栏目-->", pnx.NB_List_My(M1_1, LoginName));
            SS.Replace("<!--导航条模板-->", MB_Menu);
            SS.Replace("<!--公用代码-->", Web_Code);
            SS.Replace("<!--总导航条-->", Web_Banner);
            SS.Replace("<!--树形导航-->", pnx.NB_List(M1_1, TreeID, LoginName));
            // Splitting on the 主题内容 marker gives the header in Html[0], the per-topic body
            // template in Html[1] and the footer in Html[2]. The template therefore needs the
            // marker twice.
            Regex reg = new Regex("<!--主题内容-->");
            string[] Html = reg.Split(SS.ToString());
            // The builder's text has already been copied into Html, so its buffer is emptied.
            SS.Length = 0;

            //=================缺少版块模版
            if (Html.Length < 2)
            {
                // With fewer than two parts the template is unusable, so an error message is
                // written and the request ends.
                Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
                Response.Write("没有发现可用模版！");
                Response.Write("请确信数据库中有模版资料。");
                Response.Write("</td></table></center>");
                Response.End();
            }
            //===========返回首页按钮
            JsMenu(LoginName);
            //======编辑器菜单
            Response.Write("<script>TimeScript=0;</script>");
            Response.Write("<script>");
            // runCode opens a blank window and writes into it the value of the first child of the
            // clicked element's parent, so code in a post can be previewed.
            Response.Write("function runCode()  ");
            Response.Write("{");
            Response.Write("var code=event.srcElement.parentElement.children[0].value;");
            Response.Write("var newwin=window.open('','','');  ");
            Response.Write("newwin.opener = null ;");
            Response.Write("newwin.document.write(code);  ");
            Response.Write("newwin.document.close();");
            Response.Write("}");
            //========================回贴禁止复制：开始===========
            Response.Write("function NoCP(ID)");
            Response.Write("{");
            Response.Write("setInterval('try{clipboardData.setData(\"Text\",\"\")}catch(e){}',100);");
            Response.Write("NoC.B6_ID.value=ID;document.NoC.target='temp';document.NoC.submit();return;");
            Response.Write("}");
            Response.Write("</script>");
            //================================缩放图片
            pnx.JsSetPicW("570");
            //检测：分数
            Response.Write("<script>function cb(obj){if(CkTxt2(eval(" + @"""document.""+obj+"".B6_6.value"")" + ",'分数值')==0) {eval(" + @"""document.""+obj+"".B6_6.select()""" + "); return false;}if(CkNum(eval(" + @"""document.""+obj+"".B6_6.value"")" + ",'分数值')==0) {eval(" + @"""document.""+obj+"".B6_6.select()""" + "); return false;}}</script>");
            //======框架嵌套=========
            Response.Write("<table cellspacing=0 cellpadding=0>");
            Response.Write("<tr>");
            Response.Write("<td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td>");
            Response.Write("</tr>");
            //============删除回贴
            Response.Write("<form name=NoC method=post action=AspxOS_bbs.aspx target=temp>");
            Response.Write("<input type=hidden name=A value='D1_7'><input type=hidden name=B6_ID>");
            Response.Write("</form>");
            //============本地入口
            Response.Write("<form name=SH method=post action=AspxOS_bbs.aspx>");
            Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
            Response.Write("<input type=hidden name=T>");

            Response.Write("</form>");
            //============发贴操作入口
            Response.Write("<form name=BBS_Temp method=post action='AspxOS_BBS.aspx'>");
            Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value='" + TreeID + "'>");
            Response.Write("<input type=hidden name=TD value='" + BBS_ID + "'><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
            Response.Write("<input type=hidden name=SelCZ_T2 value='" + BBS_ID + "'>");
            Response.Write("</form>");
            //============删除操作入口
            Response.Write("<form name=BBS_Temp2 method=post action='AspxOS_BBS.aspx'>");
            Response.Write("<input type=hidden name=A value='D1_3_3'><input type=hidden name=Sel value='8_2'><input type=hidden name=B6_ID value=''>");
            Response.Write("<input type=hidden name=T value='" + TreeID + "'><input type=hidden name=TopTime value='1'>");
            Response.Write("<input type=hidden name=TD value='" + BBS_ID + "'>");
            Response.Write("</form>");
            Response.Write("</table>");
            //显示贴子数据
            string SSS1 = "";
            string ST = "0";
            //头部显示
            Response.Write(Html[0]);
            // Only the header has been written so far. The topic body is rendered from the middle
            // template part.
            D1_4A_1(TreeID, BBS_ID, Html[1].ToString(), MyPower, MyAdminLev, MyU1_14, MyU1_19, ref SSS1, ref ST, SelSQL);
            //底部显示模版
            reg = new Regex("<!--发贴页面-->");
            // The footer is split again on 发贴页面. Part 0 and part 2 are always written, and part 1
            // (the posting form) only when BBS_Type1 is "Y". The footer therefore needs the marker
            // twice as well.
            Html = reg.Split(Html[2].ToString());

            S3.Append(Html[0]);
            if (BBS_Type1 == "Y")
            {
                S3.Append(Html[1]);
                // The ids are substituted after the form part is appended, so only that text is
                // affected here.
                S3.Replace("<!--分类编号-->", TreeID);
                S3.Replace("<!--贴子编号-->", BBS_ID);
                // Temp_B6 runs only when the posting form is shown.
                Temp_B6();

            }
            S3.Append(Html[2]);

            // The footer is written in one piece once its parts are assembled.
            Response.Write(S3);
            //发贴客户端脚本：返回BBS
            Response.Write("<script>");
            // BBS_CZ refuses to act without a board id. SendNew and HuiFu post D1_3 with a SelCZ
            // mode, and SendXzb posts D1_5. HuiFu also sends the topic title prefixed with 回复：.
            Response.Write("function BBS_CZ(Sel)");
            Response.Write("{");
            Response.Write("T=BBS_Temp.T.value;if(T==''){alert('请选择一个版块！');return;}");
            Response.Write("switch(Sel)");
            Response.Write("{");
            Response.Write("case 'SendNew':");
            Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='SendNew';document.BBS_Temp.target='_self';document.BBS_Temp.submit();return;");
            Response.Write("break;");
            //===========发贴：将军令====================
            Response.Write("case 'SendXzb':");
            Response.Write("BBS_Temp.A.value='D1_5';document.BBS_Temp.submit();return;");
            Response.Write("break;");
            Response.Write("case 'HuiFu':");
            Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='HuiFu';BBS_Temp.SelCZ_T.value='回复：" + pnx.strGL2(SSS1) + "';document.BBS_Temp.submit();return;");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("}");
            // YinYong quotes a reply: SelCZ_T carries the quoted post id and SelCZ_T2 the sub id.
            // The server-side default for SelCZ_T2 was the topic id.
            Response.Write("function YinYong(B6_ID,SubID)");
            Response.Write("{");
            Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='YinYong';BBS_Temp.SelCZ_T.value=B6_ID;BBS_Temp.SelCZ_T2.value=SubID;document.BBS_Temp.submit();return;");
            Response.Write("}");
            Response.Write("function HuiFu(LC)");
            Response.Write("{");
            Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='HuiFu';BBS_Temp.SelCZ_T.value=LC;document.BBS_Temp.submit();return;");
            Response.Write("}");
            Response.Write("function Edit(B6_ID)");
            Response.Write("{");
            Response.Write("BBS_Temp.A.value='D1_3';BBS_Temp.SelCZ.value='Edit';BBS_Temp.SelCZ_T.value=B6_ID;document.BBS_Temp.submit();return;");
            Response.Write("}");
            //删除：将删除分放开
            Response.Write("function DelU(B6_ID)");
            Response.Write("{");
            Response.Write("BBS_Temp2.A.value='D1_3_3';BBS_Temp2.Sel.value='8_2';BBS_Temp2.B6_ID.value=B6_ID;document.BBS_Temp2.submit();return;");
            Response.Write("}");
            //搜索命令
            Response.Write("function SearchUser(Sel)");
            Response.Write("{");
            Response.Write("SH.Search.value=Sel;SH.ST.value='2';document.SH.submit();return;");
            Response.Write("}");
            //--------------------
            Response.Write("</script>");
            //======================================简介信息
            Response.Write("<script>document.all.ZT.innerHTML='" + pnx.ubb2(SSS1) + "';document.all.Hit.innerHTML='" + ST + "';</script>");
            // These scripts check the posting form LgS before it is submitted.
            Response.Write("<script>");
            //表单检测
            Response.Write("function ck()");
            // ck requires a number in B4 when the first, second, fifth or sixth B3 option is
            // chosen, and non-empty content in story. It returns false to cancel submission.
            Response.Write("{");
            Response.Write("if(LgS.B3[0].checked==true){if(CkNum(document.LgS.B4.value,'收费数字')==0){document.LgS.B4.select();return false}};");
            Response.Write("if(LgS.B3[1].checked==true){if(CkNum(document.LgS.B4.value,'散分数字')==0){document.LgS.B4.select();return false}};");
            Response.Write("if(LgS.B3[4].checked==true){if(CkNum(document.LgS.B4.value,'等级数字')==0){document.LgS.B4.select();return false}};");
            Response.Write("if(LgS.B3[5].checked==true){if(CkNum(document.LgS.B4.value,'文章数字')==0){document.LgS.B4.select();return false}};");
            Response.Write("if(CkTxt2(document.LgS.story.value,'内容')==0) {document.LgS.story.select(); return false;}");
            Response.Write("}");
            // Ctrl+Enter submits the posting form unless ck returns false.
            Response.Write("function ctlent(){if(event.ctrlKey && window.event.keyCode==13){if(ck()!=false){document.LgS.submit();return;}}}");
            Response.Write("</script>");
            //============系统菜单：开始
            Response.Write("<script>");
            // Refills the search form with the request's encoded values and sets the board id on
            // SH. The try block keeps the page working when the template has no SH_1 form.
            Response.Write("try{Sel='" + HttpUtility.JavaScriptStringEncode(STT) + "';SH.T.value='" + TreeID + "';SH_1.Search.value='" + HttpUtility.JavaScriptStringEncode(STrue) + "';SH_1.TT.value='" + HttpUtility.JavaScriptStringEncode(TT1) + "';}catch(e){}");
            // Search mode "1" selects the first option and "10" the second. Any other mode leaves
            // the list as the template set it.
            Response.Write("switch(Sel)");
            Response.Write("{");
            Response.Write("case '1':");
            Response.Write("document.SH_1.Sel.options[0].selected=true;");
            Response.Write("break;");
            Response.Write("case '10':");
            Response.Write("document.SH_1.Sel.options[1].selected=true;");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("</script>");
            //============系统菜单：结束
            //============将军令功能
            Play_XZB(TreeID, BBS_GB, G);

            // Focuses the window after all scripts and the footer are written, and web_end closes
            // the page.
            Response.Write("<script>window.focus();</script>");
            web_end();
        }
        private void D1_4A_1(string TreeID, string BBS_ID, string HTM1, string MyPower, int MyAdminLev, int MyU1_14, int MyU1_18, ref string ZT, ref string Hit, string SelSQL)
        {
            // "0" hands the body to D1_4A_1_SQL and "1" to D1_4A_1_MDB. Any other value renders no
            // topic body, so ZT and Hit keep the values the caller passed in.
            switch (pnx.SelSQL())
            {
                case "0":
                    D1_4A_1_SQL(TreeID, BBS_ID, HTM1, MyPower, MyAdminLev, MyU1_14, MyU1_18, ref ZT, ref Hit, SelSQL);
                    break;
                case "1":
                    D1_4A_1_MDB(TreeID, BBS_ID, HTM1, MyPower, MyAdminLev, MyU1_14, MyU1_18, ref ZT, ref Hit, SelSQL);
                    break;
                default:
                    break;
            }
        }
    }
}
