/*
 * Runs a requisition info viewer window. SetDefaultValues fills CompList with a requisition object
 * and a line-item status history collection, and every handler later fetches them by ID. InitView
 * loads the requisition by key, and the Swap_ methods load tab user controls into the page. The
 * edit, submit, cancel, approve and reject handlers act on the shared requisition object. All but
 * edit then call RefreshLineItems, which reloads the requisition, recomputes its status and need
 * date, refreshes the grid and rewrites the status box. The lookup popups open child applets whose
 * callbacks copy the selected key into an edit box.
 */
using Welririx.Core;
using Welririx.Core.Configuration;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;

namespace Welririx.Inventory.MaterialsManagement
{
	public class RequisitionInfoviewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// The ID under which the requisition object is stored in CompList; each handler looks it
		/// up with this string.
		/// </summary>
		private const string m_BO_Requisition = "Requisition";
		private const string m_BO_LineItemHistory = "LineItemHistory";

		protected override string PageUrl
		{
			get
			{
				return PagePath + "/RequisitionInfoviewer.aspx";
			}
		}

		protected override Welririx.Core.Result SetDefaultValues() 
		{
			Welririx.Core.Result r = Welririx.Core.Result.Success;

			r += base.SetDefaultValues();

			// Clearing before adding leaves CompList holding only these two entries, whatever the
			// base call put there.
			CompList.Clear();
			CompList.Add("Welririx.Inventory.MaterialsManagement.Requisition", m_BO_Requisition);
			CompList.Add("Welririx.Inventory.MaterialsManagement.LineItemStatusHistoryCollection", m_BO_LineItemHistory);

			return r; 
		}

		public override Welririx.Core.Result InitView(object iRequisitionKey)
		{
			Welririx.Core.Result r = Welririx.Core.Result.Success;
			
			// The key arrives as an object and is cast to int twice: once for the info viewer and
			// once for the requisition object.
			r = InitInfoViewer(Core.Converter.CastToInt(iRequisitionKey),m_BO_Requisition);
			r += OpenWindow(PageUrl, 850, 486);
			
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			// Set before Load so that it applies to this load.
			ReqMgr.CollectionMaxRecords = 0;
			ReqMgr.RequisitionKey = Welririx.Core.Converter.CastToInt(iRequisitionKey);
			r += ReqMgr.Load();
			// Runs after Load so that the need date is computed from the freshly loaded
			// requisition.
			r += ReqMgr.CalculateNeedDate();
			return r;
		}

		protected override Result InitialLoad() 
		{
			Result r = Result.Success;
			// For any other ViewPage, nothing is done and Success is returned.
			if (Page.ViewPage == "RequisitionInfoviewer.aspx")
			{
				// The status box is filled before the base initial load runs.
				r += SetRequisitionStatus();
				r += base.InitialLoad();
			}
			return r;
		}

		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result r = Result.Success;
			r = base.InfoNextButtonClicked(val, windowClosed);

			// After the base call moves to another record, the status box is refilled from the
			// requisition object.
			r += SetRequisitionStatus();
			return r;
		}

		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result r = Result.Success;
			r = base.InfoPreviousButtonClicked(val, windowClosed);
			r += SetRequisitionStatus();
			return r;
		}

		public Result Swap_Info(params Object[] keys)
		{
			Result r = Result.Success;
			// keys[0] must be a string naming the tab. An empty array throws
			// IndexOutOfRangeException and a non-string throws InvalidCastException. The three
			// Swap_ methods differ only in the control path.
			r += this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/RequisitionInfoviewer_Info.ascx");
			return r;
		}
		public Result Swap_Instruction(params Object[] keys)
		{
			Result r = Result.Success;
			r += this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/RequisitionInfoviewer_Instructions.ascx");
			return r;
		}
		public Result Swap_LineItems(params Object[] keys)
		{
			Result r = Result.Success;
			r += this.FillTab(VContext.SourceID, (string)keys[0], PagePath + "/RequisitionInfoviewer_LineItems.ascx");			
			
			return r;
		}

		public Result AddLineItem() 
		{
			Result r = Result.Success;

			//Check if the current user has any access beyond base requisitioner (34335 - REQUEST ONLY)

			if(!CurrentUser.HasAccess(34335) && !CurrentUser.HasAccess(34334) && !CurrentUser.HasAccess(34333))
			{
				// The key is passed both by ref and as the second argument, so sLocal is
				// overwritten with the localized text before the message box shows it.
				string sLocal = "RequestTypeRequired";
				r += LoadLocalString(ref sLocal, sLocal);
				r += OpenMessageBox(sLocal);				
			}
			else
			{
				IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);				
				// Passes the requisition key, delivery contact key and stock area.
				// RefreshLineItems is the callback, so the requisition and grid are reloaded when
				// the child applet returns.
				r += this.CallChildApplet("Welririx.Inventory.MaterialsManagement.LineItemApplet", new EventDelegate(this.RefreshLineItems),
					new object[] { ReqMgr.RequisitionKey, ReqMgr.DeliveryContact.ContactKey, ReqMgr.RequestingStockArea.StockArea });
			}			

			return r;
		}

		public Result OpenLineItemInfoviewer(int iLineItemKey ) 
		{
			Result r = Result.Success;

			if(!CurrentUser.HasAccess(34335) && !CurrentUser.HasAccess(34334) && !CurrentUser.HasAccess(34333))
			{
				string sLocal = "RequestTypeRequired";
				r += LoadLocalString(ref sLocal, sLocal);
				r += OpenMessageBox(sLocal);				
			}
			else
			{
				IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);				
				// The same child applet gets a different argument list here: the line item key,
				// the stock area and true.
				r += this.CallChildApplet("Welririx.Inventory.MaterialsManagement.LineItemApplet", new EventDelegate(this.RefreshLineItems),
					new object[] { iLineItemKey, ReqMgr.RequestingStockArea.StockArea, true });
			}
			return r;
		}

		/// <summary>
		/// The parameters are ignored, which is why the workflow handlers pass an empty array. Load
		/// runs first so that the status and need date are recalculated from current data.
		/// </summary>
		public Result RefreshLineItems(params object[] parameters)
		{
			Result r = Result.Success;
			//Reload the requisition
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);			
			r += ReqMgr.Load();
			//Recalculate the requisition status
			r += ReqMgr.CalculateRequisitionStatus();
			r += ReqMgr.CalculateNeedDate();
			//Refresh the line items table.
			GridState gs = (GridState)this.GetControlValueContaining("gLineItems");
			// When no control value containing gLineItems is found, the grid refresh is skipped,
			// but the status box is still updated.
			if(gs != null) 
			{
				r += gs.Refresh(true);
			}
			r += SetRequisitionStatus();
			return r;
		}

		public Result SetRequisitionStatus() 
		{
			Result r = Result.Success;
			string sDisplayText = "";
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			// Turns the requisition's status value into display text through the configured
			// RequisitionStatus enumeration.
			EnumerationUtil eu = ServerApplication.EnumerationsConfig.GetEnumerationUtil(typeof(RequisitionStatus));
			sDisplayText= eu.GetDisplayText(ReqMgr.RequisitionStatus);

			EditBox ebStatus = (EditBox)this.FindControl("ebStatus");
			// When the box is not found directly on this applet, the value is set through the
			// name-matching lookup instead.
			if(ebStatus != null)
			{
				ebStatus.Text = sDisplayText;
			}
			else
			{
				r += this.SetControlValueContaining("ebStatus", sDisplayText);
			}


			return r;
		}

		public Result OnEditRequisition() 
		{
			Result r = Result.Success;

			r += this.ValidateChildApplets();
			// Child applets are validated first. If page validation fails, the method returns
			// without saving, and r carries only the child validation result.
			if (!this.ValidatePageControls())
			{
				return r; 
			}

			bool bValid;

			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			// by default, if no stock area is set, use the stock area with key 1
			if(string.IsNullOrWhiteSpace(ReqMgr.RequestingStockArea.StockArea))
			{
				ReqMgr.RequestingStockArea.StockAreaKey =1;
			}

			// bValid reports whether the line items passed. The result code is checked before
			// bValid.
			r += ReqMgr.ValidateLineItems(out bValid);
			if (r.Code == Requisition.NoApprover)
			{
				// r is replaced rather than added to, so the error shows against the stock area
				// box and no update runs.
				r = this.SetValidationMessage(GetDecoratedName("ebStockArea"), r.Description);
			}
			else if(bValid) 
			{
				// Reached only when validation passed. A success command is queued on the page
				// after the update.
				r += ReqMgr.UpdateRequisition();

				r += Page.AddCommand(new CmdUpdateRecordSuccess());
			}

			return r;
		}

		public Result OnSubmitRequisition() 
		{
			Result r = Result.Success;
			
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			r += ReqMgr.SubmitRequisition();

			//Reload the data after we submit so we can show the LineItems got generated IDs etc.
			r += this.RefreshLineItems(new object[0]);

			return r;
		}

		public Result OnCancelRequisition() 
		{
			Result r = Result.Success;
			
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			r += ReqMgr.CancelRequisition();

			//Reload the data after we cancel so we can show the updated LineItems
			r += this.RefreshLineItems(new object[0]);

			return r;
		}
		
		public Result OnApproveRequisition() 
		{
			Result r = Result.Success;
			
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			// Approval goes through the requisition object. The refresh that follows shows the
			// approved state and the line item IDs.
			r += ReqMgr.ApproveRequisition();

			//Reload the data after we approve so we can show the LineItems got generated IDs etc.
			r += this.RefreshLineItems(new object[0]);

			return r;
		}

		public Result OnRejectRequisition() 
		{
			Result r = Result.Success;
			
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);
			r += ReqMgr.RejectRequisition();

			//Reload the data after we reject so we can show the LineItems would have rejected status
			r += this.RefreshLineItems(new object[0]);

			return r;
		}

		public Result OnViewStatusHistory() 
		{
			Result r = Result.Success;

			// Three criteria sets are built: dboc filters on this requisition's key, Fields
			// selects LineItemStatusHistory, and Orders sorts by ChangeDate descending so the
			// newest changes come first.
			DBOperativeCollection dboc = new DBOperativeCollection();
			DBOperativeCollection Fields = new DBOperativeCollection();
			DBOperativeCollection Orders = new DBOperativeCollection();

			ILineItemStatusHistoryCollection History = (ILineItemStatusHistoryCollection)CompList.GetByID(m_BO_LineItemHistory);
			IRequisition ReqMgr = (IRequisition)CompList.GetByID(m_BO_Requisition);

			string sPropertyPath = "Inventory.MaterialsManagement";
			string sFieldPath = "LineItemStatusHistory.Requisition";
			
			dboc.Add(new IDOperativeByCommonID(sPropertyPath,sFieldPath,ComparisonOperator.Equals, ReqMgr.RequisitionKey));

			sFieldPath = "LineItemStatusHistory";
			Fields.Add(new IDOperativeByCommonID(sPropertyPath,sFieldPath));

			sFieldPath = "LineItemStatusHistory.ChangeDate";
			Orders.Add(new IDOperativeByCommonID(sPropertyPath,sFieldPath, OrderByDirection.Descending));

			// The history is loaded before the modal window opens, so the collection is already
			// filled when the page is shown.
			r += History.Load(Fields, dboc,  Orders);

			string sModalTitle = "RequisitionHistory";
			r += LoadLocalString(ref sModalTitle, sModalTitle);
			r += OpenModalWindow(PagePath + "/RequisitionHistory.aspx", 750, 486, sModalTitle);

			return r;
		}

		public Result OnCloseHistory() 
		{
			Result r = Result.Success;

			// Closes the history modal that OnViewStatusHistory opened.
			r += CloseModalView(false);

			return r;
		}

		public Result OnPopupWorkOrder()
		{
			Result r = Result.Success;
			bool useCloseModalView = false;
			var useCloseModalViewState = GetStateValue("UseCloseModalView");
			// The UseCloseModalView state is used only when it holds a bool; anything else leaves
			// the flag false.
			if (useCloseModalViewState != null && useCloseModalViewState is bool)
			{
				useCloseModalView = (bool)useCloseModalViewState;
			}

			// The current work order box value goes to the lookup as its third argument.
			int? workOrderKey = Core.Converter.CastToInt( GetControlValueContaining("ebWorkOrder"));

			r = this.CallChildApplet("Welririx.WorkManagement.WorkOrderLookupApplet",
				new EventDelegate(this.BackFromWorkOrderPopup),
				new object[] { useCloseModalView, false, workOrderKey, false });

			return r;
		}

		public Result BackFromWorkOrderPopup(params object[] info)
		{
			Result r = Result.Success;
			// Acts only when the first callback item is a GridState with a selected key; otherwise
			// the box keeps its value.
			if (info != null && info.Length > 0 && info[0]  is GridState)
			{
				GridState gs = info[0] as GridState;

				if(gs.SelectedKey != null) 
				{
					string ws = gs.SelectedKey.ToString();
					SetControlValueContaining("ebWorkOrder", ws);
				}
			}
			
			return r;
		}

		public Result OnPopupGroupProject()
		{
			Result r = Result.Success;
			bool useCloseModalView = false;
			// Same state handling as OnPopupWorkOrder: only a stored bool changes the default of
			// false.
			var useCloseModalViewState = GetStateValue("UseCloseModalView");
			if (useCloseModalViewState != null && useCloseModalViewState is bool)
			{
				useCloseModalView = (bool)useCloseModalViewState;
			}

			int? groupProjectKey = Core.Converter.CastToInt(GetControlValueContaining("ebGroupProject"));

			// The lookup's argument order matches the work order lookup, with the group project
			// value third.
			r = this.CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet",
				new EventDelegate(this.BackFromGroupProjectPopup),
				new object[] { useCloseModalView, false, groupProjectKey, false });

			return r;
		}

		public Result BackFromGroupProjectPopup(params object[] info)
		{
			Result r = Result.Success;
			// The selected key's string form is written to ebGroupProject only when a GridState
			// with a non-null key comes back.
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				GridState gs = info[0] as GridState;

				if (gs.SelectedKey != null)
				{
					string ws = gs.SelectedKey.ToString();
					SetControlValueContaining("ebGroupProject", ws);
				}
			}

			return r;
		}

		public Result OnPopupServiceRequest()
		{
			Result r = Result.Success;
			
			int? srKey = Core.Converter.CastToInt(GetControlValueContaining("ebServiceRequest"));

			// Unlike the other two lookups, the first argument is always true rather than the
			// stored UseCloseModalView state.
			r = this.CallChildApplet("Welririx.CRM.SRLookupApplet",
				new EventDelegate(this.BackFromServiceRequestPopup),
				new object[] { true, false, srKey, false });

			return r;
		}

		public Result BackFromServiceRequestPopup(params object[] info)
		{
			Result r = Result.Success;
			// Same guard as the other lookup callbacks: an empty or non-GridState result, or a
			// null selected key, leaves ebServiceRequest unchanged.
			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				GridState gs = info[0] as GridState;

				if (gs.SelectedKey != null)
				{
					string ws = gs.SelectedKey.ToString();
					SetControlValueContaining("ebServiceRequest", ws);
				}
			}

			return r;
		}
	}
}
