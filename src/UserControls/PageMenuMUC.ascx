<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PageMenuMUC.ascx.cs" Inherits="ASP.usercontrols_pagemenumuc_ascx" ClassName="PageMenuMUC" %>
<div class="pageMenu">
    <asp:HyperLink ID="lnkHome" runat="server" Text="Home"></asp:HyperLink> &gt;
    <asp:Label ID="lblPageName" runat="server" CssClass="selected"></asp:Label>
</div>
