/*
 * Runs the web dialog that turns selected requisition lines into a pick list for one stock area.
 * InitView takes the selected grid rows and stock area, opens the CreatePickList page and keeps
 * them, with the parent id, in applet state. SaveStateSettings, RetrieveStateSettings and
 * CleanUpStateSettings carry that state between requests under matching keys. InitialLoad fills an
 * editable pick grid from the rows, and OnRowEdit synchronizes its data view. CreatePickList saves
 * the pick list in a transaction and switches to the finished page, whose label, OpenPickList and
 * ClosePickListFinishPage use the saved key and parent id.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Inventory.MaterialsManagement;
using Welririx.Resources;
using Welririx.UI;
using Welririx.UI.Web.Events;
using System;
using System.Data;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
namespace Welririx.Inventory.MaterialsManagement
{
	#region Code Begin 
	public partial class MaterialsManagerCreatePickListApplet : Welririx.UI.Web.VisualApplet 
	{
        #region Protected Variables
        /// <summary>
        /// Grid rows chosen by the caller; InitialLoad reads their cells by column name.
        /// </summary>
        protected global::Welririx.UI.Web.Controls.GridState.GridRowCollection m_SelectedRows;
        protected string m_StockAreaID;
		/// <summary>
		/// Set only after a successful commit; read by the finished page's label and by
		/// OpenPickList.
		/// </summary>
		protected int m_PickListKey;
        /// <summary>
        /// Parent view id notified by ClosePickListFinishPage; set only by the three-argument
        /// InitView.
        /// </summary>
        protected string m_ParentId;
        #endregion Protected Variables
        protected override string PageUrl
        {
            get
            {
                return this.PagePath + "/CreatePickList.aspx";
            }
        }
        protected override void SaveStateSettings()
        {
            // Each key here must match the one read in RetrieveStateSettings and cleared in
            // CleanUpStateSettings, or the value does not survive between requests.
            SaveStateValue( "mSelectedRows", m_SelectedRows );
            SaveStateValue( "mStockAreaID", m_StockAreaID );
			SaveStateValue( "mPickListKey", m_PickListKey );
            SaveStateValue("mParentId", m_ParentId);
            base.SaveStateSettings();
        }
        
        protected override Welririx.Core.Result RetrieveStateSettings()
        {
            m_SelectedRows = ( Welririx.UI.Web.Controls.GridState.GridRowCollection )GetStateValue( "mSelectedRows" );
            m_StockAreaID = ( string )GetStateValue( "mStockAreaID" );
            m_PickListKey = ( int )GetStateValue("mPickListKey");
            m_ParentId = (string)GetStateValue("mParentId");
            return base.RetrieveStateSettings();
           
        }
        
        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first, then this applet's own keys are cleared.
            base.CleanUpStateSettings();
            ClearStateValue("mStockAreaID");
            ClearStateValue("mSelectedRows");
			ClearStateValue("mPickListKey");
            ClearStateValue("mParentId");
        }
	}
	#endregion Code End
}
namespace Welririx.Inventory.MaterialsManagement
{
	#region Code Begin 
	public partial class MaterialsManagerCreatePickListApplet 
	{
        public Welririx.Core.Result InitView(Welririx.UI.Web.Controls.GridState.GridRowCollection selectedRows, string sStockAreaID)
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;
            string id = "CreatePickList";
            // Loads the localized string keyed CreatePickList; id is passed by reference, so the
            // call may replace it.
            result += this.LoadLocalString(ref id, id);
            // Opens the page in an 800 by 636 window, then keeps the rows and stock area for
            // InitialLoad.
            result += this.OpenWindow(PageUrl, 800, 636);            
            m_SelectedRows = selectedRows;
            m_StockAreaID = sStockAreaID;            
            return result;
        }

        public Welririx.Core.Result InitView(Welririx.UI.Web.Controls.GridState.GridRowCollection selectedRows, string sStockAreaID, string sParentId)
        {
            var result = Welririx.Core.Result.Success;
            // Sets the parent id before delegating; the delegate's Result replaces the local one
            // rather than adding to it.
            m_ParentId = sParentId;
            result = InitView(selectedRows, sStockAreaID);
            return result;
        }

		protected override Welririx.Core.Result InitialLoad() 
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			result += base.InitialLoad();
            // The same applet serves both pages; the finished page only shows the saved pick list
            // key.
            if (Page.ViewPage.Contains("CreatePickListFinished"))
            {
				Welririx.UI.Web.Controls.Label _lblPickListID = (Welririx.UI.Web.Controls.Label) FindControl("lblPickListID");
				_lblPickListID.Text = m_PickListKey.ToString();
            }
            else
            {

                Welririx.UI.Web.Controls.EditBox _ebStockArea = (Welririx.UI.Web.Controls.EditBox)FindControl("ebStockArea");
                _ebStockArea.Text = m_StockAreaID;
                Welririx.UI.Web.Controls.EditBox _ebEmployee = (Welririx.UI.Web.Controls.EditBox)FindControl("ebEmployee");
                // Defaults the employee box to the signed-in user's employee ID; CreatePickList
                // reads the box back, so an edited value is what gets saved.
                _ebEmployee.Text = CurrentUser.Employee.EmployeeID;

                //Create the new datatable for data view
                DataTable PickListTable = new DataTable();

                //Create the column For the grid
                PickListTable.Columns.Add("gcPickListNum", typeof(int));
                // These names differ from the source cells (gcLineItem becomes gcLineItemNum,
                // gcReqQty gcRequestedQty, gcQtyAvail gcQtyAvailable); CreatePickList reads the
                // names defined here.
                PickListTable.Columns.Add("gcRequisitionNum", typeof(int));
                PickListTable.Columns.Add("gcLineItemNum", typeof(int));
                PickListTable.Columns.Add("gcPartNum", typeof(string));
                PickListTable.Columns.Add("gcPickQty", typeof(double));
                PickListTable.Columns.Add("gcRequestedQty", typeof(double));
                PickListTable.Columns.Add("gcQtyAvailable", typeof(double));
                PickListTable.Columns.Add("gcQtyOnHand", typeof(double));
                PickListTable.Columns.Add("gcDescription", typeof(string));//to map to the Pick Item
                // With _index, gcKey numbers the rows 1, 2, 3 in selection order.
                PickListTable.Columns.Add("gcKey", typeof(int));

                int _index = 1;

                //Inserting for the grid as well
                foreach (GridState.GridRow _gridRow in m_SelectedRows)
                {
                    // Values follow the column order above; gcPickQty starts at 0 for every row,
                    // and the quantity saved is whatever the grid holds when CreatePickList reads
                    // it.
                    PickListTable.Rows.Add(1,
                                           Welririx.Core.Converter.CastToInt(_gridRow.Cells["gcRequisitionNum"].Value),
                                           Welririx.Core.Converter.CastToInt(_gridRow.Cells["gcLineItem"].Value),
                                           _gridRow.Cells["gcPartNum"].Value.ToString(),
                                           0,
                                           Welririx.Core.Converter.CastToDouble(_gridRow.Cells["gcReqQty"].Value),
                                           Welririx.Core.Converter.CastToDouble(_gridRow.Cells["gcQtyAvail"].Value),//for Validation only
                                           Welririx.Core.Converter.CastToDouble(_gridRow.Cells["gcQtyOnHand"].Value),
                                           _gridRow.Cells["gcDescription"].Value.ToString(),//for Part Item
                                           _index++);

                }
                // Rows reach the page only if the grid control is found; otherwise result is left
                // unchanged.
                Welririx.UI.Web.Controls.Grid dataGrid = (Welririx.UI.Web.Controls.Grid)FindControl("gPickList");

                if (dataGrid != null)
                {
                    result += dataGrid.AddData(PickListTable);
                }
            }


			return result;
		}

        public Welririx.Core.Result CreatePickList()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;
            IPickList _pickList = (IPickList)NewComponent("Welririx.Inventory.PickList");
            // Employee and description come from the posted controls, not from applet state.
            string _employeeID = GetControlValueContaining("ebEmployee").ToString();
            string _description = GetControlValueContaining("ebDescription").ToString();

			//Setting Created by
			_pickList.CreatedBy.EmployeeID = _employeeID;
			
			//Setting the stock area
			_pickList.StockArea.StockArea = m_StockAreaID;

			//Setting the description
			_pickList.Description = _description;




            //Gettting the Grid value
            Welririx.UI.Web.Controls.GridState _GridPickItem = (GridState)GetControlValueContaining("gPickList");
            
            // One PickListItem instance serves all rows; Clear resets it at the start of each
            // iteration before it is filled and added.
            IPickListItem _pickItem = (IPickListItem)NewComponent("Welririx.Inventory.PickListItem");
            string _partNumber;
            double _qtyAvailable, _qtyOnHand;
            int _requisitionNum, _lineItem;

            IStockInformationCollection _stockInfoCollection = (IStockInformationCollection)NewComponent("Welririx.Inventory.StockInformationCollection");
            DBOperativeCollection _opCol;
            foreach (DataRow _pickItemRow in _GridPickItem.Data.Table.Rows)
            {
                result += _pickItem.Clear();

                _partNumber = _pickItemRow["gcPartNum"].ToString();
                _qtyAvailable = Welririx.Core.Converter.CastToDouble(_pickItemRow["gcQtyAvailable"]);
                _qtyOnHand = Welririx.Core.Converter.CastToDouble(_pickItemRow["gcQtyOnHand"]);
                _requisitionNum = Welririx.Core.Converter.CastToInt(_pickItemRow["gcRequisitionNum"]);
                _lineItem = Welririx.Core.Converter.CastToInt(_pickItemRow["gcLineItemNum"]);


                _opCol = new DBOperativeCollection();
                // Selects the part's non-deleted stock record in the chosen stock area whose
                // PrimaryLocation equals 'Y'.
                _opCol.Add(new IDOperativeByCommonID("Inventory", "StockInformation.StockArea.StockArea", ComparisonOperator.Equal, m_StockAreaID));
                _opCol.Add(new IDOperativeByCommonID("Inventory", "StockInformation.Part.PartNumber", ComparisonOperator.Equal, _partNumber));
                _opCol.Add(new IDOperativeByCommonID("Inventory", "StockInformation.PrimaryLocation", ComparisonOperator.Equal, 'Y'));
                _opCol.Add(new IDOperativeByCommonID("Inventory", "StockInformation.IsDeleted", ComparisonOperator.Equal, 0));

                result += _stockInfoCollection.Load(_opCol);

                // Tests the accumulated result, not only this row's load; only then is the first
                // loaded stock record used.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // The key comes from the first loaded record, and the stock information is
                    // then loaded through the item.
                    _pickItem.StockInformation.StockInformationKey = Welririx.Core.Converter.CastToInt(_stockInfoCollection[0].GetProperty("StockInformationKey"));
                    result += _pickItem.StockInformation.Load();
                    _pickItem.QuantityNeeded = Welririx.Core.Converter.CastToDouble(_pickItemRow["gcPickQty"]);
                    _pickItem.QtyAvailable = _qtyAvailable;
                    _pickItem.QtyOnHand = _qtyOnHand;
                    // The requisition line is located by requisition key plus line number, taken
                    // from gcRequisitionNum and gcLineItemNum.
                    _pickItem.RequisitionLineItem.Requisition.RequisitionKey = _requisitionNum;
                    _pickItem.RequisitionLineItem.LineItem = _lineItem;
                    result += _pickItem.RequisitionLineItem.Load();

                    _pickList.PickListItems.Add(_pickItem);
                }
            }

            // Nothing is saved unless every lookup so far succeeded.
            if (result.IsSuccess)
            {
                // Set before Add so the pick list is added together with its PickListItems
                // collection.
                _pickList.ProcessCollectionsRecursively = true;
                result += _pickList.BeginTransaction("SavePickList");
                if (result.IsSuccess)
                {
                    result += _pickList.Add();
                }
                if (result.IsSuccess)
                {
                    // The view switches before the commit; m_PickListKey is read after it, for the
                    // finished page and OpenPickList.
                    result += SetViewPage(this.PagePath + "/CreatePickListFinished.aspx");
                    result += _pickList.CommitTransaction("SavePickList");
					m_PickListKey = _pickList.PickListKey;
                }
                else
                {
                    // A failed Add rolls back under the same transaction name it began with.
                    result += _pickList.RollBackTransaction("SavePickList");
                }
            }
            return result;
           
        }

        public Welririx.Core.Result OnRowEdit()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;
            Welririx.UI.Web.Controls.GridState _gridPickItem = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gPickList");
            // Synchronizes the same GridState whose Data table CreatePickList walks.
            result += _gridPickItem.SynchronizeDataView("");
            return result;
        }
		
        public Welririx.Core.Result OpenPickList()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            // Opens the pick list viewer with the key saved by CreatePickList.
            result += CallChildApplet("Welririx.Inventory.PickLists.PickListInfoViewerApplet", null, m_PickListKey);

            return result;
        }

        public Welririx.Core.Result ClosePickListFinishPage()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;
            // Notifies the parent view named by m_ParentId through OnCreatePickListActionClosed on
            // MaterialsManagerInfoviewerApplet; always returns Success.
            CloseModalView(m_ParentId, "Welririx.Inventory.MaterialsManagement.MaterialsManagerInfoviewerApplet", "OnCreatePickListActionClosed", null);
            return result;
        }
	}
	#endregion Code End
}
