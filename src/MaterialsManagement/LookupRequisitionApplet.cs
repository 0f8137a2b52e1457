/*
 * Searches requisitions by creation date and need date, and fills the lookup's filter boxes from
 * popup applets. PerformSearch turns the two SearchRange controls into one collection of
 * comparison filters on the Requisition business object and passes it to the base search. An empty
 * range field adds no filter. Each popup handler opens a child applet with a callback, and the
 * callback copies the chosen key back into the matching edit box, leaving the box as it was when
 * nothing usable comes back. OpenRequisition opens the info viewer for a key.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Inventory;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.MaterialsManagement
{
    /// <summary>
    /// Search applet whose view is LookupRequisition.ascx under PagePath.
    /// </summary>
    public class LookupRequisitionApplet : Welririx.Search.SearchApplet
    {
        protected override Welririx.Core.Result SetDefaultValues()
        {
            Result theResult = Result.Success;

            // Base defaults run first, and the Requisition component is registered under the ID
            // "Requisition" only when they succeed.
            theResult += base.SetDefaultValues();

            if (theResult.IsSuccess)
            {
                this.CompList.Add("Welririx.Inventory.MaterialsManagement.Requisition", "Requisition");
            }

            return theResult;
        }

        public override Welririx.Core.Result InitView()
        {
            Result theResult = Result.Success;

            // The false flag is passed through to the base InitView unchanged.
            theResult += base.InitView(false, this.PagePath + "/LookupRequisition.ascx");

            return theResult;
        }

        protected override Welririx.Core.Result InitialLoad()
        {
            return base.InitialLoad();
        }
        
        public override Welririx.Core.Result PerformSearch()
        {
            string theBOName;
            string thePropertyName;
            DBOperativeCollection theOperativeColl = new DBOperativeCollection();
            // Both bounds start at the NullDefault sentinel, and a bound that still equals it
            // after parsing adds no filter.
            DateTime lowerValue = NullDefault.DateTimeDefault;
            DateTime upperValue = NullDefault.DateTimeDefault;

            // Items[0] holds the lower bound and Items[1] the upper.
            SearchRange searchRange = (SearchRange)this.GetControlValueContaining("srCreated");

            if (searchRange.Items[0].Text.Length > 0)
            {
                // DateTime.Parse reads the text with the current culture and throws
                // FormatException on text it cannot read, so bad input ends the search with an
                // exception rather than a failed Result.
                lowerValue = DateTime.Parse(searchRange.Items[0].Text);
            }

            if (searchRange.Items[1].Text.Length > 0)
            {
                upperValue = DateTime.Parse(searchRange.Items[1].Text);
                // A date typed without a time takes in the whole of that day.
                if (upperValue.TimeOfDay == TimeSpan.Zero)
                {
                    // Worked case: a date alone parses to its midnight, adding a day and removing
                    // one tick gives 23:59:59.9999999 of that same day. A typed time such as 14:30
                    // is kept as entered, so the bound stops there.
                    upperValue = upperValue.AddDays(1).AddTicks(-1);
                }
            }

            theBOName = "Inventory.MaterialsManagement";
            thePropertyName = "Requisition.AddedDateTime";

            if (lowerValue != NullDefault.DateTimeDefault)
            {
                // GreaterThanEqual makes the lower bound inclusive, so a record added exactly at
                // the lower bound's midnight matches.
                theOperativeColl.Add(new IDOperativeByCommonID(theBOName, thePropertyName, ComparisonOperator.GreaterThanEqual, lowerValue));
            }

            if (upperValue != NullDefault.DateTimeDefault)
            {
                // The upper bound is inclusive, so 5/3 takes in records added at any time on 5/3.
                theOperativeColl.Add(new IDOperativeByCommonID(theBOName, thePropertyName, ComparisonOperator.LessThanEqual, upperValue));
            }


            // The reset is needed because without it the creation-date bounds would carry over and
            // filter NeedDate whenever the need-date fields are empty.
            lowerValue = NullDefault.DateTimeDefault;
            upperValue = NullDefault.DateTimeDefault;

            searchRange = (SearchRange)this.GetControlValueContaining("srNeed");

            if (searchRange.Items[0].Text.Length > 0)
            {
                lowerValue = DateTime.Parse(searchRange.Items[0].Text);
            }

            if (searchRange.Items[1].Text.Length > 0)
            {
                // Unlike the creation range, this bound gets no end-of-day extension: a date alone
                // stays at its midnight, so LessThanEqual matches need dates up to that midnight
                // and not later that day.
                upperValue = DateTime.Parse(searchRange.Items[1].Text);
            }

            theBOName = "Inventory.MaterialsManagement";
            thePropertyName = "Requisition.NeedDate";

            if (lowerValue != NullDefault.DateTimeDefault)
            {
                theOperativeColl.Add(new IDOperativeByCommonID(theBOName, thePropertyName, ComparisonOperator.GreaterThanEqual, lowerValue));
            }

            if (upperValue != NullDefault.DateTimeDefault)
            {
                theOperativeColl.Add(new IDOperativeByCommonID(theBOName, thePropertyName, ComparisonOperator.LessThanEqual, upperValue));
            }


            // All filters from both ranges go to the base search together in one collection, which
            // is empty when all four fields are blank.
            return base.PerformSearch(theOperativeColl, false);
        }

        public Welririx.Core.Result OpenRequisition(object oRequisitionKey)
        {
            Welririx.Core.Result theResult = Result.Success;
            int iRequisitionKey;

            iRequisitionKey = Converter.CastToInt(oRequisitionKey);

            // Only keys greater than 1 open the viewer. For any other value the method returns
            // Success and does nothing.
            if (iRequisitionKey > 1)
            {
                // The null callback means nothing runs in this applet when the viewer closes.
                theResult += this.CallChildApplet("Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet", null, iRequisitionKey);
            }

            return theResult;
        }

        public Welririx.Core.Result OnStockAreaPopup()
        {
            Welririx.Core.Result theResult = Result.Success;
            // The value of the control that raised the event is sent to the popup as its starting
            // stock area.
            string sStockArea = this.GetControlValueContaining(this.VContext.SourceID).ToString();
            theResult += CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", new EventDelegate(OnStockAreaPopupClosed), true, sStockArea);

            return theResult;
        }

        /// <summary>
        /// Callback for the stock area popup. It takes only a string first parameter and writes it
        /// to whatever control VContext.SourceID names when the callback runs.
        /// </summary>
        public Welririx.Core.Result OnStockAreaPopupClosed(params object[] parameters)
        {
            Welririx.Core.Result theResult = Result.Success;
            if (parameters != null && parameters.Length > 0 && parameters[0] is string)
            {
                string sStockArea = parameters[0].ToString();
                theResult += this.SetControlValue(this.VContext.SourceID, sStockArea);
            }

            return theResult;
        }

        /// <summary>
        /// Popup Group Project applet when GroupProject# popup is clicked
        /// </summary>
        public Welririx.Core.Result OnPopupGroupProject()
        {
            Welririx.Core.Result theResult = Result.Success;
            bool bUseCloseModalView = false;
            // The modal flag comes from applet state. If it is missing or not a bool, it stays
            // false.
            object oUseCloseModalView = this.GetStateValue("UseCloseModalView");
            if (oUseCloseModalView != null && oUseCloseModalView is bool)
            {
                bUseCloseModalView = (bool)oUseCloseModalView;
            }
            // The current box value is sent to the popup as its starting group project number.
            int iGroupProjectNumber = Converter.CastToInt(this.GetControlValueContaining("ebGroupProjectNumber"));
            // Plain assignment rather than +=, so the method returns exactly this call's Result.
            theResult = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", new EventDelegate(BackFromGroupProjectPopup)
                                            , bUseCloseModalView
                                            , false
                                            , iGroupProjectNumber
                                            , false);
            return theResult;
        }

        public Welririx.Core.Result BackFromGroupProjectPopup(params object[] info)
        {
            Welririx.Core.Result theResult = Result.Success;

            // The box changes only when a GridState with a non-null SelectedKey comes back. The
            // method returns Success whatever the set call returns.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState gs = info[0] as GridState;

                if (gs.SelectedKey != null)
                {
                    string value = gs.SelectedKey.ToString();

                    this.SetControlValueContaining("ebGroupProjectNumber", value);
                }
            }

            return theResult;
        }

        /// <summary>
        /// Popup WorkOrder applet when WorkOrder# popup is clicked
        /// </summary>
        public Welririx.Core.Result OnWorkOrderPopup()
        {
            Welririx.Core.Result theResult = Result.Success;
            // Only the callback is passed, so the popup does not receive the current work order
            // number.
            theResult += CallChildApplet("Welririx.WorkManagement.WorkOrderPopupApplet", new EventDelegate(WorkOrderPopupClosed));
            return theResult;
        }

        public Welririx.Core.Result WorkOrderPopupClosed(params object[] parameters)
        {
            Welririx.Core.Result theResult = Result.Success;
            // At least one row must be selected. Only the first selected row is used, and its
            // WorkOrderKey cell becomes the box text.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState && ((GridState)parameters[0]).SelectedRows.Count > 0)
            {
                GridState oGrid = (GridState)parameters[0];
                string sWorkOrder = Converter.CastToString(oGrid.SelectedRows[0].Cells.GetByInternalColumnID("WorkOrderKey").Value);
                theResult += this.SetControlValueContaining("ebWorkOrderNum", sWorkOrder);
            }
            return theResult;
        }

        /// <summary>
        /// Popup Service Request applet when ServiceRequest# popup is clicked
        /// </summary>
        public Welririx.Core.Result OnPopupServiceRequest()
        {
            Welririx.Core.Result theResult = Result.Success;

            int iServiceRequest = Converter.CastToInt(this.GetControlValueContaining("ebServiceRequest"));
            // The modal flag is fixed at true here, unlike the group project popup, which reads it
            // from state.
            theResult = CallChildApplet("Welririx.CRM.SRLookupApplet", new EventDelegate(BackFromServiceRequestPopup)
                                            , true
                                            , false
                                            , iServiceRequest
                                            , false);
            return theResult;
        }

        public Welririx.Core.Result BackFromServiceRequestPopup(params object[] info)
        {
            Welririx.Core.Result theResult = Result.Success;

            // Same handling as the group project callback, but it writes the selected key into
            // ebServiceRequest.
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
