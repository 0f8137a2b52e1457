/*
 * Tests the line item editor through the browser, each test on a newly started site. They cover
 * filling a line by lookups and handing it back to the requisition, the save checks, which request
 * types each user may pick, and the status actions. They also check which fields a line's status
 * and the user's access lock. The last test calls the unit conversion on the applet directly and
 * then through the page.
 */
using System.IO;
using System.Linq;
using Welririx.Core.Data;
using Welririx.Inventory.MaterialsManagement;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Jobs 15 to 17: the line item editor (LineItemApplet with AddLineItem.aspx and its
    /// Issue, Transfer and Purchase parts).</summary>
    public class LineItemEditorTests
    {
        /// <summary>
        /// Starts a fresh site for the user and sets the requesting stock area to MAIN before
        /// adding a line, which the PIPE-2 check below depends on.
        /// </summary>
        static Browser NewLine(string user) =>
            Site.SignIn(user).Open("CreateRequisitionApplet").Set("ebRequestingSA", "MAIN").Press("Add Line Item");

        [Fact]
        public void EditsALineWithItsLookupsAndHandsItBackToTheCaller()
        {
            // The UpdatePartInfo action fills the description and both unit labels from the typed
            // part number.
            var page = NewLine("alice").Set("ebPartNumber", "BOLT-10").Click("ebPartNumber|UpdatePartInfo||");
            Assert.Equal("Hex bolt 10 mm", page.Value("ebDescription"));
            Assert.Equal(new[] { "EA", "EA" }, new[] { page.Label("ebUOM1"), page.Label("ebUOM3") });

            // The purchase fields need both the new value and the OnChangeRequestType post, which
            // re-renders the page for the new type.
            page = page.Set("ddbRequestType", "PurchaseRequest").Click("ddbRequestType|OnChangeRequestType||");
            Assert.Contains("Purchase request", page.Text);
            // Each chooser pick gives a row index and a key; vendor row 1 with key 3 is BOLTW,
            // whose catalog part BW-B10 is then chosen.
            page = page.Click("ebVendor|OnVendorPopup||").Click("gRows|Choose|1|3")
                .Click("ebVendorPart|OnVendorCatalogPopup||").Click("gRows|Choose|0|4")
                .Click("ebVendorSite|OnVendorSitePopup||").Click("gRows|Choose|4|6")
                .Click("ebManufacturer|OnManufacturerPopup||").Click("gRows|Choose|1|3")
                .Click("ebSupplierSA|OnStockAreaPopup||").Click("gRows|Choose|1|3")
                .Click("ebPartNumber|OnPartPopup||").Click("gRows|Choose|1|3");
            Assert.Equal(new[] { "BOLTW", "BW-B10", "Bolt World, sales desk", "ValveCo", "NORTH", "NUT-10", "Hex nut 10 mm" },
                new[] { "ebVendor", "ebVendorPart", "ebVendorSite", "ebManufacturer", "ebSupplierSA", "ebPartNumber", "ebDescription" }.Select(page.Value));

            page = page.Set("ebQuantity", "6").Press("Save");
            Assert.EndsWith("CreateRequisition.aspx", page.Url);
            // Skip(1) leaves out the first cell of the single line handed back to the requisition.
            Assert.Equal(new[] { "PurchaseRequest", "CatalogedPart", "NUT-10", "Hex nut 10 mm", "6", "", "NORTH" }, page.Rows("gLineItems").Single().Skip(1));
        }

        [Fact]
        public void SaveChecksThePartTheStockAreaAndTheVendorPart()
        {
            // An empty save reports both required fields together.
            var page = NewLine("alice").Press("Save");
            Assert.Equal(new[] { "A part number is required.", "A supplier stock area is required." }, new[] { page.MessageAt("ebPartNumber"), page.MessageAt("ebSupplierSA") });
            // Each check writes only to its own field, and a field that passes shows an empty
            // message.
            page = page.Set("ebPartNumber", "NOPART").Set("ebSupplierSA", "MAIN").Press("Save");
            Assert.Equal(new[] { "This part number is not on file.", "" }, new[] { page.MessageAt("ebPartNumber"), page.MessageAt("ebSupplierSA") });
            page = page.Set("ebPartNumber", "BOLT-10").Set("ebSupplierSA", "NOWHERE").Press("Save");
            Assert.Equal(new[] { "", "This stock area is not on file." }, new[] { page.MessageAt("ebPartNumber"), page.MessageAt("ebSupplierSA") });

            // BW-B10 belongs to BOLTW (see the lookups above), so it is refused for ACME.
            page = page.Set("ddbRequestType", "PurchaseRequest").Click("ddbRequestType|OnChangeRequestType||")
                .Set("ebVendor", "ACME").Set("ebVendorPart", "BW-B10").Press("Save");
            Assert.Equal("This vendor part is not on file for the vendor.", page.MessageAt("ebVendorPart"));
            // Pipe is kept in the requesting stock area (MAIN) but may not be ordered there.
            page = page.Set("ebVendorPart", "").Set("ebPartNumber", "PIPE-2").Press("Save");
            Assert.Equal("This part cannot be ordered for the stock area.", page.MessageAt("ddbRequestType"));
            Assert.EndsWith("AddLineItem.aspx", page.Url);
        }

        [Fact]
        public void RequestTypesAreLimitedByAccess()
        {
            // Alice may pick all three types and Bob only issues. Carol gets an empty list,
            // whether the drop-down is empty or missing.
            Assert.Equal(new[] { "IssueRequest", "TransferRequest", "PurchaseRequest" }, NewLine("alice").Options("ddbRequestType"));
            Assert.Equal(new[] { "IssueRequest" }, NewLine("bob").Options("ddbRequestType"));
            Assert.Empty(NewLine("carol").Options("ddbRequestType"));
        }

        [Fact]
        public void SubmitApproveRejectAndCancelALineFromTheEditor()
        {
            // As Alice, Submit on requisition 4's first line moves it straight to Approved, and
            // Cancel then gives Cancelled, which the grid shows in column 8.
            var page = Pages.Viewer("alice", 4).Press("Line Items").Press("Open").Press("Submit");
            Assert.Equal("Approved", page.Value("ebStatus"));
            Assert.Equal("Cancelled", page.Press("Cancel").Value("ebStatus"));
            Assert.Equal("Cancelled", page.Press("Close").Rows("gLineItems")[0][8]);

            // On requisition 2, the first line is approved and the second rejected, and the grid
            // lists both statuses in order.
            page = page.Viewer(2).Press("Line Items").Press("Open");
            Assert.Equal("Approved", page.Press("Approve").Value("ebStatus"));
            page = page.Press("Close").Press("Open", 1);
            Assert.Equal("Rejected", page.Press("Reject").Value("ebStatus"));
            Assert.Equal(new[] { "Approved", "Rejected" }, page.Press("Close").Column("gLineItems", 8));
        }

        /// <summary>
        /// LockedFields joins names in this order, so the expected strings below follow it.
        /// </summary>
        static readonly string[] Fields = { "ebQuantity", "ebPartNumber", "ebNeedDate", "ebDescription", "ebEstimateUnitPrice", "ebSupplierSA", "ddbRequestType", "ddbItemType" };

        static string LockedFields(Browser page) => string.Join(" ", Fields.Where(page.Locked));

        [Fact]
        public void AnOpenedLineIsLockedByItsStatusAndTheUsersAccess()
        {
            // Pending locks the entry fields; a type is never changed once the line exists.
            var page = Pages.Viewer("dan", 4).Press("Line Items").Press("Open");
            // Pending locks every listed field except ebSupplierSA.
            Assert.Equal("ebQuantity ebPartNumber ebNeedDate ebDescription ebEstimateUnitPrice ddbRequestType ddbItemType", LockedFields(page));
            Assert.True(page.HasButton("Submit"));
            // The second line of requisition 6 is Ready, where only the two type drop-downs stay
            // locked.
            page = page.Viewer(6).Press("Line Items").Press("Open", 1);
            Assert.Equal("Ready", page.Value("ebStatus"));
            Assert.Equal("ddbRequestType ddbItemType", LockedFields(page));
            // Without the line edit access everything is locked.
            page = Pages.Viewer("bob", 6).Press("Line Items").Press("Open", 1);
            Assert.Equal(string.Join(" ", Fields), LockedFields(page));
            // A new line is open, with no status actions.
            page = page.Press("Close").Press("Add Line Item");
            Assert.Equal("", LockedFields(page));
            Assert.False(page.HasButton("Submit"));
        }

        [Fact]
        public void ConvertsUnitsForThePartAndSupplierStockArea()
        {
            // A public call with out values, which no page shows: called on the applet itself.
            Database.Open(Path.Combine(Site.Root, "..", "stubs", "data", "sample.xml"));
            // The site runs in its own application domain, so the applet built here reads the
            // sample file opened above in the test's own process. The line component is added
            // under id "LineItem" so its part and supplier area can be set before the call.
            string Convert(string part, string area, bool toStock)
            {
                var applet = new LineItemApplet();
                applet.CompList.Add("Welririx.Inventory.MaterialsManagement.LineItemSingle", "LineItem");
                var line = (ILineItemSingle)applet.CompList.GetByID("LineItem");
                line.Part.PartNumber = part;
                line.SupplierStockArea.StockArea = area;
                Assert.True(applet.GetUnitOfMeasureConversion(toStock, out string unit, out double multiplier).IsSuccess);
                // Invariant culture keeps "0.01" independent of the machine's decimal separator.
                return unit + " " + multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // BOLT-10 at MAIN gives EA with 100 one way and BOX with 0.01 the other; GLOVE-L with
            // no area gives BOX 12.
            Assert.Equal("EA 100", Convert("BOLT-10", "MAIN", true));
            Assert.Equal("BOX 0.01", Convert("BOLT-10", "MAIN", false));
            Assert.Equal("BOX 12", Convert("GLOVE-L", "", false));
            // After the call to issue units, a quantity of 3 boxes of 100 is saved as 300 in stock units.
            var page = NewLine("alice").Set("ebPartNumber", "BOLT-10").Set("ebSupplierSA", "MAIN").Click("ebQuantity|GetUnitOfMeasureConversion||false");
            Assert.Equal("300", page.Set("ebQuantity", "3").Press("Save").Rows("gLineItems").Single()[5]);
        }
    }
}
