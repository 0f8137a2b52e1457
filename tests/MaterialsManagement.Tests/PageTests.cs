/*
 * Checks that the approval level page sorts its levels by request type and, within a type, from
 * the highest level down.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    public class ApprovalLevelPageTests
    {
        [Fact]
        public void ApprovalLevelsAreListedByTypeThenAmountFromHighest()
        {
            var page = Site.SignIn("alice").Open("ManageRequisitionApprovalTypeApplet");
            // Each row gives its request type in column 0 and its level name in column 1.
            var levels = page.Rows("gApprovalLevels").Select(r => r[0] + " " + r[1]).ToArray();
            Assert.Equal(new[] { "IssueRequest Issue 2", "IssueRequest Issue 1", "PurchaseRequest Purchase 2",
                "PurchaseRequest Purchase 1", "TransferRequest Transfer 1" }, levels);
        }
    }
}
