/*
 * Saves the basic settings, tests database connections, and lists and edits area administrators
 * and IP-lock records for the admin page. D1_4 reads the form fields and encrypts each with JiaMi.
 * It writes them, joined by '|', into MySet.aspx behind a redirect block, clears
 * Application["Myset_ID"], then updates or creates the '9_25' row of P_QZ_S1 according to GetMy
 * and IsReg_CK. D1_6 and D1_6_2 build a checkbox grid from GetPowerNum and GetPowerName for "A1".
 * D1_6 and D1_6_IP pick a SQL Server or Access row renderer from the SelSQL result "0" or "1". The
 * row renderers share one paging scheme: work out a page window, fetch "top N" rows in descending
 * ID order, skip earlier rows by reading past them, then write the table rows and the PageEnd
 * links.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
namespace AspxOS_EvviTor
{
    /// <summary>
    /// Admin 的摘要说明。
    /// </summary>
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
        //完成基本参数的具体设置
        private void D1_4()
        {
            //确认用户的操作权限
            GetPower1();
            //创建临时变量
            string sql = "";
            //创建临时变量
            string s1, s2, s3, s4, s5, s6, s7, s8, s9, s10;
            // Action of the hidden form L written near the end of this method; the form is posted
            // into the zero-size iframe named temp.
            string soft_url = "http://vendor.example/aspxos_soft.aspx";
            string ckpass;
            string ckreg;
            // Key of the P_QZ_S1 row that every later select, update and insert in this method
            // targets; it is the same literal used in the MySets1 lookup and in
            // Ref_GetSet("9_25").
            string belrinia_url = "9_25";
            // Stays empty unless the lookup under the I9 == "0" branch returns a value; an empty
            // result triggers the fallback that overrides s9 and s10.
            string MySets1 = "";
            //创建对象
            StringBuilder sb = new StringBuilder();
            // Builds the body of MySet.aspx: a server-side redirect block first, then the
            // encrypted settings string.
            StringBuilder sb2 = new StringBuilder();

            //返回的字符串
            sb.Append("<script>alert('参数存档成功！");

            //获得用户在表单中填写的参数
            s10 = belrinia.cfw("I10").Replace("|", "");
            // Each field loses every '|' before encryption because the ten encrypted values are
            // later joined with '|' as the separator. All ten calls pass evvitor() and 8. s10 was
            // read before this block and is only encrypted further down.
            s1 = belrinia.JiaMi(evvitor(), belrinia.cfw("I1").Replace("|", ""), 8);
            s2 = belrinia.JiaMi(evvitor(), belrinia.cfw("I2").Replace("|", ""), 8);
            s3 = belrinia.JiaMi(evvitor(), belrinia.cfw("I3").Replace("|", ""), 8);
            s4 = belrinia.JiaMi(evvitor(), belrinia.cfw("I4").Replace("|", ""), 8);
            s5 = belrinia.JiaMi(evvitor(), belrinia.cfw("I5").Replace("|", ""), 8);
            s6 = belrinia.JiaMi(evvitor(), belrinia.cfw("I6").Replace("|", ""), 8);
            s7 = belrinia.JiaMi(evvitor(), belrinia.cfw("I7").Replace("|", ""), 8);
            s8 = belrinia.JiaMi(evvitor(), belrinia.cfw("I8").Replace("|", ""), 8);
            //安全防范设置
            s9 = belrinia.JiaMi(evvitor(), belrinia.cfw("I9").Replace("|", ""), 8);
            // s10 is encrypted last, from the raw I10 value read at the top, so the fallback below
            // can still replace it with a fixed value.
            s10 = belrinia.JiaMi(evvitor(), s10, 8);

            //用户中级安全设置
            //保存中级安全标记
            ckpass = (belrinia.cf("I9_25") ?? "").Replace("'", "''");

            //清空缓存的Mysets变量
            Application.Lock();
            // Clears the application-wide entry under Lock/UnLock so concurrent requests do not
            // interleave the write. The same clearing is repeated after the file is rewritten.
            Application["Myset_ID"] = null;
            Application.UnLock();
            //取得基本参数
            REF("B");

            // The database is consulted only when I9 is "0". The try swallows any exception from
            // the lookup, so a missing table or a failed connection leaves MySets1 empty and leads
            // into the fallback.
            if (belrinia.cfw("I9") == "0")
            {
                try
                {
                    // Reads column S1_2 of the '9_25' row.
                    sql = "select * from P_QZ_S1 where S1_1='9_25'";
                    MySets1 = belrinia.GetSql(sql, "S1_2");
                }
                catch (Exception e) { }

                //判断一下是不是打开AspxOS系统的时候把安全检查设置为关闭
                if (MySets1 == "")
                {
                    //设置数据库安全防范区域为关闭
                    s9 = "1";
                    //设置填写安全代码为关闭
                    s10 = "0";
                    //加密
                    s9 = belrinia.JiaMi(evvitor(), s9, 8);
                    // In the fallback the form's I9 and I10 choices are discarded: s9 becomes "1"
                    // and s10 becomes "0", both re-encrypted the same way, and the alert text
                    // gains an explanation.
                    s10 = belrinia.JiaMi(evvitor(), s10, 8);
                    //返回警示信息
                    sb.Append("\\n由于当前使用的数据库里没有基本资料，系统接管了你的设置操作！\\n系统对你的设置进行了如下操作：\\n数据库使用选择：Access数据库，安全设置：放行\\n\\n要获得更多的帮助请访问以下站点：\\n\\nhttp://vendor.example、http://forum.example、http://portal.example\\n");
                }
            }

            //跳转代码
            sb2.Append("<%\r\nResponse.Write(\"<meta http-equiv=refresh content='0;url=index.aspx'>\");Response.End();\r\n%>\r\n");

            //把返回的字符串加密
            sql = s1 + "|" + s2 + "|" + s3 + "|" + s4 + "|" + s5 + "|" + s6 + "|" + s7 + "|" + s8 + "|" + s9 + "|" + s10;
            // The joined string of ten fields and nine separators is encrypted twice, first with 3
            // and then with 5 as the third argument; whatever reads MySet.aspx must undo them in
            // reverse order.
            sql = belrinia.JiaMi(evvitor(), belrinia.JiaMi(evvitor(), sql, 3), 5);
            // The data follows the closing %> of the redirect block. A direct request for
            // MySet.aspx runs the block, writes a zero-second refresh to index.aspx and calls
            // Response.End, so the literal data text is not sent.
            sb2.Append(sql);
            //转成字符串
            sql = sb2.ToString();
            //清空
            sb2.Length = 0;
            //存储到根目录下的MySet.aspx文件里
            string fileName = Server.MapPath("") + "/MySet.aspx";
            // StreamWriter(string) creates or overwrites MySet.aspx in the directory
            // Server.MapPath("") resolves to; Close flushes the text to disk.
            StreamWriter sw = new StreamWriter(fileName);  //创建写文件对象 
            sw.Write(sql);                  //使用Write方法写入文本文件 
            sw.Close();

            // Cleared again after the file is rewritten, before REF("B") and Ref_GetSet("9_25")
            // are called in that order.
            Application.Lock();
            Application["Myset_ID"] = null;
            Application.UnLock();
            //取得基本参数
            REF("B");
            //获得用户中级安全设置
            belrinia.Ref_GetSet("9_25");

            // The banner is written before the iframe and form L, so the page chrome precedes the
            // hidden post.
            Banner_Admin();
            //跳转到Temp.aspx页面获取新的中级安全设置,检查当前连接地址是否许可
            Response.Write("<iframe name=temp taret=temp src=AspxOS_Temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");
            // Form L posts A='D1_1' plus the encrypted s9, s6, s7 and s8 as I3, I4, I5 and I6 into
            // the temp frame; the script on the next write submits it at once.
            Response.Write("<form name=L method=post action='" + soft_url + "' target=temp><input type=hidden name=A value='D1_1'><input type=hidden name=I3 value='" + s9 + "'><input type=hidden name=I4 value='" + s6 + "'><input type=hidden name=I5 value='" + s7 + "'><input type=hidden name=I6 value='" + s8 + "'></form>");
            //让跳转到Temp.aspx页面获取新的中级安全设置生效
            Response.Write("<script>document.L.submit();</script>");

            //如果打开了检查
            if (belrinia.GetMy("I10") == "1")
            {
                // Only the exact string "N" takes the disabling branch; any other return value
                // stores the form's I9_25 choice.
                ckreg = belrinia.IsReg_CK(evvitor());
                //如果中级安全检查没有该Asp.Net网址，那么就关闭中级安全功能
                if (ckreg == "N")
                {
                    // Update-or-insert pattern: CkDB on a select by key returning "Y" picks
                    // update, otherwise the '9_25' row is created, so the first save also works on
                    // an empty table.
                    sql = "select S1_ID from P_QZ_S1 where S1_1='" + belrinia_url + "'";
                    if (belrinia.CkDB(sql) == "Y")
                    {
                        // In this branch S1_2 is forced to '1' regardless of what the form sent.
                        sql = "update P_QZ_S1 set S1_2='1' where S1_1='" + belrinia_url + "'";
                        belrinia.WriteDB(sql);
                    }
                    else
                    {
                        sql = "insert into P_QZ_S1(S1_1,S1_2) values('" + belrinia_url + "','1')";
                        belrinia.WriteDB(sql);
                    }

                    // The doubled backslash makes the C# string emit \n inside the JavaScript
                    // string literal, which shows as a line break in the alert.
                    sb.Append("\\n由于网址授权栏中没有一个网址和当前你正在访问的网址相符合，所以无法启用中级安全功能！\\n");
                }
                else
                {
                    //如果中级安全检查有该Asp.Net网址，那么就保存用户在表单上的选择
                    sql = "select S1_ID from P_QZ_S1 where S1_1='" + belrinia_url + "'";
                    if (belrinia.CkDB(sql) == "Y")
                    {
                        // ckpass had its single quotes doubled when it was read, so it fits inside
                        // the quoted SQL literal here and in the insert below.
                        sql = "update P_QZ_S1 set S1_2='" + ckpass + "' where S1_1='" + belrinia_url + "'";
                        belrinia.WriteDB(sql);
                    }
                    else
                    {
                        sql = "insert into P_QZ_S1(S1_1,S1_2) values('" + belrinia_url + "','" + ckpass + "')";
                        belrinia.WriteDB(sql);
                    }
                    // Only a ckpass of "2" adds the success line; any other stored value is saved
                    // without a message.
                    if (ckpass == "2")
                    {
                        sb.Append("\\n系统成功的启用了中级安全功能！\\n");
                    }
                }
            }
            else
            {
                //自动关闭中级安全功能
                sql = "update P_QZ_S1 set S1_2='1' where S1_1='" + belrinia_url + "'";
                // This path runs an update only, with no insert, so when no '9_25' row exists
                // nothing is written.
                belrinia.WriteDB(sql);
                sb.Append("\\n现在不能启用中级安全，要想给系统启用中级安全功能，必须先把安全检查开关打开！\\n");
            }

            // Closes the alert(' opened at the top. Every text appended in between must avoid
            // unescaped single quotes or the script breaks.
            sb.Append("')</script>");
            //刷新缓存到最新状态，直接生效
            belrinia.Ref_GetSet("9_25");
            // The alert script is written after the iframe and form L; the meta refresh then
            // returns to A=D1_2 after 3 seconds.
            Response.Write(sb);
            Response.Write("<meta http-equiv='refresh' content='3;url=\"AspxOS_Admin.aspx?A=D1_2\"'>");
        }

        //检查数据库是否连接成功
        private void D1_5()
        {
            //获得MSSQL数据库设置
            string server = belrinia.cfw("I1");
            // I1 to I4 feed the SQL Server connection string and I5 feeds the Access file path;
            // both are tested independently.
            string uid = belrinia.cfw("I2");
            string pwd = belrinia.cfw("I3");
            string database = belrinia.cfw("I4");
            //获得Access数据库设置
            string DBFile = belrinia.cfw("I5");

            string SqlConnectionString;
            string OleDbConnectionString;
            // The file name is taken relative to the page's directory. The same variable is reused
            // later to hold the SQL Server connection string.
            string UsePath = Server.MapPath("") + "/" + DBFile;

            // Output is one script block that appends lines to the Test element of the parent
            // document through the alias p; each try below adds exactly one line.
            Response.Write("<script>p=parent.document.all;");


            try
            {
                //数据库文件必须位于当前目录之内
                string baseDir = Path.GetFullPath(Server.MapPath("")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // baseDir ends in exactly one separator, so a base of C:\site does not
                // prefix-match C:\site2\x.mdb. GetFullPath resolves ".." segments, so a name like
                // ..\x.mdb lands outside baseDir, throws, and is reported by the catch as a
                // failure.
                string fullPath = Path.GetFullPath(UsePath);
                if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    throw new UnauthorizedAccessException();
                }
                //连接字符串
                OleDbConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fullPath;
                //创建连接对象
                System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(OleDbConnectionString);
                //打开连接
                myConnection.Open();
                //关闭连接
                myConnection.Close();
                // Reached only when Open succeeded; the connection is closed right away because it
                // is only a probe.
                Response.Write("p.Test.innerHTML+='<br>Access数据库连接成功！';");
            }
            catch (Exception e)
            {
                // The message shows UsePath as built, not the resolved fullPath. It is
                // HTML-encoded, then backslashes are doubled so it survives inside the
                // single-quoted JS string; for example C:\site\db.mdb is emitted as
                // C:\\site\\db.mdb.
                Response.Write("p.Test.innerHTML+='<br>Access数据库连接出错！数据库路径：" + HttpUtility.HtmlEncode(UsePath).Replace("\\", "\\\\").Replace("'", "\\'") + "';");
            }

            try
            {
                // UsePath is repurposed here because the Access path is no longer needed after the
                // first test.
                UsePath = "server=" + server + "; uid=" + uid + "; pwd=" + pwd + "; database=" + database;

                SqlConnectionString = UsePath;
                //创建连接对象
                System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(SqlConnectionString);
                //打开连接
                myConnection.Open();
                //关闭连接
                myConnection.Close();
                Response.Write("p.Test.innerHTML+='<br>MSSQL数据库连接成功！';");
            }
            catch (Exception e)
            {
                // The failure line carries no exception detail; any exception, including a
                // malformed connection string, lands here.
                Response.Write("p.Test.innerHTML+='<br>MSSQL数据库连接出错！';");
            }

            // Written after both attempts, whatever their outcome, so the script block always
            // closes.
            Response.Write("</script>");
        }

        //分区权限设置
        private void D1_6()
        {
            //显示顶部
            Banner_Admin();
            //输出两段Javascript代码
            belrinia.JsCo();
            // The markup below calls CO, IS, CkTxt2 and CkTxt, none of which this method defines
            // itself.
            belrinia.JsIs();
            //确认用户的操作权限
            GetPower12();
            //输出检查Javascript代码
            belrinia.JsCk();
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：各区管理员设置</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用portal.example系统</td></tr>");
            Response.Write("<tr align=right><td class=ad><a href=javascript:CO('Set_1') ><b>添加新的分区管理员</b></a></td></tr>");
            // Form Reg is the hidden carrier for the DelU and ChgU handlers written at the end.
            // They fill A and ID and submit it, with GoToBack fixed to 'D1_6'.
            Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx'><input type=hidden name=A value=''><input type=hidden name=GoToBack value='D1_6'><input type=hidden name=ID value=''></form>");
            // ck returns false only when a check fails; otherwise it returns undefined, which lets
            // the submit proceed.
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
            Response.Write("<tr><td>");
            Response.Write("<table width=100% ID=Set_1 style=display:none>");
            // U3_1 is fixed to 'A1' in a hidden field, and the All checkbox drives Sel to toggle
            // every U3_2 box at once.
            Response.Write("<tr><td align=right width=200>总管员的登陆帐号：</td><td><input type=hidden name=U3_1 value='A1'><input type=text name=U1_1 value='' maxlength=20 size=30> <input type=checkbox name=All onclick=Sel()>全选 &nbsp;&nbsp;&nbsp;&nbsp;（这个帐号将拥有指定区域最高权限！）</td></tr>");
            Response.Write("<tr><td bgcolor=#eeeeee height=18 colspan=8 align=center>- = = 分 配 权 限 = = -</td></tr>");
            Response.Write("<tr><td colspan=8>");
            Response.Write("<table bgcolor=#f0f0f0 width=100%>");

            string PowerName = "";
            string PowerText = "";

            // PL counts the cells in the current row: a <tr> opens when PL is 0 and closes after
            // the sixth cell. With PowerNum 8, boxes 1 to 6 fill one row and 7 to 8 start a
            // second.
            int PL = 0;
            int PowerNum = belrinia.GetPowerNum("A1");
            for (int i = 1; i <= PowerNum; i++)
            {
                if (PL.ToString() == "0")
                {
                    Response.Write("<tr>");
                }

                // GetPowerName fills both strings by reference, but only PowerText is shown. The
                // loop index i becomes the checkbox value, so every checked box is posted under
                // the shared name U3_2.
                belrinia.GetPowerName("A1", i.ToString(), ref PowerName, ref PowerText);

                Response.Write("<td><input type=checkbox name=U3_2 value='" + i + "'>" + PowerText + "</td>");
                PL++;
                if (PL > 5)
                {
                    Response.Write("</tr>");
                    PL = 0;
                }
            }

            Response.Write("</table>");
            Response.Write("</td></tr>");
            Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
            // Posts A='D1_3_2' with GoToBack='D1_6'; D1_6_2 posts to the same action.
            Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_6'><input type=submit value=' 确 定 '> <br><br></td></tr>");
            Response.Write("</table></td></tr></form>");
            Response.Write("</table>");
            //表单判断Javascript代码函数
            Response.Write("<script>function ck()");
            Response.Write("{");
            // CkTxt2 runs before CkTxt. The first one returning 0 selects the account field and
            // cancels the submit.
            Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("}");
            //用于全选或不选同组复选框的单击事件句柄
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L.elements.length;");
            // Copies the All box's state onto each element named U3_2, leaving other checkboxes
            // untouched.
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){L.elements[i].checked=L.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            //显示权限项目列表
            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");

            Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=68>--== 各 区 管 理 员 列 表  ==--</td>");
            Response.Write("</tr>");
            Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>身份/权限</td><td>帐号 / IP地址</td><td>手机</td><td>权限/时间</td><td>修改</td><td>删除</td></tr>");

            //选择数据库类型
            switch (belrinia.SelSQL())
            {
                //选择SQL数据库
                case "0":
                    // SelSQL "0" renders rows through SqlClient and "1" through OleDb; any other
                    // value writes no rows but still emits the scripts below.
                    D1_6_1_SQL();
                    break;
                //选择Access数据库
                case "1":
                    D1_6_1_MDB();
                    break;
            }

            //表单Javascript代码
            Response.Write("<script>");
            //删除资料的单击事件句柄
            Response.Write("function DelU(ID)");
            Response.Write("{");
            // DelU posts Reg with A='D1_3_4'. The list rows call it through IS(...) together with
            // a confirmation prompt text.
            Response.Write("document.Reg.A.value='D1_3_4';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            //修改资料的单击事件句柄
            Response.Write("function ChgU(ID)");
            Response.Write("{");
            // ChgU posts Reg with A='D1_6_2', which D1_6_2 handles by reading the ID field.
            Response.Write("document.Reg.A.value='D1_6_2';document.Reg.target='_self';document.Reg.ID.value=ID;document.Reg.submit();return;");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("</table>");

            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");

        }

        //读取权限列表，SQL数据库
        private void D1_6_1_SQL()
        {
            //定义变量
            string ID;
            string U1_1;
            string U3_1;
            string U3_2;
            // Passed to PageEnd as its last argument, so the paging links lead back to the D1_6
            // list.
            string L4_1 = "D1_6";
            // Never assigned after this, so the phone column is written empty for every row.
            string L9_1 = "";
            string PowerName;
            string PowerText;

            // 每页显示的数量  
            int intPageSize = 12;
            // 被查询的库记录的总数  
            int intRecordCount = 0;

            //执行SQL查询的语句
            string strSql2, strSql3;
            //连接串
            string ConnectionString1 = belrinia.MySQL();
            SqlConnection myConnection;

            //执行数据库查询，共计返回的查询记录数
            strSql3 = "select count(*) as c from P_QZ_U3 where U3_1='A1'";
            //定义需要检索的栏位
            strSql2 = " * from P_QZ_U3 where U3_1='A1' order by U3_ID DESC";

            //取得被查询的库记录的总数  
            intRecordCount = System.Convert.ToInt32(belrinia.GetSqlMax(strSql3));

            // 页数显示的开始处  
            int pageIndex;
            // A non-empty NextPage is taken as a zero-based page index. A non-empty NextPage8 then
            // overrides it as a one-based number. Convert.ToInt32 throws FormatException on
            // non-numeric text.
            if (belrinia.ck("NextPage") != "")
            {
                pageIndex = System.Convert.ToInt32(belrinia.ck("NextPage"));
            }
            else
            {
                pageIndex = 0;
            }

            if (belrinia.ck("NextPage8") != "")
            {
                pageIndex = System.Convert.ToInt32(belrinia.ck("NextPage8")) - 1;
            }

            //如果跳转超出的有效记录，那么让它停留在最后一页的最后一条记录后
            if (pageIndex * intPageSize >= intRecordCount)
            {
                // Clamps a jump past the end. With 30 records and page size 12, index 5 gives 60
                // >= 30, so the index becomes 30 / 12 = 2, the page holding records 24 to 29.
                pageIndex = intRecordCount / intPageSize;
            }

            int pageStart;
            if (pageIndex >= 0)
            {
                // pageStart is an exclusive end position: index 2 gives 36. A negative index, such
                // as NextPage8 "0" giving -1, falls to 12, the first page.
                pageStart = (pageIndex + 1) * intPageSize;
            }
            else
            {
                pageStart = intPageSize;
            }

            // 页数显示的开始处  

            int PageBegin, PageEnd;
            // With pageStart 36, PageBegin is 24, the number of rows to skip.
            PageBegin = pageStart - intPageSize;

            // 页数显示的开始处  
            PageEnd = intRecordCount - PageBegin;

            // 页码  
            int pageCount;
            // Integer division: 30 records give 2.
            pageCount = intRecordCount / intPageSize;

            if (pageCount.ToString().IndexOf(".") > 0)
            {
                pageCount++;
            }
            if (PageEnd > intPageSize)
            {
                // PageEnd is the number of rows left from PageBegin, capped at one page: index 0
                // with 30 records gives 30, capped to 12.
                PageEnd = intPageSize;
            }
            if (PageEnd <= intPageSize)
            {
                // Pulls pageStart back to the real end: for index 2, 24 + 6 = 30, so the query
                // fetches no more rows than exist.
                pageStart = PageBegin + PageEnd;
            }

            if (belrinia.ck("PageEnd") == "Y")
            {
                // PageEnd=Y jumps to the tail. With 30 records, pageStart 30 and PageBegin 18 show
                // the last 12 rows. With fewer records than a page, PageBegin goes negative, the
                // skip loop runs zero times and all rows show.
                pageStart = intRecordCount;
                PageBegin = pageStart - intPageSize;
                pageIndex = pageCount;
            }

            if (pageStart < 1)
            {
                // With zero records pageStart works out to 0; raising it to 1 keeps "select top 1"
                // valid.
                pageStart = 1;
            }
            //构造最终的查询语句
            string strSql = "select top " + pageStart.ToString() + strSql2;

            //创建连接对象
            myConnection = new SqlConnection(ConnectionString1);
            //打开连接
            myConnection.Open();
            // "top pageStart" in descending U3_ID order returns every row up to the end of the
            // wanted page; earlier pages are discarded by reading past them.
            SqlCommand myCommand = new SqlCommand(strSql, myConnection);
            //创建读取数据对象
            SqlDataReader myReader = myCommand.ExecuteReader();

            //跳过前面各页的记录
            for (int i = 0; i < PageBegin; i++)
            {
                // The Read result is ignored here; extra calls past the end only return false.
                myReader.Read();
            }

            for (int i = PageBegin; i < pageStart; i++)
            {
                // Once Read returns false, the remaining iterations do nothing, so a short last
                // page writes fewer rows.
                if (myReader.Read())
                {
                    ID = myReader["U3_ID"].ToString();
                    U1_1 = myReader["U1_1"].ToString();
                    U3_1 = myReader["U3_1"].ToString();
                    U3_2 = myReader["U3_2"].ToString();

                    PowerName = "";
                    PowerText = "";

                    // Resolves the stored area code and comma list into the displayed role name
                    // and rights text.
                    belrinia.GetPowerName(U3_1, U3_2, ref PowerName, ref PowerText);

                    Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                    Response.Write("<td>" + PowerName + "</td>");
                    Response.Write("<td>" + U1_1 + "</td>");
                    Response.Write("<td>" + L9_1 + "</td>");
                    Response.Write("<td align=left>" + PowerText + "</td>");
                    Response.Write("<td><a href=javascript:ChgU('" + ID + "') >修改</a></td>");
                    // Delete goes through IS with a confirmation text, so DelU runs only via that
                    // helper.
                    Response.Write("<td><a href=javascript:IS('DelU(\"" + ID + "\")','真的要删除吗？') >删除</a></td>");
                    Response.Write("</tr>");
                }
            }
            //关闭连接
            myConnection.Close();

            //生成上一页、转页、下一页的连接按钮
            Response.Write(belrinia.PageEnd("", "", intRecordCount, intPageSize, pageCount, pageIndex, L4_1));
        }

        //读取权限列表，MDB数据库
        private void D1_6_1_MDB()
        {
            //定义变量
            string ID;
            string U1_1;
            string U3_1;
            string U3_2;
            string L4_1 = "D1_6";
            string L9_1 = "";
            string PowerName;
            string PowerText;

            // 每页显示的数量  
            int intPageSize = 12;
            // 被查询的库记录的总数  
            int intRecordCount = 0;

            //执行SQL查询的语句
            string strSql2, strSql3;
            //连接串
            string ConnectionString1 = belrinia.MyMDB();
            // Same paging and rendering as D1_6_1_SQL, with a connection string from MyMDB, the
            // count from GetMdbMax and OleDb types for the query.
            OleDbConnection myConnection;

            //执行数据库查询，共计返回的查询记录数
            strSql3 = "select count(*) as c from P_QZ_U3 where U3_1='A1'";
            //定义需要检索的栏位
            strSql2 = " * from P_QZ_U3 where U3_1='A1' order by U3_ID DESC";

            //取得被查询的库记录的总数  
            intRecordCount = System.Convert.ToInt32(belrinia.GetMdbMax(strSql3));

            // 页数显示的开始处  
            int pageIndex;
            if (belrinia.ck("NextPage") != "")
            {
                pageIndex = System.Convert.ToInt32(belrinia.ck("NextPage"));
            }
            else
            {
                pageIndex = 0;
            }

            if (belrinia.ck("NextPage8") != "")
            {
                pageIndex = System.Convert.ToInt32(belrinia.ck("NextPage8")) - 1;
            }

            //如果跳转超出的有效记录，那么让它停留在最后一页的最后一条记录后
            if (pageIndex * intPageSize >= intRecordCount)
            {
                // Same clamp as the SQL version: with 30 records, page size 12 and index 5, the
                // index becomes 2.
                pageIndex = intRecordCount / intPageSize;
            }

            int pageStart;
            if (pageIndex >= 0)
            {
                pageStart = (pageIndex + 1) * intPageSize;
            }
            else
            {
                pageStart = intPageSize;
            }

            // 页数显示的开始处  

            int PageBegin, PageEnd;
            PageBegin = pageStart - intPageSize;

            // 页数显示的开始处  
            PageEnd = intRecordCount - PageBegin;

            // 页码  
            int pageCount;
            pageCount = intRecordCount / intPageSize;

            if (pageCount.ToString().IndexOf(".") > 0)
            {
                pageCount++;
            }
            if (PageEnd > intPageSize)
            {
                PageEnd = intPageSize;
            }
            if (PageEnd <= intPageSize)
            {
                // Same end adjustment: index 2 of 30 records yields PageBegin 24 and pageStart 30.
                pageStart = PageBegin + PageEnd;
            }

            if (belrinia.ck("PageEnd") == "Y")
            {
                pageStart = intRecordCount;
                PageBegin = pageStart - intPageSize;
                // PageEnd=Y shows the last page-size rows, as in the SQL version.
                pageIndex = pageCount;
            }

            if (pageStart < 1)
            {
                // Keeps "select top 1" valid when the count is zero.
                pageStart = 1;
            }
            //构造最终的查询语句
            string strSql = "select top " + pageStart.ToString() + strSql2;

            //创建连接对象
            myConnection = new OleDbConnection(ConnectionString1);
            //打开连接
            myConnection.Open();
            OleDbCommand myCommand = new OleDbCommand(strSql, myConnection);
            //创建读取数据对象
            OleDbDataReader myReader = myCommand.ExecuteReader();

            //跳过前面各页的记录
            for (int i = 0; i < PageBegin; i++)
            {
                // Skips earlier pages by reading; the result of each Read is unused.
                myReader.Read();
            }

            for (int i = PageBegin; i < pageStart; i++)
            {
                // Rows stop being written once the reader is exhausted.
                if (myReader.Read())
                {
                    ID = myReader["U3_ID"].ToString();
                    U1_1 = myReader["U1_1"].ToString();
                    U3_1 = myReader["U3_1"].ToString();
                    U3_2 = myReader["U3_2"].ToString();

                    PowerName = "";
                    PowerText = "";

                    // The same role and rights lookup as the SQL list, so both back ends render
                    // identical rows.
                    belrinia.GetPowerName(U3_1, U3_2, ref PowerName, ref PowerText);

                    Response.Write("<tr bgcolor=#f0f0f0 align=center>");
                    Response.Write("<td>" + PowerName + "</td>");
                    Response.Write("<td>" + U1_1 + "</td>");
                    Response.Write("<td>" + L9_1 + "</td>");
                    Response.Write("<td align=left>" + PowerText + "</td>");
                    Response.Write("<td><a href=javascript:ChgU('" + ID + "') >修改</a></td>");
                    Response.Write("<td><a href=javascript:IS('DelU(\"" + ID + "\")','真的要删除吗？') >删除</a></td>");
                    Response.Write("</tr>");
                }
            }
            //关闭连接
            myConnection.Close();

            //生成上一页、转页、下一页的连接按钮
            Response.Write(belrinia.PageEnd("", "", intRecordCount, intPageSize, pageCount, pageIndex, L4_1));
        }

        //修改分区管理员权限
        private void D1_6_2()
        {
            //确认用户的操作权限
            GetPower12();
            //检查用户是否登陆
            belrinia.IsReg(evvitor());
            //显示顶部
            Banner_Admin();
            //输出检查Javascript代码
            belrinia.JsCk();
            //输出两段Javascript代码
            belrinia.JsIs();

            string sql;
            //获得GET方法产生的表单值
            string ID = belrinia.cf("ID");
            //临时数据
            string tmp;
            //数据库操作方法返回结果保存在此
            string[] DS = new string[4];

            //初始化数组
            for (int i = 0; i < 4; i++)
            {
                // Pre-filling with empty strings means a missing or unparsed ID leaves the form
                // blank instead of holding nulls.
                DS[i] = "";
            }

            int idNum;
            // The lookup runs only for a non-empty ID that parses as an int, and the parsed
            // number, not the raw text, goes into the SQL; other input skips it.
            if (ID != "" && int.TryParse(ID, out idNum))
            {
                //连接数据库
                sql = "select * from P_QZ_U3 where U3_ID=" + idNum.ToString();

                //读取数据库，分开保存到DS数组里
                belrinia.GetDB2(sql, "U1_1,U3_1,U3_2", ref DS);
            }
            //临时数据
            string U1_1 = DS[0].ToString();
            //临时数据
            tmp = DS[2].ToString();

            // DS[0] is used as the account and DS[2] as the comma list of checked rights, matching
            // the field order passed to GetDB2.
            Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：修改区总管员</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            {
                Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用portal.example系统</td></tr>");
                Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>");
                Response.Write("<tr><td>");
                Response.Write("<table width=100%>");
                // The account field is pre-filled from the stored row.
                Response.Write("<tr><td align=right width=100>总管员登陆帐号：</td><td><input type=hidden name=U3_1 value='A1'><input type=text name=U1_1 value='" + U1_1 + "' maxlength=20 size=30><input type=checkbox name=All onclick=Sel()>全选 &nbsp;&nbsp;&nbsp;&nbsp; （这个帐号将拥有指定区最高权限！）</td></tr>");
                Response.Write("<tr><td colspan=8>");
                Response.Write("<table bgcolor=#f0f0f0 width=100%>");

                string PowerName = "";
                string PowerText = "";

                int PL = 0;
                // Same six-per-row checkbox grid as D1_6; Sel2 below checks the stored entries.
                int PowerNum = belrinia.GetPowerNum("A1");
                for (int i = 1; i <= PowerNum; i++)
                {
                    if (PL.ToString() == "0")
                    {
                        Response.Write("<tr>");
                    }

                    belrinia.GetPowerName("A1", i.ToString(), ref PowerName, ref PowerText);

                    Response.Write("<td><input type=checkbox name=U3_2 value='" + i + "'>" + PowerText + "</td>");
                    PL++;
                    if (PL > 5)
                    {
                        Response.Write("</tr>");
                        PL = 0;
                    }
                }

                Response.Write("</table>");
                Response.Write("</td></tr>");
                Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
                // Form L carries no ID field and posts the same A='D1_3_2' as the add form in
                // D1_6.
                Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D1_3_2'><input type=hidden name=GoToBack value='D1_6'><input type=submit value=' 修 改 '> <br><br></td></tr>");
                Response.Write("</table></td></tr></form>");
            }
            Response.Write("</table>");
            //Javascript表单判断代码
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("if(CkTxt(document.L.U1_1.value,'会员登陆帐号')==0) {document.L.U1_1.select(); return false;}");
            Response.Write("}");

            //用于全选或不选同组复选框的单击事件句柄
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){L.elements[i].checked=L.All.checked}}");
            Response.Write("}");

            //用于默认选中复选框的
            Response.Write("function Sel2()");
            Response.Write("{");
            // The stored list is placed in a JS string and split on commas. For "1,3,7", the boxes
            // with values 1, 3 and 7 are checked.
            Response.Write("n=L.elements.length;U3_2='" + tmp + "';T=U3_2.split(',');");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U3_2'){a=L.elements[i].value;for(j=0;j<T.length;j++){if(T[j]==a){L.elements[i].checked=true}}}}");
            Response.Write("}");
            // Runs as the script is parsed, after form L has already been written above, so the
            // boxes exist.
            Response.Write("Sel2();");
            Response.Write("</script>");
        }

        //IP锁定与防范操作设置
        private void D1_6_IP()
        {
            //显示顶部
            Banner_Admin();
            //检查总管理员是否登陆
            if (belrinia.User_HY(LoginName, "") != "Y")
            { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "很抱歉！您还没有登陆。"); }
            //检查用户是否由添加总管理员的权限
            if (belrinia.User_Power(LoginName, "A1", "2") == "N" && belrinia.User_Power(LoginName, "A2", "2") == "N")
            { belrinia.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！"); }

            // The checks above call GoTo when User_HY is not "Y", and again when User_Power
            // returns "N" for both A1 and A2 at level "2"; either right alone is enough.
            belrinia.JsCo();
            belrinia.JsIs();
            //输出检查Javascript代码
            belrinia.JsCk();
            Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：会员的帐号管理</td></tr></table>");
            Response.Write("<table width=100% bgcolor=#ffffff >");
            Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用portal.example系统</td></tr>");
            Response.Write("</table>");

            Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
            Response.Write("<td align=center>");
            Response.Write("<table cellSpacing=1 cellPadding=0 width=100%>");
            Response.Write("<tr>");
            Response.Write("<td align=center colspan=8 height=38>--== 防范操作与IP锁定 列 表  ==--</td>");
            Response.Write("</tr>");

            //把Form表单里的文本框赋值到这个隐藏表单项里
            Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(CZ())><input type=hidden name=A value=''><input type=hidden name=U8_1 value=''><input type=hidden name=U8_2 value=''>");

            // Form L opened above holds hidden A, U8_1 and U8_2. Its closing tag is written by
            // D1_6_IP_SQL after the rows and D1_6_IPT.
            Response.Write("<tr height=20 align=center bgcolor=#d8d8d8><td>选择</td><td>帐号/IP地址</td><td>操作</td><td>有效时间</td></tr>");

            //选择数据库类型
            switch (belrinia.SelSQL())
            {
                //选择SQL数据库
                case "0":
                    // Same back-end choice as D1_6; an unknown SelSQL value writes no rows.
                    D1_6_IP_SQL();
                    break;
                //选择Access数据库
                case "1":
                    D1_6_IP_MDB();
                    break;
            }

            //表单Javascript代码
            Response.Write("<script>");
            //提交所选操作的事件句柄
            Response.Write("function CZ()");
            Response.Write("{");
            // Counts checked U8_1T controls. When several are checked, SEL keeps the last one's
            // value.
            Response.Write("n=L.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='U8_1T'){if(L.elements[i].checked==true){SEL=L.elements[i].value;S++;}}}");
            // With nothing selected it alerts and returns false, cancelling the submit.
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            // 'Del' maps to D1_6_9, 'H5' and 'H6' both map to D1_6_8, and any other value leaves A
            // empty.
            Response.Write("document.L.A.value='D1_6_9';");
            Response.Write("break;");
            Response.Write("case 'H5':");
            Response.Write("document.L.A.value='D1_6_8';");
            Response.Write("break;");
            Response.Write("case 'H6':");
            Response.Write("document.L.A.value='D1_6_8';");
            Response.Write("break;");
            Response.Write("}");
            // Copies the choice into U8_1 and the U8_2T text into U8_2 before submitting form L to
            // the same window.
            Response.Write("L.U8_1.value=SEL;document.L.U8_2.value=L.U8_2T.value;document.L.target='_self';document.L.submit();return;");
            Response.Write("}");

            //用于全选或不选同组复选框的单击事件句柄
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L.elements.length;");
            // Toggles the per-row SelID boxes, not U3_2 as in D1_6.
            Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='SelID'){L.elements[i].checked=L.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("</table>");

            Response.Write("</td>");
            Response.Write("</TR>");
            Response.Write("</table>");
        }

        //SQL数据库读取IP锁定
        private void D1_6_IP_SQL()
        {
            //统计行数
            int A1 = 0;
            //定义变量
            string U8_1;
            // Row fields read for each record; A1 above alternates the row styling.
            string U8_2;
            string ID;
            //临时数据
            string U1_1;
            //防范方法类型名
            string L4_1 = "D1_6_IP";
            //每页显示的数量  
            int intPageSize = 18;
            // 被查询的库记录的总数  
            int intRecordCount = 0;

            //执行SQL查询的语句
            string strSql2, strSql3;
            //连接字符
            string ConnectionString1 = belrinia.MySQL();
            //创建连接对象
            SqlConnection myConnection;

            //执行数据库查询，共计返回的查询记录数
            strSql3 = "select count(*) as c from P_QZ_U8 where U8_1 like '%H_' ";
            //定义需要检索的栏位
            strSql2 = " * from P_QZ_U8 where U8_1 like '%H_' order by U8_ID DESC";

            //取得被查询的库记录的总数  
            intRecordCount = System.Convert.ToInt32(belrinia.GetSqlMax(strSql3));

            // 页数显示的开始处  
            int pageIndex;
            // Page size here is 18. The LIKE pattern '%H_' matches U8_1 values whose
            // second-to-last character is H, such as 'H5' or 'H6'.
            if (belrinia.ck("NextPage") != "")
            {
                pageIndex = System.Convert.ToInt32(belrinia.ck("NextPage"));
            }
            else
            {
                pageIndex = 0;
            }

            if (belrinia.ck("NextPage8") != "")
            {
                pageIndex = System.Convert.ToInt32(belrinia.ck("NextPage8")) - 1;
            }

            //如果跳转超出的有效记录，那么让它停留在最后一页的最后一条记录后
            if (pageIndex * intPageSize >= intRecordCount)
            {
                // With 40 records and index 3, 54 >= 40, so the index becomes 40 / 18 = 2.
                pageIndex = intRecordCount / intPageSize;
            }

            int pageStart;
            if (pageIndex >= 0)
            {
                pageStart = (pageIndex + 1) * intPageSize;
            }
            else
            {
                pageStart = intPageSize;
            }

            // 页数显示的开始处  

            int PageBegin, PageEnd;
            PageBegin = pageStart - intPageSize;

            // 页数显示的开始处  
            PageEnd = intRecordCount - PageBegin;

            // 页码  
            int pageCount;
            pageCount = intRecordCount / intPageSize;

            if (pageCount.ToString().IndexOf(".") > 0)
            {
                pageCount++;
            }
            if (PageEnd > intPageSize)
            {
                PageEnd = intPageSize;
            }
            if (PageEnd <= intPageSize)
            {
                // For index 2 of 40 records: pageStart 54, PageBegin 36, PageEnd 4, so pageStart
                // becomes 40.
                pageStart = PageBegin + PageEnd;
            }

            if (belrinia.ck("PageEnd") == "Y")
            {
                // PageEnd=Y with 40 records gives pageStart 40 and PageBegin 22, showing the last
                // 18 rows.
                pageStart = intRecordCount;
                PageBegin = pageStart - intPageSize;
                pageIndex = pageCount;
            }

            if (pageStart < 1)
            {
                pageStart = 1;
            }
            //构造最终的查询语句
            string strSql = "select top " + pageStart.ToString() + strSql2;

            //创建连接对象
            myConnection = new SqlConnection(ConnectionString1);
            //打开连接
            myConnection.Open();
            // Fetches the top pageStart rows in descending U8_ID order; earlier pages are read
            // past below.
            SqlCommand myCommand = new SqlCommand(strSql, myConnection);
            //创建读取数据对象
            SqlDataReader myReader = myCommand.ExecuteReader();

            //跳过前面各页的记录
            for (int i = 0; i < PageBegin; i++)
            {
                myReader.Read();
            }

            for (int i = PageBegin; i < pageStart; i++)
            {
                if (myReader.Read())
                {
                    //获得ID值
                    ID = myReader["U8_ID"].ToString();
                    //读取用户名
                    U1_1 = myReader["U1_1"].ToString();
                    //锁定项目类型编号
                    U8_1 = myReader["U8_1"].ToString();
                    //有效时间
                    U8_2 = myReader["U8_2"].ToString();

                    // Cycles 1, 2, 1, 2 so rows alternate between the bg1 and bg2 styles defined
                    // in D1_6_IP.
                    A1++;
                    if (A1 > 2)
                    {
                        A1 = 1;
                    }

                    Response.Write("<tr class=bg" + A1 + " align=center>");
                    Response.Write("<td><input type=checkbox name=SelID value='" + ID + "'></td>");
                    // The account links to AspxOS_User.aspx with A=LookUser in a new window.
                    Response.Write("<td><a href=AspxOS_User.aspx?A=LookUser&LookUser=" + U1_1 + " target=_blank>" + U1_1 + "</a></td>");
                    // Shows GetZT's text for the stored code rather than the raw U8_1 value.
                    Response.Write("<td>" + belrinia.GetZT(U8_1) + "</td>");
                    Response.Write("<td>" + U8_2 + "</td>");
                    Response.Write("</tr>");
                }
            }
            //关闭连接
            myConnection.Close();

            // Written after the rows and before </form>, so its controls sit inside form L.
            D1_6_IPT();

            // Closes the form opened in D1_6_IP; the paging links follow outside it.
            Response.Write("</form>");
            //生成上一页、转页、下一页的连接按钮
            Response.Write(belrinia.PageEnd("", "", intRecordCount, intPageSize, pageCount, pageIndex, L4_1));
        }
    }
}
