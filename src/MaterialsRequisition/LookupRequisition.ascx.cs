using System;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Inventory.MaterialsManagement;

namespace Welririx.Inventory.MaterialsRequisition
{
	/// <summary>
	/// Code-behind for the requisition lookup control. The protected fields bind by ID to controls
	/// in the markup, so renaming one here means renaming it there too.
	/// </summary>
	public class LookupRequisition : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Grid gAssetPopup;
		protected Welririx.UI.Web.Controls.UserControlContainer AddressUCC1;
		protected EditBox ebDescription;
		protected AssetControl acAssocAsset;
		protected GroupBox GroupBox1;
		protected NavigationBar NavigationBar1;
		protected EditBox ebUnitType;
		protected Welririx.UI.Web.Controls.SearchGridLayout AssetPopup;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load is already attached when
			// the Load phase arrives.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
