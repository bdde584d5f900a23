<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Core.AgencyVariables.AgencyVariablesApp" %>
<html>
<head><title><%= HeaderTitle %></title></head>
<body>
<form id="Form1" runat="server">
	<wx:NavigationBar id="NavigationBar1" runat="server" />
	<wx:Grid id="gridVariables" runat="server" ComponentID="AgencyVariablesCollection"
		DataMembers="Name,Type,ValueAsString,ValueAsInt,ValueAsFloat,ValueAsDateTime" Event="OnUpdateVariable" />
	<wx:Button id="button1" runat="server" Text="Add" Event="OnAddVariable" />
	<wx:Button id="button2" runat="server" Text="Delete" Event="OnDeleteVariable" />
</form>
</body>
</html>
