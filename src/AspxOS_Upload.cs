/*
 * Serves an upload page for either a member avatar or a forum post attachment, chosen by the
 * cookie value A. Page_Load computes the login name, loads the member's numbers and permission
 * into fields, and writes the matching page template. Up_Click reads those same fields, so it
 * relies on Page_Load having run earlier in the same request. It sets size and type limits for the
 * mode, hands the posted file to pnx.UpLoadFile, records the resulting path in the database and
 * writes script back to the parent page. For attachments, BBS builds the markup added to the post
 * body, and points are charged when the member's permission is N.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AspxOS_Tools;
using System.Data.SqlClient;
using System.Web.Security;
using System.Text;

namespace AspxOS_EvviTor
{
	/// <summary>
	/// Upload 的摘要说明。
	/// </summary>
	public class AspxOS_Upload : System.Web.UI.Page
	{
        pnx pnx = new pnx();

		protected System.Web.UI.WebControls.TextBox Sel;
		protected System.Web.UI.WebControls.Button Up;
		protected System.Web.UI.HtmlControls.HtmlForm Reg;
		protected System.Web.UI.HtmlControls.HtmlInputFile UpFileName;

		/// <summary>
		/// A holds the cookie mode and MyPower the result of the A4 permission check; both are set
		/// in Page_Load and read in Up_Click.
		/// </summary>
		string A,MyPower;
		string LoginName;
		/// <summary>
		/// Filled by pnx.MyU, with MyU1_16 compared against the upload cost. M carries that cost
		/// from the first switch in Up_Click to the deduction in the second. B is the per-KB rate;
		/// if setting 9_29 is empty it stays 0 and every upload costs nothing.
		/// </summary>
		int MyU1_14=0,MyU1_16=0,MyU1_18=0,MyU1_19=0,M,B;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//取得会员工号
            LoginName = pnx.JieMi(evvitor(), pnx.GCK("p1"), pnx.GetKey());

			//取得登录会员信息
			pnx.MyU(LoginName,ref MyU1_14,ref MyU1_16,ref MyU1_18,ref MyU1_19);

			//查该用户是功能使用权
			MyPower=pnx.User_Power(LoginName,"A4","5");

			//取得COOKIE
			A=pnx.ck("A");

			// Only User and BBS write a template here; any other cookie value writes nothing, and
			// Up_Click rejects only an empty value.
			switch(A)
			{
				case "User":
					//上传头像
					string Head=pnx.ReadMB("U","00");
					Response.Write(Head);
					break;

				case "BBS":
					//上传文章附件
					string Head2=pnx.ReadMB("B","00");
					Response.Write(Head2);
					break;
			}
			
			//防止恶意调用本页面的处理
			pnx.JsCk();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Up.Click += new System.EventHandler(this.Up_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//上传操作
		private void Up_Click(object sender, System.EventArgs e)
		{
			string SQLMe;

			//读取配置设置
			int max1=0;
			int max2=0;
			int max3=0;
			int max4=0;
			string Del="";

			//检查登录
			if(pnx.User_HY(LoginName,"")!="Y")
			{
				Response.Write("<script>alert('请先登陆！')</script>");
				// Response.End stops the request here by aborting the thread, so the upload below
				// never runs for a member who is not logged in.
				Response.End();
			}

			//检查COOKIE
			if (A=="")
			{
				Response.Write("<script>alert('非法操作！')</script>");
				Response.End();
			}

			//变量
			string WritePath="";
			string WritePathS="";
			string Path="";
			string USaveName="";
			string Mes="";
			string FileExt="N";
			int ContentType=0;
			string Class_ID="";
			string GetKeyField="";
			string FileType="default";
			double FileSize=0;
			int Bytes=0;

			HttpPostedFile File=UpFileName.PostedFile;  

			//按各自的情况设置前置条件
			switch(A)
			{
				case "User":
					//会员上传头像
					max1=1600;
					max2=1280;
					max3=150;
					max4=200;
					FileType="gif,pic,bmp,png,jpg";
					Class_ID="1";
					WritePath="FaceUp";
					Del="Y";	//操作后是否删掉该文件取出地址

					//取文件保存名
					SQLMe="select U1_ID from P_QZ_U1 where U1_1='"+SqlText(LoginName)+"'";

					USaveName=pnx.GetDB(SQLMe,"U1_ID");
					break;

				case "BBS":
					//会员文章上传图片
					max1=1600;
					max2=1280;
					max3=18;
					max4=8000;

					//设置相关参数
					string Start1=pnx.GetSet("9_29");
					if(Start1!="")
					{
						B=Convert.ToInt32(Start1);
					}

					//附件字节
					Start1=pnx.GetSet("9_18");
					if(Start1!="")
					{
						max4=Convert.ToInt32(Start1);
					}

					//附件格式
					string FI2=pnx.GetSet("9_19").ToLower().TrimEnd(',');
					FileType=FI2!="" ? FI2 : FileType;
	
					//附件设置
					Class_ID="0";
					WritePath="bbs/upload";
					Del="N";

					//取文件保存名，并加上时间防止重名
					SQLMe="select U1_ID from P_QZ_U1 where U1_1='"+SqlText(LoginName)+"'";
					// The member ID plus the current time with separators removed keeps names
					// distinct per second; the exact digits depend on the server culture's date
					// format.
					USaveName=pnx.GetDB(SQLMe,"U1_ID")+DateTime.Now.ToString().Replace(":","").Replace("-","").Replace(" ","").Replace("/","");

					//计算文件大小
					FileSize=File.ContentLength/1024+1;
					M=0;

					//计算上传使用的积分
					if(MyPower=="N")
					{
						// With B = 5, that 2 KB file costs 10 points; members whose permission is
						// not N are charged nothing.
						M=(int)FileSize * B;

						//积分不足
						if(MyU1_16 < M)
						{
							pnx.GoTo("Temp.aspx","上传这个文件需要"+M+"分！你的积分太少，不能使用上传功能！");
						}
					}
					break;
			}

			//上传
			pnx.UpLoadFile(File,FileType,USaveName,WritePath,max1,max2,max3,max4,Class_ID,Del,ref Path,ref FileSize,ref Mes,ref FileExt,ref ContentType,ref Bytes);	
			
			//更新地址，加水印
			switch(A)
			{
				case "User":

					//个人头像
					if(FileExt=="Y")
					{
						// Path comes back from UpLoadFile as the file's extension, so with ID 42
						// and ".jpg" the stored address is FaceUp/42S.jpg.
						WritePath=WritePath+"/"+USaveName+"S"+Path;						
						SQLMe="update P_QZ_U1 set U1_20='"+SqlText(WritePath)+"',U1_21='N' where U1_1='"+SqlText(LoginName)+"'";
						pnx.WriteDB(SQLMe);
						
						//页面特效
						Response.Write("<script>p=parent.document;p.images.LookPicUP.src='"+JsText(WritePath)+"';p.all.U1_21.innerHTML='待批';window.open('AspxOS_UpLoad.aspx?A=User','_self','')</script>");
		
						Response.End();
					}
					else
					{
						//失败则返回错误
						Response.Write("<script>alert('"+JsText(Mes)+"');window.open('AspxOS_UpLoad.aspx?A=User','_self','')</script>");
		
						Response.End();
					}

					break;

				case "BBS":

					if(FileExt=="Y")
					{
						//绝对路径＋上传名＋大小
						string FullPath=WritePath+"/"+USaveName+Path;

						//相对路径
						WritePathS=WritePath+"/"+USaveName+"S"+Path;						

						//返回正文段内容 + 后台数据库处理 
						Class_ID=BBS(USaveName,Path,FullPath,WritePathS,FileSize);

						//登记附件记录
						SQLMe="insert into P_QZ_B9(U1_1,B9_1,B9_2,B9_3,B9_4) values('"+SqlText(LoginName)+"','"+SqlText(FullPath)+"','"+FileSize+"','"+Class_ID+"','"+DateTime.Now+"')";
						// Class_ID now holds the attachment code returned by BBS, which goes into
						// B9_3.
						pnx.WriteDB(SQLMe);

						//查表设置参数
						string Start1=pnx.GetSet("9_29");
						if(Start1!="")
						{
							B=Convert.ToInt32(Start1);
						}

						//扣分操作
						if(MyPower=="N")
						{
							// Deducts the M worked out before the upload, so re-reading B above
							// does not change the charge.
							SQLMe="update P_QZ_U1 set U1_16=U1_16-"+M+" where U1_1='"+SqlText(LoginName)+"'";
							pnx.WriteDB(SQLMe);

							Response.Write("<script>alert('上传这个文件花费了"+M+"分！')</script>");
						}

						//转跳操作刷新
						Response.Write("<script>window.location='AspxOS_UpLoad.aspx?A=BBS'</script>");
					}
					else
					{
						//失败则返回错误
						Response.Write("<script>alert('"+JsText(Mes)+"');window.open('AspxOS_UpLoad.aspx?A=BBS','_self','')</script>");
		
						Response.End();
					}

					break;
			}
		}

		//文章上传附件：按文件类型生成正文代码
		public string BBS(string SaveName,string FileExt,string WritePath,string WritePathS,double FileSize)
		{
			// Is_FJ stays empty for any extension not listed below, and the extension checks are
			// case-sensitive.
			string Is_FJ="";
			string Data1="";
			SaveName=JsText(SaveName);
			WritePath=JsText(WritePath);
			// The doubled backslashes yield literal \n sequences, which become newlines when the
			// browser runs the script written at the end.
			string Data="[b]大小："+FileSize.ToString()+"KB[/b]&nbsp;&nbsp;\\n\\n";

			//以下对视频文件进行判断，替换正文
			if(FileExt==".jpg" || FileExt==".gif")
			{
				Is_FJ="5";
				Data1="[IMG]"+WritePath+"[/IMG]";
			}
			if(FileExt==".wav" || FileExt==".rm" || FileExt==".mp3" || FileExt==".mid")
			{
				Is_FJ="4";
				Data1="[rm=500,100]"+WritePath+"[/rm]";
			}
			if(FileExt==".mpeg")
			{
				Is_FJ="3";
				Data1="[rm=500,300]"+WritePath+"[/rm]";
			}
			if(FileExt==".swf")
			{
				Is_FJ="2";
				Data1="[FLASH]"+WritePath+"[/FLASH]";
			}
			if(FileExt==".zip" || FileExt==".rar" || FileExt==".txt" || FileExt==".doc")
			{
				Is_FJ="1";
			}
			// Archives, documents and unlisted types fall through to a link labelled with the save
			// name and prefixed by the size line; e.g. a .zip yields Is_FJ "1" plus a [URL] entry.
			if(Data1=="")
			{
				Data1=Data+"[URL="+WritePath+"]"+SaveName+"[/URL]";
			}

			//文本写回调用的页面
			Response.Write("<script>parent.LgS.story.value+='\\n"+Data1+"\\n';</script>");

			// The body text reaches the parent page only through the script written above; the
			// caller receives just the type code.
			return Is_FJ;
		}
        /// <summary>
        /// Builds a string from the current year, month, day, hour and minute, which Page_Load
        /// passes to pnx.JieMi. The parts are not zero-padded, so the string's length varies with
        /// the date.
        /// </summary>
        private string evvitor()
        {
            char FenGeFu = '-';

            //字符偏移量
            int shijichushu1 = 3;
            int shijichushu2 = 30;

            //获取当前时间：年月日时分
            DateTime Date = DateTime.Now;
            string Date6 = Date.Year.ToString() + Date.Month.ToString() + Date.Day.ToString() + Date.Hour.ToString() + Date.Minute.ToString();

            //--------------------------------
            //替换分隔符：
            //--------------------------------
            StringBuilder s1 = new StringBuilder();
            // char plus int is an int, so each number is appended as digits: a '2' (code 50) at
            // index 0 becomes 53.
            for (int i = 0; i < Date6.Length; i++)
            {
                //每个字符都加：偏移量+次数
                s1.Append(Date6[i] + shijichushu1 + i).Append(FenGeFu);
            }
            string AnPin_Date = s1.ToString();
            AnPin_Date = AnPin_Date.TrimEnd(FenGeFu);

            // Resetting Length reuses the builder. The second pass runs over every character of
            // the first result, dashes included: '5' (53) at index 0 becomes 83, and the '-' (45)
            // at index 2 becomes 77.
            s1.Length = 0;
            for (int i = 0; i < AnPin_Date.Length; i++)
            {
                //每个字符都加：偏移量+次数
                s1.Append(AnPin_Date[i] + shijichushu2 + i).Append(FenGeFu);
            }
            string HZ_Date = s1.ToString();
            HZ_Date = HZ_Date.TrimEnd(FenGeFu);

            return HZ_Date;
        }

        //SQL字符串转义
        private static string SqlText(string Value)
        {
            // Doubles each apostrophe, e.g. O'Neil becomes O''Neil; null becomes an empty string.
            return Value == null ? "" : Value.Replace("'", "''");
        }

        //JS字符串转义
        private static string JsText(string Value)
        {
            // Escapes characters that would end a quoted script string or the script block. '<'
            // and '>' become \x3c and \x3e, so a value holding </script> cannot close the tag.
            // U+2028 and U+2029 are escaped because older JavaScript treats them as line breaks;
            // e.g. it's becomes it\'s.
            if (Value == null) return "";
            StringBuilder sb = new StringBuilder(Value.Length);
            foreach (char c in Value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '<': sb.Append("\\x3c"); break;
                    case '>': sb.Append("\\x3e"); break;
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
	}
}
