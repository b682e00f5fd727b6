/*
 * Builds the admin pages that attach advanced-function settings to a board category and act on
 * them. D3_1_ToolsNB writes a picker of function types for one category, using GetTools_Max and
 * GetTools_Name. It then lists the category's existing P_QZ_BT1 rows through D3_1_Tools_SQL or
 * D3_1_Tools_MDB, depending on belrinia.SelSQL. Picking a type posts step D3_1_2_1, which renders
 * that type's input form from the HTML GetTools_Name returns. Picking an existing row posts
 * D3_1_2_T_1, which deletes it or hands it to editing. Each emitted form posts back to
 * AspxOS_Admin.aspx with a hidden A field naming the next step, and numeric IDs pass through
 * SafeID before being joined into SQL.
 */
namespace AspxOS_EvviTor
{
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Data.OleDb;
	using System.Text.RegularExpressions;
	using System.Web.SessionState;
	using System.Drawing.Imaging;

	public partial class AspxOS_Admin:Page
	{
		/// <summary>
		/// Maps a function type code A to its display name in Tools_Name1 and appends one help item
		/// to Tools_Help. HtmlCode returns the table rows of that type's settings form plus a
		/// ckck() script, prefilled from BT1_2 and BT1_3. Tools_Name1 and HtmlCode are cleared
		/// first, so a code matching no case yields empty strings. Tools_Help is only appended to,
		/// so a caller looping over many codes collects one item per code. Every ckck refers to a
		/// form named L, so HtmlCode must be written inside such a form.
		/// </summary>
		private void GetTools_Name(string A, ref string Tools_Name1, ref string Tools_Help, ref string HtmlCode, string BT1_2,string BT1_3)
		{ 
			string ToolsType;
			string Tools_TypeID = "";
			string Tools_ID = "";
			string Tools_Name;
			// Counts the cells in the current grid row: a row opens when this is 1, and it closes
			// and resets after the eighth cell (counter 9 > 8).
			int Tools_TypeMax = 1;
			int Tools_Max = 0;
			
			Tools_Name1 = "";
			Tools_Name = "";
			HtmlCode = "";

			System.Text.StringBuilder output = new System.Text.StringBuilder();
			// Only BT1_3 goes through belrinia.strGL, once here, so every case below embeds the
			// processed value; BT1_2 is embedded as received.
			BT1_3 = belrinia.strGL(BT1_3);

			switch(A)
			{
				case "B_1":
					ToolsType = "B_1";
					Tools_Name1 = "阅读条件";
					Tools_Help += "<li><b>阅读条件：</b>只让符合条件的会员阅读";

					// B_1 offers seven radio options with values 1 to 7. Each label is looked up
					// in belrinia.GetTools_Name under "B_1_" plus the number, e.g. j = 3 gives
					// "B_1_3".
					Tools_Max=7;
					for(int j = 1;j<=Tools_Max;j++)
					{
						if(Tools_TypeMax.ToString()=="1")
						{
							output.Append("<tr bgcolor=#ffffff>");
						}
						Tools_TypeID = j.ToString();
						Tools_ID = ToolsType + "_" + Tools_TypeID;
						// Tools_Help is handed on by ref together with the name being looked up.
						belrinia.GetTools_Name( Tools_ID  , ref Tools_Name , ref Tools_Help);
						output.Append("<td><table width=100% cellspacing=0 cellpadding=0><td width=20><input type=radio name=BT1_2 value='" + Tools_TypeID + "'></td><td>" + j + "." + Tools_Name + "</td></table></td>");
						Tools_TypeMax++;
						if(Tools_TypeMax >8)
						{
							output.Append("</tr>");
							Tools_TypeMax = 1;
						}
					}

					// colspan=68 lets this full-width row span however many option cells precede
					// it in the grid.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td align=right>级别/积分/通行帐号：<br>(帐号之间用|号分隔)</td><td><textarea name=BT1_3 cols=88 rows=8>" + BT1_3 + "</textarea></td></table></td></tr>");
					// The generated ckck counts checked BT1_2 radios and cancels submission with
					// an alert when none is checked. For options 6 and 7 it also runs CkTxt2 and
					// CkNum on BT1_3; if either returns 0, the textarea is selected and submission
					// stops.
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("n=L.elements.length;S=0;");
					output.Append("for(i=0;i<n;i++)");
					output.Append("{");
					output.Append("if(L.elements[i].name=='BT1_2')");
					output.Append("{");
					output.Append("if(L.elements[i].checked==true)");
					output.Append("{");
					output.Append("S++;");
					output.Append("a=L.elements[i].value;");
					output.Append("if(a=='6'||a=='7')");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'级别数＼积分数')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("if(CkNum(document.L.BT1_3.value,'级别数＼积分数')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("}");
					output.Append("}");
					output.Append("}");
					output.Append("if(S<1){alert('请选择一个选项！');return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_2":
					ToolsType = "B_2";
					Tools_Name1 = "关闭发贴栏";
					Tools_Help += "<li><b>关闭发贴栏：</b>可以禁止和不显示论坛的版块的发贴和回贴功能";
					// B_2 is a single checkbox posting BT1_3=Y, shown checked only when the stored
					// value is exactly "Y". Its ckck is empty, so either state submits; a browser
					// sends nothing for an unchecked box.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<td>关闭发贴栏：<input type=checkbox name=BT1_3 value='Y'" + (BT1_3.ToString()=="Y"?" checked":"") + ">");
					output.Append("</td>");
					output.Append("</table></td></tr>");
					output.Append("<script>function ckck(){}</script>");
					break;

				case "B_3":
					ToolsType = "B_3";
					Tools_Name1 = "个人空间";
					Tools_Help += "<li><b>个人空间：</b>指定一个拥有者后，其它会员不能进入，拥有人可以自行发放通行证给朋友 ";
					// B_3 takes the owner account in BT1_2, capped at 20 characters, and a
					// comma-separated pass list in BT1_3. ckck requires only the owner field.
					output.Append("<tr><td><table width=100% cellspacing=0 cellpadding=0><td width=150 align=right>拥有者帐号：</td><td><input name=BT1_2 value='" + BT1_2 + "' maxlength=20></td></table></td></tr>");
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td width=150 align=right>通行帐号：<br>(帐号之间用“,”号分隔)</td><td><textarea name=BT1_3 cols=88 rows=8>" + BT1_3 + "</textarea></td></table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_2.value,'拥有者帐号')==0) {document.L.BT1_2.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;


				case "B_4":
					ToolsType = "B_4";
					Tools_Name1 = "简要说明";
					Tools_Help += "<li><b>简要说明：</b>给版块作一些说明，好让访客明白版块的内容范畴";
					// B_4 is free text in BT1_3 with an empty ckck, so an empty description is
					// accepted.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0><td width=150 align=right>简要说明：</td><td><textarea name=BT1_3 cols=88 rows=8>" + BT1_3 + "</textarea></td></table></td></tr>");
					output.Append("<script>function ckck(){}</script>");
					break;

				case "B_5":
					ToolsType = "B_5";
					Tools_Name1 = "个性网页";
					Tools_Help += "<li><b>个性网页：</b>";
					// B_5 puts an enable checkbox in BT1_2 and the page code in BT1_3. ckck
					// requires the code to pass CkTxt2 whether or not the box is ticked.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>网页代码：<br>");
					output.Append("启用：<input type=checkbox name=BT1_2 value='Y'" + (BT1_2.ToString()=="Y"?" checked":"") + ">");
					output.Append("</td><td><textarea name=BT1_3 cols=88 rows=25>" + BT1_3 + "</textarea></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'网页代码')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_6":
					ToolsType = "B_6";
					Tools_Name1 = "游客发言";
					Tools_Help += "<li><b>游客发言：</b>";
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<td>允许游客发言：<input type=checkbox name=BT1_3 value='Y'" + (BT1_3.ToString()=="Y"?" checked":"") + ">");
					output.Append("</td>");
					output.Append("</table></td></tr>");
					output.Append("<script>function ckck(){}</script>");
					break;

				case "B_7":
					ToolsType = "B_7";
					Tools_Name1 = "分类图标";
					Tools_Help += "<li><b>分类图标：</b>标志图路径";
					// B_7, B_8 and B_9 repeat the B_5 layout, differing only in labels, textarea
					// height and the name shown in the CkTxt2 message.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>分类图标HTML代码：<br>");
					output.Append("启用：<input type=checkbox name=BT1_2 value='Y'" + (BT1_2.ToString()=="Y"?" checked":"") + ">");
					output.Append("</td><td><textarea name=BT1_3 cols=88 rows=8>" + BT1_3 + "</textarea></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'分类图标代码')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_8":
					ToolsType = "B_8";
					Tools_Name1 = "链接转向";
					Tools_Help += "<li><b>链接转向：</b>自动将连接指向转换到所设定的网址链接中去";
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>链接转向：<br>");
					output.Append("启用：<input type=checkbox name=BT1_2 value='Y'" + (BT1_2.ToString()=="Y"?" checked":"") + ">");
					output.Append("</td><td><textarea name=BT1_3 cols=88 rows=5>" + BT1_3 + "</textarea></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'链接转向')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_9":
					ToolsType = "B_9";
					Tools_Name1 = "广告代码";
					Tools_Help += "<li><b>广告代码：</b>";
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>广告代码：<br>");
					output.Append("启用：<input type=checkbox name=BT1_2 value='Y'" + (BT1_2.ToString()=="Y"?" checked":"") + ">");
					output.Append("</td><td><textarea name=BT1_3 cols=88 rows=25>" + BT1_3 + "</textarea></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'广告代码')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_10":
					ToolsType = "B_10";
					Tools_Name1 = "自动过时";
					Tools_Help += "<li><b>自动过时：</b>不是指定的会员只能阅读过去 N 小时的贴，指定会员名单中多个帐号间用“,”分隔。";
					// B_10 takes an hour count in BT1_2, filtered by isnum on each keypress and
					// checked by both CkTxt2 and CkNum on submit. The member list in BT1_3 is not
					// validated.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>设置过时时间（小时）：");
					output.Append("</td><td><input name=BT1_2 onKeyPress=isnum()  value='" + BT1_2 + "'></td></tr>");
					output.Append("<tr><td align=right>指定会员：</td><td><textarea name=BT1_3 cols=88 rows=8>" + BT1_3 + "</textarea></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_2.value,'时间')==0) {document.L.BT1_2.select(); return false;}");
					output.Append("if(CkNum(document.L.BT1_2.value,'时间')==0) {document.L.BT1_2.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_11":
					ToolsType = "B_11";
					Tools_Name1 = "自动关闭";
					// The closing hours go into one comma-separated field. The help example
					// 22,23,1,2,3 closes the board from 22:00 through the 3 o'clock hour. Only
					// non-emptiness is checked.
					Tools_Help += "<li><b>自动关闭：</b>指定自动关闭的时间范围。时间之间用“,”号隔开，如：从晚上10点到临晨3点自动关闭就写：22,23,1,2,3";
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>自动关闭时间(0-23)：");
					output.Append("</td><td"+"><input name=BT1_3 value='" + BT1_3 + "' size=50></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'时间')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;

				case "B_12":
					ToolsType = "B_12";
					Tools_Name1 = "版主名单";
					Tools_Help += "<li><b>版主名单：</b>版主帐号之间用＂,＂号分隔。";
					// B_12 stores the moderator list in BT1_3 and requires it to be non-empty.
					output.Append("<tr bgcolor=#ffffff><td colspan=68><table width=100% cellspacing=0 cellpadding=0>");
					output.Append("<tr><td align=right>版主名单：</td><td><textarea name=BT1_3 cols=88 rows=8>" + BT1_3 + "</textarea></td></tr>");
					output.Append("</table></td></tr>");
					output.Append("<script>");
					output.Append("function ckck()");
					output.Append("{");
					output.Append("if(CkTxt2(document.L.BT1_3.value,'版主名单')==0) {document.L.BT1_3.select(); return false;}");
					output.Append("}");
					output.Append("</script>");
					break;
			}//end switch

			HtmlCode = output.ToString();
			output.Length=0;
		}

		/// <summary>
		/// Returns ID unchanged only if it is an optional minus sign followed by digits; otherwise
		/// it returns "0". For example "15" and "-3" pass, while null, "" and "1 or 1=1" all become
		/// "0", so the query looks up ID 0.
		/// </summary>
		private string SafeID(string ID)
		{
			return (ID != null && Regex.IsMatch(ID, @"^-?\d+$")) ? ID : "0";
		}

		/// <summary>
		/// HTML-encodes s and also turns apostrophes into &amp;#39;, because this page writes
		/// attribute values inside single quotes; e.g. "O'Neil" becomes "O&amp;#39;Neil". Null
		/// becomes an empty string.
		/// </summary>
		private string AttrEncode(string s)
		{
			return s == null ? "" : HttpUtility.HtmlEncode(s).Replace("'", "&#39;");
		}

		//===================== [ 高级功能 A ] =====================
		private void D3_1_ToolsNB(string B1_ID,string B1_5)//高级功能
		{
			// Banner_Admin runs before anything else is written for this page.
			Banner_Admin();

			string strSQL,B1_1;
			// The category name read here is used only for the list heading further down.
			strSQL = "select B1_1 from P_QZ_B1 where B1_ID=" + SafeID(B1_ID);
			B1_1 = belrinia.GetDB( strSQL , "B1_1");

			// These belrinia script helpers are written before any form markup on the page.
			belrinia.JsCo();
			belrinia.JsIs();
			belrinia.JsCk();

			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
			// The add-function link toggles the hidden Set_1 table through CO; form L submits only
			// when ck() does not return false.
			Response.Write("<table width=100% bgcolor=#ffffff >"
				+ "<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>"
				+ "<tr align=right><td colspan=8 class=ad><a href=javascript:CO('Set_1') ><b>添加功能</b></a></td></tr>"
				+ "<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ck())>"
				+ "<tr><td>");

			Response.Write("<table bgcolor=#eeeeee width=100% cellspacing=2 cellpadding=0 ID=Set_1 style='display:none;border:1 solid #888' >");
			Response.Write("<tr bgcolor=#ffffff><td height=25 colspan=68 align=center bgcolor=#dddddd><b>高级功能／设置列表</b></td></tr>");

			string Tools_Name1 = "";
			string Tools_ID = "";
			string Tools_Help = "";
			string htmlcode = "";
			int Tools_TypeMax = 1;
			int Tools_Max = 0;
			// GetTools_Max gives the number of types for B1_5, and the +1 suits the i < Tools_Max
			// loop. A count of 12 gives i = 1..12; if B1_5 is "B", the IDs run "B_1".."B_12",
			// which match GetTools_Name's case labels.
			Tools_Max = GetTools_Max(B1_5)+1;
			
			for(int i = 1;i<Tools_Max;i++)
			{
				if(Tools_TypeMax.ToString()=="1")
				{
					Response.Write("<tr bgcolor=#ffffff>");
				}
				Tools_ID = B1_5 + "_" + i;
				// Blank BT1_2/BT1_3 are passed because only the name and help are wanted here;
				// htmlcode is overwritten on each pass. Tools_Help keeps growing and is printed
				// once after the loop.
				GetTools_Name( Tools_ID  , ref Tools_Name1 , ref Tools_Help ,ref htmlcode ,"","");
				Response.Write("<td>");
				Response.Write("<table width=100% cellspacing=0 cellpadding=0>");
				Response.Write("<td width=20><input type=radio name=BT1_1 value='" + AttrEncode(Tools_ID) + "'></td>");
				Response.Write("<td>" + i + "." + Tools_Name1 + "</td>");
				Response.Write("</table>");
				Response.Write("</td>");
				Tools_TypeMax++;
				if(Tools_TypeMax >8)
				{
					Response.Write("</tr>");
					Tools_TypeMax = 1;
				}
			}
			Response.Write("<tr bgcolor=#ffffff><td colspan=68><br><font color=red>功能说明：</font><br> " + Tools_Help + "</td></tr>");
			Response.Write("<tr><td height=16 colspan=68><hr></td></tr>");
			// These hidden fields route the post to D3_1_2_1 with the category ID and type prefix
			// carried forward.
			Response.Write("<input type=hidden name=B1_ID value='" + AttrEncode(B1_ID) + "'><input type=hidden name=B1_5 value='" + AttrEncode(B1_5) + "'><input type=hidden name=A value='D3_1_2_1'>");
			Response.Write("<tr bgcolor=#ffffff><td align=center colspan=68><br><input type=submit value=' 确 定 '> <br><br></td></tr>");
			Response.Write("</table>");

			Response.Write("</td></tr>");
			Response.Write("</form>");
			Response.Write("</table>");

			//===JS
			Response.Write("<script>");
			// ck requires exactly the BT1_1 radio group to have a checked option before form L
			// submits.
			Response.Write("function ck()");
			Response.Write("{");
			Response.Write("n=L.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(L.elements[i].name=='BT1_1'){if(L.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个选项！');return false;}");
			Response.Write("}");
			Response.Write("</script>");

			Response.Write("<style>");
			Response.Write(".nb_tr{background-color:#f0f0f0}");
			Response.Write(".nb_trm{background-color:#f0f0ff}");
			Response.Write("</style>");
			Response.Write("<table bgcolor=#ffffff cellSpacing=0 cellPadding=0 width=100%>");
			Response.Write("<td align=center>");
			Response.Write("<table cellSpacing=2 cellPadding=2 width=98%>");
			Response.Write("<tr>");
			Response.Write("<td align=center colspan=8 height=38>--== <b>[ <font color=red>" + B1_1 + "</font> ]高级功能／设置列表</b>  ==--</td>");
			Response.Write("</tr>");
			// Forms R and RR have no visible controls. They are submitted only by UnLock, LookA,
			// LookD and LookYN below, which fill Sel, and in RR also A, B1_ID and DB, before
			// submitting.
			Response.Write("<form name=R method=post action='AspxOS_Admin.aspx'><input type=hidden name=B1_5 value='" + AttrEncode(B1_5) + "'><input type=hidden name=A value='D3_1_Look'><input type=hidden name=Sel value=''></form>");
			Response.Write("<form name=RR method=post action='AspxOS_Admin.aspx'><input type=hidden name=B1_5 value='" + AttrEncode(B1_5) + "'><input type=hidden name=B1_ID value=''><input type=hidden name=A value=''><input type=hidden name=Sel value=''><input type=hidden name=DB value=''></form>");
			// Form Reg opens here and stays open while the row writers below emit their BT1_ID
			// radios, so those radios belong to it. It closes after the Sel choices and buttons.
			Response.Write("<form name=Reg method=post action='AspxOS_Admin.aspx' onsubmit=return(Ck2())><input type=hidden name=A value='D3_1_2_T_1'>");
			Response.Write("<tr><td><table width=100% cellspacing=1 cellpadding=0>");
			Response.Write("<tr align=center height=20 bgcolor=#dddddd><td>功能/名称/要求</td></tr>");

			strSQL = "select * from P_QZ_BT1 where B1_ID=" + SafeID(B1_ID);
			// "0" lists the rows through SqlClient and "1" through OleDb; any other value lists no
			// rows.
			switch(belrinia.SelSQL())
			{
				case "0":
					D3_1_Tools_SQL(strSQL,B1_5);
					break;

				case "1":
					D3_1_Tools_MDB(strSQL,B1_5);
					break;
			}

			// The Del/Edit choice is posted as Sel together with the chosen BT1_ID to D3_1_2_T_1.
			Response.Write("<tr><td colspan=18><hr><input type=radio name=Sel value='Del'>删除&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=radio name=Sel value='Edit'>修改&nbsp;&nbsp;&nbsp;&nbsp;");
			Response.Write("<input type=hidden name=B1_5 value='" + AttrEncode(B1_5) + "'><input type=hidden name=B1_ID value='" + AttrEncode(B1_ID) + "'><input type=button value=' 返 回 ' onclick=window.history.go(-1)>&nbsp;&nbsp;&nbsp;&nbsp;<input type=submit value=' 执 行 '></form>");
			Response.Write("<br><font color=red>说明：</font>锁定功能是方便管理员对分类进行管理用的。比如当网站建有很多的分类时，通过锁定要操作的分类就能只显示要修改的分类系，方便管理和加快速度。");
			Response.Write("</td></tr></table></td></tr>");
			Response.Write("<script>");
			// Ck2 requires both a checked BT1_ID radio and a checked Sel option, alerting on
			// whichever is missing.
			Response.Write("function Ck2()");
			Response.Write("{");
			Response.Write("n=Reg.elements.length;S=0;");
			Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='BT1_ID'){if(Reg.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择分类！');return false;}");
			Response.Write("S=0;");
			Response.Write("for(i=0;i<n;i++){if(Reg.elements[i].name=='Sel'){if(Reg.elements[i].checked==true){S++;}}}");
			Response.Write("if(S<1){alert('请选择一个要操作的功能！');return false;}");
			Response.Write("}");
			Response.Write("function UnLock()");
			Response.Write("{");
			Response.Write("document.R.Sel.value='UnLock';document.R.submit();return;");
			Response.Write("}");
			Response.Write("function LookA()");
			Response.Write("{");
			Response.Write("document.R.Sel.value='A';document.R.submit();return;");
			Response.Write("}");
			Response.Write("function LookD()");
			Response.Write("{");
			Response.Write("document.R.Sel.value='D';document.R.submit();return;");
			Response.Write("}");
			Response.Write("function LookYN(B1_ID,YN,URL,DB)");
			Response.Write("{");
			Response.Write("document.RR.A.value=URL;document.RR.DB.value=DB;document.RR.Sel.value=YN;document.RR.B1_ID.value=B1_ID;document.RR.submit();return;");
			Response.Write("}");
			Response.Write("</script>");

			Response.Write("</table>");
			Response.Write("</td>");
			Response.Write("</TR>");
			Response.Write("</table>");

		}



		//===================== [ D3_1_2_T_1 ] =====================
		private void D3_1_2_T_1()//功能动作处理
		{
			string strSQL,BT1_ID,B1_1;
			// All inputs for this step are read from the posted form by field name through
			// belrinia.cf.
			string B1_ID=belrinia.cf("B1_ID");
			string B1_5=belrinia.cf("B1_5");
			string Sel=belrinia.cf("Sel");
			BT1_ID = belrinia.cf("BT1_ID");
			
			// AdminNB is called with the type prefix before any delete or edit runs.
			AdminNB( B1_5 );

			switch( Sel )
			{
				case "Del":
					// After the row is deleted, Ref_NB and Ref_NBT are called with the prefix and
					// category. The list is then rebuilt on the same response, so it no longer
					// shows the row.
					strSQL="delete from P_QZ_BT1 where BT1_ID=" + SafeID(BT1_ID);
					belrinia.WriteDB(strSQL);

					belrinia.Ref_NB(B1_5);
					belrinia.Ref_NBT(B1_ID);

					D3_1_ToolsNB(B1_ID,B1_5);
					break;

				case "Edit":

					// Edit reads the row's type code and passes it with the IDs to D3_1_2_3. Any
					// Sel other than Del or Edit does nothing.
					strSQL = "select BT1_1 from P_QZ_BT1 where BT1_ID=" + SafeID(BT1_ID);
					B1_1 = belrinia.GetDB( strSQL , "BT1_1");

					D3_1_2_3(BT1_ID,B1_1,B1_ID,B1_5);
					break;

			}
		}


		/// <summary>
		/// Writes one table row per P_QZ_BT1 record, numbered from 1 by bi, into the table and form
		/// Reg that D3_1_ToolsNB has already opened. The type code BT1_1 becomes its display name
		/// through GetTools_Name. BT1_1 + "_" + BT1_2 is then looked up as a sub-option name, e.g.
		/// "B_1" and "6" give "B_1_6". If that name is empty, the raw BT1_2 is shown instead when
		/// non-empty, followed by BT1_3.
		/// </summary>
		private void D3_1_Tools_SQL(string strSQL,string B1_5)	
		{
			SqlConnection dbConn = new SqlConnection(belrinia.MySQL());
			dbConn.Open();
			SqlCommand cmd = new SqlCommand(strSQL, dbConn);        
			SqlDataReader dr = cmd.ExecuteReader();
			string BT1_ID,BT1_1,BT1_2,BT1_3,strQX;
			string strQX1 = "";
			string strQX2 = "";
			string Help = "";
			string htmlcode = "";
			int bi=0;
			
			while (dr.Read()) 
			{
				BT1_ID = dr["BT1_ID"].ToString();
				BT1_1 = dr["BT1_1"].ToString();
				BT1_2 = dr["BT1_2"].ToString();
				BT1_3 = dr["BT1_3"].ToString();
				bi++;

				// Help collects one item per record and is never written; only strQX1 is used.
				GetTools_Name(BT1_1,ref strQX1 ,ref Help ,ref htmlcode,"","");

				Response.Write("<tr class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
				Response.Write("<td>");
				Response.Write("<table cellspacing=0 cellpadding=0>");
				Response.Write("<td><input type=radio name=BT1_ID value='" + BT1_ID + "'></td>");
				Response.Write("<td><b>" + bi + "." + strQX1 + "</b>==><b>");

				strQX = BT1_1 + "_" + BT1_2;
				belrinia.GetTools_Name(strQX,ref strQX2,ref Help);
				if(strQX2 != "")
				{
					Response.Write(strQX2);
					Response.Write("==>");
				}
				else if(BT1_2 != "")
				{
					Response.Write(BT1_2);
					Response.Write("==>");
				}

				Response.Write("</b></td><td>" + BT1_3 + "</td>");

				
				Response.Write("</table>");
				Response.Write("</td></tr>");
			}

			dbConn.Close();
		}

		/// <summary>
		/// Same listing as D3_1_Tools_SQL, read through OleDb with the connection string from
		/// belrinia.MyMDB.
		/// </summary>
		private void D3_1_Tools_MDB(string strSQL,string B1_5)	
		{
			OleDbConnection dbConn = new OleDbConnection(belrinia.MyMDB());
			dbConn.Open();
			OleDbCommand cmd = new OleDbCommand(strSQL, dbConn);        
			OleDbDataReader dr = cmd.ExecuteReader();
			string BT1_ID,BT1_1,BT1_2,BT1_3,strQX;
			string strQX1 = "";
			string strQX2 = "";
			string Help = "";
			string htmlcode = "";
			int bi=0;
			
			while (dr.Read()) 
			{
				BT1_ID = dr["BT1_ID"].ToString();
				BT1_1 = dr["BT1_1"].ToString();
				BT1_2 = dr["BT1_2"].ToString();
				BT1_3 = dr["BT1_3"].ToString();
				bi++;

				GetTools_Name(BT1_1,ref strQX1 ,ref Help ,ref htmlcode,"","");

				Response.Write("<tr class=nb_tr onMouseover=this.className='tr_nbm' onMouseout=this.className='nb_tr'>");
				Response.Write("<td>");
				Response.Write("<table cellspacing=0 cellpadding=0>");
				Response.Write("<td><input type=radio name=BT1_ID value='" + BT1_ID + "'></td>");
				Response.Write("<td><b>" + bi + "." + strQX1 + "</b>==><b>");

				strQX = BT1_1 + "_" + BT1_2;
				belrinia.GetTools_Name(strQX,ref strQX2,ref Help);
				if(strQX2 != "")
				{
					Response.Write(strQX2);
					Response.Write("==>");
				}
				else if(BT1_2 != "")
				{
					Response.Write(BT1_2);
					Response.Write("==>");
				}

				Response.Write("</b></td><td>" + BT1_3 + "</td>");

				
				Response.Write("</table>");
				Response.Write("</td></tr>");
			}

			dbConn.Close();
		}



		//===================== [ D3_1_2_1 ] =====================
		private void D3_1_2_1()//添加->
		{
			// Renders the settings form for the function type picked in BT1_1. Empty BT1_2/BT1_3
			// are passed to GetTools_Name, so the form starts blank for a new entry. Form L
			// validates through the ckck that htmlcode defines and posts on to step D3_1_2_2.
			Banner_Admin();
			
			string strSQL,B1_1;
			string Tools_Name1 = "";
			string BT1_2 = "";
			string BT1_3 = "";
			string Help = "";
			string htmlcode = "";
			string BT1_1 = belrinia.cf("BT1_1");
			string B1_ID = belrinia.cf("B1_ID");
			string B1_5 = belrinia.cf("B1_5");

			GetTools_Name( BT1_1  , ref Tools_Name1 , ref Help ,ref htmlcode , "",""); 

			strSQL = "select B1_1 from P_QZ_B1 where B1_ID=" + SafeID(B1_ID);
			B1_1 = belrinia.GetDB( strSQL , "B1_1");

			belrinia.JsCo();
			belrinia.JsIs();
			belrinia.JsCk();

			Response.Write("<style>.bg1{background-color:#f0f0f0}.bg2{background-color:#fdfdfd}</style><table width=100%><tr><td class=F1>&nbsp;操作：分类的创建与管理</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff ><tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用AspxOS.Com系统</td></tr>");
			Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' onsubmit=return(ckck())>");
			Response.Write("<tr><td>");
			Response.Write("<table bgcolor=#eeeeee width=100% cellspacing=2 cellpadding=0 ID=Set_1 style='border:1 solid #888' >");
			Response.Write("<tr bgcolor=#ffffff><td height=25 colspan=68 align=center bgcolor=#dddddd><b><font color=red>" + B1_1 + "</font> => [ " + Tools_Name1 + " ] 设置</b></td></tr>");
			// htmlcode carries both the input rows and the ckck script; for a BT1_1 matching no
			// case it is empty.
			Response.Write(htmlcode);//设置HTML代码
			//HELP
			Response.Write("<tr bgcolor=#ffffff><td colspan=68><br><font color=red>功能说明：</font><br> " + Help + "</td></tr>");
			Response.Write("<tr><td height=16 colspan=68><hr></td></tr>");
			Response.Write("<input type=hidden name=B1_ID value='" + AttrEncode(B1_ID) + "'><input type=hidden name=BT1_1 value='" + AttrEncode(BT1_1) + "'><input type=hidden name=B1_5 value='" + AttrEncode(B1_5) + "'><input type=hidden name=A value='D3_1_2_2'>");
			Response.Write("<tr bgcolor=#ffffff><td align=center colspan=68><br><input type=submit value=' 添 加 '> <br><br></td></tr>");
			//END
			Response.Write("</table>");

			Response.Write("</td></tr>");
			Response.Write("</form>");
			Response.Write("</table>");
		}

	}
}
