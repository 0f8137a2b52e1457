using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	///		Summary description for CreateRequisition.
	/// </summary>
	public class CreateRequisition : Welririx.UI.Web.Controls.Page
	{
        #region Web Form Designer generated code
        /// <summary>
        /// Host page for CreateRequisitionApplet, reached through its PageUrl.
        /// </summary>
        protected NavigationBar NavigationBar1;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load handler is attached before
            // base initialisation.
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
