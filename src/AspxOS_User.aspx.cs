/*
 * Serves the member area of the site from one page class. Page_Load reads the action value from
 * pnx.ck("A") and runs exactly one handler; an unknown or missing value falls back to the login
 * form D1_1_4. Page handlers load a template through pnx.ReadMB with the module code in M1_1, fill
 * its <!--...--> slots with StringBuilder.Replace, and write the result between web_head and
 * web_end. List pages split the template at a marker and page through rows with a TOP query read
 * by a forward-only reader, in a SqlClient or an OleDb version chosen by pnx.SelSQL(). Action
 * handlers read posted values, run SQL through pnx and pass the next URL to pnx.GoTo; shared state
 * sits in fields set by Page_Load and web_head, in Session entries keyed by login name, and in
 * Application entries for online users and ranking lists.
 */
namespace AspxOS_EvviTor
{
    using AspxOS_Tools;
    using System;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// One instance handles one request, entering through Page_Load, which InitializeComponent
    /// attaches to Load. The fields below carry values from Page_Load and web_head to whichever
    /// handler the request selects, so a handler can rely on them only after those two have run.
    /// </summary>
    public class AspxOS_User : System.Web.UI.Page
    {
        //定义开始时间
        DateTime BeginTime;
        //定义公用类
        pnx pnx = new pnx();

        //产品编号
        string AspxOS_NO;
        //产品名称
        string AspxOS_Name;
        //产品版本
        string AspxOS_Ver;
        //是否共享
        string AspxOS_Chg;
        //是否已经注册
        string AspxOS_Reg;
        /// <summary>
        /// Module code, set to "U" in Page_Load and passed to every pnx.ReadMB, pnx.User_WZ and
        /// pnx.PageEnd call in this page, so all templates and pager output here come from the same
        /// module.
        /// </summary>
        string M1_1;
        /// <summary>
        /// Filled by web_head from template "02" and put into the &lt;!--导航条模板--&gt; slot by the
        /// handlers. A handler must call web_head before that Replace; until then the field is
        /// null, and StringBuilder.Replace with a null value simply removes the slot.
        /// </summary>
        string MB_Menu;
        /// <summary>
        /// Set once in Page_Load from pnx.JieMi over pnx.GCK("p1"). Every handler uses it as the
        /// current account: in SQL conditions, in scripts written to the page and in Session keys.
        /// </summary>
        string LoginName;
        /// <summary>
        /// Value of setting "9_33", read in Page_Load and filled into the &lt;!--公用代码--&gt; slot of
        /// each page template.
        /// </summary>
        string Web_Code;
        /// <summary>
        /// Value of setting "8", set by web_head and filled into the &lt;!--总导航条--&gt; slot.
        /// </summary>
        string Web_Banner;


        /// <summary>
        /// Filled by reference in pnx.IsReg. D1_1_2 compares the user count against it, but only
        /// when AspxOS_Reg is "N".
        /// </summary>
        int AspxOS_Max;

        /// <summary>
        /// Prepares the shared fields and then runs one handler. The order matters: pnx.IsReg fills
        /// the name, version, maximum and registration fields by reference before any handler or
        /// web_end reads them, and LoginName must be known before pnx.User_Login_CK and the
        /// handlers use it.
        /// </summary>
        private void Page_Load(System.Object sender, System.EventArgs e)
        {
            BeginTime = DateTime.Now;
            M1_1 = "U";
            // The product number goes into pnx.IsReg, which fills the ref fields. AspxOS_Chg is
            // not touched by IsReg and reaches pnx.End unchanged through web_end.
            AspxOS_NO = "1";
            AspxOS_Chg = "1";
            // These three locals only receive ref outputs of pnx.IsReg; nothing else in this page
            // reads them.
            string AspxOS_Doc = "";
            string AspxOS_Code = "";
            string AspxOS_Prn = "";
            pnx.IsReg(evvitor(), AspxOS_NO, ref AspxOS_Name, ref AspxOS_Ver, ref AspxOS_Max, ref AspxOS_Reg, ref AspxOS_Doc, ref AspxOS_Code, ref AspxOS_Prn);
            // Computed once per request. The handlers use the field and do not decrypt again; only
            // D1_3_2 calls pnx.JieMi itself, on a different value.
            LoginName = pnx.JieMi(evvitor(), pnx.GCK("p1"), pnx.GetKey());
            Web_Code = pnx.GetSet("9_33");
            pnx.User_Login_CK(LoginName);
            // The value chosen here selects the handler, and each case calls exactly one method
            // and breaks.
            string A = pnx.ck("A");
            // Any value not listed below, the empty string included, reaches the default branch
            // and shows the login form D1_1_4.
            switch (A)
            {
                case "GetEmail":
                    GetEmail();
                    break;

                case "LookUser":
                    LookUser();
                    break;

                // LookOnline and LookOnline_Reg both list registered users; only LookOnline_Guest
                // switches LookOnline to the guest list.
                case "LookOnline":
                    LookOnline("Reg");
                    break;

                case "LookOnline_Reg":
                    LookOnline("Reg");
                    break;

                case "LookOnline_Guest":
                    LookOnline("Guest");
                    break;

                case "D2_1":
                    D2_1();
                    break;

                case "D2_2":
                    D2_2();
                    break;

                case "D1_1":
                    D1_1();
                    break;

                case "D1_1_1":
                    D1_1_1();
                    break;

                case "D1_1_2":
                    D1_1_2();
                    break;

                case "D1_1_3":
                    D1_1_3();
                    break;

                case "D1_1_4":
                    D1_1_4();
                    break;

                case "D1_1_5":
                    D1_1_5();
                    break;

                case "D1_1_6":
                    D1_1_6();
                    break;

                case "D1_1_7":
                    D1_1_7();
                    break;

                case "D1_2":
                    D1_2();
                    break;

                case "D1_2_1":
                    D1_2_1();
                    break;

                case "D1_3":
                    D1_3();
                    break;

                case "D1_3_1":
                    D1_3_1();
                    break;

                case "D1_3_2":
                    D1_3_2();
                    break;

                case "D1_3_3":
                    D1_3_3();
                    break;

                case "D1_3_4":
                    D1_3_4();
                    break;

                case "D1_4":
                    D1_4();
                    break;

                case "D1_4_1":
                    D1_4_1();
                    break;

                case "D1_4_2":
                    D1_4_2();
                    break;

                case "D1_4_3":
                    D1_4_3();
                    break;

                case "D1_4_4":
                    D1_4_4();
                    break;

                case "D1_4_6":
                    D1_4_6();
                    break;

                case "D1_4_7":
                    D1_4_7();
                    break;

                case "D1_4_8":
                    D1_4_8();
                    break;

                case "D1_5":
                    D1_5();
                    break;

                case "D1_5_1":
                    D1_5_1();
                    break;

                case "D1_5_2":
                    D1_5_2();
                    break;

                case "D1_5_3":
                    D1_5_3();
                    break;

                case "D1_5_4":
                    D1_5_4();
                    break;

                case "D1_5_5":
                    D1_5_5();
                    break;

                case "D1_5_6":
                    D1_5_6();
                    break;

                case "D1_6":
                    D1_6();
                    break;

                case "D1_6_1":
                    D1_6_1();
                    break;

                case "D1_6_3":
                    D1_6_3();
                    break;

                case "D1_6_4":
                    D1_6_4();
                    break;

                case "D1_6_5":
                    D1_6_5();
                    break;

                case "D1_7":
                    D1_7();
                    break;

                case "D1_7_1":
                    D1_7_1();
                    break;

                case "D1_7_2":
                    D1_7_2();
                    break;

                case "D1_7_3":
                    D1_7_3();
                    break;

                case "D1_7_4":
                    D1_7_4();
                    break;

                case "D1_7_5":
                    D1_7_5();
                    break;

                case "D1_8":
                    D1_8();
                    break;

                default:
                    D1_1_4();
                    break;
            }
        }

        /// <summary>
        /// Writes the common page head. It must run before a handler's template replacements,
        /// because this is where MB_Menu and Web_Banner get their values for the request.
        /// </summary>
        private void web_head()
        {
            //导入通用头文件
            //网页头部
            MB_Menu = pnx.ReadMB(M1_1, "02");
            Response.Write(pnx.Title());
            Web_Banner = pnx.GetSet("8");
            // The page title is the text of setting "0".
            Response.Write("<title>" + pnx.GetSet("0") + "</title>");

            // Publishes GoToBack and LoginName as global script variables, so client script in the
            // templates can read the return page and the current account.
            Response.Write("<script>GoToBack='aspxos_user.aspx'</script>");
            Response.Write("<script>LoginName='" + LoginName + "'</script>");
        }

        /// <summary>
        /// Writes the common page tail through pnx.End, using the request start time and the
        /// product fields IsReg filled, so it belongs at the end of each page handler.
        /// </summary>
        private void web_end()
        {
            //导入通用尾文件
            //网页尾部
            pnx.End(BeginTime, AspxOS_Name, AspxOS_Ver, AspxOS_Chg, AspxOS_Reg);
        }

        //只保留数字和逗号，用于拼入SQL的编号
        private string SqlIDs(string Value)
        {
            // Keeps only the characters 0 to 9 and the comma, in their original order, so "12,
            // 5;x" becomes "12,5". Null, or a value with none of those characters, gives "", and
            // callers test for "" to skip their SQL. Spaces, minus signs, quotes and every other
            // character are dropped, so the result can stand unquoted in an IN list or after "=".
            StringBuilder Out = new StringBuilder();
            if (Value != null)
            {
                foreach (char C in Value)
                {
                    if ((C >= '0' && C <= '9') || C == ',')
                    {
                        Out.Append(C);
                    }
                }
            }
            return Out.ToString();
        }

        //单引号成对转义，用于拼入SQL的文本
        private string SqlStr(string Value)
        {
            // Null comes back as "" so callers can concatenate without a check. Otherwise each
            // single quote is doubled, so it's becomes it''s and stays inside the surrounding
            // '...' literal.
            if (Value == null)
            {
                return "";
            }
            return Value.Replace("'", "''");
        }

        //专栏
        private void D1_1()
        {
            // Shows template "1" of the module with only the three common slots filled. web_head
            // runs first, so MB_Menu and Web_Banner are set before the Replace calls.
            web_head();
            // Each page handler passes pnx.User_WZ the same template number it gives pnx.ReadMB
            // for its main template. D1_7_4 is the only page handler that leaves this call out.
            pnx.User_WZ(LoginName, M1_1, "1");
            StringBuilder A = new StringBuilder();
            A.Append(pnx.ReadMB(M1_1, "1"));
            //替换导航条模板
            A.Replace("<!--导航条模板-->", MB_Menu);
            //替换总导航条
            A.Replace("<!--总导航条-->", Web_Banner);
            //替换公用代码
            A.Replace("<!--公用代码-->", Web_Code);
            // Response.Write receives the StringBuilder itself, so the text its ToString returns
            // is written.
            Response.Write(A);
            web_end();
        }

        private void D1_1_1()
        {
            // Registration page. It shows template "2" with the client-side check ck(), or
            // template "2A" with no check when pnx.IsIN reports the current hour inside setting
            // "1".
            web_head();
            pnx.User_WZ(LoginName, M1_1, "2");
            pnx.JsCk();
            StringBuilder A = new StringBuilder();
            StringBuilder B = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "2"));
            B.Append(pnx.ReadMB(M1_1, "2A"));

            // A zero-size frame named temp loading temp.aspx is written before either template, so
            // it exists on both branches and takes no room on the page.
            Response.Write("<iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=0 height=0 frameborder=0></iframe>");

            string SysTime;
            string TimeSize;
            // The server hour as unpadded text, such as "9" or "21". pnx.IsIN checks this text
            // against the text of setting "1".
            SysTime = System.DateTime.Now.Hour.ToString();
            TimeSize = pnx.GetSet("1");
            if (pnx.IsIN(SysTime, TimeSize) == "Y")
            {
                // On this branch the raw setting text also fills <!--时间范围-->, and no ck() script
                // is written.
                Response.Write(B
                    .Replace("<!--时间范围-->", TimeSize)
                    //替换导航条模板
                    .Replace("<!--导航条模板-->", MB_Menu)
                    //替换总导航条
                    .Replace("<!--总导航条-->", Web_Banner)
                    //替换公用代码
                    .Replace("<!--公用代码-->", Web_Code)
                    );
            }
            else
            {
                Response.Write(A
                    //替换导航条模板
                    .Replace("<!--导航条模板-->", MB_Menu)
                    //替换总导航条
                    .Replace("<!--总导航条-->", Web_Banner)
                    //替换公用代码
                    .Replace("<!--公用代码-->", Web_Code)
                    );
                // ck() rejects the form unless the login name passes CkTxt2 and CkTxt and has at
                // least 3 characters by GetLen, the password has at least 4, both password fields
                // match, and the email passes CkTxt2 and CkEmail. Each failure selects the field
                // concerned and returns false.
                Response.Write("<script>function ck()");
                Response.Write("{");
                Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
                Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
                Response.Write("if(GetLen(document.L.LoginName.value)<3){document.L.LoginName.select(); alert('登陆帐号太短，最少要3个字以上');return false;}");
                Response.Write("if(CkTxt2(document.L.LoginPwd.value,'登陆密码')==0) {document.L.LoginPwd.select(); return false;}");
                Response.Write("if(GetLen(document.L.LoginPwd.value)<4){document.L.LoginPwd.select(); alert('登陆密码太短，最少要4个字以上');return false;}");
                Response.Write("if(CkTxt2(document.L.LoginPwd2.value,'确认登陆密码')==0) {document.L.LoginPwd2.select(); return false;}");
                Response.Write("if(document.L.LoginPwd.value!=document.L.LoginPwd2.value){document.L.LoginPwd2.select(); alert('两次输入密码不相同');return false;}");
                //写js，检查邮件地址是否符合规则
                Response.Write("if(CkTxt2(document.L.EMail.value,'电子邮箱地址')==0){document.L.EMail.select(); return false;}");
                Response.Write("if(CkEmail(document.L.EMail.value,'电子邮箱地址')==0){document.L.EMail.select(); return false;}");
                Response.Write("}</script>");
            }
            // The session id is stored under Temp_ID on both branches, after the page body has
            // been written.
            Session["Temp_ID"] = Session.SessionID;

            web_end();
        }

        private void D1_1_2()
        {
            // Handles the posted registration form. It answers with one <script> block and ends
            // the response itself, without web_head or web_end.
            pnx.IsReg(evvitor());
            //注册功能
            string GoBack;
            // The return URL defaults to AspxOS_User.aspx?A=D1_1_3 when pnx.ckw yields "".
            GoBack = pnx.ckw("pnx.GoToBack");
            if (GoBack == "")
            {
                GoBack = "AspxOS_User.aspx?A=D1_1_3";
            }

            int LastNum;
            LastNum = 0;
            string SQL;
            // When AspxOS_Reg is "N", the row count of P_QZ_U1 is compared with AspxOS_Max using
            // >. With a maximum of 100, registration still goes ahead at 100 users and is refused
            // at 101. A refusal writes an alert and a top-window navigation script and stops the
            // request with Response.End, so pnx.User_Reg is never reached.
            if (AspxOS_Reg == "N")
            {
                SQL = "select count(U1_ID) as c from P_QZ_U1";
                LastNum = Convert.ToInt32(pnx.GetMaxDB(SQL));
                if (LastNum > AspxOS_Max)
                {
                    //如果大于最大值了，提示购买正式版
                    Response.Write("<script>alert('对不起！免费版最大用户数为" + AspxOS_Max + "，现总数已超过最大值。\\n\\n请购买正式版，作者联系地址：http://www.vendor.example')</script>");
                    //跳转到首页
                    Response.Write("<script>window.top.location.href='http://www.vendor.example';</script>");
                    Response.End();
                }
            }
            // Opens the script that each outcome below writes into. The matching </script> and
            // Response.End come after the switch, so every path ends the request here.
            Response.Write("<script>");

            string UpReg;
            // pnx.User_Reg returns a code naming the rejected field, or "Y" on success. A code not
            // handled below leaves the script empty, and the browser sees no message.
            UpReg = pnx.User_Reg(evvitor());
            switch (UpReg)
            {
                case "LoginName":
                    Response.Write("alert('注册失败！登陆帐号属于系统保护帐号，不接受外部注册！');");
                    // These scripts reach into parent.document, and the success branch into
                    // window.top, so the response only works when it is loaded inside a frame of
                    // the page that holds form L.
                    Response.Write("parent.document.all.L.LoginName.select();");
                    break;

                case "CName2":
                    Response.Write("alert('注册失败！手机号中含有系统禁用词！');");
                    Response.Write("parent.document.all.L.CName.select();");
                    break;

                case "Email":
                    Response.Write("alert('注册失败！Email已经有人使用了！');");
                    Response.Write("parent.document.all.L.EMail.select();");
                    break;

                case "CName3":
                    Response.Write("alert('注册失败！手机号已经有人使用了！');");
                    Response.Write("parent.document.all.L.CName.select();");
                    break;

                case "LoginName2":
                    Response.Write("alert('注册失败！登陆帐号已经有人使用了！');");
                    Response.Write("parent.document.all.L.LoginName.select();");
                    break;

                case "Y":
                    // On success the posted login name is passed through pnx.GL_Login, as other
                    // handlers do with login names, and handed to pnx.Write_NewDB with "0".
                    // pnx.Write_MaxDB then gets "H0" and "1".
                    string LoginName_T = pnx.GL_Login(pnx.cf("LoginName"));
                    pnx.Write_NewDB("0", LoginName_T);
                    pnx.Write_MaxDB("H0", "1");
                    //删除在线缓存
                    Application["OnLineTime"] = null;
                    Application["NewUser"] = null;
                    Application["MaxUser"] = null;
                    Response.Write("alert('恭喜你！注册成功！');");
                    // Moves the whole window to GoBack, not just the frame the script runs in.
                    Response.Write("window.top.location.href='" + GoBack + "';");
                    break;
            }
            Response.Write("</script>");
            Response.End();
        }

        private void D1_1_3()
        {
            // Member information page. It reads the visitor's P_QZ_U1 row, works out the level and
            // the points that can be moved from the pool, and fills template "4". The transfer
            // button appears only once a full day has passed since the last transfer.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "4");
            StringBuilder A = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "4"));

            //最后更新时间
            DateTime OD;
            string Time;
            DateTime NOW;
            int AddNum;
            int HotNum;
            int HNum;
            string GetNum;
            // Every slot starts as "", so it holds "" rather than null unless pnx.GetDB2 writes
            // it. The ToString and Replace calls below depend on this.
            string[] FirstC = new string[32];
            int F;
            NOW = DateTime.Now;
            for (F = 0; F < 32; F++)
            {
                FirstC[F] = "";
            }

            pnx.JieMi(evvitor(), pnx.JieMi(evvitor(), pnx.GCK("pnx.p2"), pnx.GetKey()), pnx.GetKey());
            // This handler and D1_1_7 send the visitor away only when pnx.User_HY returns "N". The
            // other member handlers do so for any result other than "Y".
            if (pnx.User_HY(LoginName, "") == "N")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string SQL;
            // The row is found by U1_1, the column matched against the login name throughout this
            // page.
            SQL = "select * from P_QZ_U1 where U1_1='" + LoginName + "'";

            // The column list names U1_ID first and then U1_1 to U1_31: 32 names for the 32 slots.
            // The code below therefore reads FirstC[n] as column U1_n and FirstC[0] as U1_ID.
            pnx.GetDB2(SQL, "U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31", ref FirstC);

            string Face;
            // The face markup is built by pnx.User_Face from U1_10, U1_20, U1_21 and U1_22.
            Face = pnx.User_Face(FirstC[10].ToString(), FirstC[20].ToString(), FirstC[21].ToString(), FirstC[22].ToString());
            int Lev = 0;
            int U1_16 = 0;
            int NextLev = 0;
            // pnx.User_Lev takes six columns and returns the level. It also sets the local U1_16
            // and NextLev by reference, and these fill the 等级分 and 升级级分 slots.
            Lev = pnx.User_Lev(FirstC[14].ToString(), FirstC[15].ToString(), FirstC[17].ToString(), FirstC[18].ToString(), FirstC[19].ToString(), FirstC[24].ToString(), ref U1_16, ref NextLev);

            // U1_25 holds the time of the last transfer. When it is empty, the time is taken as
            // exactly one day ago, which makes AddNum 0 below and shows the button at once.
            Time = FirstC[25].ToString();
            if (Time == "")
            {
                Time = NOW.AddDays(-1).ToString();
            }
            HotNum = Convert.ToInt32(FirstC[26].ToString());
            OD = Convert.ToDateTime(Time);
            // AddNum is the number of minutes left until a full day of 1440 minutes has passed. A
            // last transfer 600 minutes ago gives 1440 - 600 = 840, and one 2000 minutes ago gives
            // -560.
            AddNum = (int)NOW.Subtract(OD).TotalMinutes; //分钟
            AddNum = 1440 - AddNum; //计算一天时间
            // GetNum defaults to "2" and is replaced by setting "9_8" when that setting is
            // non-empty.
            GetNum = "2";
            if (pnx.GetSet("9_8") != "")
            {
                GetNum = pnx.GetSet("9_8");
            }
            // This is integer arithmetic: U1_19 times |GetNum| / 2, plus 100 per level. With U1_19
            // = 50, GetNum "2" and level 3, the result is 50 * 1 + 300 = 350. With GetNum "1" the
            // first term is 0, because 1 / 2 is 0. The result is capped at the pool U1_26, so a
            // pool of 200 gives 200.
            HNum = (Convert.ToInt32(FirstC[19].ToString()) * (Math.Abs(Convert.ToInt32(GetNum)) / 2)) + (100 * Lev);
            if (HNum > HotNum)
            {
                HNum = HotNum;
            }

            // The common slots are filled first and the row's columns after. A column value that
            // happens to contain a later slot marker would itself be replaced by that later value.
            A
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            A.Replace("<!--帐号-->", FirstC[1]);
            A.Replace("<!--手机-->", FirstC[2]);
            // In the gender column, "1" is shown as 男 and "2" as 女; any other value appears
            // unchanged.
            A.Replace("<!--性别-->", FirstC[9].ToString().Replace("1", "男").Replace("2", "女"));
            A.Replace("<!--邮箱-->", FirstC[5]);
            A.Replace("<!--注册时间-->", FirstC[4]);
            A.Replace("<!--上次活动时间-->", FirstC[6]);
            A.Replace("<!--上次登陆IP-->", FirstC[7]);
            // In the login mode column, "Y" becomes 隐身 and "N" becomes 普通.
            A.Replace("<!--登陆方式-->", FirstC[8].ToString().Replace("Y", "隐身").Replace("N", "普通"));
            A.Replace("<!--联络方式1-->", FirstC[12]);
            A.Replace("<!--联络方式2-->", FirstC[13]);
            A.Replace("<!--发贴总数-->", FirstC[14]);
            A.Replace("<!--精华总数-->", FirstC[15]);
            A.Replace("<!--积分-->", FirstC[16]);
            A.Replace("<!--专家分-->", FirstC[17]);
            A.Replace("<!--被删贴数-->", FirstC[18]);
            A.Replace("<!--信用值-->", FirstC[19]);
            A.Replace("<!--头像-->", Face);

            // Line breaks in the signature become <br>. CRLF is replaced before LF, so each CRLF
            // gives one <br> and not two.
            A.Replace("<!--签名-->", FirstC[11].ToString().Replace("\r\n", "<br>").Replace("\n", "<br>"));

            A.Replace("<!--在线积分-->", FirstC[24]);
            A.Replace("<!--积分池-->", FirstC[26]);
            A.Replace("<!--银砂-->", FirstC[27]);
            A.Replace("<!--金砂-->", FirstC[28]);
            A.Replace("<!--总存款-->", FirstC[29]);
            A.Replace("<!--冻结款-->", FirstC[30]);
            A.Replace("<!--累计支出-->", FirstC[31]);

            // These four slots come from pnx.User_Lev and pnx.User_LevTxt, not straight from the
            // row.
            A.Replace("<!--等级分-->", U1_16.ToString());
            A.Replace("<!--升级级分-->", NextLev.ToString());
            A.Replace("<!--等级-->", Lev.ToString());
            A.Replace("<!--等级称号-->", pnx.User_LevTxt(Lev));
            // 可转积分 shows HNum, the amount D1_1_7 would move from the pool to U1_16.
            A.Replace("<!--可转积分-->", HNum.ToString());
            // A positive AddNum shows the minutes left, such as "840分钟". Zero or less shows a
            // one-button form that posts A=D1_1_7 to this page.
            if (AddNum > 0)
            {
                GetNum = AddNum.ToString() + "分钟";
                A.Replace("<!--时间距离-->", GetNum);
            }
            else
            {
                GetNum = "<table cellspacing=0 cellpadding=0><form name=LZ method=post action='AspxOS_User.aspx'><tr><td><input type=submit value='马上转换' class=BTZH></td></tr><input type=hidden name=A value='D1_1_7'></form></table>";
                A.Replace("<!--时间距离-->", GetNum);
            }

            Response.Write(A);

            web_end();
        }

        private void LookUser()
        {
            // Profile view of the account named by the LookUser value. It uses the same template
            // "4" and the same fields as D1_1_3, but leaves the 可转积分 and 时间距离 slots unreplaced.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "4");
            StringBuilder A = new StringBuilder();

            string HY;
            // HY names the account to show, which may be someone other than LoginName.
            HY = pnx.ck("LookUser");
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            string QX;
            // pnx.User_Power, called with "A1" and "2" for the viewer, decides below whether the
            // private columns stay visible.
            QX = pnx.User_Power(LoginName, "A1", "2");
            A.Append(pnx.ReadMB(M1_1, "4"));
            string SQL;
            string[] FirstC = new string[32];
            int F;
            for (F = 0; F < 32; F++)
            {
                FirstC[F] = "";
            }

            // The requested name comes from the request, so it goes through SqlStr to double any
            // single quotes before it is placed inside the literal.
            SQL = "select * from P_QZ_U1 where U1_1='" + SqlStr(HY) + "'";

            pnx.GetDB2(SQL, "U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31", ref FirstC);
            // When the viewer lacks that permission (QX is "N") and does not own the row, the last
            // IP and the columns U1_27 to U1_31 are replaced with 隐藏 before rendering. The owner
            // and permitted viewers see the real values.
            if (QX == "N" && LoginName != FirstC[1].ToString())
            {
                FirstC[7] = "隐藏";
                FirstC[27] = "隐藏";
                FirstC[28] = "隐藏";
                FirstC[29] = "隐藏";
                FirstC[30] = "隐藏";
                FirstC[31] = "隐藏";
            }
            string Face;
            Face = pnx.User_Face(FirstC[10].ToString(), FirstC[20].ToString(), FirstC[21].ToString(), FirstC[22].ToString());
            int Lev = 0;
            int U1_16 = 0;
            int NextLev = 0;
            Lev = pnx.User_Lev(FirstC[14].ToString(), FirstC[15].ToString(), FirstC[17].ToString(), FirstC[18].ToString(), FirstC[19].ToString(), FirstC[24].ToString(), ref U1_16, ref NextLev);
            A
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            A.Replace("<!--帐号-->", FirstC[1]);
            A.Replace("<!--手机-->", FirstC[2]);
            A.Replace("<!--性别-->", FirstC[9].ToString().Replace("1", "男").Replace("2", "女"));
            A.Replace("<!--邮箱-->", FirstC[5]);
            A.Replace("<!--注册时间-->", FirstC[4]);
            A.Replace("<!--上次活动时间-->", FirstC[6]);
            A.Replace("<!--上次登陆IP-->", FirstC[7]);
            A.Replace("<!--登陆方式-->", FirstC[8].ToString().Replace("Y", "隐身").Replace("N", "普通"));
            A.Replace("<!--联络方式1-->", FirstC[12]);
            A.Replace("<!--联络方式2-->", FirstC[13]);
            A.Replace("<!--发贴总数-->", FirstC[14]);
            A.Replace("<!--精华总数-->", FirstC[15]);
            A.Replace("<!--积分-->", FirstC[16]);
            A.Replace("<!--专家分-->", FirstC[17]);
            A.Replace("<!--被删贴数-->", FirstC[18]);
            A.Replace("<!--信用值-->", FirstC[19]);
            A.Replace("<!--头像-->", Face);

            A.Replace("<!--签名-->", FirstC[11].ToString().Replace("\r\n", "<br>").Replace("\n", "<br>"));

            A.Replace("<!--在线积分-->", FirstC[24]);
            A.Replace("<!--积分池-->", FirstC[26]);
            A.Replace("<!--银砂-->", FirstC[27]);
            A.Replace("<!--金砂-->", FirstC[28]);
            A.Replace("<!--总存款-->", FirstC[29]);
            A.Replace("<!--冻结款-->", FirstC[30]);
            A.Replace("<!--累计支出-->", FirstC[31]);

            A.Replace("<!--等级分-->", U1_16.ToString());
            A.Replace("<!--升级级分-->", NextLev.ToString());
            A.Replace("<!--等级-->", Lev.ToString());
            A.Replace("<!--等级称号-->", pnx.User_LevTxt(Lev));

            Response.Write(A);

            web_end();
        }

        private void D1_1_4()
        {
            // Login form. It shows template "3" with the three common slots and a ck() script that
            // requires a login name passing CkTxt2 and CkTxt and a password passing CkTxt2.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "3");

            pnx.JsCk();
            StringBuilder A = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "3"));
            string UserIP;
            UserIP = Request.UserHostAddress;
            Response.Write(A
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code)
                );
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
            Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.LoginPwd.value,'登陆密码')==0) {document.L.LoginPwd.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");

            web_end();
        }

        private void D1_1_5()
        {
            // Processes the login post without writing a page. It signs out the account the
            // request arrived with, asks pnx.User_Login to sign in the posted one, and picks the
            // next page from the result in OK_UP.
            string SQL;
            string LoginName_T;
            string LoginPwd_T;
            string LoginPwd_T2;
            string Hidden;
            string OK_UP = "N";
            string GoBack;
            string UserIP;
            UserIP = Request.UserHostAddress;
            DateTime ThisNow;
            ThisNow = System.DateTime.Now;
            double CookTime;
            string UrlRef;
            UrlRef = pnx.GCK("pnx.UrlRef");

            LoginName_T = pnx.GL_Login(pnx.cf("LoginName"));
            LoginPwd_T = pnx.cf("LoginPwd");
            // Only the pnx.MD5 form of the password goes to pnx.User_Login. The plain text is kept
            // only for pnx.User_Login_Err on failure.
            LoginPwd_T2 = pnx.MD5(LoginPwd_T);
            Hidden = pnx.cf("Hidden");
            // The posted Cook value is converted to a double and passed on as CookTime.
            CookTime = Convert.ToDouble(pnx.cf("Cook"));
            // GoBack is the posted GoToBack value or, when that is empty, pnx.GCK("pnx.GoToBack").
            // It may still be empty, and the branches below supply their own defaults.
            GoBack = pnx.cfw("GoToBack");
            if (GoBack == "")
            {
                GoBack = pnx.GCK("pnx.GoToBack");
            }

            // pnx.User_Cache_Del and pnx.User_Login_Out run for the account the request arrived
            // with, before the new login is attempted. The order is: old account out, then new
            // account in.
            pnx.User_Cache_Del(LoginName);

            pnx.User_Login_Out(LoginName);

            // OK_UP starts as "N" and is passed by reference. "Y" is success, "A" is the case
            // reported as the same account already online, and anything else counts as a failed
            // login.
            pnx.User_Login(evvitor(), LoginName_T, LoginPwd_T2, Hidden, CookTime, UserIP, ref OK_UP);

            if (OK_UP == "Y")
            {
                // On success the row's last-activity column U1_6 and last-IP column U1_7 get the
                // current time as text and the request address. Then every P_QZ_U1_1 row for this
                // address is deleted.
                SQL = "update P_QZ_U1 set U1_6='" + ThisNow + "',U1_7='" + UserIP + "' where U1_1='" + LoginName_T + "'";
                pnx.WriteDB(SQL);

                SQL = "delete from P_QZ_U1_1 where U1_2='" + UserIP + "'";
                pnx.WriteDB(SQL);

                // With no return URL, a successful login lands on D1_1_3.
                if (GoBack == "")
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_1_3");
                }
                else
                {
                    pnx.GoTo(GoBack);
                }
            }
            else
            {
                // A failure falls back to the login form D1_1_4 when no return URL was given. The
                // "A" case keeps the account state as it is and only shows its message.
                if (GoBack == "")
                {
                    GoBack = "AspxOS_User.aspx?A=D1_1_4";
                }
                if (OK_UP == "A")
                {
                    pnx.GoTo(GoBack, "有相同的帐号在线，请等会再登陆！");
                }
                else
                {
                    // For a plain failure, the account the request arrived with is signed out once
                    // more. pnx.User_Login_Err then gets the posted name, the plain password and
                    // the address.
                    pnx.User_Login_Out(LoginName);

                    pnx.User_Login_Err(LoginName_T, LoginPwd_T, UserIP);

                    pnx.GoTo(GoBack, "登陆失败！");
                }
            }
        }

        private void D1_1_6()
        {
            // Signs out LoginName and returns to the login form; nothing is written to the page.
            pnx.User_Login_Out(LoginName);

            pnx.GoTo("AspxOS_User.aspx?A=D1_1_4");
        }

        private void D1_1_7()
        {
            // Performs the daily transfer. It recomputes AddNum and HNum from the visitor's row
            // exactly as D1_1_3 does and, once a full day has passed, moves HNum from U1_26 to
            // U1_16 and stamps U1_25. It ends by calling pnx.GoTo for D1_1_3.
            web_head();
            //最后更新时间
            string SQL;
            DateTime OD;
            string Time;
            DateTime NOW;
            NOW = DateTime.Now;
            int AddNum;
            int HotNum;
            int HNum;
            string GetNum;
            string[] FirstC = new string[32];
            int F;
            for (F = 0; F < 32; F++)
            {
                FirstC[F] = "";
            }

            pnx.JieMi(evvitor(), pnx.JieMi(evvitor(), pnx.GCK("pnx.p2"), pnx.GetKey()), pnx.GetKey());
            // A visitor for whom pnx.User_HY returns "N" is sent to D1_1_3 here, not to the login
            // form.
            if (pnx.User_HY(LoginName, "") == "N")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_3", "很抱歉！您还没有登陆。");
            }

            SQL = "select * from P_QZ_U1 where U1_1='" + LoginName + "'";

            pnx.GetDB2(SQL, "U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31", ref FirstC);
            int Lev = 0;
            int U1_16 = 0;
            int NextLev = 0;
            Lev = pnx.User_Lev(FirstC[14].ToString(), FirstC[15].ToString(), FirstC[17].ToString(), FirstC[18].ToString(), FirstC[19].ToString(), FirstC[24].ToString(), ref U1_16, ref NextLev);

            Time = FirstC[25].ToString();
            if (Time == "")
            {
                Time = NOW.AddDays(-1).ToString();
            }
            HotNum = Convert.ToInt32(FirstC[26].ToString());
            OD = Convert.ToDateTime(Time);
            AddNum = (int)NOW.Subtract(OD).TotalMinutes; //分钟
            AddNum = 1440 - AddNum; //计算一天时间
            GetNum = "2";
            if (pnx.GetSet("9_8") != "")
            {
                GetNum = pnx.GetSet("9_8");
            }
            // This uses the same formula and cap as D1_1_3, so the amount moved equals the amount
            // that page showed, as long as the row did not change in between.
            HNum = (Convert.ToInt32(FirstC[19].ToString()) * (Math.Abs(Convert.ToInt32(GetNum)) / 2)) + (100 * Lev);
            if (HNum > HotNum)
            {
                HNum = HotNum;
            }
            //判断时间是否可以领取，每天只能领取一次
            if (AddNum < 1) //24小时
            {
                //处理积分
                SQL = "update P_QZ_U1 set U1_26=U1_26-" + HNum + ",U1_16=U1_16+" + HNum + ",U1_25='" + NOW + "' where U1_ID=" + FirstC[0].ToString();
                pnx.WriteDB(SQL);
            }
            pnx.GoTo("AspxOS_User.aspx?A=D1_1_3");
        }

        private void D1_2()
        {
            // Profile edit page. It fills template "5" from the visitor's row, then writes the
            // face picker script and sets the preview images and the face-source radio buttons.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "5");

            pnx.JsCk();

            //修改资料
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            StringBuilder A = new StringBuilder();
            StringBuilder B = new StringBuilder();
            string SQL;
            // Default face path used when U1_10 is empty. It also fills the <!--头像编号--> slot and
            // the LookPic preview.
            string Face = "face/10000.gif";
            A.Append(pnx.ReadMB(M1_1, "5"));
            B.Append(pnx.ReadMB(M1_1, "6"));
            pnx.JieMi(evvitor(), pnx.JieMi(evvitor(), pnx.GCK("p2"), pnx.GetKey()), pnx.GetKey());

            string[] FirstC = new string[32];
            int F;
            for (F = 0; F < 32; F++)
            {
                FirstC[F] = "";
            }

            SQL = "select * from P_QZ_U1 where U1_1='" + LoginName + "'";

            pnx.GetDB2(SQL, "U1_ID,U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31", ref FirstC);
            if (FirstC[10].ToString() != "")
            {
                Face = FirstC[10].ToString();
            }
            int Lev = 0;
            int U1_16 = 0;
            int NextLev = 0;
            Lev = pnx.User_Lev(FirstC[14].ToString(), FirstC[15].ToString(), FirstC[17].ToString(), FirstC[18].ToString(), FirstC[19].ToString(), FirstC[24].ToString(), ref U1_16, ref NextLev);
            string Face_T;
            Face_T = pnx.User_Face(FirstC[10].ToString(), FirstC[20].ToString(), FirstC[21].ToString(), FirstC[22].ToString());

            A
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            A.Replace("<!--帐号-->", FirstC[1]);
            A.Replace("<!--手机-->", FirstC[2]);
            A.Replace("<!--性别-->", FirstC[9].ToString().Replace("1", "男").Replace("2", "女"));
            A.Replace("<!--邮箱-->", FirstC[5]);
            A.Replace("<!--注册时间-->", FirstC[4]);
            A.Replace("<!--上次活动时间-->", FirstC[6]);
            A.Replace("<!--上次登陆IP-->", FirstC[7]);
            A.Replace("<!--登陆方式-->", FirstC[8].ToString().Replace("Y", "隐身").Replace("N", "普通"));
            A.Replace("<!--联络方式1-->", FirstC[12]);
            A.Replace("<!--联络方式2-->", FirstC[13]);
            A.Replace("<!--发贴总数-->", FirstC[14]);
            A.Replace("<!--精华总数-->", FirstC[15]);
            A.Replace("<!--积分-->", FirstC[16]);
            A.Replace("<!--专家分-->", FirstC[17]);
            A.Replace("<!--被删贴数-->", FirstC[18]);
            A.Replace("<!--信用值-->", FirstC[19]);
            // 头像 gets the markup from pnx.User_Face, while 头像编号 gets the raw path: the same kind
            // of value that SF() writes into Reg.Face.
            A.Replace("<!--头像-->", Face_T);
            A.Replace("<!--头像编号-->", Face);

            A.Replace("<!--签名-->", FirstC[11].ToString().Replace("\r\n", "<br>").Replace("\n", "<br>"));

            A.Replace("<!--在线积分-->", FirstC[24]);
            A.Replace("<!--积分池-->", FirstC[26]);
            A.Replace("<!--银砂-->", FirstC[27]);
            A.Replace("<!--金砂-->", FirstC[28]);
            A.Replace("<!--总存款-->", FirstC[29]);
            A.Replace("<!--冻结款-->", FirstC[30]);
            A.Replace("<!--累计支出-->", FirstC[31]);

            A.Replace("<!--等级分-->", U1_16.ToString());
            A.Replace("<!--升级级分-->", NextLev.ToString());
            A.Replace("<!--等级-->", Lev.ToString());
            A.Replace("<!--等级称号-->", pnx.User_LevTxt(Lev));

            Response.Write(A);

            // Face picker script. SF(a) copies the value of field a into Reg.Face and into the
            // LookPic preview. AddP shows six faces at a time from face/<number>.gif: 'Jia' moves
            // NowP forward by 6, 'Jian' back by 6, and 'Look' redraws from NowP - 1. With NowP at
            // 10001, 'Jia' sets it to 10007 and shows 10008 to 10013. A number above 11450 (Jia,
            // Look) or below 10001 (Jian) calls RT() instead of showing that face.
            Response.Write("<script>");
            Response.Write("function SF(a)");
            Response.Write("{");
            Response.Write("b=eval('Reg.'+a+'.value');");
            Response.Write("Reg.Face.value=b;");
            Response.Write("document.images.LookPic.src=b;");
            Response.Write("}");
            Response.Write("function AddP(a)");
            Response.Write("{");
            Response.Write("AddN=parseInt(Reg.AddNum.value);");
            Response.Write("f='face/';");
            Response.Write("if(a=='Jia')");
            Response.Write("{");
            Response.Write("Reg.AddNum.value++;");
            Response.Write("NowP=parseInt(Reg.NowP.value)+6;");
            Response.Write("Reg.NowP.value=NowP;");
            Response.Write("for(i=1;i<7;i++)");
            Response.Write("{");
            Response.Write("M=NowP+i;");
            Response.Write("N=f+M+'.gif';");
            Response.Write("if(M>11450)");
            Response.Write("{");
            Response.Write("RT();");
            Response.Write("}");
            Response.Write("else");
            Response.Write("{");
            Response.Write("eval(\"Reg.F\"+i+\".value='\"+N+\"'\");");
            Response.Write("eval(\"document.images.F\"+i+\".src='\"+N+\"'\");");
            Response.Write("}");
            Response.Write("}");
            Response.Write("}");
            Response.Write("if(a=='Jian')");
            Response.Write("{");
            Response.Write("Reg.AddNum.value--;");
            Response.Write("NowP=parseInt(Reg.NowP.value)-6;");
            Response.Write("Reg.NowP.value=NowP;");
            Response.Write("for(i=1;i<7;i++)");
            Response.Write("{");
            Response.Write("M=NowP+i;");
            Response.Write("if(M<10001)");
            Response.Write("{");
            Response.Write("RT();");
            Response.Write("}");
            Response.Write("else");
            Response.Write("{");
            Response.Write("N=f+M+'.gif';");
            Response.Write("eval(\"Reg.F\"+i+\".value='\"+N+\"'\");");
            Response.Write("eval(\"document.images.F\"+i+\".src='\"+N+\"'\");");
            Response.Write("}");
            Response.Write("}");
            Response.Write("}");
            Response.Write("if(a=='Look')");
            Response.Write("{");
            Response.Write("NowP=parseInt(Reg.NowP.value)-1;");
            Response.Write("Reg.NowP.value=NowP;");
            Response.Write("for(i=1;i<7;i++)");
            Response.Write("{");
            Response.Write("M=NowP+i;");
            Response.Write("if(M>11450)");
            Response.Write("{");
            Response.Write("RT();");
            Response.Write("}");
            Response.Write("else");
            Response.Write("{");
            Response.Write("N=f+M+'.gif';");
            Response.Write("eval(\"Reg.F\"+i+\".value='\"+N+\"'\");");
            Response.Write("eval(\"document.images.F\"+i+\".src='\"+N+\"'\");");
            Response.Write("}");
            Response.Write("}");
            Response.Write("}");
            Response.Write("}");

            // RT() puts the page box back to 1 and NowP to 10001. Faces already drawn keep their
            // images until AddP draws again.
            Response.Write("function RT()");
            Response.Write("{");
            Response.Write("Reg.AddNum.value='1';");
            Response.Write("Reg.NowP.value=10000+parseInt(Reg.AddNum.value);");
            Response.Write("}");
            // ck2() requires a number of at least 1 in the page box and resets it to 1 otherwise.
            // It then sets NowP to 10000 plus the page and redraws through AddP('Look').
            Response.Write("function ck2()");
            Response.Write("{");
            Response.Write("if(CkNum(document.Reg.AddNum.value,'页数')==0) {document.Reg.AddNum.select(); Reg.AddNum.value=1;return false;}");
            Response.Write("if(Reg.AddNum.value<1){alert('页数要大于0的数字');Reg.AddNum.value=1;return false;}");
            Response.Write("Reg.NowP.value=10000+parseInt(Reg.AddNum.value);");
            Response.Write("AddP('Look');");
            Response.Write("}");
            Response.Write("</script>");

            // Second script. It sets the two previews from the stored face path and from U1_20,
            // fills S10_8 with setting "10_8", and writes the radio buttons into SelPicHTML.
            Response.Write("<script>");
            Response.Write("document.images.LookPic.src='" + Face + "';");
            Response.Write("document.images.LookPicUP.src='" + FirstC[20] + "';");
            Response.Write("S10_8.innerHTML='" + pnx.GetSet("10_8") + "';");
            // Everything written from here up to the closing "';" forms one single-quoted
            // JavaScript string. The pieces in between must therefore not contain a single quote
            // or a line break, and the HTML inside uses unquoted attribute values.
            Response.Write("SelPicHTML.innerHTML='");

            // Value "1" of U1_22 picks the built-in face and is checked when the stored value is
            // "1"; value "N" picks the uploaded one. Clicking either copies the matching preview
            // into SelPic.
            Response.Write("<input type=radio name=U1_22 value=1");
            if (FirstC[22].ToString() == "1")
            {
                Response.Write(" checked ");
            }
            Response.Write(" onclick=document.images.SelPic.src=document.images.LookPic.src;>系统自带    ");

            Response.Write("<input type=radio name=U1_22 value=N");
            if (FirstC[22].ToString() == "N")
            {
                Response.Write(" checked ");
            }
            // The status of the uploaded face, U1_21, is shown as 通过 for "Y" and 待批 for "N".
            Response.Write(" onclick=document.images.SelPic.src=document.images.LookPicUP.src;>我上传的  （ 上传头像的自由<b>使用权状态：</b><span ID=U1_21 style=color:red>" + FirstC[21].ToString().Replace("Y", "通过").Replace("N", "待批") + "</span> ） ");
            Response.Write("';");
            Response.Write("</script>");

            web_end();
        }

        private void D1_2_1()
        {
            //修改资料
            string SQL;
            // Saves the profile post for the row whose U1_1 is LoginName: signature, two contact
            // fields, the face-source choice and the face path. The signature goes through
            // pnx.GL_Set6 first, and the handler returns to D1_1_3.
            string Face = pnx.cfw2("Face");
            string U1_11 = pnx.cfw2("U1_11");
            string U1_12 = pnx.cfw2("U1_12");
            string U1_13 = pnx.cfw2("U1_13");
            string U1_22 = pnx.cfw2("U1_22");
            U1_11 = pnx.GL_Set6(U1_11);
            SQL = "update P_QZ_U1 set U1_11='" + U1_11 + "',U1_12='" + U1_12 + "',U1_13='" + U1_13 + "',U1_22='" + U1_22 + "',U1_10='" + Face + "' where U1_1='" + LoginName + "'";
            pnx.WriteDB(SQL);

            pnx.GoTo("AspxOS_User.aspx?A=D1_1_3");
        }

        private void D1_3()
        {
            // Password change form on template "7". Its ck() requires the name, the old password,
            // and a new password of at least 4 characters typed the same twice. The script then
            // fills the name box with LoginName.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "7");
            pnx.JsCk();
            StringBuilder A = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "7"));

            Response.Write(A
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code)
                );
            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
            Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.LoginPwd.value,'原来的密码')==0) {document.L.LoginPwd.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.NewLoginPwd.value,'新的密码')==0) {document.L.NewLoginPwd.select(); return false;}");
            Response.Write("if(GetLen(document.L.NewLoginPwd.value)<4){document.L.NewLoginPwd.select(); alert('新的密码太短，最少要4个字以上');return false;}");
            Response.Write("if(document.L.NewLoginPwd.value!=document.L.NewLoginPwd2.value){document.L.NewLoginPwd2.select(); alert('两次输入的新密码不相同');return false;}");
            Response.Write("}");
            Response.Write("L.LoginName.value='" + LoginName + "';");
            Response.Write("</script>");

            web_end();
        }

        private void D1_3_1()
        {
            // Processes the password change. After three account checks it compares pnx.MD5 of the
            // typed old password with U1_3 and, only on a match, stores pnx.MD5 of the new one.
            string SQL;
            string LoginName_T;
            string LoginPwd_T;
            string LoginPwd_T2;
            string NewLoginPwd_T;
            string OK_UP = "N";
            string GoBack;
            string UserIP;
            string UrlT;
            UserIP = Request.UserHostAddress;
            LoginName_T = pnx.GL_Login(pnx.cf("LoginName"));
            LoginPwd_T = pnx.cf("LoginPwd");
            LoginPwd_T2 = pnx.MD5(LoginPwd_T);
            NewLoginPwd_T = pnx.cf("NewLoginPwd");
            GoBack = pnx.cfw("GoToBack");
            // pnx.User_U8_CK is asked about "H3", "H4" and "H5" in that order. A non-empty answer
            // is passed as the message, together with the login form URL.
            UrlT = pnx.User_U8_CK(LoginName_T, "H3");
            if (UrlT != "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", UrlT);
            }
            UrlT = pnx.User_U8_CK(LoginName_T, "H4");
            if (UrlT != "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", UrlT);
            }
            UrlT = pnx.User_U8_CK(LoginName_T, "H5");
            if (UrlT != "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", UrlT);
            }
            // U1_3 is the stored value compared with pnx.MD5 of the typed password, so both sides
            // are in the same form. An unknown account gives no match and counts as a failure.
            SQL = "select U1_3 from P_QZ_U1 where U1_1='" + LoginName_T + "'";
            string LoginPwd = pnx.GetDB(SQL, "U1_3");

            if (LoginPwd_T2 == LoginPwd)
            {
                // The new password is stored as pnx.MD5 of the posted text, using the same form
                // the comparison above expects on the next change.
                SQL = "update P_QZ_U1 set U1_3='" + pnx.MD5(NewLoginPwd_T) + "' where U1_1='" + LoginName_T + "'";
                pnx.WriteDB(SQL);
                OK_UP = "Y";
            }
            else
            {
                OK_UP = "N";
            }

            // On success the P_QZ_U1_1 rows for the request address are removed, as after a login,
            // and the default next page is the login form.
            if (OK_UP == "Y")
            {
                if (GoBack == "")
                {
                    GoBack = "AspxOS_User.aspx?A=D1_1_4";
                }

                SQL = "delete from P_QZ_U1_1 where U1_2='" + UserIP + "'";
                pnx.WriteDB(SQL);
                pnx.GoTo(GoBack, "密码修改成功！");
            }
            else
            {
                // On failure the default next page is this form, D1_3, and the attempt is reported
                // to pnx.User_Login_Err with the plain old password.
                if (GoBack == "")
                {
                    GoBack = "AspxOS_User.aspx?A=D1_3";
                }
                pnx.User_Login_Err(LoginName_T, LoginPwd_T, UserIP);

                pnx.GoTo(GoBack, "密码修改失败！");
            }
        }

        private void D1_3_2()
        {
            // Password recovery page with two forms. Template "8" asks for the account that should
            // receive a confirmation number. Template "9" takes the account, the code from the
            // mail and a new password.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "8");
            pnx.JsCk();
            StringBuilder A = new StringBuilder();
            StringBuilder B = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "8"));
            B.Append(pnx.ReadMB(M1_1, "9"));
            // Two bytes from the cryptographic generator are each reduced mod 255 to 0..254 and
            // joined as decimal text: bytes 7 and 200 give "7200", and a byte of 255 becomes 0.
            // The result is kept in Session["CkNo"] for D1_3_3.
            byte[] R = new byte[2];
            using (RandomNumberGenerator Rng = RandomNumberGenerator.Create())
            {
                Rng.GetBytes(R);
            }
            Session["CkNo"] = (R[0] % 255).ToString() + (R[1] % 255).ToString();
            Response.Write(A
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code)
                );

            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
            Response.Write("if(CkTxt(document.L.LoginName.value,'登陆帐号')==0) {document.L.LoginName.select(); return false;}");
            Response.Write("}");
            // The name box of the first form is filled with pnx.JieMi of pnx.GCK("pnx.L").
            Response.Write("L.LoginName.value='" + pnx.JieMi(evvitor(), pnx.GCK("pnx.L"), pnx.GetKey()) + "';");
            Response.Write("</script>");

            // Template "9" gets only the navigation slot filled.
            Response.Write(B
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                );
            // ck2() requires the account, the code from the mail, and a new password of at least 4
            // characters typed the same twice.
            Response.Write("<script>function ck2()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L2.LoginName.value,'登陆帐号')==0) {document.L2.LoginName.select(); return false;}");
            Response.Write("if(CkTxt(document.L2.LoginName.value,'登陆帐号')==0) {document.L2.LoginName.select(); return false;}");
            Response.Write("if(CkTxt2(document.L2.LoginPwd.value,'原来密码的乱码')==0) {document.L2.LoginPwd.select(); return false;}");
            Response.Write("if(CkTxt2(document.L2.NewLoginPwd.value,'新的密码')==0) {document.L2.NewLoginPwd.select(); return false;}");
            Response.Write("if(GetLen(document.L2.NewLoginPwd.value)<4){document.L2.NewLoginPwd.select(); alert('新的密码太短，最少要4个字以上');return false;}");
            Response.Write("if(document.L2.NewLoginPwd.value!=document.L2.NewLoginPwd2.value){document.L2.NewLoginPwd2.select(); alert('两次输入的新密码不相同');return false;}");
            Response.Write("}");
            Response.Write("</script>");

            web_end();
        }

        private void D1_3_3()
        {
            // Sends the recovery mail. The number that D1_3_2 kept in Session["CkNo"] is written
            // into U1_23 of the posted account. The mail carries that number together with the
            // account's current U1_3 value, which D1_3_4 later expects back unchanged.
            string SQL;
            string LoginName_T;
            string CkNo_SQL = "";
            string CkNo_T = "";
            string Friend;
            string Friend_To;
            LoginName_T = pnx.GL_Login(pnx.cf("LoginName"));
            string GoBack;
            GoBack = pnx.cfw("GoToBack");

            string[] Time_U8 = new string[2];
            int yy;
            for (yy = 0; yy < 2; yy++)
            {
                Time_U8[yy] = "";
            }
            // Without Session["CkNo"], for example after the session has expired or when D1_3_2
            // was never visited, nothing is written and the page reports 操作超时.
            if (Session["CkNo"] != null)
            {
                CkNo_T = Session["CkNo"].ToString();
            }
            if (CkNo_T != "")
            {
                // U1_23 is overwritten before the mail goes out, so a second request replaces any
                // number sent earlier.
                SQL = "update P_QZ_U1 set U1_23='" + CkNo_T + "' where U1_1='" + LoginName_T + "'";
                pnx.WriteDB(SQL);
                // The site address used in the subject and body is the first comma-separated item
                // of pnx.MyUrl().
                Friend = pnx.MyUrl().Split(new char[] { ',' })[0].ToString();
                SQL = "select U1_3,U1_5 from P_QZ_U1 where U1_1='" + LoginName_T + "'";
                string wz = "U1_3,U1_5";
                // Time_U8 receives U1_3 at index 0 and the mail address U1_5 at index 1, following
                // the order of the column list.
                pnx.GetDB2(SQL, wz, ref Time_U8);
                CkNo_SQL = Time_U8[0].ToString();
                Friend_To = Time_U8[1].ToString();
                string U7_1;
                U7_1 = "关于你在" + Friend + "中帐号找回密码的回信";
                string U7_2;
                // The body tells the reader to enter CkNo_T as the 执行号 and CkNo_SQL as the
                // original password, and ends with a link to the site address.
                U7_2 = LoginName_T + "您好！您在" + Friend + "中的帐号密码找回可以按下面方式才能够重新更改，更改密码后即可使用新的密码来登陆社区，方法如下：<br><br>在找回密码的执行号输入栏输入：" + CkNo_T + "，然后在原密码输入栏输入：" + CkNo_SQL + "，并输入帐号和新的密码，即可将此帐号的密码更新为新的密码，更新成功以后就可以使用新的密码登陆了。<br><br><a href=" + Friend + " target=_blank>" + Friend + "</a>";
                // pnx.SendMail returning "Y" counts as sent; any other value shows the failure
                // message. Both cases go back to D1_3_2.
                if (pnx.SendMail(Friend_To, U7_1, U7_2) == "Y")
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_3_2", "密码更改确认号码已经发到与此帐号相关联的邮箱去了！");
                }
                else
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_3_2", "信件发送失败！请与网站管理员联系。");
                }
            }
            else
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_3_2", "操作超时！");
            }
        }

        private void D1_3_4()
        {
            // Completes recovery. The posted code must equal the stored U1_3 value as it is, not
            // its pnx.MD5 form, and the posted number must equal U1_23 and be non-empty. Then the
            // new password is stored as pnx.MD5 and U1_23 is cleared.
            string SQL;
            string OK_UP = "N";

            string LoginName_T;
            string LoginPwd_T;
            string LoginPwd_T2;
            string NewLoginPwd_T;
            string CkNo_T;
            string CkNo_SQL;
            string GoBack;
            string UserIP;
            UserIP = Request.UserHostAddress;
            string[] Time_U8 = new string[2];
            int yy;
            for (yy = 0; yy < 2; yy++)
            {
                Time_U8[yy] = "";
            }

            LoginName_T = pnx.GL_Login(pnx.cf("LoginName"));
            LoginPwd_T = pnx.cf("LoginPwd");
            CkNo_T = pnx.cf("U1_23");
            NewLoginPwd_T = pnx.cf("NewLoginPwd");
            GoBack = pnx.cfw("GoToBack");
            string UrlT;
            UrlT = pnx.User_U8_CK(LoginName_T, "H3");
            if (UrlT != "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", UrlT);
            }
            UrlT = pnx.User_U8_CK(LoginName_T, "H4");
            if (UrlT != "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", UrlT);
            }
            UrlT = pnx.User_U8_CK(LoginName_T, "H5");
            if (UrlT != "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", UrlT);
            }
            // U1_3 and U1_23 are read in one query; Time_U8 gets them in that order.
            SQL = "select U1_3,U1_23 from P_QZ_U1 where U1_1='" + LoginName_T + "'";
            string wz = "U1_3,U1_23";
            pnx.GetDB2(SQL, wz, ref Time_U8);
            LoginPwd_T2 = Time_U8[0].ToString();
            CkNo_SQL = Time_U8[1].ToString();
            // The check CkNo_T != "" stops an account whose U1_23 is empty from matching an empty
            // posted number.
            if (LoginPwd_T == LoginPwd_T2 && CkNo_SQL == CkNo_T && CkNo_T != "")
            {
                SQL = "update P_QZ_U1 set U1_3='" + pnx.MD5(NewLoginPwd_T) + "' where U1_1='" + LoginName_T + "'";
                pnx.WriteDB(SQL);
                OK_UP = "Y";
            }
            else
            {
                OK_UP = "N";
            }

            if (OK_UP == "Y")
            {
                if (GoBack == "")
                {
                    GoBack = "AspxOS_User.aspx?A=D1_1_4";
                }
                SQL = "delete from P_QZ_U1_1 where U1_2='" + UserIP + "'";
                pnx.WriteDB(SQL);

                // Clearing U1_23 after the update means the mailed number can be used only once.
                SQL = "update P_QZ_U1 set U1_23='' where U1_1='" + LoginName_T + "'";
                pnx.WriteDB(SQL);
                pnx.GoTo(GoBack, "恭喜你！密码重置成功，您可以使用新的密码来登陆了！");
            }
            else
            {
                if (GoBack == "")
                {
                    GoBack = "AspxOS_User.aspx?A=D1_3_2";
                }
                pnx.User_Login_Err(LoginName_T, LoginPwd_T, UserIP);

                pnx.GoTo(GoBack, "密码重置失败！");
            }
        }

        /// <summary>
        /// Runs the given query on SQL Server with the connection string from pnx.MySQL() and
        /// returns one &lt;option&gt; per row, using column U1_1_2 as both value and text. With no
        /// rows the result is "", and the friend list slot ends up empty.
        /// </summary>
        public string MyFriend_SQL(string strSQL)
        {
            StringBuilder Out = new StringBuilder();
            Object U1_1;

            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(strSQL, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                U1_1 = myReader["U1_1_2"];
                Out.Append("<option value='").Append(U1_1).Append("'>").Append(U1_1).Append("</option>");
            }
            myConnection.Close();
            return Out.ToString();
        }

        /// <summary>
        /// OLE DB counterpart of MyFriend_SQL, with the connection string from pnx.MyMDB(). The
        /// query must return a U1_1_2 column.
        /// </summary>
        public string MyFriend_MDB(string strSQL)
        {
            StringBuilder Out = new StringBuilder();
            Object U1_1;

            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(strSQL, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                U1_1 = myReader["U1_1_2"];
                Out.Append("<option value='").Append(U1_1).Append("'>").Append(U1_1).Append("</option>");
            }
            myConnection.Close();
            return Out.ToString();
        }

        private void D1_4()
        {
            // Inbox page on template "10". The friend list fills <!--好友名单-->, then the template is
            // split at each <!--信件列表--> marker and the mail rows are written between the pieces by
            // D1_4_SQL or D1_4_MDB.
            web_head();
            pnx.User_WZ(LoginName, M1_1, "10");
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            A.Append(pnx.ReadMB(M1_1, "10"));

            string SQL;
            string str_1 = "";
            SQL = "select U1_1_2 from P_QZ_U9 where U1_1='" + LoginName + "'";

            // pnx.SelSQL() picks the back end: "0" uses the SqlClient methods and "1" the OleDb
            // ones. Any other value leaves the friend list empty here and writes no mail rows
            // below.
            switch (pnx.SelSQL())
            {
                case "0":
                    str_1 = MyFriend_SQL(SQL);
                    break;
                case "1":
                    str_1 = MyFriend_MDB(SQL);
                    break;
            }

            A
                .Replace("<!--好友名单-->", str_1)
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);
            // The template must hold at least three markers. x[0] is written before the list, x[1]
            // is the row template, x[2] the piece after the rows and x[3] the tail; with fewer
            // markers the indexing below throws IndexOutOfRangeException.
            Regex r = new Regex("<!--信件列表-->");

            string[] x = r.Split(A.ToString());
            Response.Write(x[0]);

            switch (pnx.SelSQL())
            {
                case "0":
                    // Mode "1" lists received mail that the recipient has not deleted.
                    D1_4_SQL(LoginName, "1", "D1_4", x[1].ToString(), x[2].ToString(), x[3].ToString());
                    break;
                case "1":
                    D1_4_MDB(LoginName, "1", "D1_4", x[1].ToString(), x[2].ToString(), x[3].ToString());
                    break;
            }

            Response.Write("<script>");
            // MF() copies the chosen friend into the recipient box, and ck() requires a title and
            // a recipient. CZ() requires at least one SelID ticked and one MySel action, maps
            // 'Del' to D1_4_3 and submits L2. Sel() sets every SelID box to the state of All.
            Response.Write("function MF(){if(L.friend.options[document.L.friend.selectedIndex].value.length>=1){L.U1_1_2.value=document.L.friend.options[document.L.friend.selectedIndex].value}}");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
            Response.Write("}");
            Response.Write("function CZ()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            Response.Write("document.L2.A.value='D1_4_3';");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("document.L2.target='_self';document.L2.submit();return;");
            Response.Write("}");
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Writes one page of mail rows from P_QZ_U7 on SQL Server. A picks the set: "1" and any
        /// unlisted value give received mail with U7_4 = 'N', "2" received mail with U7_4 = 'Y',
        /// and "3" sent mail with U7_3 = 'N'. Rows come newest first by U7_ID. HTM is the row
        /// template, HTM2 the piece after the rows and HTM3 the tail; ThisUrl picks the footer and
        /// is passed to pnx.PageEnd.
        /// </summary>
        private void D1_4_SQL(string U1_1T, string A, string ThisUrl, string HTM, string HTM2, string HTM3)
        {
            StringBuilder Out = new StringBuilder();

            int e_skin = 0;
            string U7_ID, U1_1, U7_1, U7_5, U7_6;
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            // Rows per page: 18, unless setting "9_4" is non-empty.
            int FSize = 18;
            int T2, T3, U2;
            if (pnx.GetSet("9_4") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_4"));
            }
            switch (A)
            {
                case "1":
                    SQL = "select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='" + U1_1T + "' order by U7_ID DESC";
                    break;

                case "2":
                    SQL = "select count(*) as c from P_QZ_U7 where U7_4='Y' and U1_1_2='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='Y' and U1_1_2='" + U1_1T + "' order by U7_ID DESC";
                    break;

                case "3":
                    SQL = "select count(*) as c from P_QZ_U7 where U7_3='N' and U1_1='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_3='N' and U1_1='" + U1_1T + "' order by U7_ID DESC";
                    break;

                default:
                    SQL = "select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='" + U1_1T + "' order by U7_ID DESC";
                    break;
            }
            // U2 is the total number of matching rows. It is used to clamp the page index and is
            // passed to pnx.PageEnd.
            U2 = Convert.ToInt32(pnx.GetSqlMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            // NextPage is a zero-based page index. NextPage8, when present, is one-based and takes
            // priority, so NextPage8 = 3 means index 2.
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            // A page past the end is pulled back to U2 / FSize. With 40 rows and 18 per page,
            // index 3 (3 * 18 = 54, which is 40 or more) becomes 2.
            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            // T3 is the end of the row window and T2 = T3 - FSize its start. A negative index
            // gives the first page, T2 0 and T3 FSize.
            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            // NUM is the number of rows left from T2, capped at FSize, so T3 stops at the last
            // row. With 40 rows, index 1 gives T2 18, NUM 22 capped to 18, and T3 36; index 2
            // gives T2 36, NUM 4, and T3 40.
            int NUM = U2 - T2;
            int LastPageNum;
            // LastPageNum is the integer quotient U2 / FSize, 2 for 40 rows at 18 per page, and
            // goes to pnx.PageEnd.
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                // With PageEnd = Y the window becomes the last FSize rows: for 40 rows, T2 = 22
                // and T3 = 40. With fewer rows than FSize, T2 is negative and the skip loop below
                // does not run.
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            // Keeps the TOP value at 1 or more; with no rows at all, T3 comes out 0 here.
            if (T3 < 1) { T3 = 1; }
            // The query fetches the first T3 rows and the loop below throws away the first T2 of
            // them, so the rows before the window are read and discarded.
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            // The connection is closed after the rows and before the footer, so D1_4_7T and
            // pnx.PageEnd run without it.
            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(sqlStr, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            int B;
            // Moves the reader past the rows before the window. The result of Read is not needed
            // here, because the next loop checks it.
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            // Each row that exists fills a fresh copy of HTM. Out.Length = 0 empties the builder
            // before each copy, so each Replace chain writes exactly one row.
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    e_skin = e_skin + 1;

                    U7_ID = myReader["U7_ID"].ToString();
                    U1_1 = myReader["U1_1"].ToString();
                    U7_1 = myReader["U7_1"].ToString();
                    U7_5 = myReader["U7_5"].ToString();
                    U7_6 = myReader["U7_6"].ToString();
                    // e_skin cycles 1, 2, 1, 2 for the <!--CSS变换号--> slot, giving alternate row
                    // styles.
                    if (e_skin > 2) { e_skin = 1; }

                    // U7_6 = "Y" shows the new-mail icon; any other value shows the plain one.
                    if (U7_6 == "Y")
                    {
                        U7_6 = "<img src=user/img/newmail.gif>";
                    }
                    else
                    {
                        U7_6 = "<img src=user/img/mail.gif height=14>";
                    }

                    Out.Length = 0;
                    Out.Append(HTM);
                    Response.Write(Out
                        .Replace("<!--CSS变换号-->", e_skin.ToString())
                        .Replace("<!--信件编号-->", U7_ID)
                        .Replace("<!--信件状态-->", U7_6)
                        .Replace("<!--信件标题-->", U7_1)
                        .Replace("<!--发信人-->", U1_1)
                        .Replace("<!--发信时间-->", U7_5)
                        );
                }
            }
            myConnection.Close();
            // The received and sent lists (D1_4, D1_4_8) write HTM2 after the rows. The deleted
            // list (D1_4_7) writes the restore controls of D1_4_7T instead. HTM3 and the pager
            // follow in every case.
            switch (ThisUrl)
            {
                case "D1_4":
                    Response.Write(HTM2);
                    break;
                case "D1_4_7":
                    D1_4_7T();
                    break;
                case "D1_4_8":
                    Response.Write(HTM2);
                    break;
            }
            Response.Write(HTM3);
            // pnx.PageEnd gets template "14" and the numbers worked out above. pageindex may have
            // been replaced by the clamp or by the PageEnd branch.
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), ThisUrl));
        }

        /// <summary>
        /// OLE DB counterpart of D1_4_SQL with the same sets, paging and output. The count comes
        /// from pnx.GetMdbMax and the rows come over the connection from pnx.MyMDB().
        /// </summary>
        private void D1_4_MDB(string U1_1T, string A, string ThisUrl, string HTM, string HTM2, string HTM3)
        {
            StringBuilder Out = new StringBuilder();

            int e_skin = 0;
            string U7_ID, U1_1, U7_1, U7_5, U7_6;
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            int FSize = 18;
            int T2, T3, U2;
            if (pnx.GetSet("9_4") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_4"));
            }
            switch (A)
            {
                case "1":
                    SQL = "select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='" + U1_1T + "' order by U7_ID DESC";
                    break;

                case "2":
                    SQL = "select count(*) as c from P_QZ_U7 where U7_4='Y' and U1_1_2='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='Y' and U1_1_2='" + U1_1T + "' order by U7_ID DESC";
                    break;

                case "3":
                    SQL = "select count(*) as c from P_QZ_U7 where U7_3='N' and U1_1='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_3='N' and U1_1='" + U1_1T + "' order by U7_ID DESC";
                    break;

                default:
                    SQL = "select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2='" + U1_1T + "'";
                    SQL_Order = " U7_ID,U1_1,U7_1,U7_5,U7_6 from P_QZ_U7 where  U7_4='N' and U1_1_2='" + U1_1T + "' order by U7_ID DESC";
                    break;
            }
            U2 = Convert.ToInt32(pnx.GetMdbMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(sqlStr, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    e_skin = e_skin + 1;

                    U7_ID = myReader["U7_ID"].ToString();
                    U1_1 = myReader["U1_1"].ToString();
                    U7_1 = myReader["U7_1"].ToString();
                    U7_5 = myReader["U7_5"].ToString();
                    U7_6 = myReader["U7_6"].ToString();
                    if (e_skin > 2) { e_skin = 1; }

                    if (U7_6 == "Y")
                    {
                        U7_6 = "<img src=user/img/newmail.gif>";
                    }
                    else
                    {
                        U7_6 = "<img src=user/img/mail.gif height=14>";
                    }

                    Out.Length = 0;
                    Out.Append(HTM);
                    Response.Write(Out
                        .Replace("<!--CSS变换号-->", e_skin.ToString())
                        .Replace("<!--信件编号-->", U7_ID)
                        .Replace("<!--信件状态-->", U7_6)
                        .Replace("<!--信件标题-->", U7_1)
                        .Replace("<!--发信人-->", U1_1)
                        .Replace("<!--发信时间-->", U7_5)
                        );
                }
            }
            myConnection.Close();
            switch (ThisUrl)
            {
                case "D1_4":
                    Response.Write(HTM2);
                    break;
                case "D1_4_7":
                    D1_4_7T();
                    break;
                case "D1_4_8":
                    Response.Write(HTM2);
                    break;
            }
            Response.Write(HTM3);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), ThisUrl));
        }

        /// <summary>
        /// Footer for the deleted-mail list: an All checkbox bound to Sel() and a single MySel
        /// choice 'UnDel', which CZ() in D1_4_7 maps to D1_4_2. The list methods write it in place
        /// of HTM2.
        /// </summary>
        private void D1_4_7T()
        {
            Response.Write("<tr>");
            Response.Write("<td colspan=18>");
            Response.Write("<table bgcolor=#f0f0f0 class=run cellSpacing=1 cellPadding=0 width=100%>");
            Response.Write("<tr>");
            Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
            Response.Write("<td>");
            Response.Write("<input type=radio name=MySel value='UnDel'>还 原&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr>");
        }

        /// <summary>
        /// Sends a message. It checks that the recipient named in U1_1_2 exists in P_QZ_U1, cuts
        /// the title to 100 characters, and inserts a row with both deleted flags U7_3 and U7_4 at
        /// 'N' and U7_6 at 'Y', so the message shows as new.
        /// </summary>
        private void D1_4_1()
        {
            //发送信件
            pnx.IsReg(evvitor());
            string SQL;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            string U7_1;
            U7_1 = pnx.cfw2("U7_1");
            string U7_2;
            U7_2 = pnx.cfw2("U7_2");
            string U1_1T;
            string U1_1S = LoginName;
            // The recipient goes through pnx.GL_Login, as login names do elsewhere, before the
            // lookup and the insert.
            U1_1T = pnx.GL_Login(pnx.cf("U1_1_2"));
            SQL = "select U1_1 from P_QZ_U1 where U1_1='" + U1_1T + "'";
            if (pnx.CkDB(SQL) == "N")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_4", "很抱歉！没有这个用户，发信失败！");
            }

            //截断标题长度
            int Title_Size;
            // Remove(100, n - 100) keeps characters 0 to 99, so a 130-character title loses its
            // last 30 and a title of 100 or fewer is kept whole.
            Title_Size = U7_1.Length;
            if (Title_Size > 100)
            {
                U7_1 = U7_1.Remove(100, Title_Size - 100); //从第100位开始截断
            }
            if (U1_1S == "")
            {
                U1_1S = LoginName;
            }
            // The sender is the current LoginName, and the send time is DateTime.Now turned into
            // text in the server's culture.
            SQL = "insert into P_QZ_U7(U7_1,U7_2,U1_1,U1_1_2,U7_3,U7_4,U7_5,U7_6) values('" + U7_1 + "','" + U7_2 + "','" + U1_1S + "','" + U1_1T + "','N','N','" + System.DateTime.Now + "','Y')";
            pnx.WriteDB(SQL);
            pnx.GoTo("AspxOS_User.aspx?A=D1_4");
        }

        /// <summary>
        /// Restores mail from the deleted list by setting U7_4 back to 'N', only for rows whose
        /// recipient is LoginName and whose U7_ID is in the cleaned id list.
        /// </summary>
        private void D1_4_2()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //还原信件
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            if (SelID != "")
            {
                SQL = "update P_QZ_U7 set U7_4='N' where U1_1_2='" + LoginName + "' and U7_ID in(" + SelID + ")";
                pnx.WriteDB(SQL);
            }
            // Ref_Mail runs even when no id was posted.
            Ref_Mail();
            pnx.GoTo("AspxOS_User.aspx?A=D1_4");
        }

        /// <summary>
        /// Sets the three User_Email_ session entries to null. D1_4_2, D1_4_3 and D1_4_4 call it
        /// after their updates.
        /// </summary>
        private void Ref_Mail()
        {
            Session["User_Email_MaxEmail"] = null;
            Session["User_Email_MaxNewEmail"] = null;
            Session["User_Email_Ref"] = null;
        }

        /// <summary>
        /// Deletes received mail. It marks the chosen rows U7_4 = 'Y' for LoginName, then removes
        /// every P_QZ_U7 row where both the sender flag U7_3 and the recipient flag U7_4 are 'Y',
        /// and every row older than Backtime days, for all accounts.
        /// </summary>
        private void D1_4_3()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //删除自己收到的信件
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            string Backtime;
            // Backtime is setting "9_3" in days, or 365 when that setting is empty.
            Backtime = pnx.GetSet("9_3");
            if (Backtime == "")
            {
                Backtime = "365";
            }
            if (SelID != "")
            {
                SQL = "update P_QZ_U7 set U7_4='Y' where U1_1_2='" + LoginName + "' and U7_ID in(" + SelID + ")";
                pnx.WriteDB(SQL);

                // Runs after the mark, so a message whose sender had already deleted it disappears
                // at once.
                SQL = "delete from P_QZ_U7 where U7_3='Y' and U7_4='Y'";
                pnx.WriteDB(SQL);

                // datediff with "d" counts whole days between U7_5 and now. Rows beyond Backtime
                // are removed whichever account they belong to, and only on requests that carry at
                // least one id.
                SQL = "delete from P_QZ_U7 where datediff(\"d\",U7_5,'" + System.DateTime.Now + "')>" + Backtime;
                pnx.WriteDB(SQL);
            }
            // MailTime is cleared even when no id was posted.
            Session["MailTime"] = null;
            Ref_Mail();
            pnx.GoTo("AspxOS_User.aspx?A=D1_4");
        }

        /// <summary>
        /// Deletes sent mail by setting the sender flag U7_3 = 'Y' on rows LoginName sent, then
        /// removes rows where both flags are 'Y'. The recipient keeps the message until they delete
        /// it too, and the page returns to the sent list D1_4_8.
        /// </summary>
        private void D1_4_4()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //删除自己发送的信件
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            if (SelID != "")
            {
                SQL = "update P_QZ_U7 set U7_3='Y' where U1_1='" + LoginName + "' and U7_ID in(" + SelID + ")";
                pnx.WriteDB(SQL);

                SQL = "delete from P_QZ_U7 where U7_3='Y' and U7_4='Y'";
                pnx.WriteDB(SQL);
            }
            Ref_Mail();
            pnx.GoTo("AspxOS_User.aspx?A=D1_4_8");
        }

        /// <summary>
        /// Reads one message, or prepares a new one, on template "12". With an ID it marks the row
        /// read and shows it; a SendTo value fills the recipient box.
        /// </summary>
        private void D1_4_6()
        {
            string SQL;

            web_head();
            Session["MailTime"] = null;
            pnx.User_WZ(LoginName, M1_1, "12");
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string ID;
            string U7_1 = "";
            string U7_2 = "";
            string U1_1 = "";
            string U7_5J = "";
            // ID is cut to digits and commas. An empty ID skips both statements, and the message
            // slots get "".
            ID = SqlIDs(pnx.ck("ID"));

            string Name = pnx.ck("SendTo");
            string[] FirstC = new string[4];
            int F;
            for (F = 0; F < 4; F++)
            {
                FirstC[F] = "";
            }

            if (ID != "")
            {
                //显示信件
                SQL = "update P_QZ_U7 set U7_6='N' where U1_1_2='" + LoginName + "' and U7_ID=" + ID;
                // The read flag U7_6 is cleared before the select. Both statements also require
                // U1_1_2 = LoginName, so only the recipient's request marks or shows the message.
                pnx.WriteDB(SQL);

                SQL = "select U7_1,U7_2,U7_5,U1_1 from P_QZ_U7 where U1_1_2='" + LoginName + "' and U7_ID=" + ID;

                pnx.GetDB2(SQL, "U7_1,U7_2,U7_5,U1_1", ref FirstC);
                U7_1 = FirstC[0].ToString();
                // The body goes through pnx.ubb, then each CRLF becomes the four characters \r\n
                // as plain text.
                U7_2 = pnx.ubb(FirstC[1].ToString()).Replace("\r\n", "\\r\\n");
                // The sender appears as a link to the LookUser view, opening in a new window.
                U1_1 = "<a href=AspxOS_User.aspx?A=LookUser&LookUser=" + FirstC[3].ToString() + " target=_blank>" + FirstC[3].ToString() + "</a>";
                U7_5J = FirstC[2].ToString();
            }
            A.Append(pnx.ReadMB(M1_1, "12"));

            A.Replace("<!--导航条模板-->", MB_Menu);
            A.Replace("<!--信件标题-->", U7_1);
            A.Replace("<!--信件内容-->", U7_2);
            A.Replace("<!--发信人-->", U1_1);
            A.Replace("<!--发信日期-->", U7_5J);
            A
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);
            Response.Write(A);

            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
            Response.Write("}");
            // HF() fills in a reply: the recipient is taken from the sender column and the title
            // becomes 回复：<title>, with single quotes in the title escaped for the script string;
            // then the SE block is shown.
            Response.Write("function HF()");
            Response.Write("{");
            Response.Write("document.L.U1_1_2.value='" + FirstC[3].ToString() + "';");
            Response.Write("document.L.U7_1.value='回复：" + FirstC[0].ToString().Replace("'", "\\'") + "';");
            Response.Write("document.all.SE.style.display='';");
            Response.Write("}");
            if (Name != "")
            {
                // A SendTo value goes through pnx.strGL2 before it is placed in the recipient box,
                // and the SE block is shown.
                Response.Write("L.U1_1_2.value='" + pnx.strGL2(Name) + "';document.all.SE.style.display='';");
            }
            Response.Write("</script>");

            web_end();
        }

        /// <summary>
        /// Deleted-mail list. It uses the same template "10" and split as D1_4, but mode "2", and
        /// leaves the friend list slot unreplaced. CZ() offers 'Del' (D1_4_3) and 'UnDel' (D1_4_2).
        /// </summary>
        private void D1_4_7()
        {
            //已删除的信件
            web_head();

            pnx.User_WZ(LoginName, M1_1, "10");
            pnx.JsCk();
            pnx.JsCo();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            StringBuilder A = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "10"));
            A.Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            Regex r = new Regex("<!--信件列表-->");
            string[] x = r.Split(A.ToString());
            Response.Write(x[0]);

            switch (pnx.SelSQL())
            {
                case "0":
                    D1_4_SQL(LoginName, "2", "D1_4_7", x[1].ToString(), x[2].ToString(), x[3].ToString());
                    break;
                case "1":
                    D1_4_MDB(LoginName, "2", "D1_4_7", x[1].ToString(), x[2].ToString(), x[3].ToString());
                    break;
            }

            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
            Response.Write("}");
            Response.Write("function CZ()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            Response.Write("document.L2.A.value='D1_4_3';");
            Response.Write("break;");
            Response.Write("case 'UnDel':");
            Response.Write("document.L2.A.value='D1_4_2';");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("document.L2.target='_self';document.L2.submit();return;");
            Response.Write("}");
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Sent-mail list, using mode "3" of the list methods. CZ() maps 'Del' to D1_4_4, so
        /// deleting here sets the sender flag and not the recipient flag.
        /// </summary>
        private void D1_4_8()
        {
            //发送的信件
            web_head();

            pnx.User_WZ(LoginName, M1_1, "10");
            pnx.JsCk();
            pnx.JsCo();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            StringBuilder A = new StringBuilder();

            A.Append(pnx.ReadMB(M1_1, "10"));
            A
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            Regex r = new Regex("<!--信件列表-->");
            string[] x = r.Split(A.ToString());
            Response.Write(x[0]);

            switch (pnx.SelSQL())
            {
                case "0":
                    D1_4_SQL(LoginName, "3", "D1_4_8", x[1].ToString(), x[2].ToString(), x[3].ToString());
                    break;
                case "1":
                    D1_4_MDB(LoginName, "3", "D1_4_8", x[1].ToString(), x[2].ToString(), x[3].ToString());
                    break;
            }

            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U7_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U1_1_2.value,'收信人帐号')==0) {document.L.U1_1_2.select(); return false;}");
            Response.Write("}");
            Response.Write("function CZ()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            Response.Write("document.L2.A.value='D1_4_4';");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("document.L2.target='_self';document.L2.submit();return;");
            Response.Write("}");
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Bookmark page on template "13". Categories are P_QZ_U4 rows with SubID = 0, and
        /// bookmarks are rows whose SubID is a category's U4_ID. The category drop-down comes from
        /// the session cache of D1_5_NB, and the list under &lt;!--网址列表--&gt; shows the chosen
        /// category or all bookmarks.
        /// </summary>
        private void D1_5()
        {
            //网址管理
            web_head();
            pnx.User_WZ(LoginName, M1_1, "13");
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string LookNBID;
            string U4_1;
            string U4_1L;
            StringBuilder Opt = new StringBuilder();
            Opt.Length = 0;
            // A posted LookNBID takes priority and is remembered with pnx.WCK. "ALL" means no
            // filter and is not remembered. With no posted value, the one remembered through
            // pnx.GCK is used.
            LookNBID = pnx.cf("LookNBID");
            if (LookNBID != "")
            {
                if (LookNBID != "ALL")
                {
                    pnx.WCK("pnx.LookNBID", LookNBID, 0.05);
                }
                else
                {
                    LookNBID = "";
                }
            }
            else
            {
                LookNBID = pnx.GCK("pnx.LookNBID");
            }

            A.Append(pnx.ReadMB(M1_1, "13"));
            U4_1L = D1_5_NB(LoginName);
            string[] a;
            int i;
            // Each id in the cached list becomes an option, and the current filter is marked
            // selected. With no categories the list is "", and Split gives one empty entry, so one
            // blank option is written.
            a = U4_1L.Split(new char[] { ',' });
            for (i = 0; i < a.Length; i++)
            {
                Opt.Append("<option value='").Append(a[i]);
                Opt.Append("'");
                if (a[i].ToString() == LookNBID && LookNBID != "")
                {
                    Opt.Append(" selected ");
                }
                // The option text is the name cached under UrlNB_<id>_<login>, which the D1_5_NB
                // call above has made sure is loaded.
                Opt.Append(">").Append(Session["UrlNB_" + a[i].ToString() + "_" + LoginName]).Append("</option>");
            }
            U4_1 = Opt.ToString();
            A
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换网站分类
                .Replace("<!--网站分类-->", U4_1)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            // This template needs at least two <!--网址列表--> markers: x[1] is the cell template and
            // x[2] the tail.
            Regex r = new Regex("<!--网址列表-->");
            string[] x = r.Split(A.ToString());
            Response.Write(x[0]);

            // The filter is cut to digits and commas only at this point, after it has been
            // compared with the option ids, because D1_5_SQL places it in SQL without quotes.
            LookNBID = SqlIDs(LookNBID);
            switch (pnx.SelSQL())
            {
                case "0":
                    D1_5_SQL(LoginName, LookNBID, x[1].ToString(), x[2].ToString());
                    break;
                case "1":
                    D1_5_MDB(LoginName, LookNBID, x[1].ToString(), x[2].ToString());
                    break;
            }

            Response.Write("<script>");
            // AddU() needs a URL, a name and a category before posting D1_5_1. AddN() needs a
            // category name for D1_5_2, and AddC() a new name for D1_5_5. AddD() posts D1_5_6 with
            // no check. GoToSel() copies the chosen category into LookNBID and reloads D1_5.
            Response.Write("function AddU()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U4_1.value,'网址')==0) {document.L.U4_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U4_2.value,'网站名称')==0) {document.L.U4_2.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U4_1_2.value,'网站分类')==0) {return false;}");
            Response.Write("L.A.value='D1_5_1';document.L.submit();return;");
            Response.Write("}");
            Response.Write("function AddN()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U4_1N.value,'网址分类')==0) {document.L.U4_1N.select(); return false;}");
            Response.Write("L.A.value='D1_5_2';document.L.submit();return;");
            Response.Write("}");
            Response.Write("function AddC()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.NewU4_1.value,'网址分类')==0) {document.L.NewU4_1.select(); return false;}");
            Response.Write("L.A.value='D1_5_5';document.L.submit();return;");
            Response.Write("}");
            Response.Write("function AddD()");
            Response.Write("{");
            Response.Write("L.A.value='D1_5_6';document.L.submit();return;");
            Response.Write("}");
            Response.Write("function GoToSel()");
            Response.Write("{");
            Response.Write("L.LookNBID.value=document.L.LookUrlNB.options[document.L.LookUrlNB.selectedIndex].value;");
            Response.Write("L.A.value='D1_5';document.L.submit();return;");
            Response.Write("}");
            // CZ() maps 'Del' to D1_5_3 and 'MoveTo' to D1_5_4, after checking that at least one
            // site and one action are chosen.
            Response.Write("function CZ()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个网站！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            Response.Write("document.L2.A.value='D1_5_3';");
            Response.Write("break;");
            Response.Write("case 'MoveTo':");
            Response.Write("document.L2.A.value='D1_5_4';");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("document.L2.target='_self';document.L2.submit();return;");
            Response.Write("}");
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Footer under the bookmark grid: the All checkbox, a MoveTo choice with a drop-down of
        /// the account's categories from D1_5_NB, and a Del choice. The parameter hides the
        /// LoginName field inside this method, and the callers pass the account whose grid was
        /// shown.
        /// </summary>
        private void D1_5T(string LoginName)
        {
            Response.Write("<tr>");
            Response.Write("<td colspan=18>");
            Response.Write("<table bgcolor=#f0f0f0 class=run cellSpacing=1 cellPadding=0 width=100%>");
            Response.Write("<tr>");
            Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
            Response.Write("<td>");
            Response.Write("<input type=radio name=MySel value='MoveTo'>");
            Response.Write("移动所选择的网站到分类==><select name=MoveTo>");
            string LookNBT;
            LookNBT = D1_5_NB(LoginName);
            string[] LookNB;
            LookNB = LookNBT.Split(new char[] { ',' });
            int F;
            for (F = 0; F < LookNB.Length; F++)
            {
                Response.Write("<option value='");
                Response.Write(LookNB[F]);
                Response.Write("'>");
                Response.Write(Session["UrlNB_" + LookNB[F].ToString() + "_" + LoginName]);
                Response.Write("</option>");
            }
            Response.Write("</select>&nbsp;&nbsp;&nbsp;&nbsp;");

            Response.Write("<input type=radio name=MySel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr>");
        }

        /// <summary>
        /// Returns the comma-joined category ids of account U1_1, loading them at most once per
        /// session entry. When Session["UrlNB_ID_&lt;login&gt;"] is null it runs the SubID = 0
        /// query ordered by U4_2, which also stores each name under UrlNB_&lt;id&gt;_&lt;login&gt;.
        /// If pnx.SelSQL() gives neither "0" nor "1", the entry stays null and "" is returned.
        /// Handlers that change categories set the id entry to null, so the next call reloads.
        /// </summary>
        public string D1_5_NB(string U1_1)
        {
            string LookNB = "";
            if (Session["UrlNB_ID_" + U1_1] == null)
            {
                string SQL = "select * from P_QZ_U4 where SubID=0 and U1_1='" + U1_1 + "' order by U4_2";

                switch (pnx.SelSQL())
                {
                    case "0":
                        D1_5_NB_SQL(U1_1, SQL);
                        break;
                    case "1":
                        D1_5_NB_MDB(U1_1, SQL);
                        break;
                }
            }
            if (Session["UrlNB_ID_" + U1_1] != null)
            {
                LookNB = Session["UrlNB_ID_" + U1_1].ToString();
            }
            return LookNB;
        }

        /// <summary>
        /// Reads every row, appending its U4_ID and a comma and caching U4_1 as that id's name. The
        /// trailing comma is trimmed, so ids 4 and 7 give "4,7" and no rows give "".
        /// </summary>
        private void D1_5_NB_SQL(string U1_1, string strSQL)
        {
            StringBuilder Out = new StringBuilder();
            Out.Length = 0;
            Object U4_ID;

            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(strSQL, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                U4_ID = myReader["U4_ID"].ToString();
                Out.Append(U4_ID).Append(",");
                Session["UrlNB_" + U4_ID + "_" + U1_1] = myReader["U4_1"];
            }
            myConnection.Close();
            Session["UrlNB_ID_" + U1_1] = Out.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// OLE DB counterpart of D1_5_NB_SQL, writing the same Session entries.
        /// </summary>
        private void D1_5_NB_MDB(string U1_1, string strSQL)
        {
            StringBuilder Out = new StringBuilder();
            Out.Length = 0;
            Object U4_ID;

            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(strSQL, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                U4_ID = myReader["U4_ID"].ToString();
                Out.Append(U4_ID).Append(",");
                Session["UrlNB_" + U4_ID + "_" + U1_1] = myReader["U4_1"];
            }
            myConnection.Close();
            Session["UrlNB_ID_" + U1_1] = Out.ToString().TrimEnd(new char[] { ',' });
        }

        private void D1_5_1()
        {
            pnx.IsReg(evvitor());
            string SQL;
            string U4_1;
            U4_1 = pnx.cf("U4_1");
            string U4_1T;
            U4_1T = SqlIDs(pnx.cf("U4_1_2"));
            string U4_2;
            U4_2 = pnx.cf("U4_2");
            string U1_1;
            U1_1 = LoginName;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            // An empty category id leads to the 请选择一个网站分类 message, with the bookmark page URL.
            if (U4_1T == "")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_5", "请选择一个网站分类！");
            }
            SQL = "insert into P_QZ_U4(SubID,U1_1,U4_1,U4_2) values(" + U4_1T + ",@p0,@p1,@p2)";
            pnx.WriteDB(SQL, U1_1, U4_1, U4_2);

            pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }

        /// <summary>
        /// Adds a category row with SubID 0 and the fixed text '100' in U4_2, the column D1_5_NB
        /// sorts by. The session id list is then cleared, so the new category appears on the next
        /// load.
        /// </summary>
        private void D1_5_2()
        {
            pnx.IsReg(evvitor());
            string SQL;
            string U1_1;
            U1_1 = LoginName;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            string U4_1;
            U4_1 = pnx.cf("U4_1N");
            SQL = "insert into P_QZ_U4(SubID,U1_1,U4_1,U4_2) values(0,@p0,@p1,'100')";
            pnx.WriteDB(SQL, U1_1, U4_1);
            Session["UrlNB_ID_" + U1_1] = null;
            pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }

        /// <summary>
        /// Writes the bookmark grid for account U1_1. An empty U4_1N means every bookmark (SubID
        /// &lt;&gt; 0); otherwise only the category with that id is shown. Paging works as in
        /// D1_4_SQL, and cells go four to a table row.
        /// </summary>
        private void D1_5_SQL(string U1_1, string U4_1N, string HTM1, string HTM2)
        {
            StringBuilder Out = new StringBuilder();

            int e_skin = 0;
            int Num = 0;
            string U4_1, U4_2, U4_ID;
            string A = "D1_5";
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            // 72 per page by default, a multiple of the four cells per grid row, unless setting
            // "9_5" gives another size.
            int FSize = 72;
            int T2, T3, U2;
            if (pnx.GetSet("9_5") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_5"));
            }
            if (U4_1N == "")
            {
                SQL = "select count(*) as c from P_QZ_U4 where SubID<>0 and U1_1='" + U1_1 + "'";
                SQL_Order = " U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID<>0 and U1_1='" + U1_1 + "' order by U4_ID DESC";
            }
            else
            {
                // D1_5 has already cut U4_1N to digits and commas, so it stands unquoted after
                // SubID=.
                SQL = "select count(*) as c from P_QZ_U4 where SubID=" + U4_1N + " and U1_1='" + U1_1 + "'";
                SQL_Order = " U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID=" + U4_1N + " and U1_1='" + U1_1 + "' order by U4_ID DESC";
            }
            U2 = Convert.ToInt32(pnx.GetSqlMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(sqlStr, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    U4_ID = myReader["U4_ID"].ToString();
                    U4_1 = myReader["U4_1"].ToString();
                    U4_2 = myReader["U4_2"].ToString();
                    // A new <tr> opens before the first cell of each group of four, with the row
                    // class alternating c12_1 and c12_2. After the fourth cell Num goes back to 0
                    // and the row is closed.
                    if (Num.ToString() == "0")
                    {
                        e_skin = e_skin + 1;
                        if (e_skin > 2) { e_skin = 1; }
                        Response.Write("<tr class=c12_" + e_skin + ">");
                    }
                    Num = Num + 1;
                    Out.Length = 0;
                    Out.Append(HTM1);
                    Response.Write(Out
                        .Replace("<!--网址编号-->", U4_ID)
                        .Replace("<!--网站网址-->", U4_1)
                        .Replace("<!--网站名称-->", U4_2)
                        );
                    if (Num > 3)
                    {
                        Response.Write("</tr>");
                        Num = 0;
                    }
                }
            }
            myConnection.Close();

            // The move and delete footer and HTM2 follow the grid, then the pager, whose target is
            // always D1_5.
            D1_5T(U1_1);

            Response.Write(HTM2);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), A));
        }

        /// <summary>
        /// OLE DB counterpart of D1_5_SQL with the same filter, paging and four-cell grid.
        /// </summary>
        private void D1_5_MDB(string U1_1, string U4_1N, string HTM1, string HTM2)
        {
            StringBuilder Out = new StringBuilder();

            int e_skin = 0;
            int Num = 0;
            string U4_1, U4_2, U4_ID;
            string A = "D1_5";
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            int FSize = 72;
            int T2, T3, U2;
            if (pnx.GetSet("9_5") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_5"));
            }
            if (U4_1N == "")
            {
                SQL = "select count(*) as c from P_QZ_U4 where SubID<>0 and U1_1='" + U1_1 + "'";
                SQL_Order = " U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID<>0 and U1_1='" + U1_1 + "' order by U4_ID DESC";
            }
            else
            {
                SQL = "select count(*) as c from P_QZ_U4 where SubID=" + U4_1N + " and U1_1='" + U1_1 + "'";
                SQL_Order = " U4_1,U4_2,U4_ID from P_QZ_U4 where  SubID=" + U4_1N + " and U1_1='" + U1_1 + "' order by U4_ID DESC";
            }
            U2 = Convert.ToInt32(pnx.GetMdbMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(sqlStr, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    U4_ID = myReader["U4_ID"].ToString();
                    U4_1 = myReader["U4_1"].ToString();
                    U4_2 = myReader["U4_2"].ToString();
                    if (Num.ToString() == "0")
                    {
                        e_skin = e_skin + 1;
                        if (e_skin > 2) { e_skin = 1; }
                        Response.Write("<tr class=c12_" + e_skin + ">");
                    }
                    Num = Num + 1;
                    Out.Length = 0;
                    Out.Append(HTM1);
                    Response.Write(Out
                        .Replace("<!--网址编号-->", U4_ID)
                        .Replace("<!--网站网址-->", U4_1)
                        .Replace("<!--网站名称-->", U4_2)
                        );
                    if (Num > 3)
                    {
                        Response.Write("</tr>");
                        Num = 0;
                    }
                }
            }
            myConnection.Close();

            D1_5T(U1_1);

            Response.Write(HTM2);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), A));
        }

        /// <summary>
        /// Deletes the chosen bookmarks, limited to rows of LoginName, and returns to D1_5.
        /// </summary>
        private void D1_5_3()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //删除个人分类里的网站
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            if (SelID != "")
            {
                SQL = "delete from P_QZ_U4 where U4_ID in(" + SelID + ") and U1_1='" + LoginName + "'";
                pnx.WriteDB(SQL);
            }
            pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }

        /// <summary>
        /// Moves the chosen bookmarks by setting their SubID to the posted MoveTo category, limited
        /// to rows of LoginName. Both values are cut to digits and commas first.
        /// </summary>
        private void D1_5_4()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //移动网站到其他分类
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            string MoveTo;
            MoveTo = SqlIDs(pnx.cf("MoveTo"));
            if (SelID != "")
            {
                SQL = "update P_QZ_U4 set SubID=" + MoveTo + " where U4_ID in(" + SelID + ") and U1_1='" + LoginName + "'";
                pnx.WriteDB(SQL);
            }
            pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }

        /// <summary>
        /// Renames the category posted as U4_1_2 to NewU4_1 for LoginName. Clearing only the id
        /// entry is enough, because the reload in D1_5_NB rewrites every name entry.
        /// </summary>
        private void D1_5_5()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //修改网址分类名称
            string SelID;
            SelID = SqlIDs(pnx.cf("U4_1_2"));
            string C;
            C = pnx.cf("NewU4_1");
            if (SelID != "")
            {
                SQL = "update P_QZ_U4 set U4_1='" + C + "' where U4_ID=" + SelID + " and U1_1='" + LoginName + "'";
                pnx.WriteDB(SQL);
            }
            Session["UrlNB_ID_" + LoginName] = null;
            pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }

        /// <summary>
        /// Deletes a category only when no P_QZ_U4 row has it as SubID. The check covers rows of
        /// every account, while the delete is limited to the row of LoginName.
        /// </summary>
        private void D1_5_6()
        {
            pnx.IsReg(evvitor());
            string SQL;

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //删除网址分类
            string SelID;
            SelID = SqlIDs(pnx.cf("U4_1_2"));
            if (SelID != "")
            {
                //删除前验证
                //查询这个目录下有没有网站
                SQL = "select U4_ID from P_QZ_U4 where SubID=" + SelID;
                // The "Y" branch refuses the delete with a message; only the other branch runs the
                // delete.
                if (pnx.CkDB(SQL) == "Y")
                {
                    pnx.GoTo("AspxOS_User.aspx?A=D1_5", "类别下面还有网站记录！请删除此类别下所有网站之后再进行这个操作。");
                }
                else
                {
                    SQL = "delete from P_QZ_U4 where U4_ID=" + SelID + " and U1_1='" + LoginName + "'";
                    pnx.WriteDB(SQL);
                }
            }
            Session["UrlNB_ID_" + LoginName] = null;
            pnx.GoTo("AspxOS_User.aspx?A=D1_5");
        }

        /// <summary>
        /// Address book page on template "15", split at &lt;!--通讯列表--&gt; into the head, the row
        /// template and the tail. ck() needs a name and a phone before adding, and CZ() maps 'Del'
        /// to D1_6_3 and 'Chg' to D1_6_4.
        /// </summary>
        private void D1_6()
        {
            web_head();
            pnx.User_WZ(LoginName, M1_1, "15");
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            A.Append(pnx.ReadMB(M1_1, "15"));
            A
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            Regex r = new Regex("<!--通讯列表-->");
            string[] x = r.Split(A.ToString());
            Response.Write(x[0]);

            switch (pnx.SelSQL())
            {
                case "0":
                    D1_6_SQL(LoginName, "D1_6", x[1].ToString(), x[2].ToString());
                    break;

                case "1":
                    D1_6_MDB(LoginName, "D1_6", x[1].ToString(), x[2].ToString());
                    break;
            }

            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U5_1.value,'姓名')==0) {document.L.U5_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U5_2.value,'电话')==0) {document.L.U5_2.select(); return false;}");
            Response.Write("}");
            Response.Write("function CZ()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个信件！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            Response.Write("document.L2.A.value='D1_6_3';");
            Response.Write("break;");
            Response.Write("case 'Chg':");
            Response.Write("document.L2.A.value='D1_6_4';");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("document.L2.target='_self';document.L2.submit();return;");
            Response.Write("}");
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Footer with All, 'Chg' and 'Del' choices for the address list.
        /// </summary>
        private void D1_6T()
        {
            Response.Write("<tr>");
            Response.Write("<td colspan=18>");
            Response.Write("<table bgcolor=#f0f0f0 class=run cellSpacing=1 cellPadding=0 width=100%>");
            Response.Write("<tr>");
            Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
            Response.Write("<td>");
            Response.Write("<input type=radio name=MySel value='Chg'>修 改&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("<input type=radio name=MySel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr>");
        }

        /// <summary>
        /// Writes one page of P_QZ_U5 rows of account U1_1T, newest first by U5_ID, 18 per page
        /// unless setting "9_6" is set. Paging works as in D1_4_SQL. Each row fills the name, phone
        /// and address slots of HTM, and D1_6T, HTM2 and the pager follow.
        /// </summary>
        private void D1_6_SQL(string U1_1T, string ThisUrl, string HTM, string HTM2)
        {
            StringBuilder Out = new StringBuilder();
            int e_skin = 0;
            string U5_ID, U5_1, U5_2, U5_3;
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            int FSize = 18;
            int T2, T3, U2;
            if (pnx.GetSet("9_6") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_6"));
            }
            // The count and the row query use the same condition, so U2 matches the rows the
            // reader can return.
            SQL = "select count(*) as c from P_QZ_U5 where U1_1='" + U1_1T + "'";
            SQL_Order = " * from P_QZ_U5 where  U1_1='" + U1_1T + "' order by U5_ID DESC";
            U2 = Convert.ToInt32(pnx.GetSqlMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(sqlStr, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    e_skin = e_skin + 1;

                    U5_ID = myReader["U5_ID"].ToString();
                    U5_1 = myReader["U5_1"].ToString();
                    U5_2 = myReader["U5_2"].ToString();
                    U5_3 = myReader["U5_3"].ToString();
                    if (e_skin > 2) { e_skin = 1; }

                    Out.Length = 0;
                    Out.Append(HTM);
                    Response.Write(Out
                        .Replace("<!--CSS变换号-->", e_skin.ToString())
                        .Replace("<!--通讯编号-->", U5_ID)
                        .Replace("<!--通讯姓名-->", U5_1)
                        .Replace("<!--通讯电话-->", U5_2)
                        .Replace("<!--通讯地址-->", U5_3)
                        );
                }
            }
            myConnection.Close();

            D1_6T();

            Response.Write(HTM2);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), ThisUrl));
        }

        /// <summary>
        /// OLE DB counterpart of D1_6_SQL with the same query, paging and footer.
        /// </summary>
        private void D1_6_MDB(string U1_1T, string ThisUrl, string HTM, string HTM2)
        {
            StringBuilder Out = new StringBuilder();
            int e_skin = 0;
            string U5_ID, U5_1, U5_2, U5_3;
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            int FSize = 18;
            int T2, T3, U2;
            if (pnx.GetSet("9_6") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_6"));
            }
            SQL = "select count(*) as c from P_QZ_U5 where U1_1='" + U1_1T + "'";
            SQL_Order = " * from P_QZ_U5 where  U1_1='" + U1_1T + "' order by U5_ID DESC";
            U2 = Convert.ToInt32(pnx.GetMdbMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(sqlStr, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    e_skin = e_skin + 1;

                    U5_ID = myReader["U5_ID"].ToString();
                    U5_1 = myReader["U5_1"].ToString();
                    U5_2 = myReader["U5_2"].ToString();
                    U5_3 = myReader["U5_3"].ToString();
                    if (e_skin > 2) { e_skin = 1; }

                    Out.Length = 0;
                    Out.Append(HTM);
                    Response.Write(Out
                        .Replace("<!--CSS变换号-->", e_skin.ToString())
                        .Replace("<!--通讯编号-->", U5_ID)
                        .Replace("<!--通讯姓名-->", U5_1)
                        .Replace("<!--通讯电话-->", U5_2)
                        .Replace("<!--通讯地址-->", U5_3)
                        );
                }
            }
            myConnection.Close();

            D1_6T();

            Response.Write(HTM2);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), ThisUrl));
        }

        /// <summary>
        /// Adds an address entry for LoginName, with the address cut to 250 characters, and returns
        /// to D1_6.
        /// </summary>
        private void D1_6_1()
        {
            pnx.IsReg(evvitor());
            string SQL;
            string U5_1;
            U5_1 = pnx.cfw2("U5_1");
            string U5_2;
            U5_2 = pnx.cfw2("U5_2");
            string U5_3;
            U5_3 = pnx.cfw2("U5_3");
            string U1_1;
            U1_1 = LoginName;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            // The 资料不全 message is used only when both the name field and LoginName are empty.
            if (U5_1 == "" && U1_1 == "") { pnx.GoTo("AspxOS_User.aspx?A=D1_6", "资料不全！"); }
            //截断地址长度
            int Title_Size;
            Title_Size = U5_3.Length;
            if (Title_Size > 250)
            {
                U5_3 = U5_3.Remove(250, Title_Size - 250); //从第250位开始截断
            }

            SQL = "insert into P_QZ_U5(U1_1,U5_1,U5_2,U5_3) values('" + U1_1 + "','" + U5_1 + "','" + U5_2 + "','" + U5_3 + "')";
            pnx.WriteDB(SQL);

            pnx.GoTo("AspxOS_User.aspx?A=D1_6");
        }

        /// <summary>
        /// Deletes the chosen address entries of LoginName and returns to D1_6.
        /// </summary>
        private void D1_6_3()
        {
            pnx.IsReg(evvitor());
            string SQL;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //删除通讯记录
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            if (SelID != "")
            {
                SQL = "delete from P_QZ_U5 where U5_ID in(" + SelID + ") and U1_1='" + LoginName + "'";
                pnx.WriteDB(SQL);
            }
            pnx.GoTo("AspxOS_User.aspx?A=D1_6");
        }

        /// <summary>
        /// Edit form for one address entry on template "17". The posted SelID picks the row of
        /// LoginName, and its values fill the slots; without an id the slots get "".
        /// </summary>
        private void D1_6_4()
        {
            web_head();
            pnx.User_WZ(LoginName, M1_1, "17");
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            string SQL;
            string U5_1T, U5_2T, U5_3T;
            string[] FirstC = new string[3];
            int F;
            for (F = 0; F < 3; F++)
            {
                FirstC[F] = "";
            }

            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            if (SelID != "")
            {
                // SelID stands unquoted after U5_ID=, so it has been cut to digits and commas
                // above.
                SQL = "select U5_1,U5_2,U5_3 from P_QZ_U5 where U5_ID=" + SelID + " and U1_1='" + LoginName + "'";
                pnx.GetDB2(SQL, "U5_1,U5_2,U5_3", ref FirstC);
            }
            U5_1T = FirstC[0].ToString();
            U5_2T = FirstC[1].ToString();
            U5_3T = FirstC[2].ToString();
            A.Append(pnx.ReadMB(M1_1, "17"));
            Response.Write(A
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code)

                .Replace("<!--通讯编号-->", SelID)
                .Replace("<!--通讯姓名-->", U5_1T)
                .Replace("<!--通讯电话-->", U5_2T)
                .Replace("<!--通讯地址-->", U5_3T)
                );

            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U5_1.value,'姓名')==0) {document.L.U5_1.select(); return false;}");
            Response.Write("if(CkTxt2(document.L.U5_2.value,'电话')==0) {document.L.U5_2.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            // The id is also written into the hidden L.U5_ID field, which D1_6_5 reads.
            Response.Write("<script>L.U5_ID.value='" + SelID + "'</script>");
            web_end();
        }

        /// <summary>
        /// Saves an edited address entry by U5_ID for LoginName, with the same 250-character cut as
        /// D1_6_1.
        /// </summary>
        private void D1_6_5()
        {
            pnx.IsReg(evvitor());
            string SQL;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string U5_ID;
            U5_ID = SqlIDs(pnx.cf("U5_ID"));
            string U5_1;
            U5_1 = pnx.cfw2("U5_1");
            string U5_2;
            U5_2 = pnx.cfw2("U5_2");
            string U5_3;
            U5_3 = pnx.cfw2("U5_3");
            string U1_1;
            U1_1 = LoginName;
            if (U5_1 == "" && U1_1 == "") { pnx.GoTo("AspxOS_User.aspx?A=D1_6", "资料不全！"); }
            //截断地址长度
            int Title_Size;
            Title_Size = U5_3.Length;
            if (Title_Size > 250)
            {
                U5_3 = U5_3.Remove(250, Title_Size - 250); //从第250位开始截断
            }

            SQL = "update P_QZ_U5 set U5_1='" + U5_1 + "',U5_2='" + U5_2 + "',U5_3='" + U5_3 + "' where U1_1='" + U1_1 + "' and U5_ID=" + U5_ID;
            pnx.WriteDB(SQL);

            pnx.GoTo("AspxOS_User.aspx?A=D1_6");
        }

        /// <summary>
        /// Notebook page on template "18", split at &lt;!--记事列表--&gt;. CZ() maps 'Del' to D1_7_3
        /// and 'Chg' to D1_7_4.
        /// </summary>
        private void D1_7()
        {
            web_head();
            pnx.User_WZ(LoginName, M1_1, "18");
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();

            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            A.Append(pnx.ReadMB(M1_1, "18"));
            A
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);

            Regex r = new Regex("<!--记事列表-->");
            string[] x = r.Split(A.ToString());
            Response.Write(x[0]);

            switch (pnx.SelSQL())
            {
                case "0":
                    D1_7_SQL(LoginName, "D1_7", x[1].ToString(), x[2].ToString());
                    break;

                case "1":
                    D1_7_MDB(LoginName, "D1_7", x[1].ToString(), x[2].ToString());
                    break;
            }

            Response.Write("<script>");
            Response.Write("function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U6_1.value,'标题')==0) {document.L.U7_1.select(); return false;}");
            Response.Write("}");
            Response.Write("function CZ()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){if(L2.elements[i].checked==true){S++;}}}");
            Response.Write("if(S<1){alert('请选择一个记录！');return false;}");
            Response.Write("S=0;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='MySel'){if(L2.elements[i].checked==true){SEL=L2.elements[i].value;S++;}}}");
            Response.Write("if(S<1){alert('请选择一个操作功能！');return false;}");
            Response.Write("switch(SEL)");
            Response.Write("{");
            Response.Write("case 'Del':");
            Response.Write("document.L2.A.value='D1_7_3';");
            Response.Write("break;");
            Response.Write("case 'Chg':");
            Response.Write("document.L2.A.value='D1_7_4';");
            Response.Write("break;");
            Response.Write("}");
            Response.Write("document.L2.target='_self';document.L2.submit();return;");
            Response.Write("}");
            Response.Write("function Sel()");
            Response.Write("{");
            Response.Write("n=L2.elements.length;");
            Response.Write("for(i=0;i<n;i++){if(L2.elements[i].name=='SelID'){L2.elements[i].checked=L2.All.checked}}");
            Response.Write("}");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Footer with All, 'Chg' and 'Del' choices for the notebook list.
        /// </summary>
        private void D1_7T()
        {
            Response.Write("<tr>");
            Response.Write("<td colspan=18>");
            Response.Write("<table bgcolor=#f0f0f0 class=run cellSpacing=1 cellPadding=0 width=100%>");
            Response.Write("<tr>");
            Response.Write("<td align=center width=28><input type=checkbox name=All onclick=Sel()></td><td>全选</td>");
            Response.Write("<td>");
            Response.Write("<input type=radio name=MySel value='Chg'>修 改&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("<input type=radio name=MySel value='Del'>删 除&nbsp;&nbsp;&nbsp;&nbsp;");
            Response.Write("</td>");
            Response.Write("</tr>");
            Response.Write("<tr><td colspan=18 align=right><input type=submit value=' 执行命令 '></td></tr>");
            Response.Write("</table>");
            Response.Write("</td></tr>");
        }

        /// <summary>
        /// Writes one page of P_QZ_U6 notes of U1_1T, newest first by U6_ID, 18 per page unless
        /// setting "9_7" is set. Paging works as in D1_4_SQL, and each title passes through
        /// pnx.ubb2 before it fills the slot.
        /// </summary>
        private void D1_7_SQL(string U1_1T, string ThisUrl, string HTM, string HTM2)
        {
            StringBuilder Out = new StringBuilder();
            int e_skin = 0;
            string U6_ID, U6_1, U6_3;
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            int FSize = 18;
            int T2, T3, U2;
            if (pnx.GetSet("9_7") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_7"));
            }
            SQL = "select count(*) as c from P_QZ_U6 where U1_1='" + U1_1T + "'";
            SQL_Order = " U6_ID,U6_1,U6_3 from P_QZ_U6 where  U1_1='" + U1_1T + "' order by U6_ID DESC";
            U2 = Convert.ToInt32(pnx.GetSqlMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(sqlStr, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    e_skin = e_skin + 1;

                    U6_ID = myReader["U6_ID"].ToString();
                    U6_1 = pnx.ubb2(myReader["U6_1"].ToString());
                    U6_3 = myReader["U6_3"].ToString();

                    if (e_skin > 2) { e_skin = 1; }

                    Out.Length = 0;
                    Out.Append(HTM);
                    Response.Write(Out
                        .Replace("<!--CSS变换号-->", e_skin.ToString())
                        .Replace("<!--记事编号-->", U6_ID)
                        .Replace("<!--记事标题-->", U6_1)
                        .Replace("<!--记事日期-->", U6_3)
                        );
                }
            }
            myConnection.Close();

            D1_7T();

            Response.Write(HTM2);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), ThisUrl));
        }

        /// <summary>
        /// OLE DB counterpart of D1_7_SQL with the same query and paging.
        /// </summary>
        private void D1_7_MDB(string U1_1T, string ThisUrl, string HTM, string HTM2)
        {
            StringBuilder Out = new StringBuilder();
            int e_skin = 0;
            string U6_ID, U6_1, U6_3;
            string SQL = "";
            string sqlStr;
            string SQL_Order = "";
            int FSize = 18;
            int T2, T3, U2;
            if (pnx.GetSet("9_7") != "")
            {
                FSize = Convert.ToInt16(pnx.GetSet("9_7"));
            }
            SQL = "select count(*) as c from P_QZ_U6 where U1_1='" + U1_1T + "'";
            SQL_Order = " U6_ID,U6_1,U6_3 from P_QZ_U6 where  U1_1='" + U1_1T + "' order by U6_ID DESC";
            U2 = Convert.ToInt32(pnx.GetMdbMax(SQL));
            string NextPage;
            string NextPage8;
            string pageindex;
            NextPage = pnx.ck("NextPage");
            NextPage8 = pnx.ck("NextPage8");
            if (NextPage != "")
            {
                pageindex = NextPage;
            }
            else
            {
                pageindex = "0";
            }
            if (NextPage8 != "")
            {
                pageindex = (Convert.ToInt32(NextPage8) - 1).ToString();
            }

            if (Convert.ToInt32(pageindex) * FSize >= U2)
            {
                pageindex = (U2 / FSize).ToString();
            }

            if (Convert.ToInt32(pageindex) >= 0)
            {
                T3 = (Convert.ToInt32(pageindex) + 1) * FSize;
            }
            else
            {
                T3 = FSize;
            }

            T2 = T3 - FSize;

            int NUM = U2 - T2;
            int LastPageNum;
            LastPageNum = U2 / FSize;
            if (LastPageNum.ToString().IndexOf(".") > 0)
            {
                LastPageNum = LastPageNum + 1;
            }

            if (NUM > FSize)
            {
                NUM = FSize;
            }
            if (NUM <= FSize)
            {
                T3 = T2 + NUM;
            }

            //最后一页
            if (pnx.ck("PageEnd") == "Y")
            {
                T3 = U2;
                T2 = T3 - FSize;
                pageindex = LastPageNum.ToString();
            }

            if (T3 < 1) { T3 = 1; }
            sqlStr = "select top " + T3.ToString() + SQL_Order;
            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(sqlStr, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            int B;
            for (B = 0; B < T2; B++)
            {
                myReader.Read();
            }
            for (B = T2; B < T3; B++)
            {
                if (myReader.Read())
                {
                    e_skin = e_skin + 1;

                    U6_ID = myReader["U6_ID"].ToString();
                    U6_1 = myReader["U6_1"].ToString();
                    U6_3 = myReader["U6_3"].ToString();

                    if (e_skin > 2) { e_skin = 1; }

                    Out.Length = 0;
                    Out.Append(HTM);
                    Response.Write(Out
                        .Replace("<!--CSS变换号-->", e_skin.ToString())
                        .Replace("<!--记事编号-->", U6_ID)
                        .Replace("<!--记事标题-->", U6_1)
                        .Replace("<!--记事日期-->", U6_3)
                        );
                }
            }
            myConnection.Close();

            D1_7T();

            Response.Write(HTM2);
            Response.Write(pnx.PageEnd(M1_1, "14", U2, FSize, LastPageNum, Convert.ToInt32(pageindex), ThisUrl));
        }

        private void D1_7_1()
        {
            pnx.IsReg(evvitor());
            string SQL;
            string U6_1;
            U6_1 = pnx.cf("U6_1");
            string U6_2;
            U6_2 = pnx.cf("U6_2");
            string U1_1;
            U1_1 = LoginName;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            //截断标题长度
            int Title_Size;
            Title_Size = U6_1.Length;
            if (Title_Size > 100)
            {
                U6_1 = U6_1.Remove(100, Title_Size - 100); //从第100位开始截断
            }

            SQL = "insert into P_QZ_U6(U1_1,U6_1,U6_2,U6_3) values(@p0,@p1,@p2,'" + System.DateTime.Now + "')";
            pnx.WriteDB(SQL, U1_1, U6_1, U6_2);

            pnx.GoTo("AspxOS_User.aspx?A=D1_7");
        }

        /// <summary>
        /// Shows one note on template "21", with the title passed through pnx.ubb2 and the body
        /// through pnx.ubb. Only a note of LoginName is read; the extra style lets long words in
        /// class B2 break anywhere.
        /// </summary>
        private void D1_7_2()
        {
            web_head();
            pnx.User_WZ(LoginName, M1_1, "21");
            pnx.JsCk();
            pnx.JsCo();
            Response.Write("<style>");
            Response.Write(".B2{word-break:break-all;}");
            Response.Write("</style>");
            StringBuilder A = new StringBuilder();
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string SQL;
            string antt, ant, da;
            string[] FirstC = new string[3];
            int F;
            for (F = 0; F < 3; F++)
            {
                FirstC[F] = "";
            }

            string ID;
            ID = SqlIDs(pnx.ck("ID"));
            if (ID != "")
            {
                // ID stands unquoted after U6_ID=, so it has been cut to digits and commas above.
                SQL = "select U6_1,U6_2,U6_3 from P_QZ_U6 where U6_ID=" + ID + " and U1_1='" + LoginName + "'";
                pnx.GetDB2(SQL, "U6_1,U6_2,U6_3", ref FirstC);
            }
            antt = pnx.ubb2(FirstC[0].ToString());
            ant = pnx.ubb(FirstC[1].ToString());
            da = FirstC[2].ToString();
            A.Append(pnx.ReadMB(M1_1, "21"));
            Response.Write(A
                //替换记录标题
                .Replace("<!--记录标题-->", antt)
                //替换记录内容
                .Replace("<!--记录内容-->", ant)
                //替换记录日期
                .Replace("<!--记录日期-->", da)
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code)
                );

            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U6_1.value,'标题')==0) {document.L.U6_1.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");

            web_end();
        }

        private void D1_7_3()
        {
            pnx.IsReg(evvitor());
            string SQL;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            //删除记事
            string SelID;
            SelID = SqlIDs(pnx.cf("SelID"));
            if (SelID != "")
            {
                SQL = "delete from P_QZ_U6 where U6_ID in(" + SelID + ") and U1_1='" + LoginName + "'";
                pnx.WriteDB(SQL);
            }
            pnx.GoTo("AspxOS_User.aspx?A=D1_7");
        }

        /// <summary>
        /// Edit form for one note on template "20". It is filled from the note of LoginName picked
        /// by SelID, and the title and body go into the slots as stored.
        /// </summary>
        private void D1_7_4()
        {
            web_head();
            pnx.JsCk();
            pnx.JsCo();
            StringBuilder A = new StringBuilder();
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }
            string SQL;
            string antt, ant;
            string[] FirstC = new string[2];
            int F;
            for (F = 0; F < 2; F++)
            {
                FirstC[F] = "";
            }

            string ID;
            ID = SqlIDs(pnx.cf("SelID"));
            if (ID != "")
            {
                SQL = "select U6_1,U6_2 from P_QZ_U6 where U6_ID=" + ID + " and U1_1='" + LoginName + "'";
                pnx.GetDB2(SQL, "U6_1,U6_2", ref FirstC);
            }
            antt = FirstC[0].ToString();
            ant = FirstC[1].ToString();
            A.Append(pnx.ReadMB(M1_1, "20"));
            Response.Write(A
                //替换记录编号
                .Replace("<!--记录编号-->", ID)
                //替换记录标题
                .Replace("<!--记录标题-->", antt)
                //替换记录内容
                .Replace("<!--记录内容-->", ant)
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code)
                );

            Response.Write("<script>function ck()");
            Response.Write("{");
            Response.Write("if(CkTxt2(document.L.U6_1.value,'标题')==0) {document.L.U6_1.select(); return false;}");
            Response.Write("}");
            Response.Write("</script>");
            Response.Write("<script>");
            Response.Write("</script>");

            Response.Write("<script>L.U1_1.value='" + LoginName + "'</script>");
            web_end();
        }

        /// <summary>
        /// Saves an edited note by U6_ID for LoginName, with the title cut to 100 characters.
        /// </summary>
        private void D1_7_5()
        {
            pnx.IsReg(evvitor());
            string SQL;
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string U6_ID;
            U6_ID = SqlIDs(pnx.cfw2("U6_ID"));
            string U6_1;
            U6_1 = pnx.cfw2("U6_1");
            string U6_2;
            U6_2 = pnx.cfw2("U6_2");
            string U1_1;
            U1_1 = LoginName;
            if (U6_1 == "" && U1_1 == "") { pnx.GoTo("AspxOS_User.aspx?A=D1_7", "资料不全！"); }

            //截断标题
            int Title_Size;
            //处理标题
            Title_Size = U6_1.Length;
            if (Title_Size > 100)
            {
                U6_1 = U6_1.Remove(100, Title_Size - 100); //从第100位开始截断
            }

            SQL = "update P_QZ_U6 set U6_1='" + U6_1 + "',U6_2='" + U6_2 + "' where U1_1='" + U1_1 + "' and U6_ID=" + U6_ID;
            pnx.WriteDB(SQL);

            pnx.GoTo("AspxOS_User.aspx?A=D1_7");
        }

        /// <summary>
        /// Adds the Friend value to the friend list of LoginName in P_QZ_U9 unless that pair
        /// already exists. It answers with a single alert and ends the response.
        /// </summary>
        private void D1_8()
        {
            if (pnx.User_HY(LoginName, "") != "Y")
            {
                pnx.GoTo("AspxOS_User.aspx?A=D1_1_4", "很抱歉！您还没有登陆。");
            }

            string Frien;
            Frien = pnx.ck("Friend");

            string SQL;
            SQL = "select * from P_QZ_U9 where U1_1='" + LoginName + "' and U1_1_2='" + SqlStr(Frien) + "'";
            if (pnx.CkDB(SQL) == "N")
            {
                SQL = "insert into P_QZ_U9(U1_1,U1_1_2) values('" + LoginName + "','" + SqlStr(Frien) + "')";
                pnx.WriteDB(SQL);
                Response.Write("<script>alert('加入好友名单成功！')</script>");
            }
            else
            {
                Response.Write("<script>alert('已经在好友名单了！')</script>");
            }
            Response.End();
        }

        /// <summary>
        /// Answers with two bare script assignments, MaxEmail and MaxNewEmail. pnx.User_Email_CK
        /// fills them by reference, starting from "0", and the response is ended so nothing else is
        /// added.
        /// </summary>
        private void GetEmail()
        {
            //刷新用户邮箱
            string MaxEmail = "0";
            string MaxNewEmail = "0";
            pnx.User_Email_CK(LoginName, ref MaxEmail, ref MaxNewEmail);

            Response.Write("MaxEmail='" + MaxEmail + "';MaxNewEmail='" + MaxNewEmail + "';");
            Response.End();
        }

        /// <summary>
        /// Online list page on template "22". It fills the totals from pnx.OS_Max, writes the part
        /// before &lt;!--在线列表--&gt;, then one row per online registered user or guest from the
        /// Application lists, then the part after.
        /// </summary>
        private void LookOnline(string A)
        {
            web_head();
            pnx.User_WZ(LoginName, M1_1, "22");
            pnx.JsCk();
            pnx.JsCo();
            string U1_1 = "";
            string U1_1_2 = "";
            StringBuilder A2 = new StringBuilder();

            A2.Append(pnx.ReadMB(M1_1, "22"));
            U1_1 = pnx.OS_Max("AllUser");
            U1_1_2 = pnx.OS_Max("NewUser");

            A2
                .Replace("<!--会员总数-->", U1_1)
                .Replace("<!--最新会员-->", U1_1_2)
                //替换导航条模板
                .Replace("<!--导航条模板-->", MB_Menu)
                //替换总导航条
                .Replace("<!--总导航条-->", Web_Banner)
                //替换公用代码
                .Replace("<!--公用代码-->", Web_Code);
            // Needs at least two markers: x[1] is the row template and x[2] the tail.
            Regex r = new Regex("<!--在线列表-->");
            string[] x = r.Split(A2.ToString());
            Response.Write(x[0]);

            A2.Length = 0;
            A2.Append(x[1]);
            switch (A)
            {
                case "Reg":
                    LookOnline_Reg(x[1].ToString());
                    break;
                case "Guest":
                    LookOnline_Guest(x[1].ToString());
                    break;
                default:
                    LookOnline_Reg(x[1].ToString());
                    break;
            }

            Response.Write(x[2]);
            web_end();
        }

        /// <summary>
        /// Reads the comma list in Application["OL_User"] and, for each name, the values stored
        /// under OL_User_&lt;name&gt;_&lt;field&gt;; a missing value shows as "". An empty or
        /// absent list still gives one row with an empty name, because Split of "" returns one
        /// entry.
        /// </summary>
        private void LookOnline_Reg(string HTM1)
        {
            StringBuilder Out = new StringBuilder();

            int e_skin = 0;
            string[] A1;
            string BB = "";
            if (Application["OL_User"] != null)
            {
                BB = Application["OL_User"].ToString();
            }
            string U1_1, U1_6, U1_14, U1_16, U1_18, U1_19, M1_1, M1_2, U;
            A1 = BB.Split(new char[] { ',' });
            int A0;
            for (A0 = 0; A0 < A1.Length; A0++)
            {
                Out.Append(HTM1);
                e_skin += 1;
                if (e_skin > 2)
                {
                    e_skin = 1;
                }
                U1_1 = A1[A0].ToString();
                U1_6 = "";
                U1_14 = "";
                U1_16 = "";
                U1_18 = "";
                U1_19 = "";
                M1_1 = "";
                M1_2 = "";
                if (Application["OL_User_" + U1_1 + "_U1_6"] != null)
                {
                    U1_6 = Application["OL_User_" + U1_1 + "_U1_6"].ToString();
                }
                if (Application["OL_User_" + U1_1 + "_U1_14"] != null)
                {
                    U1_14 = Application["OL_User_" + U1_1 + "_U1_14"].ToString();
                }
                if (Application["OL_User_" + U1_1 + "_U1_16"] != null)
                {
                    U1_16 = Application["OL_User_" + U1_1 + "_U1_16"].ToString();
                }
                if (Application["OL_User_" + U1_1 + "_U1_18"] != null)
                {
                    U1_18 = Application["OL_User_" + U1_1 + "_U1_18"].ToString();
                }
                if (Application["OL_User_" + U1_1 + "_U1_19"] != null)
                {
                    U1_19 = Application["OL_User_" + U1_1 + "_U1_19"].ToString();
                }
                if (Application["OL_User_" + U1_1 + "_M1_1"] != null)
                {
                    M1_1 = Application["OL_User_" + U1_1 + "_M1_1"].ToString();
                }
                if (Application["OL_User_" + U1_1 + "_M1_2"] != null)
                {
                    M1_2 = Application["OL_User_" + U1_1 + "_M1_2"].ToString();
                }
                // pnx.GetMB turns the stored M1_1 and M1_2 into a page name, and a non-empty
                // result is shown with 页面 appended. The local M1_1 here hides the module field of
                // the same name.
                U = pnx.GetMB(M1_1, M1_2);
                if (U != "")
                {
                    U = U + "页面";
                }
                Response.Write(Out
                    .Replace("<!--CSS变换号-->", e_skin.ToString())
                    .Replace("<!--在线帐号-->", U1_1)
                    .Replace("<!--上次位置-->", U)
                    .Replace("<!--上次活动时间-->", U1_6)
                    .Replace("<!--发表贴子-->", U1_14)
                    .Replace("<!--可用积分-->", U1_16)
                    .Replace("<!--等级-->", U1_18)
                    .Replace("<!--信用-->", U1_19)
                    );
                Out.Length = 0;
            }
        }

        /// <summary>
        /// Works like LoginName-free LookOnline_Reg over Application["OL_Guest"]: the entry is used
        /// for the lookups, but each row is labelled 游客 plus its index (游客0, 游客1 and so on), and
        /// the member-only slots are emptied.
        /// </summary>
        private void LookOnline_Guest(string HTM1)
        {
            StringBuilder Out = new StringBuilder();

            int e_skin = 0;
            string[] A1;
            string BB = "";
            if (Application["OL_Guest"] != null)
            {
                BB = Application["OL_Guest"].ToString();
            }
            string U1_1, U1_6, M1_1, M1_2, U;
            A1 = BB.Split(new char[] { ',' });
            int A0;
            for (A0 = 0; A0 < A1.Length; A0++)
            {
                Out.Append(HTM1);
                e_skin += 1;
                if (e_skin > 2)
                {
                    e_skin = 1;
                }
                U1_1 = A1[A0].ToString();
                U1_6 = "";
                M1_1 = "";
                M1_2 = "";
                if (Application["OL_Guest_" + U1_1 + "_U1_6"] != null)
                {
                    U1_6 = Application["OL_Guest_" + U1_1 + "_U1_6"].ToString();
                }
                if (Application["OL_Guest_" + U1_1 + "_M1_1"] != null)
                {
                    M1_1 = Application["OL_Guest_" + U1_1 + "_M1_1"].ToString();
                }
                if (Application["OL_Guest_" + U1_1 + "_M1_2"] != null)
                {
                    M1_2 = Application["OL_Guest_" + U1_1 + "_M1_2"].ToString();
                }
                U = pnx.GetMB(M1_1, M1_2);
                if (U != "")
                {
                    U = U + "页面";
                }
                // The label replaces the entry only for display; the Application lookups above
                // used the real entry.
                U1_1 = "游客" + A0;
                Response.Write(Out
                    .Replace("<!--CSS变换号-->", e_skin.ToString())
                    .Replace("<!--在线帐号-->", U1_1)
                    .Replace("<!--上次位置-->", U)
                    .Replace("<!--上次活动时间-->", U1_6)
                    .Replace("<!--发表贴子-->", "")
                    .Replace("<!--可用积分-->", "")
                    .Replace("<!--等级-->", "")
                    .Replace("<!--信用-->", "")
                    );
                Out.Length = 0;
            }
        }

        /// <summary>
        /// Produces a ranking of accounts as a script for embedding. The result is a
        /// document.write(...) statement cached in Application for each TopNum and TopType pair,
        /// rebuilt when more than 5 minutes old, and cache entries older than 20 minutes are swept.
        /// </summary>
        private void D2_1()
        {
            string SQL = "";
            string dy_bt = "";
            string URL = "";
            // dy_bt, the caption, goes through pnx.strGL; URL is the page the name links point to.
            dy_bt = pnx.strGL(pnx.ck("dy_bt"));
            URL = pnx.ckw2("URL");
            string TopNum;
            string TopType;
            string TopDesc;
            string DY_TOP_ID;
            string DY_TOP_Key;
            string DY_TOP_Item;
            string DY_TOP_Htm;
            string DY_TOP_Ref;
            string U = "";
            TopNum = pnx.ck("TopNum");
            TopType = pnx.ck("TopType");
            TopDesc = pnx.ck("TopDesc");
            // Any non-empty TopDesc gives ascending order and an empty one DESC. TopNum defaults
            // to 8 and TopType to 1.
            if (TopDesc == "")
            {
                TopDesc = "DESC";
            }
            else
            {
                TopDesc = "";
            }
            if (TopNum == "")
            {
                TopNum = "8";
            }
            if (TopType == "")
            {
                TopType = "1";
            }
            // Max limits the reader loop in the build methods, in step with the TOP in the query.
            int Max = Convert.ToInt16(TopNum);

            // TopType picks the ranking column: 1 U1_16, 2 U1_14, 3 U1_15, 4 U1_19, 5 U1_17, 6
            // U1_18, 7 U1_24, 8 U1_26. Types 3, 5 and 6 leave out rows with 0 or less, and any
            // other type leaves SQL empty.
            switch (TopType)
            {
                case "1":
                    U = "U1_16";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 order by " + U + " " + TopDesc + "";
                    break;

                case "2":
                    U = "U1_14";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 order by " + U + " " + TopDesc + "";
                    break;

                case "3":
                    U = "U1_15";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 where " + U + ">0 order by " + U + " " + TopDesc + "";
                    break;

                case "4":
                    U = "U1_19";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 order by " + U + " " + TopDesc + "";
                    break;

                case "5":
                    U = "U1_17";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 where " + U + ">0 order by " + U + " " + TopDesc + "";
                    break;

                case "6":
                    U = "U1_18";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 where " + U + ">0 order by " + U + " " + TopDesc + "";
                    break;

                case "7":
                    U = "U1_24";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 order by " + U + " " + TopDesc + "";
                    break;

                case "8":
                    U = "U1_26";
                    SQL = "select top " + TopNum + " U1_1," + U + " from P_QZ_U1 order by " + U + " " + TopDesc + "";
                    break;
            }
            DY_TOP_ID = "";
            StringBuilder SBIDAll = new StringBuilder();
            DateTime Now = System.DateTime.Now;
            // Reference time for the age checks below. It starts at one hour ago, so a missing
            // time counts as 60 minutes old.
            DateTime 上次更新缓存2008年1月8日15点05分15秒;
            上次更新缓存2008年1月8日15点05分15秒 = Now.AddHours(-1);
            double WaitTime = 100;
            double WaitTime2 = 100;
            // Cache keys: DY_TOP_<num>_<type> names the list, for example DY_TOP_8_1, with _Htm
            // holding the script text and _Ref the build time. Application["DY_TOP_ID"] holds the
            // comma list of list keys for the sweep.
            DY_TOP_Key = "DY_TOP_" + TopNum + "_" + TopType;
            DY_TOP_Htm = DY_TOP_Key + "_Htm";
            DY_TOP_Ref = DY_TOP_Key + "_Ref";

            if (Application[DY_TOP_Key] != null)
            {
                DY_TOP_ID = Application["DY_TOP_ID"].ToString();
            }

            if (Application["DY_TOP_Ref"] != null)
            {
                上次更新缓存2008年1月8日15点05分15秒 = Convert.ToDateTime(Application["DY_TOP_Ref"].ToString());
            }
            // The sweep runs when more than 5 minutes have passed since the time in
            // Application["DY_TOP_Ref"]. When that entry is absent, the starting value gives 60
            // minutes, so the sweep runs.
            WaitTime2 = Now.Subtract(上次更新缓存2008年1月8日15点05分15秒).TotalMinutes;
            if (WaitTime2 > 5)
            {
                string[] TopList;
                TopList = DY_TOP_ID.Split(new char[] { ',' });
                Application.Lock();
                int Num;
                // For each key in the list, a _Ref older than 1200 seconds clears that key's _Ref
                // and _Htm and drops the key from the list. A key with no _Ref is measured from
                // now and kept.
                for (Num = 0; Num < TopList.Length; Num++)
                {
                    上次更新缓存2008年1月8日15点05分15秒 = Now;
                    DY_TOP_Item = TopList[Num].ToString();
                    if (Application[DY_TOP_Item + "_Ref"] != null)
                    {
                        上次更新缓存2008年1月8日15点05分15秒 = Convert.ToDateTime(Application[DY_TOP_Item + "_Ref"].ToString());
                    }
                    WaitTime = Now.Subtract(上次更新缓存2008年1月8日15点05分15秒).TotalSeconds;
                    if (WaitTime > 1200) //20分钟
                    {
                        Application[DY_TOP_Item + "_Ref"] = null;
                        Application[DY_TOP_Item + "_Htm"] = null;
                    }
                    else
                    {
                        SBIDAll.Append(DY_TOP_Item).Append(",");
                    }
                }
                DY_TOP_ID = SBIDAll.ToString().TrimEnd(new char[] { ',' });
            }
            // The current key is appended when pnx.IsIN does not find it in the list, so a list is
            // registered the first time it is asked for.
            if (pnx.IsIN(DY_TOP_Key, DY_TOP_ID) == "N")
            {
                DY_TOP_ID = DY_TOP_ID + "," + DY_TOP_Key;
            }
            Application["DY_TOP_ID"] = DY_TOP_ID;
            Application.UnLock();
            // With a stored build time, WaitTime becomes its age in minutes. More than 5 clears
            // the cached script and stamps a new build time before the rebuild below.
            if (Application[DY_TOP_Ref] != null)
            {
                上次更新缓存2008年1月8日15点05分15秒 = Convert.ToDateTime(Application[DY_TOP_Ref].ToString());
                WaitTime = Now.Subtract(上次更新缓存2008年1月8日15点05分15秒).TotalMinutes;
            }
            if (WaitTime > 5) //每5分钟更新
            {
                Application.Lock();
                Application[DY_TOP_Htm] = null;
                Application[DY_TOP_Ref] = Now;
                Application.UnLock();
            }
            // Builds only when no script is cached for this key, then writes the cached text as
            // the whole response.
            if (Application[DY_TOP_Htm] == null)
            {
                switch (pnx.SelSQL())
                {
                    case "0":
                        D2_1_SQL(SQL, dy_bt, URL, DY_TOP_Htm, U, Max);
                        break;
                    case "1":
                        D2_1_MDB(SQL, dy_bt, URL, DY_TOP_Htm, U, Max);
                        break;
                }
            }
            Response.Write(Application[DY_TOP_Htm]);
        }

        /// <summary>
        /// Runs the ranking query and builds a table with an optional caption row and one row per
        /// account, each name linking to URL?A=LookUser. At most Max rows are read.
        /// </summary>
        private void D2_1_SQL(string strSQL, string dy_bt, string URL, string DY_TOP_Htm, string U, int Max)
        {
            StringBuilder TopListAll = new StringBuilder();
            TopListAll.Append("<table class=DY_TOP_TB  cellspacing=1>");
            if (dy_bt != "")
            {
                TopListAll.Append("<tr class=DY_TOP_TR_BT><td colspan=2 class=DY_TOP_TD_BT>" + dy_bt + "</td></tr>");
            }
            string U1_1;
            SqlConnection myConnection = new SqlConnection(pnx.MySQL());
            myConnection.Open();
            SqlCommand myCommand;
            myCommand = new SqlCommand(strSQL, myConnection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            for (int A = 0; A < Max; A++)
            {
                if (myReader.Read())
                {
                    U1_1 = myReader["U1_1"].ToString();
                    TopListAll.Append("<tr class=DY_TOP_TR>");
                    TopListAll.Append("<td class=DY_TOP>");
                    TopListAll.Append("<a href=" + URL + "?A=LookUser&LookUser=" + U1_1 + " target=_blank class=DY_TOP_URL>");
                    TopListAll.Append(U1_1);
                    // The ranking value shown is column U, the same column the query ordered by.
                    TopListAll.Append("</a></td><td>").Append(myReader[U]).Append("</td>");
                    TopListAll.Append("</tr>");
                }
            }
            myConnection.Close();
            TopListAll.Append("</table>");
            // Double quotes are escaped with a backslash, so the table fits inside the
            // double-quoted document.write string stored under DY_TOP_Htm, and that stored value
            // is a complete script statement.
            TopListAll.Replace("\"", "\\\"");
            Application.Lock();
            Application[DY_TOP_Htm] = "document.write(\"" + TopListAll.ToString() + "\");";
            Application.UnLock();
            TopListAll.Length = 0;
        }

        /// <summary>
        /// OLE DB counterpart of D2_1_SQL, storing the same script text under the same key.
        /// </summary>
        private void D2_1_MDB(string strSQL, string dy_bt, string URL, string DY_TOP_Htm, string U, int Max)
        {
            StringBuilder TopListAll = new StringBuilder();
            TopListAll.Append("<table class=DY_TOP_TB  cellspacing=1>");
            if (dy_bt != "")
            {
                TopListAll.Append("<tr class=DY_TOP_TR_BT><td colspan=2 class=DY_TOP_TD_BT>" + dy_bt + "</td></tr>");
            }
            string U1_1;
            OleDbConnection myConnection = new OleDbConnection(pnx.MyMDB());
            myConnection.Open();
            OleDbCommand myCommand;
            myCommand = new OleDbCommand(strSQL, myConnection);
            OleDbDataReader myReader = myCommand.ExecuteReader();
            for (int A = 0; A < Max; A++)
            {
                if (myReader.Read())
                {
                    U1_1 = myReader["U1_1"].ToString();
                    TopListAll.Append("<tr class=DY_TOP_TR>");
                    TopListAll.Append("<td class=DY_TOP>");
                    TopListAll.Append("<a href=" + URL + "?A=LookUser&LookUser=" + U1_1 + " target=_blank class=DY_TOP_URL>");
                    TopListAll.Append(U1_1);
                    TopListAll.Append("</a></td><td>").Append(myReader[U]).Append("</td>");
                    TopListAll.Append("</tr>");
                }
            }
            myConnection.Close();
            TopListAll.Append("</table>");
            TopListAll.Replace("\"", "\\\"");
            Application.Lock();
            Application[DY_TOP_Htm] = "document.write(\"" + TopListAll.ToString() + "\");";
            Application.UnLock();
            TopListAll.Length = 0;
        }

        /// <summary>
        /// Answers with script: a ZCO(j) function that switches element j between hidden and shown
        /// by building and evaluating a statement, and four variables that pnx.Web_WZ fills by
        /// reference.
        /// </summary>
        private void D2_2()
        {
            string ZName = "";
            int ZOL_Web = 0;
            int ZOL_Reg = 0;
            int ZOL_Guest = 0;
            pnx.Web_WZ(ref ZOL_Web, ref ZOL_Reg, ref ZOL_Guest, ref ZName);

            Response.Write("function ZCO(j){x='if('+j+'.style.display==\"none\"){'+j+'.style.display=\"\";}else{'+j+'.style.display=\"none\";}';eval(x);}");
            Response.Write("ZOL_Web='" + ZOL_Web + "';");
            Response.Write("ZOL_Reg='" + ZOL_Reg + "';");
            Response.Write("ZOL_Guest='" + ZOL_Guest + "';");
            Response.Write("ZOL_Name='" + ZName + "';");
        }

        /// <summary>
        /// Builds a string from the current time, which Page_Load and several handlers pass to pnx
        /// methods. Year, month, day, hour and minute are joined without padding. Each character's
        /// code plus 3 plus its index is written as a number, with "-" between, and the same is
        /// done to that text with 30 in place of 3. A '5' at index 2 gives 53 + 3 + 2 = 58, and if
        /// the first pass began "58-", the second would begin 83-87-77. Calls within the same
        /// minute give the same text.
        /// </summary>
        private string evvitor()
        {
            string Z_0;
            int Z_e = 3;
            int Z_f = 30;
            DateTime THISNOW = System.DateTime.Now;
            Z_0 = THISNOW.Year.ToString() + THISNOW.Month.ToString() + THISNOW.Day.ToString() + THISNOW.Hour.ToString() + THISNOW.Minute.ToString();
            StringBuilder Z_2a = new StringBuilder();
            for (int i = 0; i < Z_0.Length; i++)
            {
                Z_2a.Append(Z_0[i] + Z_e + i).Append("-");
            }
            Z_0 = Z_2a.ToString().TrimEnd(new char[] { '-' });
            Z_2a.Length = 0;
            for (int i = 0; i < Z_0.Length; i++)
            {
                Z_2a.Append(Z_0[i] + Z_f + i).Append("-");
            }
            return Z_2a.ToString().TrimEnd(new char[] { '-' });
        }

        /// <summary>
        /// InitializeComponent adds Page_Load to the Load event before the base OnInit runs;
        /// without this call, this class would not attach Page_Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
