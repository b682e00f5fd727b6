using System;
using System.Web;
using System.Text;
using AspxOS_Tools;
namespace AspxOS_EvviTor
{
	/// <summary>
	/// 论坛页面的公用部分：公用类对象、时间标记、管理界面头部、注册状态、回复标题
	/// </summary>
	public partial class AspxOS_BBS : System.Web.UI.Page
	{
		//公用类：各文件中的pnx与belrinia是同一个对象
		pnx pnx = new pnx();
		private pnx belrinia { get { return pnx; } }

		private string evvitor()
		{
				char FenGeFu = '-';

				//字符偏移量
				int shijichushu1 = 3;
				int shijichushu2 = 30;

				//获取当前时间：年月日时分
				DateTime Date = DateTime.Now;
				string Date6 = Date.Year.ToString() + Date.Month.ToString() + Date.Day.ToString() + Date.Hour.ToString() + Date.Minute.ToString();

				StringBuilder s1 = new StringBuilder();
				for (int i = 0; i < Date6.Length; i++)
				{
					//每个字符都加：偏移量+次数
					s1.Append(Date6[i] + shijichushu1 + i).Append(FenGeFu);
				}
				string AnPin_Date = s1.ToString();
				AnPin_Date = AnPin_Date.TrimEnd(FenGeFu);

				s1.Length = 0;
				for (int i = 0; i < AnPin_Date.Length; i++)
				{
					//每个字符都加：偏移量+次数
					s1.Append(AnPin_Date[i] + shijichushu2 + i).Append(FenGeFu);
				}
				string HZ_Date = s1.ToString();
				HZ_Date = HZ_Date.TrimEnd(FenGeFu);

				return HZ_Date;
		}

		//管理界面头部（审核贴子页）
		private void Banner_Admin()
		{
			Response.Write("<style>");
			Response.Write("body,td,input,select,textarea{font-size:12px}");
			Response.Write("input,select,textarea{border:1 solid #888}");
			Response.Write("A:active{color:#000;text-decoration:none}");
			Response.Write("A:visited{color:#000;text-decoration:none}");
			Response.Write("A:hover{color: #00f;text-decoration:underline}");
			Response.Write("A{color:#000;text-decoration:none}");
			Response.Write(".F1{color:#fff;FILTER:glow(color=#000000,strength=2;)}");
			Response.Write(".F2{color:#000;FILTER:glow(color=#ffffff,strength=2;)}");
			Response.Write(".F3{font-size:18;color:#000;font-weight:900;FILTER:glow(color=#ffffff,strength=2;)}");
			Response.Write("</style>");
			Response.Write("<body bgcolor=#7B9AE7 topmargin=2>");
			Response.Write("<table width=100%><tr align=right><td class=F2><a class=link1 href=http://vendor.example target=_blank>策划、编程：张伟</a></td></tr></table>");
		}

		//DY：论坛系统是否已经注册（模块名称、版本、最大值、注册状态）
		void DY()
		{
			web_head();
			Response.Write("<body><center>");
			Response.Write("<table width=500 bgcolor=#c0c0c0 cellspacing=1 cellpadding=6 style='font-size:12px'>");
			Response.Write("<tr align=center bgcolor=#e8e8f8 style=font-weight:900><td>模块名称</td><td>版本</td><td>最大值</td><td>注册状态</td></tr>");
			Response.Write("<tr align=center bgcolor=#ffffff><td>"+HttpUtility.HtmlEncode(AspxOS_Name)+"</td><td>ver "+HttpUtility.HtmlEncode(AspxOS_Ver)+".*</td>");
			if(AspxOS_Reg=="Y")
				Response.Write("<td>不限</td><td><font color=red>已注册</font></td></tr>");
			else
				Response.Write("<td>"+AspxOS_Max+"</td><td>未注册（免费版）</td></tr>");
			Response.Write("</table></center>");
			web_end();
		}

		//回复贴子时，标题框中填入“回复：主题标题”
		private void BBS_TXT()
		{
			string B=pnx.cf("SelCZ_T");
			if(pnx.cf("SelCZ")=="HuiFu" && B.StartsWith("回复："))
				Response.Write("<script>try{if(LgS.B1.value=='')LgS.B1.value='"+pnx.strGL2(pnx.strLen(B,50))+"'}catch(e){};</script>");
		}
	}
}
