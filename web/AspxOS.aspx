<%@ Page Language="C#" AutoEventWireup="false" Inherits="AspxOS_EvviTor.aspxos" %>
