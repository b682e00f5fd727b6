/*
 * Serves a setup page where the database connection and site settings are shown in a form and
 * saved. Page_Load picks a handler from the value pnx.ck returns for "A": D1_3 fills the form from
 * pnx.GetMy, D1_4 encrypts the posted fields and writes them into MySet.aspx, and D1_5 hands the
 * request to AspxOS_Admin.aspx to test the database. D1_3 and D1_4 each call GetPower1 first. That
 * check only acts when the stored I10 switch is "1" and the user's "A0" right is not "1". evvitor
 * builds, from the current clock, the key passed to every JiaMi and JieMi call here.
 */
namespace AspxOS_EvviTor 
{
	using System;
	using System.Text;
	using System.Web;
	using System.IO;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using AspxOS_Tools;
	using AspxOS_EvviTor;
	/// <summary>
	///网站后台入口类aspxos
	/// </summary>
	public class aspxos : System.Web.UI.Page
	{
		pnx pnx = new pnx();
		AspxOS_Admin Admin = new AspxOS_Admin ();
		/// <summary>
		/// A missing or unknown A value falls through to D1_3, so a bare request shows the settings
		/// form.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			switch (pnx.ck("A"))
			{
				case "D1_3":	D1_3();break; //用来设置数据库参数
				case "D1_4":	D1_4();break; //用来设置数据库参数
				// The test button posts the same form with A=D1_5 into a hidden iframe, so the
				// transferred page still has the posted field values.
				case "D1_5":	Server.Transfer("AspxOS_Admin.aspx");break; //测试数据库：交给后台的 D1_5
				default :		D1_3();break;
			}
		}
		private void Banner_Admin()
		{
			Response.Write("<style>");
			Response.Write("body,td,input,select,textarea{font-size:12px}");
			Response.Write("A:active{color:#000;text-decoration:none}");
			Response.Write("A:visited{color:#000;text-decoration:none}");
			Response.Write("A:hover{color: #00f;text-decoration:underline}");
			Response.Write("A{color:#000;font-size:12px;text-decoration:none}");
			Response.Write(".F1{color:#fff;FILTER:glow(color=#000000,strength=2;)}");
			Response.Write(".F2{color:#000;FILTER:glow(color=#ffffff,strength=2;)}");
			Response.Write(".F3{font-size:18;color:#000;font-weight:900;FILTER:glow(color=#ffffff,strength=2;)}");
			Response.Write("</style>");
			Response.Write("<body bgcolor=#7B9AE7 topmargin=2>");
			Response.Write("<table width=100%><tr align=right><td class=F2><a class=link1 href=http://aspxos.example target=_blank>策划、编程：李明</a></td></tr></table>");
		}
		//安全检查开关为“检查”时，只有[系统主管]能查看和设置数据库参数
		private void GetPower1()
		{
			// When the stored switch I10 is not "1" no check runs at all, and anyone reaching the
			// page can view and save the settings. The value from pnx.GCK("p1") is decrypted with
			// evvitor's key before the "A0" lookup.
			if (pnx.GetMy("I10") == "1" && pnx.User_U3_2_Get(pnx.JieMi(evvitor(), pnx.GCK("p1"), pnx.GetKey()), "A0") != "1")
			{
				pnx.GoTo("AspxOS_Admin.aspx?A=D1_2", "权限不够！");
			}
		}
		private void D1_3()
		{
			// The permission check runs before any HTML is written.
			GetPower1();
			Banner_Admin();
			string I1 = "localhost";//数据库服务器地址:MyData1
			string I2 = "AspxOS";//数据库服务器连接用户名:MyData2
			string I3 = "AspxOS";//数据库服务器连接用户密码:MyData3
			string I4 = "AspxOS";//数据库名称:MyData4
			string I5 = "Data/#AspxOS.MDB";//数据库文件所在目录:MyMDB
			string I6 = "";//网址( 授权信息 ):MyUrl
			string I7 = "";//站长信箱:MyEMail
			string I8 = "";//站长在授权网站注册的正式的可以登陆的帐号:MyUser
			string I9 = "";//使用数据库类型：0：MSSQL数据库   1：Access数据库   ：MyType
			string I10 = "";//安全检查开关 ：0：放行   1：检查   ：MyCheck
			string I11 = Request.Url.ToString();
			I11.LastIndexOf("/");
			I6 = I11;
			// Each field is overwritten unconditionally by the stored setting of the same name, so
			// the literal defaults and the request URL above never reach the form.
			I1 = pnx.GetMy("I1");
			I2 = pnx.GetMy("I2");
			I3 = pnx.GetMy("I3");
			I4 = pnx.GetMy("I4");
			I5 = pnx.GetMy("I5");
			I6 = pnx.GetMy("I6");
			I7 = pnx.GetMy("I7");
			I8 = pnx.GetMy("I8");
			I9 = pnx.GetMy("I9");
			I10 = pnx.GetMy("I10");

			// The zero-size iframe named temp is the target that T() posts into, which keeps the
			// test output off the visible page.
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：数据库参数设置</td></tr></table><iframe name=temp taret=temp src=AspxOS_Temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");
			Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.example系统</td></tr><form name=L method=post action='AspxOS.aspx'>");
			// Stored values are HTML-encoded before being placed in the input value attributes.
			Response.Write("<tr><td align=right width=300>SQL数据库服务器：</td><td><input type=text name=I1 value='"+Server.HtmlEncode(I1)+"'> ( MSSQL数据库服务器的网址或IP地址,免费版不用填 )</td></tr>");
			Response.Write("<tr><td align=right>SQL数据库登陆帐号：</td><td><input type=text name=I2 value='"+Server.HtmlEncode(I2)+"'> ( MSSQL数据库用户登陆名称,免费版不用填 )</td></tr>");
			Response.Write("<tr><td align=right>SQL数据库登陆密码：</td><td><input type=text name=I3 value='"+Server.HtmlEncode(I3)+"'> ( MSSQL数据库用户登陆密码,免费版不用填 )</td></tr>");
			Response.Write("<tr><td align=right>SQL数据库名称：</td><td><input type=text name=I4 value='"+Server.HtmlEncode(I4)+"'> ( MSSQL数据库名称,免费版不用填 )</td></tr>");
			Response.Write("<tr><td align=right>MDB数据库路径：</td><td><input type=text name=I5 value='"+Server.HtmlEncode(I5)+"'> ( Access数据库文件所在目录+文件名，比如：Data/AspxOS.MDB,免费版用户必填 )</td></tr>");
			Response.Write("<tr><td align=right valign=top>网址( 授权信息 )：</td><td><input type=text name=I6 size=80 value='"+Server.HtmlEncode(I6)+"'><font color=red>*</font> <br>( 填错了系统将不能正常运行。格式为：http://aspxos.example多个网址之间用\"，\"号隔开 )</td></tr>");
			Response.Write("<tr><td align=right>站长信箱：</td><td><input type=text name=I7 value='"+Server.HtmlEncode(I7)+"'> </td></tr>");
			Response.Write("<tr><td align=right>登陆帐号：</td><td><input type=text name=I8 value='"+Server.HtmlEncode(I8)+"'> ( 站长在官方网站http://aspxos.example的登陆帐号 )</td></tr>");
			// An empty stored type also checks the Access option, so a fresh install shows Access
			// as selected.
			Response.Write("<tr><td align=right>使用数据库类型：</td><td><input type=radio name=I9 value='0'");if (I9=="0"){Response.Write(" checked ");}Response.Write(">使用MSSQL数据库 &nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=I9 value='1' ");if (I9=="1" || I9==""){Response.Write(" checked ");}Response.Write(">使用Access数据库 </td></tr>");
			// An empty switch checks 放行 (value 0), which leaves the permission check off until the
			// switch is saved as 1.
			Response.Write("<tr><td align=right><b>安全检查开关：</b></td><td><input type=radio name=I10 value='0'"); if (I10 == "0" || I10 == "") { Response.Write(" checked "); } Response.Write("><font color=red>放行</font> &nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=I10 value='1' "); if (I10 == "1") { Response.Write(" checked "); } Response.Write(">检查 </td></tr>");
			Response.Write("<tr><td height=40 colspan=8><br><font color=red>说明：</font><b>安全检查开关处于“<font color=red>放行</font>”状态时，任何人都能对网站的数据库参数进行设置和查看。</b>所以，站长在安装设置好系统的数据库之后，要立即去 [系统权限的设置] 设置一个身份为：<b><font color=red>系统管理员</font></b>，权限为：<b><font color=red>[系统主管]</font></b>的帐号，然后把安全开关设置为“检查”状态。<br><br><font color=red>注意：</font>在把安全开关设置为“检查”状态之前，请确定你已经拥有一个身份为：<b><font color=red>系统管理员</font></b>，权限为：<b><font color=red>[系统主管]</font></b>的帐号，否则，你将失去对此系统的最高管理权。</td></tr>");
			Response.Write("<tr><td height=40 colspan=8 ID=Test align=center style=color:#f00></td></tr>");
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			Response.Write("<tr><td align=center colspan=2><br><input type=hidden name=A value='D1_4'><input type=button value=' 确 定 ' onclick=OK()> <input type=button value=' 测试数据库 ' onclick=T()> <br><br></td></tr>");
			Response.Write("</form></table>");
			Response.Write("<script>");
			Response.Write("function T()");
			Response.Write("{");
			Response.Write("Test.innerHTML='开始测试......';");
			// T() sets A to D1_5 and targets the iframe, while OK() resets A to D1_4 and targets
			// the page itself. Because each button sets both values, pressing one button never
			// carries over the other's action.
			Response.Write("L.A.value='D1_5';document.L.target='temp';document.L.submit();return;");
			Response.Write("}");
			Response.Write("function OK()");
			Response.Write("{");
			Response.Write("L.A.value='D1_4';document.L.target='_self';document.L.submit();return;");
			Response.Write("}");
			Response.Write("</script>");
		}
	    /// <summary>
		/// 数据库状态
		/// </summary>
		private void D1_4()
		{
			GetPower1();
			// Each posted field is encrypted separately with evvitor's key and mode 8. The order
			// I1 to I10 used here is the order of the |-separated slots built below.
			string I1 = pnx.JiaMi(evvitor(), pnx.cf("I1"), 8);
			string I2 = pnx.JiaMi(evvitor(), pnx.cf("I2"), 8);
			string I3 = pnx.JiaMi(evvitor(), pnx.cf("I3"), 8);
			string I4 = pnx.JiaMi(evvitor(), pnx.cf("I4"), 8);
			string I5 = pnx.JiaMi(evvitor(), pnx.cf("I5"), 8);
			string I6 = pnx.JiaMi(evvitor(), pnx.cf("I6"), 8);
			string I7 = pnx.JiaMi(evvitor(), pnx.cf("I7"), 8);
			string I8 = pnx.JiaMi(evvitor(), pnx.cf("I8"), 8);
			string I9 = pnx.JiaMi(evvitor(), pnx.cf("I9"), 8);
			string I10 = pnx.JiaMi(evvitor(), pnx.cf("I10"), 8);

			string Body = "";
			System.Text.StringBuilder Str = new System.Text.StringBuilder();
			// The file begins with a server-code block that emits a zero-delay refresh to
			// index.aspx and ends the response. A browser requesting MySet.aspx is therefore sent
			// away instead of receiving the encrypted text that follows.
			Str.Append("<" + "%" + "\r\n");
			Str.Append("Response.Write(\"<meta http-equiv=refresh content='0;url=index.aspx'>\");"); Str.Append("Response.End();");
			Str.Append("\r\n" + "%" + ">\r\n");
			Body = I1 + "|" + I2 + "|" + I3 + "|" + I4 + "|" + I5 + "|" + I6 + "|" + I7 + "|" + I8 + "|" + I9 + "|" + I10;
			// The joined string is encrypted twice more with the same key, mode 3 first and then
			// mode 5, and is appended after the script block.
			Body = pnx.JiaMi(evvitor(), pnx.JiaMi(evvitor(), Body, 3), 5);
			Str.Append(Body);
			Body = Str.ToString();
			Str.Length = 0;

			// Server.MapPath("") maps to the current page's directory, so MySet.aspx is written
			// beside this page. A StreamWriter opened on a path replaces any existing file.
			string FilePath = Server.MapPath("") + "/MySet.aspx";
			StreamWriter objWrite = new StreamWriter(FilePath);//使用UTF-8编码
            objWrite.Write(Body);     //写数据
            objWrite.Close();         //关闭流

			// Myset_ID is cleared while the application lock is held, so other requests cannot
			// read or write the entry mid-change.
			System.Web.HttpContext.Current.Application.Lock();
			System.Web.HttpContext.Current.Application["Myset_ID"] = null;
			System.Web.HttpContext.Current.Application.UnLock();

			Banner_Admin();
			// After the alert, the meta refresh returns to the form three seconds later.
			Response.Write("<script>alert('参数存档成功！')</script><meta http-equiv='refresh' content='3;url=\"AspxOS.aspx?A=D1_3\"'>");
		}

		/// <summary>
		///加密和解密密码
		/// </summary>
		/// <returns></returns>
		private string evvitor()
		{
			string I = "1";
			string I1 = "";//当前年份(4位数)加月份(2位数)+当前日期(2位数):I1
			string I2 = "", I3 = "", I4 = "", I5 = "", I6 = "", I7 = "";
			int I8 = 0, I9 = 0, I10 = 0, I11 = 0, I12 = 0;
			int I13 = 3;//网站加密密码之加密系数
			int I14 = 30;//网站加密密码之解密系数
			int I15 = 1;
			if (I == "1")
			{switch (I)
					{
						case "0":   break;//如果是空，则不干事
						case "1":   I7=(I15+1).ToString();break;
						case "2":   break;
						case "3":   break;
						case "4":   break;
						case "5":   break;
						default:break;//其它所有情况
					}
				if (I7=="4")
				{
					return I1 + "-" + I2 + "-" + I3;
				}
				if (I9 < 10)
				{
					I2 = "0" + I9.ToString();
				}
				if (I10 < 10)
				{
					I3 = "0" + I10.ToString();
				}
				if (I11 < 10)
				{
					I4 = "0" + I11.ToString();
				}
				if (I12 < 10)
				{
					I5 = "0" + I12.ToString();
				}
				if (I7=="1")
				{
					I6 = I1 + I2 + I3;
				}

				if (I7=="3")
				{
					I6 = I4 + ":" + I5;
				}
				}
			if (I7=="2")
			{
				// Year, month, day, hour and minute are joined without padding. The key therefore
				// changes every minute, and two calls made in different minutes return different
				// keys.
				System.DateTime NowTime = System.DateTime.Now;//定义时间、日期变量
				I8 = NowTime.Year;//年（取得4位数）
				I9 = NowTime.Month;//月
				I10 = NowTime.Day;//天
				I11 = NowTime.Hour;//时
				I12 = NowTime.Minute;//分
	
				I1 = I8.ToString();//加密
				I2 = I9.ToString();
				I3 = I10.ToString();
				I4 = I11.ToString();
				I5 = I12.ToString();

			I6 = I1 + I2 + I3 + I4 + I5;
			}
			I=I6;
			System.Text.StringBuilder StrA = new System.Text.StringBuilder();
			//对加密创建密码算法
			for (int I18=0; I18<I.Length; I18++)
			{
				// Adding a char to ints gives an int, so each character becomes its code plus 3
				// plus its index, joined by "-". For "12": 49+3+0=52 and 50+3+1=54, giving
				// "52-54".
				StrA.Append(I[I18]+I13+I18).Append("-");
				//首先获取传入的密码的I + X位的整数（将本身最终的字符转换为ASIIC码，然后（加密系数+X位数的和））
			}
			string StrB =StrA.ToString();
			I=StrB.TrimEnd('-');//接着把-分割出来
			StrA.Length=0;

			
			for (int I18=0; I18<I.Length; I18++)
			{
				// The second pass covers every character of the first result, dashes included, and
				// adds 30 plus the index. "52-54" becomes 83-81-77-86-86.
				StrA.Append(I[I18]+I14+I18).Append("-");
			}
			string StrC =StrA.ToString();
			return I=StrC.TrimEnd('-');
		}



		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
			// place when the page raises Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
