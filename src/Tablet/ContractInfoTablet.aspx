<%@ Page Language="C#" ValidateRequest="false" AutoEventWireup="true" CodeBehind="ContractInfoTablet.aspx.cs"
    Inherits="Tablet_ContractInfoTablet" EnableEventValidation="false" %>

<%@ Register TagPrefix="FTWebCC" Namespace="FTWebControl" Assembly="FTWebControl" %>
<%@ Register TagPrefix="FTWebCC" TagName="PageMenuUC" Src="~/UserControls/PageMenuMUC.ascx" %>
<%@ Register TagPrefix="FTWebCC" TagName="PopupHeaderUC" Src="~/UserControls/PopupHeader.ascx" %>
<%@ Register TagPrefix="LookupUCTablet" TagName="LookupUC" Src="~/UserControls/LookupUCTablet.ascx" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html>
<head id="hdContractInfo" runat="server">
    <base target="_self" />
    <title></title>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <%=strCSS%>
    <script type="text/javascript" language="javascript" src="<%=FT.BasePage.JSFolder%>jquery.min.js"></script>
    <script type="text/javascript" language="javascript" src="<%=FT.BasePage.JSFolder%>jquery.simplemodal.js"></script>   
    <script language="javascript" type="text/javascript" src="<%=FT.BasePage.JSFolder%>Constants.js"></script>
    <script language="javascript" type="text/javascript" src="<%=FT.BasePage.JSFolder%>Global.js"></script>
    <script language="javascript" type="text/javascript" src="<%=FT.BasePage.JSFolder%>Function.js"></script>    
     <script type="text/javascript" language="javascript" src="<%=FT.BasePage.JSFolder%>Lookup.js"></script>
    <script src="<%=FT.BasePage.JSFolder%>jquery-ui-custom.min.js" type="text/javascript"></script>
    <script src="<%=FT.BasePage.JSFolder%>all-in-one.js" type="text/javascript"></script>
    <script src="<%=FT.BasePage.JSFolder%>main.js" type="text/javascript"></script>
   <script type="text/javascript">
         stmsg = 'Page Loaded';
         window.execScript('top.UpdateMsg(stmsg);', 'javascript');

         function fn_CredTouch() {
          }

          function wShoundScrollTop1(e) {
              e.stopPropagation();
              e.preventDefault();
              return true;
          }
    </script>
    <style>
        .Initial
        {
            display: block;
            float: left;
            margin-right: 4px;
        }
        .Initial a
        {
            font-family: Calibri;
            background-color: White;
            padding: 0px 0;
            font: 9pt/55px "Calibri";
            height: 25px;
            max-width: 10px;
            margin-left: 0px;
            width: 10px;
            color: White;
            text-align: center;
            color: #1E90FF;
            cursor: pointer;
        }
        .Initial a:hover
        {
            height: 25px;
            max-width: 10px;
            margin-left: 0px;
            width: 10px;
            font-weight: bold;
            color: White;
            color: Blue;
        }
        .SubSearch
        {
            height: 25px;
            max-width: 10px;
            margin-left: 0px;
            width: 10px;
            font-weight: bold;
            color: White;
            color: Blue;
        }
    </style>
</head>
<body class="center pR05 pL05 pT05 pB05" onload="window.scrollTo(0,0);">
    <form id="frmContractInfo" runat="server">
    <input id="hidSelToken" type="hidden" runat="server" />
    <input id="hidSelSegId" type="hidden" runat="server" />
    <div class="clear"> </div>
    <div>&nbsp;</div>
    <div class="toogle_box">
        <div class="toggle opened_toggle">
            <div class="icon">
                <span>&nbsp;</span>
            </div>
        </div>
        <div class="toggle_container">
            <div id="divLookup" class="bc11">
                <LookupUCTablet:LookupUC ID="LookupUC" runat="server" EnableViewState="true" />
            </div>
            <div>Date: <asp:TextBox ID="txtDate" runat="server"></asp:TextBox></div>
                  <asp:ValidationSummary ID="vsLookup" EnableClientScript="true" runat="server" />
        </div>
    </div>
    <FTWebCC:PageMenuUC ID="PMUC" Visible="false" runat="server" />
    <div id="wrapperFS">
        <div id="contractInfo">
            <div id="divPopupHdr" style="display: none">
                <FTWebCC:PopupHeaderUC ID="PopupHeader1" Visible="false" runat="server" />
            </div>
            <div id="divStyle" runat="server" class="subscriber ocResponse" style="overflow-y: auto; overflow-x: hidden; width: 100%;">
                <div>
                    <div id="divDetails" runat="server" visible="false">
                    </div>
                </div>
                <div class="bannerbg">
                    <div class="container clearfix">
                        <div class="tabs">
                            <ul>
                                <li><a href="#tabs-0">Contract Info.</a></li>
                                <li><a href="#tabs-1">Margin Info.</a></li>
                            </ul>
                            <div class="clear">
                            </div>
                            <div class="bordered_box">
                                <div id="tabs-0">
                                    <div class="content_text">
                                        <section class="container clearfix">
                                        <table width="100%" border="0" >
                                            <tr>
                                                <td> 
                                                    <h3><FTWebCC:FTWebLiteral ID="FTWebLiteral17" Visible="false" runat="server" Text="Contract Information"></FTWebCC:FTWebLiteral></h3>
                                                    <asp:Table ID="tblContractInfoContent" Width="100%" runat="server"></asp:Table>
                                                    <div id="ci" runat="server">                                                    
                                                    </div>                                                                                            
                                                </td>
                                            </tr>
                                        </table>
                                        </section>
                                    </div>
                                </div>
                                <div id="tabs-1">
                                    <div class="content_text">
                                        <section class="container clearfix">               
                                        <table>
                                            <tr>
                                                <td>
                                                        <FTWebCC:FTWebLiteral ID="FTWebLiteral18" Visible="false" runat="server" Text="Margin Information"></FTWebCC:FTWebLiteral>
                                                        <asp:Table ID="tblMarginInfoContent" Width="100%" runat="server"></asp:Table>
                                                        <div id="mi" runat="server">                                                    
                                                    </div>
                                                      
                                                </td>
                                            </tr>
                                        </table>                                 
                                    </section>
                                    </div>
                                </div>
                            </div>
                        </div>                     
                    </div>
                </div>
                <div>
                    <FTWebCC:FTWebLabel ID="lblErrMsg" runat="server"></FTWebCC:FTWebLabel>
                </div>               
            </div>
        </div>
        <div>
            <FTWebCC:PageMenuUC ID="PageMenuUC1" Visible="false" runat="server" />
        </div>
        <input type="hidden" id="hdnConcatValues" runat="server" />
        <input type="hidden" id="hidPageName" value="ContractInfoTablet" runat="server" />
        <FTWebCC:FTWebButton ID="btnSubmit" runat="server" CssClass="btn1"
            Width="0px" Height="0px" OnClick="btnSubmit_Click" />
    </div>
    </form>
</body>
</html>
<script language="javascript" type="text/javascript">
    CONST_EX_ALLOWED = '<%=strExAllowed%>';
    strImgUrl = '<%=FT.BasePage.IMAGESFolder%>';
    LoadExchInstrument('LookupUC_DDLMarket', 'LookupUC_DDLInstrument');

    
</script>
