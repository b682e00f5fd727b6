/*
 * Renders the administration pages. The pages are chosen by the "A" value. Page_Load reads that
 * value, rebuilds the administrator name and passes it to belrinia.User_Login_CK, then switches to
 * one writer method that builds HTML by hand with Response.Write. D1_0 writes a three-frame
 * frameset, and each frame loads this same page again with its own A value: D1_1 for the menu,
 * D1_1_2 for the narrow toggle bar and D1_2 for the main area. One visit therefore becomes four
 * requests, and each one goes through the same login step. The menu's links and its hidden form L
 * all target the frame named Main, so later pages appear there. The toggle bar's script resizes
 * the frameset through its name.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Net.Security;
using AspxOS_Tools;
namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        /// <summary>
        /// Set at the start of every Page_Load, before the switch. ASP.NET builds a new page
        /// instance for each request, so this field only ever holds the name rebuilt for the
        /// current request.
        /// </summary>
        String LoginName;
        /// <summary>
        /// Runs the same way for GET links and POSTs from form L. Whatever User_Login_CK does with
        /// the rebuilt name happens before any branch writes output.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The page key comes from belrinia.ck("A"). The menu links put it in the query string,
            // and the hidden form L in D1_1 posts it, so both routes must carry the same name "A".
            String A = belrinia.ck("A");
            // The administrator name is worked out again on every request from evvitor(), the "p1"
            // value from belrinia.GCK and belrinia.GetKey(). It is stored in a field so that any
            // page method run later in the same request can read it.
            LoginName = belrinia.JieMi(evvitor(), belrinia.GCK("p1"), belrinia.GetKey());

            // Must stay ahead of the switch. Moving it after the dispatch would let a branch write
            // its page, and branches that call Response.End would stop the request before this
            // call is reached.
            belrinia.User_Login_CK(LoginName);
            // A C# string switch compares exactly and is case-sensitive. For example, A=d1_2
            // matches no case and falls to default, which writes the frameset. A null value also
            // matches no case and goes to default.
            switch (A)
            {
                // D1_0 is reached both by the explicit key and by the default branch. A bare
                // request to the page with no A value therefore opens the full frameset.
                case "D1_0": D1_0(); break;
                case "D1_1": D1_1(); break;
                case "D1_1_2": D1_1_2(); break;
                case "D1_2": D1_2(); break;
                case "D1_2_1": D1_2_1(); break;
                case "D1_2_2": D1_2_2(); break;
                case "D1_3": D1_3(); break;
                case "D1_3_1": D1_3_1(); break;
                case "D1_3_2": D1_3_2(); break;
                case "D1_3_4": D1_3_4(); break;
                case "D1_3_5": D1_3_5(); break;
                case "D1_4": D1_4(); break;
                case "D1_5": D1_5(); break;
                case "D1_6": D1_6(); break;
                case "D1_6_J": D1_6_J(); break;
                case "D1_6_2": D1_6_2(); break;
                case "D1_6_3": D1_6_3(); break;
                case "D1_6_IP": D1_6_IP(); break;
                case "D1_6_4": D1_6_4(); break;
                case "D1_6_5": D1_6_5(); break;
                case "D1_6_6": D1_6_6(); break;
                case "D1_6_7": D1_6_7(); break;
                case "D1_6_8": D1_6_8(); break;
                case "D1_6_9": D1_6_9(); break;
                // SetP in the menu posts here with MSG2, S1_1 and MSG filled from its three
                // arguments.
                case "D1_7_1": D1_7_1(); break;
                case "D1_7_2": D1_7_2(); break;
                case "D1_8": D1_8(); break;

                // SS2 in the menu posts A=D2_1 with only S1_1 set from its argument. Most settings
                // entries in the menu use this route.
                case "D2_1": D2_1(); break;
                // The SS script posts this key, and the hidden A field in form L also starts with
                // it as its default.
                case "D2_1_0": D2_1_0(); break;
                case "D2_1_1": D2_1_1(); break;
                case "D2_1_2": D2_1_2(); break;
                // SS3 posts this key. In the menu it is used only by the SS3('10_8') entry.
                case "D2_1_3": D2_1_3(); break;
                // MB posts this key. S1_1 carries a section letter and MSG carries a template
                // code.
                case "D2_1_4": D2_1_4(); break;
                case "D2_1_5": D2_1_5(); break;
                case "D2_1_6": D2_1_6(); break;
                case "D2_1_7": D2_1_7(); break;
                case "D2_1_8": D2_1_8(); break;
                case "D2_1_9": D2_1_9(); break;
                case "D2_2": D2_2(); break;
                case "D2_2_1": D2_2_1(); break;
                case "D2_2_3": D2_2_3(); break;
                case "D2_2_4": D2_2_4(); break;
                case "D2_2_5": D2_2_5(); break;
                case "D2_2_6": D2_2_6(); break;
                case "D2_3": D2_3(); break;
                case "D2_3_1": D2_3_1(); break;
                case "D2_4": D2_4(); break;
                case "D2_4_1": D2_4_1(); break;
                case "D2_4_2": D2_4_2(); break;
                case "D2_4_3": D2_4_3(); break;
                case "D2_4_4": D2_4_4(); break;
                case "D2_4_5": D2_4_5(); break;
                case "D2_4_6": D2_4_6(); break;
                case "D2_4_7": D2_4_7(); break;
                case "D2_4_8": D2_4_8(); break;

                case "D3_1": D3_1(); break;
                case "D3_1_1": D3_1_1(); break;
                case "D3_1_2": D3_1_2(); break;
                case "D3_1_2_L": D3_1_2_L(); break;
                case "D3_1_2_T_1": D3_1_2_T_1(); break;
                case "D3_1_2_1": D3_1_2_1(); break;
                case "D3_1_2_2": D3_1_2_2(); break;
                case "D3_1_2_4": D3_1_2_4(); break;
                case "D3_1_4": D3_1_4(); break;
                case "D3_1_5": D3_1_5(); break;
                case "D3_1_6": D3_1_6(); break;
                case "D3_1_7": D3_1_7(); break;
                case "D3_1_8": D3_1_8(); break;
                case "D3_1_9": D3_1_9(); break;
                case "D3_1_Look": D3_1_Look(); break;
                case "D4_1": D4_1(); break;
                case "D4_1_2": D4_1_2(); break;
                case "D4_1_3": D4_1_3(); break;
                case "D4_1_4": D4_1_4(); break;
                case "D4_1_5": D4_1_5(); break;
                case "D4_1_6": D4_1_6(); break;

                // Reached by a plain GET link from the system settings section of the menu.
                case "MyCard": MyCard(); break;
                // Any key not listed above lands here, including keys that another page handles,
                // such as D2_5.
                default: D1_0(); break;
            }
        }
        /// <summary>
        /// Writes only the outer frameset. Unlike D1_1 and D1_2, it does not call Response.End, so
        /// the rest of the page lifecycle still runs after these writes.
        /// </summary>
        void D1_0()
        {
            // The title text comes from belrinia.GetSet with key "0". That is the same key the
            // menu's SS2('0') entry submits as S1_1.
            Response.Write("<title>" + belrinia.GetSet("0") + "</title>");
            // The column widths are 180 px for the menu, 8 px for the toggle bar and the rest for
            // Main. The script in D1_1_2 compares the exact string '180,8,*', so changing either
            // number here means changing it there too. The frameset name AD is how that script
            // reaches the cols value.
            Response.Write("<frameset id=F cols=180,8,* frameborder=NO border=0 framespacing=0 name=AD> ");
            // The frame name Left is not targeted by any link in this code, but Main below is.
            // Renaming Main would send every menu link and form L post to a new window.
            Response.Write("<frame name=Left scrolling=AUTO noresize src=AspxOS_Admin.aspx?A=D1_1 marginwidth=0 marginheight=0>");
            Response.Write("<frame name=middle noresize scrolling=NO src=AspxOS_Admin.aspx?A=D1_1_2>");
            Response.Write("<frame name=Main src=AspxOS_Admin.aspx?A=D1_2 scrolling=AUTO NORESIZE frameborder=0 marginwidth=10 marginheight=10 border=no>");
            Response.Write("</frameset>");
        }
        /// <summary>
        /// Writes the 8 px strip between the menu and Main. Clicking it hides or shows the menu by
        /// rewriting the parent frameset's columns.
        /// </summary>
        void D1_1_2()
        {
            Response.Write("<script>");
            // screen starts true, but showpic runs on load and overwrites it from the real column
            // string before any click can happen.
            Response.Write("var screen=true;i=0;width=0;");
            // Worked trace of a click. From the loaded state, screen is false, so cols becomes
            // '0,8,*', the menu collapses, screen becomes true and the icon switches to
            // turn_right. The next click takes the other branch and restores '180,8,*' with the
            // turn_left icon.
            Response.Write("function shiftwindow(){if(screen==false){parent.AD.cols='0,8,*';screen=true;OC.src='admin/img/turn_right.gif';}else if(screen==true){parent.AD.cols='180,8,*';screen=false;OC.src='admin/img/turn_left.gif';}}");
            // Syncs the flag and the icon with the current layout. Only the exact string '180,8,*'
            // counts as expanded, and any other value is treated as collapsed.
            Response.Write("function showpic(){a=parent.AD.cols;if(a=='180,8,*'){screen=false;OC.src='admin/img/turn_left.gif';}else{screen=true;OC.src='admin/img/turn_right.gif';}}");
            Response.Write("</script>");
            // onload=showpic() is what keeps the icon correct when this frame reloads while the
            // menu is collapsed. The oncontextmenu handler suppresses the right-click menu in this
            // frame.
            Response.Write("<body bgcolor=#7B9AE7 leftmargin=0 widthmargin=0 border=0 topmargin=0 oncontextmenu=self.event.returnValue=false onload=showpic()>");

            // The table's 8 px width matches the middle column of the frameset written by D1_0.
            Response.Write("<table border=0 width=8 style=cursor:hand height=100% cellpadding=0 cellspacing=0>");
            // The whole cell is the click target, so clicking anywhere down the strip toggles the
            // menu.
            Response.Write("<tr><td onclick=shiftwindow() title='全屏/半屏' valign=center>");
            // The ID OC is the handle both scripts use to swap the icon. The turn_right source
            // written here is replaced by showpic as soon as the page loads with the menu
            // expanded.
            Response.Write("<img ID=OC src=admin/img/turn_right.gif>");
            Response.Write("</td></tr>");
            Response.Write("</table>");
            Response.Write("</body>");
        }
        /// <summary>
        /// Writes the left menu. It is a set of collapsible sections whose entries either link
        /// straight to a page key or call small scripts that fill and submit form L. It ends with
        /// Response.End, so only this output reaches the browser.
        /// </summary>
        void D1_1()
        {
            Response.Write("<style>");
            Response.Write("img{border:0}");
            Response.Write("td{font-size:12px;}");
            Response.Write("BODY {");
            Response.Write("font-size:12px;");
            Response.Write("scrollbar-face-color:#7B9AE7;");
            Response.Write("scrollbar-shadow-color:#ADBEEF;");
            Response.Write("scrollbar-highlight-color:#ADBEEF;");
            Response.Write("scrollbar-3dlight-color:#eee;");
            Response.Write("scrollbar-darkshadow-color:#eee;");
            Response.Write("scrollbar-track-color:#7B9AE7;");
            Response.Write("scrollbar-arrow-color: #fff;");
            Response.Write("SCROLLBAR-BASE-COLOR:#fff;");
            Response.Write("}");
            Response.Write("A:active{color:#000;text-decoration:none}");
            Response.Write("A:visited{color:#000;text-decoration:none}");
            Response.Write("A:hover{color: #00f;text-decoration:underline}");
            Response.Write("A{color:#000;font-size:12px;text-decoration:none}");
            Response.Write("A.link1:active{color:#fff;text-decoration:none}");
            Response.Write("A.link1:visited{color:#fff;text-decoration:none}");
            Response.Write("A.link1:hover{color: #eef;text-decoration:underline}");
            Response.Write("A.link1{color:#fff;font-size:12px;text-decoration:none}");
            Response.Write(".F1{color:#fff;FILTER:glow(color=#000000,strength=2);font-weight:900;}");
            Response.Write(".F2{color:#008}");
            Response.Write("li{color:#009}");
            Response.Write(".ad{color:#fff;FILTER:glow(color=#000000,strength=2);font-weight:900;background-image:url('admin/img/admin_bg_1.gif');}");
            Response.Write("</style>");
            // These two calls write into the menu's output between the style block and the body,
            // so their output comes before the body opens.
            belrinia.JsCo();
            belrinia.JsIs();
            Response.Write("<body bgcolor=#7B9AE7>");
            // Form L carries every scripted menu action. It posts back to this page with target
            // Main, so results replace the Main frame while the menu stays loaded. Each script
            // below sets A before submitting, so the D2_1_0 written here only matters if the form
            // is submitted some other way.
            Response.Write("<table width=100%><form name=L method=post action='AspxOS_Admin.aspx' target='Main'><input type=hidden name=A value='D2_1_0'><input type=hidden name=S1_1 value=''><input type=hidden name=MSG value=''><input type=hidden name=MSG2 value=''><input type=hidden name=CK value=''></form><tr align=center><td ID=Power class=F1><a class=link1 href=http://portal.example target=_blank>AspxOS系统</a></td></tr></table>");
            // The home link reloads D1_2 into Main. The exit link clears the opener of the
            // frameset window and then closes that window, which takes the whole admin frameset
            // with it.
            Response.Write("<table width=100% background='admin/img/admin_bg_1.gif'><tr align=center height=20 ><td><a href=AspxOS_Admin.aspx?A=D1_2 target=Main>管理首页</a></td><td><a href=# onclick=parent.opener=null;parent.close()>退出管理</a></td></tr></table>");
            Response.Write("<table width=100% cellspacing=0 cellpadding=0 bgcolor=#D6DFF7 style=line-height:120%>");


            // Each section header passes CO the ID of a table that starts with display:none. The
            // string passed must equal that ID exactly, as Set_1 does here and as Set_4, Set_2,
            // Set_3, Set_11 and Set_S do below.
            Response.Write("<tr align=center height=25><td class=ad><a href=javascript:CO('Set_1') >系统设置管理</a></td></tr>");
            Response.Write("<tr><td>");
            Response.Write("<table ID=Set_1 cellspacing=0 cellpadding=0 style=display:none;line-height:120%><tr><td>");
            Response.Write("<ol>");
            // Plain links carry A in the query string and open in Main, so they arrive as GET
            // requests. The script entries below arrive as POSTs through form L.
            Response.Write("<li><a style=color:#f00 href=AspxOS_Admin.aspx?A=D1_3 target=Main>系统的核心设置</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D2_2_3 target=Main><font color=blue>创建</font> SQL数据库</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D2_2 target=Main><font color=blue>复制</font>数据库资料</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D2_3 target=Main><font color=blue>转换</font>别站的数据</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D2_2_5 target=Main><font color=blue>升级</font>·整理数据</a>");
            // For example, SS2('0') sets L.A to D2_1 and L.S1_1 to 0, then submits, so Page_Load
            // dispatches to D2_1 with S1_1=0 in the form data.
            Response.Write("<li><a href=javascript:SS2('0') >网站title设置</a>");
            Response.Write("<li><a href=javascript:SS2('6') >需要屏蔽的字词</a>");
            Response.Write("<li><a href=javascript:SS2('9_23') >自动审核的字词</a>");
            Response.Write("<li><a href=javascript:SS2('9_24') >免审核用户名单</a>");
            Response.Write("<li><a href=javascript:SS2('3') >网站跟踪器开关</a>");
            Response.Write("<li><a href=javascript:SS2('9_33') >网站的公用代码</a>");
            Response.Write("<li><a href=javascript:SS2('8') >网站的总导航条</a>");
            Response.Write("<li><a href=javascript:SS2('9') >网站的版权信息</a>");
            Response.Write("<li><a href=javascript:SS2('9_1') >帐号的加密参数</a>");
            Response.Write("<li><a href=javascript:SS2('9_2') >邮箱服务器设置</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D1_3_1 target=Main>系统级的超管员</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D1_6 target=Main>系统级的总管员</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=MyCard target=Main>查看注册卡信息</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D1_2_1 target=Main>网站记数器清零</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D1_2_2 target=Main>重新起动本网站</a>");
            Response.Write("</ol>");
            Response.Write("</td></tr></table>");
            Response.Write("</td></tr>");


            Response.Write("<tr align=center height=25><td class=ad><a href=javascript:CO('Set_4') ><b>网站页面管理</b></a></td></tr>");
            Response.Write("<tr><td><table cellspacing=0 cellpadding=0 ID=Set_4 style=display:none;line-height:120%><tr><td>");
            Response.Write("<ol>");
            // Each section's administrator entry passes A1 as the first argument and a
            // section-specific pair after it: A3/3 here, then A2/2, A4/4 and A11/1 in the member,
            // community and ServU sections.
            Response.Write("<li><a href=javascript:SetP('A1','A3','3') >网站系统管理员</a>");
            Response.Write("<li><a href=javascript:SS2('7') >首页重定向设置</a>");
            // Nested groups follow the same pattern as the sections, except that CO shows or hides
            // a div with IDs such as G0_2, G10_1 or G12_2 instead of a table.
            Response.Write("<li><a href=javascript:CO('G0_2') >网页的代码管理</a>");
            Response.Write("<div ID=G0_2 style=display:none><dl>");
            Response.Write("<li><a href=javascript:MB('I','02') >导航链接</a>");
            Response.Write("<li><a href=javascript:MB('I','1') >首页管理</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D4_1 target=Main>网页管理</a>");

            Response.Write("</dl></div>");
            Response.Write("</ol>");
            Response.Write("</td></tr></table>");
            Response.Write("</td></tr>");


            Response.Write("<tr align=center height=25><td class=ad><a href=javascript:CO('Set_2') >会员系统管理</a></td></tr>");
            Response.Write("<tr><td>");
            Response.Write("<table ID=Set_2 cellspacing=0 cellpadding=0 style=display:none;line-height:120%><tr><td>");
            Response.Write("<ol>");
            Response.Write("<li><a href=javascript:SetP('A1','A2','2') >会员系统管理员</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D1_6_3 target=Main>会员的帐号管理</a>");
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D1_6_IP target=Main>IP的封锁与管理</a>");
            Response.Write("<li><a href=javascript:CO('G10_1') >会员系统的设置</a>");
            Response.Write("<div ID=G10_1 style=display:none><dl>");
            Response.Write("<li><a href=javascript:SS2('9_20') >兼容动网</a>");
            Response.Write("<li><a href=javascript:SS2('9_22') >等级称号</a>");
            Response.Write("<li><a href=javascript:SS2('10_4') >新人送分</a>");
            // This is the only entry that uses SS3, so it posts A=D2_1_3 rather than the D2_1 used
            // by its neighbours.
            Response.Write("<li><a href=javascript:SS3('10_8') >头像设置</a>");
            Response.Write("<li><a href=javascript:SS2('1') >关闭注册</a>");
            Response.Write("<li><a href=javascript:SS2('4') >邮箱检验</a>");
            Response.Write("<li><a href=javascript:SS2('5') >禁止帐号</a>");
            Response.Write("<li><a href=javascript:SS2('10_8_2') >密码破解</a>");
            Response.Write("</dl></div>");
            Response.Write("<li><a href=javascript:CO('G10_2') >页面的模板管理</a>");
            Response.Write("<div ID=G10_2 style=display:none><dl>");
            Response.Write("<li><a href=javascript:MB('U','02') >导航模版</a>");
            Response.Write("<li><a href=javascript:MB('U','00') >上传页的CSS</a>");
            Response.Write("<li><a href=javascript:MB('U','14') >翻页模版</a>");
            Response.Write("<li><a href=javascript:MB('U','1') >申请帐号</a>");
            Response.Write("<li><a href=javascript:MB('U','2') >会员注册</a>");
            Response.Write("<li><a href=javascript:MB('U','2A') >会员注册2</a>");
            Response.Write("<li><a href=javascript:MB('U','3') >会员登陆</a>");
            Response.Write("<li><a href=javascript:MB('U','4') >会员资料</a>");
            Response.Write("<li><a href=javascript:MB('U','5') >修改资料</a>");
            Response.Write("<li><a href=javascript:MB('U','6') >修改资料2</a>");
            Response.Write("<li><a href=javascript:MB('U','7') >修改密码</a>");
            Response.Write("<li><a href=javascript:MB('U','8') >找回密码</a>");
            Response.Write("<li><a href=javascript:MB('U','9') >找回密码2</a>");
            Response.Write("<li><a href=javascript:MB('U','10') >社区信箱</a>");
            Response.Write("<li><a href=javascript:MB('U','12') >信件阅读</a>");
            Response.Write("<li><a href=javascript:MB('U','13') >网址收藏</a>");
            Response.Write("<li><a href=javascript:MB('U','15') >通 讯 录</a>");
            Response.Write("<li><a href=javascript:MB('U','17') >通讯修改</a>");
            Response.Write("<li><a href=javascript:MB('U','18') >记 事 本</a>");
            Response.Write("<li><a href=javascript:MB('U','20') >记事修改</a>");
            Response.Write("<li><a href=javascript:MB('U','21') >记事阅读</a>");
            Response.Write("<li><a href=javascript:MB('U','22') >查看在线</a>");
            Response.Write("</dl></div>");
            Response.Write("<li><a href=javascript:SS2('9_3') >社区邮件保存期</a>");
            Response.Write("<li><a href=javascript:SS2('9_4') >社区邮件翻页值</a>");
            Response.Write("<li><a href=javascript:SS2('9_5') >收藏网站翻页值</a>");
            Response.Write("<li><a href=javascript:SS2('9_6') >通 讯 录翻页值</a>");
            Response.Write("<li><a href=javascript:SS2('9_7') >记 事 本翻页值</a>");
            Response.Write("</ol>");
            Response.Write("</td></tr></table>");
            Response.Write("</td></tr>");
            Response.Write("<tr align=center height=25><td class=ad><a href=javascript:CO('Set_3') >社区设置管理</a></td></tr>");
            Response.Write("<tr><td>");
            Response.Write("<table ID=Set_3 cellspacing=0 cellpadding=0 style=display:none;line-height:120%><tr><td>");
            Response.Write("<ol>");
            Response.Write("<li><a href=javascript:SetP('A1','A4','4') >社区系统管理员</a>");
            // Besides A, this link adds B1_5=B to the query string, and D3_1 receives both.
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D3_1&B1_5=B target=Main>版块创建与管理</a>");
            Response.Write("<li><a href=javascript:CO('G12_1') >社区系统的设置</a>");
            Response.Write("<div ID=G12_1 style=display:none><dl>");
            Response.Write("<li><a href=javascript:SS2('9_32') >审核设置</a>");
            Response.Write("<li><a href=javascript:SS2('10_1') >版主审核设置</a>");
            Response.Write("<li><a href=javascript:SS2('10_3') >图片审核设置</a>");
            Response.Write("<li><a href=javascript:SS2('12_8') >左侧目录</a>");
            Response.Write("<li><a href=javascript:SS2('12_9') >左侧框架宽度</a>");
            Response.Write("<li><a href=javascript:SS2('9_31') >发贴时间间隔</a>");
            Response.Write("<li><a href=javascript:SS2('10_2') >编辑时间</a>");
            Response.Write("<li><a href=javascript:SS2('9_8') >发贴得分</a>");
            Response.Write("<li><a href=javascript:SS2('9_9') >回贴得分</a>");
            Response.Write("<li><a href=javascript:SS2('9_10') >精华贴得分</a>");
            Response.Write("<li><a href=javascript:SS2('9_11') >推荐贴得分</a>");
            Response.Write("<li><a href=javascript:SS2('9_12') >每页显示主题数</a>");
            Response.Write("<li><a href=javascript:SS2('9_13') >每页显示内容数</a>");
            Response.Write("<li><a href=javascript:SS2('9_14') >收藏所需积分</a>");
            Response.Write("<li><a href=javascript:SS2('9_15') >置顶所需积分</a>");
            Response.Write("<li><a href=javascript:SS2('9_16') >总置顶所需积分</a>");
            Response.Write("<li><a href=javascript:SS2('9_27') >查询贴子所需积分</a>");
            Response.Write("<li><a href=javascript:SS2('9_17') >小字报所需积分</a>");
            Response.Write("<li><a href=javascript:SS2('9_18') >上传文件最大值</a>");
            Response.Write("<li><a href=javascript:SS2('9_19') >上传文件类型</a>");
            Response.Write("<li><a href=javascript:SS2('9_29') >上传所需积分</a>");
            Response.Write("<li><a href=javascript:SS2('9_26') >论坛首页设置</a>");
            Response.Write("<li><a href=javascript:SS2('9_28') >总览式首页主题数</a>");
            Response.Write("</dl></div>");
            Response.Write("<li><a href=javascript:CO('G12_2') >页面的模板管理</a>");
            Response.Write("<div ID=G12_2 style=display:none><dl>");
            Response.Write("<li><a href=javascript:MB('B','02') >导航模版</a>");
            Response.Write("<li><a href=javascript:MB('B','00') >上传页的CSS</a>");
            Response.Write("<li><a href=javascript:MB('B','7') >翻页模版</a>");
            Response.Write("<li><a href=javascript:MB('B','1') >左面目录树</a>");
            Response.Write("<li><a href=javascript:MB('B','2') >框架中间页</a>");
            Response.Write("<li><a href=javascript:MB('B','4') >配置兴趣页</a>");
            Response.Write("<li><a href=javascript:MB('B','3') >主题列表页</a>");
            Response.Write("<li><a href=javascript:MB('B','9') >论坛发贴页</a>");
            Response.Write("<li><a href=javascript:MB('B','5') >发贴返回页</a>");
            Response.Write("<li><a href=javascript:MB('B','14') >阅读贴子页</a>");
            Response.Write("<li><a href=javascript:MB('B','19') >移动贴子页</a>");
            Response.Write("<li><a href=javascript:MB('B','22') >小字报发贴页</a>");
            Response.Write("<li><a href=javascript:MB('B','28') >小字报阅读页</a>");
            Response.Write("<li><a href=javascript:MB('B','26') >投票栏模板</a>");
            Response.Write("<li><a href=javascript:MB('B','10') >上传查看页</a>");
            Response.Write("<li><a href=javascript:MB('B','32') >平铺式首页</a>");
            Response.Write("<li><a href=javascript:MB('B','36') >总览式首页</a>");
            Response.Write("</dl></div>");
            // The link adds W2_4=1 to the query string next to A=D2_4.
            Response.Write("<li><a href=AspxOS_Admin.aspx?A=D2_4&W2_4=1 target=Main>友情链接的管理</a>");
            // This link goes to AspxOS_BBS.aspx, not to this page, so its A=D2_5 is handled by
            // that page's code. This page's switch has no D2_5 case.
            Response.Write("<li><a href=AspxOS_BBS.aspx?A=D2_5 target=Main>贴子的审核管理</a>");
            Response.Write("</ol>");
            Response.Write("</td></tr></table>");
            Response.Write("</td></tr>");


            Response.Write("<tr align=center height=25><td class=ad><a href=javascript:CO('Set_11') ><b>ServU系统管理</b></a></td></tr>");
            Response.Write("<tr><td><table cellspacing=0 cellpadding=0 ID=Set_11 style=display:none;line-height:120%><tr><td>");
            Response.Write("<ol>");
            Response.Write("<li><a href=javascript:SetP('A1','A11','1') >设置管理员</a>");
            Response.Write("<li><a href=javascript:SS2('9_21') >设置安装目录</a>");
            Response.Write("<li><a href=javascript:CO('G11_2') >页面的模板管理</a>");
            Response.Write("<div ID=G11_2 style=display:none><dl>");
            Response.Write("<li><a href=javascript:MB('F','02') >导航模版</a>");
            Response.Write("<li><a href=javascript:MB('F','2') >ServU首页</a>");
            Response.Write("<li><a href=javascript:MB('F','4') >杳看许可页</a>");
            Response.Write("<li><a href=javascript:MB('F','1') >左面目录树</a>");
            Response.Write("<li><a href=javascript:MB('F','3') >创建新帐号</a>");
            Response.Write("<li><a href=javascript:MB('F','5') >帐户列表页</a>");
            Response.Write("<li><a href=javascript:MB('F','6') >帐户修改页</a>");
            Response.Write("<li><a href=javascript:MB('F','7') >帐号修改页</a>");
            Response.Write("</dl></div>");

            Response.Write("</ol>");
            Response.Write("</td></tr></table>");
            Response.Write("</td></tr>");

            Response.Write("<tr align=center height=25><td class=ad><a href=javascript:CO('Set_S') ><b>www.portal.example</b></a></td></tr>");
            Response.Write("<tr><td><table cellspacing=0 cellpadding=0 ID=Set_S style=display:none;line-height:120%><tr><td>");
            Response.Write("<ol>");

            Response.Write("</ol>");
            Response.Write("</td></tr></table>");
            Response.Write("</td></tr>");

            Response.Write("</table>");

            // Each function maps a menu click to one value of A: SS to D2_1_0, SS2 to D2_1, SS3 to
            // D2_1_3, MB to D2_1_4 and SetP to D1_7_1. S1_1 and MSG are reused with different
            // meanings depending on which function filled them.
            Response.Write("<script>");
            Response.Write("function SS(S1_1,MSG)");
            Response.Write("{");
            Response.Write("L.A.value='D2_1_0';L.S1_1.value=S1_1;L.MSG.value=MSG;document.L.submit();return;");
            Response.Write("}");
            Response.Write("function SS2(S1_1)");
            Response.Write("{");
            // Only A and S1_1 are reset here. The menu page stays loaded because the form targets
            // another frame, so a MSG or MSG2 value left by an earlier MB or SetP click is still
            // in the form and gets posted again with this submit.
            Response.Write("L.A.value='D2_1';L.S1_1.value=S1_1;document.L.submit();return;");
            Response.Write("}");
            Response.Write("function SS3(S1_1)");
            Response.Write("{");
            Response.Write("L.A.value='D2_1_3';L.S1_1.value=S1_1;document.L.submit();return;");
            Response.Write("}");
            Response.Write("function MB(M1_1,M1_2)");
            Response.Write("{");
            Response.Write("L.A.value='D2_1_4';L.S1_1.value=M1_1;L.MSG.value=M1_2;document.L.submit();return;");
            Response.Write("}");
            // This is the only function that fills MSG2. It puts its first argument there, the
            // second into S1_1 and the third into MSG.
            Response.Write("function SetP(Admin,M3_1,M3_2)");
            Response.Write("{");
            Response.Write("L.A.value='D1_7_1';L.MSG2.value=Admin;L.S1_1.value=M3_1;L.MSG.value=M3_2;document.L.submit();return;");
            Response.Write("}");
            Response.Write("</script>");
            // Ends the response here, so the page's own markup and later lifecycle stages add
            // nothing after the menu and its scripts.
            Response.End();
        }
        /// <summary>
        /// Writes the start page shown in Main. It starts with Banner_Admin's output and ends the
        /// response once its own fixed markup is written.
        /// </summary>
        void D1_2()
        {
            // Called first so that its output appears above the heading row.
            Banner_Admin();
            // Besides the heading, this line writes an iframe named temp with zero width and
            // height, which loads temp.htm without taking any visible space.
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：后台首页</td></tr></table><iframe name=temp taret=temp src=temp.htm marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");
            Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18>欢迎使用AspxOS.Com系统</td></tr>");
            Response.Write("<tr><td><table width=100%>");
            Response.Write("<table width=100%>");
            Response.Write("</table></td></tr></table>");

            // Stops the response as D1_1 does, so nothing is appended after the welcome table.
            Response.End();
        }
    }
}
