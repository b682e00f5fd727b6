using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace AspxOS.Tests
{
    // Member jobs U1-U19 and P1 (AspxOS_User.aspx, AspxOS_UpLoad.aspx), each as a new visitor who registers first.
    public class UserTests
    {
        const string U = "AspxOS_User.aspx";
        const string Pwd = "pw1234";

        static Site Register(string name, string email = null) { return Site.Register(name, Pwd, email); }

        static string Login(Site s, string name, string pwd = Pwd)
        {
            return s.Post(U + "?A=D1_1_5", "LoginName", name, "LoginPwd", pwd, "Cook", "0", "Hidden", "", "GoToBack", "");
        }


        [Fact]
        public void U1_StartPage()
        {
            string p = new Site().Get(U + "?A=D1_1");
            Assert.Contains("申请帐号", p);
            Assert.Contains("A=D1_1_1", p);
            Assert.DoesNotContain("<!--导航条模板-->", p);
        }

        [Fact]
        public void U2_RegisterAndTakenNameIsRefused()
        {
            string name = Site.NewName("reg");
            Assert.Contains("name=LoginPwd2", new Site().Get(U + "?A=D1_1_1"));
            Site s = Register(name);
            Assert.Contains(name, s.Get(U + "?A=D1_1_3"));
            string again = new Site().Post(U + "?A=D1_1_2", "LoginName", name, "LoginPwd", Pwd, "LoginPwd2", Pwd, "EMail", "other" + name + "@example.com", "CName", "");
            Assert.Contains("注册失败！登陆帐号已经有人使用了！", again);
            string mail = new Site().Post(U + "?A=D1_1_2", "LoginName", name + "x", "LoginPwd", Pwd, "LoginPwd2", Pwd, "EMail", name + "@example.com", "CName", "");
            Assert.Contains("注册失败！Email已经有人使用了！", mail);
        }

        [Fact]
        public void U3_LogInAndWrongPasswordIsRefusedAndLogged()
        {
            string name = Site.NewName("log");
            Register(name);
            var s = new Site();
            Assert.Contains("name=Cook", s.Get(U + "?A=D1_1_4"));
            string bad = Login(s, name, "wrong");
            Assert.Contains("登陆失败！", bad);
            Assert.Equal("1", Site.Db("select U1_4 from P_QZ_U1_1 where U1_1='" + name + "'"));
            Assert.Contains("很抱歉！您还没有登陆。", s.Get(U + "?A=D1_1_3"));
            Assert.Contains("A=D1_1_3", Login(s, name));
            Assert.Contains(name, s.Get(U + "?A=D1_1_3"));
            Assert.Equal("", Site.Db("select U1_4 from P_QZ_U1_1 where U1_1='" + name + "'"));
        }

        [Fact]
        public void U4_LogOutSendsMemberPagesToLogIn()
        {
            Site s = Register(Site.NewName("out"));
            Assert.Contains("A=D1_1_4", s.Get(U + "?A=D1_1_6"));
            string p = s.Get(U + "?A=D1_4");
            Assert.Contains("很抱歉！您还没有登陆。", p);
            Assert.Contains("A=D1_1_4", p);
        }

        [Fact]
        public void U5_MemberCentreShowsProfileAndLevel()
        {
            string name = Site.NewName("pro");
            string p = Register(name).Get(U + "?A=D1_1_3");
            Assert.Contains(name + "@example.com", p);
            Assert.Contains("平民", p);
            Assert.Contains("face/10000.gif", p);
            Assert.Contains("马上转换", p);
        }

        [Fact]
        public void U6_ConvertPointsPoolOnceADay()
        {
            Site s = Register(Site.NewName("pool"));
            s.Post(U, "A", "D1_1_7");
            string p = s.Get(U + "?A=D1_1_3");
            Assert.DoesNotContain("马上转换", p);
            Assert.Contains("分钟", p);
        }

        [Fact]
        public void U7_LookUpAnotherMemberHidesTheirIP()
        {
            string a = Site.NewName("lka");
            Register(a);
            string p = Register(Site.NewName("lkb")).Get(U + "?A=LookUser&LookUser=" + a);
            Assert.Contains(a + "@example.com", p);
            Assert.Contains("隐藏", p);
        }

        [Fact]
        public void U8_EditProfileAndPickGalleryAvatar()
        {
            Site s = Register(Site.NewName("edit"));
            string form = s.Get(U + "?A=D1_2");
            Assert.Contains("SelPicHTML.innerHTML", form);
            Assert.Contains("AspxOS_UpLoad.aspx?A=User", form);
            s.Post(U + "?A=D1_2_1", "Face", "face/10005.gif", "U1_11", "我的签名", "U1_12", "QQ123", "U1_13", "", "U1_22", "1");
            string p = s.Get(U + "?A=D1_1_3");
            Assert.Contains("face/10005.gif", p);
            Assert.Contains("我的签名", p);
            Assert.Contains("QQ123", p);
        }

        [Fact]
        public void P1_UploadOwnAvatar()
        {
            string name = Site.NewName("up");
            Site s = Register(name);
            string form = s.Get("AspxOS_UpLoad.aspx?A=User");
            Assert.Contains("UpFileName", form);
            var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg==");
            string r = s.PostFile("AspxOS_UpLoad.aspx?A=User", "UpFileName", "me.png", png,
                "__VIEWSTATE", Field(form, "__VIEWSTATE"), "__EVENTVALIDATION", Field(form, "__EVENTVALIDATION"), "Up", "上 传");
            Assert.Contains("待批", r);
            string id = Site.Db("select U1_ID from P_QZ_U1 where U1_1='" + name + "'");
            Assert.Contains("FaceUp/" + id + "S.png", r);
            Assert.True(File.Exists(Path.Combine(Site.Root, "FaceUp", id + "S.png")));
            Assert.Equal("FaceUp/" + id + "S.png|N", Site.Db("select U1_20||'|'||U1_21 from P_QZ_U1 where U1_1='" + name + "'"));
            Func<string, string, string> up = (n, b64) => s.PostFile("AspxOS_UpLoad.aspx?A=User", "UpFileName", n, Convert.FromBase64String(b64),
                "__VIEWSTATE", Field(form, "__VIEWSTATE"), "__EVENTVALIDATION", Field(form, "__EVENTVALIDATION"), "Up", "上 传");
            up("me.gif", "R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");
            Assert.StartsWith("GIF", s.Get("FaceUp/" + id + "S.gif"));
            Assert.Contains("不是有效的图片", up("bad.png", "YnJva2Vu"));
            Assert.StartsWith("GIF", s.Get("FaceUp/" + id + "S.gif"));
            s.Post(U + "?A=D1_2_1", "Face", "face/10005.gif", "U1_11", "", "U1_12", "", "U1_13", "", "U1_22", "N");
            Assert.Contains("value=N checked", s.Get(U + "?A=D1_2"));
        }

        static string Field(string page, string name)
        {
            var m = Regex.Match(page, "name=\"" + name + "\"[^>]*value=\"([^\"]*)\"");
            return m.Success ? System.Net.WebUtility.HtmlDecode(m.Groups[1].Value) : "";
        }

        [Fact]
        public void U9_ChangePassword()
        {
            string name = Site.NewName("pwd");
            Site s = Register(name);
            Assert.Contains("name=NewLoginPwd2", s.Get(U + "?A=D1_3"));
            Assert.Contains("密码修改失败！", s.Post(U + "?A=D1_3_1", "LoginName", name, "LoginPwd", "bad", "NewLoginPwd", "new5678", "GoToBack", ""));
            Assert.Contains("密码修改成功！", s.Post(U + "?A=D1_3_1", "LoginName", name, "LoginPwd", Pwd, "NewLoginPwd", "new5678", "GoToBack", ""));
            var t = new Site();
            Assert.Contains("登陆失败！", Login(t, name));
            Assert.Contains("A=D1_1_3", Login(t, name, "new5678"));
        }

        [Fact]
        public void U10_RecoverPasswordByMail()
        {
            string name = Site.NewName("rec");
            string email = name + "@mail.example";
            Register(name, email);
            var s = new Site();
            Assert.Contains("name=U1_23", s.Get(U + "?A=D1_3_2"));
            Assert.Contains("密码更改确认号码已经发到与此帐号相关联的邮箱去了！", s.Post(U + "?A=D1_3_3", "LoginName", name, "GoToBack", ""));
            string body = MailTo(email);
            string code = Regex.Match(body, "执行号输入栏输入：(\\d+)").Groups[1].Value;
            string hash = Regex.Match(body, "原密码输入栏输入：([0-9A-F]{32})").Groups[1].Value;
            Assert.NotEqual("", code);
            Assert.NotEqual("", hash);
            Assert.Contains("密码重置失败！", s.Post(U + "?A=D1_3_4", "LoginName", name, "LoginPwd", hash, "U1_23", code + "9", "NewLoginPwd", "rec999", "GoToBack", ""));
            Assert.Contains("密码重置成功", s.Post(U + "?A=D1_3_4", "LoginName", name, "LoginPwd", hash, "U1_23", code, "NewLoginPwd", "rec999", "GoToBack", ""));
            Assert.Contains("A=D1_1_3", Login(new Site(), name, "rec999"));
        }

        // the body of the mail the local SMTP server stored for this address (Maildir in $ASPXOS_RUN/mail)
        static string MailTo(string to)
        {
            string dir = Path.Combine(Environment.GetEnvironmentVariable("ASPXOS_RUN") ?? "", "mail", "new");
            for (int i = 0; i < 50; i++)
            {
                foreach (string f in Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0])
                {
                    string m = File.ReadAllText(f);
                    if (m.IndexOf(to, StringComparison.OrdinalIgnoreCase) < 0) continue;
                    int b = m.IndexOf("\r\n\r\n") >= 0 ? m.IndexOf("\r\n\r\n") : m.IndexOf("\n\n");
                    string head = m.Substring(0, b), body = m.Substring(b).Trim();
                    if (Regex.IsMatch(head, "Content-Transfer-Encoding:\\s*base64", RegexOptions.IgnoreCase))
                        return Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, "\\s", "")));
                    if (Regex.IsMatch(head, "Content-Transfer-Encoding:\\s*quoted-printable", RegexOptions.IgnoreCase))
                    {
                        body = Regex.Replace(body, "=\r?\n", "");
                        var bytes = new System.Collections.Generic.List<byte>();
                        for (int k = 0; k < body.Length; k++)
                            if (body[k] == '=' && k + 2 < body.Length) { bytes.Add(Convert.ToByte(body.Substring(k + 1, 2), 16)); k += 2; }
                            else bytes.Add((byte)body[k]);
                        return Encoding.UTF8.GetString(bytes.ToArray());
                    }
                    return body;
                }
                System.Threading.Thread.Sleep(100);
            }
            throw new Exception("no mail to " + to + " in " + dir);
        }

        [Fact]
        public void U11_U12_InSiteMail()
        {
            string a = Site.NewName("ma"), b = Site.NewName("mb");
            Site sa = Register(a), sb = Register(b);
            Assert.Contains("没有这个用户", sa.Post(U, "A", "D1_4_1", "U1_1_2", "nobody" + a, "U7_1", "x", "U7_2", "x", "U1_1", a));
            sa.Post(U, "A", "D1_4_1", "U1_1_2", b, "U7_1", "问候" + a, "U7_2", "[b]你好[/b]", "U1_1", a);
            Assert.Contains("MaxEmail='1';MaxNewEmail='1';", sb.Get(U + "?A=GetEmail"));
            string inbox = sb.Get(U + "?A=D1_4");
            Assert.Contains("问候" + a, inbox);
            Assert.Contains("user/img/newmail.gif", inbox);
            string id = Regex.Match(inbox, "A=D1_4_6&ID=(\\d+)").Groups[1].Value;
            Assert.Contains("<b>你好</b>", sb.Get(U + "?A=D1_4_6&ID=" + id));
            Assert.Contains("问候" + a, sa.Get(U + "?A=D1_4_8"));
            sb.Post(U, "A", "D1_4_3", "SelID", id, "MySel", "Del");
            Assert.DoesNotContain("问候" + a, sb.Get(U + "?A=D1_4"));
            Assert.Contains("问候" + a, sb.Get(U + "?A=D1_4_7"));
            sb.Post(U, "A", "D1_4_2", "SelID", id, "MySel", "UnDel");
            Assert.Contains("问候" + a, sb.Get(U + "?A=D1_4"));
            sa.Post(U, "A", "D1_4_4", "SelID", id, "MySel", "Del");
            Assert.DoesNotContain("问候" + a, sa.Get(U + "?A=D1_4_8"));
        }

        [Fact]
        public void U13_AddFriend()
        {
            string f = Site.NewName("fr");
            Register(f);
            Site s = Register(Site.NewName("fa"));
            Assert.Contains("A=D1_8&Friend=" + f + "\"", s.Get(U + "?A=LookUser&LookUser=" + f));
            Assert.Contains("加入好友名单成功！", s.Get(U + "?A=D1_8&Friend=" + f));
            Assert.Contains("已经在好友名单了！", s.Get(U + "?A=D1_8&Friend=" + f));
            Assert.Contains("<option value='" + f + "'>", s.Get(U + "?A=D1_4"));
        }

        [Fact]
        public void U14_FavouritesWithCategories()
        {
            string n = Site.NewName("fav");
            Site s = Register(n);
            Assert.Contains("请选择一个网站分类！", s.Post(U, "A", "D1_5_1", "U4_1", "http://a.example/", "U4_2", "甲站", "U4_1_2", "", "U1_1", n));
            s.Post(U, "A", "D1_5_2", "U4_1N", "常用", "U1_1", n);
            string id = Regex.Match(s.Get(U + "?A=D1_5"), "<option value='(\\d+)'>常用</option>").Groups[1].Value;
            Assert.NotEqual("", id);
            s.Post(U, "A", "D1_5_1", "U4_1", "http://a.example/", "U4_2", "甲站", "U4_1_2", id, "U1_1", n);
            Assert.Contains("甲站", s.Get(U + "?A=D1_5"));
            s.Post(U, "A", "D1_5_5", "U4_1_2", id, "NewU4_1", "工作", "U1_1", n);
            Assert.Contains("<option value='" + id + "'>工作</option>", s.Get(U + "?A=D1_5"));
            Assert.Contains("类别下面还有网站记录", s.Post(U, "A", "D1_5_6", "U4_1_2", id, "U1_1", n));
            string site = Regex.Match(s.Get(U + "?A=D1_5"), "name=SelID value=\"(\\d+)\"").Groups[1].Value;
            s.Post(U, "A", "D1_5_3", "SelID", site, "MySel", "Del");
            s.Post(U, "A", "D1_5_6", "U4_1_2", id, "U1_1", n);
            string p = s.Get(U + "?A=D1_5");
            Assert.DoesNotContain("甲站", p);
            Assert.DoesNotContain(">工作</option>", p);
            // names with a quote are kept as typed
            s.Post(U, "A", "D1_5_2", "U4_1N", "Bob's", "U1_1", n);
            id = Regex.Match(s.Get(U + "?A=D1_5"), "<option value='(\\d+)'>Bob's</option>").Groups[1].Value;
            Assert.NotEqual("", id);
            s.Post(U, "A", "D1_5_1", "U4_1", "http://b.example/", "U4_2", "Bob's 站", "U4_1_2", id, "U1_1", n);
            Assert.Contains("Bob's 站", s.Get(U + "?A=D1_5"));
        }

        [Fact]
        public void U15_AddressBook()
        {
            string n = Site.NewName("adr");
            Site s = Register(n);
            s.Post(U + "?A=D1_6_1", "U5_1", "张三", "U5_2", "13800001111", "U5_3", "北京", "U1_1", n);
            string list = s.Get(U + "?A=D1_6");
            Assert.Contains("13800001111", list);
            string id = Regex.Match(list, "name=SelID value=\"(\\d+)\"").Groups[1].Value;
            Assert.Contains("value=\"张三\"", s.Post(U, "A", "D1_6_4", "SelID", id, "MySel", "Chg"));
            s.Post(U + "?A=D1_6_5", "U5_ID", id, "U5_1", "李四", "U5_2", "13900002222", "U5_3", "上海", "U1_1", n);
            Assert.Contains("李四", s.Get(U + "?A=D1_6"));
            s.Post(U, "A", "D1_6_3", "SelID", id, "MySel", "Del");
            Assert.DoesNotContain("李四", s.Get(U + "?A=D1_6"));
        }

        [Fact]
        public void U16_Notebook()
        {
            string n = Site.NewName("note");
            Site s = Register(n);
            s.Post(U + "?A=D1_7_1", "U6_1", "购物清单", "U6_2", "[b]牛奶[/b]", "U1_1", n);
            string list = s.Get(U + "?A=D1_7");
            string id = Regex.Match(list, "A=D1_7_2&ID=(\\d+)").Groups[1].Value;
            Assert.Contains("购物清单", list);
            Assert.Contains("<b>牛奶</b>", s.Get(U + "?A=D1_7_2&ID=" + id));
            Assert.Contains("value=\"购物清单\"", s.Post(U, "A", "D1_7_4", "SelID", id, "MySel", "Chg"));
            s.Post(U + "?A=D1_7_5", "U6_ID", id, "U6_1", "待办事项", "U6_2", "写信", "U1_1", n);
            Assert.Contains("待办事项", s.Get(U + "?A=D1_7"));
            s.Post(U, "A", "D1_7_3", "SelID", id, "MySel", "Del");
            Assert.DoesNotContain("待办事项", s.Get(U + "?A=D1_7"));
            s.Post(U + "?A=D1_7_1", "U6_1", "Tom's 清单", "U6_2", "x", "U1_1", n);
            Assert.Contains("Tom's 清单", s.Get(U + "?A=D1_7"));
        }

        [Fact]
        public void U17_U18_WhoIsOnline()
        {
            string n = Site.NewName("ol");
            Site s = Register(n);
            s.Get(U + "?A=D1_1_3");
            string p = new Site().Get(U + "?A=LookOnline");
            Assert.Contains("<td>" + n + "</td><td>会员资料页面</td>", p);
            Assert.Contains("会员总数", p);
            Assert.Contains("<td>游客0</td>", new Site().Get(U + "?A=LookOnline_Guest"));
            string js = new Site().Get(U + "?A=D2_2");
            Assert.Matches("ZOL_Web='[1-9]", js);
            Assert.Contains(n, Regex.Match(js, "ZOL_Name='([^']*)'").Groups[1].Value);
        }

        [Fact]
        public void U19_RankingScript()
        {
            string n = Site.NewName("top");
            Register(n);
            string js = new Site().Get(U + "?A=D2_1&TopNum=99&TopType=4&dy_bt=" + Uri.EscapeDataString("信用榜") + "&URL=AspxOS_User.aspx");
            Assert.StartsWith("document.write(\"<table class=DY_TOP_TB", js.Trim());
            Assert.Contains("信用榜", js);
            Assert.Contains("LookUser=" + n, js);
            js = new Site().Get(U + "?A=D2_1&TopNum=98&TopType=4&dy_bt=" + Uri.EscapeDataString("<前十名>") + "&URL=AspxOS_User.aspx");
            Assert.Contains("&lt;前十名&gt;", js);
        }
    }
}
