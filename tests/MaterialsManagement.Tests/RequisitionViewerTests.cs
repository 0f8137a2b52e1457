/*
 * Tests the requisition viewer through Pages.Viewer, which signs in a user and opens a requisition
 * by number, and page.Viewer, which is called on an open page to go to another requisition. Header
 * values are read from labels and boxes, and lines from gLineItems by the Line, Quantity and
 * Status column indexes. Next, Previous and Status History move between requisitions and pages.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Jobs 18 to 23: the requisition viewer (RequisitionInfoviewerApplet), its tabs and
    /// its status history page.</summary>
    public class RequisitionViewerTests
    {
        /// <summary>
        /// These are column indexes into gLineItems rows. Column 4, the part number, is used as a
        /// literal.
        /// </summary>
        const int Line = 1, Quantity = 6, Status = 8;

        [Fact]
        public void ShowsARequisitionByNumberWithItsTabsAndPagesToTheNextAndPrevious()
        {
            var page = Pages.Viewer("alice", 2);
            Assert.Equal(new[] { "2", "Submitted", "NORTH", "2026-12-20" },
                new[] { page.Label("lblRequisition"), page.Value("ebStatus"), page.Value("ebStockArea"), page.Label("lblNeedDate") });
            Assert.Equal("1001", page.Value("ebWorkOrder"));
            Assert.Equal("Deliver to the pump house.", page.Press("Instructions").Value("ebInstructions"));
            page = page.Press("Line Items");
            Assert.Equal(new[] { "BOLT-10", "NUT-10" }, page.Column("gLineItems", 4));
            // Next goes from requisition 2 to requisition 3, and Previous goes back to 2.
            page = page.Press("Next");
            Assert.Equal(new[] { "3", "Approved", "2026-12-15" }, new[] { page.Label("lblRequisition"), page.Value("ebStatus"), page.Label("lblNeedDate") });
            Assert.Equal(new[] { "PIPE-2", "VALVE-2" }, page.Column("gLineItems", 4));
            Assert.Equal("2", page.Press("Previous").Label("lblRequisition"));
        }

        [Fact]
        public void SavesTheEditedHeaderAndShowsAnUnknownStockAreaAtItsBox()
        {
            // The unknown area is reported beside its box and nothing is saved, so Record updated.
            // is absent.
            var page = Pages.Viewer("alice", 4).Set("ebStockArea", "NOWHERE").Set("ebWorkOrder", "1002").Press("Save");
            Assert.StartsWith("The requesting stock area NOWHERE is not on file", page.MessageAt("ebStockArea"));
            Assert.DoesNotContain("Record updated.", page.Text);
            page = page.Set("ebStockArea", "MAIN").Press("Save");
            Assert.Contains("Record updated.", page.Text);
            // Previous then Next reloads requisition 4, so the MAIN area and work order 1002 must
            // come from the saved record.
            page = page.Press("Previous").Press("Next");
            Assert.Equal(new[] { "4", "MAIN", "1002" }, new[] { page.Label("lblRequisition"), page.Value("ebStockArea"), page.Value("ebWorkOrder") });
        }

        [Fact]
        public void SubmitApproveRejectAndCancelChangeTheLinesAndTheStatus()
        {
            // Approving from the Line Items tab moves requisition 2 and both its lines to
            // Approved.
            var page = Pages.Viewer("alice", 2).Press("Line Items").Press("Approve");
            Assert.Equal("Approved", page.Value("ebStatus"));
            Assert.Equal(new[] { "Approved", "Approved" }, page.Column("gLineItems", Status));

            page = page.Viewer(5).Press("Line Items").Press("Reject");
            Assert.Equal(new[] { "Rejected", "Rejected" }, page.Column("gLineItems", Status));
            Assert.Equal("Rejected", page.Value("ebStatus"));

            // A line worth less than the lowest issue level needs no approval.
            page = page.Viewer(4).Press("Line Items").Press("Submit");
            Assert.Equal(new[] { "Approved", "Approved" }, new[] { page.Value("ebStatus"), page.Column("gLineItems", Status)[0] });
            // Cancel on the now Approved requisition 4 sets it and its first line to Cancelled.
            page = page.Press("Cancel");
            Assert.Equal(new[] { "Cancelled", "Cancelled" }, new[] { page.Value("ebStatus"), page.Column("gLineItems", Status)[0] });
        }

        [Fact]
        public void RefusedChangesSayWhyAndLeaveTheStatus()
        {
            // Requisition 3 is already Approved, so approval is refused for every line and the
            // status stays as it was.
            var page = Pages.Viewer("alice", 3).Press("Approve");
            Assert.Contains("No line of requisition 3 can be approved.", page.Text);
            Assert.Equal("Approved", page.Value("ebStatus"));
            page = page.Viewer(7).Press("Cancel");
            Assert.Contains("No line of requisition 7 can be cancelled.", page.Text);
            page = page.Viewer(4).Press("Line Items").Press("Open").Press("Reject");
            Assert.Contains("Line 1 is Pending and cannot be rejected.", page.Text);
            Assert.Equal("Pending", page.Value("ebStatus"));
        }

        [Fact]
        public void AddsAndOpensLinesAndRefreshesTheList()
        {
            var page = Pages.Viewer("alice", 5).Press("Line Items").Press("Add Line Item")
                .Set("ebPartNumber", "NUT-10").Set("ebQuantity", "4").Set("ebSupplierSA", "NORTH").Press("Save");
            Assert.Equal(new[] { "1", "2", "3" }, page.Column("gLineItems", Line));
            Assert.Equal(new[] { "NUT-10", "4", "Pending" }, new[] { page.Rows("gLineItems")[2][4], page.Rows("gLineItems")[2][Quantity], page.Rows("gLineItems")[2][Status] });
            Assert.Equal("InProgress", page.Value("ebStatus"));
            // Open with no index opens the first line, BOLT-10 with quantity 200. Close returns to
            // the refreshed list of three lines.
            page = page.Press("Open");
            Assert.Equal(new[] { "BOLT-10", "200", "Submitted" }, new[] { page.Value("ebPartNumber"), page.Value("ebQuantity"), page.Value("ebStatus") });
            Assert.Equal(new[] { "1", "2", "3" }, page.Press("Close").Column("gLineItems", Line));

            // The second user has no request type, so both adding and opening a line are refused.
            // OK dismisses the message, and the page stays on the viewer.
            page = Pages.Viewer("carol", 4).Press("Line Items");
            const string none = "You have no access to any request type";
            Assert.Contains(none, page.Press("Add Line Item").Text);
            page = page.Press("OK").Press("Open");
            Assert.Contains(none, page.Text);
            Assert.EndsWith("RequisitionInfoviewer.aspx", page.Url);
        }

        [Fact]
        public void NewLinesTakeTheNumberAboveTheHighestSaved()
        {
            var page = Pages.Viewer("dan", 4).Press("Line Items");
            foreach (string part in new[] { "BOLT-10", "VALVE-2" })
                page = page.Press("Add Line Item").Set("ebPartNumber", part).Set("ebQuantity", "1").Set("ebSupplierSA", "MAIN").Press("Save");
            Assert.Equal(new[] { "1 GLOVE-L", "2 BOLT-10", "3 VALVE-2" }, page.Rows("gLineItems").Select(r => r[Line] + " " + r[4]));
        }

        [Fact]
        public void ShowsTheStatusHistoryNewestFirstAndClosesIt()
        {
            // After Reject the history lists the newest statuses first: two Rejected rows, then
            // Submitted, then Pending. Column 3 of the newest row reads E100.
            var page = Pages.Viewer("alice", 2).Press("Reject").Press("Status History");
            Assert.EndsWith("RequisitionHistory.aspx", page.Url);
            Assert.Equal(new[] { "Rejected", "Rejected", "Submitted", "Submitted", "Pending", "Pending" }, page.Column("gHistory", 2));
            Assert.Equal("E100", page.Rows("gHistory")[0][3]);
            page = page.Press("Close");
            Assert.EndsWith("RequisitionInfoviewer.aspx", page.Url);
            Assert.Equal("Rejected", page.Value("ebStatus"));
        }

        [Fact]
        public void WorkOrderGroupProjectAndServiceRequestLookupsFillTheirBoxes()
        {
            // Each Choose click fills the box whose popup was opened: work order 1002, group
            // project 502 and service request 7001.
            var page = Pages.Viewer("alice", 3).Click("ebWorkOrder|OnPopupWorkOrder||").Click("gRows|Choose|1|1002")
                .Click("ebGroupProject|OnPopupGroupProject||").Click("gRows|Choose|1|502")
                .Click("ebServiceRequest|OnPopupServiceRequest||").Click("gRows|Choose|0|7001");
            Assert.Equal(new[] { "1002", "502", "7001" }, new[] { page.Value("ebWorkOrder"), page.Value("ebGroupProject"), page.Value("ebServiceRequest") });
            // Save then Next and Previous reloads requisition 3, so the three values must have
            // been stored.
            page = page.Press("Save").Press("Next").Press("Previous");
            Assert.Equal(new[] { "1002", "502", "7001" }, new[] { page.Value("ebWorkOrder"), page.Value("ebGroupProject"), page.Value("ebServiceRequest") });
        }
    }
}
