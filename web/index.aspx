<%@ Page Language="C#" %><% Response.Redirect("AspxOS_Home.aspx?A=index"); %>
