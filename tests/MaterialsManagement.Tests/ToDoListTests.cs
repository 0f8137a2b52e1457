/*
 * Drives the approval to-do lists through the site, signing in as each user and reading the gToDo
 * grid by column index. Rows are compared as requisition/line pairs with the level or status
 * column added where needed. The approve and reject tests change the data, then check both the
 * lists and the requisition viewer.
 */
using System.Linq;
using Xunit;

namespace MaterialsManagement.Tests
{
    /// <summary>Jobs 26 to 28: the approval to-do lists shown by the platform's to-do host.</summary>
    public class ToDoListTests
    {
        /// <summary>
        /// Columns 1 and 2 hold the requisition key and line number, giving pairs such as "2/1".
        /// </summary>
        static string[] Lines(Browser page) => page.Rows("gToDo").Select(r => r[1] + "/" + r[2]).ToArray();

        [Fact]
        public void PendingApprovalsListTheEmployeesLinesWaitingAndOpenTheirRequisition()
        {
            var page = Site.SignIn("bob").ToDo("RequisitionPendingApprovalsApplet");
            Assert.Equal(new[] { "2/1", "2/2" }, Lines(page));
            // Pressing a requisition key opens its viewer, and Close returns to the same list.
            page = page.Press("2");
            Assert.Equal("2", page.Label("lblRequisition"));
            Assert.Equal(new[] { "2/1", "2/2" }, Lines(page.Press("Close")));
        }

        [Fact]
        public void ReviewedApprovalsListTheLinesTheEmployeeApprovedOrRejected()
        {
            var page = Site.SignIn("alice").ToDo("RequisitionReviewedApprovalsApplet");
            // Column 10 holds the status the employee left the line in.
            Assert.Equal(new[] { "3/1 Approved", "3/2 Approved" }, page.Rows("gToDo").Select(r => r[1] + "/" + r[2] + " " + r[10]));
        }

        [Fact]
        public void ApprovesTheTickedLinesOfPermittedLevelsAndNamesTheRefusedOnes()
        {
            var page = Site.SignIn("alice").ToDo("RequisitionApprovalsForReviewApplet");
            Assert.Equal(new[] { "2/1 Issue 1", "2/2 Transfer 1", "5/1 Issue 2" }, page.Rows("gToDo").Select(r => r[1] + "/" + r[2] + " " + r[8]));
            // All three rows are ticked: the two permitted lines are approved, and the Issue 2
            // line is refused, named by request type and level, and stays listed.
            page = page.Tick("gToDo", 0).Tick("gToDo", 1).Tick("gToDo", 2).Press("Approve");
            Assert.Contains("2 line item(s) updated. You have no permission for these approval levels: IssueRequest - Issue 2",
                string.Join(" ", page.Text.Split(new[] { ' ', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries)));
            Assert.Equal(new[] { "5/1" }, Lines(page));
            // Both lines of requisition 2 approved: the requisition is Approved too.
            var viewer = page.Viewer(2);
            Assert.Equal("Approved", viewer.Value("ebStatus"));
            Assert.Equal(new[] { "Approved", "Approved" }, viewer.Press("Line Items").Column("gLineItems", 8));
        }

        [Fact]
        public void ARejectWithinTheUsersLevelsNeedsNoMessage()
        {
            var page = Site.SignIn("dan").ToDo("RequisitionApprovalsForReviewApplet");
            Assert.Equal(new[] { "5/1" }, Lines(page));
            page = page.Tick("gToDo", 0).Press("Reject");
            // When every ticked line is within the user's levels no "updated" message is shown.
            Assert.DoesNotContain("updated", page.Text);
            Assert.Empty(page.Rows("gToDo"));
            Assert.Contains("5/1 Rejected", page.ToDo("RequisitionReviewedApprovalsApplet").Rows("gToDo").Select(r => r[1] + "/" + r[2] + " " + r[10]));
        }
    }
}
