/*
 * Renders the admin page for editing one site setting, chosen by the S1_1 request value. A fixed
 * table kept in SetForm.Serial maps each setting key to a case number. The method checks the key
 * with GetD2_1_Power, reads the stored S1_2 text for that key from P_QZ_S1, and builds the
 * matching input rows into str and a title into n2. It then writes a header, a form named L that
 * posts to AspxOS_Admin.aspx, those rows, and a hidden A=D2_1_1 field that picks the save action
 * on the next request.
 */
using System;
using System.Collections;
using AspxOS_Tools;
namespace AspxOS_EvviTor{
	public partial class AspxOS_Admin : System.Web.UI.Page {
		/// <summary>
		/// Output order matters: Banner_Admin, then any script or iframe a case writes, then the
		/// JsCk output, then the title table and the form. Each Response.Write appends to the page,
		/// so moving a call moves its markup on the page.
		/// </summary>
		private void D2_1(){
			// The key-to-case map is built once and kept in SetForm.Serial, so later calls reuse it. Every
			// key string here must match an S1_1 value stored in P_QZ_S1. Every number must match
			// a case label in the switch below. A key added here without a matching case renders
			// an empty form.
			if(SetForm.Serial==null){  //判断是否初始化了Hashtable．
				// There are 51 entries, so a capacity of 102 means the table never resizes while
				// it is filled. Adding a key twice throws ArgumentException. Each value is a boxed
				// int, and the switch unboxes it with (int), so a value added as any other numeric
				// type would throw InvalidCastException there.
				Hashtable ht = new Hashtable(102,(float)0.5);
				ht.Add("0",0);  //title
				ht.Add("1",1);  //关闭注册
				ht.Add("2",2);  //关闭发贴
				ht.Add("3",3);  //跟踪器
				ht.Add("4",4);  //检测邮箱
				ht.Add("5",5);  //禁用帐号
				ht.Add("6",6);  //屏蔽字
				ht.Add("7",7);  //首页替换
				ht.Add("8",8);  //总导航条
				ht.Add("9",9);  //版权信心
				// Keys and case numbers do not line up one to one. For example, "9_1" maps to case
				// 10, "9_28" to 35 before "9_27" to 36, and "12" to 48. Keys such as "9_25" or
				// "9_30" have no entry, so the lookup returns null and no form rows are built.
				ht.Add("9_1",10);//加密参数

				ht.Add("9_2",11); //网站发送邮件
				ht.Add("9_3",12); //办公室保存天数
				ht.Add("9_4",13); //办公室翻页值
				ht.Add("9_5",14); //收藏夹翻页
				ht.Add("9_6",15); //通讯录翻页
				ht.Add("9_7",16); //记事本翻页
				ht.Add("9_8",17); //发贴得分
				ht.Add("9_9",18); //回贴得分
				ht.Add("9_10",19); //精华贴得分
				ht.Add("9_11",20); //推荐得分
				ht.Add("9_12",21); //每页显示主题数
				ht.Add("9_13",22); //每页显示内容数
				ht.Add("9_14",23); //收藏条数
				ht.Add("9_15",24); //当类置顶数
				ht.Add("9_16",25); //总置顶数
				ht.Add("9_17",26); //小字报
				ht.Add("9_18",27); //附件大小
				ht.Add("9_19",28); //上传后缀
				ht.Add("9_20",29); //登陆兼容
				ht.Add("9_21",30); //Serv-U安装目录
				ht.Add("9_22",31); //等级称号设定
				ht.Add("9_23",32); //自动审核关键词
				ht.Add("9_24",33); //免审名单
				ht.Add("9_26",34); //论坛首页设置
				ht.Add("9_28",35); //总览式首页的主题显示条数
				ht.Add("9_27",36); //查询贴子积分
				ht.Add("9_29",37); //上传文件的积分比例
				ht.Add("9_31",38); //发贴间隔时间
				ht.Add("9_32",39); //贴子审核开关
				ht.Add("9_33",40); //文章板块公用代码

				ht.Add("10_1",41); //版主审核开关
				ht.Add("10_2",42); //编辑时间
				ht.Add("10_3",43); //图片审核
				ht.Add("10_4",44); //新人送分
				ht.Add("10_5",45); //录入资料得分
				ht.Add("10_6",46); //录入链接得分
				ht.Add("10_8_2",47); //连续登陆失败的次数
				ht.Add("12",48); //映射功能设置
				ht.Add("12_8",49); //左侧目录树
				ht.Add("12_9",50); //左侧目录页宽度
				// The table is assigned to SetForm.Serial only after every Add has succeeded. If
				// an Add throws, the field stays null and the next call builds the table again.
				SetForm.Serial = ht;
			}

			Banner_Admin();
			String sql;
			String info="";
			String n2_serial;  //参数当前的序列
			String str="";
			String n2="";
			// n2_serial may be null when the request has no S1_1. The query line and the switch
			// guard both handle that case separately.
			n2_serial=pnx.cf("S1_1");
			// The key is passed on before any stored value is read or any form markup is built.
			GetD2_1_Power(n2_serial);
			// Single quotes are doubled inside the SQL literal, so a key a'b is looked up as
			// 'a''b'. A null key becomes an empty string, so the query asks for S1_1=''.
			sql="select S1_2 from P_QZ_S1 where S1_1='"+(n2_serial==null?"":n2_serial.Replace("'","''"))+"'";
			// Ampersands, angle brackets and single quotes are turned into entities so a stored value
			// such as HTML code shows as text in the textarea or input instead of closing the tag,
			// and an entity in it comes back as it is stored. Otherwise the browser would show
			// "&nbsp;" as a space, and the next save would store a space in its place. For example,
			// "a&nbsp;b" comes back in the box as "a&nbsp;b".
			info=pnx.GetDB(sql,"S1_2").Replace("&","&#38;").Replace("<","&#60;").Replace(">","&#62;").Replace("'","&#39;");  //取出基本参数
			// Both checks are needed: indexing a Hashtable with a null key throws, and an unknown
			// key returns null. The switch has no default. For an unmatched key, str and n2 stay
			// empty and the page shows only an empty title and the submit button.
			if(n2_serial!=null && SetForm.Serial[n2_serial]!=null)
			switch((int)SetForm.Serial[n2_serial]){
				case 0:  //title
					n2="网站title设置";
					// Each case writes one hidden S1_1 field carrying the key back, so the save
					// handler knows which row of P_QZ_S1 the posted S1_2 belongs to.
					str="<tr><td align=right width=100>网站title设置：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=108 rows=5 name=S1_2>"+info+"</textarea> </td></tr>";
					break;
				case 1:  //关闭注册
					n2="关闭注册帐号的时间";
					str="<tr><td align=right>关闭注册帐号的时间：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=text name=S1_2 value='"+info+"' maxlength=80 size=80> <br>( 用英文逗号“ ,”号分开，比如：0,1,2表示晚上12点到临晨2:59都不提供注册新人帐号服务 )</td></tr>";
					break;
				case 2:  //关闭发贴
					n2="关闭会员发贴的时间";
					str="<tr><td align=right>关闭会员发贴的时间：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=text name=S1_2 value='"+info+"' maxlength=80 size=80> <br>( 用英文的“,”号分开，比如：0,1,2表示晚上12点到临晨2:59都不提供发贴服务 )</td></tr>";
					break;
				case 3:  //跟踪器
					n2="网站跟踪器开关设置";
					// Radio cases compare the stored text exactly. A value of "0" checks the first
					// button and "1" the second. Any other text, including an empty string, leaves
					// the group with nothing checked.
					str="<tr><td align=right>网站跟踪器设置：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">开&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">关  ( 影响：最新邮件提示、在线提示、行动位置提示 ) </td></tr>";
					break;
				case 4:  //检测邮箱
					n2="检查邮箱唯一性";
					str="<tr><td align=right><br>检查邮箱唯一性：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">要检验&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">不检验 &nbsp;&nbsp;&nbsp;&nbsp;( 注册帐号时检查用户所填邮箱是否唯一性 )</td></tr>";
					break;
				case 5:  //禁用帐号
					n2="禁止注册的帐号";
					str="<tr><td align=right>禁止注册的帐号：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea><br>字与字之间用“,”号分隔开，比如：AspxOS,ForumHost等。<br>用途：比如有些帐号是自已想保留或禁止注册的，在此设置后别人就无法注册它们了。</td></tr>";
					break;
				case 6:   //屏蔽字
					n2="网站要屏蔽的字";
					str="<tr><td align=right>网站要屏蔽的字：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea><br>字与字之间用英文的“,”号分隔开，比如：色情,共党,性。影响范围：发贴、签名、昵称、新闻、文章</td></tr>";
					break;
				case 7:   //首页替换
					n2="首页新路径或网址";
					str="<tr><td align=right>首页新路径或网址：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input size=100 name=S1_2 value='"+info+"'> <br>（ 默认空为首页，论坛：AspxOS_BBS.aspx，论坛(无框架) AspxOS_bbs.aspx?A=index</td></tr>";
					break;
				case 8:   //总导航条
					n2="网站的总导航条";
					str="<tr><td align=right>导航条代码：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea></td></tr>";
					break;
				case 9:  //总版权信心
					n2="网站的版权信息";
					str="<tr><td align=right>版权信息：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea><br>支持HTML语法</td></tr>";
					break;
				case 10:  //加密参数
					n2="帐号的加密参数";
					// maxlength=4 caps the typed value at four characters, so 9999 is the largest
					// number that fits. onKeyPress=isnum() runs a script function on each key
					// press.
					str="<tr><td align=right>加密参数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>这个数据只能在开站前填，一旦开站后就不能修改，否则所有会员资料都会因为加密参数不同而报废！切记！切记！<br><b><font color=red>提醒：</font></b>只能填写数字，系统会根据设定的参数重新定义帐号的加密数据。</td></tr>";
					break;
				case 11:  //测试邮箱参数
					String n10_p=""; //获取邮箱服务器
					String n10_w=""; //获取邮箱帐号
					String n10_x=""; //获取邮箱密码
					String n10_y=""; //获取邮箱后缀
					String n10_z=""; //邮箱组件选用
					String n10_aa=""; //测试邮箱
					// This case does not use info. The five mail values come back through ref
					// parameters from GetMailSet instead.
					pnx.GetMailSet(ref n10_p,ref n10_w,ref n10_x,ref n10_y,ref n10_z); //调用邮箱参数
					// The TestSend session value, when present, prefills the address box with the
					// last test address.
					if(Session["TestSend"]!=null)  //判断是否有测试邮箱的SESSION值
						n10_aa=Session["TestSend"].ToString();
					n2="邮箱服务器设置";
					// The 1x1 iframe named temp is the target the test submission posts into, so
					// the admin page itself does not reload. It is written straight to Response,
					// so it lands above the form, which is written at the end.
					Response.Write("<iframe name=temp target=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=1 height=1 frameborder=0></iframe>");
					// Every mail field, plus the component radios, is named S1_2. The browser
					// posts them as several S1_2 values in page order: server, account, password,
					// suffix, component.
					str="<tr><td align=right>邮箱服务器：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input name=S1_2 value='"+n10_p+"'> ( 如：smtp.163.net或127.0.0.1，如果本地服务器开有邮件服务，可填127.0.0.1 )</td></tr>";
					str+="<tr><td align=right>邮箱帐号：</td><td><input name=S1_2 value='"+n10_w+"'> ( 邮箱服务器上的邮箱帐号，如果邮箱是Web@portal.example，帐号就填：Web ) </td></tr>";
					str+="<tr><td align=right>邮箱密码：</td><td><input type=password name=S1_2 value='"+n10_x+"'> ( 如：1234 ，如果没有或邮箱不需要验证的就不填) </td></tr>";
					str+="<tr><td align=right>邮箱后缀：</td><td><input name=S1_2 value='"+n10_y+"'> ( 如果邮箱是Web@portal.example，后缀就填：@portal.example ) </td></tr>";
					// The J radio always carries checked, so it is the default for an empty or
					// unknown stored value. When n10_z is "W", the later W radio is also marked
					// checked, and in a radio group the browser keeps the later one.
					str+="<tr><td align=right>邮箱组件选用：</td><td><input checked type=radio name=S1_2 value='J' ";if(n10_z=="J")str+=" checked ";str+=">Jmail &nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='W'";if(n10_z=="W")str+=" checked ";str+=">Windows自带  </td></tr>";
					str+="<tr><td align=right>测试：( 发送邮件到 )</td><td><input name=EMail value='"+n10_aa+"'> ( 例如：ABC@163.net ) <input type=button value='测试以上参数据是否正确' onclick=TestSend()></td></tr>";
					str+="<tr><td colspan=8> 使用Jmail组件需要在windows中注册，并给jmail.dll文件设置权限为“ASP.NET”</td></tr>";
					pnx.JsCk();  //调用合法性判断
					Response.Write("<script>");
					Response.Write("function TestSend()");
					Response.Write("{");
					// document.L refers to the form written at the end of this method. This works
					// because TestSend only runs on a button click, after the page has loaded.
					Response.Write("if(CkTxt2(document.L.EMail.value,'电子邮箱地址')==0){document.L.EMail.select(); return false;}");
					Response.Write("if(CkEmail(document.L.EMail.value,'电子邮箱地址')==0){document.L.EMail.select(); return false;}");
					// The target and A are switched, the form is submitted, and then both are
					// restored. Without the restore step, the normal submit button would post into
					// the hidden iframe with A=D1_8 instead of saving.
					Response.Write("document.L.target='temp';document.L.A.value='D1_8';document.L.submit();document.L.target='_self';document.L.A.value='D2_1_1';return;");
					Response.Write("}");	
					Response.Write("</script>");					
					break;
				case 12:  //办公室保存天数
					n2="社区信件的保存期";
					// An empty stored value is shown as a default, here 365 days. The default is
					// only text in the box and is saved only when the admin submits the form.
					if(info=="") info="365";
					str="<tr><td align=right>天数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 13:  //办公室翻页值
					n2="社区信件的翻页值";
					if(info=="") info="18";
					str="<tr><td align=right>每页显示信件数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 14:  //收藏夹翻页
					n2="网站收藏的翻页值";
					if(info=="") info="72";
					str="<tr><td align=right>每页显示网站数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 15:  //通讯录翻页
					n2="通讯录的翻页值";
					if(info=="") info="18";
					str="<tr><td align=right>每页显示记录数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 16:  //记事本翻页
					n2="记事本的翻页值";
					if(info=="") info="18";
					str="<tr><td align=right>每页显示记录数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 17:  //发贴得分
					n2="发贴得分";
					if(info=="") info="2";
					// This field has no isnum key filter, so a minus sign can be typed. With
					// maxlength 4, the lowest value that fits is -999. The same holds for cases
					// 18, 45 and 46.
					str="<tr><td align=right>发贴得分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' > <br><b><font color=red>注意：</font></b>只能填数字(正常加分，负数扣分，积分池按双倍加分)</td></tr>";
					break;
				case 18:  //回贴得分
					n2="回贴得分";
					if(info=="") info="10";
					str="<tr><td align=right>回贴得分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' > <br><b><font color=red>注意：</font></b>只能填数字(正常加分，负数扣分，积分池按双倍加分)</td></tr>";
					break;
				case 19:  //精华贴得分
					n2="精华贴得分";
					if(info=="") info="30";
					str="<tr><td align=right>精华贴得分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 20:  //推荐贴得分
					n2="推荐贴得分";
					if(info=="") info="10";
					str="<tr><td align=right>推荐贴得分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 21:  //每页显示主题数
					n2="每页显示主题数";
					if(info=="") info="18";
					str="<tr><td align=right>每页显示主题数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 22:  //每页显示内容数
					n2="每页显示内容数";
					if(info=="") info="18";
					str="<tr><td align=right>每页显示内容数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 23:  //收藏条数
					n2="收藏文章、贴子所需的积分";
					if(info=="") info="500";
					str="<tr><td align=right>每收藏一贴需要的积分数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 24:  //当类置顶数
					n2="普通用户置顶贴子所需要的积分";
					if(info=="") info="500";
					str="<tr><td align=right>每置顶一贴需要的积分数 ( 按每分钟计算 )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 25:  //总置顶数
					n2="普通用户总置顶贴子所需要的积分";
					// The default 5000 uses all four characters allowed by maxlength.
					if(info=="") info="5000";
					str="<tr><td align=right>每总置顶一贴需要的积分数 ( 按每分钟计算 )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 26:  //小字报
					n2="发表小字报所需要的积分";
					if(info=="") info="100";
					str="<tr><td align=right>发表小字报需要的积分数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 27:  //附件大小
					n2="上传文件的最大值";
					if(info=="") info="2000";
					str="<tr><td align=right>上传文件的最大值( KB )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> ( 系统最大限度可接受上传20MB的文件 )<br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 28:  //上传后缀
					n2="允许上传的文件的类型";
					if(info=="") info="";
					str="<tr><td align=right>允许上传的文件的类型：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input name=S1_2 value='"+info+"' size=50> ( 这项目设置不会影响会员区图片类型的上传 )</td></tr><tr><td colspan=2><b><font color=red>注意：</font></b>类型之间用英文逗号分开，如：gif,pic,bmp,jpg,png,txt</td></tr>";
					break;
				case 29:  //登陆兼容
					n2="登陆兼容设置";
					str="<tr><td align=right>网站登陆兼容设置：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">只用本站方式&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">动网方式( 动网方式下效率会下降落很多 ) </td></tr>";
					break;
				case 30:  //Serv-U安装目录
					n2="Serv-U的安装目录";
					if(info=="") info="C:\\Serv-U";
					str="<tr><td align=right>Serv-U安装目录：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input name=S1_2 value='"+info+"'><br>这里填服务器里Serv-U软件安装所在的目录。提示：目录必须要给网站分配有“写”的权限才能进行FTP帐号的管理。</td></tr>";
					break;
				case 31:  //等级称号设定
					n2="等级称号的设定";
					if(info=="") info="平民,新兵,列兵,上等兵,下士,中士,上士,准尉,少尉,中尉,上尉,大尉,少校,中校,上校,大校,少将,中将,上将,大将,元帅,大元帅";
					str="<tr><td align=right>等级称号的设定：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=8 name=S1_2>"+info+"</textarea><br>字与字之间用“,”号分隔开，比如：平民,新兵,列兵...等。</td></tr>";
					break;
				case 32:  //自动审核关键词
					n2="自动审核的关键字词";
					str="<tr><td align=right>审核关键字：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea><br>字与字之间用英文的“,”号分隔开，比如：色情,共党,性。影响范围：发贴、签名、昵称、新闻、文章</td></tr>";
					break;
				case 33:  //免审帐号
					n2="免审名单";
					str="<tr><td align=right>免审名单：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea><br>帐号与帐号之间用英文的“,”号分隔开，比如：皇帝,公主,教官。这些帐号所发表的文章系统不用审核直接通过．</td></tr>";
					break;
				case 34:  //论坛首页设置
					n2="论坛首页设置";
					str="<tr><td align=right>论坛首页设置：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'>";
					// The flat-layout radio always carries checked. When info is "2", the later
					// overview radio is also checked and is the one the browser keeps.
					str+="<input checked type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">平铺式&nbsp;&nbsp;&nbsp;&nbsp;";
					str+="<input type=radio name=S1_2 value='2'";
					if(info=="2") str+=" checked ";
					str+=">总览式&nbsp;&nbsp;&nbsp;&nbsp;";
					str+="</td></tr>";
					break;
				case 35:  //总览式首页的主题显示条数
					n2="总览式首页主题数";
					if(info=="") info="360";
					str="<tr><td align=right>总览式首页主题数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 36:  //查询贴子积分
					n2="查询贴子所需要的积分";
					if(info=="") info="20";
					str="<tr><td align=right>查询贴子需要的积分数 ( 按每次计算 )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 37:  //上传文件的积分比例
					n2="上传文件所需的积分比例";
					if(info=="") info="1";
					// The rule the hint describes is file size times this ratio. With a ratio of
					// 1, a 20 KB upload costs 20 points.
					str="<tr><td align=right>上传文件所需的积分比例 ( 按文件大小计算 )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字。比如设1的比例，上传20K的图就需要积分20*1=20分</td></tr>";
					break;
				case 38:  //发贴间隔时间
					n2="发贴间隔时间( 秒 )";
					if(info=="") info="3";
					str="<tr><td align=right>发贴间隔时间( 秒 )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 39:  //贴子审核开关
					n2="贴子审核开关设置";
					if(info=="") info="1";
					str="<tr><td align=right>贴子审核功能：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">审核&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">不审核&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='2'";
					if(info=="2") str+=" checked ";
					str+=">自动审核  </td></tr>";
					str+="<tr><td colspan=2>说明：<br>(1).“审核”状态：:需要管理员审核后贴子才能在前台出现．<br>(2).＂自动审核＂:由电脑根据禁用词句过滤后，再用审核关键字进行自动审核，符合标准的直接通过，不符合的需由管理员手动通过后才能出现． </td></tr>";
					break;
				case 40:  //文章板块公用代码
					n2="整个网站的公用代码";
					str="<tr><td align=right>公用代码：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><textarea cols=100 rows=28 name=S1_2>"+info+"</textarea></td></tr>";
					break;
				case 41:  //版主审核开关
					n2="版主审核开关设置";
					if(info=="") info="1";
					str="<tr><td align=right>版主审核：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">不允许审核&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">允许审核</td></tr>";
					str+="<tr><td colspan=2>说明：<br>(1).“不允许审核”状态：:版主无权审核，只能由管理员和指定的审核员才有权审核。<br>(2).＂允许审核＂:各版主只能审核各自管理的版块，不能越版审核，大版主可以审核所管的所有子版块。 </td></tr>";
					break;
				case 42:  //编辑时间
					n2="发贴后多长时间内允许编辑( 分钟 )";
					if(info=="") info="1";
					// This field allows 18 characters, unlike the four used by the other numeric
					// settings.
					str="<tr><td align=right>时间( 分钟 )：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=18 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字</td></tr>";
					break;
				case 43:  //图片审核
					n2="图片审核设置";
					if(info=="") info="1";
					str="<tr><td align=right>图片审核功能：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">需要检查是否有图&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">不需要检查是否有图片  </td></tr>";
					str+="<tr><td colspan=2>说明：<br>(1).“需要检查是否有图”状态：:在自动审核功能进行中，如果审核发现贴子中有图或有引用外面网址的图的都一律人工审核</td></tr>";
					break;
				case 44:  //新人送分
					n2="新人送分";
					if(info=="") info="10";
					str="<tr><td align=right>新人送分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br><b><font color=red>注意：</font></b>只能填数字。注册新会员成功时送可用分数。</td></tr>";
					break;
				case 45:  //录入资料得分
					n2="录入资料得分";
					if(info=="") info="5";
					str="<tr><td align=right>录入资料得分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' > <br><b><font color=red>注意：</font></b>只能填数字(正常加分，负数扣分，积分池按双倍加分)</td></tr>";
					break;
				case 46:  //录入链接得分
					n2="录入链接得分";
					if(info=="") info="5";
					str="<tr><td align=right>录入链接得分：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' > <br><b><font color=red>注意：</font></b>只能填数字(正常加分，负数扣分，积分池按双倍加分)</td></tr>";
					break;
				case 47:  //连续登陆失败的次数
					n2="连续登陆失败N次后或修改密码失败N次后锁死IP";
					// maxlength=2 limits the failure count to 99. No default is filled in here, so
					// an empty stored value shows an empty box.
					str="<tr><td align=right>连续失败次数：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=2 name=S1_2 value='"+info+"' onKeyPress=isnum()> <br>（ 连续登陆失败或修改密码失败达到此值时系统将锁死IP地址30分钟，默认值是8次 ）</td></tr>";
					break;
				case 48:  //映射功能设置
					n2="映射功能的设置";
					str="<tr><td align=right>映射功能设置：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">开&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">关&nbsp;&nbsp;&nbsp;&nbsp;( 作用在论坛的分类列表 )</td></tr>";
					break;
				case 49:  //左侧目录树
					n2="左侧目录树设置";
					str="<tr><td align=right>左侧目录树设置：</td><td><input type=hidden name=S1_1 value='"+n2_serial+"'><input type=radio name=S1_2 value='0'";
					if(info=="0") str+=" checked ";
					str+=">开&nbsp;&nbsp;&nbsp;&nbsp;<input type=radio name=S1_2 value='1'";
					if(info=="1") str+=" checked ";
					str+=">关&nbsp;&nbsp;&nbsp;&nbsp;( 打开的作用可在论坛的左侧展现目录树 )</td></tr>";
					break;
				case 50:  //左侧目录页宽度
					n2="左侧目录页宽度设置";
					if(info=="") info="200";
					str="<tr><td align=right>目录页宽度：</td><td><br><input type=hidden name=S1_1 value='"+n2_serial+"'><input maxlength=4 name=S1_2 value='"+info+"' onKeyPress=isnum()> <b><font color=red>注意：</font></b>只能填写数字。</td></tr>";
					break;
			}
			// Called for every key after the switch. Case 11 has already called it once before
			// writing TestSend.
			pnx.JsCk();
			// n2 is the title set by the matched case. It is empty when no case ran.
			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作："+n2+"</td></tr></table>");
			Response.Write("<table width=100% bgcolor=#ffffff >");			
			Response.Write("<tr height=50 bgcolor=#f0f0f0><td align=center colspan=8 class=F3>&nbsp;欢迎使用portal.example系统</td></tr>");
			// The form name L must match the document.L references in TestSend. Posting back to
			// AspxOS_Admin.aspx lets the hidden A field choose what runs next.
			Response.Write("<form name=L method=post action='AspxOS_Admin.aspx'><tr><td><table width=100%>");
			Response.Write(str);
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// A=D2_1_1 is the action the normal submit sends. TestSend changes it to D1_8 only for
			// the length of its own submit.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_1_1'><input type=submit value=' 确 定 '> <br><br></td></tr>");	
			Response.Write("</table></td></tr></form></table>");
		}
	}
}
