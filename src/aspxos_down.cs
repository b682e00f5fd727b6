/*
 * Renders the download section of a site as an ASP.NET page. Page_Load gathers system and login
 * values through the pnx helper, then the query value A picks one action; any unknown value shows
 * the category overview (D1_2). Each rendering action writes the page head, loads an HTML template
 * by key under M1_1, fills its placeholder comments and writes it, then writes the page end.
 * Category names, visibility flags and parent links come from Application entries named
 * NB_Read_<id>_B1_1, _B1_4 and _SubID, read for each ID in the comma-separated list from
 * NB_All_ID. The list view pages through table P_QZ_D1, and the submit action inserts a row, may
 * credit the poster in P_QZ_U1, then redirects to a confirmation action.
 */
namespace AspxOS_EvviTor
{
	using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text ;
using System.Text.RegularExpressions;

using AspxOS_Tools;
	public class AspxOS_Down : System.Web.UI.Page
	{
		
		/// <summary>
		/// Shared helper instance used by every action for settings, templates, request values and
		/// database calls.
		/// </summary>
		pnx pNX = new pnx();
		/// <summary>
		/// Set at the start of Page_Load and handed to pNX.End in web_end.
		/// </summary>
		private DateTime BeginTime; //存储开始时间

        private string AspxOS_NO; //系统编号
        private string AspxOS_Name; //系统名称
        private string AspxOS_Ver; //系统版本(1.是公开版,0.是内部版)	
        private string AspxOS_Chg; //系统更改
        private string AspxOS_Reg; //系统授权（0.未授权；1.已授权）
        /// <summary>
        /// Set to "D" in Page_Load and passed as the first argument to every ReadMB, User_WZ and
        /// NB_* call, so all templates and categories are looked up under this key.
        /// </summary>
        private string M1_1; //当前模板文件名索引
        /// <summary>
        /// Filled only in web_head, so any action that replaces the navigation placeholder must
        /// call web_head first.
        /// </summary>
        private string MB_Menu; //导航条模板
        private string LoginName; //保存登录者的账号
        private string Web_Code; //公用代码
        /// <summary>
        /// Like MB_Menu, this is filled only in web_head.
        /// </summary>
        private string Web_Banner; //总导航条
        private int AspxOS_Max; //系统用户数量限制

        private void Page_Load(object sender, System.EventArgs e)
        {

            // Taken before any other work so the time passed to pNX.End covers the whole request.
            BeginTime = DateTime.Now; //开始时间


            M1_1 = "D";

            AspxOS_NO = "6";
            AspxOS_Chg = "0";
            String isReg = ""; String isCut = ""; String webMsg = "";
            // The ref arguments are filled by IsReg; AspxOS_Name, AspxOS_Ver and AspxOS_Reg are
            // later passed to pNX.End. evvitor() depends on the current minute, so this call and
            // the next one see the same value unless the minute changes between them.
            pNX.IsReg(evvitor(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_Max, ref AspxOS_Reg, ref isReg, ref isCut, ref webMsg);

            // The cookie value "p1" is passed through JieMi with the evvitor() value and GetKey()
            // to yield the login name used by every later permission, position and insert call.
            LoginName = pNX.JieMi(evvitor(), pNX.GCK("p1"), pNX.GetKey());
            Web_Code = pNX.GetSet("9_33");
            pNX.User_Login_CK(LoginName); //检查在线用户
            // "index" renders nothing, and any value not listed here, including an empty one,
            // falls through to the category overview D1_2.
            switch (pNX.ckw("A"))
            {
                case "index":
                    break;
                case "D1_1":
                    D1_1();
                    break;
                case "D1_2":
                    D1_2();
                    break;
                case "D1_3":
                    D1_3();
                    break;
                case "D2_1":
                    D2_1();
                    break;
                case "D2_1_1":
                    D2_1_1();
                    break;
                case "D2_1_2":
                    D2_1_2();
                    break;
                default: D1_2(); break;
            }
        }


        //用HTML代码建立页面头部
        private void web_head()
        {
            // Must run before anything else is written, because every action writes its body after
            // this head.
            Response.Write(pNX.Title()); //生成<html><head>

            MB_Menu = pNX.ReadMB(M1_1, "02"); //读模板
            Web_Banner = pNX.GetSet("8"); //导航条

            Response.Write("<title>" + pNX.GetSet("0") + "</title>");

            // Emits a script global named GoToBack that points at the BBS page.
            Response.Write("<script>GoToBack='aspxos_BBS.aspx'</script>");

            // The login name is placed into a script string as it stands.
            Response.Write("<script>LoginName='" + LoginName + "'</script>"); //用户名
        }
        //用HTML代码建立页面尾部
        private void web_end()
        {

            // Receives BeginTime from Page_Load plus the values IsReg filled, so it relies on
            // Page_Load having run first.
            pNX.End(BeginTime, AspxOS_Name, AspxOS_Ver, AspxOS_Chg, AspxOS_Reg);

        }



        private void D1_1()
        {

            // Sets MB_Menu and Web_Banner, which the template replacements below read.
            web_head();

            // The last argument tags the page position; the actions pass "1", "2" or "3".
            pNX.User_WZ(LoginName, M1_1, "1");

            StringBuilder web_outMsg = new StringBuilder();

            StringBuilder builder = new StringBuilder();
            builder.Append(pNX.ReadMB(M1_1, "2")); //读模板 访问频率极高
            builder.Replace("<!--导航条模板-->", MB_Menu); //导航条模板
            builder.Replace("<!--公用代码-->", Web_Code); //公用代码
            builder.Replace("<!--总导航条-->", Web_Banner); //总导航条


        }




        private void D1_2()
        {

            // Sets MB_Menu and Web_Banner before the template at key "2" is filled.
            web_head();

            pNX.User_WZ(LoginName, M1_1, "2");

            StringBuilder outMsg = new StringBuilder();
            StringBuilder builer = new StringBuilder();

            builer.Append(pNX.ReadMB(M1_1, "2")); //读模板 访问频率极高
            builer.Replace("<!--导航条模板-->", MB_Menu); //导航条模板
            builer.Replace("<!--公用代码-->", Web_Code); //公用代码
            builer.Replace("<!--总导航条-->", Web_Banner); //总导航条

            // The template must contain this marker at least twice: e0[0] is the header, e0[1] the
            // block repeated per category, and e0[2] the footer; fewer markers make the e0[1] or
            // e0[2] access throw.
            Regex re0 = new Regex("<!--下载分类页代码-->"); //读取下载分类代码
            string[] e0 = re0.Split(builer.ToString());
            // Clears the builder so it can be reused to build one category block at a time.
            builer.Length = 0;


            outMsg.Append(e0[0]); //头部


            String All_1 = pNX.NB_All_ID(M1_1);
            foreach (String strID in All_1.Split(','))
            {
                String B1_ID = strID.ToString();
                // IDs without a cached name are skipped here, unlike in D1_2_Sub, which reads the
                // entries without checking.
                if (System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_1"] != null)
                {
                    String B1_1 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_1"].ToString();
                    String B1_4 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_4"].ToString();
                    String B1_ID_Sub = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"].ToString();
                    // Only top-level categories (parent "0") whose B1_4 flag is "Y" get a block.
                    if (B1_ID_Sub == "0" && B1_4 == "Y")
                    {
                        builer.Append(e0[1]); //中心
                        String D1_13A = "<a class=dl1 href=AspxOS_Down.aspx?A=D1_3&TD=" + B1_ID + " >" + B1_1 + "</a>";
                        builer.Replace("<!--大类名称-->", D1_13A); //大类名称
                        // Passing 8 makes D1_2_Sub group child links nine to a group.
                        builer.Replace("<!--小类名称-->", D1_2_Sub(M1_1,B1_ID,8));
                        // Appending and then clearing resets the builder, so each category starts
                        // from a fresh copy of e0[1].
                        outMsg.Append(builer); builer.Length = 0;
                    }
                }


            }
            outMsg.Append(e0[2]); //尾部

            Response.Write(outMsg);

            web_end();
        }
        //D1_2子分类生成
        private String D1_2_Sub(String NB, String ID, int Max)
        {
            // Lists the visible children of ID as links, grouping them in "d1" divs, and marks
            // children that have their own children with a '+' and a tooltip of their names.
            String B1_1 = "";
            String B1_4 = "";
            String B1_ID_Sub = "";
            String a_str;
            StringBuilder web_out = new StringBuilder();
            web_out.Length = 0;
            int W = 0;
            String All_1 = pNX.NB_All_ID(M1_1);
            foreach (String strID in All_1.Split(','))
            {
                String B1_ID = strID.ToString();
                // Every ID from NB_All_ID must have all three Application entries here; a missing
                // one makes ToString throw.
                B1_1 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_1"].ToString();
                B1_4 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_4"].ToString();
                B1_ID_Sub = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"].ToString();
                if (B1_ID_Sub == ID && B1_4 == "Y")
                {
                    // W is 0 at the start and again after each group closes, so a new "d1" div
                    // opens on the first child of each group.
                    if (W < 1)
                    {
                        web_out.Append("<div class=d1>");
                    }
                    W++;
                    a_str = "<a class=dl1 href=AspxOS_Down.aspx?A=D1_3&TD=" + B1_ID + " >" + B1_1 + "</a>";

                    // Children that have sub-categories get a title attribute filled by D1_2_Sub2
                    // and a leading "+".
                    if (pNX.Sub_CK(NB, B1_ID) == "Y")
                    {
                        web_out.Append("<div class=d2 title='");
                        web_out.Append(D1_2_Sub2(NB,B1_ID));
                        web_out.Append("'>+").Append(a_str).Append("</div>");
                    }
                    else
                    {
                        web_out.Append("<div class=d2>").Append(a_str).Append("</div>");
                    }

                    // W is checked after the increment, so a group closes after Max + 1 children;
                    // with Max 8, children 1 to 9 share the first div, and with Max 1 each group
                    // holds two.
                    if (W > Max)
                    {
                        web_out.Append("</div>");
                        W = 0;
                    }
                }
            }
            return web_out.ToString();
        }

        //获取3级分类
        private String D1_2_Sub2(String NB, String ID)
        {
            // Lists the names of the visible children of ID with a non-breaking space on each
            // side; D1_2_Sub places the result inside a title attribute.
            String B1_1 = "";
            String B1_4 = "";
            String B1_ID_Sub = "";
            StringBuilder web_out = new StringBuilder();
            web_out.Length = 0;
            int W = 0;
            String All_1 = pNX.NB_All_ID(M1_1);
            foreach (String strID in All_1.Split(','))
            {
                String B1_ID = strID.ToString();
                B1_1 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_1"].ToString();
                B1_4 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_B1_4"].ToString();
                B1_ID_Sub = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"].ToString();
                if (B1_ID_Sub == ID && B1_4 == "Y")
                {
                    W++;                    
                    web_out.Append("&nbsp;").Append(B1_1).Append("&nbsp;");
                    // W reaches 4 on every fourth name, so names A to E give A to D, a line break,
                    // then E.
                    if (W > 3)
                    {
                        web_out.Append("\n"); W = 0;
                    }
                }
            }
            return web_out.ToString();
        }


        private void D1_3()
        {

            // Sets MB_Menu and Web_Banner before the header replacements below.
            web_head();

            pNX.User_WZ(LoginName, M1_1, "3");

            // TD from the query string is the category to list.
            String B1_ID = pNX.ckw2("TD"); //当前编号
            String B1_ID2 = B1_ID; //给URL定向到上一级
            // Returns the ID fragment that D1_3A_1_SQL places inside an IN (...) clause.
            String B1_ID_Sub = pNX.NB_SubID(M1_1, B1_ID); //所有的子编号（查询片段）
            // For a category with no children the sibling list is shown instead, so B1_ID2 moves
            // to the parent when a cached parent exists.
            if (pNX.Sub_CK(M1_1,B1_ID) == "N")
            {
                if (System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"] !=null)
                {
                    B1_ID2 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"].ToString();
                }
            }

            StringBuilder web_outMsg = new StringBuilder();
            StringBuilder builer = new StringBuilder();

            Regex re0 = new Regex("<!--列表代码-->"); //读取子分类代码
            // Template "3" must hold the list marker at least twice: header, row template, footer.
            string[] e0 = re0.Split(pNX.ReadMB(M1_1, "3")); //读模板 访问频率极高

            web_outMsg.Append(e0[0].ToString()); //头部
            web_outMsg.Replace("<!--导航条模板-->", MB_Menu); //导航条模板
            web_outMsg.Replace("<!--公用代码-->", Web_Code); //公用代码
            web_outMsg.Replace("<!--总导航条-->", Web_Banner); //总导航条
            // Breadcrumb built by GetWZ from the current category.
            web_outMsg.Replace("<!--当前位置-->", GetWZ(B1_ID)); //标签位置及链接
            web_outMsg.Replace("<!--子类名称-->", D1_2_Sub(M1_1,B1_ID2,1));
            // D1_3A may write the pager straight to Response while running, so that markup lands
            // in the response before web_outMsg is written below.
            web_outMsg.Append(D1_3A(e0[1].ToString(), B1_ID_Sub)); //中心
            web_outMsg.Append(e0[2].ToString()); //尾部

            Response.Write(web_outMsg);

            web_end();
        }



        private String D1_3A(String HTM, String B1_ID_Sub)
        {
            String task = ""; //首页用的
            // Only "0" reads rows; "1", or any other value, leaves the center of the page empty.
            switch (pNX.SelSQL())
            {
                case "0": task = D1_3A_1_SQL(HTM, B1_ID_Sub); break; //SQL方式读取数据库  
                case "1": ; break; //缓存方式不读取数据
            }
            return task;
        }
        //SQL 方式读取数据 task=0
        private String D1_3A_1_SQL(String HTM, String B1_ID_Sub)
        {
            // Fills HTM once per row of one 12-row page of downloads and returns the rows joined;
            // as a side step it writes the pager markup straight to Response.
            StringBuilder out1 = new StringBuilder();
            StringBuilder out2 = new StringBuilder();
            int iClassNo = 0;
            // Pager links carry the current category so moving between pages keeps the list.
            String PageNameNB = "D1_3&TD=" + pNX.ckw2("TD");

            String D1_2, D1_1, D1_3, D1_5, D1_14, D1_13, D1_15;

            int a1, z1, x, c, C, v, b;
            int iPageNo; //当前页数
            int h = 0;
            int pagecount;

            // Any fragment with characters other than digits, commas and spaces is replaced by
            // "0", which gives IN(0).
            if (B1_ID_Sub == null || !Regex.IsMatch(B1_ID_Sub, "^[0-9, ]+$"))
            {
                B1_ID_Sub = "0";
            }

            pagecount = Convert.ToInt32(pNX.GetSqlMax("select count(*) as c from P_QZ_D1 where B1_ID in(" + B1_ID_Sub + ")"));
            
            String asql = " * from P_QZ_D1 where B1_ID in(" + B1_ID_Sub + ") order by D1_ID DESC";
            String sqlc = "select count(*) as c from P_QZ_D1 where B1_ID in(" + B1_ID_Sub + ")";

            // NextPage is a zero-based page index; NextPage8, when present, overrides it as a
            // one-based number, so "3" becomes index 2. A non-numeric value makes Convert.ToInt32
            // throw.
            string SS1 = pNX.ck("NextPage");
            string SS2 = pNX.ck("NextPage8");
            if (SS1 != "")
            {
                C = Convert.ToInt32(SS1);
            }
            else
            {
                C = 0;
            }
            if (SS2 != "")
            {
                C = Convert.ToInt32(SS2) - 1;
            }

            int rCount = 12;
            // x = 每页个数
            // pagecount = 总数
            // C = 当前页数
            if ((C * 12) >= pagecount)
            {
                C = pagecount / 12;
            }

            if (C >= 0)
            {
                // z1 is one past the last row of the page and a1 its first row; C = 2 gives z1 =
                // 36 and a1 = 24.
                z1 = (C + 1) * 12;
            }
            else
            {
                z1 = 12;
            }
            a1 = z1 - 12;
            // x is the number of rows left from a1; with 30 rows and a1 = 24 it is 6, so z1
            // becomes 30 and rows 25 to 30 are shown.
            x = pagecount - a1;

            // Integer division, so 30 rows give 2.
            iPageNo = pagecount / 12;
            if ((iPageNo.ToString()).IndexOf(".") > 0)
            {
                iPageNo = iPageNo + 1;
            }
            if (x > 12)
            {
                x = 12;
            }

            if (x <= 12)
            {
                z1 = a1 + x;
            }
            // PageEnd=Y jumps to the last 12 rows: with 30 rows, a1 = 18 and z1 = 30. With fewer
            // than 12 rows, a1 goes negative and the skip loop below does nothing.
            if (pNX.ck("PageEnd") == "Y")
            {
                z1 = pagecount; a1 = z1 - rCount; C = iPageNo;
            }

            // Keeps the TOP value at least 1, which matters when the count is 0.
            if (z1 < 1)
            {
                z1 = 1;
            }


            // Fetches the first z1 rows, newest D1_ID first; the page is then cut out on the
            // client side by skipping a1 rows.
            string selectStr = "select top " + Convert.ToString(z1) + " " + asql;


            SqlConnection myconn = new SqlConnection(pNX.MySQL());
            myconn.Open();
            SqlCommand accessCommand = new SqlCommand(selectStr, myconn);
            SqlDataReader accessDataReader = accessCommand.ExecuteReader();

            // Advances past the rows of earlier pages.
            for (b = 0; b < a1; b++)
            {
                accessDataReader.Read();
            }


            for (v = a1; v < z1; v++)
            {
                // Stops adding output once the reader runs out of rows.
                if (accessDataReader.Read())
                {

             
                    string D1_0 = accessDataReader["D1_ID"].ToString(); //下载编号
                    string D1_1_UID = accessDataReader["U1_1"].ToString(); //发布者UID
                    D1_1 = accessDataReader["D1_1"].ToString(); //名称
                    D1_2 = accessDataReader["D1_2"].ToString(); //版本编号
                    D1_3 = accessDataReader["D1_3"].ToString(); //大小
                    string D1_4 = accessDataReader["D1_4"].ToString(); //语言
                    D1_5 = accessDataReader["D1_5"].ToString(); //价格
                    string D1_6 = accessDataReader["D1_6"].ToString(); //发布时间
                    string D1_7 = accessDataReader["D1_7"].ToString(); //最后更新时间
                    string D1_8 = accessDataReader["D1_8"].ToString(); //提交时间
                    string D1_9 = accessDataReader["D1_9"].ToString(); //下载量
                    string D1_10 = accessDataReader["D1_10"].ToString(); //浏览量
                    string D1_11 = accessDataReader["D1_11"].ToString(); //留念量
                    string D1_12 = accessDataReader["D1_12"].ToString(); //评分
                    D1_13 = accessDataReader["D1_13"].ToString(); //所在平台编号
                    D1_14 = accessDataReader["D1_14"].ToString(); //下载地址
                    D1_15 = accessDataReader["D1_15"].ToString(); //简介
                    string D1_16 = accessDataReader["D1_16"].ToString(); //状态
                    string D1_17 = accessDataReader["D1_17"].ToString(); //简介长度
                    string D1_18 = accessDataReader["D1_18"].ToString(); //隐藏下载地址状态
                    string D1_19 = accessDataReader["D1_19"].ToString(); //附加说明

                    iClassNo++;
                    
                    out1.Append(HTM);
                    // iClassNo counts 1, 2, then resets to 0, so rows alternate between CSS
                    // numbers 1 and 2.
                    out1.Replace("<!--CSS编号-->", iClassNo.ToString());

                    // Only the name and the summary placeholders are filled from the row.
                    out1.Replace("<!--名称-->", D1_1);
                    out1.Replace("<!--简介-->", D1_15);


                    if (iClassNo > 1) { iClassNo = 0; }

                    out2.Append(out1); out1.Length = 0;

                }
            }


            // Closes the connection the reader came from once all rows are read.
            myconn.Close();

            // Written directly to the response rather than returned, with the total, page size,
            // last page number and clamped current page.
            Response.Write(pNX.PageEnd(M1_1, "6", pagecount, rCount, iPageNo, C, PageNameNB));



            return out2.ToString();
        }

        //发布下载
        private void D2_1()
        {

            // Sets MB_Menu and Web_Banner before template "4" is filled.
            web_head();

            pNX.JsCk();
            pNX.User_WZ(LoginName, M1_1, "3");

            String B1_ID = pNX.ckw2("TD"); //当前编号
            String B1_ID2 = B1_ID; //给URL定向到上一级
            // Same parent switch as in D1_3: a category with no children selects and lists its
            // parent.
            if (pNX.Sub_CK(M1_1, B1_ID) == "N")
            {
                if (System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"] !=null)
                {
                    B1_ID2 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID + "_SubID"].ToString();
                }
            }

            StringBuilder web_outMsg = new StringBuilder();
            web_outMsg.Append(pNX.ReadMB(M1_1, "4"));
            web_outMsg.Replace("<!--导航条模板-->", MB_Menu); //导航条模板
            web_outMsg.Replace("<!--公用代码-->", Web_Code); //公用代码
            web_outMsg.Replace("<!--总导航条-->", Web_Banner); //总导航条
            web_outMsg.Replace("<!--子类名称-->", D1_2_Sub(M1_1,B1_ID2,1));

            string isBook = pNX.NB_Get(M1_1, B1_ID2, "B1_1");

            // Builds the category dropdown with B1_ID2 preselected.
            web_outMsg.Replace("<!--选择分类-->", GetNB(B1_ID2));

            Response.Write(web_outMsg);

            web_end();
        }


        //提交数据库判断
        private void D2_1_1()
        {

            // Takes form posts from the submit page, inserts the download, credits the poster when
            // User_HY says yes, then redirects; it writes no page of its own.
            DateTime d;
            d = System.DateTime.Now;
            String a = d.ToString(); //当前时间 

            string B1_ID = pNX.cfw2("B1_ID"); //分类编号
            string D1_1 = pNX.cfw2("D1_1"); //名称
            string D1_2 = pNX.cfw2("D1_2"); //版本号
            string D1_3 = pNX.cfw2("D1_3"); //大小
            string D1_4 = pNX.cfw2("D1_4"); //语言
            string D1_5 = pNX.cfw2("D1_5"); //价格
            string D1_6 = pNX.cfw2("D1_6"); //发布时间
            string D1_7 = a; //最后更新时间
            string D1_8 = a; //提交时间
            string D1_9 = "0"; //下载量
            string D1_10 = "0"; //浏览量
            string D1_11 = "0"; //留念量
            string D1_12 = "0"; //评分
            string D1_13 = pNX.cfw2("D1_13"); //所在平台编号
            string D1_14 = pNX.cfw2("D1_14"); //下载地址
            // Download URL and extra notes are always cut with strLen at 250, while the summary
            // below is cut only when its strByte count passes 250.
            D1_14 = pNX.strLen(D1_14, 250); //防止URL太长解析出错
            string D1_15 = pNX.cfw2("D1_15"); //简介
            string D1_16 = "1"; //状态（1.待审；2.通过）


            // Measured before any truncation, and this value is what the insert stores in D1_17.
            int bytes = pNX.strByte(D1_15); //计算字符长度
            if (bytes > 250)
            {
                D1_15 = pNX.strLen(D1_15, 250); //防止URL太长解析出错
            }

            string D1_18 = "1"; //隐藏下载地址状态
            string D1_19 = pNX.cfw2("D1_19"); //附加说明
            D1_19 = pNX.strLen(D1_19, 250); //防止URL太长解析出错

            // An empty price is stored as 0.
            if (D1_5 == "") { D1_5 = "0"; }

            //管理员，检查发布下载权限
            if (pNX.User_Power(LoginName, "A9", "7") == "Y" || pNX.User_Power(LoginName, "A9", "6") == "Y")
            {
                D1_16 = "2";
            }


            // Text fields go through SqlStr; the two timestamps come from DateTime.ToString, so
            // their format follows the server culture.
            string sql = "insert into P_QZ_D1(B1_ID,U1_1,D1_1,D1_2,D1_3,D1_4,D1_5,D1_6,D1_7,D1_8,D1_9,D1_10,D1_11,D1_12,D1_13,D1_14,D1_15,D1_16,D1_17,D1_18,D1_19) "+
                "values('" + SqlStr(B1_ID) + "','" + SqlStr(LoginName) + "','" + SqlStr(D1_1) + "','" + SqlStr(D1_2) + "','" + SqlStr(D1_3) + "','" + SqlStr(D1_4) + "','" + SqlStr(D1_5) + "'" + ",'" + SqlStr(D1_6) + "','" + D1_7 + "','" + D1_8 + "'," + D1_9 + "," + D1_10 + "," + D1_11 + "," + D1_12 + ",'" + SqlStr(D1_13) + "','" + SqlStr(D1_14) + "','" + SqlStr(D1_15) + "','" + D1_16 + "','" + bytes + "','" + D1_18 + "','" + SqlStr(D1_19) + "')";
            pNX.WriteDB(sql);

            String D1_5_U = "0";
            // Only when User_HY returns "Y" is U1_16 raised, by 5 unless setting "10_5" holds
            // another value; User_Cache then runs for the same login name.
            if (pNX.User_HY(LoginName,"") == "Y")
            {
                D1_5_U = "5";
                string D1_5_Userm = pNX.GetSet("10_5");
                if (D1_5_Userm != "") { D1_5_U = D1_5_Userm; }
                sql = "update P_QZ_U1 set U1_16=U1_16+'" + SqlStr(D1_5_U) + "' where U1_1='" + SqlStr(LoginName) + "'";
                pNX.WriteDB(sql);
                pNX.User_Cache(LoginName);

            }
            // T carries the credited amount (0 when none), D1_16 the status and B1_ID the
            // category, all as plain query values.
            pNX.GoTo("AspxOS_Down.aspx?A=D2_1_2&T=" + D1_5_U + "&D1_16=" + D1_16 + "&B1_ID="+B1_ID);

        }

        //SQL字符串转义
        private String SqlStr(String str)
        {
            // Null becomes an empty string, and each single quote is doubled, so O'Neil becomes
            // O''Neil inside the quoted SQL literal.
            if (str == null) { return ""; }
            return str.Replace("'", "''");
        }


        //提交数据库成功
        private void D2_1_2()
        {

            web_head();

            // Query values below are HTML-encoded before they go into the template.
            pNX.JsCo();
            string T, T2 = "";
            T = pNX.ckw2("T");

            string a = pNX.ckw2("B1_ID");

            string D1_16 = pNX.ckw2("D1_16");
            // Only status "1" gets the pending text; approved rows leave the placeholder empty.
            switch (D1_16)
            {
                case "1": T2 = "待审"; break;
            }

            int U1_16 = 0;
            int U1_16a = 0;
            int U1_16b = 0;
            int U1_16c = 0;
            // MyU fills the four counters by ref; only U1_16, the second ref argument, is shown on
            // the page.
            pNX.MyU(LoginName, ref U1_16a, ref U1_16, ref U1_16b, ref U1_16c);

            StringBuilder web_outMsg = new StringBuilder();
            web_outMsg.Append(pNX.ReadMB(M1_1, "5"));

            web_outMsg.Replace("<!--可用分变动-->", HttpUtility.HtmlEncode(T));
            web_outMsg.Replace("<!--可用分-->", U1_16.ToString());
            web_outMsg.Replace("<!--审核信息-->", T2);
            web_outMsg.Replace("<!--分类编号-->", HttpUtility.HtmlEncode(a));

            web_outMsg.Replace("<!--导航条模板-->", MB_Menu); //导航条模板
            web_outMsg.Replace("<!--公用代码-->", Web_Code); //公用代码
            web_outMsg.Replace("<!--总导航条-->", Web_Banner); //总导航条

            Response.Write(web_outMsg);

            web_end();
        }



        /// <summary>
        /// Builds the option list for the category select: each visible top-level category followed
        /// by its nested children from GetNB_Sub, with the option matching B1_ID marked selected.
        /// </summary>
        private String GetNB(String B1_ID)
        {

            String B1_ID_0, B1_1, B1_4, B1_ID_Sub, D1_13A;
            StringBuilder web_out = new StringBuilder();

            String All_1 = pNX.NB_All_ID(M1_1);
            foreach (String strID in All_1.Split(','))
            {
                B1_ID_0 = strID.ToString();

                if (System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_B1_1"] != null)
                {
                    B1_1 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_B1_1"].ToString();
                    B1_4 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_B1_4"].ToString();
                    B1_ID_Sub = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_SubID"].ToString();
                }
                else
                {
                    // IDs without cached entries get blanks, so the check below never matches
                    // them.
                    B1_1 = ""; B1_4 = ""; B1_ID_Sub = "";
                }
                if (B1_ID_Sub == "0" && B1_4 == "Y")
                {
                    D1_13A = "";
                    if (B1_ID == B1_ID_0)
                    {
                        D1_13A = " selected ";
                    }
                    web_out.Append("<option value='").Append(B1_ID_0).Append("'").Append(D1_13A).Append(">").Append(B1_1);

                    web_out.Append(GetNB_Sub(B1_ID, B1_ID_0, 0));
                }
            }
            return web_out.ToString();
        }

        /// <summary>
        /// Emits options for the visible children of ID and recurses into each child, indenting by
        /// one pair of non-breaking spaces per level before the "├" marker: depth 1 gets one pair,
        /// depth 2 two.
        /// </summary>
        private String GetNB_Sub(String B1_ID, String ID, int W)
        {
            String B1_ID_0, B1_1, B1_4, B1_ID_Sub, D1_13A;
            StringBuilder web_out = new StringBuilder();

            String All_1 = pNX.NB_All_ID(M1_1);
            // Incremented before the loop so children sit one level deeper than their parent.
            W++;

            foreach (String strID in All_1.Split(','))
            {
                B1_ID_0 = strID.ToString();
                if (System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_B1_1"] != null)
                {
                    B1_1 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_B1_1"].ToString();
                    B1_4 = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_B1_4"].ToString();
                    B1_ID_Sub = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_0 + "_SubID"].ToString();
                }
                else
                {
                    B1_1 = ""; B1_4 = ""; B1_ID_Sub = "";
                }
                if (B1_ID_Sub == ID && B1_4 == "Y")
                {
                    D1_13A = "";
                    if (B1_ID == B1_ID_0)
                    {
                        D1_13A = " selected ";
                    }
                    web_out.Append("<option value='").Append(B1_ID_0).Append("'").Append(D1_13A).Append(">");
                    for (int d = 0; d < W; d++)
                    {
                        web_out.Append("&nbsp;&nbsp;");
                    }
                    web_out.Append("├");
                    web_out.Append(B1_1);

                    // Recursion follows the SubID links, so those links must form a tree; a cycle
                    // would recurse until the stack overflows. Each level rescans the full ID
                    // list.
                    web_out.Append(GetNB_Sub(B1_ID, B1_ID_0, W));
                }
            }

            return web_out.ToString();
        }

        /// <summary>
        /// Walks up the SubID chain from B1_ID to build breadcrumb links and stops at parent "0" or
        /// at an ID with no cached entry. For category 5 with parent 3, whose parent 1 has parent
        /// "0", the result is " &gt;&gt;&gt; link 3 &gt;&gt;&gt; link 5"; the top-level ancestor
        /// gets no link.
        /// </summary>
        private String GetWZ(String B1_ID)
        {
            // An empty ID becomes "0", so the loop does not run and the result is empty.
            if (B1_ID == "") { B1_ID = "0"; }

            String B1_ID_0 = B1_ID, B1_ID_T = B1_ID, B1_ID_1;
            String B1_1 = "";

            StringBuilder web_out = new StringBuilder();
            StringBuilder web_out2 = new StringBuilder();

            while (B1_ID_T != "0")
            {
                if (System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_T + "_SubID"] != null)
                {
                    // Remembers the node being linked before B1_ID_0 moves up to its parent.
                    B1_ID_1 = B1_ID_0;
                    B1_ID_T = System.Web.HttpContext.Current.Application["NB_Read_" + B1_ID_T + "_SubID"].ToString();
                    if (B1_ID_T != "0")
                    {
                        B1_1 = pNX.NB_Get(M1_1, B1_ID_0, "B1_1");
                        B1_ID_0 = B1_ID_T;
                        // The earlier links are moved into web_out2 and appended after the new
                        // link, so ancestors come before descendants.
                        web_out2.Append(web_out); web_out.Length = 0;
                        web_out.Append(" >>> <a class=wz href=AspxOS_Down.aspx?A=D1_3&TD=").Append(B1_ID_1).Append(">").Append(B1_1).Append("</a>").Append(web_out2);
                    }
                }
                else
                {
                    break;
                }
            }

            return web_out.ToString();
        }


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so Page_Load is attached before the base page raises
			// Load.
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

        /// <summary>
        /// Produces a time-based value passed to IsReg and JieMi in Page_Load. It joins year,
        /// month, day, hour and minute without zero padding, so its length varies, then encodes it
        /// in two passes.
        /// </summary>
        private String evvitor()
        {
            String U1_19 = "";

            int A = 3; //加码
            int X = 30; //加码

            DateTime dt;

            dt = System.DateTime.Now; //当前时间
            U1_19 = dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString() + dt.Hour.ToString() + dt.Minute.ToString();

            String str;
            str = U1_19;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                // Adding an int to a char yields an int, so each character is written as its
                // number plus A plus its index; '1' (code 49) at index 0 becomes 52.
                sb.Append((str[i] + A + i)).Append("-");
            }
            str = sb.ToString().TrimEnd('-');
            sb.Length = 0;
            for (int i = 0; i < str.Length; i++)
            {
                // The second pass works on the characters of the first result, including the
                // dashes, adding X plus the index.
                sb.Append((str[i] + X + i)).Append("-");
            }

            return sb.ToString().TrimEnd('-');
        }
	}
}
