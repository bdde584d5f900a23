<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Core.AgencyVariables.VariableFloat" %>
<wx:EditBox id="EditBox2" runat="server" ComponentID="AgencyVariables" DataMember="ValueAsFloat" />
