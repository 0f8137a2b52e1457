/*
 * Code-behind for a page that declares a navigation bar and runs no logic of its own. OnInit
 * attaches the empty Page_Load handler to the Load event, then lets the base page finish
 * initializing.
 */
using Welririx.Core;
using Welririx.Inventory;
using Welririx.Inventory.MaterialsManagement;
using Welririx.Resources;
using Welririx.UI;
using Welririx.UI.Web.Events;
using System;
using System.Web.UI.WebControls;

namespace Welririx.Inventory.MaterialsRequisition
{
    public class MaterialsManagerInfoviewer : Welririx.UI.Web.Controls.Page
	{
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        
#region Local code 
		
		#region Event Handlers 
		private void Page_Load(object sender, EventArgs e) 
		{
		}
		#endregion Event Handlers 
		
		#region Web Form Events 
		override protected void OnInit(EventArgs e) 
		{
			InitializeComponent(); 
			base.OnInit(e); 
		}
		
		private void InitializeComponent() 
		{ 
			this.Load += new System.EventHandler(this.Page_Load); 
		}
		#endregion Web Form Events 
		
#endregion Local code
		
	}
}
