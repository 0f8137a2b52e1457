/*
 * Keeps a cart of stock items and shows it in a modal window. SetDefaultValues puts an empty stock
 * information collection into CompList under a fixed id. InitView, OnRemoveCartItems and SaveCart
 * all fetch the collection by that id, so SetDefaultValues must run first. InitView loads the
 * given keys and opens the cart page, OnRemoveCartItems drops the rows selected in the grid, and
 * SaveCart closes the window and passes back the keys that are left, as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Utils;
using Welririx.Inventory;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.MaterialsManagement
{
    public class InventoryCartApplet : ChildVisualApplet
    {
        #region Properties

        /// <summary>
        /// Id under which the collection is stored in CompList and fetched back; all three lookups
        /// rely on it.
        /// </summary>
        const string _stockInfoCollection = "StockInfoCollection";
        const string _cartPage = "InventoryCart.aspx";
        const int _height = 550;
        const int _width = 1000;
        /// <summary>
        /// Built from the applet's PagePath; for example, a path of "/mm" gives
        /// "/mm/InventoryCart.aspx".
        /// </summary>
        protected override String PageUrl
        {
            get { return PagePath + "/" + _cartPage; }
        }

        #endregion

        #region Init Methods

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }

        //Sets the Default values for the Applet
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result += base.SetDefaultValues();

            
            IStockInformationCollection stockInformationCollection = NewComponent<IStockInformationCollection>();
            CompList.Add(stockInformationCollection, _stockInfoCollection);

            return result;
        }

        #endregion

        #region Public Methods

        public Result InitView(List<int> stockItems)
        {
            Result result = Result.Success;
            // An empty list skips both the load and the window, and the method returns success.
            if (stockItems.Count > 0)
            {
                IStockInformationCollection stockInformationCollection = CompList.GetById<IStockInformationCollection>(_stockInfoCollection);
                DBOperativeCollection dboColl = new DBOperativeCollection();
                // A single In filter on StockInformationKey, so one load fetches every requested
                // key.
                dboColl.Add(new IDOperativeByCommonID("Inventory", "StockInformation.StockInformationKey", ComparisonOperator.In, stockItems));
                result += stockInformationCollection.Load(dboColl);

                // The window opens only after a successful load, and its result then replaces the
                // accumulated one.
                if (result.IsSuccess)
                {
                    result = OpenModalWindow(PageUrl, _width, _height, LoadLocalString("WindowTitle"));
                }
            }
            return result;
        }

        #endregion

        #region Applet Lifetime Methods

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result += base.InitialLoad();

            return result;
        }

        #endregion

        #region Applet Custom Methods

        public Result SaveCart()
        {
            Result result = Result.Success;

            IStockInformationCollection stockInformationCollection = CompList.GetById<IStockInformationCollection>(_stockInfoCollection);
            // Keys are read from the collection after any removals, in the collection's order.
            var keys = stockInformationCollection.OfType<IStockInformation>().Select(x => x.StockInformationKey.ToString()).ToList();
            return CloseModalView(true, keys.ToArray());
        }

        public Result OnRemoveCartItems()
        {
            Result result = Result.Success;

            IStockInformationCollection stockInformationCollection = CompList.GetById<IStockInformationCollection>(_stockInfoCollection);

            var gridState = (GridState)GetControlValueContaining("gInventory");
            foreach (GridState.GridRow gridRow in gridState.SelectedRows)
            {
                // The "gcKey" cell ties each selected row back to its collection entry; a failed
                // removal is added to result and the loop goes on.
                Int32 key = gridRow.Cells["gcKey"].Value.CastToInt();
                result += stockInformationCollection.RemoveByKey(key);
            }

            // The grid is refreshed even when a removal failed, so it shows the rows that are left.
            gridState.Refresh(true);

            return result;
        }

        #endregion
    }
}
