using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	///		Summary description for ManageRequisitionApprovalType.
	/// </summary>
	public class ManageRequisitionApprovalType : Welririx.UI.Web.Controls.Page
	{
		#region Web Form Designer generated code
        /// <summary>
        /// Host page for ManageRequisitionApprovalTypeApplet.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		/// <summary>
		/// Page Load Event
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event Arguements</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent also sets the header title, and it runs before base.OnInit.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			
			base.HeaderTitle = "Manage Requisition Approval Types";
		}
		#endregion
	}
}
