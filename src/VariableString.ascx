<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Core.AgencyVariables.VariableString" %>
<wx:EditBox id="EditBox1" runat="server" ComponentID="AgencyVariables" DataMember="ValueAsString" />
