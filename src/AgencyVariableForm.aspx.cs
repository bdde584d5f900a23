using System;
using Welririx.Core;
using Welririx.Core.Configuration;
using Welririx.Core.AgencyVariables;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.AgencyVariables
{
    /// <summary>
    /// Summary description for AgencyVariableForm.
    /// </summary>
    public class AgencyVariableForm : Page
    {
        #region Controls
        /// <summary>
        /// The pop-up form holds the name box, the type drop-down and a container whose inner
        /// control the applet swaps to match the chosen type.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.EditBox ebName;
        protected Welririx.UI.Web.Controls.UserControlContainer uccType;
        protected Welririx.UI.Web.Controls.DropDownBox cboType;
        /// <summary>
        /// The applet finds these controls by ID ("ebName", "cboType", "uccType"), so renaming a
        /// field here breaks the lookups.
        /// </summary>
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
            // Load is wired before base.OnInit runs, so Page_Load is attached before the page goes
            // through its load phase.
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
