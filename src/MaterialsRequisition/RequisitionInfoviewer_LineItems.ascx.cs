using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Welririx.Inventory.MaterialsRequisition
{
	/// <summary>
	///		Summary description for RequisitionInfoviewer_LineItems.
	/// </summary>
	public class RequisitionInfoviewer_LineItems : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Grid gAssetPopup;
		protected Welririx.UI.Web.Controls.UserControlContainer AddressUCC1;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.AssetControl acAssocAsset;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.EditBox ebUnitType;
		protected Welririx.UI.Web.Controls.SearchGridLayout AssetPopup;

		#region Web Form Designer generated code

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is in place for the
		/// lifecycle.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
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
	
		/// <summary>
		/// Empty handler; the control only declares fields bound to its markup.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
