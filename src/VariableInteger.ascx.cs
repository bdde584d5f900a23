using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.AgencyVariables
{
	/// <summary>
	///    Summary description for VariableInteger.
	/// </summary>
	public abstract class VariableInteger : System.Web.UI.UserControl
	{

		#region Controls
		/// <summary>
		/// Editor for whole number values, loaded into the form's container when the type is I.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox EditBox1;
		#endregion

		#region Page Code
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
