<%@ Page Language="C#" AutoEventWireup="false" Inherits="AspxOS_EvviTor.AspxOS_Down" %>
