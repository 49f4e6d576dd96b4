<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PopupHeader.ascx.cs" Inherits="ASP.usercontrols_popupheader_ascx" ClassName="PopupHeader" %>
<div class="popupHeader">
    <a href="javascript:window.close();">Close</a>
</div>
