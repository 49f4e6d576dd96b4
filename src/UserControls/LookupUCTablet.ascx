<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LookupUCTablet.ascx.cs" Inherits="ASP.usercontrols_lookupuctablet_ascx" ClassName="LookupUCTablet" %>
<div class="lookup">
    <asp:Label ID="lblReqDetails" runat="server"></asp:Label>
    <div id="divExchange" runat="server">
        Exchange: <asp:DropDownList ID="DDLMarket" runat="server"></asp:DropDownList>
    </div>
    <div id="divInstrument" runat="server">
        Instrument: <asp:DropDownList ID="DDLInstrument" runat="server"></asp:DropDownList>
    </div>
    <div id="divTrader" runat="server">
        Trader: <asp:DropDownList ID="DDLTraderAssignment" runat="server"></asp:DropDownList>
    </div>
    Symbol: <asp:TextBox ID="txtSymbol" runat="server"></asp:TextBox>
    <asp:Button ID="btnSearch" runat="server" Text="Search" />
    <asp:Label ID="lblErrMsg" runat="server"></asp:Label>
    <asp:Table ID="tblQuotes" runat="server"></asp:Table>
    <input type="hidden" id="hidSelToken" runat="server" />
    <input type="hidden" id="hidSelSegmentId" runat="server" />
    <input type="hidden" id="hidValue5" runat="server" />
</div>
