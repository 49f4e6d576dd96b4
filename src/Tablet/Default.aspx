<%-- Sign-in stand-in: the application's sign-in service is not part of this project. This page signs in a
     user id that the database lists, with no password, and sets the session values the Contract Info page reads. --%>
<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Tablet_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="frmSignIn" runat="server">
    <div>
        User id: <asp:TextBox ID="txtUserId" runat="server"></asp:TextBox>
        <asp:Button ID="btnSignIn" runat="server" Text="Sign in" OnClick="btnSignIn_Click" />
    </div>
    <asp:Label ID="lblErrMsg" runat="server"></asp:Label>
    </form>
</body>
</html>
