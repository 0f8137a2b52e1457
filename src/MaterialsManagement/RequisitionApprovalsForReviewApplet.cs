/*
 * Feeds a to-do list of requisition line items under review and lets the user approve or reject
 * selected rows. InitializeToDoListGrid builds the columns and fills the grid. UpdateToDoListGrid
 * refills an existing grid state the same way, passing the approval levels saved in the current
 * user's preferences. The Approve and Reject menu entries name ApproveApproval and RejectApproval.
 * Each of those loads a selected line item by the key in the row's first cell, checks the
 * permission for the row's approval level, acts, and then refreshes the grid. Rows the user lacks
 * permission for are listed in a message box along with the count of rows handled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Web.UI.WebControls;

using Welririx.UI.Web;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;


namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	/// This applet is used to load the to-do list for Requisition Approvals For Review.
	/// </summary>
	public class RequisitionApprovalsForReviewApplet : Welririx.UI.Web.VisualApplet, IToDoList
	{
        #region IToDoList Members

        /// <summary>
        /// Clears existing columns before adding new ones, so repeated calls do not duplicate
        /// columns. Data is added only when column setup and the load both succeed.
        /// </summary>
        public Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, StringDictionary oParameters)
        {
            Result result = Result.Success;

            oGrid.Columns.Clear(); 

            result = SetupGridColumns(oGrid);

            DataTable dtData = null;
            // A blank line item component is created only to run the review query.
            ILineItemSingle oLineItemSingle = (ILineItemSingle)this.NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
            if (oLineItemSingle != null)
            {
                // SelectedLevels is read from the current user's preferences and passed to the
                // query.
                InventoryApprovalPreferences oPref = new InventoryApprovalPreferences(this.CurrentUser.Preferences);
                string sApprovalLevels = oPref.SelectedLevels;
                result += oLineItemSingle.LoadApprovalsForReviewDataTable(sApprovalLevels, ref dtData);
            }
            if (result.IsSuccess)
            {
                oGrid.AddData(dtData);
            }
            return result;
        }

        /// <summary>
        /// Returns success without selecting a page, because this applet is used through the to-do
        /// list interface.
        /// </summary>
        public override Result InitView()
        {
            return Result.Success;
        }

        /// <summary>
        /// Always succeeds, since nothing is checked.
        /// </summary>
        public Result OnValidate()
        {
            Result result = Result.Success;

            return result;
        }

        /// <summary>
        /// Runs the same load as InitializeToDoListGrid but into the posted grid state, without
        /// rebuilding the columns. The grid ID, user and parameters are not read here, which lets
        /// ApproveApproval pass null for them.
        /// </summary>
        public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
        {
            Result result = Result.Success;

            DataTable dtData = null;
            ILineItemSingle oLineItemSingle = (ILineItemSingle)this.NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
            if (oLineItemSingle != null)
            {
                InventoryApprovalPreferences oPref = new InventoryApprovalPreferences(this.CurrentUser.Preferences);
                string sApprovalLevels = oPref.SelectedLevels;
                result += oLineItemSingle.LoadApprovalsForReviewDataTable(sApprovalLevels, ref dtData);
            }
            if (result.IsSuccess)
            {
                oGridState.AddData(dtData);
            }
            return result;
        }

        /// <summary>
        /// The second argument of each MenuCommand matches the name of ApproveApproval or
        /// RejectApproval below.
        /// </summary>
        public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
        {
            Result result = Result.Success;

            //Menu Commands for To-Do-List...
            oCommands.Add(new MenuCommand("Approve", "ApproveApproval"));
            oCommands.Add(new MenuCommand("Reject", "RejectApproval"));

            return result;
        }
        #endregion

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Clears the "_AppKeys" and "_MyGrid" state values after the base cleanup.
            ClearStateValue("_AppKeys");
            ClearStateValue("_MyGrid");
        }

        #region Private methods

        /// <summary>
        /// Sets up the Grid columns.
        /// </summary>
        /// <param name="myGrid"></param>
        /// <returns></returns>
        private Result SetupGridColumns(Grid myGrid)
        {
            // Column order matters: ApproveApproval and RejectApproval read the line item key from
            // cell 0, so the hidden key column must stay first. A requisition component is created
            // only to own the localized column captions.
            Result result = Result.Success;
            
            //Create requisition object to use for loading the various string labels.
            IRequisition oRequisition = (IRequisition)NewComponent("Welririx.Inventory.MaterialsManagement.Requisition");

            //Grid key column...
            String sColName = "";
            GridColumn oGridColumn;
            sColName = "LineItemSingleKey";
            // Hidden key column bound to LineItemSingle.LineItemSingleKey. KeyColumn at the end of
            // this method points at it.
            oGridColumn = new GridColumn("gcLineItemSingleKey", sColName, "LineItemSingle.LineItemSingleKey");
            oGridColumn.DataType = DataType.String;
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            oGridColumn.HideAlways = true;
            myGrid.Columns.Add(oGridColumn);

            //Requisition number...
            sColName = "RequisitionNum";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_RequisitionNum");
            oGridColumn = new GridColumn("gcRequisitionNum", sColName);
            oGridColumn.Width = Unit.Pixel(100);
            oGridColumn.DataType = DataType.String;
            // Zooming on the requisition number opens RequisitionInfoviewerApplet.
            oGridColumn.ZoomColumn = "gcRequisitionNum";
            oGridColumn.DecimalPlaces = 0;
            oGridColumn.Zoom = "Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet";
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Line Item...
            sColName = "LineItem";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_LineItem");
            oGridColumn = new GridColumn("gcLineItem", sColName);
            oGridColumn.Width = Unit.Pixel(120);
            oGridColumn.DataType = DataType.String;
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Item type...
            sColName = "ItemType";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_ItemType");
            oGridColumn = new GridColumn("gcItemType", sColName);
            oGridColumn.Width = Unit.Pixel(100);
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Part number...
            sColName = "PartNumber";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_PartNumber");
            oGridColumn = new GridColumn("gcPartNumber", sColName);
            oGridColumn.Width = Unit.Pixel(100); 
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Description...
            sColName = "Description";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_Description"); 
            oGridColumn = new GridColumn("gcDescription", sColName);
            oGridColumn.Width = Unit.Pixel(100); 
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Quantity...
            sColName = "Quantity";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_Quantity");
            oGridColumn = new GridColumn("gcQuantity", sColName);
            oGridColumn.Width = Unit.Pixel(100); 
            // Quantity is shown as an amount with two decimals, while Amount below uses the money
            // type and money format.
            oGridColumn.DataType = DataType.Float;
            oGridColumn.Format = EditBox.TextFormats.Amount;
            oGridColumn.DecimalPlaces = 2;
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Approval Type...
            sColName = "ApprovalType";
            // GetReqApprovalData finds the approval type and level by matching the IDs
            // gcApprovalType and gcApprovalLevel, so the permission check depends on these two
            // IDs.
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_ApprovalType");
            oGridColumn = new GridColumn("gcApprovalType", sColName);
            oGridColumn.Width = Unit.Pixel(100);
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Approval Level...
            sColName = "ApprovalLevel";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_ApprovalLevel");
            oGridColumn = new GridColumn("gcApprovalLevel", sColName);
            oGridColumn.Width = Unit.Pixel(100);
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);


            //Amount...
            sColName = "Amount";
            result += Core.ServerApplication.Strings.LoadLocalString(ref sColName, oRequisition, "TODOColumn_Amount");
            oGridColumn = new GridColumn("gcAmount", sColName);
            oGridColumn.Width = Unit.Pixel(100);
            oGridColumn.DataType = DataType.Money;
            oGridColumn.Format = EditBox.TextFormats.Money; 
            oGridColumn.DecimalPlaces = 2; 
            oGridColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            myGrid.Columns.Add(oGridColumn);

            //Define the key column name...
            myGrid.KeyColumn = "gcLineItemSingleKey";

            //Set the default order...
            myGrid.SortColumn = "gcRequisitionNum";
            return result;
        }

        /// <summary>
        /// Approves the line item based on applet context.
        /// </summary>
        /// <param name="sGridID">Grid ID</param>
        /// <returns>a result object</returns>
        public Result ApproveApproval(string sGridID)
        {
            // Processes the selected rows one at a time and stops at the first failure. Rows
            // approved before the stop stay approved.
            Result oResult = Result.Success;
            string sApprovalType, sApprovalLevel;
            int intUpdatedCount = 0;
            // Holds each distinct "type - level" text that the user lacked permission for.
            ArrayList alNoPermission = new ArrayList();

            GridState oGridState = base.GetControlValueContaining(sGridID) as GridState;
            if (oGridState != null)
            {
                foreach (GridState.GridRow row in oGridState.SelectedRows)
                {
                    // A fresh component is made for each row and keyed by the value in cell 0.
                    ILineItemSingle oLineItemSingle = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
                    if (oLineItemSingle != null)
                    {
                        oLineItemSingle.LineItemSingleKey = Converter.CastToInt(row.Cells[0].Value);
                        // Plain assignment, so each row's result replaces the previous one. A row
                        // whose key finds no data is skipped and not counted.
                        oResult = oLineItemSingle.LoadByKey();
                        if (oResult.IsSuccess && !oResult.IsNoDataFound)
                        {
                            // GetReqApprovalData also loads the approval level by name. The
                            // approve runs only if that load succeeds and the permission check
                            // passes.
                            oResult += GetReqApprovalData(row, out sApprovalType, out sApprovalLevel,
                                out IReqApprovalLevel oReqApprovalLevel);

                            if (oResult.IsSuccess && oReqApprovalLevel.CheckReqApprovalLevelPermission())
                            {
                                oResult = oLineItemSingle.ApproveLineItem();

                                if (oResult.IsSuccess) { intUpdatedCount++; }
                            }
                            else
                            {
                                // For type X and level Y this lists "X - Y". This branch also runs
                                // when the level load failed, and the loop then ends at the check
                                // below.
                                string sNoPermissionApprovalLevel = sApprovalType + " - " + sApprovalLevel;
                                if (!alNoPermission.Contains(sNoPermissionApprovalLevel))
                                {
                                    alNoPermission.Add(sNoPermissionApprovalLevel);
                                }
                            }
                        }

                        // Any failure ends the loop, whether it comes from the line item load, the
                        // level lookup or the approve. The remaining selected rows are not
                        // processed.
                        if (!oResult.IsSuccess) { break; }
                    }
                }
                // The message appears only if some row lacked permission. It reports how many rows
                // were approved up to that point.
                if (alNoPermission.Count > 0) { DisplayMessage(alNoPermission, intUpdatedCount); }

                //Refresh
                if (oResult.IsSuccess) { oResult += UpdateToDoListGrid(sGridID, oGridState, null, null); }
            }

            return oResult;
        }
        /// <summary>
        /// Rejects the line item based on applet context.
        /// </summary>
        /// <param name="sGridID">Grid ID</param>
        /// <returns>a result object</returns>
        public Result RejectApproval(string sGridID)
        {
            // Mirrors ApproveApproval step for step but calls RejectLineItem. The same
            // stop-on-failure, permission listing and refresh rules apply.
            Result oResult = Result.Success;
            string sApprovalType, sApprovalLevel;
            int intUpdatedCount = 0;
            ArrayList alNoPermission = new ArrayList();

            GridState oGridState = base.GetControlValueContaining(sGridID) as GridState;
            if (oGridState != null)
            {
                foreach (GridState.GridRow row in oGridState.SelectedRows)
                {
                    ILineItemSingle oLineItemSingle = (ILineItemSingle)NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");
                    if (oLineItemSingle != null)
                    {
                        oLineItemSingle.LineItemSingleKey = Converter.CastToInt(row.Cells[0].Value);
                        oResult = oLineItemSingle.LoadByKey();
                        if (oResult.IsSuccess && !oResult.IsNoDataFound)
                        {
                            oResult += GetReqApprovalData(row, out sApprovalType, out sApprovalLevel, 
                                out IReqApprovalLevel oReqApprovalLevel);

                            if (oResult.IsSuccess && oReqApprovalLevel.CheckReqApprovalLevelPermission())
                            {
                                oResult = oLineItemSingle.RejectLineItem();

                                // A row is counted only when RejectLineItem succeeds.
                                if (oResult.IsSuccess) { intUpdatedCount++; }
                            }
                            else
                            {
                                string sNoPermissionApprovalLevel = sApprovalType + " - " + sApprovalLevel;
                                if (!alNoPermission.Contains(sNoPermissionApprovalLevel))
                                {
                                    alNoPermission.Add(sNoPermissionApprovalLevel);
                                }
                            }
                        }

                        if (!oResult.IsSuccess) { break; }
                    }
                }
                if (alNoPermission.Count > 0) { DisplayMessage(alNoPermission, intUpdatedCount); }

                //Refresh
                if (oResult.IsSuccess) { oResult += UpdateToDoListGrid(sGridID, oGridState, null, null); }
            }

            return oResult;
        }

        /// <summary>
        /// Cells are matched by column ID rather than by position. Each output stays empty when its
        /// column is not found in the row.
        /// </summary>
        private Result GetReqApprovalData(GridState.GridRow row, out string sType, out string sLevel,
            out IReqApprovalLevel oReqApprovalLevel )
        {
            Result oResult = Result.Success;

            // A new level component is created for each call and handed back through the out
            // parameter, so the caller can run the permission check on it.
            oReqApprovalLevel = (IReqApprovalLevel)this.NewComponent("Welririx.Inventory.MaterialsManagement.ReqApprovalLevel");

            sType = string.Empty;
            sLevel = string.Empty;

            foreach (GridState.GridCell cell in row.Cells)
            {
                if (cell.Column.ID.Contains("gcApprovalType"))
                { sType = Converter.CastToString(cell.Value); }
                else if (cell.Column.ID.Contains("gcApprovalLevel"))
                { sLevel = Converter.CastToString(cell.Value); }
            }
            // Only the level text is used for the lookup. The type text is returned solely for the
            // no-permission message.
            oReqApprovalLevel.Name = sLevel;
            // The load result replaces the start value, so callers see a failed lookup as a failed
            // result.
            oResult = oReqApprovalLevel.LoadByID();

            return oResult;
        }

        /// <summary>
        /// Builds the message in this order: the UpdatedCount text with the count, a blank line,
        /// the NonPermissionApprovalLevel heading, then one line per entry. For example, a count of
        /// 2 with entries "A - 1" and "B - 3" gives the count line, a blank line, the heading and
        /// two entry lines.
        /// </summary>
        private void DisplayMessage(ArrayList alNoPermission, int intUpdatedCount)
        {
            StringBuilder sbMsg = new StringBuilder();
            string sMsg = "UpdatedCount";
            // LoadLocalString overwrites the text by ref, using the same string as key and
            // default.
            LoadLocalString(ref sMsg, sMsg);
            // String.Format places the count wherever the localized text holds {0}.
            sMsg = String.Format(sMsg, intUpdatedCount.ToString());
            sbMsg.AppendLine(sMsg);
            sbMsg.AppendLine();
            sMsg = "NonPermissionApprovalLevel";
            LoadLocalString(ref sMsg, sMsg);
            sbMsg.AppendLine(sMsg);
            foreach (Object o in alNoPermission) { sbMsg.AppendLine(Converter.CastToString(o)); }

            OpenMessageBox(sbMsg.ToString());
        }
        #endregion
    }
}
