/*
 * Builds a new requisition in its own window from inventory selections, lets the user edit each
 * line, and saves it. A caller picks an InitView overload to supply either grid rows or stock
 * information keys, along with a stock area and a request type. The save, retrieve and clean-up
 * overrides keep these values in applet state between requests. InitialLoad turns them into
 * numbered line items on the Requisition component. OnSaveRequisition adds the requisition and
 * switches to the finish page, where InitialLoad instead shows the new key. Popup handlers fill
 * the work order, group project and service request boxes from child applets.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Inventory;

namespace Welririx.Inventory.MaterialsManagement
{
    public class MaterialsManagerRequisitionApplet : ChildVisualApplet
    {
        /// <summary>
        /// CompList ID under which the Requisition component is registered and looked up by every
        /// handler.
        /// </summary>
        const string m_BO_Requisition = "Requisition";
        protected GridState.GridRowCollection m_SelectedRows;
        protected string m_RequestType;
        protected string m_StockAreaID;
        /// <summary>
        /// Source of line items: InitialLoad uses these stock information keys when the list is
        /// non-null and m_SelectedRows otherwise.
        /// </summary>
        protected System.Collections.Generic.List<int> _stockItems;

        protected override string PageUrl
        {
            get
            {
                // InitView opens this same URL in the new window.
                return this.PagePath + "/Requisition.aspx";
            }
        }

        protected override Result SetDefaultValues()
        {
            Result theResult = Result.Success;

            theResult += base.SetDefaultValues();
            // Registered whether or not the base defaults succeeded.
            this.CompList.Add("Welririx.Inventory.MaterialsManagement.Requisition", m_BO_Requisition);

            return theResult;
        }

        protected override void SaveStateSettings()
        {
            // Each field has its own state key. The keys must match those in RetrieveStateSettings
            // and CleanUpStateSettings, or the field is lost between requests.
            this.SaveStateValue("mSelectedRows", this.m_SelectedRows);
            this.SaveStateValue("mStockAreaID", this.m_StockAreaID);
            this.SaveStateValue("mRequestType", this.m_RequestType);
            this.SaveStateValue("stockItems", this._stockItems);

            base.SaveStateSettings();
        }

        protected override Result RetrieveStateSettings()
        {
            // Direct casts, so a stored value of a different type throws InvalidCastException.
            m_SelectedRows = (GridState.GridRowCollection)this.GetStateValue("mSelectedRows");
            m_StockAreaID = (string)this.GetStateValue("mStockAreaID");
            m_RequestType = (string)this.GetStateValue("mRequestType");
            _stockItems = (System.Collections.Generic.List<int>)GetStateValue("stockItems");

            return base.RetrieveStateSettings();
        }

        protected override void CleanUpStateSettings()
        {
            // The base state is cleared first, then this applet's four keys.
            base.CleanUpStateSettings();

            this.ClearStateValue("mStockAreaID");
            this.ClearStateValue("mSelectedRows");
            this.ClearStateValue("mRequestType");
            this.ClearStateValue("stockItems");
        }

        /// <summary>
        /// Stock-key overload. It leaves m_SelectedRows untouched and opens the window at 1000 by
        /// 636.
        /// </summary>
        public Result InitView(System.Collections.Generic.List<int> stockItems, string sStockAreaID, string sRequestType)
        {
            Result theResult = Result.Success;
            _stockItems = stockItems;
            m_StockAreaID = sStockAreaID;
            m_RequestType = sRequestType;
            theResult += OpenWindow(PageUrl, 1000, 636);

            return theResult;
        }

        /// <summary>
        /// Grid-row overload. InitialLoad uses these rows only while _stockItems is still null.
        /// </summary>
        public Result InitView(GridState.GridRowCollection selectedRows, string sStockAreaID, string sRequestType)
        {
            Result theResult = Result.Success;
            m_SelectedRows = selectedRows;
            m_StockAreaID = sStockAreaID;
            m_RequestType = sRequestType;
            theResult += OpenWindow(PageUrl, 1000, 636);

            return theResult;
        }

        protected override Result InitialLoad()
        {
            Result theResult = Result.Success;

            theResult += base.InitialLoad();

            // After a successful save, OnSaveRequisition sets the view page to
            // FinishCreateRequisition.aspx, so this branch only shows the key of the requisition
            // just added.
            if (this.Page.ViewPage.Contains("FinishCreateRequisition"))
            {
                Label theLabel = (Label)this.FindControl("lblRequisition");
                IRequisition theRequisition = (IRequisition)this.CompList.GetByID(m_BO_Requisition);
                theLabel.Text = theRequisition.RequisitionKey.ToString();
            }
            else
            {
                IRequisition theRequisition = (IRequisition)this.CompList.GetByID(m_BO_Requisition);
                // The requesting stock area and the requester are set before any line items are
                // built. The requester is the current user's employee.
                theRequisition.RequestingStockArea.StockArea = m_StockAreaID;
                theRequisition.Requester.EmployeeID = this.CurrentUser.Employee.EmployeeID;
                // i supplies both the key and the line number, starting at 1 and rising by one for
                // each item added.
                int i = 1;
                IStockInformation theStockInfo = NewComponent<IStockInformation>();
                // The row branch requires m_SelectedRows to be set, or the foreach throws
                // NullReferenceException. An empty list then replaces the null.
                if (_stockItems == null)
                {
                    _stockItems = new System.Collections.Generic.List<int>();
                    foreach (GridState.GridRow gridrow in m_SelectedRows)
                    {
                        ILineItemSingle lineItem = (ILineItemSingle)this.NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
                        lineItem.LineItemSingleKey = i;
                        lineItem.LineItem = i;
                        // Undefined makes OnSaveRequisition refuse to save until each line's type
                        // is set, for example through OnEditLineItem.
                        lineItem.ItemType = RequisitionItemType.Undefined;
                        // The part number comes from the row's gcPartNum cell, and LoadByID fills
                        // the part so its Description can be copied.
                        lineItem.Part.PartNumber = gridrow.Cells["gcPartNum"].Value.ToString();
                        lineItem.Part.LoadByID();
                        lineItem.Description = lineItem.Part.Description;
                        theRequisition.LineItems.Add(lineItem);
                        i++;
                    }
                }
                else
                {
                    foreach(var item in _stockItems)
                    {
                        // One IStockInformation instance is reused and reloaded for each key.
                        theStockInfo.StockInformationKey = item;
                        theResult += theStockInfo.LoadByKey();
                        
                        if(theResult.IsSuccess & !theResult.IsNoDataFound)
                        { 
                            ILineItemSingle lineItem = (ILineItemSingle)this.NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
                            lineItem.LineItemSingleKey = i;
                            lineItem.LineItem = i;
                            // The part comes from the stock record, and the item type is not set
                            // in this branch.
                            lineItem.Part = theStockInfo.Part;
                            lineItem.Description = lineItem.Part.Description;
                            theRequisition.LineItems.Add(lineItem);
                            i++;
                        }
                    }
                }
            }

            return theResult;
        }

        public Result OnEditLineItem(object oKey)
        {
            Result theResult = Result.Success;

            // The user must hold at least one of the three access rights. Otherwise a message from
            // local string RequestTypeRequired is shown and no editor opens.
            if (!this.CurrentUser.HasAccess(34335) && !this.CurrentUser.HasAccess(34334) && !this.CurrentUser.HasAccess(34333))
            {
                string sLocalStr = "RequestTypeRequired";
                theResult += this.LoadLocalString(ref sLocalStr, sLocalStr);
                theResult += this.OpenMessageBox(sLocalStr);
            }
            else if (oKey is int)
            {
                // Keys that are not int do nothing and return Success. The key is the i that
                // InitialLoad assigned.
                IRequisition theRequisition = (IRequisition)this.CompList.GetByID(m_BO_Requisition);
                IComponent theLineItem;
                theRequisition.LineItems.FindByKey(oKey, out theLineItem);
                // The found line item goes to the editor with the request type and stock area, and
                // ReturnFromEditLineItem runs when it closes.
                theResult += this.CallChildApplet("Welririx.Inventory.MaterialsManagement.LineItemApplet", new EventDelegate(ReturnFromEditLineItem), theLineItem, m_RequestType, m_StockAreaID);
            }

            return theResult;
        }

        public Result ReturnFromEditLineItem(params object[] parameters)
        {
            Result theResult = Result.Success;

            // The grid is refreshed whatever the editor returns, so edits show. The parameters are
            // not read.
            GridState theGS = (GridState)this.GetControlValueContaining("gRequisition");
            theResult += theGS.Refresh(true);

            return theResult;
        }

        public Result OnSaveRequisition()
        {
            Result theResult = Result.Success;
            IRequisition theRequisition = (IRequisition)this.CompList.GetByID(m_BO_Requisition);
            bool bLineItemTypeIsValid = true;

            // Every line is checked, and a single Undefined type blocks the whole save.
            foreach (ILineItemSingle theLineItem in theRequisition.LineItems)
            {
                if (theLineItem.ItemType == RequisitionItemType.Undefined)
                {
                    bLineItemTypeIsValid = false;
                }
            }

            if (bLineItemTypeIsValid)
            {
                // Steps run in order: child applets, then page controls, then the add. A false
                // from ValidatePageControls adds nothing to theResult, so the method returns
                // Success without adding.
                theResult += this.ValidateChildApplets();

                if (theResult.IsSuccess)
                {
                    if (ValidatePageControls())
                    {
                        theRequisition.ProcessCollectionsRecursively = true;
                        theResult += theRequisition.AddRequisition();

                        if (theResult.IsSuccess)
                            theResult += this.SetViewPage(this.PagePath + "/FinishCreateRequisition.aspx");
                    }
                }
            }
            else
            {
                // Message shown through local string ItemTypeRequired, and nothing is saved.
                string sLocalStr = "ItemTypeRequired";
                theResult += this.LoadLocalString(ref sLocalStr, sLocalStr);
                theResult += this.OpenMessageBox(sLocalStr);
            }

            return theResult;
        }

        public Result OpenRequisition()
        {
            Result theResult = Result.Success;
            IRequisition theRequisition = (IRequisition)this.CompList.GetByID(m_BO_Requisition);
            // Uses the current component's RequisitionKey, the same value the finish page shows.
            // No callback is given.
            theResult += this.CallChildApplet("Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet", null, theRequisition.RequisitionKey);
            return theResult;
        }

        /// <summary>
        /// Popup WorkOrder applet when WorkOrder# popup is clicked
        /// </summary>
        public Result OnWorkOrderPopup()
        {
            Result theResult = Result.Success;
            // Only the callback is passed, so the popup does not receive the current work order
            // number.
            theResult += CallChildApplet("Welririx.WorkManagement.WorkOrderPopupApplet", new EventDelegate(WorkOrderPopupClosed));
            return theResult;
        }

        public Result WorkOrderPopupClosed(params object[] parameters)
        {
            Result theResult = Result.Success;
            // At least one row must be selected. Only the first selected row's WorkOrderKey goes
            // into ebWorkOrderNum.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState && ((GridState)parameters[0]).SelectedRows.Count > 0)
            {
                GridState oGrid = (GridState)parameters[0];
                string sWorkOrder = Converter.CastToString(oGrid.SelectedRows[0].Cells.GetByInternalColumnID("WorkOrderKey").Value);
                theResult += this.SetControlValueContaining("ebWorkOrderNum", sWorkOrder);
            }
            return theResult;
        }

        /// <summary>
        /// Popup Group Project applet when GroupProject# popup is clicked
        /// </summary>
        public Result OnPopupGroupProject()
        {
            Result theResult = Result.Success;
            bool bUseCloseModalView = false;
            // The modal flag comes from applet state. If it is missing or not a bool, it stays
            // false.
            object oUseCloseModalView = this.GetStateValue("UseCloseModalView");
            if (oUseCloseModalView != null && oUseCloseModalView is bool)
            {
                bUseCloseModalView = (bool)oUseCloseModalView;
            }
            int iGroupProjectNumber = Converter.CastToInt(this.GetControlValueContaining("ebGroupProjectNum"));
            // Plain assignment, so this call's Result is returned as is. The box read here is
            // ebGroupProjectNum.
            theResult = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", new EventDelegate(BackFromGroupProjectPopup)
                                            , bUseCloseModalView
                                            , false
                                            , iGroupProjectNumber
                                            , false);
            return theResult;
        }

        public Result BackFromGroupProjectPopup(params object[] info)
        {
            Result theResult = Result.Success;

            // The box changes only when a GridState with a non-null SelectedKey comes back. The
            // method returns Success either way.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState gs = info[0] as GridState;

                if (gs.SelectedKey != null)
                {
                    string value = gs.SelectedKey.ToString();
                    this.SetControlValueContaining("ebGroupProjectNum", value);
                }
            }

            return theResult;
        }

        /// <summary>
        /// Popup Service Request applet when ServiceRequest# popup is clicked
        /// </summary>
        public Result OnPopupServiceRequest()
        {
            Result theResult = Result.Success;

            int iServiceRequest = Converter.CastToInt(this.GetControlValueContaining("ebServiceRequest"));
            // The modal flag is fixed at true, and the current ebServiceRequest value is the
            // starting number.
            theResult = CallChildApplet("Welririx.CRM.SRLookupApplet", new EventDelegate(BackFromServiceRequestPopup)
                                            , true
                                            , false
                                            , iServiceRequest
                                            , false);
            return theResult;
        }

        public Result BackFromServiceRequestPopup(params object[] info)
        {
            Result theResult = Result.Success;

            // The selected key replaces ebServiceRequest only when one comes back. The method
            // returns Success either way.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState gs = info[0] as GridState;

                if (gs.SelectedKey != null)
                {
                    string value = gs.SelectedKey.ToString();
                    this.SetControlValueContaining("ebServiceRequest", value);
                }
            }

            return theResult;
        }
    }
}
