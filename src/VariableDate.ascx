<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Core.AgencyVariables.VariableDate" %>
<wx:EditBox id="EditBox1" runat="server" ComponentID="AgencyVariables" DataMember="ValueAsDateTime" />
