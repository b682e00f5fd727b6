/*
 * Renders the forum's front page and its recent-topics page by reading an HTML template with
 * pnx.ReadMB and replacing placeholder comments such as <!--网站在线--> with counts, names and lists.
 * index_0 and index_2 run the same statistics pass (online counts, daily records, totals, today
 * and yesterday). They then differ in the block they build: index_0 builds a board tree through
 * index_0_0 and the recursive index_0_1, and index_2 builds topic rows through index_2_SQL or
 * index_2_MDB and ListBBS_I2. Each of those blocks is cached in Application state and rebuilt once
 * more than 30 seconds have passed. SqlIdList turns comma-separated id text into parsed integers
 * before it is concatenated into SQL.
 */
namespace AspxOS_EvviTor {
using System;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
public partial class AspxOS_BBS:Page {
	
	// ===============================================================================================
	// 主页和功能子页
	// ===============================================================================================
	private void index_0() {
		// Records the viewer's location under code "32"; the same code is later passed to ReadMB
		// to pick the template.
		pnx.User_WZ(LoginName,M1_1,"32" );

		web_head();
		pnx.JsCo();
		int cs;
		DateTime cr;
		cr=System.DateTime.Now;
		DateTime ct;

		string[] sk=new string[2];		// 存储数据库查询值
		sk[0]="";
		sk[1]="";
		string ZXMD;				// 在线会员清单
		int ZOL;				// 总在线人数
		int OL_QZ;				// 论坛在线人数
		int ZOL_QZ1;			// 在线会员数
		int ZOL_QZ0;			// 在线游客数
		string ZDSJ;        	// 日在线最多时间
		string ZDRS;       		// 日在线最多人数
		string ZDZTSJ;     		// 日发贴最多时间
		string ZDZTS="0";       // 日发贴最多数量
		string SJ;				// 发生时间
		ZXMD="";
		ZOL=0;OL_QZ=0;ZOL_QZ1=0;ZOL_QZ0=0;
		// The five ref arguments start at zero and empty, and one call fills all of them: total
		// online, forum online, members, guests and the member name list.
		pnx.User_WZ( M1_1,ref ZOL,ref OL_QZ,ref ZOL_QZ1,ref ZOL_QZ0,ref ZXMD);
		pnx.ZOL_UP(ZOL);
		OL_UP(OL_QZ);
		ZDZTS="0";
		ZDZTSJ="";                		// 日发贴最多时间
		// Max_DayTZ writes the top daily post count into ZDZTS, its year into ZDZTSJ, and its
		// month and day into sk[0] and sk[1]. The defaults "0" and empty stay in place unless the
		// call overwrites them.
		Max_DayTZ(ref ZDZTS,ref ZDZTSJ,ref sk[0],ref sk[1]);

		// ===============================================================================================
		// 在线数量
		// ===============================================================================================
		// 日在线最多人数
		ZDRS="0";       		// 日在线最多人数
		string str_00;		// 网站日在线最多人数
		string str_11;		// 日在线最多数年
		string str_22;		// 日在线最多数月
		string str_33;		// 日在线最多数日
		string str_44="";	// 论坛日在线最多数月
		string str_55="";	// 论坛日在线最多数日
		ZDSJ="";        	// 日在线最多时间
		// The first call's four results are copied into str_00 to str_33 on the next line, because
		// the second call reuses the same ref variables and overwrites them.
		Max_DayOL("1","0",ref ZDRS,ref ZDSJ,ref str_44,ref str_55);
		str_00=ZDRS;str_11=ZDSJ;str_22=str_44;str_33=str_55;

		// After this call ZDRS, ZDSJ, str_44 and str_55 hold the forum record, while str_00 to
		// str_33 keep the site-wide one.
		Max_DayOL("1","1",ref ZDRS,ref ZDSJ,ref str_44,ref str_55);

		// ===============================================================================================
		// 开始统计日
		// ===============================================================================================
		string str_1="",str_2="",str_3="";               // 统计初始年月
		Begin_Day(ref str_1,ref str_2,ref str_3);
		string date_TJ;                 // 统计初始时间
		// The parts are joined with 年, 月 and 日, so parts "Y", "M", "D" give "Y年M月D日". Empty parts
		// still leave the three characters in place.
		date_TJ=str_1+"年"+str_2+"月"+str_3+"日";
		// ===============================================================================================
		// 帖子统计值
		// ===============================================================================================
		string ToDay;                   // 今日
		// ToDayFT is called twice, once with the server's current time and once with the same time
		// moved back one day.
		ToDay=ToDayFT(cr);
		string YesterDay;                   // 昨日
		YesterDay=ToDayFT(cr.AddDays(-1));
		string HYSS,strSQL;
		strSQL="select * from P_QZ_B14 where B14_1='0'";
		// The newest member name is the B14_2 column of the P_QZ_B14 row whose B14_1 is '0'.
		HYSS=pnx.GetDB(strSQL,"B14_2");		// 最新会员
		string HYZS=pnx.Get_MaxDB("H0","1");	// 会员总数
		string ZTZS=pnx.Get_MaxDB("B0","1");	// 主题总数
		string TZZS=pnx.Get_MaxDB("B0","2");	// 帖子总数

		// ===============================================================================================
		// 生成页面
		// ===============================================================================================
		JsMenu(LoginName);
		// StringBuilder.Replace substitutes every occurrence of a placeholder, so a marker
		// repeated in the template is filled everywhere. A marker absent from the template is
		// simply skipped.
		StringBuilder sb=new StringBuilder();
		
		sb.Append(pnx.ReadMB(M1_1,"32"));		// 读取目标模版
		
		// ===============================================================================================
		// 在线数量
		// ===============================================================================================
		sb.Replace("<!--网站在线-->",ZOL.ToString());
		sb.Replace("<!--论坛在线-->",OL_QZ.ToString());
		sb.Replace("<!--在线会员-->",ZOL_QZ1.ToString());
		sb.Replace("<!--在线游客-->",ZOL_QZ0.ToString());
		sb.Replace("<!--在线名单-->",ZXMD);
		// ===============================================================================================
		// 统计内容
		// ===============================================================================================
		sb.Replace("<!--主题总数-->",ZTZS);
		sb.Replace("<!--帖子总数-->",TZZS);
		sb.Replace("<!--会员总数-->",HYZS);
		sb.Replace("<!--最新会员-->",HYSS);
		// 日发贴最多数量
		SJ="";
		// The date text is built only when a year came back; otherwise the time placeholder is
		// replaced with an empty string.
		if(ZDZTSJ!="")SJ=ZDZTSJ+"年"+sk[0]+"月"+sk[1]+"日";
		sb.Replace("<!--最高日发贴-->",ZDZTS);
		sb.Replace("<!--最高日发贴发生时间-->",SJ);
		// 日在线最多人数
		SJ="";
		if(ZDSJ!="")SJ=ZDSJ+"年"+str_44+"月"+str_55+"日";
		sb.Replace("<!--最高日在线-->",ZDRS);
		sb.Replace("<!--最高日在线发生时间-->",SJ);
		// 网站日最高在线数量
		SJ="";
		if(str_11!="")SJ=str_11+"年"+str_22+"月"+str_33+"日";
		sb.Replace("<!--网站最高日在线-->",str_00);
		sb.Replace("<!--网站最高日在线发生时间-->",SJ);

		// ===============================================================================================
		// 其他资料
		// ===============================================================================================
		sb.Replace("<!--开始统计日-->",date_TJ);
		sb.Replace("<!--今日发贴-->",ToDay);
		sb.Replace("<!--昨日发贴-->",YesterDay);
		sb.Replace("<!--我感兴趣的栏目-->",pnx.NB_List_My(M1_1,LoginName));
		sb.Replace("<!--你的位置-->",GetYourWZ("0"));
		sb.Replace("<!--友情链接-->",pnx.GetLink("1"));                   // 读取友情链接
		sb.Replace("<!--导航条模板-->",MB_Menu);
		sb.Replace("<!--公用代码-->",Web_Code);
		sb.Replace("<!--总导航条-->",Web_Banner);

		// 读取列表
		sb.Replace("<!--树形导航-->",pnx.NB_List(M1_1,"0",LoginName));

		// Splitting the filled page on the root marker gives the page head in HTM1[0], the
		// per-root block template in HTM1[1] and the tail in HTM1[2]. The template is therefore
		// expected to hold the marker twice.
		Regex re123=new Regex("<!--根类显示-->");
		string[] HTM1=re123.Split(sb.ToString());

		// Without the marker the split returns a single piece. In that case only the
		// missing-template message is written, and Response.End stops the request.
		if(HTM1.Length<2){
			Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
			Response.Write("没有发现可用模版！");
			Response.Write("请确信数据库中有模版资料。");
			Response.Write("</td></table></center>");
			Response.End();
			return;
		}

		// sb is emptied and reused for the output. The SH form posts A=D1_2 and T=0 back to
		// AspxOS_bbs.aspx, with empty Search, ST and TT fields.
		sb.Length=0;
		sb.Append("<table width=100% cellpadding=0 cellspacing=0>");
		sb.Append("<tr><td></td></tr><form name=SH method=post action=AspxOS_bbs.aspx>");
		sb.Append("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
		sb.Append("<input type=hidden name=T value=0>");
		sb.Append("</form>");
		sb.Append("</table>");
		sb.Append (HTM1[0]);
		// The first request to arrive stamps the cache time, and every later request measures the
		// cache's age against that stamp.
		if(Application["BBS_index_0_Ref"]==null){
			Application.Lock();
			Application["BBS_index_0_Ref"]=cr;
			Application.UnLock();
		}
		ct=System.Convert.ToDateTime(Application["BBS_index_0_Ref"].ToString());
		// cs is the age in whole seconds, truncated. A stamp 31.4 s old gives 31, which is over
		// 30, so the cached block is dropped and the stamp reset to now. A stamp 30.9 s old gives
		// 30, so the cache is kept.
		cs=(int)((cr-ct).TotalSeconds);
		if(cs>30){
			Application.Lock();
			Application["BBS_index_0"]=null;
			Application["BBS_index_0_Ref"]=cr;			
			Application.UnLock();
		}
		// Whichever request finds the cache empty builds it from its own HTM1[1], and every
		// visitor gets that same text until the next expiry. The cached value is a StringBuilder,
		// and Append(object) writes its text.
		if(Application["BBS_index_0"]==null){
			Application.Lock();
			Application["BBS_index_0"]=index_0_0(HTM1[1].ToString());
			Application.UnLock();
		}
		sb.Append(Application["BBS_index_0"]);

		sb.Append(HTM1[2]);
		Response.Write(sb);
		Response.Write("<script>window.focus();</script>");
		web_end();
	}
	/// <summary>
	/// Builds the root-board block. HTM1 is split on the sub-class marker into a root header [0], a
	/// child-row template [1] and a root footer [2]; fewer than three pieces throw
	/// IndexOutOfRangeException. A root is shown only when its SubID is "0", its B1_3 and B1_4 are
	/// both "Y", and its B_8 icon path is empty.
	/// </summary>
	private object index_0_0(string HTM1) {        // 主页列表 根类
		string BID;
		string BT;
		string K1="";
		string K2="";
		string SubID;
		string Iconpath="";
		string Iconset="";
		string HTS="";
		StringBuilder t=new StringBuilder ();
		StringBuilder f=new StringBuilder ();
		Regex re2=new Regex("<!--子类显示-->");
		string[] HTM1_HTML=re2.Split(HTM1);
		// HTM1 now holds only the child-row template, which index_0_1 splits again on its icon
		// marker.
		HTM1=HTM1_HTML[1].ToString();
		string BIDALL=pnx.NB_All_ID(M1_1);
		char[] d={','};
		foreach(string BIDA in BIDALL.Split(d)) {
			BID=BIDA.ToString();
			SubID=pnx.NB_Get(M1_1,BID,"SubID");
			BT=pnx.NB_Get(M1_1,BID,"B1_1");
			K1=pnx.NB_Get(M1_1,BID,"B1_3");
			K2=pnx.NB_Get(M1_1,BID,"B1_4");
			pnx.NBT_Get(BID,"B_8",ref Iconset,ref Iconpath);
			if(SubID=="0" && K1=="Y" && K2=="Y" && Iconpath=="")	{
				// The root header's placeholders are replaced before the child rows are appended
				// to f, so the child rows' own <!--版主名单--> markers are left for index_0_1 to fill.
				// f is cleared after copying so that the next root starts empty.
				f.Append(HTM1_HTML[0]);
				pnx.NB_Admin(M1_1,BID,ref HTS);
				f.Replace("<!--根类编号-->",BID);
				f.Replace("<!--根类名称-->",BT);
				f.Replace("<!--版主名单-->",HTS);

				f.Append(index_0_1(BID,HTM1));
				f.Append(HTM1_HTML[2]);
				t.Append(f);

				f.Length=0;
			}
		}
		// After all roots, one extra copy of the footer piece is appended.
		t.Append(HTM1_HTML[2]);
		return t;
	}
	/// <summary>
	/// Reads a board's newest-post record from P_QZ_B12 into four ref strings. s is pre-filled with
	/// empty strings, so every output is empty unless GetDB2 writes to it. s[0] becomes TID, s[1]
	/// ZZ, s[2] B6_14 and s[3] LastTime, matching the order of the column list.
	/// </summary>
	private void Get_NewZT(string B1_ID,ref string ZZ,ref string TID,ref string B6_14,ref string LastTime) {
		string strSQL;
		string[] s=new string[4];
		int i;
		for(i=0;i<4;i++) {s[i]="";}
		strSQL="select * from P_QZ_B12 where B1_ID="+SqlIdList(B1_ID);
		pnx.GetDB2(strSQL,"B6_ID,U1_1,B12_1,B12_2",ref s);
		TID=s[0].ToString();
		B6_14=s[2].ToString();
		LastTime=s[3].ToString();
		ZZ=s[1].ToString();
	}
	/// <summary>
	/// Renders a row for every board whose SubID equals ID, and follows each row immediately with
	/// that board's own children through recursion. The tree therefore comes out depth-first in
	/// NB_All_ID order. Recursion stops when no board names ID as its parent, so parent links must
	/// not loop.
	/// </summary>
	private string index_0_1(string ID,string HTM1) {        // 主页列表 方案小图标
		string BID;
		string BT;
		string K1="";
		string K2="";
		string ZZ="";
		string TID="";
		string B6_14="";
		string LastTime="";
		string SubID;
		string ZZS="0";
		string ZTS="0";
		string TZS="0";
		string Iconpath="";
		string Iconset="";

		string HTS="";

		StringBuilder t=new StringBuilder ();
		StringBuilder f=new StringBuilder ();
		StringBuilder t2=new StringBuilder ();
		Regex re2=new Regex("<!--图标代码-->");
		// HTML2[0] is the row text before the icon marker, HTML2[1] the icon snippet and HTML2[2]
		// the row text after it.
		string[] HTML2=re2.Split(HTM1);

		// f holds a fresh copy of the icon snippet. It is rebuilt after each use because Replace
		// consumes <!--图标路径-->, and a reused copy would keep the previous board's path.
		f.Append(HTML2[1]);
		string BIDALL=pnx.NB_All_ID(M1_1);
		char[] d={','};
		foreach(string BIDA in BIDALL.Split(d)) {
			BID=BIDA.ToString();
			SubID=pnx.NB_Get(M1_1,BID,"SubID");
			if(SubID==ID) {
				BT=pnx.NB_Get(M1_1,BID,"B1_1");
				K1=pnx.NB_Get(M1_1,BID,"B1_3");
				K2=pnx.NB_Get(M1_1,BID,"B1_4");
				pnx.NBT_Get(BID,"B_8",ref Iconset,ref Iconpath);

				if(K1=="Y" && K2=="Y" && Iconpath==""){
					// The row is reassembled with the icon marker put back between its halves, so
					// that the marker can then be swapped for the icon snippet or for nothing.
					t2.Append(HTML2[0]);
					t2.Append("<!--图标代码-->");
					t2.Append(HTML2[2]);
					pnx.NB_Admin(M1_1,BID,ref HTS);

					Get_NewZT(BID,ref ZZ,ref TID,ref B6_14,ref LastTime);
					// The per-board topic, total and new post counts come from Get_MaxDB with keys
					// "1", "2" and "3".
					ZTS=pnx.Get_MaxDB(BID,"1");
					TZS=pnx.Get_MaxDB(BID,"2");
					ZZS=pnx.Get_MaxDB(BID,"3");
					// This second NBT_Get reads the B_7 setting into the same two variables.
					// Iconset "Y" inserts the snippet with Iconpath; any other value removes the
					// marker.
					pnx.NBT_Get(BID,"B_7",ref Iconset,ref Iconpath);
					if(Iconset=="Y") {
						f.Replace("<!--图标路径-->",Iconpath);
						t2.Replace("<!--图标代码-->",f.ToString ());
						f.Length=0;
						f.Append(HTML2[1]);
					} else {
						t2.Replace("<!--图标代码-->","");
						}
					t2.Replace("<!--子类编号-->",BID);
					t2.Replace("<!--子类名称-->",BT);
					t2.Replace("<!--简要说明-->",pnx.NBT_Get(BID,"B_4"));
					t2.Replace("<!--版主名单-->",HTS);
					t2.Replace("<!--本版主题数-->",ZTS);
					t2.Replace("<!--本版新贴数-->",ZZS);
					t2.Replace("<!--本版总贴数-->",TZS);
					// The title goes through pnx.ubb2, while the author name is HTML-encoded.
					t2.Replace("<!--新贴标题-->",pnx.ubb2(B6_14));
					t2.Replace("<!--新贴编号-->",TID);
					t2.Replace("<!--新贴作者-->",HttpUtility.HtmlEncode(ZZ));
					t2.Replace("<!--更新时间-->",LastTime);

					// t2 is copied into t and then cleared, so the next board starts from an empty
					// buffer.
					t.Append(t2);
					t2.Length=0;

					// The child rows are appended straight after this board's row, which keeps
					// each parent directly above its children.
					t.Append(index_0_1(BID,HTM1));
				}
			}
		}
		return t.ToString();
	}

	// ===============================================================================================
	// 主题列表
	// ===============================================================================================
	private void index_2() {
		// Repeats index_0's statistics pass with location and template code "36". Instead of a
		// board tree, it fills the <!--主题列表--> block with cached topic rows.
		web_head();
		pnx.JsCo();

		pnx.User_WZ(LoginName,M1_1,"36" );

		JsMenu(LoginName);
		Response.Write("<table cellspacing=0 cellpadding=0>");
		// The hidden 1x1 iframe named temp is the target of the BBS_Temp form, so requests posted
		// by the E script load there and the page itself stays in place.
		Response.Write("<tr><td><iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe></td></tr>");
		Response.Write("<form name=BBS_Temp method=post action='AspxOS_BBS.aspx'>");
		Response.Write("<input type=hidden name=A value=''><input type=hidden name=CZ value=''><input type=hidden name=T value=''>");
		Response.Write("<input type=hidden name=TD value=''><input type=hidden name=SelCZ value=''><input type=hidden name=SelCZ_T value=''>");
		Response.Write("</form>");
		Response.Write("<form name=SH method=post action=AspxOS_bbs.aspx>");
		Response.Write("<input type=hidden name=Search><input type=hidden name=ST><input type=hidden name=TT><input type=hidden name=A value='D1_2'>");
		Response.Write("<input type=hidden name=T value=0>");
		Response.Write("</form>");
		Response.Write("</table>");
		// E(j) toggles element j between hidden and shown, swaps its image between o.gif and
		// p.gif, and writes "Loading ..." into BT_<id>, where id is j's name without "E" (for
		// example "E123" gives "123"). It then posts A=D1_7_1 and TD=id to the iframe.
		Response.Write("<script>function E(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.E'+j+'.src=\"bbs/img/o.gif\";}else{'+j+'.style.display=\"none\";document.images.E'+j+'.src=\"bbs/img/p.gif\";}';eval(x);B6_ID=j.replace('E','');T='document.all.BT_'+B6_ID+'.innerHTML=\"<table width=100% bgcolor=#ffffcc><td>Loading ...</td></table>\"';eval(T);BBS_Temp.A.value='D1_7_1';BBS_Temp.TD.value=B6_ID;document.BBS_Temp.target='temp';document.BBS_Temp.submit();return;}</script>");
		int cs;
		DateTime cr2;
		cr2=System.DateTime.Now;
		DateTime ct;
		string[] sk=new string[2];		// 存储数据库查询值
		sk[0]="";
		sk[1]="";
		string ZXMD;				// 在线会员清单
		int ZOL;				// 总在线人数
		int OL_QZ;				// 论坛在线人数
		int ZOL_QZ1;			// 在线会员数
		int ZOL_QZ0;			// 在线游客数
		string ZDSJ;        	// 日在线最多时间
		string ZDRS;       		// 日在线最多人数
		string ZDZTSJ;     		// 日发贴最多时间
		string ZDZTS="0";       // 日发贴最多数量
		string SJ;				// 发生时间
		ZXMD="";
		ZOL=0;OL_QZ=0;ZOL_QZ1=0;ZOL_QZ0=0;
		pnx.User_WZ( M1_1,ref ZOL,ref OL_QZ,ref ZOL_QZ1,ref ZOL_QZ0,ref ZXMD);
		pnx.ZOL_UP(ZOL);
		OL_UP(OL_QZ);

		ZDZTS="0";
		ZDZTSJ="";                		// 日发贴最多时间
		Max_DayTZ(ref ZDZTS,ref ZDZTSJ,ref sk[0],ref sk[1]);

		// ===============================================================================================
		// 在线数量
		// ===============================================================================================
		// 日在线最多人数
		ZDRS="0";       		// 日在线最多人数
		string str_00;		// 网站日在线最多人数
		string str_11;		// 日在线最多数年
		string str_22;		// 日在线最多数月
		string str_33;		// 日在线最多数日
		string str_44="";	// 论坛日在线最多数月
		string str_55="";	// 论坛日在线最多数日
		ZDSJ="";        	// 日在线最多时间
		// As in index_0, the first call's results are copied out before the second call overwrites
		// the shared ref variables.
		Max_DayOL("1","0",ref ZDRS,ref ZDSJ,ref str_44,ref str_55);
		str_00=ZDRS;str_11=ZDSJ;str_22=str_44;str_33=str_55;

		Max_DayOL("1","1",ref ZDRS,ref ZDSJ,ref str_44,ref str_55);

		// ===============================================================================================
		// 开始统计日
		// ===============================================================================================
		string str_1="",str_2="",str_3="";               // 统计初始年月
		Begin_Day(ref str_1,ref str_2,ref str_3);
		string date_TJ;                 // 统计初始时间
		date_TJ=str_1+"年"+str_2+"月"+str_3+"日";
		// ===============================================================================================
		// 帖子统计值
		// ===============================================================================================
		string ToDay;                   // 今日
		ToDay=ToDayFT(cr2);
		string YesterDay;                   // 昨日
		YesterDay=ToDayFT(cr2.AddDays(-1));
		string HYSS,strSQL;
		strSQL="select * from P_QZ_B14 where B14_1='0'";
		HYSS=pnx.GetDB(strSQL,"B14_2");		// 最新会员
		string HYZS=pnx.Get_MaxDB("H0","1");	// 会员总数
		string ZTZS=pnx.Get_MaxDB("B0","1");	// 主题总数
		string TZZS=pnx.Get_MaxDB("B0","2");	// 帖子总数

		// ===============================================================================================
		// 生成页面
		// ===============================================================================================
		JsMenu(LoginName);
		StringBuilder html=new StringBuilder();
		html.Append(pnx.ReadMB(M1_1,"36"));		// 读取目标模版

		// ===============================================================================================
		// 在线数量
		// ===============================================================================================
		html.Replace("<!--网站在线-->",ZOL.ToString());
		html.Replace("<!--论坛在线-->",OL_QZ.ToString());
		html.Replace("<!--在线会员-->",ZOL_QZ1.ToString());
		html.Replace("<!--在线游客-->",ZOL_QZ0.ToString());
		html.Replace("<!--在线名单-->",ZXMD);
		// ===============================================================================================
		// 统计内容
		// ===============================================================================================
		html.Replace("<!--主题总数-->",ZTZS);
		html.Replace("<!--帖子总数-->",TZZS);
		html.Replace("<!--会员总数-->",HYZS);
		html.Replace("<!--最新会员-->",HYSS);
		// 日发贴最多数量
		SJ="";

		if(ZDZTSJ!="")SJ=ZDZTSJ+"年"+sk[0]+"月"+sk[1]+"日";
		html.Replace("<!--最高日发贴-->",ZDZTS);
		html.Replace("<!--最高日发贴发生时间-->",SJ);
		// 日在线最多人数
		SJ="";

		if(ZDSJ!="")SJ=ZDSJ+"年"+str_44+"月"+str_55+"日";
		html.Replace("<!--最高日在线-->",ZDRS);
		html.Replace("<!--最高日在线发生时间-->",SJ);
		// 网站日最高在线数量
		SJ="";
		if(str_11!="")SJ=str_11+"年"+str_22+"月"+str_33+"日";
		html.Replace("<!--网站最高日在线-->",str_00);
		html.Replace("<!--网站最高日在线发生时间-->",SJ);

		// ===============================================================================================
		// 其他资料
		// ===============================================================================================
		html.Replace("<!--开始统计日-->",date_TJ);
		html.Replace("<!--今日发贴-->",ToDay);
		html.Replace("<!--昨日发贴-->",YesterDay);
		html.Replace("<!--你的位置-->",GetYourWZ("0"));

		html.Replace("<!--我感兴趣的栏目-->",pnx.NB_List_My(M1_1,LoginName));
		html.Replace("<!--友情链接-->",pnx.GetLink("1"));                   // 读取友情链接
		html.Replace("<!--导航条模板-->",MB_Menu);

		html.Replace("<!--公用代码-->",Web_Code);
		html.Replace("<!--总导航条-->",Web_Banner);
		html.Replace("<!--树形导航-->",pnx.NB_List(M1_1,"0",LoginName));	// 读取列表

		// 列表
		Regex re123=new Regex("<!--主题列表-->");
		// HTM1[1] here is the per-topic row template, which index_2_SQL or index_2_MDB hand to
		// ListBBS_I2 once per record.
		string[] HTM1=re123.Split(html.ToString());

		if(HTM1.Length<2){
			Response.Write("<center><table width=100%><td align=center height=600 style=color:#f00;font-size=16;font-weight:900>");
			Response.Write("没有发现可用模版！");
			Response.Write("请确信数据库中有模版资料。");
			Response.Write("</td></table></center>");
			Response.End();
			return;
		}

		html.Length=0;
		html.Append(HTM1[0]);
		// 选择 beign
		string x1=pnx.GetSet("9_29");
		if(x1!="") {
			Convert.ToInt16(x1);
		}
		// 选择 end
		// Application 做缓冲
		if(Application["BBS_index_2_Ref"]==null){
			Application.Lock();
			Application["BBS_index_2_Ref"]=cr2;
			Application.UnLock();
		}
		ct=System.Convert.ToDateTime(Application["BBS_index_2_Ref"].ToString());
		cs=(int)((cr2-ct).TotalSeconds);
		if(cs>30){
			Application.Lock();
			Application["BBS_index_2"]=null;
			Application["BBS_index_2_Ref"]=cr2;
			Application.UnLock();
		}
		if(Application["BBS_index_2"]==null){
			Application.Lock();
			// SelSQL "0" reads through SqlClient and "1" through OleDb. Any other value leaves the
			// cache null; appending a null object adds nothing, and the next request tries again.
			switch (pnx.SelSQL()) {                       //数据库连接选择
			case "0":
				Application["BBS_index_2"]=index_2_SQL(HTM1[1].ToString());
				break;
			case "1":
				Application["BBS_index_2"]=index_2_MDB(HTM1[1].ToString());
				break;
			}
			Application.UnLock();
		}

		html.Append(Application["BBS_index_2"]);

		html.Append (HTM1[2]);
		Response.Write(html);
		Response.Write("<script>window.focus();</script>");
		web_end();
	}

	/// <summary>
	/// Lists up to Top_Count topics and appends one rendered row per record. Top_Count comes from
	/// setting "9_28" and falls back to 180 when that setting is empty or not an integer, so "abc"
	/// gives 180.
	/// </summary>
	private object index_2_SQL(string HTM1) {				// SQL最近贴子列表
		StringBuilder t=new StringBuilder ();
		int CG=0;
		string strSQL,B6_1="",B6_2="",B6_3="",B6_3_2="",B6_4="",B6_5="",B6_6="",B6_7="",B6_8="",B6_9="",B6_10="",B6_13="",B6_14="",B6_17="",B6_18="",B6_ID="",B1_ID="",U1_1="",U1_1_2="";
		string Get_Count=pnx.GetSet("9_28");
		if(Get_Count=="") {Get_Count="180";}
		int Top_Count;
		if(!int.TryParse(Get_Count,out Top_Count)) {Top_Count=180;}
		// Only rows with SubID=0 and a B6_7 other than '0' or '5' are listed, sorted by B6_7 and
		// then B6_2, both descending. Top_Count is an int, so only a number is placed into the SQL
		// text.
		strSQL="select top "+Top_Count+" B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,B6_ID,B1_ID from P_QZ_B6 where SubID=0 and B6_7<>'0' and B6_7<>'5' order by B6_7 DESC,B6_2 DESC";
		SqlConnection cn=new SqlConnection(pnx.MySQL());
		cn.Open();
		try {
		SqlCommand cm=new SqlCommand(strSQL,cn);
		// The finally block closes the connection even when reading or rendering throws.
		SqlDataReader sd=cm.ExecuteReader();
		while  (sd.Read()) {
			// CG cycles 1, 2, 1, 2 across rows and is written into <!--CSS变换号-->, which lets
			// alternate rows use different styles.
			CG=CG+1;
			if (CG>2) {CG=1;}
			B6_ID=sd["B6_ID"].ToString();
			B1_ID=sd["B1_ID"].ToString();
			B6_1=sd["B6_1"].ToString();
			B6_2=sd["B6_2"].ToString();
			B6_3=sd["B6_3"].ToString();
			B6_3_2=sd["B6_3_2"].ToString();
			B6_4=sd["B6_4"].ToString();
			B6_5=sd["B6_5"].ToString();
			B6_6=sd["B6_6"].ToString();
			B6_7=sd["B6_7"].ToString();
			B6_8=sd["B6_8"].ToString();
			B6_9=sd["B6_9"].ToString();
			B6_10=sd["B6_10"].ToString();
			B6_13=sd["B6_13"].ToString();
			B6_14=sd["B6_14"].ToString();
			B6_17=sd["B6_17"].ToString();
			B6_18=sd["B6_18"].ToString();
			U1_1=sd["U1_1"].ToString();
			U1_1_2=sd["U1_1_2"].ToString();
			t.Append(ListBBS_I2(HTM1,B1_ID,U1_1,U1_1_2,B6_ID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,CG));
		}
		sd.Close();
		} finally {
		cn.Close();
		}
		return t;
	}
	/// <summary>
	/// Mirrors index_2_SQL through OleDb with the MyMDB connection string. Because the query text
	/// is identical, any change to it must stay valid for both providers.
	/// </summary>
	private object index_2_MDB(string HTM1) {				// MDB最近贴子列表
		StringBuilder t=new StringBuilder ();
		int CG=0;
		string strSQL,B6_1="",B6_2="",B6_3="",B6_3_2="",B6_4="",B6_5="",B6_6="",B6_7="",B6_8="",B6_9="",B6_10="",B6_13="",B6_14="",B6_17="",B6_18="",B6_ID="",B1_ID="",U1_1="",U1_1_2="";
		string Get_Count=pnx.GetSet("9_28");
		if(Get_Count=="") {Get_Count="180";}
		int Top_Count;
		if(!int.TryParse(Get_Count,out Top_Count)) {Top_Count=180;}
		strSQL="select top "+Top_Count+" B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,U1_1,U1_1_2,B6_ID,B1_ID from P_QZ_B6 where SubID=0 and B6_7<>'0' and B6_7<>'5' order by B6_7 DESC,B6_2 DESC";
		OleDbConnection cn=new OleDbConnection(pnx.MyMDB());
		cn.Open();
		try {
		OleDbCommand cm=new OleDbCommand(strSQL,cn);
		OleDbDataReader sd=cm.ExecuteReader();
		while  (sd.Read()) {
			CG=CG+1;
			if (CG>2) {CG=1;}
			B6_ID=sd["B6_ID"].ToString();
			B1_ID=sd["B1_ID"].ToString();
			B6_1=sd["B6_1"].ToString();
			B6_2=sd["B6_2"].ToString();
			B6_3=sd["B6_3"].ToString();
			B6_3_2=sd["B6_3_2"].ToString();
			B6_4=sd["B6_4"].ToString();
			B6_5=sd["B6_5"].ToString();
			B6_6=sd["B6_6"].ToString();
			B6_7=sd["B6_7"].ToString();
			B6_8=sd["B6_8"].ToString();
			B6_9=sd["B6_9"].ToString();
			B6_10=sd["B6_10"].ToString();
			B6_13=sd["B6_13"].ToString();
			B6_14=sd["B6_14"].ToString();
			B6_17=sd["B6_17"].ToString();
			B6_18=sd["B6_18"].ToString();
			U1_1=sd["U1_1"].ToString();
			U1_1_2=sd["U1_1_2"].ToString();
			t.Append(ListBBS_I2(HTM1,B1_ID,U1_1,U1_1_2,B6_ID,B6_1,B6_2,B6_3,B6_3_2,B6_4,B6_5,B6_6,B6_7,B6_8,B6_9,B6_10,B6_13,B6_14,B6_17,B6_18,CG));
		}
		sd.Close();
		} finally {
		cn.Close();
		}
		return t;
	}


	/// <summary>
	/// Fills one copy of the row template for a single topic. TS is B6_3_2 converted to an integer,
	/// and a non-numeric value throws FormatException before any output is built.
	/// </summary>
	private object ListBBS_I2(string HTM1,string B1_ID,string U1_1,string U1_1_2,string B6_ID,string B6_1,string B6_2,string B6_3,string B6_3_2,string B6_4,string B6_5,string B6_6,string B6_7,string B6_8,string B6_9,string B6_10,string B6_13,string B6_14,string B6_17,string B6_18,int CG) {
		string BBSNAME,strSQL1;
		string PID="";

		string VoteZS="0";
		string VoteID=null;

		int TS,FirstView;
		int STill,TSAll,NP1;
		FirstView=0;TSAll=36;

		NP1=0;
		PID=U1_1_2;
		TS=System.Convert.ToInt32(B6_3_2);
		StringBuilder t=new StringBuilder ();
		StringBuilder HTM2=new StringBuilder ();
		t.Append(HTM1);
		// The face number and the colour are HTML-encoded before they go into attributes, while
		// the title text goes through ubb2.
		if(B6_13!=""){
			HTM2.Append("<img src=\"bbs/face/face"+HttpUtility.HtmlEncode(B6_13)+".gif\" align=absmiddle>");
		}
		if(B6_18!=""){
			HTM2.Append("<font color=\""+HttpUtility.HtmlEncode(B6_18)+"\">"+pnx.ubb2(B6_14)+"</font>");
		} else {
			HTM2.Append(pnx.ubb2(B6_14));
			}
		t.Replace("<!--CSS变换号-->",CG.ToString());
		t.Replace("<!--贴子状态-->",GetZtBBS(B6_1,B6_3,B6_4,B6_7,B6_8,B6_9,TS));
		t.Replace("<!--贴子编号-->",B6_ID);
		t.Replace("<!--分类编号-->",B1_ID);
		t.Replace("<!--贴子标题-->",HTM2.ToString ());
		BBSNAME=pnx.NB_Get(M1_1,B1_ID,"B1_1");
		t.Replace("<!--分类名称-->",BBSNAME);
		// HTM2 is cleared so that it can be reused for the page links below.
		HTM2.Length=0;
		// ===================================================
		// B6_10 精华推荐 start
		// ===================================================
		switch (B6_10) {
		case "1":
			t.Replace("<!--精华推荐-->","<span class=jian> 荐 </span>");
			break;
		case "2":
			t.Replace("<!--精华推荐-->"," <img src=bbs/img/isbest.gif> ");
			break;
		default:                        // 普通贴
			t.Replace("<!--精华推荐-->","");
			break;
		}

		// ===================================================
		// B6_10 精华推荐 end
		// ===================================================

		FirstView=0;
		// Page links appear only when TS exceeds TSAll (36). Each link steps vr*36 items and shows
		// FirstView+1. For TS=100, vr=1 and the links are 1, 2, 3 (NextPage 0, 1, 2). For TS=200,
		// vr=2 and the links are 1, 3, 5 (NextPage 0, 2, 4).
		if(TS>TSAll) {
			// ==============================================
			// 打开分贴方式
			// ==============================================
			int vr;
			// Above 80, vr grows with TS/80 (integer division), which keeps the number of links
			// near three. TS=400 gives vr=5, a step of 180, and links at 0, 180 and 360.
			if(TS>80) {vr=TS/80;} else {vr=1;}
			HTM2.Append ("[<img src=bbs/img/d.gif> ");
			for(STill=0;STill<TS;STill+=vr*TSAll) {
				HTM2.Append("<a class=c href=AspxOS_bbs.aspx?A=D1_4&T="+B1_ID+"&TD="+B6_ID+"&NextPage="+FirstView+"&NP="+NP1+" >"+(FirstView+1)+"</a>&nbsp;");
				FirstView+=vr;
				}
			HTM2.Append (" ]");
		}

		t.Replace("<!--贴数链接-->",HTM2.ToString ());
		HTM2.Length=0;

		t.Replace("<!--贴子类型-->",GetTypeBBS(B6_5,B6_6));

		// For B6_4 "2" or "3" the cell shows the number of P_QZ_B8 rows whose ID matches this
		// topic's active vote in P_QZ_B7. When no vote id is found, VoteZS stays "0" and "0 票" is
		// shown.
		if(B6_4=="2" || B6_4=="3"){
			strSQL1="select B7_ID from P_QZ_B7 where B7_3='1' and ID="+SqlIdList(B6_ID);
			VoteID=pnx.GetDB(strSQL1,"B7_ID");
			if(VoteID!=""){
				strSQL1="select count(*) as c from P_QZ_B8 where ID="+SqlIdList(VoteID);
				VoteZS=pnx.GetMaxDB(strSQL1);
			}
			t.Replace("<!--回复点击-->","<b><font color=red>"+VoteZS+"</font></b> 票");
		} else {
			// Otherwise the cell shows TS and B6_3 separated by a slash, for example "12/340".
			t.Replace("<!--回复点击-->",TS+"/"+B6_3);
		}
		t.Replace("<!--字节数-->",B6_17);
		t.Replace("<!--发贴时间-->",B6_1);
		t.Replace("<!--回贴时间-->",B6_2);
		t.Replace("<!--作者帐号-->",HttpUtility.HtmlEncode(U1_1));
		// The second account is U1_1_2 (held in PID), HTML-encoded like the author.
		t.Replace("<!--回贴帐号-->",HttpUtility.HtmlEncode(PID));
		return t;
	}

	// ===============================================================================================
	// 定位主题列表
	// ===============================================================================================
	private void D1_2() {           
		// ===================================================
		// 验证CK beign
		// ===================================================
		string T=pnx.ck("T");	// URL编码
		// ===================================================
		// 验证CK end
		// ===================================================
		string NB_Sub="";
		// An empty T shows the index page and ends the request. Otherwise T and the sub-board list
		// that NB_SubID returns for it are passed to D1_2A.
		if(T=="") {
			index();
			Response.End();
			return;
		}
		// ===================================================
		// BBS编码
		// ===================================================
		string T1=T;
		NB_Sub=pnx.NB_SubID(M1_1,T);
		while (T1!="0") {
			T1="0";
			if(HttpContext.Current.Application["NB_Read_"+T1+"_SubID"]!=null){
				T1=HttpContext.Current.Application["NB_Read_"+T1+"_SubID"].ToString();
			}
		}
		// ===================================================
		// 执行D1_2
		// ===================================================
		D1_2A(T,NB_Sub);
	}
	/// <summary>
	/// Counts topics with B6_7='5' across the boards in TreeID_Sub and stores the count under a key
	/// per TreeID. This method fills the entry only when it is null, so later calls return the
	/// stored count until the key is cleared elsewhere.
	/// </summary>
	private string SK(string TreeID,string TreeID_Sub) {           // 读取
		string strSQL,str_argv;
		if(Application["BBS_SK_TreeID_"+TreeID]==null){
			// TreeID_Sub passes through SqlIdList first, so "3, 5,x" becomes in(3,5).
			strSQL="select count(B6_ID) as c from P_QZ_B6 where B6_7='5' and B1_ID in("+SqlIdList(TreeID_Sub)+")";
			str_argv=pnx.GetMaxDB(strSQL);
			Application.Lock ();
			Application["BBS_SK_TreeID_"+TreeID]=str_argv;
			Application.UnLock ();
		}
		str_argv=Application["BBS_SK_TreeID_"+TreeID].ToString();
		return str_argv;
	}
	/// <summary>
	/// Keeps only entries that parse as long, each trimmed and re-printed. For example "12,
	/// 7,abc,007" gives "12,7,7". Null, empty or fully non-numeric input gives "". A signed entry
	/// such as "-4" is kept, and values outside the long range are dropped.
	/// </summary>
	private static string SqlIdList(string IDs) {           // 只保留数字编号，逗号分隔
		StringBuilder s=new StringBuilder();
		foreach(string ID in (IDs==null ? "" : IDs).Split(',')) {
			long n;
			if(long.TryParse(ID.Trim(),out n)) {
				if(s.Length>0) {s.Append(',');}
				s.Append(n);
			}
		}
		return s.ToString();
	}
}
}
