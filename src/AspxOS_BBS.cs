/*
 * Serves the community board page: Page_Load reads the A request value and calls the handler for
 * it, and that handler writes HTML and script straight into the response. Handlers build pages
 * from templates returned by belrinia.ReadMB, replacing HTML comment placeholders with settings
 * and generated lists; web_head and web_end surround full pages. Board data is read from
 * Application entries named NB_Read_<id>_<field>. Daily figures in table P_QZ_B10 are cached in
 * Application entries with time stamps, so the database is queried again only after the cache
 * period ends. Text placed in SQL goes through SqlText, and text placed in script strings goes
 * through JsText.
 */
using System;
using System.Web;
using System.Text;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;//正则
using System.IO;//文件处理
using System.Collections.Specialized;//String函数
using AspxOS_Tools;
namespace AspxOS_EvviTor
{
	public partial class AspxOS_BBS : System.Web.UI.Page
	{
		#region 变量区域

		/// <summary>
		/// Set at the start of Page_Load and passed to belrinia.End by web_end, so it holds the
		/// request's start time before any handler runs.
		/// </summary>
		private DateTime BeginTime;
		/// <summary>
		/// Passed to belrinia.IsReg, which fills AspxOS_Name, AspxOS_Ver, AspxOS_Max and AspxOS_Reg
		/// through ref parameters.
		/// </summary>
		private string AspxOS_NO;
		private string AspxOS_Name;
		private string AspxOS_Ver;
		/// <summary>
		/// Only passed on to belrinia.End in web_end.
		/// </summary>
		private string AspxOS_Chg;
		private string AspxOS_Reg;

		//当前导航范围FM栏目编号
		private string M1_1;
		/// <summary>
		/// Filled only by web_head, so a handler that replaces &lt;!--导航条模板--&gt; must call
		/// web_head first, as D1_1_5 does.
		/// </summary>
		private string MB_Menu;
		/// <summary>
		/// Decoded from the p1 value in Page_Load; it is quoted into SQL through SqlText and into
		/// script through JsText.
		/// </summary>
		private string LoginName;
		private string Web_Code;
		/// <summary>
		/// Filled only by web_head, like MB_Menu.
		/// </summary>
		private string Web_Banner;

		private int AspxOS_Max;

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			BeginTime = DateTime.Now;
			// Selects the template set, the tree cache key NB_Tree_B and the one case GetYourWZ
			// handles.
			M1_1="B";

			AspxOS_NO="2" ;
			AspxOS_Chg="7";//数据库类型"0"Access"1"SqlServer"2"Oracle"

			string ReadIP,aaaa,bbbb;
			ReadIP="";aaaa="";bbbb="";//初始化

			// The last three ref locals are received here but not read again.
			belrinia.IsReg(evvitor(),AspxOS_NO,ref AspxOS_Name,ref AspxOS_Ver,ref AspxOS_Max,ref AspxOS_Reg,ref ReadIP,ref aaaa,ref bbbb);
			
			LoginName=belrinia.JieMi(evvitor(),belrinia.GCK("p1"),belrinia.GetKey());
			Web_Code=belrinia.GetSet("9_33");
			// Runs before the dispatch below, so every handler runs after this login call.
			belrinia.User_Login_CK(LoginName);

			//接受命令
			string Command;
			// A missing or unknown value falls through to the default case.
			Command=belrinia.ckw("A");

			switch(Command)
			{
				case "index":
					this.index();//社区头部主框架
					break;
				case "index_0":
					index_0();//社区头部1
					break;
				case "index_2":
					index_2();//社区头部2
					break;
				case "D1_1_2":
					D1_1_2();//显示控制
					break;
				case "D1_1_tree":
					D1_1_tree();//树形导航菜单
					break;
				case "D1_1_5":
					D1_1_5();//定制兴趣版块
					break;
				case "D1_1_5_3":
					D1_1_5_3();//定制兴趣版块-写数据
					break;
				case "D1_2":
					D1_2();//版块列表
					break;
				case "D1_3":
					D1_3();//版块主题
					break;
				case "D1_3_1":
					D1_3_1();//版块主题-标记为重要帖
					break;
				case "D1_3_3":
					D1_3_3();//帖子投票
					break;
				case "D1_3_3_3":
					D1_3_3_3();//帖子投票数据
					break;
				case "D1_3_4":
					D1_3_4();//打印帖子
					break;
				case "D1_4":
					D1_4();//查看帖子
					break;
				case "D1_5":
					D1_5();//发表帖子
					break;
				case "D1_5_1":
					D1_5_1();//上传附件
					break;
				case "D1_5_2":
					D1_5_2();//保存上传附件
					break;
				case "D1_5_3":
					D1_5_3();//发帖保存
					break;			
				case "D1_6":
					D1_6();//用户登录
					break;
				case "D1_7":
					D1_7();//社区搜索
					break;
				case "D1_7_1":
					D1_7_1();//社区搜索-结果
					break;
				case "D1_9":
					D1_9();//版区管理
					break;
				case "D1_9_1":
					D1_9_1();//版区模式管理
					break;
				case "D2_5":
					D2_5();//友情链接
					break;
				case "D2_5_1":
					D2_5_1();//登录站点
					break;
				case "D2_5_2":
					D2_5_2();//保存登录信息
					break;
				case "DY":
					DY();//已经注国
					break;
				// A request with no known A value opens the frame set or the board list through
				// D1_1.
				default:
					D1_1();//社区主框架
					break;
			}

		}
		#region "网站函数"

//---------------------------------函数定义区----------------------------------------------
		//web_head---web_body
		void web_head()//WEB头部
		{
			// Must run before template replacement because it sets MB_Menu and Web_Banner.
			Response.Write(belrinia.Title());
			MB_Menu=belrinia.ReadMB(M1_1,"02");//导航模板
			Web_Banner=belrinia.GetSet("8");

			//标除body			
			Response.Write("<title>"+belrinia.GetSet("0")+"</title>");
			Response.Write("<script>GoToBack='aspxos_BBS.aspx'</script>");
			Response.Write("<script>LoginName='"+JsText(LoginName)+"'</script>");
		}//web_head---web_body
		void web_end()//WEB尾部
		{

			belrinia.End(BeginTime,AspxOS_Name,AspxOS_Ver,AspxOS_Chg,AspxOS_Reg);
		}

		//SQL字符串转义
		static string SqlText(string S)
		{
			// Null becomes empty, and each single quote is doubled, so O'Neil becomes O''Neil. The
			// result is only valid inside a single-quoted SQL literal.
			if(S==null) return "";
			return S.Replace("'","''");
		}

		//脚本字符串转义
		static string JsText(string S)
		{
			if(S==null) return "";
			StringBuilder SB=new StringBuilder(S.Length);
			foreach(char ch in S)
			{
				if(ch=='\\' || ch=='\'' || ch=='"' || ch=='<' || ch=='>' || ch=='&' || ch<' ' || ch=='\u2028' || ch=='\u2029')
					SB.Append("\\u").Append(((int)ch).ToString("x4"));
				else
					SB.Append(ch);
			}
			return SB.ToString();
		}
		#endregion

		//------------------------------框架--------------------------------------
		#region "社区主框架"

		void D1_1()
		{
			// Only the exact value "0" selects the frame set; any other value, including empty,
			// goes straight to the board list.
			if(belrinia.GetSet("12_8")=="0")
				D1_1_Y();
			else
				D1_2();
		}
		void D1_1_Y()//框架1有头
		{
			// An empty setting falls back to 180, which becomes the width of the tree column in
			// pixels.
			string F_Width=belrinia.GetSet("12_9");
			if(F_Width=="")
				F_Width="180";

			Response.Write("<title>"+belrinia.GetSet("0")+"</title>");
			// If the page was loaded inside another frame, this makes it the top-level page.
			Response.Write("<script>if (top.location !== self.location) {top.location=self.location;}</script>");
			Response.Write("<script>");
			// At a screen width of 1024 or more the tree column opens at F_Width. Narrower screens
			// start with the column at 0, and the three frames are otherwise the same.
			Response.Write("w=screen.width;");
			Response.Write("if(w>=1024)");
			Response.Write("{");
			Response.Write("document.write('<frameset cols="+F_Width+",8,* frameborder=0 border=0 name=bbs>');");
			Response.Write("document.write('<frame NAME=bbs_tree SRC=AspxOS_BBS.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
			Response.Write("document.write('<frame name=middle noresize scrolling=NO src=AspxOS_BBS.aspx?A=D1_1_2>');");
			Response.Write("document.write('<frame NAME=main SRC=AspxOS_BBS.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
			Response.Write("document.write('</frameset>');");
			Response.Write("}");
			Response.Write("else");
			Response.Write("{");
			Response.Write("document.write('<frameset cols=0,8,* frameborder=0 border=0 name=bbs>');");
			Response.Write("document.write('<frame NAME=bbs_tree SRC=AspxOS_BBS.aspx?A=D1_1_tree SCROLLING=auto marginheight=0 marginwidth=0 frameborder=0 border=0> ');");
			Response.Write("document.write('<frame name=middle noresize scrolling=NO src=AspxOS_BBS.aspx?A=D1_1_2>');");
			Response.Write("document.write('<frame NAME=main SRC=AspxOS_BBS.aspx?A=index SCROLLING=AUTO marginheight=0 marginwidth=0 frameborder=0 border=0>');");
			Response.Write("document.write('</frameset>');");
			Response.Write("}");
			Response.Write("</script>");
		}

		void D1_1_2()//显示控制
		{
			// Must use the same default as D1_1_Y, because showpic compares the parent cols string
			// with F_Width+",8,*".
			string F_Width=belrinia.GetSet("12_9");
			if(F_Width=="")
				F_Width="180";

			StringBuilder BD=new StringBuilder();
			Response.Write("<script>");
			Response.Write("var screen=true;i=0;width=0;");
			// The script variable screen is true while the tree is collapsed. With F_Width 180, a
			// click in the expanded state ('180,8,*') sets cols to '0,8,*' and the flag to true;
			// the next click restores '180,8,*'.
			Response.Write("function shiftwindow(){if(screen==false){parent.bbs.cols='0,8,*';screen=true;OC.src='bbs/img/turn_right.gif';}"
				+"else if(screen==true){parent.bbs.cols='"+F_Width+",8,*';screen=false;OC.src='bbs/img/turn_left.gif';}}");
			// Brings the flag and arrow image in line with the real layout. For example, a narrow
			// screen that started at '0,8,*' gets screen=true and the right arrow.
			Response.Write("function showpic(){a=parent.bbs.cols;"
				+"if(a=='"+F_Width+",8,*'){screen=false;OC.src='bbs/img/turn_left.gif';}"
				+"else{screen=true;OC.src='bbs/img/turn_right.gif';}}");
			Response.Write("</script>");
			// The template comes after the script so its markup can call shiftwindow and showpic.
			BD.Append(belrinia.ReadMB(M1_1,"2"));
			Response.Write(BD);
		}
		#endregion

		#region "定制兴趣版块"
		/// <summary>
		/// Writes the page where the user ticks boards of interest. Root boards come from the
		/// template's repeated row, and deeper levels come from D1_1_5_2 using the child row
		/// template. Checkboxes are ticked when the board ID is in the user's stored list.
		/// </summary>
		void D1_1_5()//定制兴趣版块
		{
			web_head();
			// Called through belrinia.User_WZ with LoginName, M1_1 and "4" before the page content
			// is built.
			belrinia.User_WZ(LoginName,M1_1,"4");//添加访问日志
			//-------------XML版块列表---------------			
			String C,TreeID;
			string B_Description,ShowTree,SubID;
			string v,w;
			B_Description=ShowTree=SubID="";
			
			StringBuilder BD=new StringBuilder();
			StringBuilder V_All=new StringBuilder();

			//取模板
			BD.Append(belrinia.ReadMB(M1_1,"4"));
			BD.Replace("<!--导航条模板-->",MB_Menu);
			BD.Replace("<!--公用代码-->",Web_Code);
			BD.Replace("<!--总导航条-->",Web_Banner);

			BD.Replace("<!--我感兴趣的栏目-->",belrinia.NB_List_My(M1_1,LoginName));
			BD.Replace("<!--树形导航-->",belrinia.NB_List(M1_1,"0",LoginName));

			//分列表Start
			Regex HTML51=new Regex("<!--分类列表-->");
			// With the marker appearing twice, Split gives three parts: the head, the repeated
			// section and the tail. If there are fewer markers, indexing [1] or [2] throws.
			string[] C1=HTML51.Split(BD.ToString());
			//BD.ToString() 是待匹配的字符串
			BD.Length = 0;
			Response.Write(C1[0]);

			//取子列表模板
			//子列表Start
			Regex HTML52=new Regex("<!--子类列表-->");
			// C2[0] is the root row, C2[1] the child row passed to the recursion, and C2[2] the
			// trailer written after all rows.
			string[] C2=HTML52.Split(C1[1].ToString());
			v=C2[1].ToString();//子列表模板

			//取我的版块IDStart
            C="select B1_ID from P_QZ_B4 where U1_1='"+SqlText(LoginName)+"'";
			// The user's saved board IDs from the single P_QZ_B4 row written by D1_1_5_3; My_BBS
			// splits this value on commas.
			String B1_ID=belrinia.GetDB(C,"B1_ID");
			//取我的版块IDEnd

			//获取上应的分类模块

			String[] S=belrinia.NB_All_ID(M1_1).Split(',');

			foreach (String id in S)
			{
				TreeID=id.ToString();
				B_Description="";ShowTree="";SubID="";
				// When the name entry is missing, all three fields stay empty and the board is
				// skipped. When it exists, the B1_4 and SubID entries are read without a null
				// check.
				if(Application["NB_Read_"+TreeID+"_B1_1"]!=null)
				{
					B_Description=Application["NB_Read_"+TreeID+"_B1_1"].ToString();
					ShowTree=Application["NB_Read_"+TreeID+"_B1_4"].ToString();
					SubID=Application["NB_Read_"+TreeID+"_SubID"].ToString();
				}

				// Only root boards (parent "0") marked "Y" start a branch here; deeper levels are
				// found by the recursion.
				if(SubID=="0" && ShowTree=="Y")//显示主版块
				{
					BD.Append(C2[0]);

					BD.Replace("<!--分类编号-->",TreeID);//TreeID
					BD.Replace("<!--分类名称-->",B_Description);//B_Description
					w="";
					if(belrinia.IsIN(TreeID,B1_ID)=="Y") w=" checked ";
					BD.Replace("<!--分类选择-->",w);

					//----------------自递归函数取树形
					BD.Append(D1_1_5_2(v,TreeID,0,B1_ID));
					//----------------自递归函数取树形
					V_All.Append(BD);
					// Cleared after each branch so the next root starts from the template again.
					BD.Length=0;
				}
			}
			Response.Write(V_All);

			Response.Write(C2[2]);
			//子列表End
			Response.Write(C1[2]);
			//分列表End
			//-----------END
			web_end();
		}//D1_1_5()定制兴趣版块

		/// <summary>
		/// Returns the rows for all visible descendants of ID. Each call scans the full ID list for
		/// children of ID, so every level costs one pass. The last parameter is the user's
		/// selected-ID list, not a tree ID. The recursion ends only if the parent links form no
		/// cycle.
		/// </summary>
		string D1_1_5_2(string HTM1,string ID,int W,string TreeID)//自递归函数
		{
			StringBuilder V=new StringBuilder();
			StringBuilder V_All=new StringBuilder();
			String TreeID2;

			string B_Description,ShowTree,SubID;//SubID--父节点编号
			B_Description=ShowTree=SubID="";

			string v,w;
			/*
			HTM
			<a href=AspxOS_BBS.aspx?A=D1_2&T=<!--分类编号-->&ST=0><!--分类名称--></a>
			
			<tr>
			   <td width="16"><input type="checkbox" name="ID" value="<!--分类编号-->" <!--分类选择--> ></td>
			   <td><!--空格宽度--><a href=AspxOS_BBS.aspx?A=D1_2&T=<!--分类编号-->&ST=0><!--分类名称--></a></td>
			</tr>
			*/
			int W2=0;//只搜第一子类
			string[] S=belrinia.NB_All_ID(M1_1).Split(',');

			for(int i=0;i<S.Length;i++)
			{
				B_Description="";ShowTree="";SubID="";
				TreeID2=S[i].ToString();
				if(Application["NB_Read_"+TreeID2+"_B1_1"]!=null)
				{
					B_Description=Application["NB_Read_"+TreeID2+"_B1_1"].ToString();
					ShowTree=Application["NB_Read_"+TreeID2+"_B1_4"].ToString();
					SubID=Application["NB_Read_"+TreeID2+"_SubID"].ToString();
				}
							
				if(SubID==ID && ShowTree=="Y")//显示第二级次级分类
				{	
					//------------调整子节点的空格宽度
					if(W2<1) {W=W+16;W2=W2+1;}

					V.Append(HTM1);
					V.Replace("<!--分类编号-->",TreeID2);
					V.Replace("<!--分类名称-->",B_Description);
					

					// The spacer image's width turns the depth into an indent.
					v=String.Concat("<img src=img/temp.gif width=",W,
									" height=1>");
					V.Replace("<!--空格宽度-->",v);//V

					//--------------
					w="";
					if(belrinia.IsIN(TreeID2,TreeID)=="Y") w=" checked ";
					V.Replace("<!--分类选择-->",w);

					// The subtree is appended right after its parent row, so the output follows
					// depth-first order.
					V.Append(D1_1_5_2(HTM1,TreeID2,W,TreeID));//自递归
					V_All.Append(V);
					V.Length=0;
				}
			}
			return V_All.ToString();
		}//D1_1_5_2(HTM1,TreeID,16,TreeID) 自递归函数

		void D1_1_5_3()//定制兴趣版块-写数据
		{
			if(belrinia.User_HY(LoginName,"")!="Y")
				belrinia.GoTo("AspxOS_User.aspx?A=D1_1_4","很抱歉！您还没有登陆。");

			String C="";
			// The submitted ID form value is stored as it is, replacing any earlier selection.
			string B1_ID=belrinia.cf("ID");//版块ID

			C="select B4_ID from P_QZ_B4 where U1_1='"+SqlText(LoginName)+"'";

			// Keeps one P_QZ_B4 row per user: update if a row exists, otherwise insert.
			if(belrinia.CkDB(C)=="Y")//记录已存在
			{
				//本MyP_QZ_B4表中B1_ID已经存在的记录，就更新
				C="update P_QZ_B4 set B1_ID='"+SqlText(B1_ID)+"' where U1_1='"+SqlText(LoginName)+"'";
				belrinia.WriteDB(C);
				// Clears the cached menu so My_BBS rebuilds it with the new selection on its next
				// call.
				Session["MyNB"]=null;
			}
			else
			{
				//本MyP_QZ_B4表中B1_ID不存在的记录，就增加
				C="insert into P_QZ_B4(B1_ID,U1_1) values('"+SqlText(B1_ID)+"','"+SqlText(LoginName)+"')";
				belrinia.WriteDB(C);
				Session["MyNB"]=null;
			}
			// Sends the browser back to the selection page so it shows the saved state.
			belrinia.GoTo("AspxOS_BBS.aspx?A=D1_1_5");
		}//D1_1_5_3()定制兴趣版块-写数据

		#endregion

		#region "社区左侧菜单"
		void D1_1_tree()//树形菜单
		{
			StringBuilder BD2=new StringBuilder();
			BD2.Append(belrinia.ReadMB(M1_1,"1"));
			BD2.Replace("<!--我感兴趣的-->",My_BBS());
			// The base target sends links to the main frame. X(j) shows or hides element j and
			// swaps the line image of element Pj.
			Response.Write("<base target=main><script>function X(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";document.images.P'+j+'.src=\"bbs/img/line_0.gif\";}else{'+j+'.style.display=\"none\";document.images.P'+j+'.src=\"bbs/img/line_2.gif\";}';eval(x);}</script>");
			Response.Write(BD2);

			//托树型
			belrinia.NB_Tree(M1_1);
			// Written right after belrinia.NB_Tree(M1_1) is called.
			Response.Write(Application["NB_Tree_"+M1_1]);
			//托树型结构

			//-------------------
			Response.Write("<script>function NBC(ID2)");
			Response.Write("{");
			Response.Write("for(i=0;i<NB_ID_B.length;i++)");
			Response.Write("{");
			Response.Write("ID=NB_ID_B[i];");
			Response.Write("if(ID!=ID2){T='T'+ID+'.style.display=\"none\";document.images.PT'+ID+'.src=\"bbs/img/line_2.gif\"';eval(T);}");
			Response.Write("}");
			Response.Write("}");
			Response.Write("</script>");
			//-------------------
		}//社区左侧菜单
		//我的版块
		string My_BBS()
		{
			// The menu is cached per session; D1_1_5_3 sets it to null to force a rebuild.
			if(Session["MyNB"]==null) Session["MyNB"]="";
			String MyNB=Session["MyNB"].ToString();
			// The fixed markup below is longer than 200 characters, so a built menu passes this
			// test. It stays cached until the entry is cleared.
			if(MyNB=="" || MyNB.Length<200)
			{
			#region "我感兴趣的版块列表"
			//-----------------------
			String TreeID;
			string B_Description;
			StringBuilder V=new StringBuilder();
			string C;

			string B1_ID,B1_ID_Line;
			
			//造版块列表Start
			String[] S;
			V.Append("<table cellspacing=0 cellpadding=1 class=MyBBS_TB>");
				V.Append("<tr><td class=MyBBS_TD><img align=absmiddle ID=PM01 src=bbs/img/line_2.gif onclick=X('M01') ><span onmouseover=this.className='c' onmouseout=this.className='co' onclick=X('M01') >我感兴趣的版块</span></td></tr>");
				V.Append("<tr><td class=MyBBS_TD ID=M01 style=display:none>");

				V.Append("<table cellspacing=0 cellpadding=1 class=MyBBS_TB2>");
				V.Append("<tr><td class=MyBBS_TD2><img src=img/temp.gif width=16 height=1><img align=absmiddle src=bbs/img/line_0.gif><a href=AspxOS_bbs.aspx?A=D1_1_5>配置我的版块</a></td></tr>");
				//找父节点编号
				B1_ID_Line=belrinia.NB_All_ID(M1_1);

				//取我的版块ID
				C="select B1_ID from P_QZ_B4 where U1_1='"+SqlText(LoginName)+"'";
				B1_ID=belrinia.GetDB(C,"B1_ID");

				if(B1_ID!="")
				{
					S=B1_ID.Split(',');
					foreach (String id in S)
					{
						TreeID=id.ToString();
						B_Description=belrinia.NB_Get(M1_1,TreeID,"B1_1");
						belrinia.NB_Get(M1_1,TreeID,"SubID");
						// Only IDs still in the current board list get a link, so a saved ID that
						// no longer appears there is skipped.
						if(belrinia.IsIN(TreeID,B1_ID_Line)=="Y")
							V.Append("<tr><td class=MyBBS_TD2><img src=bbs/img/temp.gif width=16 height=1><img align=absmiddle src=bbs/img/line_0.gif><a href=AspxOS_BBS.aspx?A=D1_2&T="+TreeID+"&ST=0 >"+B_Description+"</a></td></tr>");
					}
				}
				V.Append("</table>");
			V.Append("</td><tr>");
			V.Append("</table>");

			// Stores the StringBuilder itself; the ToString call below turns it into text on every
			// call.
			Session["MyNB"]=V;

			#endregion "我感兴趣的版块列表"
			}
			return Session["MyNB"].ToString();
		}//我的版块
		#endregion

		#region "社区首页--权限验证"
		/// <summary>
		/// Calls Del_ZD first, then picks a header by setting 9_26. The values "1" and "3" write
		/// nothing, and unknown values act like "0".
		/// </summary>
		void index()//社区头部页
		{	
			Del_ZD();
			string YWZ_Index=belrinia.GetSet("9_26");
		
			switch(YWZ_Index)
			{
				case "0":
					index_0();
					break;
				case "1":
				case "3":
					break;
				case "2":
					index_2();
					break;
				default:
					index_0();
					break;
			}
		}//index()社区头部页

		//取历史最高发帖日期
		void Max_DayTZ(ref string MaxDayTZ,ref string YY_TZ,ref string MM_TZ,ref string DD_TZ)
		{
			string C;
			DateTime Now_Time=DateTime.Now,MaxTZ_Ref;
			// Starts above the 30-second limit so a first call with no time stamp always loads
			// from the database.
			double MaxTZ_Ref_S=100.00;
			MaxDayTZ="0";
			YY_TZ="";
			MM_TZ="";
			DD_TZ="";

			// The check, reload and time stamp update run under one lock, so concurrent requests
			// do not query at the same moment.
			Application.Lock();
				if(Application["MaxDayTZ_Ref"]!=null)
				{
					MaxTZ_Ref=Convert.ToDateTime(Application["MaxDayTZ_Ref"].ToString());
					MaxTZ_Ref_S=(Now_Time-MaxTZ_Ref).TotalSeconds;//系统停留时间
				}
				if(MaxTZ_Ref_S>30)//Application变量30秒失效
				{Application["MaxDayTZ"]=null;}

				if(Application["MaxDayTZ"]==null)
				{
					Application["MaxDayTZ_Ref"]=Now_Time;

					String[] ReadRS=new String[4];for(int i=0;i<4;i++) ReadRS[i]="";

					// Takes the B10_2 '2', B10_3 '1' row with the largest B10_1. Columns B10_1,
					// B10_4, B10_5 and B10_6 fill ReadRS[0] to ReadRS[3].
					C="select top 1 * from P_QZ_B10 where B10_2='2' and B10_3='1' order by B10_1 DESC";
					belrinia.GetDB2(C,"B10_1,B10_4,B10_5,B10_6",ref ReadRS);//取当前最高发帖

					Application["MaxDayTZ"]=ReadRS[0].ToString();
					Application["MaxDayTZ_YY_TZ"]=ReadRS[1].ToString();
					Application["MaxDayTZ_MM_TZ"]=ReadRS[2].ToString();
					Application["MaxDayTZ_DD_TZ"]=ReadRS[3].ToString();
				}
			Application.UnLock();
			if(Application["MaxDayTZ"]!=null) MaxDayTZ=Application["MaxDayTZ"].ToString();
			if(Application["MaxDayTZ_YY_TZ"]!=null)	YY_TZ=Application["MaxDayTZ_YY_TZ"].ToString();
			if(Application["MaxDayTZ_MM_TZ"]!=null)	MM_TZ=Application["MaxDayTZ_MM_TZ"].ToString();
			if(Application["MaxDayTZ_DD_TZ"]!=null)	DD_TZ=Application["MaxDayTZ_DD_TZ"].ToString();

			// Empty means no row was found and is reported as "0".
			if(MaxDayTZ=="") MaxDayTZ="0";
		}
		
		//取历史最高在线日期
		void Max_DayOL(string B10_2,string B10_3,ref string MaxDayOL,ref string YY_OL,ref string MM_OL,ref string DD_OL)
		{
			MaxDayOL="0";
			YY_OL="";
			MM_OL="";
			DD_OL="";

			string C,Max_DayOL_B10_2_B10_3;
			
			DateTime Now_Time=DateTime.Now,MaxOL_Ref;
			double MaxOL_Ref_S=100.00;

			// Each (B10_2, B10_3) pair has its own cache. For "1" and "1" the key is
			// Max_DayOL_B10_2_1_B10_3_1, with _Ref, _YY_OL, _MM_OL and _DD_OL added for the
			// related entries.
			Max_DayOL_B10_2_B10_3="Max_DayOL_B10_2_"+B10_2+"_B10_3_"+B10_3;

			Application.Lock();
				if(Application[Max_DayOL_B10_2_B10_3+"_Ref"]!=null)
				{
					MaxOL_Ref=Convert.ToDateTime(Application[Max_DayOL_B10_2_B10_3+"_Ref"].ToString());
					MaxOL_Ref_S=(Now_Time-MaxOL_Ref).TotalSeconds;//系统停留时间
				}
				// This cache lasts 15 seconds, half as long as the one in Max_DayTZ.
				if(MaxOL_Ref_S>15)//Application变量15秒失效
				{Application[Max_DayOL_B10_2_B10_3]=null;}

				if(Application[Max_DayOL_B10_2_B10_3]==null)
				{
					Application[Max_DayOL_B10_2_B10_3+"_Ref"]=Now_Time;

					String[] ReadRS=new String[4];for(int i=0;i<4;i++) ReadRS[i]="";
					C="select top 1 * from P_QZ_B10 where B10_2='"+SqlText(B10_2)+"' and B10_3='"+SqlText(B10_3)+"' order by B10_1 DESC";
					belrinia.GetDB2(C,"B10_1,B10_4,B10_5,B10_6",ref ReadRS);//取当前最高在线
					Application[Max_DayOL_B10_2_B10_3]=ReadRS[0].ToString();
					Application[Max_DayOL_B10_2_B10_3+"_YY_OL"]=ReadRS[1].ToString();
					Application[Max_DayOL_B10_2_B10_3+"_MM_OL"]=ReadRS[2].ToString();
					Application[Max_DayOL_B10_2_B10_3+"_DD_OL"]=ReadRS[3].ToString();
				}
			Application.UnLock();

			if(Application[Max_DayOL_B10_2_B10_3]!=null) MaxDayOL=Application[Max_DayOL_B10_2_B10_3].ToString();
			
			if(Application[Max_DayOL_B10_2_B10_3+"_YY_OL"]!=null) YY_OL=Application[Max_DayOL_B10_2_B10_3+"_YY_OL"].ToString();
			if(Application[Max_DayOL_B10_2_B10_3+"_MM_OL"]!=null) MM_OL=Application[Max_DayOL_B10_2_B10_3+"_MM_OL"].ToString();
			if(Application[Max_DayOL_B10_2_B10_3+"_DD_OL"]!=null) DD_OL=Application[Max_DayOL_B10_2_B10_3+"_DD_OL"].ToString();

			if(MaxDayOL=="") MaxDayOL="0";
		}

		//取开站日期
		void Begin_Day(ref string BeginYY,ref string BeginMM,ref string BeginDD)
		{
			BeginYY="";
			BeginMM="";
			BeginDD="";
			string C;
			// Loaded once per application with no expiry. The check is outside the lock, so two
			// first requests may both query, but they store the same row.
			if(Application["BeginDay_BeginYY"]==null)
			{
				String[] D=new String[3];
				for(int i=0;i<3;i++) D[i]="";

				// Picks the earliest row by year, month and day among rows with B10_2 '1' and
				// B10_3 '0'.
				C="select top 1 * from P_QZ_B10 where B10_2='1' and B10_3='0' order by B10_4,B10_5,B10_6";
				belrinia.GetDB2(C,"B10_4,B10_5,B10_6",ref D);

				Application.Lock();
					Application["BeginDay_BeginYY"]=D[0];
					Application["BeginDay_BeginMM"]=D[1];
					Application["BeginDay_BeginDD"]=D[2];
				Application.UnLock();
			}			

			if(Application["BeginDay_BeginYY"]!=null) BeginYY=Application["BeginDay_BeginYY"].ToString();
			if(Application["BeginDay_BeginMM"]!=null) BeginMM=Application["BeginDay_BeginMM"].ToString();
			if(Application["BeginDay_BeginDD"]!=null) BeginDD=Application["BeginDay_BeginDD"].ToString();
		}

		//更新最高在线人数记录
		void OL_UP(int OL)
		{
			string C,ToDay,Application_String;
			ToDay="";
			Application_String="";

			//当前日期
			DateTime NewDate=DateTime.Now;
			int YYYY=NewDate.Year;
			int MM=NewDate.Month;
			int DD=NewDate.Day;

			// One key per calendar day, built as OL_UP_YY_<year>_MM_<month>_DD_<day>, so a new day
			// starts without a cached value.
			Application_String="OL_UP_YY_"+YYYY+"_MM_"+MM+"_DD_"+DD;

			if(Application[Application_String]!=null)
			{
				ToDay=Convert.ToString(Application[Application_String]);
			}


			if(ToDay=="")//没有
			{
				C="select B10_1 from P_QZ_B10 where B10_2='1' and B10_3='1' and B10_4="+YYYY+" and B10_5="+MM+" and B10_6="+DD;
				ToDay=belrinia.GetDB(C,"B10_1");
			}

			// No row for today means this count becomes the day's first record, and it is cached
			// straight away.
			if(ToDay=="") //当日没有记录，直接增加
			{
				C="insert into P_QZ_B10(B10_1,B10_2,B10_3,B10_4,B10_5,B10_6) values("+OL+",'1','1',"+YYYY+","+MM+","+DD+")";
				belrinia.WriteDB(C);

				Application.Lock();
				Application[Application_String]=OL;
				Application.UnLock();

				return;
			}


			
			int Max_OL=Convert.ToInt32(ToDay);

			// Only a larger count is written. With a stored 40, OL 35 changes nothing, while OL 52
			// updates the row and the cache to 52.
			if(OL>Max_OL)
			{
			C="update P_QZ_B10 set B10_1="+OL+" where B10_2='1' and B10_3='1' and B10_4="+YYYY+" and B10_5="+MM+" and B10_6="+DD;
			belrinia.WriteDB(C);

			Application.Lock();
			Application[Application_String]=OL;
			Application.UnLock();
			}
		}

		//更新当日发帖数记录
		void FT_UP()
		{
			string C,ToDay,Application_String;
			ToDay="";
			Application_String="";
			
			//当前日期
			DateTime NewDate=DateTime.Now;
			int YYYY=NewDate.Year;
			int MM=NewDate.Month;
			int DD=NewDate.Day;

			Application_String="FT_UP_YY_"+YYYY+"_MM_"+MM+"_DD_"+DD;

			if(Application[Application_String]!=null)
			{
				ToDay=Convert.ToString(Application[Application_String]);
			}


			if(ToDay=="")//没有
			{
				C="select B10_1 from P_QZ_B10 where B10_2='2' and B10_3='1' and B10_4="+YYYY+" and B10_5="+MM+" and B10_6="+DD;
				ToDay=belrinia.GetDB(C,"B10_1");
			}

			// The first post of the day inserts a row with count 1.
			if(ToDay=="") //没有
			{
				C="insert into P_QZ_B10(B10_1,B10_2,B10_3,B10_4,B10_5,B10_6) values(1,'2','1',"+YYYY+","+MM+","+DD+")";
				belrinia.WriteDB(C);

				Application.Lock();
				Application[Application_String]="1";
				Application.UnLock();

				return;
			}
			
			
			// Adds one to the cached or stored count, so a cached "7" writes 8. Stored back as a
			// double, it reads again as "8", which ToInt32 parses.
			double Cunt=Convert.ToInt32(ToDay)+1;

			C="update P_QZ_B10 set B10_1="+Cunt+" where B10_2='2' and B10_3='1' and B10_4="+YYYY+" and B10_5="+MM+" and B10_6="+DD;
			belrinia.WriteDB(C);

			Application.Lock();
			Application[Application_String]=Cunt;
			Application.UnLock();
		}

		string ToDayFT(DateTime D1)
		{
			string C,D=null,Application_String;
			DateTime TZ_Ref;
			DateTime Now_Time=DateTime.Now;

			double TZ_Ref_S=100;

			int T_YYYY=D1.Year;
			int T_MM=D1.Month;
			int T_DD=D1.Day;
			
			// Unlike the daily keys above, this key comes from the given date, not from today.
			Application_String="ToDayFT_YY_"+T_YYYY+"_MM_"+T_MM+"+DD_"+T_DD;

			Application.Lock();
			if(Application[Application_String+"_Ref"]!=null)
			{
				TZ_Ref=Convert.ToDateTime(Application[Application_String+"_Ref"].ToString());
				TZ_Ref_S=(Now_Time-TZ_Ref).TotalSeconds;//系统停留时间
			}
			// Each date's count is cached for 15 seconds before the database is read again.
			if(TZ_Ref_S>15)//Application变量15秒失效
			{Application[Application_String]=null;}
			if(Application[Application_String]==null)//防止死读数据库
			{
				Application[Application_String+"_Ref"]=Now_Time;
				C="select B10_1 from P_QZ_B10 where B10_2='2' and B10_3='1' and B10_4="+T_YYYY+" and B10_5="+T_MM+" and B10_6="+T_DD;
				Application[Application_String]=belrinia.GetDB(C,"B10_1");
			}
			Application.UnLock();

			D=Application[Application_String].ToString();
			// A date with no row is reported as "0".
			if(D=="") D="0";

			return D;
		}

		//取当前所在位置
		string GetYourWZ(string TreeID)
		{
			StringBuilder V=new StringBuilder();

			// Only M1_1 "B" produces output; any other value returns an empty string.
			switch(M1_1)
			{
				case "B":
					// TreeID "0" links to the board home page. Any other ID links to that board's
					// list, with its name from Application, and a missing name adds nothing.
					if(TreeID=="0")
					{
						V.Append("<a href=AspxOS_BBS.aspx?A=index><span class=NowNB>社区首页</a>");
					}
					else
					{
						V.Append("<a href=AspxOS_BBS.aspx?A=D1_2&T=").Append(TreeID).Append("&ST=0><span class=NowNB>");
						V.Append(Application["NB_Read_"+TreeID+"_B1_1"]);
						V.Append("</a>");
					}
					break;
			}

			return V.ToString();
		}
		#endregion
	}
}
