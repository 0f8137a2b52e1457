/*
 * Drives a whole requisition through the browser as one user. It fills the header by lookups, then
 * adds and edits two line items. It checks that an unknown requesting stock area stops the save,
 * then saves and reopens the requisition in the viewer.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Job 14: Create Requisition (CreateRequisitionApplet) and its finish page.</summary>
    public class CreateRequisitionTests
    {
        [Fact]
        public void CreatesARequisitionFromLookupsAndEditedLinesAndOpensIt()
        {
            // Each lookup is a Click on "field|rule||" that opens a chooser, then
            // "gRows|Choose|row|key" to pick a row. The contact chooser is first closed without a
            // pick, then opened again.
            var page = Site.SignIn("alice").Open("CreateRequisitionApplet")
                .Click("ebRequestingSA|OnStockAreaPopup||").Click("gRows|Choose|2|4")
                .Click("ebContact|ContactPopup||").Press("Close").Click("ebContact|ContactPopup||").Click("gRows|Choose|1|3")
                .Click("ebWorkOrder|OnPopupWorkOrder||").Click("gRows|Choose|0|1001")
                .Click("ebGroupProject|OnPopupGroupProject||").Click("gRows|Choose|1|502")
                .Click("ebServiceRequest|OnPopupServiceRequest||").Click("gRows|Choose|0|7001");
            Assert.Equal(new[] { "SOUTH", "Brown, Bob", "1001", "502", "7001" },
                new[] { "ebRequestingSA", "ebContact", "ebWorkOrder", "ebGroupProject", "ebServiceRequest" }.Select(page.Value));
            foreach (string part in new[] { "BOLT-10", "NUT-10" })
                page = page.Press("Add Line Item").Set("ebPartNumber", part).Set("ebQuantity", "5").Set("ebSupplierSA", "MAIN").Press("Save");
            // The second line (NUT-10) is opened and its quantity changed from 5 to 8.
            page = page.Press("Open", 1).Set("ebQuantity", "8").Press("Save");
            // In this grid, column 3 holds the part and column 5 the quantity.
            Assert.Equal(new[] { "BOLT-10 5", "NUT-10 8" }, page.Rows("gLineItems").Select(r => r[3] + " " + r[5]));

            page = page.Set("ebRequestingSA", "NOWHERE").Press("Save");
            Assert.StartsWith("The requesting stock area NOWHERE is not on file", page.MessageAt("ebRequestingSA"));
            page = page.Set("ebRequestingSA", "SOUTH").Press("Save");
            // After the area is corrected, the save succeeds and lblRequisition shows the new
            // requisition's number.
            Assert.Equal("8", page.Label("lblRequisition"));

            page = page.Press("Open");
            Assert.Equal(new[] { "8", "Pending", "SOUTH", "502" },
                new[] { page.Label("lblRequisition"), page.Value("ebStatus"), page.Value("ebStockArea"), page.Value("ebGroupProject") });
            // The viewer's grid lays columns out differently: line number in column 1, part in
            // column 4, quantity in column 6.
            Assert.Equal(new[] { "1 BOLT-10 5", "2 NUT-10 8" }, page.Press("Line Items").Rows("gLineItems").Select(r => r[1] + " " + r[4] + " " + r[6]));
        }
    }
}
