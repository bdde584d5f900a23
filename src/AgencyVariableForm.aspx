<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Core.AgencyVariables.AgencyVariableForm" %>
<html>
<head><title><%= HeaderTitle %></title></head>
<body>
<form id="Form1" runat="server">
	<wx:NavigationBar id="NavigationBar1" runat="server" />
	<wx:GroupBox id="GroupBox1" runat="server" GroupingText="Variable">
		Name <wx:EditBox id="ebName" runat="server" ComponentID="AgencyVariables" DataMember="Name" /><br />
		Type <wx:DropDownBox id="cboType" runat="server" AutoPostBack="true" Event="OnChangeType">
			<asp:ListItem Value="S">String</asp:ListItem>
			<asp:ListItem Value="I">Int</asp:ListItem>
			<asp:ListItem Value="F">Float</asp:ListItem>
			<asp:ListItem Value="D">DateTime</asp:ListItem>
		</wx:DropDownBox><br />
		Value <wx:UserControlContainer id="uccType" runat="server" />
	</wx:GroupBox>
	<wx:Button id="btnSave" runat="server" Text="Save" Event="OnSaveVariableData" />
	<wx:Button id="btnClose" runat="server" Text="Close" Event="OnCloseVariableData" />
</form>
</body>
</html>
