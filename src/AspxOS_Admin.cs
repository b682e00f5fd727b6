/*
 * Writes an admin page section where the user picks which of 32 numbered SQL tables to create. The
 * method sends raw HTML and a small script straight into Response, after calling Banner_Admin and
 * GetPower1. The checked boxes and a hidden action value post back to AspxOS_Admin.aspx. The reply
 * loads into an iframe inside a hidden panel, and that panel is shown when the form is submitted.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace AspxOS_EvviTor
{
    public partial class AspxOS_Admin : System.Web.UI.Page
    {
		/// <summary>
		/// Takes no input and returns nothing. All of its output goes into Response in the order it
		/// is written, so the calls below come before any of this markup.
		/// </summary>
		private void D2_2_3()
		{
           Banner_Admin();
           GetPower1();


			// SelAll copies the checked state of the All box onto every element of form L.
			// Non-checkbox inputs also get the property set, but nothing reads it on them.
			Response.Write("<script>");	
			Response.Write("function SelAll()");
			Response.Write("{");
			Response.Write("n=L.elements.length;");
			Response.Write("for(i=0;i<n;i++){L.elements[i].checked=L.All.checked}");
			Response.Write("}");
			Response.Write("</script>");	

			Response.Write("<table width=100%><tr><td class=F1>&nbsp;操作：创建SQL数据库表</td></tr></table>");
			// Panel J starts hidden at a fixed position. The form's onsubmit reveals it, and the
			// iframe named temp receives the post result, so the page itself does not navigate
			// away.
			Response.Write("<div ID=J style='position:absolute;top:350;left:100;display:none;border:2 solid #acd'><iframe name=temp taret=temp src=temp.aspx marginwidth=0 marginheight=0 scrolling=no width=600 height=200 frameborder=0></iframe></div>");
			
			Response.Write("<table width=100% bgcolor=#ffffff style='border:1 solid #abc'><tr height=50 bgcolor=#f0f0f0><td align=center style=font-size:18>欢迎使用AspxOS.Com系统</td></tr>");
			// target=temp sends the response into the iframe in panel J. Clearing J's display in
			// onsubmit makes the panel visible before the reply arrives.
			Response.Write("<form name=L method=post action='AspxOS_Admin.aspx' target=temp onsubmit=J.style.display=''><tr><td><table width=100%>");
			
			Response.Write("<table width=100%>");
			Response.Write("<tr><td colspan=18 bgcolor=#f0f0f0><center>选择SQL数据库表</center></td></tr>");			
			Response.Write("<tr>");
			// Every box shares the name Sel, so one post carries all checked values together under
			// Sel, for example 1 and 3 when tables 1 and 3 are ticked. The values run from 1 to
			// 32, eight per row.
			Response.Write("<td><input type=checkbox name=Sel value='1'>1.P_QZ_B1</td>");
			Response.Write("<td><input type=checkbox name=Sel value='2'>2.P_QZ_B2</td>");
			Response.Write("<td><input type=checkbox name=Sel value='3'>3.P_QZ_B3</td>");
			Response.Write("<td><input type=checkbox name=Sel value='4'>4.P_QZ_B4</td>");
			Response.Write("<td><input type=checkbox name=Sel value='5'>5.P_QZ_B5</td>");
			Response.Write("<td><input type=checkbox name=Sel value='6'>6.P_QZ_B6</td>");
			Response.Write("<td><input type=checkbox name=Sel value='7'>7.P_QZ_B7</td>");
			Response.Write("<td><input type=checkbox name=Sel value='8'>8.P_QZ_B8</td>");
			Response.Write("</tr><tr>");
			Response.Write("<td><input type=checkbox name=Sel value='9'>9.P_QZ_B9</td>");
			Response.Write("<td><input type=checkbox name=Sel value='10'>10.P_QZ_B10</td>");
			Response.Write("<td><input type=checkbox name=Sel value='11'>11.P_QZ_B11</td>");
			Response.Write("<td><input type=checkbox name=Sel value='12'>12.P_QZ_MB</td>");
			Response.Write("<td><input type=checkbox name=Sel value='13'>13.P_QZ_S1</td>");
			Response.Write("<td><input type=checkbox name=Sel value='14'>14.P_QZ_U1</td>");
			Response.Write("<td><input type=checkbox name=Sel value='15'>15.P_QZ_U1_1</td>");
			Response.Write("<td><input type=checkbox name=Sel value='16'>16.P_QZ_U2</td>");
			Response.Write("</tr><tr>");
			Response.Write("<td><input type=checkbox name=Sel value='17'>17.P_QZ_U3</td>");
			Response.Write("<td><input type=checkbox name=Sel value='18'>18.P_QZ_U4</td>");
			Response.Write("<td><input type=checkbox name=Sel value='19'>19.P_QZ_U5</td>");
			Response.Write("<td><input type=checkbox name=Sel value='20'>20.P_QZ_U6</td>");
			Response.Write("<td><input type=checkbox name=Sel value='21'>21.P_QZ_U7</td>");
			Response.Write("<td><input type=checkbox name=Sel value='22'>22.P_QZ_U8</td>");
			Response.Write("<td><input type=checkbox name=Sel value='23'>23.P_QZ_U9</td>");
			Response.Write("<td><input type=checkbox name=Sel value='24'>24.P_QZ_BT1</td>");
			Response.Write("</tr><tr>");
			Response.Write("<td><input type=checkbox name=Sel value='25'>25.P_QZ_W1</td>");
			Response.Write("<td><input type=checkbox name=Sel value='26'>26.P_QZ_W2</td>");
			Response.Write("<td><input type=checkbox name=Sel value='27'>27.P_QZ_FTP</td>");
			Response.Write("<td><input type=checkbox name=Sel value='28'>28.P_QZ_B12</td>");
			Response.Write("<td><input type=checkbox name=Sel value='29'>29.P_QZ_B13</td>");
			Response.Write("<td><input type=checkbox name=Sel value='30'>30.P_QZ_B14</td>");
			Response.Write("<td><input type=checkbox name=Sel value='31'>31.P_QZ_B15</td>");
			Response.Write("<td><input type=checkbox name=Sel value='32'>32.P_QZ_SJ</td>");
			Response.Write("</tr>");
			Response.Write("</table>");

			Response.Write("</td></tr>");			
			// All has an empty value and only drives SelAll. Because its name is All, it is posted
			// separately from Sel when checked.
			Response.Write("<tr><td> <input type=checkbox name=All value='' onclick=SelAll()> 全选 ( 第一次建表请选择“全选” )</td></tr>");		
			Response.Write("<tr><td height=16 colspan=8><hr></td></tr>");
			// The hidden field A is submitted with the value D2_2_4 alongside the Sel selections.
			Response.Write("<tr><td align=center colspan=8><br><input type=hidden name=A value='D2_2_4'><input type=submit value='执行操作'><br><br></td></tr>");
			// The empty cell with ID Test has red text styling and is left for later content.
			Response.Write("</table><table width=100% bgcolor=#ffffff><tr><td ID=Test style=color:#f00></td></tr></table></td></tr></form></table>");		
		}
    }
}
