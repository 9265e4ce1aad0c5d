<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObreLor.Permission._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>权限演示</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>当前用户</h3>
        <asp:Label ID="lblUserInfo" runat="server" />
        <h3>用户管理</h3>
        <asp:Button ID="btnUserAdd" runat="server" Text="新增" />
        <asp:Button ID="btnUserUpdate" runat="server" Text="修改" />
        <asp:Button ID="btnUserDelete" runat="server" Text="删除" />
        <asp:Button ID="btnUserPrint" runat="server" Text="打印" />
        <asp:Button ID="btnUserExport" runat="server" Text="导出" />
        <asp:Button ID="btnUserImport" runat="server" Text="导入" />
        <h3>角色管理</h3>
        <asp:Button ID="btnRoleAdd" runat="server" Text="新增" />
        <asp:Button ID="btnRoleUpdate" runat="server" Text="修改" />
        <asp:Button ID="btnRoleDelete" runat="server" Text="删除" />
        <asp:Button ID="btnRolePrint" runat="server" Text="打印" />
        <asp:Button ID="btnRoleExport" runat="server" Text="导出" />
        <asp:Button ID="btnRoleImport" runat="server" Text="导入" />
        <h3>权限范围（SystemAdmin）</h3>
        <p>组织机构主键：<asp:Label ID="lblOrganizeIDs" runat="server" /></p>
        <p>组织机构名称：<asp:Label ID="lblOrganize" runat="server" /></p>
        <p>组织机构 SQL：<asp:Label ID="lblOrganizeSQL" runat="server" /></p>
        <p>角色主键：<asp:Label ID="lblRoleIDs" runat="server" /></p>
        <p>角色 SQL：<asp:Label ID="lblRoleSQL" runat="server" /></p>
        <p>用户主键：<asp:Label ID="lblUserIDs" runat="server" /></p>
        <p>用户 SQL：<asp:Label ID="lblUserSQL" runat="server" /></p>
    </form>
</body>
</html>
