using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace AspxOS_Tools
{
    /// <summary>
    /// 会员系统：注册、登陆（p1 COOKIES）、权限、在线名单、等级与头像、翻页、UBB、邮件、上传、客户端检查脚本。
    /// </summary>
    public partial class pnx
    {
        //在线的有效时间（分钟）
        private const int OL_Minutes = 20;
        private static string Now_T() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        private int KeyNum()
        {
            int K;
            return int.TryParse(GetKey(), out K) ? K : 0;
        }

        #region 帐号与密码
        //过滤帐号：去掉空白和会破坏SQL、HTML、名单的字符，最长20个字
        public string GL_Login(string Name)
        {
            StringBuilder s = new StringBuilder();
            foreach (char c in (Name ?? "").Trim())
            {
                if (char.IsWhiteSpace(c) || char.IsControl(c) || "'\"<>,|;&%\\/=+#?*()[]{}`".IndexOf(c) >= 0) continue;
                s.Append(c);
            }
            string T = s.ToString();
            return T.Length > 20 ? T.Substring(0, 20) : T;
        }
        //密码的MD5（32位大写十六进制）
        public string MD5(string Pwd)
        {
            using (System.Security.Cryptography.MD5 M = System.Security.Cryptography.MD5.Create())
            {
                byte[] b = M.ComputeHash(Encoding.UTF8.GetBytes(Pwd ?? ""));
                StringBuilder s = new StringBuilder(32);
                foreach (byte x in b) s.Append(x.ToString("X2"));
                return s.ToString();
            }
        }
        //是否为已登陆的会员
        public string User_HY(string LoginName, string T)
        {
            if (string.IsNullOrEmpty(LoginName) || LoginName.Length > 20) return "N";
            return Rows(SelSQL(), "select U1_ID from P_QZ_U1 where U1_1=@p0", LoginName).Count > 0 ? "Y" : "N";
        }
        //写入登陆COOKIES（Days为0时关闭浏览器即失效）
        private void Login_CK(string LoginName, double Days)
        {
            WCK("p1", JiaMi("", LoginName, KeyNum()), Days);
            WCK("pnx.L", JiaMi("", LoginName, KeyNum()), 365);
        }

        //注册：返回 Y 成功；LoginName 保护帐号；CName2 手机号含禁用词；Email 邮箱已用；CName3 手机号已用；LoginName2 帐号已用
        public string User_Reg(string T)
        {
            string Name = GL_Login(cf("LoginName"));
            string Pwd = cf("LoginPwd");
            string EMail = cf("EMail").Trim();
            string CName = cf("CName").Trim();
            string Sex = cf("Sex") == "2" ? "2" : "1";
            if (Name == "" || Name != cf("LoginName").Trim() || Name.Length > 20 || Name == "游客") return "LoginName";
            foreach (string s in GetSet("5").Split(',', '，', '|'))
                if (s.Trim() != "" && string.Equals(s.Trim(), Name, StringComparison.OrdinalIgnoreCase)) return "LoginName";
            foreach (string s in GetSet("6").Split(',', '，', '|'))
                if (s.Trim() != "" && CName.IndexOf(s.Trim(), StringComparison.OrdinalIgnoreCase) >= 0) return "CName2";
            string Db = SelSQL();
            if (EMail != "" && Rows(Db, "select U1_ID from P_QZ_U1 where U1_5=@p0", EMail).Count > 0) return "Email";
            if (CName != "" && Rows(Db, "select U1_ID from P_QZ_U1 where U1_2=@p0", CName).Count > 0) return "CName3";
            if (Rows(Db, "select U1_ID from P_QZ_U1 where U1_1=@p0", Name).Count > 0) return "LoginName2";
            int Gift;
            if (!int.TryParse(GetSet("10_4"), out Gift)) Gift = 0;
            string NowT = Now_T();
            Exec(Db, "insert into P_QZ_U1(U1_1,U1_2,U1_3,U1_4,U1_5,U1_6,U1_7,U1_8,U1_9,U1_10,U1_11,U1_12,U1_13,U1_14,U1_15,U1_16,U1_17,U1_18,U1_19,U1_20,U1_21,U1_22,U1_23,U1_24,U1_25,U1_26,U1_27,U1_28,U1_29,U1_30,U1_31)"
                + " values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,'N',@p7,'face/10000.gif','','','',0,0,@p8,0,0,100,'','N','1','',0,@p9,0,0,0,0,0,0)", false,
                Name, CName, MD5(Pwd), NowT, EMail, NowT, User_IP(), Sex, 100 + Gift, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            //注册后即登陆
            Login_CK(Name, 0);
            return "Y";
        }

        //登陆：OK 为 Y 成功；A 同一帐号正在别处在线；N 失败
        public void User_Login(string T, string LoginName, string Pwd, string Hidden, double CookTime, string IP, ref string OK)
        {
            OK = "N";
            if (LoginName == "" || Login_Err_Num(IP) >= Err_Max()) return;
            if (User_U8_CK(LoginName, "H3") != "" || User_U8_CK(LoginName, "H4") != "" || User_U8_CK(LoginName, "H5") != "") return;
            List<Hashtable> L = Rows(SelSQL(), "select U1_1,U1_3 from P_QZ_U1 where U1_1=@p0", LoginName);
            if (L.Count == 0 || Str(L[0]["U1_3"]) != Pwd || Pwd == "") return;
            LoginName = Str(L[0]["U1_1"]);
            //同一帐号在其他IP在线
            string Key = "OL_User_" + LoginName;
            if (User_OL_CK(LoginName) == "Y" && App[Key + "_IP"] != null && App[Key + "_IP"].ToString() != IP)
            {
                OK = "A";
                return;
            }
            Exec(SelSQL(), "update P_QZ_U1 set U1_8=@p1 where U1_1=@p0", false, LoginName, Hidden == "Y" ? "Y" : "N");
            Login_CK(LoginName, CookTime);
            User_Cache(LoginName);
            OL_Add(LoginName, IP, Hidden == "Y");
            OK = "Y";
        }
        //连续登陆失败的次数上限（设置10_8_2，默认8次），锁定20分钟
        private int Err_Max()
        {
            int n;
            return int.TryParse(GetSet("10_8_2"), out n) && n > 0 ? n : 8;
        }
        private int Login_Err_Num(string IP)
        {
            int Num = 0;
            foreach (Hashtable R in Rows(SelSQL(), "select U1_3,U1_4 from P_QZ_U1_1 where U1_2=@p0", IP ?? ""))
            {
                DateTime D;
                int n;
                if (DateTime.TryParse(Str(R["U1_3"]), out D) && (DateTime.Now - D).TotalMinutes < OL_Minutes && int.TryParse(Str(R["U1_4"]), out n)) Num += n;
            }
            return Num;
        }
        //记录登陆失败：P_QZ_U1_1 (U1_1 帐号, U1_2 IP, U1_3 最后一次的时间, U1_4 次数)；不保存所填的密码
        public void User_Login_Err(string LoginName, string Pwd, string IP)
        {
            string Db = SelSQL();
            LoginName = GL_Login(LoginName);
            List<Hashtable> L = Rows(Db, "select ID,U1_4 from P_QZ_U1_1 where U1_1=@p0 and U1_2=@p1", LoginName, IP ?? "");
            if (L.Count == 0)
                Exec(Db, "insert into P_QZ_U1_1(U1_1,U1_2,U1_3,U1_4) values(@p0,@p1,@p2,'1')", false, LoginName, IP ?? "", Now_T());
            else
            {
                int n;
                int.TryParse(Str(L[0]["U1_4"]), out n);
                Exec(Db, "update P_QZ_U1_1 set U1_3=@p1,U1_4=@p2 where ID=@p0", false, Convert.ToInt32(L[0]["ID"]), Now_T(), Math.Min(n + 1, 99).ToString());
            }
        }
        //退出：清除COOKIES和在线记录
        public void User_Login_Out(string LoginName)
        {
            if (Ctx.Request.Cookies["p1"] != null) WCK("p1", "", -1);
            if (string.IsNullOrEmpty(LoginName) || LoginName.Length > 20) return;
            App.Lock();
            App["OL_User"] = List_Del(Str(App["OL_User"]), LoginName);
            App.UnLock();
        }

        //每次请求：刷新在线名单（会员 OL_User，游客 OL_Guest），清除超时的记录
        public void User_Login_CK(string LoginName)
        {
            string IP = User_IP();
            if (User_HY(LoginName, "") == "Y")
            {
                if (App["OL_User_" + LoginName + "_U1_1"] == null) User_Cache(LoginName);
                OL_Add(LoginName, IP, Str(App["OL_User_" + LoginName + "_U1_8"]) == "Y");
            }
            else
            {
                App.Lock();
                if (IsIN(IP, Str(App["OL_Guest"])) == "N") App["OL_Guest"] = List_Add(Str(App["OL_Guest"]), IP);
                App["OL_Guest_" + IP + "_U1_6"] = DateTime.Now;
                App.UnLock();
            }
            OL_Clean();
        }
        private void OL_Add(string LoginName, string IP, bool Hidden)
        {
            App.Lock();
            string Key = "OL_User_" + LoginName;
            App[Key + "_U1_6"] = DateTime.Now;
            App[Key + "_IP"] = IP;
            App["OL_User"] = Hidden ? List_Del(Str(App["OL_User"]), LoginName) : (IsIN(LoginName, Str(App["OL_User"])) == "Y" ? Str(App["OL_User"]) : List_Add(Str(App["OL_User"]), LoginName));
            //会员登陆后，这个IP不再算游客
            App["OL_Guest"] = List_Del(Str(App["OL_Guest"]), IP);
            App.UnLock();
        }
        private void OL_Clean()
        {
            DateTime Last = App["OL_Clean"] is DateTime ? (DateTime)App["OL_Clean"] : DateTime.MinValue;
            if ((DateTime.Now - Last).TotalMinutes < 1) return;
            App.Lock();
            App["OL_Clean"] = DateTime.Now;
            foreach (string L in new string[] { "OL_User", "OL_Guest" })
            {
                StringBuilder Keep = new StringBuilder();
                foreach (string s in Str(App[L]).Split(','))
                {
                    if (s == "") continue;
                    object t = App[L + "_" + s + "_U1_6"];
                    if (t is DateTime && (DateTime.Now - (DateTime)t).TotalMinutes < OL_Minutes) Keep.Append(s).Append(',');
                }
                App[L] = Keep.ToString().TrimEnd(',');
            }
            App.UnLock();
        }
        private static string List_Add(string List, string Item) { return List == "" ? Item : List + "," + Item; }
        private static string List_Del(string List, string Item)
        {
            StringBuilder s = new StringBuilder();
            foreach (string x in List.Split(','))
                if (x != "" && x != Item) s.Append(x).Append(',');
            return s.ToString().TrimEnd(',');
        }
        //会员是否在线
        public string User_OL_CK(string LoginName)
        {
            if (IsIN(LoginName ?? "", Str(App["OL_User"])) == "N") return "N";
            object t = App["OL_User_" + LoginName + "_U1_6"];
            return t is DateTime && (DateTime.Now - (DateTime)t).TotalMinutes < OL_Minutes ? "Y" : "N";
        }
        //全站在线：总数、会员数、游客数、会员名单
        public void Web_WZ(ref int Web, ref int Reg, ref int Guest, ref string Names)
        {
            OL_Clean();
            string U = Str(App["OL_User"]);
            string G = Str(App["OL_Guest"]);
            Reg = U == "" ? 0 : U.Split(',').Length;
            Guest = G == "" ? 0 : G.Split(',').Length;
            Web = Reg + Guest;
            Names = U;
        }
        public string User_IP() { return Ctx.Request.UserHostAddress ?? ""; }
        //隐藏IP的最后一段
        public string User_IP2(string IP)
        {
            IP = IP ?? "";
            int i = IP.LastIndexOfAny(new char[] { '.', ':' });
            return i < 0 ? IP : IP.Substring(0, i + 1) + "*";
        }
        #endregion

        #region 会员缓存
        //更新会员的缓存（在线名单显示的数值）
        public void User_Cache(string LoginName)
        {
            List<Hashtable> L = Rows(SelSQL(), "select U1_1,U1_8,U1_14,U1_16,U1_18,U1_19 from P_QZ_U1 where U1_1=@p0", LoginName ?? "");
            if (L.Count == 0) { User_Cache_Del(LoginName); return; }
            App.Lock();
            foreach (string F in new string[] { "U1_1", "U1_8", "U1_14", "U1_16", "U1_18", "U1_19" })
                App["OL_User_" + LoginName + "_" + F] = Str(L[0][F]);
            App.UnLock();
        }
        public void User_Cache_Del(string LoginName)
        {
            App.Lock();
            foreach (string F in new string[] { "U1_1", "U1_8", "U1_14", "U1_16", "U1_18", "U1_19" })
                App.Remove("OL_User_" + LoginName + "_" + F);
            App.UnLock();
        }
        //会员的发贴数、可用分、被删贴数、信用值
        public void MyU(string LoginName, ref int U1_14, ref int U1_16, ref int U1_18, ref int U1_19)
        {
            List<Hashtable> L = Rows(SelSQL(), "select U1_14,U1_16,U1_18,U1_19 from P_QZ_U1 where U1_1=@p0", LoginName ?? "");
            if (L.Count == 0) return;
            U1_14 = Int(L[0]["U1_14"]);
            U1_16 = Int(L[0]["U1_16"]);
            U1_18 = Int(L[0]["U1_18"]);
            U1_19 = Int(L[0]["U1_19"]);
        }
        private static int Int(object o)
        {
            double d;
            return double.TryParse(Str(o), out d) ? (int)d : 0;
        }
        #endregion

        #region 权限与限制
        //P_QZ_U3：U3_1 模块，U3_2 权限项目（逗号分隔）；系统主管（A0 为 1）拥有全部权限
        public string User_Power(string LoginName, string U3_1, string U3_2)
        {
            if (string.IsNullOrEmpty(LoginName) || LoginName.Length > 20) return "N";
            foreach (Hashtable R in Rows(SelSQL(), "select U3_1,U3_2 from P_QZ_U3 where U1_1=@p0", LoginName))
            {
                string M = Str(R["U3_1"]), P = Str(R["U3_2"]);
                if (M == "A0" && IsIN("1", P) == "Y") return "Y";
                if (M == U3_1 && IsIN(U3_2, P) == "Y") return "Y";
            }
            return "N";
        }
        //帐号限制 P_QZ_U8：H1 屏蔽发言 H2 禁止发言 H3 禁止登陆（U8_2 到期时间）；H4 死机（U8_2 次数）；H5 锁死IP（U1_1 为IP）；H6 封闭IP段（U1_1 为 起,止），H5 时一并检查
        public string User_U8_CK(string LoginName, string U8_1)
        {
            string Db = SelSQL();
            if (U8_1 == "H5")
            {
                string IP = User_IP();
                foreach (Hashtable R in Rows(Db, "select U1_1,U8_2 from P_QZ_U8 where U8_1 in ('H5','H6')"))
                {
                    string L = Str(R["U1_1"]).Trim();
                    string[] D = L.Split(',');
                    if ((L == IP || L.EndsWith("*") && IP.StartsWith(L.TrimEnd('*'))
                        || D.Length == 2 && string.CompareOrdinal(IP_Key(D[0]), IP_Key(IP)) <= 0 && string.CompareOrdinal(IP_Key(IP), IP_Key(D[1])) <= 0) && Not_Over(Str(R["U8_2"])))
                        return "你的IP已被锁定，解锁时间：" + Str(R["U8_2"]);
                }
                return "";
            }
            List<Hashtable> U = Rows(Db, "select U8_ID,U8_2 from P_QZ_U8 where U1_1=@p0 and U8_1=@p1", LoginName ?? "", U8_1);
            if (U.Count == 0) return "";
            string U8_2 = Str(U[0]["U8_2"]);
            switch (U8_1)
            {
                case "H1":
                    return Not_Over(U8_2) ? "该会员的发言已被屏蔽" : "";
                case "H2":
                    return Not_Over(U8_2) ? "你已被禁止发言，解禁时间：" + U8_2 : "";
                case "H3":
                    return Not_Over(U8_2) ? "你的帐号已被禁止登陆，解禁时间：" + U8_2 : "";
                case "H4":
                    int n;
                    if (!int.TryParse(U8_2, out n) || n < 1) return "";
                    Exec(Db, "update P_QZ_U8 set U8_2=@p1 where U8_ID=@p0", false, Convert.ToInt32(U[0]["U8_ID"]), (n - 1).ToString());
                    return "你的帐号已被冻结（剩余" + (n - 1) + "次）";
            }
            return "";
        }
        //IP 各段补足三位，便于按字符比较先后
        private static string IP_Key(string IP) { return string.Join(".", Array.ConvertAll(IP.Trim().Split('.'), x => x.Trim().PadLeft(3, '0'))); }
        //到期时间还没到
        private static bool Not_Over(string Time)
        {
            DateTime D;
            return DateTime.TryParse(Time, out D) && D > DateTime.Now;
        }
        #endregion

        #region 邮箱、等级、头像
        //站内信件：总数和新信件数（Session缓存1分钟，发信和删信后清空）
        public void User_Email_CK(string LoginName, ref string Max, ref string NewMax)
        {
            HttpContext C = Ctx;
            if (User_HY(LoginName, "") != "Y") { Max = "0"; NewMax = "0"; return; }
            object Ref = C.Session["User_Email_Ref"];
            if (C.Session["User_Email_MaxEmail"] == null || !(Ref is DateTime) || (DateTime.Now - (DateTime)Ref).TotalMinutes >= 1)
            {
                C.Session["User_Email_MaxEmail"] = this.Max(SelSQL(), "select count(*) as c from P_QZ_U7 where U7_4='N' and U1_1_2=@p0", LoginName);
                C.Session["User_Email_MaxNewEmail"] = this.Max(SelSQL(), "select count(*) as c from P_QZ_U7 where U7_4='N' and U7_6='Y' and U1_1_2=@p0", LoginName);
                C.Session["User_Email_Ref"] = DateTime.Now;
            }
            Max = Str(C.Session["User_Email_MaxEmail"]);
            NewMax = Str(C.Session["User_Email_MaxNewEmail"]);
        }

        //等级：等级分 = 发贴数 + 精华×10 + 专家分 + 在线积分 - 被删贴×5；第n级需要 20×n×n 分
        public int User_Lev(string U1_14, string U1_15, string U1_17, string U1_18, string U1_19, string U1_24, ref int Score, ref int Next)
        {
            Score = Int(U1_14) + Int(U1_15) * 10 + Int(U1_17) + Int(U1_24) - Int(U1_18) * 5;
            if (Score < 0) Score = 0;
            int Max = Math.Max(GetSet("9_22").Split(',').Length - 1, 1);
            int Lev = 0;
            while (Lev < Max && 20 * (Lev + 1) * (Lev + 1) <= Score) Lev++;
            Next = Lev < Max ? 20 * (Lev + 1) * (Lev + 1) : Score;
            return Lev;
        }
        //等级称号（设置9_22）
        public string User_LevTxt(int Lev)
        {
            string[] T = GetSet("9_22").Split(',');
            return Lev >= 0 && Lev < T.Length ? T[Lev] : "";
        }
        //头像：选了上传的头像（U1_22 为 N）且已通过（U1_21=Y）时用上传的，否则用系统头像
        public string User_Face(string U1_10, string U1_20, string U1_21, string U1_22)
        {
            string F = U1_10 == "" ? "face/10000.gif" : U1_10;
            if (U1_22 == "N" && U1_21 == "Y" && U1_20 != "") F = U1_20;
            return "<img src='" + HttpUtility.HtmlAttributeEncode(F) + "' border=0>";
        }
        #endregion

        #region 页面位置、翻页
        private static readonly string[,] MB_Name = {
            {"U","00","上传页的CSS"},{"U","02","导航模版"},{"U","1","申请帐号"},{"U","2","会员注册"},{"U","2A","会员注册2"},{"U","3","会员登陆"},
            {"U","4","会员资料"},{"U","5","修改资料"},{"U","6","修改资料2"},{"U","7","修改密码"},{"U","8","找回密码"},{"U","9","找回密码2"},
            {"U","10","社区信箱"},{"U","12","信件阅读"},{"U","13","网址收藏"},{"U","14","翻页模版"},{"U","15","通 讯 录"},{"U","17","通讯修改"},
            {"U","18","记 事 本"},{"U","20","记事修改"},{"U","21","记事阅读"},{"U","22","查看在线"},
            {"B","00","上传页的CSS"},{"B","02","导航模版"},{"B","1","左面目录树"},{"B","2","框架中间页"},{"B","3","主题列表页"},{"B","4","配置兴趣页"},
            {"B","5","发贴返回页"},{"B","7","翻页模版"},{"B","9","论坛发贴页"},{"B","10","上传查看页"},{"B","14","阅读贴子页"},{"B","19","移动贴子页"},
            {"B","22","小字报发贴页"},{"B","26","投票栏模板"},{"B","28","小字报阅读页"},{"B","32","平铺式首页"},{"B","36","总览式首页"},
            {"D","02","导航模版"},{"D","2","下载分类"},{"D","3","下载列表"},{"D","4","发布软件"},{"D","5","发布结果"},{"D","6","翻页模版"},
            {"I","02","导航链接"},{"I","1","首页管理"},
            {"F","02","导航模版"},{"F","1","左面目录树"},{"F","2","ServU首页"},{"F","3","创建新帐号"},{"F","4","杳看许可页"},{"F","5","帐户列表页"},{"F","6","帐户修改页"},{"F","7","帐号修改页"}
        };
        //模版的名称
        public string GetMB(string M1_1, string M1_2)
        {
            for (int i = 0; i < MB_Name.GetLength(0); i++)
                if (MB_Name[i, 0] == M1_1 && MB_Name[i, 1] == M1_2) return MB_Name[i, 2];
            return "";
        }

        //翻页：模版（如 U/14、B/7、D/6）中的占位符
        //  <!--记录总数--> <!--每页数量--> <!--总页数--> <!--当前页数-->
        //  <!--首页地址--> <!--上页地址--> <!--下页地址--> <!--尾页地址-->（链接地址）
        //  <!--翻页页面--> <!--翻页参数-->（跳页表单的 action 和隐藏字段，表单里放 <input name=NextPage8>）
        //M1_1为空或没有模版时用内置的样式
        public string PageEnd(string M1_1, string M1_2, int Count, int Size, int Pages, int Index, string A)
        {
            if (Size < 1) Size = 1;
            int All = Math.Max((Count + Size - 1) / Size, 1);
            if (Index < 0) Index = 0;
            if (Index > All - 1) Index = All - 1;
            string Page = Path.GetFileName(Ctx.Request.Path);
            string Url = Page + "?A=" + A + "&NextPage=";
            StringBuilder Hid = new StringBuilder();
            foreach (string p in ("A=" + A).Split('&'))
            {
                int e = p.IndexOf('=');
                if (e < 1) continue;
                Hid.Append("<input type=hidden name=\"").Append(HttpUtility.HtmlAttributeEncode(p.Substring(0, e))).Append("\" value=\"")
                    .Append(HttpUtility.HtmlAttributeEncode(p.Substring(e + 1))).Append("\">");
            }
            string MB = M1_1 == "" ? "" : ReadMB(M1_1, M1_2);
            if (MB == "")
                MB = "<table width=100% cellspacing=0 cellpadding=4><form method=get action='<!--翻页页面-->'><tr><td align=right style=font-size:12px>"
                    + "共<!--记录总数-->条 每页<!--每页数量-->条 第<!--当前页数-->/<!--总页数-->页 "
                    + "<a href='<!--首页地址-->'>首页</a> <a href='<!--上页地址-->'>上一页</a> <a href='<!--下页地址-->'>下一页</a> <a href='<!--尾页地址-->'>尾页</a> "
                    + "<!--翻页参数-->转到<input name=NextPage8 size=3>页 <input type=submit value=GO></td></tr></form></table>";
            return new StringBuilder(MB)
                .Replace("<!--记录总数-->", Count.ToString())
                .Replace("<!--每页数量-->", Size.ToString())
                .Replace("<!--总页数-->", All.ToString())
                .Replace("<!--当前页数-->", (Index + 1).ToString())
                .Replace("<!--首页地址-->", Url + "0")
                .Replace("<!--上页地址-->", Url + Math.Max(Index - 1, 0))
                .Replace("<!--下页地址-->", Url + Math.Min(Index + 1, All - 1))
                .Replace("<!--尾页地址-->", Page + "?A=" + A + "&PageEnd=Y")
                .Replace("<!--翻页页面-->", Page)
                .Replace("<!--翻页参数-->", Hid.ToString())
                .ToString();
        }
        #endregion

        #region 文字过滤、UBB
        //去掉脚本（签名、贴子）
        public string GL_Set6(string s)
        {
            s = s ?? "";
            s = Regex.Replace(s, "<\\s*/?\\s*(script|iframe|frame|object|embed|applet|meta|link|style)[^>]*>", "", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "(java|vb)script\\s*:", "", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "\\bon[a-z]+\\s*=", "", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "expression\\s*\\(", "", RegexOptions.IgnoreCase);
            return s;
        }
        //UBB地址只允许 http/https/ftp/mailto 或站内的相对地址
        private static string Ubb_Url(string u)
        {
            u = (u ?? "").Trim().Replace("\"", "").Replace("'", "").Replace("<", "").Replace(">", "");
            if (Regex.IsMatch(u, "^(https?|ftp|mailto):", RegexOptions.IgnoreCase)) return u;
            if (Regex.IsMatch(u, "^[a-z][a-z0-9+.-]*:", RegexOptions.IgnoreCase)) return "#";
            return u;
        }
        //单行文字（标题）的UBB：粗体、斜体、下划线、颜色
        public string ubb2(string s)
        {
            s = s ?? "";
            s = Regex.Replace(s, "\\[b\\](.*?)\\[/b\\]", "<b>$1</b>", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "\\[i\\](.*?)\\[/i\\]", "<i>$1</i>", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "\\[u\\](.*?)\\[/u\\]", "<u>$1</u>", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "\\[color=([#a-z0-9]{1,20})\\](.*?)\\[/color\\]", "<font color=$1>$2</font>", RegexOptions.IgnoreCase);
            return s;
        }
        //正文的UBB
        public string ubb(string s)
        {
            s = ubb2(s);
            RegexOptions O = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            s = Regex.Replace(s, "\\[size=([1-7])\\](.*?)\\[/size\\]", "<font size=$1>$2</font>", O);
            s = Regex.Replace(s, "\\[face=([^\\]<>\"']{1,30})\\](.*?)\\[/face\\]", "<font face=\"$1\">$2</font>", O);
            s = Regex.Replace(s, "\\[align=(left|center|right)\\](.*?)\\[/align\\]", "<div align=$1>$2</div>", O);
            s = Regex.Replace(s, "\\[center\\](.*?)\\[/center\\]", "<center>$1</center>", O);
            s = Regex.Replace(s, "\\[quote\\](.*?)\\[/quote\\]", "<blockquote style=\"border:1px solid #ccc;padding:6px;background:#f8f8f8\">$1</blockquote>", O);
            s = Regex.Replace(s, "\\[code\\](.*?)\\[/code\\]", "<pre style=\"border:1px solid #ccc;padding:6px;background:#f8f8f8\">$1</pre>", O);
            s = Regex.Replace(s, "\\[img\\](.*?)\\[/img\\]", m => "<img src=\"" + Ubb_Url(m.Groups[1].Value) + "\" border=0 onload=\"if(this.width>570)this.width=570\">", O);
            s = Regex.Replace(s, "\\[url=([^\\]]*)\\](.*?)\\[/url\\]", m => "<a href=\"" + Ubb_Url(m.Groups[1].Value) + "\" target=_blank>" + m.Groups[2].Value + "</a>", O);
            s = Regex.Replace(s, "\\[url\\](.*?)\\[/url\\]", m => "<a href=\"" + Ubb_Url(m.Groups[1].Value) + "\" target=_blank>" + m.Groups[1].Value + "</a>", O);
            s = Regex.Replace(s, "\\[email\\](.*?)\\[/email\\]", m => "<a href=\"mailto:" + Ubb_Url(m.Groups[1].Value) + "\">" + m.Groups[1].Value + "</a>", O);
            s = Regex.Replace(s, "\\[flash\\](.*?)\\[/flash\\]", m => "<embed src=\"" + Ubb_Url(m.Groups[1].Value) + "\" width=500 height=300 type=\"application/x-shockwave-flash\"></embed>", O);
            s = Regex.Replace(s, "\\[rm=(\\d{1,4}),(\\d{1,4})\\](.*?)\\[/rm\\]", m => "<embed src=\"" + Ubb_Url(m.Groups[3].Value) + "\" width=" + m.Groups[1].Value + " height=" + m.Groups[2].Value + " autostart=false></embed>", O);
            //换行保留在<br>之后：投票贴按换行分开各个项目
            return Regex.Replace(s, "\r?\n", "<br>\n");
        }
        #endregion

        #region 客户端检查脚本
        //表单检查：CkTxt 非法字符，CkTxt2 不能为空，CkEmail 邮箱格式，CkNum 数字，GetLen 字节长度，isnum 只能输入数字
        public void JsCk()
        {
            Ctx.Response.Write("<script>"
                + "function GetLen(s){var n=0;for(var i=0;i<s.length;i++){n+=s.charCodeAt(i)>255?2:1;}return n;}"
                + "function CkTxt(v,t){if(/['\"<>,|;&%\\\\\\/=+#?*()\\[\\]{}`\\s]/.test(v)){alert(t+'中含有非法字符！');return 0;}return 1;}"
                + "function CkTxt2(v,t){if(v.replace(/^\\s+|\\s+$/g,'')==''){alert(t+'不能为空！');return 0;}return 1;}"
                + "function CkEmail(v,t){if(!/^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$/.test(v)){alert(t+'的格式不正确！');return 0;}return 1;}"
                + "function CkNum(v,t){if(!/^-?\\d+$/.test(v)){alert(t+'只能是数字！');return 0;}return 1;}"
                + "function isnum(){var e=window.event;if(e&&(e.keyCode<48||e.keyCode>57)){e.returnValue=false;}}"
                + "</script>");
        }
        //显示/隐藏：CO(编号)
        public void JsCo()
        {
            Ctx.Response.Write("<script>function CO(j){var o=document.getElementById(j);if(!o)return;o.style.display=(o.style.display=='none')?'':'none';}</script>");
        }
        #endregion

        #region 邮件
        //网站发送邮件的设置（9_2）：服务器[:端口],帐号,密码,后缀,组件(J|W)
        public void GetMailSet(ref string Server, ref string User, ref string Pwd, ref string Suffix, ref string Com)
        {
            string[] S = GetSet("9_2").Split(',');
            Server = S.Length > 0 ? S[0] : "";
            User = S.Length > 1 ? S[1] : "";
            Pwd = S.Length > 2 ? S[2] : "";
            Suffix = S.Length > 3 ? S[3] : "";
            Com = S.Length > 4 ? S[4] : "";
        }
        public string SendMail(string To, string Subject, string Body)
        {
            string Server = "", User = "", Pwd = "", Suffix = "", Com = "";
            GetMailSet(ref Server, ref User, ref Pwd, ref Suffix, ref Com);
            return SendMail(To, Subject, Body, Server, User, Pwd, Suffix, Com, User + Suffix);
        }
        //发送HTML邮件，成功返回Y；J（Jmail）和W（Windows自带）都经SMTP发送
        public string SendMail(string To, string Subject, string Body, string Server, string User, string Pwd, string Suffix, string Com, string From)
        {
            try
            {
                if ((To ?? "").Trim() == "" || (Server ?? "").Trim() == "") return "N";
                string Host = Server.Trim();
                int Port = 25;
                int i = Host.LastIndexOf(':');
                if (i > 0 && int.TryParse(Host.Substring(i + 1), out Port)) Host = Host.Substring(0, i);
                else Port = 25;
                if (From == null || From.IndexOf('@') < 0) From = User.IndexOf('@') > 0 ? User : User + Suffix;
                if (From.IndexOf('@') < 0) From = "web@" + Host;
                using (MailMessage M = new MailMessage(From, To.Trim(), Subject ?? "", Body ?? ""))
                using (SmtpClient C = new SmtpClient(Host, Port))
                {
                    M.IsBodyHtml = true;
                    M.BodyEncoding = Encoding.UTF8;
                    M.SubjectEncoding = Encoding.UTF8;
                    C.Timeout = 20000;
                    if (!string.IsNullOrEmpty(Pwd)) C.Credentials = new System.Net.NetworkCredential(User, Pwd);
                    C.Send(M);
                }
                return "Y";
            }
            catch (Exception)
            {
                return "N";
            }
        }
        #endregion

        #region 上传
        //上传文件：保存为 目录/保存名+扩展名，图片另存缩略图 目录/保存名+S+扩展名（宽不超过 Thumb 像素）
        //  MaxW/MaxH 图片的最大尺寸，MaxKB 文件的最大KB数，Del=Y 新文件通过检查后删掉同名的旧文件
        //  返回：Ext 扩展名（如 .jpg），Size KB数，Msg 出错信息，OK Y/N，Type 1图片 0其他，Bytes 字节数
        public void UpLoadFile(HttpPostedFile File1, string Types, string SaveName, string Folder, int MaxW, int MaxH, int Thumb, int MaxKB, string Class_ID, string Del,
            ref string Ext, ref double Size, ref string Msg, ref string OK, ref int Type, ref int Bytes)
        {
            OK = "N";
            if (File1 == null || File1.ContentLength < 1 || string.IsNullOrEmpty(File1.FileName)) { Msg = "请选择要上传的文件！"; return; }
            if (SaveName == "" || Folder == "") { Msg = "非法操作！"; return; }
            Ext = Path.GetExtension(Path.GetFileName(File1.FileName.Replace('\\', '/'))).ToLower();
            if (Ext == "" || IsIN(Ext.TrimStart('.'), (Types ?? "").ToLower().Replace(" ", "")) == "N") { Msg = "不允许上传这种类型的文件！允许的类型：" + Types; return; }
            Bytes = File1.ContentLength;
            Size = Math.Ceiling(Bytes / 1024.0);
            if (MaxKB > 0 && Size > MaxKB) { Msg = "文件太大了！最大只能上传" + MaxKB + "KB。"; return; }
            string Dir = Ctx.Server.MapPath("~/" + Folder.Trim('/'));
            string Full = Path.Combine(Dir, SaveName + Ext);
            string FullS = Path.Combine(Dir, SaveName + "S" + Ext);
            if (!Path.GetFullPath(Full).StartsWith(Path.GetFullPath(Dir))) { Msg = "非法操作！"; return; }
            Directory.CreateDirectory(Path.GetDirectoryName(Full));
            bool Img = IsIN(Ext, ".jpg,.jpeg,.gif,.png,.bmp") == "Y";
            Type = Img ? 1 : 0;
            System.Drawing.Bitmap B = null;
            if (Img)
            {
                try
                {
                    using (System.Drawing.Image P = System.Drawing.Image.FromStream(File1.InputStream))
                    {
                        if ((MaxW > 0 && P.Width > MaxW) || (MaxH > 0 && P.Height > MaxH))
                        {
                            Msg = "图片太大了！最大尺寸为" + MaxW + "×" + MaxH + "。";
                            return;
                        }
                        int W = P.Width, H = P.Height;
                        if (Thumb > 0 && W > Thumb) { H = Math.Max(1, H * Thumb / W); W = Thumb; }
                        B = new System.Drawing.Bitmap(P, W, H);
                    }
                }
                catch (Exception)
                {
                    //不是有效的图片
                    Msg = "上传的文件不是有效的图片！";
                    return;
                }
            }
            if (Del == "Y")
                foreach (string f in Directory.GetFiles(Path.GetDirectoryName(Full), Path.GetFileName(SaveName) + "*"))
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (n == Path.GetFileName(SaveName) || n == Path.GetFileName(SaveName) + "S") System.IO.File.Delete(f);
                }
            File1.SaveAs(Full);
            //缩略图经 FileStream 写出，像 SaveAs 的文件一样可读
            if (B != null)
                using (B)
                using (FileStream F = new FileStream(FullS, FileMode.Create))
                    B.Save(F, Ext == ".gif" ? System.Drawing.Imaging.ImageFormat.Gif : Ext == ".png" ? System.Drawing.Imaging.ImageFormat.Png : Ext == ".bmp" ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Jpeg);
            Msg = "上传成功！";
            OK = "Y";
        }
        #endregion
    }
}
