/*
 * Drives the create-requisition screen around one Requisition component, kept in the component
 * list under a fixed ID. The user fills its line items through a child LineItemApplet, and on save
 * the lines are numbered, the requisition is added and the view switches to the finish page. Each
 * child applet is called with an EventDelegate. Its callback gets the child's answer as a params
 * array and writes it into the requisition or into a page control. The next grid key for new line
 * items is kept in applet state between requests, so the save, retrieve and cleanup overrides must
 * agree on its state key.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.ServerApplication;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.Inventory;
using Welririx.Inventory.Setup;
using Welririx.WorkManagement;
using Welririx.CRM;
using Welririx.UI.Web.Events;


namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	/// Electronic Requisition applet
	/// </summary>
	public class CreateRequisitionApplet : VisualApplet
    {
        #region Enums and Constants...

        /// <summary>
        /// Component-list ID under which SetDefaultValues registers the requisition. Every method
        /// here fetches the requisition back with GetByID on this same ID, so the two must match.
        /// </summary>
        private const string m_BO_Requisition = "Requisition";        
        #endregion End Enums        

        #region Private Members...

        /// <summary>
        /// Next key given to a newly added line item in ReturnFromAddLineItem. It starts at 1 and
        /// is incremented after each add, so keys stay distinct within a session. EditLineItem
        /// later finds lines by this key.
        /// </summary>
        private int m_gridKey = 1;
        #endregion

        /// <summary>
        /// Page shown by InitView. SaveRequisition switches to the sibling FinishCreateRequisition
        /// page under the same PagePath.
        /// </summary>
        protected override string PageUrl
		{
			get { return this.PagePath + "/CreateRequisition.aspx"; }
		}

        /// <summary>
        /// Stores the grid key under "mGridKey" so the counter carries over between requests.
        /// RetrieveStateSettings reads the same key back.
        /// </summary>
        protected override void SaveStateSettings()
        {
            SaveStateValue("mGridKey", m_gridKey);

            base.SaveStateSettings();
        }

        /// <summary>
        /// Restores the base state first, then the grid key. The cast to int expects
        /// SaveStateSettings to have stored the value earlier.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();

            m_gridKey = (int)this.GetStateValue("mGridKey");
            return result;
        }

        /// <summary>
        /// Drops the grid key together with the base state, after the base cleanup has run.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue("mGridKey");
        }

        /// <summary>
        /// Resets the component list so it holds only a new Requisition, added by its type name
        /// under m_BO_Requisition. Any components left from a previous run are dropped.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result oResult = Result.Success;

            oResult += base.SetDefaultValues();

            //Clear Comp List...
            this.CompList.Clear();

            this.CompList.Add("Welririx.Inventory.MaterialsManagement.Requisition", m_BO_Requisition);

            return oResult;
        }

        /// <summary>
        /// Only selects the view page. Nothing is loaded here, because the requisition is created
        /// in SetDefaultValues.
        /// </summary>
        public override Result InitView()
        {
            Result oResult = Result.Success;

            oResult += SetViewPage(this.PageUrl);
            return oResult;
        }

        /// <summary>
        /// After the base load, shows the requisition's key in lblRequisition, but only when the
        /// current view page is the finish page. SaveRequisition selects that page after a
        /// successful add. If the label or the component is missing, the label is left untouched.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result oResult = Result.Success;

            oResult += base.InitialLoad();

            if (base.Page.ViewPage.Contains("FinishCreateRequisition"))
            {
                Label ctlRequisition = (Label)base.FindControl("lblRequisition");

                IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

                if (ctlRequisition != null && oRequisition != null)
                {
                    ctlRequisition.Text = oRequisition.RequisitionKey.ToString();
                }
            }

            return oResult;
        }

        /// <summary>
        /// Save new requisition...
        /// </summary>
        /// <returns></returns>
        public Result SaveRequisition()
        {
            // Runs child-applet validation first and then page-control validation. If
            // ValidatePageControls returns false, the requisition is not touched and the result
            // from child validation is returned as it is.
            Result oResult = Result.Success;

            //Validate child applets...
            oResult += base.ValidateChildApplets();
            if (oResult.IsSuccess)
            {
                //Validate page control...
                if (base.ValidatePageControls())
                {
                    if (oResult.Code != 1274994)    //Skip if there are no data in the Line Items.
                    {
                        IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

                        //Set LineItem number....
                        int iLineItemNumber = 1;
                        foreach (ILineItemSingle oLineItem in oRequisition.LineItems)
                        {
                            oLineItem.LineItem = iLineItemNumber;
                            iLineItemNumber++;
                        }
                        
                        // Set before AddRequisition is called, so that the add already sees the
                        // flag.
                        oRequisition.ProcessCollectionsRecursively = true;

                        oResult += oRequisition.AddRequisition();

                        if (oResult.IsSuccess)
                        {
                            // On success the view moves to the finish page, where InitialLoad then
                            // fills in the new requisition key.
                            oResult += base.SetViewPage(this.PagePath + "/FinishCreateRequisition.aspx");
                        }
                        else if (oResult.Code == Requisition.NoApprover) //if Approver is not valid.
                        {
                            // For the missing-approver code, the failure is replaced by a
                            // validation message on the ebRequestingSA field that carries the
                            // original description. Other failures are returned unchanged.
                            oResult = SetValidationMessage("ebRequestingSA", oResult.Description);
                        }
                    }
                }
            }
            return oResult;
        }

        /// <summary>
        /// Add Line Item...
        /// </summary>
        /// <returns></returns>
        public Result AddLineItem()
        {
            // The line item applet opens only if child-applet validation passes.
            Result oResult = Result.Success;

            //Validate child applets...
            oResult += base.ValidateChildApplets();
            if (oResult.IsSuccess)
            {
                IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

                //Modal Parameters...
                object[] oParams = new object[2];
                // The delivery contact key and the requesting stock area go to the child as
                // positional parameters, in this order.
                oParams[0] = oRequisition.DeliveryContact.ContactKey ;
                oParams[1] = oRequisition.RequestingStockArea.StockArea;

                // ReturnFromAddLineItem is the callback registered for this child. EditLineItem
                // registers the same callback.
                oResult += base.CallChildApplet("Welririx.Inventory.MaterialsManagement.LineItemApplet",
                                                new EventDelegate(this.ReturnFromAddLineItem),
                                                oParams);
            }
            return oResult;
        }

        /// <summary>
        /// Return after Add Line Item...
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Result ReturnFromAddLineItem(params object[] parameters)
        {
            // Shared callback for add and edit. parameters[0] is the line item and parameters[1]
            // is the skip-add flag. A result with no line item in slot 0 leaves both the
            // requisition and the grid alone.
            Result oResult = Result.Success;

            if (parameters != null && parameters.Length > 0 && parameters[0] is ILineItemSingle)
            {
                ILineItemSingle oLineItem = (ILineItemSingle)parameters[0];

                bool bSkipAdd = (bool)parameters[1];    //This flag is used for skipping new add process if the usaer is edit the data in the grid.

                // A new line gets the current counter as its key, and the counter then moves on.
                // For example, with m_gridKey at 3 the line gets key 3 and the counter becomes 4.
                if (!bSkipAdd)
                {
                    IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

                    oLineItem.LineItemSingleKey = this.m_gridKey;
                    this.m_gridKey++;
                    oResult += oRequisition.LineItems.Add(oLineItem);
                }

                // The grid is refreshed whether or not the line was added, so edits made in the
                // child also show.
                GridState oGrid = (GridState)base.GetControlValueContaining("gLineItems");
                oResult += oGrid.Refresh(true);
            }
            return oResult;
        }

        /// <summary>
        /// Edit Line Item...
        /// </summary>
        /// <returns></returns>
        public Result EditLineItem(object oGridKey)
        {
            Result oResult = Result.Success;

            // Only an int key is acted on, matching the int keys that ReturnFromAddLineItem
            // assigns. Any other value returns success without doing anything.
            if (oGridKey is int)
            {
                IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

                IComponent oFoundLineItem;
                oResult += oRequisition.LineItems.FindByKey(oGridKey, out oFoundLineItem);
                // If no line has this key, no child applet is opened.
                if (oResult.IsSuccess && !oResult.IsNoDataFound)
                {
                    ILineItemSingle oLineItem = (ILineItemSingle)oFoundLineItem;

                    // Unlike AddLineItem, the child gets the found line item object itself, an
                    // add-type string and the stock area. It returns to the same callback, where
                    // the returned flag decides whether the line is added again.
                    oResult += base.CallChildApplet("Welririx.Inventory.MaterialsManagement.LineItemApplet",
                                                new EventDelegate(this.ReturnFromAddLineItem),
                                                oLineItem,
                                                "AllRequestType",//eAddType
                                                oRequisition.RequestingStockArea.StockArea);
                }
            }
            return oResult;
        }

        /// <summary>
        /// Contact Popup search...
        /// </summary>
        /// <returns></returns>
        public Result ContactPopup()
        {
            Result oResult = Result.Success;

            // The search popup reports back through ReturnFromContactPopup.
            oResult += base.SystemPopupSearch(new EventDelegate(this.ReturnFromContactPopup));

            return oResult;
        }

        /// <summary>
        /// ReturnFromContactPopup
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Result ReturnFromContactPopup(params object[] parameters)
        {
            Result oResult = Result.Success;

            // Acts only when the popup returns a grid with at least one selected row. The first
            // cell of the first selected row is taken as the contact key.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState && ((GridState)parameters[0]).SelectedRows.Count > 0)
            {
                GridState oGrid = (GridState)parameters[0];

                int iContactKey = Converter.CastToInt(oGrid.SelectedRows[0].Cells[0].Value);

                IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

                // The identity is loaded before the contact itself. The contact box then shows the
                // text as "LastName, FirstName".
                oRequisition.DeliveryContact.Identity.IdentityKey = iContactKey;
                oResult += oRequisition.DeliveryContact.Identity.Load();
                oResult += oRequisition.DeliveryContact.Load();

                oResult += this.SetControlValueContaining("ebContact", oRequisition.DeliveryContact.Identity.LastName + ", " + oRequisition.DeliveryContact.Identity.FirstName);
            }

            return oResult;
        }

        /// <summary>
        /// Open the popup screen for Requisition/VIEW/UPDATE or to CO after create.
        /// </summary>
        /// <returns></returns>
        public Result OpenRequisition()
        {
            Result oResult = Result.Success;

            IRequisition oRequisition = (IRequisition)base.CompList.GetByID(m_BO_Requisition);

            // No callback is passed, so nothing in this applet runs when the info viewer closes.
            oResult += base.CallChildApplet("Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet",
                                                null,//EventDelegate override = null
                                                oRequisition.RequisitionKey);

            return oResult;
        }

        /// <summary>
        /// On (Stock Area) Popup...
        /// </summary>
        /// <returns></returns>
        public Result OnStockAreaPopup()
        {
            Result result = Result.Success;

            // VContext.SourceID names the control that raised the event. Its current text becomes
            // the search input, and OnStockAreaPopupClosed writes the chosen value back into that
            // same control.
            string sStockArea = this.GetControlValueContaining(this.VContext.SourceID).ToString();

            result += this.CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet",
                       new EventDelegate(this.OnStockAreaPopupClosed),
                       true, //Parameters[0] - sStockAreaPopup
                       sStockArea); //Parameters[1] - user input for stock area

            return result;
        }

        /// <summary>
        /// Callback - Stock Area lookup...
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Result OnStockAreaPopupClosed(params object[] parameters)
        {
            Result result = Result.Success;

            // Only a string result is written back. Anything else leaves the control as it was.
            if (parameters != null && parameters.Length > 0 && parameters[0] is string)
            {
                string sStockArea = parameters[0].ToString();

                result += this.SetControlValue(this.VContext.SourceID, sStockArea);
            }

            return result;
        }

        /// <summary>
        /// Summary:
        ///     Launch WO lookup.
        /// Returns:
        ///     The default result value.
        /// </summary>
        /// <returns></returns>
        public Result OnPopupWorkOrder()
        {
            Result oResult = Result.Success;

            bool close = false;
            // The close flag comes from the "UseCloseModalView" state value. It stays false when
            // that value is missing or is not a bool.
            object obj = GetStateValue("UseCloseModalView");
            if (obj != null && obj is bool)
            {
                close = (bool)obj;
            }

            // The current work order box text, converted to int, becomes the lookup filter.
            int iFilter = Converter.CastToInt(GetControlValueContaining("ebWorkOrder"));

            // The call result replaces the running result rather than adding to it.
            oResult = CallChildApplet("Welririx.WorkManagement.WorkOrderLookupApplet",
                new EventDelegate(this.BackFromWorkOrderPopup),
                close,
                false,
                iFilter,
                false);
            return oResult;
        }

        /// <summary>
        /// Callback for WO Lookup.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result BackFromWorkOrderPopup(params object[] info)
        {
            Result oResult = Result.Success;

            // Writes the selected key into ebWorkOrder as text. If there is no grid or no selected
            // key, the box is unchanged and success is returned.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState oGrid = info[0] as GridState;
                if (oGrid.SelectedKey != null)
                {
                    string sKey = oGrid.SelectedKey.ToString();
                    SetControlValueContaining("ebWorkOrder", sKey);
                }
            }
            return oResult;
        }

        /// <summary>
        /// Summary:
        ///     Launch GroupProject lookup.
        /// Returns:
        ///     The default result value.
        /// </summary>
        /// <returns></returns>
        public Result OnPopupGroupProject()
        {
            Result oResult = Result.Success;

            // Uses the same close-flag rule as the work order lookup.
            bool close = false;
            object obj = GetStateValue("UseCloseModalView");
            if (obj != null && obj is bool)
            {
                close = (bool)obj;
            }

            // The current group project box text, converted to int, is passed as the filter.
            int iFilter = Converter.CastToInt(GetControlValueContaining("ebGroupProject"));

            oResult = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet",
                new EventDelegate(this.BackFromGroupProjectPopup),
                close,
                false,
                iFilter,
                false);
            return oResult;
        }

        /// <summary>
        /// Callback for GroupProject Lookup.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result BackFromGroupProjectPopup(params object[] info)
        {
            Result oResult = Result.Success;

            // Writes the selected key into ebGroupProject. Without a grid or a selected key,
            // nothing changes.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState oGrid = info[0] as GridState;
                if (oGrid.SelectedKey != null)
                {
                    string sKey = oGrid.SelectedKey.ToString();
                    SetControlValueContaining("ebGroupProject", sKey);
                }
            }
            return oResult;
        }

        /// <summary>
        /// Launch Service Request Lookup.
        /// </summary>
        /// <returns></returns>
        public Result OnPopupServiceRequest()
        {
            Result oResult = Result.Success;

            // Unlike the work order and group project lookups, the close flag here is fixed at
            // true instead of being read from state.
            int iFilter = Converter.CastToInt(GetControlValueContaining("ebServiceRequest"));

            oResult = CallChildApplet("Welririx.CRM.SRLookupApplet",
                new EventDelegate(this.BackFromServiceRequestPopup),
                true,       //CloseModalView
                false,      //isCritical
                iFilter,    //Filter
                false);     //isMultiSelectOn
            return oResult;
        }

        /// <summary>
        /// Callback for SR Lookup.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result BackFromServiceRequestPopup(params object[] info)
        {
            Result oResult = Result.Success;

            // Writes the selected key into ebServiceRequest. Without a grid or a selected key, the
            // box keeps its value.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState oGrid = info[0] as GridState;
                if (oGrid.SelectedKey != null)
                {
                    string sKey = oGrid.SelectedKey.ToString();
                    SetControlValueContaining("ebServiceRequest", sKey);
                }
            }
            return oResult;
        }

    }
    }
