/*
 * Drives a tabbed materials page that searches one stock area's stock, fulfillment line items,
 * replenishment line items and pick lists, and opens child applets for transactions on what the
 * user picks. The Swap_ and On...Page methods record the active tab in m_SearchPage, and
 * DefaultClearRule, PerformSearch and the action handlers branch on it. A cart of stock-item keys
 * and the area of the last search live in applet state across post-backs, and getStockItems merges
 * the cart with the grid selection. Line-item actions change each selected item, recalculate its
 * requisition status, then search again. Popup rules pass callbacks that write the choice back
 * into an edit box.
 */
using Welririx.UI.Web;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Inventory;
using Welririx.WorkManagement;
using System.Collections.Generic;
using System.Linq;
using Label = Welririx.UI.Web.Controls.Label;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	/// The framework calls the overridden hooks (defaults, state save, retrieve and cleanup,
	/// InitView, DefaultClearRule). The rule ids that AddButton stores on each label match public
	/// method names here, such as OnReserveAction and OnApproveLineItem.
	/// </summary>
	public class MaterialsManagerInfoviewerApplet : VisualApplet
	{


		#region local fields
        // define component keys
		private const string PRODFAM_INVENTORY = "Welririx.Inventory";
		private const string PRODFAM_WORKMGT = "Welririx.WorkManagement";
		/// <summary>
		/// Type names of the popup applets that OnPickListPopup, OnStockAreaPopup, OnPopupWorkOrder
		/// and OpenPartPopup open through CallChildApplet, each with a matching callback.
		/// </summary>
		private const string APPLET_PICKLISTPOPUP = "Welririx.Inventory.PickLists.PickListLookupPopupApplet";
		private const string APPLET_STOCKAREAPOPUP = "Welririx.Inventory.Setup.StockAreaPopupApplet";
		private const string APPLET_WORKORDERPOPUP = "Welririx.WorkManagement.WorkOrderLookupApplet";
		private const string APPLET_PARTPOPUP = "Welririx.Inventory.Setup.PartPopupApplet";
		/// <summary>
		/// Edit-box ids shared by DefaultClearRule, the searches and the popup callbacks, so each
		/// value is read and written under a single name.
		/// </summary>
		private const string EB_PICKLIST = "ebPickList";
		private const string EB_WORKORDER = "ebWorkOrder";
		private const string EB_PARTNUMBER = "ebPartNumber";

		/// <summary>
		/// Ids under which SetDefaultValues registers the business collections. SearchInventory,
		/// SearchFulfillment and SearchReplenishment get them back from CompList by these ids. The
		/// two line-item ids must stay distinct even though both are registered with the same
		/// component type name.
		/// </summary>
		private const string m_BO_StockInfoCollection = "StockInfoCollection";
		private const string m_FulFillmentCollection = "FulfillmentCollection";
		private const string m_ReplenishmentCollection = "ReplenishmentCollection";

		// definite webpages' locations
		protected override string PageUrl
		{
			// InitView hands this page to SetViewPage. Each tab's content comes from a sibling
			// .ascx under the same PagePath.
			get{return this.PagePath + "/MaterialsManagerInfoviewer.aspx";}
		}
		/// <summary>
		/// Name of the active tab: "Inventory", "Fulfillment", "Replenishment" or "PickLists". It
		/// is saved under "mSearchPage" between post-backs. PerformSearch and DefaultClearRule do
		/// nothing tab-specific for any other value. Several action handlers call Contains on it,
		/// so a tab must be set before they run.
		/// </summary>
		protected string m_SearchPage;
        #endregion

        #region Stock item cart
        /// <summary>
        /// Keys of stock items collected from the gInventory grid's gcKey column, possibly over
        /// several searches. OnAddToCart keeps the list free of duplicates. The list survives
        /// post-backs through applet state, and every inventory transaction receives it merged with
        /// the current selection.
        /// </summary>
        private List<int> _stockItemCart;
        /// <summary>
        /// Stock area in effect at the last PerformSearch. OnSearchRule compares the stock-area box
        /// against it before searching while the cart holds items, so the cart is not silently
        /// mixed with another area.
        /// </summary>
        private string _activeStockArea;
        #endregion

		#region Notify-Request Methods
		/// <summary>
		/// Initialize local context and applet state.
		/// </summary>
		/// <returns></returns>
        protected override Result SetDefaultValues()
        {
            // Results from the base call are added to this one. The components are registered
            // before any search can ask CompList for them.
            Result oResult = Result.Success;
            oResult += base.SetDefaultValues();
            CompList.Add("Welririx.Inventory.StockInformationCollection", m_BO_StockInfoCollection);
            CompList.Add("Welririx.Inventory.MaterialsManagement.LineItemSingleCollection", m_FulFillmentCollection);
            CompList.Add("Welririx.Inventory.MaterialsManagement.LineItemSingleCollection", m_ReplenishmentCollection);
            // The cart starts empty rather than null, so a first page load can read Count safely
            // before any state has been saved.
            _stockItemCart = new System.Collections.Generic.List<int>();
            return oResult;
        }

		/// <summary>
		/// Save public persistent fields into applet state for post-back.
		/// </summary>
        protected override void SaveStateSettings()
        {
            // These keys must match the ones read in RetrieveStateSettings and cleared in
            // CleanUpStateSettings. The base settings are saved after this class's own.
            this.SaveStateValue("mSearchPage", m_SearchPage);
            this.SaveStateValue("stockItemCart", _stockItemCart);
            this.SaveStateValue("activeStockArea", _activeStockArea);
            base.SaveStateSettings();
        }

		/// <summary>
		/// Retrieve public persistent fields from before post-back applet state.
		/// </summary>
		/// <returns></returns>
        protected override Result RetrieveStateSettings()
        {
            // The cart is cast directly to List<int>. If nothing was saved under "stockItemCart"
            // the cast yields null, so these reads depend on SaveStateSettings having run on the
            // earlier request.
            this.m_SearchPage = (string)GetStateValue("mSearchPage");
            this._stockItemCart = (System.Collections.Generic.List<int>)GetStateValue("stockItemCart");
            this._activeStockArea = GetStateValue<string>("activeStockArea");
            return base.RetrieveStateSettings();
        }

        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first. After it, the three keys this class owns are removed.
            base.CleanUpStateSettings();
            this.ClearStateValue("mSearchPage");
            this.ClearStateValue("stockItemCart");
            this.ClearStateValue("activeStockArea");
        }

		/// <summary>
		/// Setup current view when page is loaded back for the first time.
		/// </summary>
		/// <returns></returns>
		public override Result InitView()
		{
			//call base applet method
			Result oResult = Result.Success;

			//define current view
			oResult += SetViewPage(PageUrl);
			// Only the page is chosen here. Tab content and action buttons are added later by the
			// Swap_ methods.
			return oResult;
		}

		/// <summary>
		/// Clear controls when combo box selection changed
		/// </summary>
		/// <returns></returns>
		public override Result DefaultClearRule()
		{
			Result oResult = Result.Success;
			// The stock area is cleared whatever the tab. After that, only the fields of the
			// active tab are reset.
			oResult += SetControlValueContaining("ebStockArea","");

			// A null or unrecognised m_SearchPage matches no case, so only the stock area is
			// cleared.
			switch(m_SearchPage)
			{
				case "Inventory":
					oResult += SetControlValueContaining(EB_PARTNUMBER,"");
					oResult += SetControlValueContaining("ebClass","");
					oResult += SetControlValueContaining("ebDescription","");
					oResult += SetControlValueContaining("ebSubClass","");
					oResult += SetControlValueContaining("ebStockLocation","");
					break;
				case "Fulfillment":
					oResult += SetControlValueContaining("ebRequisitionNum","");
					// The need-by range is cleared by queueing one CmdSetControlValue per EditBox
					// inside it, instead of through SetControlValueContaining. Items in the range
					// that are not EditBoxes are left alone.
					SearchRange tNeedBy = (GetControlValueContaining("srNeedBy") as SearchRange);
					foreach (object item in tNeedBy.Items)
					{
						if (item is EditBox)
						{
							Page.AddCommand(new CmdSetControlValue((item as EditBox).ID,""));
						}
					}
					// The dropdowns go back to "All". SearchFulfillment reads that as no
					// request-type filter and as the full list of allowed statuses.
					oResult += SetControlValueContaining("ddbRequestType","All");
					oResult += SetControlValueContaining("ddbStatus","All");
					break;
				case "Replenishment":
					// Same reset as the Fulfillment tab, but for the "3" controls that the
					// Replenishment tab and SearchReplenishment use.
					oResult += SetControlValueContaining("ebRequisitionNum3","");
					SearchRange tNeedBy3 = (GetControlValueContaining("srNeedBy3") as SearchRange);
					foreach (object item in tNeedBy3.Items)
					{
						if (item is EditBox)
						{
							Page.AddCommand(new CmdSetControlValue((item as EditBox).ID,""));
						}
					}
					oResult += SetControlValueContaining("ddbRequestType3","All");
					oResult += SetControlValueContaining("ddbStatus3","All");
					break;
				case "PickLists":
					// These four fields are the filters that SearchPickLists reads.
					oResult += SetControlValueContaining(EB_PICKLIST,"");
					oResult += SetControlValueContaining("ebDescription4","");
					oResult += SetControlValueContaining(EB_WORKORDER,"");
					oResult += SetControlValueContaining("ebRequisition4","");
					break;
			}

			return oResult;
		}

		

		#endregion

#region Swap() Methods for Tab Control
		

		/// <summary>
		/// Inventory Tab search
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result Swap_Inventory(params object[] keys)
		{
			Result oResult = Result.Success;
			// keys[0] is cast to string and passed to FillTab as the tab id, so callers must
			// supply at least one string key. The tab is recorded before filling, so rules fired
			// during the fill already see it.
			m_SearchPage = "Inventory";
			oResult += FillTab(VContext.SourceID, (string)keys[0],this.PagePath + "/MaterialsManagerInfoviewer_Inventory.ascx");
			GroupBox gbInventory = (GroupBox)FindControl("gbInventory");
			if (gbInventory != null)
			{
				// Vertical position in pixels of the first button label. AddButton moves it down
				// 23 px only when it actually adds a label, so buttons hidden by access rights
				// leave no gap. For example, if only Reserve and Transfer are allowed, they land
				// at 89 and 112.
				int iTop = 89;
				// The last argument is the access id that CurrentUser.HasAccess checks. Reserve,
				// Issue, Receipt and Transfer go to the same handlers as on other tabs, and those
				// handlers branch on m_SearchPage.
				oResult += AddButton(LoadLocalString("Reserve"),"OnReserveAction",ref iTop,ref gbInventory,6973);
				oResult += AddButton(LoadLocalString("Issue"),"OnIssueAction",ref iTop,ref gbInventory,6971);
				oResult += AddButton(LoadLocalString("Receipt"),"OnReceiptAction",ref iTop,ref gbInventory,6972);
				oResult += AddButton(LoadLocalString("Transfer"),"OnTransferAction",ref iTop,ref gbInventory,6979);
				oResult += AddButton(LoadLocalString("Assemble"),"OnAssembleAction",ref iTop,ref gbInventory,8632);
				oResult += AddButton(LoadLocalString("Adjust"),"OnAdjustAction",ref iTop,ref gbInventory,6974);
				oResult += AddButton(LoadLocalString("Disassemble"),"OnDisassembleAction",ref iTop,ref gbInventory,8633);
				oResult += AddButton(LoadLocalString("Requisition"),"OnRequisitionAction",ref iTop,ref gbInventory,34321);
			}
			return oResult;
		}

		/// <summary>
		/// Fulfillment Tab search
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result Swap_Fulfillment(params object[] keys)
		{
			Result oResult = Result.Success;
			m_SearchPage = "Fulfillment";
			oResult += FillTab(VContext.SourceID, (string)keys[0],this.PagePath + "/MaterialsManagerInfoviewer_Fulfillment.ascx");
			GroupBox gbFulfillment = (GroupBox)FindControl("gbFulfillment");
			if (gbFulfillment != null)
			{
				// This group box's buttons start at 67 px, and each label that is added moves the
				// next one down 23 px.
				int iTop = 67;
				oResult += AddButton(LoadLocalString("Approve"),"OnApproveLineItem",ref iTop,ref gbFulfillment,34326);
				oResult += AddButton(LoadLocalString("Reject"),"OnRejectAction",ref iTop,ref gbFulfillment,34327);
				oResult += AddButton(LoadLocalString("ConfirmBackorder"),"OnConfirmBackorderAction",ref iTop,ref gbFulfillment,34328);
				oResult += AddButton(LoadLocalString("ConfirmReady"),"OnConfirmReadyAction",ref iTop,ref gbFulfillment,34329);
				oResult += AddButton(LoadLocalString("CreatePurchaseRequest"),"OnCreatePurchaseRequestAction",ref iTop,ref gbFulfillment,34816);
				oResult += AddButton(LoadLocalString("CreateTransferRequest"),"OnCreateTransferRequestAction",ref iTop,ref gbFulfillment,34815);
				oResult += AddButton(LoadLocalString("CreatePickList"),"OnCreatePickListAction",ref iTop,ref gbFulfillment,10585);
				oResult += AddButton(LoadLocalString("Reserve"),"OnReserveAction",ref iTop,ref gbFulfillment,6973);
				oResult += AddButton(LoadLocalString("Issue"),"OnIssueAction",ref iTop,ref gbFulfillment,6971);
				oResult += AddButton(LoadLocalString("Transfer"),"OnTransferAction",ref iTop,ref gbFulfillment,6979);
				oResult += AddButton(LoadLocalString("DirectShipment"),"OnDirectShipmentAction",ref iTop,ref gbFulfillment,6970);
			}
			return oResult;
		}

		/// <summary>
		/// Replenishment Tab search
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result Swap_Replenishment(params object[] keys)
		{
			Result oResult = Result.Success;
			m_SearchPage = "Replenishment";
			oResult += FillTab(VContext.SourceID, (string)keys[0],this.PagePath+ "/MaterialsManagerInfoviewer_Replenishment.ascx");
			GroupBox gbReplenishment = (GroupBox)FindControl("gbReplenishment");
			if (gbReplenishment != null)
			{
				int iTop = 67;
				// The Replenishment tab has only four possible buttons. OnCancelLineItem reads
				// only the gReplenishment grid.
				oResult += AddButton(LoadLocalString("Approve"),"OnApproveLineItem",ref iTop,ref gbReplenishment,34326);
				oResult += AddButton(LoadLocalString("Reject"),"OnRejectAction",ref iTop,ref gbReplenishment,34327);
				oResult += AddButton(LoadLocalString("Cancel"),"OnCancelLineItem",ref iTop,ref gbReplenishment,34332);
				oResult += AddButton(LoadLocalString("Receipt"),"OnReceiptAction",ref iTop,ref gbReplenishment,6972);
			}
			return oResult;
		}

		/// <summary>
		/// PickLists Tab search
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result Swap_PickLists(params object[] keys)
		{
			Result oResult = Result.Success;
			m_SearchPage = "PickLists";
			// The pick-list tab gets no action buttons. Its grid works through OpenPickList and
			// OpenSourceInfo.
			oResult += FillTab(VContext.SourceID, (string)keys[0],this.PagePath + "/MaterialsManagerInfoviewer_PickLists.ascx");
			return oResult;
		}

		/// <summary>
		/// Inventory Page Load
		/// </summary>
		/// <returns></returns>
		public Result OnInventoryPage()
		{
			// Only records the tab. It neither fills the tab nor runs a search.
			m_SearchPage = "Inventory";
			return Result.Success;
		}

		/// <summary>
		/// Fulfillment Page Load
		/// </summary>
		/// <returns></returns>
		public Result OnFulfillmentPage()
		{
			m_SearchPage = "Fulfillment";
			return Result.Success;
		}

		/// <summary>
		/// Replenishment Page Load
		/// </summary>
		/// <returns></returns>
		public Result OnReplenishmentPage()
		{
			m_SearchPage = "Replenishment";
			return Result.Success;
		}

		/// <summary>
		/// PickLists Page Load
		/// </summary>
		/// <returns></returns>
		public Result OnPickListsPage()
		{
			m_SearchPage = "PickLists";
			return Result.Success;
		}



		/// <summary>
		/// Add Buttons for ClickRules in Appilication tab
		/// </summary>
		/// <param name="localizedName"></param>
		/// <param name="sClickRuleId"></param>
		/// <param name="iTop"></param>
		/// <param name="gb"></param>
		/// <param name="iAccessID"></param>
		/// <returns></returns>
		public Result AddButton(string localizedName, string sClickRuleId, ref int iTop, ref GroupBox gb,int iAccessID)
		{
			Result oResult = Result.Success;
			// When the user lacks the access id, nothing is added and iTop is unchanged. The
			// method returns Success in every case.
			if (CurrentUser.HasAccess(iAccessID))
			{
				Label label = new Label();
				// The rule id goes in InfoViewer, so clicking the label runs the handler of that
				// name.
				label.InfoViewer = sClickRuleId;
				label.Text = localizedName;
				// The id joins the group box id and the top position, for example
				// "gbFulfillmentLBL67". Labels in one group box stay unique only because each
				// added label gets a new top.
				label.ID = gb.ID + "LBL"+ iTop.ToString();
				label.Style.Add("POSITION","absolute");
				label.Style.Add("LEFT","5px");
				label.Style.Add("TOP",iTop.ToString()+"px");
				// The position moves only after this label's TOP style has been set, so the next
				// label sits 23 px lower.
				iTop += 23;
				gb.Controls.Add(label);
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Reserve Materials
		/// </summary>
		/// <returns></returns>
		public Result OnReserveAction()
		{
			Result oResult = Result.Success;
			// ToString is called directly on the value, so the stock-area control must return one.
			string sStockArea =GetControlValueContaining("ebStockArea").ToString();
			// On Inventory, the child gets the merged cart and selection keys. On Fulfillment, it
			// gets the selected grid rows plus true. On any other tab, nothing opens.
			if(m_SearchPage.Contains("Inventory"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gInventory");
				// The inventory action goes ahead when either the cart or the selection is
				// non-empty. getStockItems merges both and removes duplicates.
				if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerReserveApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
				}
			}
			else if(m_SearchPage.Contains("Fulfillment"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
				if (gridState.SelectedRows.Count>0)
				{
					// This path passes GridState rows rather than int keys, plus an extra true, so
					// the child applet receives a different argument list from the inventory path.
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerReserveApplet",null,gridState.SelectedRows,sStockArea,true, VContext.InstanceId);
				}
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Issue Materials
		/// </summary>
		/// <returns></returns>
		public Result OnIssueAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Same routing as OnReserveAction: cart and selection keys on Inventory, selected rows
			// plus true on Fulfillment.
			if(m_SearchPage.Contains("Inventory"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gInventory");
				if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerIssueApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
				}
			}
			else if(m_SearchPage.Contains("Fulfillment"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
				if (gridState.SelectedRows.Count>0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerIssueApplet",null,gridState.SelectedRows,sStockArea,true, VContext.InstanceId);
				}
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Receipt Materials
		/// </summary>
		/// <returns></returns>
		public Result OnReceiptAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Receipt's second branch is Replenishment rather than Fulfillment, matching the tabs
			// that show a Receipt button.
			if(m_SearchPage.Contains("Inventory"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gInventory");
				if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerReceiptApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
				}
			}
			else if(m_SearchPage.Contains("Replenishment"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gReplenishment");
				if (gridState.SelectedRows.Count>0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerReceiptApplet",null,gridState.SelectedRows,sStockArea,true, VContext.InstanceId);
				}
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Purchase Order Receipt
		/// </summary>
		/// <returns></returns>
		public Result OnPOReceiptAction()
		{
			Result oResult = Result.Success;
			string stockArea =  GetControlValueContaining("ebStockArea").ToString();
			// No grid selection is needed here. The child opens whenever the stock-area box is not
			// empty, and it receives only the area and the instance id.
			if(stockArea.Length>0)
			{
				oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerPOReceiptApplet",null,stockArea, VContext.InstanceId);
			}
			return oResult;
		}
		
		/// <summary>
		/// Called by OnActionRule to Adjust Materials
		/// </summary>
		/// <returns></returns>
		public Result OnAdjustAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// There is no tab check. The gInventory grid and the cart are always used, and the
			// Inventory tab is the only one that shows Adjust.
			GridState gridState = (GridState)GetControlValueContaining("gInventory");
			if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
			{
				oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerAdjustApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Transfer Materials
		/// </summary>
		/// <returns></returns>
		public Result OnTransferAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			if(m_SearchPage.Contains("Inventory"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gInventory");
				if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerTransferApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
				}
			}
			else if(m_SearchPage.Contains("Fulfillment"))
			{
				GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
				if (gridState.SelectedRows.Count>0)
				{
					oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerTransferApplet",null,gridState.SelectedRows,sStockArea,true, VContext.InstanceId);
				}
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Assemble Materials
		/// </summary>
		/// <returns></returns>
		public Result OnAssembleAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Same pattern as Adjust: it needs either cart items or an inventory selection, and
			// the child receives the merged distinct keys.
			GridState gridState = (GridState)GetControlValueContaining("gInventory");
			if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
			{
				oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerAssembleApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Disassemble Materials
		/// </summary>
		/// <returns></returns>
		public Result OnDisassembleAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			GridState gridState = (GridState)GetControlValueContaining("gInventory");
			if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
			{
				oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerDisassembleApplet",null,getStockItems(),sStockArea, VContext.InstanceId);
			}
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to Requisition
		/// </summary>
		/// <returns></returns>
		public Result OnRequisitionAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			GridState gridState = (GridState)GetControlValueContaining("gInventory");
			if (gridState.SelectedRows.Count>0 || _stockItemCart.Count > 0)
			{
				// Unlike the other transactions, this one passes a callback, so the grid is
				// searched again when the child closes. It passes the mode "NoIssueRequest"
				// instead of the instance id.
				oResult += CallChildApplet("Welririx.Inventory.MaterialsManagement.MaterialsManagerRequisitionApplet",new EventDelegate(SearchOnReturnFromAction),getStockItems(),sStockArea,"NoIssueRequest");
			}
			return oResult;
		}
		
		/// <summary>
		/// Called by OnActionRule to CreatePurchaseRequest
		/// </summary>
		/// <returns></returns>
		public Result OnCreatePurchaseRequestAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Table of LineItemSingle
			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			if (gridState.SelectedRows.Count>0)
			{
				// Opens the same requisition applet as OnRequisitionAction, with the selected
				// fulfillment rows and the mode "PurchaseRequest".
				oResult += CallChildApplet("Welririx.Inventory.MaterialsManagement.MaterialsManagerRequisitionApplet",null,gridState.SelectedRows,sStockArea,"PurchaseRequest");
			}
			return oResult;
		}
		
		/// <summary>
		/// Called by OnActionRule to CreateTransferRequest
		/// </summary>
		/// <returns></returns>
		public Result OnCreateTransferRequestAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Table of LineItemSingle
			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			if (gridState.SelectedRows.Count>0)
			{
				// Same child as the purchase request, with "TransferRequest" as the mode.
				oResult += CallChildApplet("Welririx.Inventory.MaterialsManagement.MaterialsManagerRequisitionApplet",null,gridState.SelectedRows,sStockArea,"TransferRequest");
			}
			return oResult;
		}
		
		/// <summary>
		/// Called by OnActionRule to CreatePickList
		/// </summary>
		/// <returns></returns>
		public Result OnCreatePickListAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Table of LineItemSingle
			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			// No selection count is checked and no callback is passed, so the child opens even
			// when no rows are selected.
			oResult += CallChildApplet("Welririx.Inventory.MaterialsManagement.MaterialsManagerCreatePickListApplet",null,gridState.SelectedRows,sStockArea, VContext.InstanceId);
			return oResult;
		}

		/// <summary>
		/// Return to CreatePickList 
		/// </summary>
		/// <returns></returns>
		public Result OnCreatePickListActionClosed(params object[] val)
		{
			Result oResult = Result.Success;
			// The arguments are ignored. The result is replaced by SearchFulfillment's rather than
			// added to, and the fulfillment grid reloads whichever tab is active.
			oResult = SearchFulfillment();
			return oResult;
		}

		/// <summary>
		/// Called by OnActionRule to DirectShipment
		/// </summary>
		/// <returns></returns>
		public Result OnDirectShipmentAction()
		{
			Result oResult = Result.Success;
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();
			// Table of LineItemSingle
			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			// Like CreatePickList, this opens the child with whatever rows are selected, including
			// none.
			oResult += CallChildApplet("Welririx.Inventory.Transactions.MaterialsManagerDirectShipmentApplet",null,gridState.SelectedRows,sStockArea, VContext.InstanceId);
			return oResult;
		}

#endregion

		#region UI events

		/// <summary>
		/// This method is called when we return from a popup from action rule
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result SearchOnReturnFromAction(params object[] keys)
		{
			// The popup's return values are ignored. Going through OnSearchRule keeps the cart and
			// area check in force.
			return OnSearchRule();
		}

		/// <summary>
		/// The Search button is pressed. Do a database search and fill the result grids.
		/// </summary>
		/// <returns></returns>
		public Result OnSearchRule()
		{
			Result oResult = Result.Success;
			// With an empty cart the search always runs. Otherwise the stock-area box is compared
			// case-insensitively with the area of the last search: box "a1" against "A1" searches
			// at once, while "B2" against "A1" asks the user first.
			if (_stockItemCart.Count > 0)
			{
				string sArea = GetControlValContaining<string>("ebStockArea");
				if (String.Compare(sArea, _activeStockArea, true) != 0)
				{
					// The message box result replaces the running result. The search itself is
					// deferred to ReturnFromChangeStockAreaPrompt, which runs when the user
					// answers.
					oResult = OpenMessageBox(LoadLocalString("ItemsInYourCart"), ReturnFromChangeStockAreaPrompt, CmdShowMessageBox.MessageBoxButton.YesNo);
				}
				else
				{
					oResult += PerformSearch();
				}
			}
			else
			{
				oResult += PerformSearch();
			}
			
			return oResult;
		}

		/// <summary>
		/// Search execution when saerch rule is clicked
		/// </summary>
		/// <returns></returns>
		public Result SearchInventory()
		{
			Result oResult = Result.Success;
			DBOperativeCollection oList = new DBOperativeCollection();
			String sSchemaName;
			String sConditionGlobalID;

			// The area filter below is added unconditionally, unlike the optional part filters.
			String sAreaName = GetControlValueContaining("ebStockArea").ToString();
			
			object oControl;
			string partNumber = "";
			string partClass = "";
			string partSubClass = "";
			string partDescription = "";
			string localStockLocation = "";

			// Each optional field starts as "" and adds a Like filter only when it is non-empty.
			// Any wildcard handling is up to the data layer.
			oControl = GetControlValueContaining(EB_PARTNUMBER);
			if(oControl != null)
			{
				partNumber = oControl.ToString();
			}
			oControl = GetControlValueContaining("ebClass");
			if(oControl != null)
			{
				partClass = oControl.ToString();
			}
			oControl = GetControlValueContaining("ebSubClass");
			if(oControl != null)
			{
				partSubClass = oControl.ToString();
			}
			oControl = GetControlValueContaining("ebDescription");
			if(oControl != null)
			{
				partDescription = oControl.ToString();
			}
			oControl = GetControlValueContaining("ebStockLocation");
			if(oControl != null)
			{
				localStockLocation = oControl.ToString();
			}

			// This is the collection that SetDefaultValues registered; the gInventory grid is
			// refreshed after it loads.
			IStockInformationCollection oCollection = (IStockInformationCollection)CompList.GetByID(m_BO_StockInfoCollection);

			sSchemaName = "Inventory";
			sConditionGlobalID = "StockInformation.StockArea.StockArea";
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sAreaName));

			// Stock Area Deleted
			sConditionGlobalID = "StockInformation.StockArea.IsDeleted";
			// Four deleted-flag filters compared with 0 leave out rows flagged deleted at the
			// area, part, location or stock-record level.
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,0));
			
			// Part Deleted
			sConditionGlobalID = "StockInformation.Part.IsDeleted";
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,0));

			// Stock Location Deleted
			sConditionGlobalID = "StockInformation.StockLocation.IsDeleted";
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,0));

			// Stock Information Deleted
			sConditionGlobalID = "StockInformation.IsDeleted";
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,0));

			if(partNumber.Length>0)
			{
				sConditionGlobalID = "StockInformation.Part.PartNumber";
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Like,partNumber));
			}

			if(partClass.Length>0)
			{
				sConditionGlobalID = "StockInformation.Part.PartClassification";
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Like,partClass));
			}
			if(partSubClass.Length>0)
			{
				sConditionGlobalID = "StockInformation.Part.SubClass";
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Like,partSubClass));
			}
			if(partDescription.Length>0)
			{
				sConditionGlobalID = "StockInformation.Part.Description";
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Like,partDescription));
			}
			if(localStockLocation.Length>0)
			{
				sConditionGlobalID = "StockInformation.StockLocation.LocationName";
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Like,localStockLocation));
			}

			oResult += oCollection.Load(oList);

			// Old selections are cleared so the action handlers cannot act on rows picked from an
			// earlier result. Refresh(true) then redraws the grid.
			GridState gridState = (GridState)GetControlValueContaining("gInventory");
			if (gridState != null)
			{
				oResult += gridState.ClearSelections();
				oResult += gridState.Refresh(true);
			}

			return oResult;
		}
		
		/// <summary>
		/// Do a database search and fill the result grids.
		/// </summary>
		/// <returns></returns>
		public Result SearchFulfillment()
		{
			// Define variables
			Result oResult = Result.Success;
			DBOperativeCollection oList = new DBOperativeCollection();
			String sSchemaName;
			String sConditionGlobalID;
			ILineItemSingleCollection oFulFillmentCollection = CompList.GetById<ILineItemSingleCollection>(m_FulFillmentCollection);
            // Emptied before loading, so the Fulfillment grid shows only this search's rows.
            oFulFillmentCollection.Clear();
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();

			int iRequisitionNum  = 0;
			DateTime dStartDate = NullDefault.DateTimeDefault;
			DateTime dEndDate = NullDefault.DateTimeDefault;
			string sRequestType = "";
			string sStatus = "";

			object oControl;
			oControl = GetControlValueContaining("ebRequisitionNum");
			if(oControl != null)
			{
				// CastToInt turns the box value into a number. The filter is added only for values
				// above 1, so an empty box, 0 or 1 leaves requisitions unfiltered.
				iRequisitionNum = Converter.CastToInt(oControl);
			}
			oControl = GetControlValueContaining("srNeedBy");
			if(oControl != null)
			{
				SearchRange needByCtrl = (SearchRange)oControl;
				// Items[0] is the start date and Items[1] the end date. Each is parsed only when
				// non-empty, with DateTime.Parse in the current culture, so filled text must be a
				// readable date.
				if(needByCtrl.Items[0].Text.Length>0)
				{
					dStartDate = DateTime.Parse(needByCtrl.Items[0].Text);
				}
				if(needByCtrl.Items[1].Text.Length>0)
				{
					dEndDate = DateTime.Parse(needByCtrl.Items[1].Text);
				}
			}
			
			sRequestType = GetControlValueContaining("ddbRequestType").ToString();
			if(sRequestType == "IssueRequest")
			{
				sRequestType = "I";
			}
			if(sRequestType == "TransferRequest")
			{
				sRequestType = "T";
			}

			sStatus = GetControlValueContaining("ddbStatus").ToString();
			// Status names map to stored codes, for example Issued to U and Transferred to T.
			// "All" matches no case and stays "All" for the check further down.
			switch (sStatus)
			{
				case "Submitted":
					sStatus = "S";
					break;
				case "Approved":
					sStatus = "A";
					break;
				case "Ready":
					sStatus = "Y";
					break;
				case "Backordered":
					sStatus = "B";
					break;
				case "Picked":
					sStatus = "P";
					break;
				case "Issued":
					sStatus = "U";
					break;
				case "Transferred":
					sStatus = "T";
					break;
			}


			sSchemaName = "Inventory.MaterialsManagement";

			// we want to find any lineItem referencing any StockInformation in this StockArea:

			// with requisition number
			sConditionGlobalID = "LineItemSingle.Requisition.RequisitionKey";
			if (iRequisitionNum>1)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,iRequisitionNum));
			}

			// need date is after start date
			sConditionGlobalID = "LineItemSingle.NeedDate";
			if(dStartDate != NullDefault.DateTimeDefault)
			{
				// The start is exclusive (Greater) and the end inclusive (LessOrEqual). Either
				// bound left at NullDefault.DateTimeDefault adds no filter.
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Greater,dStartDate));
			}

			// need date is before end date
			if(dEndDate != NullDefault.DateTimeDefault)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.LessOrEqual,dEndDate));
			}

			// is of requestType
			sConditionGlobalID = "LineItemSingle.RequestType";
			if(sRequestType != "All")
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sRequestType));
			}
			// Besides any chosen type, request type "P" is always excluded here.
			// SearchReplenishment maps PurchaseRequest to that same code.
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.NotEquals,"P"));

			sConditionGlobalID = "LineItemSingle.Status";
			if(sStatus == "All")
			{
				// The seven codes from the mapping above go into a nested collection built with
				// Concatinator.And and Concatinator.Or, so a line item whose status is any one of
				// them qualifies.
				DBOperativeCollection statusOpCollection = new DBOperativeCollection();
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"S"));
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"A"));
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"Y"));
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"B"));
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"P"));
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"U"));
				statusOpCollection.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,"T"));
				oList.Add(new IDOpNestCollection(statusOpCollection,Concatinator.And,Concatinator.Or));
			}
			else
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sStatus));
			}

			// with the search area
			sConditionGlobalID = "LineItemSingle.SupplierStockArea.StockArea";
			// Fulfillment matches on the line item's supplier stock area. SearchReplenishment
			// instead matches on the requisition's requesting stock area.
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sStockArea));

			oResult += oFulFillmentCollection.Load(oList);

			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			if (gridState != null)
			{
				oResult += gridState.ClearSelections();
				oResult += gridState.Refresh(true);
			}
			return oResult;
		}

		/// <summary>
		/// Do a database search and fill the result grids.
		/// </summary>
		/// <returns></returns>
		public Result SearchReplenishment()
		{
			// Define variables
			Result oResult = Result.Success;
			DBOperativeCollection oList = new DBOperativeCollection();
			String sSchemaName;
			String sConditionGlobalID;

			ILineItemSingleCollection oReplenishmentCollection = CompList.GetById<ILineItemSingleCollection>(m_ReplenishmentCollection);
			// Emptied before loading, as on Fulfillment, so earlier results do not remain in the grid.
			oReplenishmentCollection.Clear();
			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();

			int iRequisitionNum  = 0;
			DateTime dStartDate = NullDefault.DateTimeDefault;
			DateTime dEndDate = NullDefault.DateTimeDefault;
			string sRequestType = "";
			string sStatus = "";

			object oControl;
			oControl = GetControlValueContaining("ebRequisitionNum3");
			if(oControl != null)
			{
				iRequisitionNum = Converter.CastToInt(oControl);
			}
			oControl = GetControlValueContaining("srNeedBy3");
			if(oControl != null)
			{
				SearchRange needByCtrl = (SearchRange)oControl;
				if(needByCtrl.Items[0].Text.Length>0)
				{
					dStartDate = DateTime.Parse(needByCtrl.Items[0].Text);
				}
				if(needByCtrl.Items[1].Text.Length>0)
				{
					dEndDate = DateTime.Parse(needByCtrl.Items[1].Text);
				}
			}
			
			
			
			oControl = GetControlValueContaining("ddbRequestType3");
			// ToString is called without a null check, so the dropdown must return a value.
			sRequestType = oControl.ToString();
			if(sRequestType == "IssueRequest")
			{
				sRequestType = "I";
			}
			if(sRequestType == "TransferRequest")
			{
				sRequestType = "T";
			}
			// Only this tab maps PurchaseRequest to P. SearchFulfillment always excludes P.
			if(sRequestType == "PurchaseRequest")
			{
				sRequestType = "P";
			}

			oControl = GetControlValueContaining("ddbStatus3");
			sStatus = oControl.ToString();
			// Besides the shared names, this mapping adds Received, InProgress, Rejected and
			// Ordered. Issued is not mapped here and passes through as the text "Issued".
			switch (sStatus)
			{
				case "Submitted":
					sStatus = "S";
					break;
				case "Approved":
					sStatus = "A";
					break;
				case "Ready":
					sStatus = "Y";
					break;
				case "Backordered":
					sStatus = "B";
					break;
				case "Picked":
					sStatus = "P";
					break;
				case "Transferred":
					sStatus = "T";
					break;
				case "Received":
					sStatus = "E";
					break;
				case "InProgress":
					sStatus = "I";
					break;
				case "Rejected":
					sStatus = "R";
					break;
				case "Ordered":
					sStatus = "O";
					break;
			}

		
			sSchemaName = "Inventory.MaterialsManagement";

			// we want to find any lineItem referencing any StockInformation in this StockArea:

			// with requisition number
			sConditionGlobalID = "LineItemSingle.Requisition.RequisitionKey";
			if (iRequisitionNum>1)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,iRequisitionNum));
			}

			// need date is after start date
			sConditionGlobalID = "LineItemSingle.NeedDate";
			if(dStartDate != NullDefault.DateTimeDefault)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Greater,dStartDate));
			}

			// need date is before end date
			if(dEndDate != NullDefault.DateTimeDefault)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.LessOrEqual,dEndDate));
			}

			// is of requestType
			sConditionGlobalID = "LineItemSingle.RequestType";
			if(sRequestType != "All")
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sRequestType));
			}
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.NotEquals,"I"));

			sConditionGlobalID = "LineItemSingle.Status";
			if(sStatus == "All")
			{
				// Here "All" is expressed as four excluded codes rather than a list of allowed
				// ones, so any status other than D, C, M and N qualifies.
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.NotEquals,"D"));
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.NotEquals,"C"));
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.NotEquals,"M"));
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.NotEquals,"N"));
			}
			else
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sStatus));
			}

			// with the search area
			sConditionGlobalID = "LineItemSingle.Requisition.RequestingStockArea.StockArea";
			// Matches line items whose requisition requests stock for this area.
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sStockArea));

			oResult += oReplenishmentCollection.Load(oList);

			GridState gridState = (GridState)GetControlValueContaining("gReplenishment");
			if (gridState != null)
			{
				oResult += gridState.ClearSelections();
				oResult += gridState.Refresh(true);
			}
			return oResult;
		}

		/// <summary>
		/// Do a database search and fill the result grids.
		/// </summary>
		/// <returns></returns>
		public Result SearchPickLists()
		{
			// Define variables
			Result oResult = Result.Success;

			// Unlike the other tabs, results are copied into a DataTable that is handed to the
			// grid. A fresh PickListCollection component is created on every search instead of a
			// registered one.
			DataTable gridTable = new DataTable();

			DBOperativeCollection oList = new DBOperativeCollection();
			String sSchemaName;
			String sConditionGlobalID;
			IPickListCollection oPickList = (IPickListCollection)NewComponent("Welririx.Inventory.PickListCollection");

			string sStockArea =  GetControlValueContaining("ebStockArea").ToString();

			int iPickListNum  = 0;
			string sPickListDescription = "";
			int iWorkOrderNum = 0;
			int iRequisitionNum = 0;

			object oControl;
			oControl = GetControlValueContaining(EB_PICKLIST);
			if(oControl != null)
			{
				iPickListNum = Converter.CastToInt(oControl);
			}
			oControl = GetControlValueContaining("ebDescription4");
			if(oControl != null)
			{
				sPickListDescription = oControl.ToString();
			}
			oControl = GetControlValueContaining(EB_WORKORDER);
			if(oControl != null)
			{
				iWorkOrderNum = Converter.CastToInt(oControl);
			}
			oControl = GetControlValueContaining("ebRequisition4");
			if(oControl != null)
			{
				iRequisitionNum = Converter.CastToInt(oControl);
			}

		
			sSchemaName = "Inventory";

			// we want to find any pickList in this StockArea:
			sConditionGlobalID = "PickList.StockArea.StockArea";
			oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,sStockArea));

			// with pickList number 
			sConditionGlobalID = "PickList.PickListKey";
			// As with requisitions, only numbers above 1 filter the pick-list key, the work-order
			// number and the requisition key.
			if (iPickListNum > 1)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,iPickListNum));
			}

			// with description
			sConditionGlobalID = "PickList.Description";
			if(sPickListDescription.Length>0)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Like,sPickListDescription));
			}

			// with workOrder
			sConditionGlobalID = "PickList.WorkOrder.WorkOrderNumber";
			if(iWorkOrderNum > 1)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,iWorkOrderNum));
			}
			
			// with requisition
			sConditionGlobalID = "PickList.Requisition.RequisitionKey";
			if(iRequisitionNum > 1)
			{
				oList.Add(new IDOperativeByCommonID(sSchemaName,sConditionGlobalID,ComparisonOperator.Equals,iRequisitionNum));
			}

			// Load pick lists
			oResult += oPickList.Load(oList);

			// set columns
			gridTable.Columns.Add("gcPickList",Type.GetType("System.Int32"));
			// These column names must match the gPickLists grid's columns. gcIdentifier repeats
			// the type so OpenSourceInfo can read it from the selected row.
			gridTable.Columns.Add("gcDescription",Type.GetType("System.String"));
			gridTable.Columns.Add("gcType",Type.GetType("System.String"));
			gridTable.Columns.Add("gcSource",Type.GetType("System.String"));
			gridTable.Columns.Add("gcStatus",Type.GetType("System.String"));
			gridTable.Columns.Add("gcIdentifier",Type.GetType("System.String"));
			
			string sType = "";
			string sSource = "";
			string sStatus = "";

			foreach(IPickList pickList in oPickList)
			
			{
				// get type
				sType = "";
				sSource = "";
				// Each row starts as Picked with no type. Each later check that passes overwrites
				// the one before, so requisition wins over work order and work order over
				// activity. For example, work order 42 with requisition 7 shows as Requisition,
				// source "7", Generated.
				sStatus = "Picked";
				if (pickList.Activity.ActivityDefinitionKey>1)
				{
					sType = "Activity";
					sSource = pickList.Activity.ActivityCode;
					sStatus = "Generated";
				}
				if (pickList.WorkOrder.WorkOrderNumber>1)
				{
					sType = "Work Order";
					sSource = pickList.WorkOrder.WorkOrderNumber.ToString();
					sStatus = "Generated";
				}
				if (pickList.Requisition.RequisitionKey>1)
				{
					sType = "Requisition";
					sSource = pickList.Requisition.RequisitionKey.ToString();
					sStatus = "Generated";
				}

				// The last value is sType again and fills gcIdentifier.
				gridTable.Rows.Add(new object[]{pickList.PickListKey,pickList.Description,sType,sSource,
												   sStatus,sType});
			}

			GridState gridState = (GridState)GetControlValueContaining("gPickLists");
			if (gridState != null)
			{
				oResult += gridState.ClearSelections();
				// AddData(gridTable, false) supplies the rows directly instead of refreshing from
				// a collection.
				oResult += gridState.AddData(gridTable,false);
			}
			return oResult;
		}
		
		/// <summary>
		/// Open a InfoViewer on a requisition.
		/// opens the active requisition info viewer.
		/// </summary>
		/// <param name="iRequisitionKey"></param>
		/// <returns></returns>
		public Result OpenRequisition(int iRequisitionKey)
		{
			Result oResult = Result.Success;

			oResult += CallChildApplet("Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet",null,iRequisitionKey);

			return oResult;
		}

		/// <summary>
		/// Open a InfoViewer on a LineItem.
		/// opens the line item applet.
		/// </summary>
		/// <param name="iLineItemKey"></param>
		public Result OpenLineItemSingle(int iLineItemKey)
		{
			Result oResult = Result.Success;

			// Passes the key with an empty string and true, the argument form this applet expects
			// here.
			oResult+= CallChildApplet("Welririx.Inventory.MaterialsManagement.LineItemApplet",null,iLineItemKey,"",true);

			return oResult;
		}
		
		/// <summary>
		/// Open up the partcataloginfoviewer applet based on the partnumber that we clicked on
		/// </summary>
		/// <param name="sPartNumber"></param>
		/// <returns></returns>
		public Result OpenPartCatalog(string sPartNumber)
		{
			Result oResult = Result.Success;
            
			// The part is loaded by its number to get its PartKey. The catalog viewer opens only
			// when the load succeeds and finds data; otherwise the load result comes back and
			// nothing opens.
			IPartCatalog oPart = (IPartCatalog)NewComponent("Welririx.Inventory.PartCatalog");
			oPart.PartNumber = sPartNumber;
			oResult += oPart.Load();
			if(oResult.IsSuccess && !oResult.IsNoDataFound)
			{
				oResult += CallChildApplet("Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet",null,oPart.PartKey);
			}

			return oResult;
		}

		/// <summary>
		/// Open a InfoViewer on a pick list.
		/// </summary>
		/// <param name="iPickList"></param>
		/// <returns></returns>
		public Result OpenPickList(int iPickList)
		{
			Result oResult = Result.Success;

			oResult += CallChildApplet("Welririx.Inventory.PickLists.PickListInfoViewerApplet",null,iPickList);

			return oResult;
		}

		/// <summary>
		/// Opens up the pick list source infoviewer based on the picklist source type when clicked from the pick lists tab
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public Result OpenSourceInfo(string s)
		{
			Result oResult = Result.Success;
			// The source type comes from the first selected row's gcIdentifier, not from the
			// argument, so at least one row must be selected. s is the Source cell text.
			GridState gridState = (GridState)GetControlValueContaining("gPickLists");
			if (gridState != null)
			{
				string identifier = gridState.SelectedRows[0].Cells["gcIdentifier"].Value.ToString();
                IActivityDefinition activityDefinition;
				// Activity sources are loaded by code to get the definition key. Work order and
				// requisition sources convert s to int. An empty type matches no case and opens
				// nothing.
				switch (identifier)
				{
					case "Activity":
                        activityDefinition = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
                        activityDefinition.ActivityCode = s;
                        oResult += activityDefinition.Load();
                        oResult += CallChildApplet("Welririx.WorkManagement.ActivityInfoviewerApplet", null, activityDefinition.ActivityDefinitionKey);
						break;
					case "Work Order":
						oResult += CallChildApplet("Welririx.WorkManagement.WorkOrderInfoviewerApplet",null,Converter.CastToInt(s));
						break;
					case "Requisition":
						oResult += CallChildApplet("Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet",null,Converter.CastToInt(s));
						break;
				}
			}

			return oResult;
		}

		/// <summary>
		/// open click rule to approve a line item
		/// </summary>
		/// <returns></returns>
		public Result OnApproveLineItem( )
		{
			Result oResult = Result.Success;
			GridState gridState = null;
			// The grid is chosen by the active tab. Any tab other than Replenishment or
			// Fulfillment leaves gridState null, and nothing happens.
			if(m_SearchPage == "Replenishment")
			{
				gridState = (GridState)GetControlValueContaining("gReplenishment");
			}
			if(m_SearchPage == "Fulfillment")
			{
				gridState = (GridState)GetControlValueContaining("gFulfillment");
			}
			if (gridState != null)
			{
                // One component is reused for every row. Setting the key and calling LoadByKey
                // before each change makes sure the action applies to that row's line item.
                ILineItemSingle lineItem = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
				foreach(GridState.GridRow row in gridState.SelectedRows)
				{
					lineItem.LineItemSingleKey = Converter.CastToInt(row.Cells["gcLineItemKey"].Value);
					oResult += lineItem.LoadByKey();
					oResult += lineItem.ApproveLineItem();
					// After each line item changes, its requisition's status is recalculated.
					oResult += lineItem.Requisition.CalculateRequisitionStatus();
				}
				gridState.SelectedRows.Clear();
				oResult += gridState.Refresh(true);
				// Searching again reloads the grid. It goes through OnSearchRule, so a cart built
				// in another area can trigger the prompt.
				oResult += OnSearchRule();
			}
			return oResult;
		}
		
		/// <summary>
		/// Open a click rule to Reject a  Line Item
		/// </summary>
		/// <returns></returns>
		public Result OnRejectAction( )
		{
			Result oResult = Result.Success;
			GridState gridState = null;
			if(m_SearchPage == "Replenishment")
			{
				gridState = (GridState)GetControlValueContaining("gReplenishment");
			}
			if(m_SearchPage == "Fulfillment")
			{
				gridState = (GridState)GetControlValueContaining("gFulfillment");
			}
			if (gridState != null)
			{
                ILineItemSingle lineItem = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
				foreach(GridState.GridRow row in gridState.SelectedRows)
				{
					lineItem.LineItemSingleKey = Converter.CastToInt(row.Cells["gcLineItemKey"].Value);
					oResult += lineItem.LoadByKey();
					// The check reads the running result, which carries the earlier rows' outcomes
					// as well as this load. A row is rejected only while that result reports
					// success with data.
					if(oResult.IsSuccess && !oResult.IsNoDataFound)
					{
						oResult += lineItem.RejectLineItem();
						oResult += lineItem.Requisition.CalculateRequisitionStatus();
					}
				}
				gridState.SelectedRows.Clear();
				oResult += OnSearchRule();
			}
			return oResult;
		}

		/// <summary>
		/// Open a click rule to Cancel A Line Item
		/// </summary>
		/// <returns></returns>
		public Result OnCancelLineItem( )
		{
			Result oResult = Result.Success;
			GridState gridState = null;
			// Only the Replenishment tab can cancel. On any other tab gridState stays null and
			// nothing changes.
			if(m_SearchPage == "Replenishment")
			{
				gridState = (GridState)GetControlValueContaining("gReplenishment");
			}
			if (gridState != null)
			{
                ILineItemSingle lineItem = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
				foreach(GridState.GridRow row in gridState.SelectedRows)
				{
					lineItem.LineItemSingleKey = Converter.CastToInt(row.Cells["gcLineItemKey"].Value);
					oResult += lineItem.LoadByKey();
					oResult += lineItem.CancelLineItem();
					oResult += lineItem.Requisition.CalculateRequisitionStatus();
				}
				gridState.SelectedRows.Clear();
				oResult += OnSearchRule();
			}
			return oResult;
		}
		
		/// <summary>
		/// Open a click rule to Confirm Backorder
		/// </summary>
		/// <returns></returns>
		public Result OnConfirmBackorderAction( )
		{
			Result oResult = Result.Success;
			// The fulfillment grid is used whatever the tab, and no null check guards it. The line
			// item is read with Load after its key is set.
			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			int iLineItemKey;
            ILineItemSingle lineItem = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
			foreach(GridState.GridRow row in gridState.SelectedRows)
			{
				iLineItemKey = Converter.CastToInt(row.Cells["gcLineItemKey"].Value);
				lineItem.LineItemSingleKey = iLineItemKey;
				oResult += lineItem.Load();
				oResult += lineItem.LineItemBackordered();
				oResult += lineItem.Requisition.CalculateRequisitionStatus();
			}
			gridState.SelectedRows.Clear();
			oResult += OnSearchRule();
			return oResult;
		}
		
		/// <summary>
		/// Open a click rule to Confirm Ready
		/// </summary>
		/// <returns></returns>
		public Result OnConfirmReadyAction( )
		{
			Result oResult = Result.Success;
			// Same steps as the backorder action, but each selected line item is marked ready.
			GridState gridState = (GridState)GetControlValueContaining("gFulfillment");
			int iLineItemKey;
            ILineItemSingle lineItem = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
			foreach(GridState.GridRow row in gridState.SelectedRows)
			{
				iLineItemKey = Converter.CastToInt(row.Cells["gcLineItemKey"].Value);
				lineItem.LineItemSingleKey = iLineItemKey;
				oResult += lineItem.Load();
				oResult += lineItem.LineItemReady();
				oResult += lineItem.Requisition.CalculateRequisitionStatus();
			}
			gridState.SelectedRows.Clear();
			oResult += OnSearchRule();
			return oResult;
		}

		/// <summary>
		/// StockAreaLocation Popup calling rule
		/// </summary>
		/// <returns></returns>
		public Result OnStockLocationPopup()
		{
			Result oResult = Result.Success;
			// The popup receives the current area and location as a starting point.
			// StockLocationPopupClosed handles its answer.
			string stockArea = GetControlValueContaining<string>("ebStockArea");
			string stockLocation = GetControlValueContaining<string>("ebStockLocation");
			oResult += CallChildApplet("Welririx.Inventory.PartCatalogApplet.ShowAreaLocationsApplet",new EventDelegate(StockLocationPopupClosed),stockArea,stockLocation);

			return oResult;
		}

		/// <summary>
		/// Callback method when we return from StockAreaLocation Popup
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public Result StockLocationPopupClosed(params object[] obj)
		{
			Result oResult = Result.Success;
			// Only a GridState with a selected row changes the box, using the first row's
			// StockLocation cell. Any other answer leaves the location unchanged.
			if (obj != null && obj.Length > 0)
			{
				if (obj[0] is GridState)
				{
					// gets the stock location from the grid
					GridState g = obj[0] as GridState;
					if(g.SelectedRows.Count > 0)
					{
						string stockLocation = g.SelectedRows[0].Cells["StockLocation"].Value.ToString();
						oResult += SetControlValueContaining("ebStockLocation", stockLocation);
					}
				}
			}
			return oResult;
		}

		/// <summary>
		/// partNumber popup calling rule
		/// </summary>
		/// <returns></returns>
		public Result OpenPartPopup()
		{
			// The current box value seeds the part popup. PartPopupClosed writes the chosen number
			// back.
			string partNumber = GetControlValueContaining(EB_PARTNUMBER).ToString();
			return CallChildApplet(APPLET_PARTPOPUP,new EventDelegate(PartPopupClosed),partNumber);
		}

		/// <summary>
		/// partNumber popup callback method
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public Result PartPopupClosed(params object[] info)
		{
			Result oResult = Result.Success;
			// A bool as the first value means no part was chosen. Any other value is turned into
			// text and written to the part-number box.
			if (info != null && info.Length > 0 && !(info[0] is bool))
			{
				string partNumber = info[0].ToString();
				oResult = SetControlValue(EB_PARTNUMBER, partNumber);
			}
			return oResult;
		}

		/// <summary>
		/// StockAreaId popup calling rule
		/// </summary>
		/// <returns></returns>
		public Result OnStockAreaPopup()
		{
			Result oResult = Result.Success;
			// Reads the control that raised the rule, named by VContext.SourceID, and
			// OnStockAreaPopupClosed writes back to the same id. This lets one popup serve any
			// stock-area box.
			string tempStockArea = GetControlValueContaining(VContext.SourceID).ToString();
			oResult += CallChildApplet(APPLET_STOCKAREAPOPUP,new EventDelegate(OnStockAreaPopupClosed),true,tempStockArea);

			return oResult;
		}

		/// <summary>
		/// StockArea popup callback method
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public Result OnStockAreaPopupClosed(params object[] parameters)
		{
			Result oResult = Result.Success;
			if (parameters != null && parameters.Length > 0)
			{
				// Only a string answer is used. Other types, or no answer, leave the box
				// unchanged.
				if (parameters[0] is string)
				{
					string tempStockArea = parameters[0].ToString();
					oResult += SetControlValue(VContext.SourceID, tempStockArea);
				}
			}
			return oResult;
		}

		/// <summary>
		/// pickList popup calling rule
		/// </summary>
		/// <returns></returns>
		public Result OnPickListPopup()
		{
			Result oResult = Result.Success;
			oResult  += CallChildApplet(APPLET_PICKLISTPOPUP,new EventDelegate(PickListPopupClosed));
			return oResult;
		}

		/// <summary>
		/// pickList popup callback method
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public Result PickListPopupClosed(params object[] parameters)
		{
			Result oResult = Result.Success;
			// parameters must not be null, because its Length is read directly.
			if (parameters.Length >0)
			{
				try
				{
					try
					{
						// The parse only checks that the first value is an integer, and its result
						// is discarded. For example, "123" passes, while "abc" adds error 11002
						// and the box stays unchanged.
						int.Parse(Convert.ToString(parameters[0]));
					}
					catch (Exception ex)
					{
						oResult += new Result(11002,ResultSeverity.Error,ex);
					}
				}
				finally
				{
					// The finally block runs after any catch, so the write depends only on whether
					// an error result was recorded.
					if (oResult.IsSuccess )
					{
						oResult += SetControlValueContaining(EB_PICKLIST, Convert.ToString(parameters[0]));
					}
				}
			}
			return oResult;
		}
		

		/// <summary>
		/// WorkOrder popup calling rule
		/// </summary>
		/// <returns></returns>
		public Result OnPopupWorkOrder()
		{
			//show applet popup
			Result oResult = Result.Success;
			bool bUseCloseModalView = false;
			// An optional bool saved under "UseCloseModalView" is passed to the popup. It is false
			// when absent or of another type.
			object oResponseClosureMode = GetStateValue("UseCloseModalView");
			if (oResponseClosureMode != null )
			{
				if (oResponseClosureMode is bool)
				{
					bUseCloseModalView = (bool) oResponseClosureMode ;
				}
			}
			// The current work-order box value, converted to int, seeds the lookup. The call's
			// result replaces the running one.
			int iWO = Converter.CastToInt(GetControlValueContaining(EB_WORKORDER));
			oResult  = CallChildApplet(APPLET_WORKORDERPOPUP,new EventDelegate(BackFromWorkOrderPopup),bUseCloseModalView,false,iWO,false);
			return oResult;
		}

		/// <summary>
		/// WorkOrder popup callback method
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public Result BackFromWorkOrderPopup(params object[] info)
		{
			Result oResult = Result.Success;
			if (info != null && info.Length > 0)
			{
				if(info[0] is GridState)
				{
                    GridState oInfo = info[0] as GridState;

                    // The grid's SelectedKey is written as text into the work-order box. The
                    // result of that write is not added to oResult.
                    if (oInfo.SelectedKey != null)
                    {
                        string workOrder = oInfo.SelectedKey.ToString();
                        SetControlValueContaining(EB_WORKORDER, workOrder);
                    }
				}
			}
			return oResult;
		}

		/// <summary>
		/// Adds an item to the stock item cart.
		/// </summary>
		/// <returns></returns>
		public Result OnAddToCart()
		{
			Result result = Result.Success;
			var gridState = (GridState)GetControlValueContaining("gInventory");
			// The selection's gcKey values are appended. Distinct then keeps the first occurrence
			// of each in order: cart [5,7] plus selected 7 and 9 gives [5,7,9], and lblCount shows
			// 3.
			if (gridState.SelectedRows.Count > 0)
			{
				_stockItemCart.AddRange(gridState.SelectedRows.OfType<GridState.GridRow>().Select(gridRow => Converter.CastToInt(gridRow.Cells["gcKey"].Value)).ToList());
			}
			_stockItemCart = _stockItemCart.Distinct().ToList();
			SetControlValueContaining("lblCount", _stockItemCart.Count);
			// The selection is cleared so the added rows do not look picked again for the next
			// action.
			result += gridState.ClearSelections();
			return result;
		}
		
		/// <summary>
		/// Clears the stock items in the stock item cart.
		/// </summary>
		/// <returns></returns>
		public Result OnClearCart()
		{
			Result result = Result.Success;
			// Emptying the cart lets OnSearchRule search any area without a prompt.
			_stockItemCart.Clear();
			SetControlValueContaining("lblCount", _stockItemCart.Count);
			return result;
		}

		/// <summary>
		/// Opens the inventory cart to view list of stock items in the cart.
		/// </summary>
		/// <returns></returns>
		public Result OnViewCart()
		{
			Result result = Result.Success;
			// Only a non-empty cart opens the viewer, which receives the list and returns the kept
			// keys to ViewCartClosed.
			if(_stockItemCart.Count > 0)
			{
				result += CallChildApplet("Welririx.Inventory.MaterialsManagement.InventoryCartApplet", ViewCartClosed, _stockItemCart);
			}
			return result;
		}
		
		/// <summary>
		/// Gets the new list of stock items.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public Result ViewCartClosed(params object[] val)
		{
			Result result = Result.Success;
			var newStockItemCart = new System.Collections.Generic.List<int>();
			if (val != null && val.Length > 0)
			{
				// Each returned value is cast to String in the foreach and then converted to int.
				// For example, "12" and "40" become [12,40]. No duplicates are removed here.
				foreach (String stockItem in val)
				{
					newStockItemCart.Add(Converter.CastToInt(stockItem));
				}
				_stockItemCart = newStockItemCart;
				SetControlValueContaining("lblCount", _stockItemCart.Count);
			}
			else
			{
				// An empty or null return is read as an emptied cart.
				result += OnClearCart();
			}
			return result;
		}

		/// <summary>
		/// Gets one collection of stock item keys from stock area and stock cart.
		/// </summary>
		/// <returns></returns>
		private List<int> getStockItems()
		{
			// The cart is copied so that adding selected rows never changes it. For example, cart
			// [5,7] with selected 7 and 9 returns [5,7,9] while the cart stays [5,7].
			var stockItemList = new System.Collections.Generic.List<int>(_stockItemCart);
			var gridState = (GridState)GetControlValueContaining("gInventory");
			if(gridState.SelectedRows.Count > 0)
			{
				stockItemList.AddRange(gridState.SelectedRows.OfType<GridState.GridRow>().Select(gridRow => Converter.CastToInt(gridRow.Cells["gcKey"].Value)).ToList());
			}
			return stockItemList.Distinct().ToList();
		}

		/// <summary>
		/// Call back from prompt to change tthe stock area after stock items have been added to the cart.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public Result ReturnFromChangeStockAreaPrompt(params object[] val)
		{
			Result result = Result.Success;
			if (val != null && val.Length > 0)
			{
				// "Yes" empties the cart and searches the new area. The search result replaces the
				// running result.
				if ((string)val[0]  == "Yes")
				{
					result += OnClearCart();
					result = PerformSearch();
				}
				else
				{
					// Any other answer puts the last searched area back in the box and skips the
					// search, keeping the cart consistent with its area.
					this.SetControlValueContaining("ebStockArea", this._activeStockArea);
				}
			}
			return result;
		}

		/// <summary>
		/// Executes search for a specific search context.
		/// </summary>
		/// <returns></returns>
		public Result PerformSearch()
		{
			Result result = Result.Success;
			// The area is recorded before searching, so the next OnSearchRule compares against it.
			// It is recorded even when the tab matches no case and no search runs.
			_activeStockArea = GetControlValContaining<string>("ebStockArea");
			//searching
			switch(m_SearchPage)
			{
                case "Inventory":
					result += SearchInventory();
					break;
				case "Fulfillment":
					result += SearchFulfillment();
					break;
				case "Replenishment":
					result += SearchReplenishment();
					break;
				case "PickLists":
					result += SearchPickLists();
					break;
			}
			return result;
		}
		#endregion

		
	}
}
