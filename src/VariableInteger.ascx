<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Core.AgencyVariables.VariableInteger" %>
<wx:EditBox id="EditBox1" runat="server" ComponentID="AgencyVariables" DataMember="ValueAsInt" />
