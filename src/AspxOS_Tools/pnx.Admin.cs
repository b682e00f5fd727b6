using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace AspxOS_Tools
{
    /// <summary>
    /// 后台管理与安装页使用的成员：管理员身份与权限项目(P_QZ_U3)、处罚状态(P_QZ_U8)、模板名称、确认对话框。
    /// </summary>
    public partial class pnx
    {
        #region 管理员身份与权限
        //各身份(U3_1)的名称及其权限项目（编号1起；A1 的 0 号为查看注册卡）
        private static readonly Dictionary<string, string[]> PowerList = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "A0", new[] { "系统管理员", "", "系统主管", "事务主管" } },
            { "A1", new[] { "总管员", "查看注册卡", "ServU系统", "会员系统", "网站页面", "社区系统" } },
            { "A2", new[] { "会员系统管理员", "", "头像设置", "帐号与IP管理", "社区邮件", "通讯录", "收藏网站", "记事本", "页面模板", "注册设置" } },
            { "A3", new[] { "网站系统管理员", "", "模板管理", "网页管理" } },
            { "A4", new[] { "社区系统管理员", "", "社区参数", "版块管理", "社区统计", "社区设置", "论坛版务", "页面模板", "贴子审核" } },
            { "A5", new[] { "文章系统管理员", "", "文章参数", "类别管理", "文章统计", "文章设置" } },
            { "A9", new[] { "下载系统管理员", "", "下载参数", "类别管理", "文件管理", "下载设置", "页面模板", "资料审核", "资料管理" } },
            { "A11", new[] { "ServU系统管理员", "", "ServU设置", "帐户管理", "页面模板" } }
        };

        //会员在某一身份下的权限（P_QZ_U3.U3_2，逗号分隔的编号），没有时为空字符串
        public string User_U3_2_Get(string LoginName, string U3_1)
        {
            if (string.IsNullOrEmpty(LoginName) || LoginName.Length > 20) return "";
            return Cache("U3_2_" + LoginName.ToLower() + "_" + U3_1, () =>
                Str(First(Rows(SelSQL(), "select U3_2 from P_QZ_U3 where U1_1=@p0 and U3_1=@p1", LoginName, U3_1), "U3_2")));
        }

        //P_QZ_U3 改动之后：清除缓存的权限
        public void User_U3_Ref() { ClearApp("U3_2_"); ClearApp("Power_"); }

        //身份的权限项目数
        public int GetPowerNum(string U3_1)
        {
            string[] P;
            return PowerList.TryGetValue(U3_1 ?? "", out P) ? P.Length - 2 : 0;
        }

        //身份名称及权限名称（U3_2 可为逗号分隔的多个编号）
        public void GetPowerName(string U3_1, string U3_2, ref string Name, ref string Text)
        {
            string[] P;
            if (!PowerList.TryGetValue(U3_1 ?? "", out P)) { Name = U3_1 ?? ""; Text = U3_2 ?? ""; return; }
            Name = P[0];
            List<string> L = new List<string>();
            foreach (string s in (U3_2 ?? "").Split(','))
            {
                int n;
                if (int.TryParse(s.Trim(), out n) && n >= 0 && n + 1 < P.Length && P[n + 1] != "") L.Add(P[n + 1]);
            }
            Text = string.Join(" ", L.ToArray());
        }
        #endregion

        #region 处罚状态 P_QZ_U8
        //U8_1 的状态代码对应的显示文字
        public string GetZT(string U8_1)
        {
            switch (U8_1 ?? "")
            {
                case "H1": return "<font color=#f60>屏蔽发言</font>";
                case "H2": return "<font color=#f00>禁止发言</font>";
                case "H3": return "<font color=#f00>禁止登陆</font>";
                case "H4": return "<font color=#900>死机</font>";
                case "H5": return "<font color=#00f>锁死IP</font>";
                case "H6": return "<font color=#00f>封闭IP段</font>";
                default: return "";
            }
        }

        //P_QZ_U8 改动之后：清除缓存的处罚状态
        public void User_U8_Ref() { ClearApp("U8_"); }

        //全体会员的资料改动之后（如全体加分）：清除各在线会员缓存的资料，下次读取时重新载入
        public void Ref_User_Cache()
        {
            ClearApp("OL_User_", "_U1_14", "_U1_16", "_U1_18", "_U1_19");
            ClearApp("User_Cache_");
        }

        //清除以 Prefix 开头（及以 Suffix 之一结尾）的 Application 项
        private static void ClearApp(string Prefix, params string[] Suffix)
        {
            App.Lock();
            try
            {
                List<string> Keys = new List<string>();
                foreach (string k in App.AllKeys)
                {
                    if (k == null || !k.StartsWith(Prefix)) continue;
                    bool ok = Suffix.Length == 0;
                    foreach (string s in Suffix) if (k.EndsWith(s)) ok = true;
                    if (ok) Keys.Add(k);
                }
                foreach (string k in Keys) App.Remove(k);
            }
            finally { App.UnLock(); }
        }
        #endregion

        #region 模板名称
        //各模块模板的编号与页面名称（后台菜单中的名称）
        private static readonly Dictionary<string, string> MBName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "I_02", "导航链接" }, { "I_1", "首页管理" },
            { "U_02", "导航模版" }, { "U_00", "上传页的CSS" }, { "U_14", "翻页模版" }, { "U_1", "申请帐号" }, { "U_2", "会员注册" },
            { "U_2A", "会员注册2" }, { "U_3", "会员登陆" }, { "U_4", "会员资料" }, { "U_5", "修改资料" }, { "U_6", "修改资料2" },
            { "U_7", "修改密码" }, { "U_8", "找回密码" }, { "U_9", "找回密码2" }, { "U_10", "社区信箱" }, { "U_12", "信件阅读" },
            { "U_13", "网址收藏" }, { "U_15", "通 讯 录" }, { "U_17", "通讯修改" }, { "U_18", "记 事 本" }, { "U_20", "记事修改" },
            { "U_21", "记事阅读" }, { "U_22", "查看在线" },
            { "B_02", "导航模版" }, { "B_00", "上传页的CSS" }, { "B_7", "翻页模版" }, { "B_1", "左面目录树" }, { "B_2", "框架中间页" },
            { "B_4", "配置兴趣页" }, { "B_3", "主题列表页" }, { "B_9", "论坛发贴页" }, { "B_5", "发贴返回页" }, { "B_14", "阅读贴子页" },
            { "B_19", "移动贴子页" }, { "B_22", "小字报发贴页" }, { "B_28", "小字报阅读页" }, { "B_26", "投票栏模板" }, { "B_10", "上传查看页" },
            { "B_32", "平铺式首页" }, { "B_36", "总览式首页" },
            { "F_02", "导航模版" }, { "F_2", "ServU首页" }, { "F_4", "杳看许可页" }, { "F_1", "左面目录树" }, { "F_3", "创建新帐号" },
            { "F_5", "帐户列表页" }, { "F_6", "帐户修改页" }, { "F_7", "帐号修改页" }
        };
        private static readonly Dictionary<string, string> MBModule = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "I", "网站" }, { "U", "会员系统" }, { "B", "社区论坛" }, { "F", "ServU系统" }, { "D", "下载系统" }, { "N", "文章系统" }
        };

        //模板所在的页面名称，如 GetMB("U","3") 为“会员登陆”
        public string GetMB(string M1_1, string M1_2)
        {
            string s;
            if (MBName.TryGetValue((M1_1 ?? "") + "_" + (M1_2 ?? ""), out s)) return s;
            return (MBModule.TryGetValue(M1_1 ?? "", out s) ? s : M1_1 ?? "") + "模板" + (M1_2 ?? "");
        }
        #endregion

        #region Javascript
        //IS(代码,提示)：确认之后才执行代码
        public void JsIs()
        {
            Ctx.Response.Write("<script>function IS(Code,Msg){if(confirm(Msg)){eval(Code);}}</script>");
        }
        #endregion
    }
}
