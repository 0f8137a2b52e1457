/*
 * Builds a to-do list grid of the line items that LoadReviewedApprovalsDataTable returns for the
 * signed-in employee. It follows the same flow as RequisitionPendingApprovalsApplet.
 * InitializeToDoListGrid saves the employee ID in state, rebuilds the columns, creates a
 * LineItemSingle component and binds its table. UpdateToDoListGrid reloads the rows into a
 * GridState. The differences are the load call and an eleventh Status column. The column ids in
 * SetupGridColumns are referenced by the key, sort and zoom settings, and CleanUpStateSettings
 * drops the saved ID.
 */
using System;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using System.Data;


namespace Welririx.Inventory.MaterialsManagement
{
    /// <summary>
    /// An IToDoList VisualApplet whose view, validation and command hooks return success without
    /// doing any work; the grid methods carry all the logic.
    /// </summary>
    public class RequisitionReviewedApprovalsApplet :
         VisualApplet,
        IToDoList
    {
        #region IToDoList Members

        public Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, StringDictionary oParameters)
        {
            Result myResult = Result.Success;

            // Store the user's employee ID
            base.SaveStateValue("_EmployeeID", oUser.Employee.EmployeeID);

            // Setup the grid columns and max cell lengths
            // Clearing first keeps columns from doubling up when the grid is initialized more than
            // once.
            oGrid.Columns.Clear();
            // The result is reassigned here, not added to, so it now reflects the column setup,
            // including every localized header lookup.
            myResult = this.SetupGridColumns(oGrid);

            //Object
            ILineItemSingle myLineItemSingle;


            // Get all the LineItemSingle's for an Employee
            DataTable myDataTable = null;
            // The component is created by its full type name. When NewComponent yields null, no
            // load happens, myDataTable remains null and the result carries only the column setup
            // outcome.
            myLineItemSingle = (ILineItemSingle)base.NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");

            if (myLineItemSingle != null)
            {
                // Load the employee's reviewed approvals
                myResult = myResult +
                    myLineItemSingle.LoadReviewedApprovalsDataTable(oUser.Employee.EmployeeID,
                    ref myDataTable);
            }


            // Data is added only when the combined result of the column setup and the
            // reviewed-approvals load reports success.
            if (myResult.IsSuccess)
                // Add all this stuff to the Datagrid
                oGrid.AddData(myDataTable);

            return myResult;
        }


        /// <summary>
        /// Nothing is prepared for the view; the grid comes entirely from the IToDoList calls.
        /// </summary>
        public override Result InitView()
        {
            return Result.Success;
        } // InitView()


        public Result OnValidate()
        {
            return Result.Success;
        }


        /// <summary>
        /// Reloads the rows of an existing grid. The columns are not rebuilt, the table goes to
        /// oGridState instead of a Grid, and the load uses oUser's employee ID, just as the initial
        /// load does.
        /// </summary>
        public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
        {
            Result myResult = Result.Success;

            // Fetches the ID stored by InitializeToDoListGrid. ToString runs on it directly, so
            // the save must already have happened and CleanUpStateSettings must not have run yet.
            string myEmployeeID = GetStateValue("_EmployeeID").ToString();


            //Object
            ILineItemSingle myLineItemSingle;


            // Get all the LineItemSingle's for an Employee 
            DataTable myDataTable = null;
            myLineItemSingle = (ILineItemSingle)base.NewComponent("Welririx.Inventory.MaterialsManagement.LineItemSingle");

            if (myLineItemSingle != null)
            {
                // Load the employee's reviewed approvals
                myResult = myResult +
                    myLineItemSingle.LoadReviewedApprovalsDataTable(oUser.Employee.EmployeeID,
                    ref myDataTable);
            }

            // Rows reach the grid state only on a successful accumulated result, matching
            // InitializeToDoListGrid.
            if (myResult.IsSuccess)
                // Add all this stuff to the Datagrid
                oGridState.AddData(myDataTable);

            return myResult;
        }


        #region IToDoList Members


        /// <summary>
        /// This list offers no action commands, and oCommands is not modified.
        /// </summary>
        public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
        {
            Result myResult = Result.Success;


            return myResult;
        }


        #endregion

        #endregion

        #region Clean up applet for state settings.

        /// <summary>
        /// Base cleanup runs first, and then the saved employee ID is cleared along with the rest
        /// of the applet's state.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue("_EmployeeID");
        }




        #endregion

        /// <summary>
        /// Adds eleven columns in display order, ending with Status, then sets the key and sort
        /// columns. Each visible header comes from a localized string lookup, and every lookup
        /// result is summed into the returned Result.
        /// </summary>
        private Result SetupGridColumns(Grid myGrid)
        {
            // The Requisition component serves only as the context for the localized header
            // lookups below.
            IRequisition requisition = null;
            // s is reset to a default header before each lookup and passed by ref, so
            // LoadLocalString gets that default along with the key and may overwrite it.
            string s = "LineItemSingleKey";
            Result myResult = Welririx.Core.Result.Success;

            // Create a new requisition to load the local strings.
            requisition = (IRequisition)base.NewComponent("Welririx.Inventory.MaterialsManagement.Requisition");


            // 01 - Key
            GridColumn myKeyColumn = new GridColumn(
                "gcLineItemSingleKey",
                "LineItemSingleKey",
                "LineItemSingle.LineItemSingleKey");
            myKeyColumn.DataType = Welririx.UI.Web.Controls.DataType.String;
            myKeyColumn.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";
            // Holds LineItemSingle.LineItemSingleKey per row and is always hidden. Its id,
            // gcLineItemSingleKey, is the one KeyColumn refers to.
            myKeyColumn.HideAlways = true;

            // Add the column to the grid
            myGrid.Columns.Add(myKeyColumn);

            // 02 - Requisition Num
            s = "RequisitionNum";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_RequisitionNum");

            GridColumn _column = new GridColumn(
                                "gcRequisitionNum",
                                s);
            _column.Width = 100;
            _column.DataType = DataType.String;
            // Zooming opens RequisitionInfoviewerApplet, keyed by this same column's value.
            _column.ZoomColumn = "gcRequisitionNum";
            _column.DecimalPlaces = 0;
            _column.Zoom = "Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet";
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //03 - Line Item
            s = "LineItem";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_LineItem");
            _column = new GridColumn(
                                "gcLineItem",
                                s);
            // Line Item is the only visible column at width 120; every other visible column here
            // uses 100.
            _column.Width = 120;
            _column.DataType = DataType.String;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //04 - Item Type
            s = "ItemType";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_ItemType");

            _column = new GridColumn(
                                "gcItemType",
                                s);
            _column.Width = 100;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //05 - Part Number
            s = "PartNumber";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_PartNumber");
            _column = new GridColumn(
                                "gcPartNumber",
                                s);
            _column.Width = 100;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //06 - Description
            s = "Description";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_Description");
            _column = new GridColumn(
                                "gcDescription",
                                s);
            _column.Width = 100;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //7 - Quantity
            s = "Quantity";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_Quantity");
            _column = new GridColumn(
                                "gcQuantity",
                                s);
            _column.Width = 100;
            _column.DataType = DataType.Int;
            _column.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.Normal;
            _column.DecimalPlaces = 2;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //08 - Approval Type
            s = "ApprovalType";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_ApprovalType");
            _column = new GridColumn(
                                    "gcApprovalType",
                                    s);
            _column.Width = 100;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);


            //09 - Approval Level
            s = "ApprovalLevel";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_ApprovalLevel");
            _column = new GridColumn(
                                    "gcApprovalLevel",
                                    s);
            _column.Width = 100;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);


            //10 - Amount
            s = "Amount";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_Amount");
            _column = new GridColumn(
                                "gcAmount",
                                s);
            _column.Width = 100;
            // Amount is the single currency-typed column, formatted as currency with two decimal
            // places.
            _column.DataType = Welririx.UI.Web.Controls.DataType.Currency;
            _column.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.Currency;
            _column.DecimalPlaces = 2;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            //11 - Status
            s = "Status";
            myResult = myResult + Welririx.Core.ServerApplication.Strings.LoadLocalString(ref s, requisition, "TODOColumn_Status");
            // Status is the column this grid has beyond the pending-approvals grid. Like the other
            // text columns, it sets no DataType and uses the default.
            _column = new GridColumn(
                                "gcStatus",
                                s);
            _column.Width = 100;
            _column.Moniker = "Welririx.Inventory.MaterialsManagement.LineItemSingle";

            //Add the column to the grid
            myGrid.Columns.Add(_column);

            // Setup the key column
            myGrid.KeyColumn = "gcLineItemSingleKey";
            // Both settings name column ids, which must match the ids above; rows sort by
            // requisition number.
            myGrid.SortColumn = "gcRequisitionNum";

            // Return the result
            return myResult;
        }
    }
}
