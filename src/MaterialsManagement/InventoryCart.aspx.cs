using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	///		Summary description for InventoryCart.
	/// </summary>
	public class InventoryCart : UI.Web.Controls.Page
	{
        #region Web Form Designer generated code
        

        /// <summary>
        /// Empty Load handler; the page gets all of its behaviour from the base Page.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent is called before base.OnInit so the Load handler is attached
            // first.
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
