/*
 * Checks the edge paths behind the Materials Manager jobs, each test building its page through the
 * Mm steps. Two users are compared: the default one, and one whose access leaves out some labels
 * and every request type.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>The branches the Materials Manager jobs rest on: access, the cart, the stock area
    /// prompt, the "All" status groups, refused line actions and request types.</summary>
    public class MaterialsManagerBranchTests
    {
        [Fact]
        public void ActionLabelsFollowTheUsersAccessIds()
        {
            // Each tab is pressed on the same inventory page, which is not reassigned, so both
            // presses start from Inventory.
            var page = Mm.Screen("carol");
            Assert.Equal(new[] { "Reserve", "Issue" }, Mm.Labels(page));
            Assert.Equal(new[] { "Reserve", "Issue" }, Mm.Labels(page.Press("Fulfillment")));
            Assert.Empty(Mm.Labels(page.Press("Replenishment")));
        }

        [Fact]
        public void CartHoldsEachStockItemOnceAndSavingItEmptyClearsIt()
        {
            // Row 1 is ticked in both rounds, yet the cart holds BOLT-10, NUT-10 and PIPE-2 once
            // each, giving 3.
            var page = Mm.Screen().Search("MAIN").Tick("gInventory", 0).Tick("gInventory", 1).Press("Add to Cart");
            page = page.Tick("gInventory", 1).Tick("gInventory", 2).Press("Add to Cart");
            Assert.Equal("3", page.Label("lblCount"));
            // All three cart rows are removed before Save.
            page = page.Press("View Cart").Tick("gInventory", 0).Tick("gInventory", 1).Tick("gInventory", 2).Press("Remove").Press("Save");
            Assert.Equal("0", page.Label("lblCount"));
            // An empty cart has nothing to show, and nothing to act on without ticked rows.
            Assert.EndsWith("MaterialsManagerInfoviewer.aspx", page.Press("View Cart").Press("Reserve").Url);
        }

        [Fact]
        public void AnotherStockAreaWithItemsInTheCartAsksFirst()
        {
            // Searching for main in lower case after adding from MAIN raises no prompt, so the
            // area comparison ignores case.
            var page = Mm.Screen().Search("MAIN").Tick("gInventory", 0).Press("Add to Cart").Search("main");
            Assert.DoesNotContain("There are items in your cart", page.Text);
            page = page.Search("NORTH");
            Assert.Contains("There are items in your cart for another stock area.", page.Text);
            // No keeps the typed area, the one cart item and MAIN's six rows. Yes switches to
            // NORTH's two rows and empties the cart.
            page = page.Press("No");
            Assert.Equal(new[] { "main", "1", "6" }, new[] { page.Value("ebStockArea"), page.Label("lblCount"), page.Rows("gInventory").Count.ToString() });
            page = page.Search("NORTH").Press("Yes");
            Assert.Equal(new[] { "NORTH", "0", "2" }, new[] { page.Value("ebStockArea"), page.Label("lblCount"), page.Rows("gInventory").Count.ToString() });
        }

        [Fact]
        public void RejectedLinesLeaveFulfillmentsAllButStayInReplenishmentsAll()
        {
            // Rejecting row 0 (2/2) keeps it in NORTH's All list as Rejected, while MAIN's All
            // fulfillment list drops it, going from five lines to four.
            var page = Mm.Screen().Search("NORTH", "Replenishment").Tick("gReplenishment", 0).Press("Reject");
            Assert.Equal(new[] { "2/2 Rejected InProgress", "3/2 Approved Approved", "6/1 Backordered InProgress" }, Mm.Lines(page, "gReplenishment", true));
            Assert.Equal(new[] { "2/1", "3/1", "6/1", "6/2" }, Mm.Lines(page.Search("MAIN", "Fulfillment"), "gFulfillment"));
        }

        [Fact]
        public void LineActionTheStatusRefusesSaysWhyAndTheOtherLinesStillChange()
        {
            // Rows 0 and 2 are 2/1 and 3/1. The already Approved 3/1 is refused with its line
            // number, while 2/1 is still approved.
            var page = Mm.Screen().Search("MAIN", "Fulfillment").Tick("gFulfillment", 0).Tick("gFulfillment", 2).Press("Approve");
            Assert.Contains("Line 1 is Approved and cannot be approved.", page.Text);
            Assert.Equal(new[] { "2/1 Approved InProgress", "2/2 Submitted InProgress", "3/1 Approved Approved" }, Mm.Lines(page, "gFulfillment", true).Take(3));
        }

        [Fact]
        public void RequisitionFromFulfillmentRowsOffersOnlyTheRequestTypeAskedFor()
        {
            var page = Mm.Screen().Search("MAIN", "Fulfillment").Tick("gFulfillment", 0).Press("Create Purchase Request");
            Assert.Equal(new[] { "1 Undefined BOLT-10" }, page.Rows("gRequisition").Select(r => r[1] + " " + r[3] + " " + r[4]));
            Assert.Equal(new[] { "PurchaseRequest" }, page.Press("Open").Options("ddbRequestType"));
            page = page.Press("Close").Press("Close").Tick("gFulfillment", 1).Press("Create Transfer Request");
            Assert.Equal(new[] { "TransferRequest" }, page.Press("Open").Options("ddbRequestType"));
        }

        [Fact]
        public void UserWithoutARequestTypeCannotEditTheNewRequisitionsLines()
        {
            // carol has no Requisition label; the post is the one that label makes.
            var page = Mm.Screen("carol").Search("MAIN").Tick("gInventory", 0).Click("gbInventoryLBL250|OnRequisitionAction||").Press("Open");
            Assert.Contains("You have no access to any request type", page.Text);
            Assert.EndsWith("/Requisition.aspx", page.Url);
        }
    }
}
