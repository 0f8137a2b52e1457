/*
 * Tests the requisition search screen. Each test signs in afresh through Search and reads
 * requisition numbers from column 1 of gResults with Keys. Lookups post a box's popup handler and
 * then a Choose click on a popup row.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Job 24: requisition search (LookupRequisitionApplet with LookupRequisition.ascx).</summary>
    public class RequisitionSearchTests
    {
        static Browser Search() => Site.SignIn("alice").Open("LookupRequisitionApplet");

        static string[] Keys(Browser page) => page.Rows("gResults").Select(r => r[1]).ToArray();

        [Fact]
        public void SearchesByCreatedDateAndTheFilledCriteria()
        {
            // Lower-case north still finds NORTH's requisitions, together with the created-from
            // bound.
            var page = Search().Set("srCreatedFrom", "2026-12-02").Set("ebStockArea", "north").Press("Search");
            Assert.Equal(new[] { "3", "6" }, Keys(page));
        }

        [Fact]
        public void DateRangeBoundsAreInclusive()
        {
            // Requisitions needed on either bound day are kept, giving 3 and 5.
            var page = Search().Set("srNeedFrom", "2026-12-15").Set("srNeedTo", "2026-12-18").Press("Search");
            Assert.Equal(new[] { "3", "5" }, Keys(page));
            // A created date without a time takes in the whole day (requisition 3 was added at 10:30).
            page = Search().Set("srCreatedTo", "2026-12-02").Press("Search");
            Assert.Equal(new[] { "2", "3" }, Keys(page));
        }

        [Fact]
        public void LookupFillsTheBoxThatOpenedItAndKeepsTheOtherFields()
        {
            // The created-from date typed before the popup survives choosing SOUTH, and the two
            // criteria together find only requisition 4.
            var page = Search().Set("srCreatedFrom", "2026-12-01").Click("ebStockArea|OnStockAreaPopup||");
            Assert.Contains("StockAreaPopupApplet", page.Text);
            page = page.Click("gRows|Choose|2|4");
            Assert.Equal("SOUTH", page.Value("ebStockArea"));
            Assert.Equal("2026-12-01", page.Value("srCreatedFrom"));
            Assert.Equal(new[] { "4" }, Keys(page.Press("Search")));
        }

        [Fact]
        public void GroupProjectWorkOrderAndServiceRequestLookupsFillTheirBoxes()
        {
            // Each Choose click fills only the box whose popup it answers, so the three boxes keep
            // their values through the later lookups.
            var page = Search().Click("ebGroupProjectNumber|OnPopupGroupProject||").Click("gRows|Choose|0|501");
            page = page.Click("ebWorkOrderNum|OnWorkOrderPopup||").Click("gRows|Choose|1|1002");
            page = page.Click("ebServiceRequest|OnPopupServiceRequest||").Click("gRows|Choose|0|7001");
            Assert.Equal("501", page.Value("ebGroupProjectNumber"));
            Assert.Equal("1002", page.Value("ebWorkOrderNum"));
            Assert.Equal("7001", page.Value("ebServiceRequest"));
        }

        [Fact]
        public void ClosingALookupLeavesTheBoxAsItWas()
        {
            // Close leaves the popup without a choice, so the MAIN typed earlier stays.
            var page = Search().Set("ebStockArea", "MAIN").Click("ebStockArea|OnStockAreaPopup||").Press("Close");
            Assert.Equal("MAIN", page.Value("ebStockArea"));
        }
    }
}
