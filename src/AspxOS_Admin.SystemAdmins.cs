/*
 * Renders the admin pages for database settings and for the list of system administrators, which
 * are the P_QZ_U3 rows with U3_1='A0'. D1_3 writes the settings form, and its buttons post action
 * D1_4 to the page or D1_5 into a hidden iframe. D1_3_1 reads setting I10 and the current login,
 * then shows a form to create the first administrator, shows the list from D1_3_3, or redirects.
 * D1_3_3 pages the list through D1_3_3_SQL or D1_3_3_MDB, and its row links post the row id back
 * as D1_3_4 (delete) or D1_3_5 (edit form). The create, add and edit forms all submit to D1_3_2.
 * Every write is followed by User_U3_Ref and then a redirect to GoToBack.
 */
namespace AspxOS_EvviTor {
  using System;
  using System.Web;
  using System.Web.UI;
  using System.Data.SqlClient;
  using System.Data.OleDb;

  public partial class AspxOS_Admin : System.Web.UI.Page {

      /// <summary>
      /// True only for a non-empty string made entirely of ASCII digits. For example "42" passes,
      /// while null, "", "-1", "4 2" and full-width digits fail. Length is not limited, so this
      /// checks characters only. D1_3_4 and D1_3_5 put the ID into SQL text only when this returns
      /// true.
      /// </summary>
      private static bool IsIdNumber(string s) {
          if (s == null || s.Length == 0) return false;
          foreach (char ch in s) {
              if (ch < '0' || ch > '9') return false;
          }
          return true;
      }

      /// <summary>
      /// Renders the database-parameter form prefilled from the GetMy settings I1 to I10 and from
      /// GetSet("9_25"). Nothing is saved here: saving and testing happen in the actions the form
      /// posts to.
      /// </summary>
      void D1_3() {
          //[系统设置]-[数据库参数设置]
          Banner_Admin(); //管理界面头部
          GetPower1(); //权限分配
          belrinia.IsReg(evvitor());

          string I1 = "localhost" ;
          string I2 = "AspxOS" ;
          string I3 = "AspxOS" ;
          string I4 = "AspxOS" ;
          string I5 = "Data/#AspxOS.MDB" ;

          string I6 = "" ;
          string I7= "" ;
          string I8 = "" ;
          string I9= "" ;
          string I10 = "" ;
          //网址( 授权 )

          string TmpHttp;
          string I9_25;
          I9_25 =  "1" ;
          I9_25 = belrinia.GetSet("9_25"); //不要删此句

          TmpHttp = Request.Url.ToString().ToLower().Replace("/aspxos_admin.aspx?a=d1_3","");
          // Clears Application["Myset_ID"] between Lock and UnLock, so the write is serialized
          // with other requests that use application state.
          Application.Lock();
          Application["Myset_ID"] = null;
          Application.UnLock();

          I1 = belrinia.GetMy("I1");
          I2 = belrinia.GetMy("I2");
          I3 = belrinia.GetMy("I3");
          I4 = belrinia.GetMy("I4");
          I5 = belrinia.GetMy("I5");
          I6 = belrinia.GetMy("I6");
          I7 = belrinia.GetMy("I7");
          I8 = belrinia.GetMy("I8");
          I9 = belrinia.GetMy("I9");
          I10 = belrinia.GetMy("I10");
          //====================================== 
          if (I6 == "") I6 = TmpHttp;
          Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：数据库参数设置</td></tr></table>");
          // This zero-size iframe named temp is the target that T() submits the form into, so the
          // database test runs without leaving the page.
          Response.Write("<iframe name=temp taret=temp src=AspxOS_Temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");

          Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
          Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'>");
          // Stored values go inside single-quoted attribute values, so each one passes through
          // AttrEncode before it is written.
          Response.Write("<tr><td align=right width=300>SQL数据库服务器：</td><td><input type=text name=I1 value='" + AttrEncode(I1) + "'> ( MSSQL数据库服务器的IP,一般都填：127.0.0.1 )</td></tr>");
          Response.Write("<tr><td align=right>SQL数据库登陆帐号：</td><td><input type=text name=I2 value='" + AttrEncode(I2) + "'> ( MSSQL数据库用户登陆名称 )</td></tr>");
          Response.Write("<tr><td align=right>SQL数据库登陆密码：</td><td><input type=text name=I3 value='" + AttrEncode(I3) + "'> ( MSSQL数据库用户登陆密码 )</td></tr>");
          Response.Write("<tr><td align=right>SQL数据库名称：</td><td><input type=text name=I4 value='" + AttrEncode(I4) + "'> ( MSSQL数据库名称 )</td></tr>");
          Response.Write("<tr><td align=right>MDB数据库路径：</td><td><input type=text name=I5 value='" + AttrEncode(I5) + "'> ( Access数据库文件所在目录+文件名，使用默认的名字一般别人都下载不了的 )</td></tr>");
          Response.Write("<tr>");
          Response.Write("<td align=right valign=top>网址( 授权信息 )：</td>");
          Response.Write("<td><input maxlength=80 type=text name=I6 size=60 value='" + AttrEncode(I6) + "'><font color=red>*</font> ");
          Response.Write("<br>( 格式为：“" + AttrEncode(TmpHttp) + "”多个网址之间用英文逗号\",\"隔开 )</td></tr>");
          // "Low" always carries checked, and "Medium" also gets it when the stored value is "2".
          // Browsers keep the last checked radio in a group, so "2" shows as Medium and anything
          // else shows as Low.
          Response.Write("<tr><td align=right><font color=red>安全等级：</font></td><td><input type=radio name=I9_25 value='1' checked>低&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=I9_25 value='2' " + (I9_25 == "2" ? " checked" : "") + ">中</td></tr>");
          Response.Write("<tr><td align=right>站长信箱：</td><td><input type=text name=I7 value='" + AttrEncode(I7) + "'> </td></tr>");
          Response.Write("<tr><td align=right>登陆帐号：</td><td><input type=text name=I8 value='" + AttrEncode(I8) + "'> ( 站长在官方网站http://vendor-portal.example的登陆帐号 )</td></tr>");
          // "0" selects MSSQL. "1" or an empty value selects Access, so Access is the default when
          // nothing is stored.
          Response.Write("<tr><td align=right>使用数据库类型：</td><td><input type=radio name=I9 value='0'" + (I9 == "0" ? " checked " : "") + ">使用MSSQL数据库 &nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=I9 value='1' " + (I9 == "1" || I9 == "" ? " checked " : "") + ">使用Access数据库 </td></tr>");
          // I10 controls the check in D1_3_1: "0" or empty shows the pass option as selected, and
          // "1" selects check.
          Response.Write("<tr><td align=right><font color=red><b>安全检查开关：</b></font></td><td><input type=radio name=I10 value='0'" + (I10 == "0" || I10 == "" ? " checked " : "") + "><font color=red>放行</font> &nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=I10 value='1' " + (I10 == "1" ? " checked " : "") + ">检查 </td></tr>");
          Response.Write("<tr><td height=4 colspan=8></td></tr>");

          Response.Write("<tr><td colspan=8 style='border:1 solid #f00;padding:8'>");

          Response.Write("<font color=red><li>网址( 授权信息 )：</font>当安全等级设为中时，能巩固你的网站安全，使你的网站固若金汤！此处填写<font color=red>你网站的访问网址</font>，如果填错，将不能发贴、不能修改资料，如果每次发贴或改资料操作会弹出“欢迎光临***”字样就说明“网址授权”此处没填对。 比如在本机测试，在IE地址栏中也要输http://127.0.0.1访问，就填http://127.0.0.1<br>");
          Response.Write("<font color=red><li>安全检查开关：</font><b>当处于“<font color=red>放行</font>”状态时，任何人都能对网站的数据库参数进行设置和查看。</b>所以，站长在安装设置好系统的数据库之后，要立即去 [系统权限的设置] 设置一个身份为：<b><font color=red>系统管理员</font></b>，权限为：<b><font color=red>[系统主管]</font></b>的帐号，然后把安全开关设置为“检查”状态。<br>");
          Response.Write("<font color=red><li>注意：</font>在把安全开关设置为“检查”状态之前，请确定你已经拥有一个身份为：<b><font color=red>系统管理员</font></b>，权限为：<b><font color=red>[系统主管]</font></b>的帐号，否则，你将失去对此系统的最高管理权。<br>");
          Response.Write("<font color=red><li>注意：</font>启用安全等级＂中＂后，对于在本机调试时的访问时＂网址( 授权信息 )＂中地址栏不能埴成：http://localhost ，必须是本机真实ＩＰ地址。");
          Response.Write("</td></tr>");

          // The cell with ID=Test is where T() writes its "testing" text.
          Response.Write("<tr><td height=45 colspan=8 ID=Test align=center style=color:#f00></td></tr>");
          Response.Write("<tr><td height=4 colspan=8><hr></td></tr>");
          // Both buttons are type=button, so the form is sent only through T() or OK(), and each
          // sets the hidden field A to choose the server action.
          Response.Write("<tr><td align=center colspan=2><input type=hidden name=A value='D1_4'><input type=button value=' 确 定 ' onclick=OK()> <input type=button value=' 测试数据库 ' onclick=T()> <br><br></td></tr>");
          Response.Write("</form></table><br>");
          Response.Write("<script>");
          Response.Write("function T()");
          Response.Write("{");
          Response.Write("Test.innerHTML='开始测试......';");
          // Posts action D1_5 into the hidden iframe, so the current page stays in place.
          Response.Write("L.A.value='D1_5';document.L.target='temp';document.L.submit();return;");
          Response.Write("}");
          Response.Write("function OK()");
          Response.Write("{");
          // Posts action D1_4 into the current window.
          Response.Write("L.A.value='D1_4';document.L.target='_self';document.L.submit();return;");
          Response.Write("}");
          Response.Write("</script>");
      }
      /// <summary>
      /// Decides what the administrator screen shows. ck2 starts as the raw I10 setting. With
      /// I10="0" it becomes "Y" and the list opens for anyone. With I10="1" the user must be logged
      /// in: role value "1" gives "Y", and an empty role combined with zero supreme admins sets ck1
      /// and shows the create form. Every other case, including an empty I10 or role "2", leads to
      /// the insufficient-permission redirect.
      /// </summary>
      void D1_3_1() {

          Banner_Admin(); //管理界面头部
          belrinia.JsCo();
          belrinia.JsIs();

          string A;
          string B = "0";
          string ck;
          string ck1 = "N";
          string ck2 = "N";
          ck2 = belrinia.GetMy("I10");
          if (ck2 == "1") {
              if (belrinia.User_HY(LoginName, "") != "Y") { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。"); }
              A = belrinia.User_U3_2_Get(LoginName, "A0");
              // An empty result means the login has no A0 role. The creation form is offered only
              // while the count of U3_2='1' rows is "0", which is the bootstrap path for the first
              // administrator.
              if (A == "") {
                  ck = "select count(*) as c from P_QZ_U3 where U3_1='A0' and U3_2='1'";
                  B = belrinia.GetMaxDB(ck);
                  if (B == "0") ck1 = "Y";
              }
              else {
                  if (A == "1") ck2 = "Y"; //系统管理员
              }
          }
          // With the check switched off (I10="0"), access is granted without any login test.
          if (ck2 == "0") ck2 = "Y";

          if (ck1 == "Y") {
              belrinia.JsCk();
              Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：创建系统管理员</td></tr></table>");
              Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
              Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())><tr><td><table width=100%>");
              // The hidden fields fix U3_1='A0' and U3_2='1', so the account created here becomes
              // a supreme administrator. The account box is prefilled with LoginName.
              Response.Write("<tr><td align=right width=200>会员登陆帐号：</td><td><input type=hidden name=U3_1 value='A0'><input type=hidden name=U3_2 value='1'><input type=text name=U1_1 value='" + LoginName + "' maxlength=20 size=30> （这个帐号将拥有本系统最高权限！）</td></tr>");
              Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
              Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=submit value=' 确 定 '> <br><br></td></tr>");
              Response.Write("</table></td></tr></form></table>");

              Response.Write("<script>function ck()");
              Response.Write("{");
              // Both client checks must return a nonzero value, otherwise submission is cancelled
              // and the account box is selected.
              Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
              Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
              Response.Write("}</script>");
          }
          else {
              if (ck2 == "Y") {
                  D1_3_3();
              }
              else {
                  belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
              }
          }

      }
      /// <summary>
      /// Creates or changes one administrator row. The account must exist in P_QZ_U1. If a row for
      /// the pair (U1_1, U3_1) already exists, only U3_2 is updated, otherwise a row is inserted,
      /// so this path keeps at most one row per account and role type. Inputs pass through SqlText
      /// before they are concatenated into SQL.
      /// </summary>
      void D1_3_2() {
          belrinia.IsReg(evvitor());
          GetPower1(); //权限分配

          string ck, U1_1, U3_1, U3_2, GoToBack;
          U1_1 = SqlText(belrinia.cf("U1_1"));
          U3_1 = SqlText(belrinia.cf("U3_1"));
          U3_2 = SqlText(belrinia.cf("U3_2"));
          // The forms from D1_3_3 and D1_3_5 send D1_3_1. The creation form in D1_3_1 sends no
          // GoToBack, so it falls back to D1_2.
          GoToBack = belrinia.cfw("GoToBack");
          if (GoToBack == "") GoToBack = "D1_2";

          if (U1_1 != "") {
              ck = "select U1_ID from P_QZ_U1 where U1_1='" + U1_1 + "'";
              if (belrinia.CkDB(ck) == "Y") {
                  ck = "select U3_ID from P_QZ_U3 where U1_1='" + U1_1 + "' and U3_1='" + U3_1 + "'";
                  if (belrinia.CkDB(ck) == "N") {
                      ck = "insert into P_QZ_U3(U1_1,U3_1,U3_2) values('" + U1_1 + "','" + U3_1 + "','" + U3_2 + "')";
                      belrinia.WriteDB(ck);
                  }
                  else {
                      ck = "update P_QZ_U3 set U3_2='" + U3_2 + "' where U1_1='" + U1_1 + "' and U3_1='" + U3_1 + "'";
                      belrinia.WriteDB(ck);
                  }

                  // Refreshes the cached role data after the write and before the redirect, so the
                  // next page sees the change.
                  belrinia.User_U3_Ref();
                  belrinia.GoTo("AspxOS_Admin.aspx?A=" + GoToBack);
              }
              else {
                  belrinia.GoTo("AspxOS_Admin.aspx?A=" + GoToBack, "没有这个帐号，操作失败！");
              }
          }
          else {
              belrinia.GoTo("AspxOS_Admin.aspx?A=" + GoToBack, "没有填写帐号，操作失败！");
          }
      }
      /// <summary>
      /// Writes two forms. The hidden form Reg is submitted by DelU and ChgU below with an action
      /// and a row ID. Form L is the add form inside table Set_1, which starts hidden and is
      /// revealed by the CO('Set_1') link. New admins default to U3_2='2'.
      /// </summary>
      void D1_3_3() {
          GetPower1(); //权限分配
          Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：创建系统管理员</td></tr></table>");
          Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
          Response.Write("<tr align=right><td class=ad><a href=javascript:CO('Set_1') ><b>添加新的系统管理员</b></a></td></tr>");
          Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx'>");
          Response.Write("<input type=hidden name=A value=''>");
          Response.Write("<input type=hidden name=GoToBack value='D1_3_1'>");
          Response.Write("<input type=hidden name=ID value=''>");
          Response.Write("</form>");
          Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
          // display:none keeps the add form collapsed until the link above is clicked.
          Response.Write("<tr><td><table width=100% ID=Set_1 style=display:none>");
          Response.Write("<tr><td align=right width=100>会员登陆帐号：</td><td><input type=hidden name=U3_1 value='A0'><input type=text name=U1_1 value='' maxlength=20 size=30> （这个帐号将拥有本系统最高权限！）</td></tr>");
          Response.Write("<tr><td align=right>权限分配：</td><td><input type=radio name=U3_2 value='1'> 系统主管&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=U3_2 value='2' checked> 事务主管</td></tr>");
          Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
          Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_3_1'><input type=submit value=' 确 定 '> <br><br></td></tr>");
          Response.Write("</table></td></tr></form></table>");
          Response.Write("<script>function ck()");
          Response.Write("{");
          Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
          Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
          Response.Write("}</script>");

          Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
          Response.Write("<td align=center>");
          Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
          Response.Write("<tr>");

          Response.Write("<td align=center colspan=8 height=68>--== 系 统 管 理 员 列 表  ==--</td>");
          Response.Write("</tr>");
          Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>身份/权限</td><td>帐号 / IP地址</td><td>手机</td><td>权限/时间</td><td>修改</td><td>删除</td></tr>");
          // Rows come from whichever database SelSQL reports, "0" for MSSQL and "1" for Access.
          // Any other value writes no rows, but the header and scripts are still written.
          switch (belrinia.SelSQL()) {
              case "0": //SQL数据库
                  D1_3_3_SQL();
                  break;
              case "1": //MDB数据库
                  D1_3_3_MDB();
                  break;
          }

          Response.Write("<script>");
          Response.Write("function DelU(ID)");
          Response.Write("{");
          // DelU posts action D1_3_4 and ChgU posts D1_3_5, each with the clicked row's U3_ID in
          // Reg.ID and GoToBack set to D1_3_1.
          Response.Write("document.Reg.A.value='D1_3_4';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
          Response.Write("}");
          Response.Write("function ChgU(ID)");
          Response.Write("{");
          Response.Write("document.Reg.A.value='D1_3_5';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
          Response.Write("}");
          Response.Write("</script>");
          Response.Write("</table>");
          Response.Write("</td>");
          Response.Write("</TR>");
          Response.Write("</table>");
      }
      /// <summary>
      /// Writes one page of up to 12 admin rows from MSSQL. It fetches the top page_nx rows, newest
      /// U3_ID first, then skips the first page_ny of them. Example with SumPage=30: NextPage "1"
      /// gives page_nx=24 and page_ny=12, so rows 13 to 24 are shown. NextPage "2" gives page_ny=24
      /// and NewMail=6, so page_nx=30 and rows 25 to 30 are shown.
      /// </summary>
      void D1_3_3_SQL() {
          string U3_ID, U1_1, U3_1, U3_2;
          string A = "D1_3_1";
          string B2 = ""; //  空字符
          string sSQL, sSQL3, sSQL4;
          int PageBar = 12; //每页条数
          int NewMail;
          int SumPage = 0;

          sSQL3 = "select count(*) as c from P_QZ_U3 where U3_1='A0'";
          sSQL4 = " * from P_QZ_U3 where U3_1='A0' order by U3_ID DESC";
          SumPage = System.Convert.ToInt32(belrinia.GetSqlMax(sSQL3));
          int nx, page_nx, page_ny, PageNum;
          string NextPage = belrinia.ck("NextPage");
          string NextPage8 = belrinia.ck("NextPage8");
          // NextPage is zero-based. NextPage8, when present, overrides it and is one-based, hence
          // the minus one.
          if (NextPage != "") { nx = System.Convert.ToInt32(NextPage); } else { nx = 0; };
          if (NextPage8 != "") { nx = System.Convert.ToInt32(NextPage8) - 1; };
          // Clamps a page number past the end. With SumPage=30, NextPage "5" gives 60>=30, so nx
          // becomes 30/12=2.
          if (nx * PageBar >= SumPage) nx = SumPage / PageBar;
          if (nx >= 0) { page_nx = (nx + 1) * PageBar; } else { page_nx = PageBar; };
          page_ny = page_nx - PageBar;
          NewMail = SumPage - page_ny;
          // Integer division, so 30 rows give PageNum=2.
          PageNum = SumPage / PageBar;
          if (PageNum.ToString().IndexOf(".") > 0) PageNum++;
          if (NewMail > PageBar) NewMail = PageBar;
          // Trims the top count on a short last page so it stops at SumPage.
          if (NewMail <= PageBar) page_nx = page_ny + NewMail;
          // PageEnd=Y jumps to the last 12 rows. With SumPage=30 that is page_ny=18 and
          // page_nx=30. With fewer than 12 rows page_ny goes negative and the skip loop does
          // nothing.
          if (belrinia.ck("PageEnd") == "Y") { page_nx = SumPage; page_ny = page_nx - PageBar; nx = PageNum; }
          // Keeps the query at "top 1" or more when the table has no A0 rows.
          if (page_nx < 1) page_nx = 1;
          sSQL = "select top " + page_nx + sSQL4;
          SqlConnection SQLcon = new SqlConnection(belrinia.MySQL());
          SQLcon.Open();
          SqlCommand com = new SqlCommand(sSQL, SQLcon);
          SqlDataReader Reader = com.ExecuteReader();
          // The reader is forward-only, so earlier pages are read and discarded. A false from Read
          // here only means the display loop below finds no row.
          for (int i = 0; i < page_ny; i++) { Reader.Read(); }
          for (int i = page_ny; i < page_nx; i++) {
              if (Reader.Read()) {
                  U3_ID = Reader["U3_ID"].ToString();
                  U1_1 = Reader["U1_1"].ToString();
                  U3_1 = Reader["U3_1"].ToString();
                  U3_2 = Reader["U3_2"].ToString();
                  string G1;
                  string G2;
                  G1 = "";
                  G2 = "";
                  // GetPowerName fills G1 and G2 by ref from the role type and level; they go to
                  // the first and fourth columns.
                  belrinia.GetPowerName(U3_1, U3_2, ref G1, ref G2);

                  Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                  Response.Write("<td>" + G1 + "</td>");
                  Response.Write("<td>" + U1_1 + "</td>");
                  Response.Write("<td>" + B2 + "</td>");
                  Response.Write("<td>" + G2 + "</td>");
                  Response.Write("<td><a href=javascript:ChgU('" + U3_ID + "') >修改</a></td>");
                  // The delete call is passed as a string to IS together with the confirmation
                  // prompt, rather than called directly.
                  Response.Write("<td><a href=javascript:IS('DelU(\"" + U3_ID + "\")','真的要删除吗？') >删除</a></td>");
                  Response.Write("</tr>");
              }
          }
          // Closing the connection also ends the open data reader on it.
          SQLcon.Close();

          // Passes A="D1_3_1" so pager links return through the access check in D1_3_1.
          Response.Write(belrinia.PageEnd("", "", SumPage, PageBar, PageNum, nx, A));
      }
      /// <summary>
      /// Same paging arithmetic and row output as D1_3_3_SQL, but the count comes from GetMdbMax
      /// and the rows come through OleDb on the MyMDB connection, so a change to one method needs
      /// the same change in the other.
      /// </summary>
      void D1_3_3_MDB() {
          string U3_ID, U1_1, U3_1, U3_2;
          string A = "D1_3_1";
          string B2 = ""; //  空字符
          string sSQL, sSQL3, sSQL4;
          int PageBar = 12;
          int NewMail;
          int SumPage = 0;

          sSQL3 = "select count(*) as c from P_QZ_U3 where U3_1='A0'";
          sSQL4 = " * from P_QZ_U3 where U3_1='A0' order by U3_ID DESC";
          SumPage = System.Convert.ToInt32(belrinia.GetMdbMax(sSQL3));
          int nx, page_nx, page_ny, PageNum;
          string NextPage = belrinia.ck("NextPage");
          string NextPage8 = belrinia.ck("NextPage8");
          if (NextPage != "") { nx = System.Convert.ToInt32(NextPage); } else { nx = 0; };
          if (NextPage8 != "") { nx = System.Convert.ToInt32(NextPage8) - 1; };
          if (nx * PageBar >= SumPage) nx = SumPage / PageBar;
          if (nx >= 0) { page_nx = (nx + 1) * PageBar; } else { page_nx = PageBar; };
          page_ny = page_nx - PageBar;
          NewMail = SumPage - page_ny;
          PageNum = SumPage / PageBar;
          if (PageNum.ToString().IndexOf(".") > 0) PageNum++;
          if (NewMail > PageBar) NewMail = PageBar;
          if (NewMail <= PageBar) page_nx = page_ny + NewMail;
          if (belrinia.ck("PageEnd") == "Y") { page_nx = SumPage; page_ny = page_nx - PageBar; nx = PageNum; }
          if (page_nx < 1) page_nx = 1;
          sSQL = "select top " + page_nx + sSQL4;
          OleDbConnection SQLcon = new OleDbConnection(belrinia.MyMDB());
          SQLcon.Open();
          OleDbCommand com = new OleDbCommand(sSQL, SQLcon);
          OleDbDataReader Reader = com.ExecuteReader();
          // Skips earlier pages on the forward-only reader, as in the MSSQL version.
          for (int i = 0; i < page_ny; i++) { Reader.Read(); }
          for (int i = page_ny; i < page_nx; i++) {
              if (Reader.Read()) {
                  U3_ID = Reader["U3_ID"].ToString();
                  U1_1 = Reader["U1_1"].ToString();
                  U3_1 = Reader["U3_1"].ToString();
                  U3_2 = Reader["U3_2"].ToString();
                  string G1;
                  string G2;
                  G1 = "";
                  G2 = "";
                  belrinia.GetPowerName(U3_1, U3_2, ref G1, ref G2);

                  Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                  Response.Write("<td>" + G1 + "</td>");
                  Response.Write("<td>" + U1_1 + "</td>");
                  Response.Write("<td>" + B2 + "</td>");
                  Response.Write("<td>" + G2 + "</td>");
                  Response.Write("<td><a href=javascript:ChgU('" + U3_ID + "') >修改</a></td>");
                  Response.Write("<td><a href=javascript:IS('DelU(\"" + U3_ID + "\")','真的要删除吗？') >删除</a></td>");
                  Response.Write("</tr>");
              }
          }
          SQLcon.Close();
          Response.Write(belrinia.PageEnd("", "", SumPage, PageBar, PageNum, nx, A));
      }
      /// <summary>
      /// Deletes one P_QZ_U3 row by U3_ID, refreshes the role data and redirects to GoToBack, or
      /// D1_2 when it is empty. An ID that fails IsIdNumber deletes nothing and redirects with a
      /// failure message.
      /// </summary>
      void D1_3_4() {
          belrinia.IsReg(evvitor());
          GetPower1(); //权限分配
          string ck, ID, GoToBack;
          string[] DB = new string[2];
          DB[0] = "";
          DB[1] = "";
          GoToBack = belrinia.cfw("GoToBack");
          if (GoToBack == "") GoToBack = "D1_2";
          ID = belrinia.cf("ID");
          if (IsIdNumber(ID)) {
              ck = "select U3_1,U1_1 from P_QZ_U3 where U3_ID=" + ID;
              // GetDB2 fills DB by ref with the listed columns, in order, from the selected row.
              belrinia.GetDB2(ck, "U3_1,U1_1", ref DB);
              string U3_1 = DB[0].ToString();
              string U1_1 = DB[1].ToString();
              ck = "delete from P_QZ_U3 where U3_ID=" + ID;
              belrinia.WriteDB(ck);

              belrinia.User_U3_Ref();
              belrinia.GoTo("AspxOS_Admin.aspx?A=" + GoToBack);
          }
          else {
              belrinia.GoTo("AspxOS_Admin.aspx?A=" + GoToBack, "删除失败！");
          }
      }

      /// <summary>
      /// Renders the edit form for one admin row. An ID that fails IsIdNumber leaves every field
      /// empty. The form posts to D1_3_2, which upserts by (U1_1, U3_1) from the submitted values,
      /// so editing the account box writes to that account's row rather than to the row that was
      /// loaded.
      /// </summary>
      void D1_3_5() {
          GetPower1(); //权限分配
          Banner_Admin(); //管理界面头部
          belrinia.JsCk();
          belrinia.JsIs();

          string ck, ID;

          ID = belrinia.cf("ID");
          string[] DB2 = new string[4];
          for (int i = 0; i < 4; i++) {
              DB2[i] = "";
          }
          if (IsIdNumber(ID)) {
              ck = "select * from P_QZ_U3 where U3_ID=" + ID;
              belrinia.GetDB2(ck, "U1_1,U3_1,U3_2", ref DB2);
          }
          string U1_1 = DB2[0].ToString();
          string U3_1 = DB2[1].ToString();
          string U3_2 = DB2[2].ToString();

          Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：修改系统管理员</td></tr></table>");
          Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
          Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
          Response.Write("<tr><td><table width=100%>");

          Response.Write("<tr><td align=right width=100>会员登陆帐号：</td><td><input type=hidden name=U3_1 value='A0'><input type=text name=U1_1 value='" + U1_1 + "' maxlength=20 size=30> （这个帐号将拥有本系统最高权限！）</td></tr>");
          Response.Write("<tr><td align=right>权限分配：</td>");
          Response.Write("<td>");
          // These radios carry no checked attribute: Sel2 below selects the one matching the
          // stored level.
          Response.Write("<input type=radio name=U3_2 value='1'> 系统主管&nbsp;&nbsp;&nbsp;&nbsp;");
          Response.Write("<input type=radio name=U3_2 value='2'> 事务主管");
          Response.Write("</td></tr>");
          Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
          Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_3_1'><input type=submit value=' 修 改 '> <br><br></td></tr>");
          Response.Write("</table></td></tr></form></table>");
          Response.Write("<script>function ck()");
          Response.Write("{");
          Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
          Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
          Response.Write("}");

          Response.Write("function Sel2()");
          Response.Write("{");
          // Splits the stored U3_2 on commas and checks every U3_2 radio whose value equals one of
          // the parts. For example "2" checks the second radio, and an empty value checks none.
          // The call just below runs it once the form is already in the page.
          Response.Write("n=L.elements.length;U3_2='" + U3_2 + "';T=U3_2.split(',');");
          Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){a=L.elements[i].value;for(j=0;j<T.length;j++){if(T[j]==a){L.elements[i].checked=true}}}}");
          Response.Write("}");
          Response.Write("Sel2();");
          Response.Write("</script>");

      }

  }; //类结束
} //namespace 结束
