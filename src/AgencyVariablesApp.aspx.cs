using System;
using Welririx.Core;
using Welririx.Core.Configuration;
using Welririx.Core.AgencyVariables;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
namespace Welririx.Core.AgencyVariables
{
    /// <summary>
    /// Summary description for AgencyVariablesApp.
    /// </summary>
    public class AgencyVariablesApp : Page
    {
        #region Controls
        /// <summary>
        /// The applet reads this grid's state under the ID "gridVariables" for deletes and
        /// refreshes, so the ID must stay in step.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gridVariables;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        #endregion

        #region Page Code


        //***************************************************************************************************
        // Page load
        //***************************************************************************************************
        private void Page_Load(object sender, System.EventArgs e)
        {
            // no custom logic
        }

        //***************************************************************************************************
        // OnInit and related methods
        //***************************************************************************************************
        protected override void OnInit(EventArgs e)
        {
            // Load is wired and the header title set before base initialization, so both are in
            // place when the page lifecycle continues.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.HeaderTitle = "Custom Variables Manager";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
