/*
 * Renders and processes two forum features: a paged list of uploaded files with paste-ready BBCode
 * snippets and a delete action, and a moderation queue where posts with B6_7='5' are listed,
 * reviewed, and then passed (set to '1') or removed (set to '0'). The listing methods first count
 * the matching rows. They then work out a page window from the NextPage, NextPage8 and PageEnd
 * request values, fetch "top N" rows and read forward through a data reader to the start of the
 * page. D2_5 picks the SQL Server or OleDb listing through pnx.SelSQL, and its form posts the
 * checked ids to D2_5_1. IdList reduces id values taken from the request to comma-joined integers
 * before they are concatenated into SQL. Del_ZD keeps a timestamp in application state so its
 * expiry updates run only after more than ten minutes have passed since the last recorded run.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace AspxOS_EvviTor
{
  public partial class AspxOS_BBS : System.Web.UI.Page
  {
    /// <summary>
    /// D1_9。：论坛：首页：版区功能菜单：查看已上传文件
    /// </summary>
    /// <param name="HTM1">HTML布局</param>
    /// <param name="U1_1">当前用户名</param>
    /// <param name="A">查看范围：1=本人文件、2=全部文件</param>
    /// <param name="MyPower">我的权限=YorN</param>
    private void D1_9_MDB(string HTM1, string U1_1, string A, string MyPower)
    {
      // Quotes are doubled because U1_1 is inlined into the SQL literals below. Null becomes an
      // empty name.
      U1_1 = (U1_1 == null) ? "" : U1_1.Replace("'", "''");
      StringBuilder S2 = new StringBuilder();
      StringBuilder S_Out = new StringBuilder();
      string JS1,U2,U3,U4,U5,U6;
      string U7, U8;
      string MyTP = "";
      string MySC = "";

      // S_ZD is passed to pnx.PageEnd for its page links and carries the view mode in Sel.
      string S_ZD = "D1_9&Sel=" + A;
      int P2 = 0;
      string SQL_MaxSQL = "";
      string SQL_T = "";
      string SQLs;
      string SQLs2 = "";
      // B is the page size: eight file rows per page.
      int B = 8;
      int P3, P3B, P3C;
      int Big_Page = 0;

      // A="1" shows only the current user's files, "2" shows every file, and any other value uses
      // the same own-files query as "1". Each branch sorts newest first by B9_ID, so the count and
      // the page window refer to the same rows.
      if (A == "1")
      {
        SQL_MaxSQL = "select count(*) as c from P_QZ_B9 where U1_1='" + U1_1 + "'";
        // SQL_T starts with a space and has no "select top N", so the row limit can be prepended
        // once the page window is known.
        SQL_T = " * from P_QZ_B9 where U1_1='" + U1_1 + "' order By B9_ID DESC";
      }
      else if (A == "2")
      {
        SQL_MaxSQL = "select count(*) as c from P_QZ_B9";
        SQL_T = " * from P_QZ_B9 order By B9_ID DESC";
      }
      else
      {
        SQL_MaxSQL = "select count(*) as c from P_QZ_B9 where U1_1='" + U1_1 + "'";
        SQL_T = " * from P_QZ_B9 where U1_1='" + U1_1 + "' order By B9_ID DESC";
      }
      // Big_Page is the total number of matching rows, not a page count.
      Big_Page = System.Convert.ToInt32(pnx.GetMdbMax(SQL_MaxSQL));
      int P8, P8B, P8C;
      // NextPage is a zero-based page index. NextPage8 is one-based, hence the minus one, and
      // overrides NextPage when both are present.
      if (pnx.ck("NextPage") != "")
      { P8 = System.Convert.ToInt32(pnx.ck("NextPage")); }
      else
      { P8 = 0; }
      if (pnx.ck("NextPage8") != "")
      { P8 = System.Convert.ToInt32(pnx.ck("NextPage8")) - 1; }
      // Example with 20 rows and B=8: a requested index of 5 gives 40 >= 20, so P8 becomes 20/8 =
      // 2, the last partial page. Then P8B = 24, P8C = 16 and P3 = 4, and P8B shrinks to 20, so
      // rows 17 to 20 are shown.
      if (P8 * B >= Big_Page) { P8 = Big_Page / B; }
      // A negative index falls back to the first window: P8B = B and P8C = 0.
      if (P8 >= 0) { P8B = (P8 + 1) * B; } else { P8B = B; }
      P8C = P8B - B;
      P3 = Big_Page - P8C;
      // P3B is the row count divided by the page size using integer division, and it is handed to
      // PageEnd; for 20 rows and B=8 it is 2.
      P3B = Big_Page / B;
      if (P3B.ToString().IndexOf(".") > 0) { P3B = P3B + 1; }
      // Capping P3 at B keeps P8B = P8C + P3 from going past either the page or the total.
      if (P3 > B) { P3 = B; }
      if (P3 <= B) { P8B = P8C + P3; }

      // PageEnd=Y shows the final B rows. With 20 rows, P8B = 20 and P8C = 12, so rows 13 to 20
      // appear. With fewer rows than B, P8C is negative and the skip loop does not run.
      if (pnx.ck("PageEnd") == "Y")
      {
        P8B = Big_Page;
        P8C = P8B - B;
        P8 = P3B;
      }
      // With zero rows P8B would be 0; forcing it to 1 keeps the "top" count positive.
      if (P8B < 1) { P8B = 1; }
      SQLs = "select top " + P8B.ToString() + SQL_T;
      System.Data.OleDb.OleDbConnection D_Conn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
      D_Conn.Open();
      System.Data.OleDb.OleDbCommand DB_Cmd = new System.Data.OleDb.OleDbCommand(SQLs, D_Conn);
      System.Data.OleDb.OleDbDataReader DR = DB_Cmd.ExecuteReader();
      // The query returns the first P8B rows, and this loop reads past the first P8C of them so
      // only the current page is rendered.
      for (int S3 = 0; S3 < P8C; S3++)
      {
        DR.Read();
      }
      // The result of Read is checked, so a result with fewer rows than the window just ends the
      // output early.
      for (int S3 = P8C; S3 < P8B; S3++)
      {
        if (DR.Read())
        {
          U5 = DR["B9_ID"].ToString();
          U6 = DR["B9_1"].ToString();
          U7 = DR["B9_2"].ToString();
          U8 = DR["B9_3"].ToString();
          U2 = DR["B9_4"].ToString();
          // B9_3 is a type code. Each case sets a label for the type column and a BBCode snippet
          // to paste into a post. Codes outside "1" to "11" match no case, so MyTP and MySC keep
          // the previous row's values, which are empty for the first row.
          switch (U8)
          {
            case "1":
              MyTP = "文件";
              MySC = "[URL=" + U6 + "]下载[/URL]";
              break;
            case "2":
              MyTP = "Flash";
              MySC = "[flash]" + U6 + "[/flash]";
              break;
            case "3":
              MyTP = "影片";
              MySC = "[rm=500,350]" + U6 + "[/rm]";
              break;
            case "4":
              MyTP = "音乐";
              MySC = "[rm=500,350]" + U6 + "[/rm]";
              break;
            case "5":
              // The thumbnail path is built by inserting "S" before every "." in the stored path,
              // so "up/a.jpg" becomes "up/aS.jpg".
              MyTP = "<img src=" + U6.Replace(".", "S.") + ">";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
            case "6":
              MyTP = "图标";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
            case "7":
              MyTP = "头像";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
            case "8":
              MyTP = "人物";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
            case "9":
              MyTP = "动物";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
            case "10":
              MyTP = "植物";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
            case "11":
              MyTP = "花草";
              MySC = "[IMG]" + U6 + "[/IMG]";
              break;
          }
          // P2 cycles 1, 2, 1, 2 and fills the CSS-class placeholder to stripe the rows.
          P2 = P2 + 1;
          if (P2 > 2)
          {
            P2 = 1;
          }
          // S2 receives a fresh copy of the HTM1 row template, and each placeholder comment in it
          // is replaced with this row's values.
          S2.Append(HTM1);
          S2.Replace("<!--CSS变换号-->", P2.ToString());
          S2.Replace("<!--编号-->", U5);
          S2.Replace("<!--文件名-->", U6);
          S2.Replace("<!--文件大小-->", U7);
          S2.Replace("<!--文件类型-->", MyTP);
          S2.Replace("<!--上传日期-->", U2);
          S2.Replace("<!--取出号-->", MySC);
          // U4 is reset on every row so the delete link appears only when MyPower is "Y".
          U4 = "";
          if (MyPower == "Y")
          {
            U4 = "<a href=AspxOS_BBS.aspx?A=D1_9_1&B9_ID=" + U5 + ">删除</a>";
          }
          S2.Replace("<!--操作管理-->", U4);
          S_Out.Append(S2);
          // Clearing S2 is required. Otherwise the next Append would add to the already-filled
          // row, and the Replace calls would find those placeholders already consumed.
          S2.Length = 0;
        }
      }
      D_Conn.Close();
      Response.Write(S_Out);
      // The rows are written first, then the pager built by pnx.PageEnd from the row count, page
      // size, P3B, the current index and S_ZD.
      Response.Write(pnx.PageEnd(M1_1, "7", Big_Page, B, P3B, P8, S_ZD));
    }

    /// <summary>
    ///  D1_9_1。：论坛：首页：版区功能菜单：查看已上传文件：文件删除
    /// </summary>
    private void D1_9_1()
    {
      string SQLs;
      // B9_ID is reduced by IdList to integers and commas before it goes into the SQL below.
      string U7 = IdList(pnx.ck("B9_ID"));
      string FileName;
      string MyPower;
      // A user without the A4/"5" power is redirected with a permission message.
      MyPower = pnx.User_Power(LoginName, "A4", "5");
      if (MyPower == "N")
      { pnx.GoTo("AspxOS_BBS.aspx?A=D1_2", "权限不够！"); }
      // B9_1 holds the file path relative to the directory Server.MapPath("") returns. It is read
      // before the row is deleted because the file delete needs it afterwards.
      SQLs = "select B9_1 from P_QZ_B9 where B9_ID=" + U7;
      string U8_1 = pnx.GetDB(SQLs, "B9_1");
      FileName = Server.MapPath("") + "/" + U8_1;
      // The database row is deleted before the file, so if the file delete fails or is refused,
      // the row is already gone.
      SQLs = "delete from P_QZ_B9 where B9_ID=" + U7;
      pnx.WriteDB(SQLs);
      try
      {
        // BasePath ends in exactly one separator, so the prefix test matches only paths inside
        // that directory; a sibling folder such as "dirX" does not start with "dir\".
        string BasePath = Path.GetFullPath(Server.MapPath("")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // GetFullPath resolves ".." segments, so a stored path such as "../x" is compared in its
        // resolved form.
        string FullName = Path.GetFullPath(FileName);
        // The comparison ignores case, which suits Windows file systems.
        if (FullName.StartsWith(BasePath, StringComparison.OrdinalIgnoreCase))
        {
          File.Delete(FullName);
        }
        else
        {
          pnx.GoTo("AspxOS_BBS.aspx?A=D1_9", "删除失败！");
        }
      }
      catch (Exception)
      {
        // Any exception from resolving the path or from File.Delete leads to the failure redirect.
        pnx.GoTo("AspxOS_BBS.aspx?A=D1_9", "删除失败！");
      }
      pnx.GoTo("AspxOS_BBS.aspx?A=D1_9");
    }

    /// <summary>
    /// 论坛：固顶贴到期处理
    /// </summary>
    private void Del_ZD()
    {
      string SQLs;
      string S_OldTime = "";
      System.DateTime S_NowTime = System.DateTime.Now;
      int S_TimeZone = 0;
      // The first request only stores the current time, so the difference is 0 and nothing runs
      // until a request arrives more than ten minutes later.
      if (Application["Del_ZD_BBS"] == null)
      {
        Application.Lock();
        Application["Del_ZD_BBS"] = S_NowTime;
        Application.UnLock();
      }
      if (Application["Del_ZD_BBS"] != null)
      {
        S_OldTime = Application["Del_ZD_BBS"].ToString();
      }
      // The stored time goes through ToString and Convert.ToDateTime in the current culture, which
      // drops fractions of a second.
      S_TimeZone = (int)(S_NowTime - System.Convert.ToDateTime(S_OldTime)).TotalMinutes;
      // Example: with 10:00 stored, a request at 10:11 gives 11, so the updates run and the stored
      // time moves to 10:11. A request at 10:05 does nothing.
      if (S_TimeZone > 10)
      {
        // Rows in P_QZ_B6 and P_QZ_B3 with B6_7 equal to '2' or '4' are set back to '1' once B6_8
        // falls in an earlier minute than now (DateDiff "n" counts minutes). Matching rows in
        // P_QZ_B15 are deleted.
        SQLs = "update P_QZ_B6 set B6_7='1' where B6_7<>'0' and (B6_7='2' or B6_7='4') and DateDiff(\"n\",B6_8,'" + S_NowTime + "')>0";
        pnx.WriteDB(SQLs);
        SQLs = "update P_QZ_B3 set B6_7='1' where B6_7<>'0' and (B6_7='2' or B6_7='4') and DateDiff(\"n\",B6_8,'" + S_NowTime + "')>0";
        pnx.WriteDB(SQLs);
        SQLs = "delete from P_QZ_B15 where (B6_7='2' or B6_7='4') and DateDiff(\"n\",B6_8,'" + S_NowTime + "')>0";
        pnx.WriteDB(SQLs);
        // The timestamp is rewritten only after a run, so the ten-minute wait counts from the last
        // run, not the last request.
        Application.Lock();
        Application["Del_ZD_BBS"] = S_NowTime;
        Application.UnLock();
      }
    }

    /// <summary>
    /// 只保留数字编号，以逗号分隔
    /// </summary>
    private string IdList(string S)
    {
      // Null returns an empty string, which callers test for to detect that nothing was selected.
      if (S == null) { return ""; }
      ArrayList L = new ArrayList();
      // Each comma-separated part that int.TryParse accepts is written back in canonical form; the
      // others are dropped. For example, "3,abc, 5,-2" gives "3,5,-2".
      foreach (string S1 in S.Split(','))
      {
        int N;
        if (int.TryParse(S1, out N)) { L.Add(N.ToString()); }
      }
      // The ArrayList holds strings, so ToArray(typeof(string)) gives the string[] that Join
      // needs. If every part is rejected, the result is "".
      return string.Join(",", (string[])L.ToArray(typeof(string)));
    }

    #region //1.论坛管理 AspxOS_BBS.aspx?A=D2_5

    /// <summary>
    /// D2_5。论坛管理：论坛发贴管理
    /// </summary>
    /// <param name="TreeID">类别ID</param>
    private void Get_D2_5_Power(string TreeID)
    {
      // Visitors who are not logged in are sent to the login page first.
      if (pnx.User_HY(LoginName, "") == "N")
      { pnx.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。"); }
      string MyPower = pnx.User_Power(LoginName, "A4", "5");
      int B_Admin = 0;
      string B_Admin1 = "";
      pnx.NB_Admin(LoginName, M1_1, TreeID, ref B_Admin1, ref B_Admin);
      // Access needs any one of three things: the A1/"4" power, the A4/"7" power, or a positive
      // B_Admin from pnx.NB_Admin for this board id.
      if (pnx.User_Power(LoginName, "A1", "4") == "N" && pnx.User_Power(LoginName, "A4", "7") == "N" && B_Admin < 1)
      { pnx.GoTo("AspxOS_BBS.aspx?A=D1_2", "权限不够！"); }
    }
    /// <summary>
    /// D2_5。论坛管理：论坛发贴管理
    /// </summary>
    private void D2_5()
    {
      string T_ID = pnx.ck("T");
      // The page reloads itself every 15 seconds with the same board filter. UrlEncode leaves
      // apostrophes as they are, so they are replaced with %27 to keep the single-quoted content
      // attribute intact.
      Response.Write("<meta http-equiv='refresh' content='" + "15" + ";url=" + "aspxos_bbs.aspx?A=D2_5&T=" + HttpUtility.UrlEncode(T_ID).Replace("'", "%27") + "'>");
      // The order matters: the banner is written, then the permission check runs (and may
      // redirect), and only then is the page body written.
      Banner_Admin();
      Get_D2_5_Power(T_ID);
      pnx.JsCk();
      Response.Write("<script>");
      // SelAll copies the state of the All checkbox onto every checkbox named B6_ID in form Lg.
      Response.Write("function SelAll()");
      Response.Write("{");
      Response.Write("n=Lg.elements.length;");
      Response.Write("for(i=0;i<n;i++){if(Lg.elements[i].name=='B6_ID'){Lg.elements[i].checked=Lg.All.checked}}");
      Response.Write("}");
      Response.Write("function DelU(ID)");
      Response.Write("{");
      Response.Write("document.Reg.A.value='D2_5_1';document.Reg.submit();return;");
      Response.Write("}");
      Response.Write("function ChgU(ID)");
      Response.Write("{");
      Response.Write("document.Reg.A.value='D2_5_1';document.Reg.submit();return;");
      Response.Write("}");
      Response.Write("</script>");
      Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：论坛发贴的审核管理</td></tr></table>");
      Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用forumsite.example系统</td></tr>");
      Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
      Response.Write("<td align=center>");
      Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
      Response.Write("<tr>");
      Response.Write("<td align=center colspan=8 height=68>--== 贴 子 列 表  ==--</td>");
      Response.Write("</tr>");
      Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>选择</td><td>主题</td><td>发贴人</td><td>发贴时间</td></tr>");
      // B6_7='5' selects posts waiting for review. A non-empty T limits both the count and the
      // list to board B1_ID, after IdList reduces it to integers.
      string SQL_MaxSQL = "select count(*) as c from P_QZ_B6 where B6_7='5' ";
      string SQL_T = " * from P_QZ_B6 where B6_7='5' order by B6_ID DESC";
      if (T_ID != "")
      {
        SQL_MaxSQL = "select count(*) as c from P_QZ_B6 where B6_7='5' and B1_ID=" + IdList(T_ID);
        SQL_T = " * from P_QZ_B6 where B6_7='5' and B1_ID=" + IdList(T_ID) + " order by B6_ID DESC";
      }
      // "0" routes to the SQL Server listing and "1" to the OleDb one; any other value renders no
      // rows and no pager.
      switch (pnx.SelSQL())
      {
        case "0":
          D2_5_SQL(SQL_MaxSQL, SQL_T);
          break;
        case "1":
          D2_5_MDB(SQL_MaxSQL, SQL_T);
          break;
      }
      Response.Write("</table>");
      Response.Write("</td>");
      Response.Write("</TR>");
      Response.Write("</table>");
      Response.Write("<script>window.focus();</script>");
    }

    /// <summary>
    /// D2_5。论坛管理：论坛发贴管理
    /// </summary>
    private void D2_5_SQL(string MaxSQL, string T_SQL)
    {
      // Form Lg posts the checked B6_ID boxes and the Sel radio choice to action D2_5_1.
      Response.Write("<form name=Lg method=post action=AspxOS_bbs.aspx target=_self><input type=hidden name=A value='D2_5_1'>");

      string C_ID, C_NO, U7, U8, U9, U10, U10_2, SQLs;
      string S_ZD = "D2_5";
      string SQLs2;
      // Twelve posts per page, with the same window arithmetic as D1_9_MDB. For example, 30 posts
      // with NextPage8=3 gives P8=2, P8C=24 and P8B=30, so posts 25 to 30 are shown.
      int B = 12;
      int P3, P3B, P3C;
      int Big_Page = 0;

      Big_Page = System.Convert.ToInt32(pnx.GetSqlMax(MaxSQL));


      int P8, P8B, P8C;
      if (pnx.ck("NextPage") != "")
      { P8 = System.Convert.ToInt32(pnx.ck("NextPage")); }
      else
      { P8 = 0; }
      if (pnx.ck("NextPage8") != "")
      { P8 = System.Convert.ToInt32(pnx.ck("NextPage8")) - 1; }
      if (P8 * B >= Big_Page) { P8 = Big_Page / B; }
      if (P8 >= 0) { P8B = (P8 + 1) * B; } else { P8B = B; }
      P8C = P8B - B;
      P3 = Big_Page - P8C;
      P3B = Big_Page / B;
      if (P3B.ToString().IndexOf(".") > 0) { P3B = P3B + 1; }
      if (P3 > B) { P3 = B; }
      if (P3 <= B) { P8B = P8C + P3; }

      if (pnx.ck("PageEnd") == "Y")
      {
        P8B = Big_Page;
        P8C = P8B - B;
        P8 = P3B;
      }
      if (P8B < 1) { P8B = 1; }
      SQLs2 = "select top " + P8B.ToString() + T_SQL;
      System.Data.SqlClient.SqlConnection D_Conn = new System.Data.SqlClient.SqlConnection(pnx.MySQL());
      D_Conn.Open();
      System.Data.SqlClient.SqlCommand DB_Cmd = new System.Data.SqlClient.SqlCommand(SQLs2, D_Conn);
      System.Data.SqlClient.SqlDataReader DR = DB_Cmd.ExecuteReader();
      for (int P8_Other = 0; P8_Other < P8C; P8_Other++)
      {
        DR.Read();
      }
      for (int P8_Other = P8C; P8_Other < P8B; P8_Other++)
      {
        if (DR.Read())
        {
          C_ID = DR["B6_ID"].ToString();
          C_NO = DR["B6_1"].ToString();
          U9 = DR["B6_14"].ToString();
          U10 = DR["U1_1"].ToString();
          U10_2 = DR["U1_1_2"].ToString();
          // When U1_1_2 is set, it replaces U1_1 as the poster name shown.
          if (U10_2 != "")
          {
            U10 = U10_2;
          }
          Response.Write("<tr bgcolor=#f0f0f0>");
          // The checkbox value is the post id; D2_5_1 reads B6_ID and splits it through IdList.
          Response.Write("<td><input type=checkbox name=B6_ID value='" + C_ID + "'></td>");
          // The title opens D2_5_2 in a new window for a full review of the post.
          Response.Write("<td><a href=aspxos_bbs.aspx?A=D2_5_2&B6_ID=" + C_ID + " target=_blank>[ 审核 ] " + pnx.ubb2(U9) + "</a></td>");
          Response.Write("<td>" + U10 + "</td>");
          Response.Write("<td>" + C_NO + "</td>");
          Response.Write("</tr>");
        }
      }
      D_Conn.Close();

      Response.Write("<tr>");
      Response.Write("<td colspan=18>");
      Response.Write("<table bgcolor=#f0f0f0 cellSpacing=1 cellPadding=0 width=100%>");
      Response.Write("<tr>");
      Response.Write("<td bgcolor=#fdfdfd><input type=checkbox name=All onclick=SelAll()> 全选</td>");
      Response.Write("<td>");
      Response.Write("<input type=radio name=Sel value='Pass' checked>通 过&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("<input type=radio name=Sel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("</td>");
      Response.Write("</tr>");
      Response.Write("<tr>");
      Response.Write("<td colspan=18 align=right>");
      Response.Write("<input type=submit value=' 执行命令 '>&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("</td></tr>");
      Response.Write("</table>");
      Response.Write("</td></tr>");
      Response.Write("</form>");
      Response.Write(pnx.PageEnd(M1_1, "7", Big_Page, B, P3B, P8, S_ZD));
    }

    /// <summary>
    /// D2_5。论坛管理：论坛发贴管理
    /// </summary>
    private void D2_5_MDB(string MaxSQL, string T_SQL)
    {
      // Same listing as D2_5_SQL, but over OleDb using pnx.MyMDB, with the count taken from
      // GetMdbMax.
      Response.Write("<form name=Lg method=post action=AspxOS_bbs.aspx target=_self><input type=hidden name=A value='D2_5_1'>");

      string C_ID, C_NO, U7, U8, U9, U10, U10_2, SQLs;
      string S_ZD = "D2_5";
      string SQLs2;
      int B = 12;
      int P3, P3B, P3C;
      int Big_Page = 0;

      Big_Page = System.Convert.ToInt32(pnx.GetMdbMax(MaxSQL));

      int P8, P8B, P8C;
      if (pnx.ck("NextPage") != "")
      { P8 = System.Convert.ToInt32(pnx.ck("NextPage")); }
      else
      { P8 = 0; }
      if (pnx.ck("NextPage8") != "")
      { P8 = System.Convert.ToInt32(pnx.ck("NextPage8")) - 1; }
      if (P8 * B >= Big_Page) { P8 = Big_Page / B; }
      if (P8 >= 0) { P8B = (P8 + 1) * B; } else { P8B = B; }
      P8C = P8B - B;
      P3 = Big_Page - P8C;
      P3B = Big_Page / B;
      if (P3B.ToString().IndexOf(".") > 0) { P3B = P3B + 1; }
      if (P3 > B) { P3 = B; }
      if (P3 <= B) { P8B = P8C + P3; }

      if (pnx.ck("PageEnd") == "Y")
      {
        P8B = Big_Page;
        P8C = P8B - B;
        P8 = P3B;
      }
      if (P8B < 1) { P8B = 1; }
      SQLs2 = "select top " + P8B.ToString() + T_SQL;
      System.Data.OleDb.OleDbConnection D_Conn = new System.Data.OleDb.OleDbConnection(pnx.MyMDB());
      D_Conn.Open();
      System.Data.OleDb.OleDbCommand DB_Cmd = new System.Data.OleDb.OleDbCommand(SQLs2, D_Conn);
      System.Data.OleDb.OleDbDataReader DR = DB_Cmd.ExecuteReader();
      for (int P8_Other = 0; P8_Other < P8C; P8_Other++)
      {
        DR.Read();
      }
      for (int P8_Other = P8C; P8_Other < P8B; P8_Other++)
      {
        if (DR.Read())
        {
          C_ID = DR["B6_ID"].ToString();
          C_NO = DR["B6_1"].ToString();
          U9 = DR["B6_14"].ToString();
          U10 = DR["U1_1"].ToString();
          U10_2 = DR["U1_1_2"].ToString();
          if (U10_2 != "")
          {
            U10 = U10_2;
          }
          Response.Write("<tr bgcolor=#f0f0f0>");
          Response.Write("<td><input type=checkbox name=B6_ID value='" + C_ID + "'></td>");
          Response.Write("<td><a href=aspxos_bbs.aspx?A=D2_5_2&B6_ID=" + C_ID + " target=_blank>[ 审核 ] " + pnx.ubb2(U9) + "</a></td>");
          Response.Write("<td>" + U10 + "</td>");
          Response.Write("<td>" + C_NO + "</td>");
          Response.Write("</tr>");
        }
      }
      D_Conn.Close();

      Response.Write("<tr>");
      Response.Write("<td colspan=18>");
      Response.Write("<table bgcolor=#f0f0f0 cellSpacing=1 cellPadding=0 width=100%>");
      Response.Write("<tr>");
      Response.Write("<td bgcolor=#fdfdfd><input type=checkbox name=All onclick=SelAll()> 全选</td>");
      Response.Write("<td>");
      Response.Write("<input type=radio name=Sel value='Pass' checked>通 过&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("<input type=radio name=Sel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("</td>");
      Response.Write("</tr>");
      Response.Write("<tr>");
      Response.Write("<td colspan=18 align=right>");
      Response.Write("<input type=submit value=' 执行命令 '>&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("</td></tr>");
      Response.Write("</table>");
      Response.Write("</td></tr>");
      Response.Write("</form>");
      Response.Write(pnx.PageEnd(M1_1, "7", Big_Page, B, P3B, P8, S_ZD));
    }

    /// <summary>
    /// D2_5_1。论坛管理：论坛发贴管理
    /// </summary>
    private void D2_5_1()
    {
      // Login is checked here too because D2_5_1 is reached directly by the form post or by the
      // links in D2_5_2.
      if (pnx.User_HY(LoginName, "") == "N")
      { pnx.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。"); }
      string SQLs;
      string[] SQL_Field = new string[3];
      SQL_Field[0] = "";
      SQL_Field[1] = "";
      SQL_Field[2] = "";
      // Sel is expected to be "Pass" or "Del"; any other value matches neither switch, so only the
      // final redirect runs.
      string A4203_Values = pnx.ck("Sel"); ;
      string B6_ID_S = IdList(pnx.ck("B6_ID"));
      // An empty result from IdList means no valid post id was selected.
      if (B6_ID_S == "") { pnx.GoTo("AspxOS_BBS.aspx?A=D2_5", "请选择贴子！"); }
      // Users without either site-wide power are checked post by post against the board each post
      // belongs to.
      if (pnx.User_Power(LoginName, "A1", "4") == "N" && pnx.User_Power(LoginName, "A4", "7") == "N")
      {
        string MyPower = pnx.User_Power(LoginName, "A4", "5");
        int B_Admin = 0;
        string B_Admin1 = "";
        string[] MyRS2 = B6_ID_S.Split(',');
        switch (A4203_Values)
        {
          case "Pass":
            for (int P2 = 0; P2 < MyRS2.Length; P2++)
            {
              string U1_1;
              string U3;
              string B6_15;
              SQLs = "select B1_ID,SubID,B6_14 from P_QZ_B6 where B6_ID=" + MyRS2[P2].ToString();
              // SQL_Field is read by position in the order of the field list: [0]=B1_ID, [1]=SubID
              // and [2]=B6_14.
              pnx.GetDB2(SQLs, "B1_ID,SubID,B6_14", ref SQL_Field);
              U1_1 = SQL_Field[0].ToString();
              U3 = SQL_Field[1].ToString();
              B6_15 = SQL_Field[2].ToString();
              // B_Admin is looked up for each post's board, so within one batch some posts can
              // pass while others are refused.
              pnx.NB_Admin(LoginName, M1_1, U1_1, ref B_Admin1, ref B_Admin);
              if (B_Admin > 0)
              {
                SQLs = "update P_QZ_B6 set B6_7='1' where B6_ID=" + MyRS2[P2].ToString();
                pnx.WriteDB(SQLs);
                // SubID "0" marks a new topic. It gets Write_NewDB plus Write_MaxDB kinds "1" and
                // "2" for its board and for "B0". A reply gets Write_UpDB and only kind "2".
                if (U3 == "0")
                {
                  pnx.Write_NewDB(U1_1, MyRS2[P2].ToString(), LoginName, B6_15);
                  pnx.Write_MaxDB(U1_1, "1");
                  pnx.Write_MaxDB(U1_1, "2");
                  pnx.Write_MaxDB_ToDay(U1_1);
                  pnx.Write_MaxDB("B0", "1");
                  pnx.Write_MaxDB("B0", "2");
                }
                else
                {
                  pnx.Write_UpDB(MyRS2[P2].ToString(), LoginName);
                  pnx.Write_MaxDB(U1_1, "2");
                  pnx.Write_MaxDB_ToDay(U1_1);
                  pnx.Write_MaxDB("B0", "2");
                }
              }
              else
              {
                // A refused post adds an alert script, and the loop continues with the next id.
                Response.Write("<script>alert('你不是本版版主或管理员，权限不够！')</script>");
              }
            }
            break;
          case "Del":
            for (int P2 = 0; P2 < MyRS2.Length; P2++)
            {
              string U1_1;
              SQLs = "select B1_ID from P_QZ_B6 where B6_ID=" + MyRS2[P2].ToString();
              U1_1 = pnx.GetDB(SQLs, "B1_ID");
              pnx.NB_Admin(LoginName, M1_1, U1_1, ref B_Admin1, ref B_Admin);
              if (B_Admin > 0)
              {
                // Deleting sets B6_7 to '0' and leaves the row in place.
                SQLs = "update P_QZ_B6 set B6_7='0' where B6_ID=" + MyRS2[P2].ToString();
                pnx.WriteDB(SQLs);
              }
              else
              {
                Response.Write("<script>alert('你不是本版版主或管理员，权限不够！')</script>");
              }
            }
            break;
        }
      }
      else
      {
        // Users with either site-wide power update all selected posts in one IN statement. This
        // path has no per-board check and makes none of the Write_ calls.
        switch (A4203_Values)
        {
          case "Pass":
            SQLs = "update P_QZ_B6 set B6_7='1' where B6_ID in(" + B6_ID_S + ")";
            pnx.WriteDB(SQLs);
            break;
          case "Del":
            SQLs = "update P_QZ_B6 set B6_7='0' where B6_ID in(" + B6_ID_S + ")";
            pnx.WriteDB(SQLs);
            break;
        }
      }
      pnx.GoTo("AspxOS_BBS.aspx?A=D2_5");
    }

    /// <summary>
    /// D2_5_2。论坛管理：论坛发贴管理:审阅贴子
    /// </summary>
    private void D2_5_2()
    {
      Banner_Admin();
      string[] SQL_Field = new string[6];
      // Every slot is preset to "", so any slot that GetDB2 does not fill is an empty string
      // rather than null.
      for (int P2 = 0; P2 < 6; P2++) { SQL_Field[P2] = ""; }
      string T4, T4_2, SQLs;
      string T5, T5B, T5B_2, T5C, T5D, T5E = "";
      T4 = IdList(pnx.ck("B6_ID"));
      if (T4 == "") { pnx.GoTo("AspxOS_BBS.aspx?A=D2_5", "请选择贴子！"); }
      pnx.JsSetPicW("570");
      Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：论坛发贴的审核管理</td></tr></table>");
      Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用forumsite.example系统</td></tr>");
      Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
      Response.Write("<td align=center>");
      Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
      Response.Write("<tr>");
      Response.Write("<td align=center colspan=8 height=68>--== 审 阅 贴 子 ==--</td>");
      Response.Write("</tr>");
      SQLs = "select B6_14,B6_15,B6_17,B6_4,SubID,B6_ID,B1_ID from P_QZ_B6 where B6_ID=" + T4;
      // The field list fixes the positions: [0]=B6_14, [1]=B6_15, [2]=B6_17, [3]=B6_4, [4]=SubID
      // and [5]=B1_ID.
      pnx.GetDB2(SQLs, "B6_14,B6_15,B6_17,B6_4,SubID,B1_ID", ref SQL_Field);
      // The title is converted with ubb2, while the other fields go through ubb.
      T5 = pnx.ubb2(SQL_Field[0].ToString());
      T5C = pnx.ubb(SQL_Field[1].ToString());
      T5D = pnx.ubb(SQL_Field[2].ToString());
      T5B = pnx.ubb(SQL_Field[3].ToString());
      T5B_2 = pnx.ubb(SQL_Field[4].ToString());
      T4_2 = pnx.ubb(SQL_Field[5].ToString());
      // Permission is checked only after the query because board-moderator rights depend on the
      // post's B1_ID, which is held in T4_2.
      Get_D2_5_Power(T4_2);
      // When B6_17 is greater than 250, the body shown comes from P_QZ_B5 for this post id instead
      // of from B6_15.
      if (Convert.ToInt32(T5D) > 250)
      {
        SQLs = "select B5_1 from P_QZ_B5 where B6_ID=" + T4;
        T5C = pnx.GetDB(SQLs, "B5_1");
      }
      // When B6_4 is "1", LookTP builds extra content from the board id, SubID and post id, and it
      // is shown under the title.
      if (T5B == "1")
      {
        T5E = LookTP(T4_2, T5B_2, T4);
      }
      Response.Write("<tr bgcolor=#f0f0f0>");
      Response.Write("<td><div align=right>");
      // The Pass and Del links appear both above and below the body and call D2_5_1 by GET with
      // this post's id.
      Response.Write("[ <a href=aspxos_bbs.aspx?A=D2_5_1&Sel=Pass&B6_ID=" + T4 + ">通过</a> ]&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("[ <a href=aspxos_bbs.aspx?A=D2_5_1&Sel=Del&B6_ID=" + T4 + ">删除</a> ]");
      Response.Write("</div><center><b>");
      Response.Write(T5);
      Response.Write("</center></b><hr width=30%>");
      Response.Write(T5E);
      Response.Write("<br><br>");
      Response.Write(T5C);
      Response.Write("<div align=right>");
      Response.Write("[ <a href=aspxos_bbs.aspx?A=D2_5_1&Sel=Pass&B6_ID=" + T4 + ">通过</a> ]&nbsp;&nbsp;&nbsp;&nbsp;");
      Response.Write("[ <a href=aspxos_bbs.aspx?A=D2_5_1&Sel=Del&B6_ID=" + T4 + ">删除</a> ]");
      Response.Write("</div></td></tr></table>");
    }

    #endregion


  }
}
