<%@ Application Language="C#" %>
<script runat="server">
	// The start: every new session gets its own applet, which the pages find under "Applet".
	void Session_Start(object sender, EventArgs e)
	{
		Session["Applet"] = new Welririx.Core.AgencyVariables.AgencyVariablesApplet();
	}
</script>
