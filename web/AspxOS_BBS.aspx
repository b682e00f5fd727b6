<%@ Page Language="C#" AutoEventWireup="true" Inherits="AspxOS_EvviTor.AspxOS_BBS" %>
