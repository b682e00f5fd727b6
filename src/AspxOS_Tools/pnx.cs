using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;

namespace AspxOS_Tools
{
    /// <summary>
    /// 公用类：请求、COOKIES、网站参数(MySet.aspx)、数据库、系统设置、模版、网页、加密、授权、版权。
    /// 各模块专用的成员在 pnx.*.cs 中。
    /// </summary>
    public partial class pnx
    {
        private static HttpContext Ctx { get { return HttpContext.Current; } }
        private static HttpApplicationState App { get { return HttpContext.Current.Application; } }

        #region 请求
        //地址栏没有时读表单（表单以隐藏字段 A 提交命令）
        public string ck(string Name) { return Ctx.Request.QueryString[Name] ?? Ctx.Request.Form[Name] ?? ""; }
        public string cf(string Name) { return Ctx.Request.Form[Name] ?? ""; }
        //写入数据库用：单引号转义，保留HTML
        public string cfw(string Name) { return cf(Name).Replace("'", "''"); }
        public string ckw(string Name) { return ck(Name).Replace("'", "''"); }
        //用户输入的文字：HTML编码并转义单引号
        public string cfw2(string Name) { return HttpUtility.HtmlEncode(cf(Name)).Replace("'", "''"); }
        public string ckw2(string Name) { return HttpUtility.HtmlEncode(ck(Name)).Replace("'", "''"); }
        #endregion

        #region COOKIES
        public string GCK(string Name)
        {
            HttpCookie c = Ctx.Request.Cookies[Name];
            return c == null ? "" : HttpUtility.UrlDecode(c.Value ?? "");
        }
        public void WCK(string Name, string Value, double Days)
        {
            HttpCookie c = new HttpCookie(Name, HttpUtility.UrlEncode(Value ?? ""));
            if (Days != 0) c.Expires = DateTime.Now.AddDays(Days);
            Ctx.Response.Cookies.Set(c);
        }
        public void WCKM(string Name, string Value, double Days) { WCK(Name, Value, Days); }
        #endregion

        #region 跳转
        public void GoTo(string Url) { GoTo(Url, ""); }
        public void GoTo(string Url, string Msg)
        {
            HttpResponse R = Ctx.Response;
            R.Write("<script>");
            if (Msg != "") R.Write("alert('" + JsStr(Msg) + "');");
            R.Write("location.href='" + JsStr(Url) + "';</script>");
            R.End();
        }
        private static string JsStr(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3c");
        }
        #endregion

        #region 网站参数 MySet.aspx
        //读取加密存档的网站参数 I1..I10
        public string GetMy(string Key)
        {
            string[] My = App["Myset_ID"] as string[];
            if (My == null)
            {
                My = new string[10];
                string File1 = Ctx.Server.MapPath("~/MySet.aspx");
                if (File.Exists(File1))
                {
                    string Body = File.ReadAllText(File1);
                    int i = Body.LastIndexOf("%>");
                    if (i >= 0) Body = Body.Substring(i + 2);
                    string[] Item = JieMi("", JieMi("", Body.Trim(), "5"), "3").Split('|');
                    for (int n = 0; n < Item.Length && n < 10; n++) My[n] = JieMi("", Item[n], "8");
                }
                else
                {
                    //还没有安装：免费版，Access 数据库在默认路径，安全检查开关为放行
                    My[4] = "Data/#AspxOS.MDB"; My[8] = "1"; My[9] = "0";
                }
                App.Lock(); App["Myset_ID"] = My; App.UnLock();
            }
            int No;
            if (!Key.StartsWith("I") || !int.TryParse(Key.Substring(1), out No) || No < 1 || No > 10) return "";
            return My[No - 1] ?? "";
        }
        //0：MSSQL数据库 1：Access数据库（默认）
        public string SelSQL() { return GetMy("I9") == "0" ? "0" : "1"; }
        public string MyUrl() { return GetMy("I6"); }
        public string MyMDB()
        {
            string I5 = GetMy("I5");
            if (I5 == "") I5 = "Data/#AspxOS.MDB";
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Ctx.Server.MapPath("~/" + I5.TrimStart('/'));
        }
        public string MySQL()
        {
            return "Data Source=" + GetMy("I1") + ";Initial Catalog=" + GetMy("I4") + ";User ID=" + GetMy("I2") + ";Password=" + GetMy("I3") + ";";
        }
        #endregion

        #region 数据库
        //执行查询，按列名返回各行（列名不分大小写）；Db：0=MSSQL 1=Access
        private List<Hashtable> Rows(string Db, string Sql, params object[] Args)
        {
            List<Hashtable> L = new List<Hashtable>();
            if (Db == "0")
            {
                using (SqlConnection Conn = new SqlConnection(MySQL()))
                {
                    Conn.Open();
                    SqlCommand Cmd = new SqlCommand(Sql, Conn);
                    for (int i = 0; i < Args.Length; i++) Cmd.Parameters.AddWithValue("@p" + i, Args[i]);
                    using (SqlDataReader R = Cmd.ExecuteReader())
                        while (R.Read()) L.Add(Row(R.FieldCount, R.GetName, R.GetValue));
                }
            }
            else
            {
                using (OleDbConnection Conn = new OleDbConnection(MyMDB()))
                {
                    Conn.Open();
                    OleDbCommand Cmd = new OleDbCommand(Sql, Conn);
                    for (int i = 0; i < Args.Length; i++) Cmd.Parameters.AddWithValue("@p" + i, Args[i]);
                    using (OleDbDataReader R = Cmd.ExecuteReader())
                        while (R.Read()) L.Add(Row(R.FieldCount, R.GetName, R.GetValue));
                }
            }
            return L;
        }
        private static Hashtable Row(int N, Func<int, string> Name, Func<int, object> Value)
        {
            Hashtable H = new Hashtable(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < N; i++) H[Name(i)] = Value(i);
            return H;
        }
        //执行写操作，出错时抛出异常；返回新记录的编号（如有）
        private string Exec(string Db, string Sql, bool NewID, params object[] Args)
        {
            if (Db == "0")
            {
                using (SqlConnection Conn = new SqlConnection(MySQL()))
                {
                    Conn.Open();
                    SqlCommand Cmd = new SqlCommand(Sql, Conn);
                    for (int i = 0; i < Args.Length; i++) Cmd.Parameters.AddWithValue("@p" + i, Args[i]);
                    Cmd.ExecuteNonQuery();
                    if (!NewID) return "";
                    object o = new SqlCommand("select @@IDENTITY", Conn).ExecuteScalar();
                    return o == null || o is DBNull ? "" : Convert.ToInt64(o).ToString();
                }
            }
            using (OleDbConnection Conn = new OleDbConnection(MyMDB()))
            {
                Conn.Open();
                OleDbCommand Cmd = new OleDbCommand(Sql, Conn);
                for (int i = 0; i < Args.Length; i++) Cmd.Parameters.AddWithValue("@p" + i, Args[i]);
                Cmd.ExecuteNonQuery();
                return "";
            }
        }
        private static string Str(object o) { return o == null ? "" : o.ToString(); }

        public void WriteDB(string Sql, params object[] Args) { Exec(SelSQL(), Sql, false, Args); }
        public void WriteSql(string Sql) { Exec("0", Sql, false); }
        public void WriteSql(string Sql, ref string NewID) { NewID = Exec("0", Sql, true); }
        public void WriteMdb(string Sql) { Exec("1", Sql, false); }

        private string Get(string Db, string Sql, string Field, params object[] Args)
        {
            List<Hashtable> L = Rows(Db, Sql, Args);
            return L.Count == 0 ? "" : Str(L[0][Field]);
        }
        public string GetDB(string Sql, string Field) { return Get(SelSQL(), Sql, Field); }
        public string GetSql(string Sql, string Field) { return Get("0", Sql, Field); }
        public string GetMdb(string Sql, string Field) { return Get("1", Sql, Field); }

        //按逗号分隔的列名读出第一行，没有记录时为空字符串
        public void GetDB2(string Sql, string Fields, ref string[] Values)
        {
            List<Hashtable> L = Rows(SelSQL(), Sql);
            string[] F = Fields.Split(',');
            for (int i = 0; i < Values.Length; i++)
            {
                if (i < F.Length) Values[i] = L.Count == 0 ? "" : Str(L[0][F[i].Trim()]);
                if (Values[i] == null) Values[i] = "";
            }
        }

        //select count(...) as c 的结果
        private string Max(string Db, string Sql, params object[] Args)
        {
            string c = Get(Db, Sql, "c", Args);
            return c == "" ? "0" : c;
        }
        public string GetMaxDB(string Sql) { return Max(SelSQL(), Sql); }
        public string GetSqlMax(string Sql) { return Max("0", Sql); }
        public string GetMdbMax(string Sql) { return Max("1", Sql); }
        //外来的Access数据库（完整的连接字符串）
        public string GetMdbMax(string Sql, string ConnStr)
        {
            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                Conn.Open();
                object o = new OleDbCommand(Sql, Conn).ExecuteScalar();
                return o == null || o is DBNull ? "0" : o.ToString();
            }
        }
        public string CkDB(string Sql) { return Rows(SelSQL(), Sql).Count > 0 ? "Y" : "N"; }
        #endregion

        #region 系统设置、模版、网页
        //读缓存，没有时取值并存入
        private static string Cache(string Key, Func<string> Load)
        {
            object o = App[Key];
            if (o != null) return o.ToString();
            string v = Load();
            App.Lock(); App[Key] = v; App.UnLock();
            return v;
        }
        public string GetSet(string Key)
        {
            return Cache("Set_S1_2_" + Key, () => Str(First(Rows(SelSQL(), "select S1_2 from P_QZ_S1 where S1_1=@p0", Key), "S1_2")));
        }
        public void Ref_GetSet(string Key) { App.Lock(); App["Set_S1_2_" + Key] = null; App.UnLock(); }
        public string ReadMB(string M1_1, string M1_2)
        {
            return Cache("MB_" + M1_1 + "_" + M1_2, () => Str(First(Rows(SelSQL(), "select M1_5 from P_QZ_MB where M1_1=@p0 and M1_2=@p1 and M1_4='Y'", M1_1, M1_2), "M1_5")));
        }
        public string ReadW1(string W1_2)
        {
            return Cache("W1_2_" + W1_2, () => Str(First(Rows(SelSQL(), "select W1_4 from P_QZ_W1 where W1_2=@p0 and W1_3='Y'", W1_2), "W1_4")));
        }
        private static object First(List<Hashtable> L, string Field) { return L.Count == 0 ? null : L[0][Field]; }
        #endregion

        #region 统计
        //计数器 P_QZ_B13：B13_1 编号（H0 会员，B0 论坛，或栏目编号），B13_2 类型（1 主题，2 帖子，3 今日；3D 今日的日期），B13_3 数值
        public string Get_MaxDB(string Key, string Type)
        {
            if (Type == "3" && Get_B13(Key, "3D") != DateTime.Today.ToString("yyyyMMdd")) return "0";
            string v = Get_B13(Key, Type);
            return v == "" ? "0" : v;
        }
        private string Get_B13(string Key, string Type)
        {
            return Str(First(Rows(SelSQL(), "select B13_3 from P_QZ_B13 where B13_1=@p0 and B13_2=@p1", Key, Type), "B13_3"));
        }
        public void Write_MaxDB(string Key, string Type) { Write_MaxDB(Key, Type, (Convert.ToInt32(Get_MaxDB(Key, Type)) + 1).ToString()); }
        public void Write_MaxDB(string Key, string Type, string Value)
        {
            string Db = SelSQL();
            if (Get_B13(Key, Type) == "") Exec(Db, "insert into P_QZ_B13(B13_1,B13_2,B13_3) values(@p0,@p1,@p2)", false, Key, Type, Convert.ToInt32(Value));
            else Exec(Db, "update P_QZ_B13 set B13_3=@p2 where B13_1=@p0 and B13_2=@p1", false, Key, Type, Convert.ToInt32(Value));
        }
        //今日帖数，日期变了从0开始
        public void Write_MaxDB_ToDay(string Key) { Write_MaxDB_ToDay(Key, (Convert.ToInt32(Get_MaxDB(Key, "3")) + 1).ToString()); }
        public void Write_MaxDB_ToDay(string Key, string Value)
        {
            Write_MaxDB(Key, "3D", DateTime.Today.ToString("yyyyMMdd"));
            Write_MaxDB(Key, "3", Value);
        }
        //最新会员 P_QZ_B14
        public void Write_NewDB(string Key, string Name)
        {
            Exec(SelSQL(), "delete from P_QZ_B14 where B14_1=@p0", false, Key);
            Exec(SelSQL(), "insert into P_QZ_B14(B14_1,B14_2,B14_3) values(@p0,@p1,@p2)", false, Key, Name, DateTime.Now);
        }
        //栏目的最新帖子 P_QZ_B12
        public void Write_NewDB(string B1_ID, string B6_ID, string U1_1, string B12_1)
        {
            Exec(SelSQL(), "delete from P_QZ_B12 where B1_ID=@p0", false, Convert.ToDecimal(B1_ID));
            Exec(SelSQL(), "insert into P_QZ_B12(B1_ID,B6_ID,U1_1,B12_1,B12_2) values(@p0,@p1,@p2,@p3,@p4)", false,
                Convert.ToDecimal(B1_ID), Convert.ToDecimal(B6_ID), U1_1, B12_1, DateTime.Now);
        }
        //最新回复人
        public void Write_UpDB(string B6_ID, string U1_1)
        {
            Exec(SelSQL(), "update P_QZ_B12 set U1_1=@p1,B12_2=@p2 where B6_ID=@p0", false, Convert.ToDecimal(B6_ID), U1_1, DateTime.Now);
        }
        //全站当日最高在线 P_QZ_B10（B10_2='1'，B10_3='0'）
        public void ZOL_UP(int OL)
        {
            DateTime D = DateTime.Today;
            string Key = "ZOL_UP_" + D.ToString("yyyyMMdd");
            if (App[Key] != null && OL <= (int)App[Key]) return;
            const string Where = " where B10_2='1' and B10_3='0' and B10_4=@p1 and B10_5=@p2 and B10_6=@p3";
            string Max = Str(First(Rows(SelSQL(), "select B10_1 from P_QZ_B10" + Where, 0, D.Year, D.Month, D.Day), "B10_1"));
            if (Max == "") Exec(SelSQL(), "insert into P_QZ_B10(B10_1,B10_2,B10_3,B10_4,B10_5,B10_6) values(@p0,'1','0',@p1,@p2,@p3)", false, OL, D.Year, D.Month, D.Day);
            else if (OL > Convert.ToInt32(Max)) Exec(SelSQL(), "update P_QZ_B10 set B10_1=@p0" + Where, false, OL, D.Year, D.Month, D.Day);
            else OL = Convert.ToInt32(Max);
            App.Lock(); App[Key] = OL; App.UnLock();
        }
        //会员总数、最新会员（缓存，注册后清空）
        public string OS_Max(string What)
        {
            if (What == "AllUser") return Cache("MaxUser", () => Get_MaxDB("H0", "1"));
            if (What == "NewUser") return Cache("NewUser", () => Str(First(Rows(SelSQL(), "select B14_2 from P_QZ_B14 where B14_1='0'"), "B14_2")));
            return "";
        }
        #endregion

        #region 加密
        //帐号的加密参数（系统设置9_1）
        public string GetKey() { return GetSet("9_1"); }
        //可逆加密：UTF-8字节与由密钥生成的序列异或，输出为十六进制（不含“|”）
        public string JiaMi(string T, string Text, int Key)
        {
            byte[] b = Encoding.UTF8.GetBytes(Text ?? "");
            Mix(b, Key);
            StringBuilder s = new StringBuilder(b.Length * 2);
            foreach (byte x in b) s.Append(x.ToString("X2"));
            return s.ToString();
        }
        public string JieMi(string T, string Text, string Key)
        {
            int K;
            if (string.IsNullOrEmpty(Text) || Text.Length % 2 != 0) return "";
            if (!int.TryParse(Key, out K)) K = 0;
            byte[] b = new byte[Text.Length / 2];
            for (int i = 0; i < b.Length; i++)
                if (!byte.TryParse(Text.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out b[i])) return "";
            Mix(b, K);
            try { return new UTF8Encoding(false, true).GetString(b); } catch (ArgumentException) { return ""; }
        }
        private static void Mix(byte[] b, int Key)
        {
            uint x = (uint)Key * 2654435761u + 12345u;
            for (int i = 0; i < b.Length; i++) { x = x * 1103515245u + 12345u; b[i] ^= (byte)(x >> 16); }
        }
        #endregion

        #region 授权
        private static readonly string[] SoftName = { "网站主页", "会员系统", "论坛系统", "后台管理", "上传系统", "网页系统", "下载系统" };
        //免费版的最大值（用户数、发贴量）
        private const int FreeMax = 5000;
        public int SoftNum() { return SoftName.Length - 1; }
        //调用者的时间标记（页面的 evvitor()，每分钟变化）：当前或上一分钟的才放行
        public void IsReg(string T)
        {
            if (T != Token(DateTime.Now) && T != Token(DateTime.Now.AddMinutes(-1))) Ctx.Response.End();
        }
        private static string Token(DateTime D)
        {
            string s = D.Year.ToString() + D.Month + D.Day + D.Hour + D.Minute;
            for (int k = 3, n = 0; n < 2; n++, k = 30)
            {
                StringBuilder b = new StringBuilder();
                for (int i = 0; i < s.Length; i++) b.Append(s[i] + k + i).Append('-');
                s = b.ToString().TrimEnd('-');
            }
            return s;
        }
        //本系统不接受任何注册码：所有模块均为未注册的免费版
        public void IsReg(string T, string No, ref string Name, ref string Ver, ref int Max, ref string Reg, ref string X1, ref string X2, ref string X3)
        {
            int n;
            Name = int.TryParse(No, out n) && n >= 0 && n < SoftName.Length ? SoftName[n] : "";
            Ver = "1";
            Max = FreeMax;
            Reg = "N";
            X1 = ""; X2 = ""; X3 = "";
        }
        //当前的Asp.Net网址是否在授权网址(I6)之中
        public string IsReg_CK(string T)
        {
            Uri U = Ctx.Request.Url;
            string Here = (U.Scheme + "://" + U.Authority).ToLower();
            foreach (string s in MyUrl().Split(',', '，'))
                if (s.Trim() != "" && Here.StartsWith(s.Trim().TrimEnd('/').ToLower())) return "Y";
            return "N";
        }
        //页脚：版权申明、注册状态、执行时间
        public void End(DateTime Begin, string Name, string Ver, string Chg, string Reg)
        {
            Ctx.Response.Write("<center style='font-size:12px;color:#666;margin:8px'>版权申明：AspxOS " + Name + " ver " + Ver + ".* "
                + (Reg == "Y" ? "已注册版" : "免费版（未注册）") + " &nbsp; 页面执行时间：" + (DateTime.Now - Begin).TotalMilliseconds.ToString("0") + "毫秒</center>");
        }
        #endregion

        #region 页面
        public string Title()
        {
            return "<html><head><meta http-equiv=Content-Type content='text/html; charset=utf-8'><title>" + GetSet("0") + "</title></head>";
        }
        //记录用户当前的位置
        public void User_WZ(string LoginName, string M1_1, string M1_2)
        {
            string Who = LoginName != "" && LoginName.Length <= 20 ? "OL_User_" + LoginName : "OL_Guest_" + Ctx.Request.UserHostAddress;
            App.Lock();
            App[Who + "_M1_1"] = M1_1;
            App[Who + "_M1_2"] = M1_2;
            App[Who + "_U1_6"] = DateTime.Now;
            App.UnLock();
        }
        #endregion

        #region 文字
        //是否在逗号分隔的列表中（整项比较）
        public string IsIN(string Item, string List)
        {
            foreach (string s in (List ?? "").Split(',')) if (s == Item) return "Y";
            return "N";
        }
        //字节长度（双字节字符算2）
        public int strByte(string s)
        {
            int n = 0;
            foreach (char c in s ?? "") n += c > 255 ? 2 : 1;
            return n;
        }
        //按字节截取
        public string strLen(string s, int Max)
        {
            int n = 0;
            s = s ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                n += s[i] > 255 ? 2 : 1;
                if (n > Max) return s.Substring(0, i);
            }
            return s;
        }
        //在文本框中显示
        public string strGL(string s) { return HttpUtility.HtmlEncode(s ?? ""); }
        //在单引号的Javascript字符串中使用
        public string strGL2(string s) { return JsStr(s); }
        #endregion
    }
}
