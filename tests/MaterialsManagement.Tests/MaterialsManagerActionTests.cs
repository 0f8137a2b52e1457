/*
 * Exercises the Materials Manager actions through Mm.Screen and a chain of Browser calls, each of
 * which returns the page the next step acts on. Tick takes a grid id and a zero-based row index.
 * Shows checks which screen opened and the start of the text it was opened with.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Jobs 7 to 11: the stock item cart, the actions, new requisitions and pick lists.</summary>
    public class MaterialsManagerActionTests
    {
        [Fact]
        public void CartTakesTickedRowsShowsThemAndKeepsWhatIsLeftAfterRemoving()
        {
            // Rows 0, 2 and 3 of the MAIN search are BOLT-10, PIPE-2 and VALVE-2, so the cart
            // count reads 3.
            var page = Mm.Screen().Search("MAIN").Tick("gInventory", 0).Tick("gInventory", 2).Tick("gInventory", 3).Press("Add to Cart");
            Assert.Equal("3", page.Label("lblCount"));
            page = page.Press("View Cart");
            Assert.Equal(new[] { "BOLT-10", "PIPE-2", "VALVE-2" }, page.Column("gInventory", 2));
            // Ticking row 1 of the cart view and removing it drops PIPE-2 and leaves two rows, but
            // the count reads 2 only after Save.
            page = page.Tick("gInventory", 1).Press("Remove");
            Assert.Equal(new[] { "BOLT-10", "VALVE-2" }, page.Column("gInventory", 2));
            page = page.Press("Save");
            Assert.Equal("2", page.Label("lblCount"));
            // Row 5 is ticked after the cart is saved, and Issue must open with exactly these keys
            // and the MAIN area. Clear Cart afterwards brings the count to 0.
            page = page.Tick("gInventory", 5).Press("Issue").Shows("MaterialsManagerIssueApplet", "[2, 5, 10]; MAIN;").Press("Close");
            Assert.Equal("0", page.Press("Clear Cart").Label("lblCount"));
        }

        [Fact]
        public void ActionsOpenTheTransactionScreenWithTheTickedRowsAndTheStockArea()
        {
            var page = Mm.Screen().Search("MAIN");
            // Each pass ticks row 1 again and closes the opened screen, so every action starts
            // from the same page. The applet name is the label placed between MaterialsManager and
            // Applet.
            foreach (string action in new[] { "Reserve", "Issue", "Receipt", "Transfer", "Assemble", "Adjust", "Disassemble" })
                page = page.Tick("gInventory", 1).Press(action).Shows("MaterialsManager" + action + "Applet", "[3]; MAIN;").Press("Close");
            page = page.Press("PO Receipt").Shows("MaterialsManagerPOReceiptApplet", "MAIN;").Press("Close").Press("Fulfillment").Press("Search");
            // Spaces are dropped from the label to build the applet name, so Direct Shipment
            // expects MaterialsManagerDirectShipmentApplet, and only the start of the row text is
            // matched.
            foreach (string action in new[] { "Reserve", "Issue", "Transfer", "Direct Shipment" })
                page = page.Tick("gFulfillment", 1).Press(action).Shows("MaterialsManager" + action.Replace(" ", "") + "Applet",
                    "rows [gcLineItemKey=3 gcRequisitionNum=2 gcLineItem=2 ").Press("Close");
            page = page.Search("NORTH", "Replenishment").Tick("gReplenishment", 1).Press("Receipt");
            page.Shows("MaterialsManagerReceiptApplet", "rows [gcLineItemKey=5 ");
            Assert.Contains("; NORTH; True;", page.Text);
        }

        [Fact]
        public void LineActionsChangeTheLinesAndTheirRequisitionsThenSearchAgain()
        {
            // Lines read as requisition/line, then the line status, then the requisition status.
            // Approving 2/1 leaves requisition 2 InProgress because 2/2 is still Submitted.
            var page = Mm.Screen().Search("MAIN", "Fulfillment").Tick("gFulfillment", 0).Press("Approve");
            // Row 3 is 6/1, and once it is Ready alongside 6/2 requisition 6 shows Ready too.
            // Backordering 3/1 keeps requisition 3 InProgress.
            page = page.Tick("gFulfillment", 2).Press("Confirm Backorder").Tick("gFulfillment", 3).Press("Confirm Ready");
            Assert.Equal(new[] { "2/1 Approved InProgress", "2/2 Submitted InProgress", "3/1 Backordered InProgress", "6/1 Ready Ready", "6/2 Ready Ready" },
                Mm.Lines(page, "gFulfillment", true));
            // Row 0 of NORTH's replenishment grid is 2/2, so with 2/1 approved above, requisition
            // 2 becomes Approved. Cancelling row 2 (6/1) takes it off the list.
            page = page.Search("NORTH", "Replenishment").Tick("gReplenishment", 0).Press("Approve").Tick("gReplenishment", 2).Press("Cancel");
            Assert.Equal(new[] { "2/2 Approved Approved", "3/2 Approved InProgress" }, Mm.Lines(page, "gReplenishment", true));
        }

        [Fact]
        public void RequisitionFromCartAndRowsNeedsAnItemTypeOnEachLineThenSavesAndOpens()
        {
            // One line comes from the cart (BOLT-10) and one from the ticked row (NUT-10),
            // numbered 1 and 2. Save is refused until each line has an item type.
            var page = Mm.Screen().Search("MAIN").Tick("gInventory", 0).Press("Add to Cart").Tick("gInventory", 1).Press("Requisition");
            Assert.Equal(new[] { "1 BOLT-10", "2 NUT-10" }, page.Rows("gRequisition").Select(r => r[1] + " " + r[4]));
            Assert.Contains("Each line item needs an item type", page.Press("Save").Text);
            for (int line = 0; line < 2; line++)
            {
                page = page.Press("Open", line);
                Assert.Equal(new[] { "TransferRequest", "PurchaseRequest" }, page.Options("ddbRequestType"));
                page = page.Set("ebQuantity", "5").Set("ebSupplierSA", "NORTH").Press("Save");
            }
            Assert.Equal(new[] { "CatalogedPart NORTH", "CatalogedPart NORTH" }, page.Rows("gRequisition").Select(r => r[3] + " " + r[7]));
            // Each lookup is followed by choosing a popup row: row 1 gives work order 1002, row 0
            // gives group project 501 and row 1 gives service request 7002.
            page = page.Click("ebWorkOrderNum|OnWorkOrderPopup||").Press("Open", 1).Click("ebGroupProjectNum|OnPopupGroupProject||").Press("Open", 0)
                .Click("ebServiceRequest|OnPopupServiceRequest||").Press("Open", 1);
            Assert.Equal(new[] { "1002", "501", "7002" }, new[] { "ebWorkOrderNum", "ebGroupProjectNum", "ebServiceRequest" }.Select(page.Value));
            page = page.Press("Save");
            Assert.Equal("8", page.Label("lblRequisition"));
            Assert.Equal("8", page.Press("Open").Label("lblRequisition"));
            page = page.Press("Close");
            page = page.Open("LookupRequisitionApplet").Set("ebWorkOrderNum", "1002").Set("ebGroupProjectNumber", "501").Set("ebServiceRequest", "7002")
                .Set("ebStockArea", "MAIN").Press("Search");
            Assert.Equal(new[] { "8" }, page.Column("gResults", 1));
        }

        [Fact]
        public void PickListFromTickedLinesSavesItsItemsShowsItsNumberAndClosingSearchesAgain()
        {
            // Status is set to Approved after the rows 2/1 and 3/1 are ticked and without a new
            // search, and that value stays in the box for the search made on closing.
            var page = Mm.Screen().Search("MAIN", "Fulfillment").Tick("gFulfillment", 0).Tick("gFulfillment", 2).Set("ddbStatus", "Approved").Press("Create Pick List");
            Assert.Equal(new[] { "2 1 BOLT-10", "3 1 PIPE-2" }, page.Rows("gPickList").Select(r => r[0] + " " + r[1] + " " + r[2]));
            // What the cell's change posts: the edited pick quantity and the row edit rule.
            page = page.Post(page.Url, "gPickList%24c%240%24gcPickQty=7&__do=gPickList%7COnRowEdit%7C0%7C").Set("ebDescription", "Pump bolts").Press("Create");
            Assert.Equal("7", page.Label("lblPickListID"));
            page = page.Press("Open").Shows("PickListInfoViewerApplet", "7");
            Assert.Equal(new[] { "Pump bolts", "2", "StockInformation 2, QuantityNeeded 7, RequisitionLineItem 2", "StockInformation 4, QuantityNeeded 0, RequisitionLineItem 4" },
                page.Rows("gRows").Where(r => r[0] == "Description" || r[0] == "CreatedBy" || r[0] == "Item").Select(r => r[1]));
            // Closing the viewer and then the pick list returns to Fulfillment and searches again
            // with status still Approved, so only 3/1 is listed.
            page = page.Press("Close").Press("Close");
            Assert.Equal(new[] { "3/1" }, Mm.Lines(page, "gFulfillment"));
        }
    }
}
