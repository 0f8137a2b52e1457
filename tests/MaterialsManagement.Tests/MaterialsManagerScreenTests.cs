/*
 * Holds the Mm steps shared by the Materials Manager tests, and tests the screen's tabs, searches,
 * Clear, grid links and lookups. Search presses an optional tab, fills the stock area and
 * searches. Labels and Lines reduce the HTML or a grid to short strings that the assertions
 * compare. Shows checks the opened screen and returns the page so that a chain can go on.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Steps on the Materials Manager screen (MaterialsManagerInfoviewerApplet).</summary>
    public static class Mm
    {
        /// <summary>
        /// Signs in as the given user, or the default one when none is named, and opens the screen
        /// on its Inventory tab.
        /// </summary>
        public static Browser Screen(string user = "alice") => Site.SignIn(user).Open("MaterialsManagerInfoviewerApplet");

        /// <summary>Chooses the tab (when given), types the stock area and presses Search.</summary>
        public static Browser Search(this Browser page, string area, string tab = null) =>
            (tab == null ? page : page.Press(tab)).Set("ebStockArea", area).Press("Search");

        /// <summary>The action labels of the active tab, in order.</summary>
        public static string[] Labels(Browser page) =>
            Regex.Matches(page.Html, "value=\"gb\\w+LBL\\d+\\|\\w+\\|\\|\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        /// <summary>Requisition/line of a line grid's rows, with the line's and the requisition's status when asked.</summary>
        public static string[] Lines(Browser page, string grid, bool status = false) =>
            page.Rows(grid).Select(r => r[1] + "/" + r[2] + (status ? " " + r[3] + " " + r[4] : "")).ToArray();

        /// <summary>A stand-in screen of another module shows, opened with these values first.</summary>
        public static Browser Shows(this Browser page, string applet, string openedWith)
        {
            // The heading is matched in the HTML and the opened-with value in the page text. That
            // value must directly follow Opened with: but may stop short of the full value.
            Assert.Contains("<h2>" + applet + "</h2>", page.Html);
            Assert.Contains("Opened with: " + openedWith, page.Text);
            return page;
        }
    }

    /// <summary>Jobs 1 to 6, 12 and 13: tabs, searches, clear, opening from the grids, lookups.</summary>
    public class MaterialsManagerScreenTests
    {
        [Fact]
        public void EachTabShowsItsCriteriaGridAndTheActionsTheUserMayRun()
        {
            var page = Mm.Screen();
            Assert.Equal(new[] { "Reserve", "Issue", "Receipt", "Transfer", "Assemble", "Adjust", "Disassemble", "Requisition" }, Mm.Labels(page));
            Assert.True(page.HasButton("PO Receipt") && page.Html.Contains("ebStockLocation") && page.Html.Contains("gInventory"));
            page = page.Press("Fulfillment");
            Assert.Equal(new[] { "Approve", "Reject", "Confirm Backorder", "Confirm Ready", "Create Purchase Request", "Create Transfer Request",
                "Create Pick List", "Reserve", "Issue", "Transfer", "Direct Shipment" }, Mm.Labels(page));
            Assert.Equal(new[] { "All", "Submitted", "Approved", "Ready", "Backordered", "Picked", "Issued", "Transferred" }, page.Options("ddbStatus"));
            page = page.Press("Replenishment");
            Assert.Equal(new[] { "Approve", "Reject", "Cancel", "Receipt" }, Mm.Labels(page));
            Assert.Equal(new[] { "All", "TransferRequest", "PurchaseRequest" }, page.Options("ddbRequestType3"));
            page = page.Press("Pick Lists");
            Assert.Empty(Mm.Labels(page));
            Assert.True(page.Html.Contains("ebWorkOrder") && page.Html.Contains("gPickLists"));
            // Pressing the active tab again keeps its one set of labels.
            page = page.Press("Inventory").Press("[Inventory]");
            Assert.Equal(8, Mm.Labels(page).Length);
        }

        [Fact]
        public void InventorySearchFiltersTheStockAreaByEachCriterion()
        {
            var page = Mm.Screen().Search("MAIN");
            // BOLT-10 appears twice among MAIN's six rows, so the part number alone does not pick
            // out a row.
            Assert.Equal(new[] { "BOLT-10", "NUT-10", "PIPE-2", "VALVE-2", "BOLT-10", "PAINT-W" }, page.Column("gInventory", 1));
            // All five boxes are applied together. The % in the part number and description
            // matches any text, so %-10 takes in BOLT-10 and NUT-10.
            page = page.Set("ebPartNumber", "%-10").Set("ebClass", "hardware").Set("ebSubClass", "FASTENER")
                .Set("ebDescription", "hex%").Set("ebStockLocation", "A-01").Press("Search");
            Assert.Equal(new[] { "BOLT-10 A-01", "NUT-10 A-01" }, page.Rows("gInventory").Select(r => r[1] + " " + r[3]));
        }

        [Fact]
        public void FulfillmentSearchListsLinesSuppliedByTheStockAreaByEachCriterion()
        {
            var page = Mm.Screen().Search("MAIN", "Fulfillment");
            Assert.Equal(new[] { "2/1", "2/2", "3/1", "6/1", "6/2" }, Mm.Lines(page, "gFulfillment"));
            // The need-by range leaves out its first day and takes in its last.
            page = page.Set("srNeedByFrom", "2026-12-12").Set("srNeedByTo", "2026-12-20").Press("Search");
            Assert.Equal(new[] { "2/1", "3/1", "6/2" }, Mm.Lines(page, "gFulfillment"));
            page = page.Set("ddbRequestType", "IssueRequest").Set("ddbStatus", "Ready").Press("Search");
            Assert.Equal(new[] { "6/2" }, Mm.Lines(page, "gFulfillment"));
            // Clear empties the stock area as well, so it is typed again before searching for
            // requisition 2.
            page = page.Press("Clear").Set("ebStockArea", "MAIN").Set("ebRequisitionNum", "2").Press("Search");
            Assert.Equal(new[] { "2/1", "2/2" }, Mm.Lines(page, "gFulfillment"));
        }

        [Fact]
        public void ReplenishmentSearchListsLinesRequestedByTheStockArea()
        {
            var page = Mm.Screen().Search("NORTH", "Replenishment");
            Assert.Equal(new[] { "2/2", "3/2", "6/1" }, Mm.Lines(page, "gReplenishment"));
            // PurchaseRequest keeps only 3/2. Setting the type back to All, with status
            // Backordered and an upper need-by bound, leaves 6/1.
            page = page.Set("ddbRequestType3", "PurchaseRequest").Press("Search");
            Assert.Equal(new[] { "3/2" }, Mm.Lines(page, "gReplenishment"));
            page = page.Set("ddbRequestType3", "All").Set("ddbStatus3", "Backordered").Set("srNeedBy3To", "2026-12-31").Press("Search");
            Assert.Equal(new[] { "6/1" }, Mm.Lines(page, "gReplenishment"));
        }

        [Fact]
        public void PickListSearchShowsTypeSourceAndStatusAndFiltersByEachCriterion()
        {
            var page = Mm.Screen().Search("MAIN", "Pick Lists");
            // Row 5 has no type or source, so its string is 5, three spaces, then Picked.
            Assert.Equal(new[] { "2 Work Order 1001 Generated", "3 Activity PM-PUMP Generated", "4 Requisition 3 Generated", "5   Picked" },
                page.Rows("gPickLists").Select(r => r[0] + " " + r[2] + " " + r[3] + " " + r[4]));
            page = page.Set("ebDescription4", "pump%").Set("ebWorkOrder", "1001").Press("Search");
            Assert.Equal(new[] { "2" }, page.Column("gPickLists", 0));
            // Clear wipes the description and work order, and the area is typed again so that the
            // search for requisition 3 finds pick list 4.
            page = page.Press("Clear").Set("ebStockArea", "MAIN").Set("ebRequisition4", "3").Press("Search");
            Assert.Equal(new[] { "4" }, page.Column("gPickLists", 0));
            // Emptying the requisition box leaves the pick list number as the only filter, which
            // finds pick list 5.
            page = page.Set("ebRequisition4", "").Set("ebPickList", "5").Press("Search");
            Assert.Equal(new[] { "5" }, page.Column("gPickLists", 0));
        }

        [Fact]
        public void ClearEmptiesTheActiveTabsCriteriaAndTheStockArea()
        {
            var page = Mm.Screen().Press("Fulfillment").Set("ebStockArea", "MAIN").Set("ebRequisitionNum", "2").Set("srNeedByFrom", "2026-12-01")
                .Set("srNeedByTo", "2026-12-31").Set("ddbRequestType", "TransferRequest").Set("ddbStatus", "Ready").Press("Clear");
            // Clear sets the text and date boxes to empty and both drop-downs back to All.
            Assert.Equal(new[] { "", "", "", "", "All", "All" },
                new[] { "ebStockArea", "ebRequisitionNum", "srNeedByFrom", "srNeedByTo", "ddbRequestType", "ddbStatus" }.Select(page.Value));
            page = page.Press("Inventory").Set("ebPartNumber", "BOLT-10").Set("ebClass", "X").Set("ebSubClass", "X").Set("ebDescription", "X")
                .Set("ebStockLocation", "A-01").Press("Clear");
            Assert.All(new[] { "ebPartNumber", "ebClass", "ebSubClass", "ebDescription", "ebStockLocation" }, id => Assert.Equal("", page.Value(id)));
        }

        [Fact]
        public void GridsOpenThePartCatalogLineItemPickListAndItsSourceAndTheRequisition()
        {
            // Each grid link opens its viewer with a key: part PAINT-W opens catalog 6, and
            // PM-PUMP opens activity 2 rather than the code shown.
            var page = Mm.Screen().Search("MAIN").Press("PAINT-W").Shows("CatalogInfoViewerApplet", "6").Press("Close");
            // Search on Pick Lists runs without typing an area, so the MAIN typed on Inventory is
            // still in the box.
            page = page.Press("Pick Lists").Press("Search").Press("4").Shows("PickListInfoViewerApplet", "4").Press("Close");
            page = page.Press("1001").Shows("WorkOrderInfoviewerApplet", "1001").Press("Close");
            page = page.Press("PM-PUMP").Shows("ActivityInfoviewerApplet", "2").Press("Close");
            // Pick list 3's number comes before pick list 4's source, requisition 3.
            Assert.Equal("3", page.Press("3", 1).Label("lblRequisition"));

            // The click posts row 1 with key 3 to OpenLineItemSingle. Row 1 is 2/2, so the line
            // editor shows NUT-10.
            page = Mm.Screen().Search("MAIN", "Fulfillment").Click("gFulfillment|OpenLineItemSingle|1|3");
            Assert.Equal(new[] { "AddLineItem.aspx", "NUT-10" }, new[] { page.Url.Split('/').Last(), page.Value("ebPartNumber") });
            page = page.Press("Close");
            Assert.Equal("6", page.Press("6").Label("lblRequisition"));
        }

        [Fact]
        public void LookupsFillTheirBoxes()
        {
            // A lookup opens a popup, and Open with a row index copies that row back, so row 2 of
            // the stock areas gives SOUTH.
            var page = Mm.Screen().Click("ebStockArea|OnStockAreaPopup||").Press("Open", 2);
            Assert.Equal("SOUTH", page.Value("ebStockArea"));
            page = page.Set("ebStockArea", "MAIN").Click("ebPartNumber|OpenPartPopup||").Press("Open", 1);
            page = page.Click("ebStockLocation|OnStockLocationPopup||").Shows("ShowAreaLocationsApplet", "MAIN").Press("Open", 1);
            Assert.Equal(new[] { "NUT-10", "A-02" }, new[] { page.Value("ebPartNumber"), page.Value("ebStockLocation") });
            // The area box keeps MAIN after switching to Pick Lists, while the pick list and work
            // order popups fill in 4 and 1002.
            page = page.Press("Pick Lists").Click("ebPickList|OnPickListPopup||").Press("Open", 2);
            page = page.Click("ebWorkOrder|OnPopupWorkOrder||").Press("Open", 1);
            Assert.Equal(new[] { "4", "1002", "MAIN" }, new[] { page.Value("ebPickList"), page.Value("ebWorkOrder"), page.Value("ebStockArea") });
        }
    }
}
