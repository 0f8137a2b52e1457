/*
 * Exercises the materials-management rules against the rules.xml fixture by calling components and
 * the data layer directly. xUnit builds a new instance per test, so the constructor opens the
 * fixture and signs in the first user before every test, and the tests expect the file's data,
 * such as the next requisition key being 4. Each test drives a rule such as a status change,
 * submit, add, validate, to-do grid, filter, load or transaction. It then reloads through the Line
 * and Req helpers, so assertions see what was saved rather than the object in memory. History
 * reads back status rows, and its count and last row show whether a change was recorded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Inventory.MaterialsManagement;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;
using S = Welririx.Inventory.MaterialsManagement.RequisitionStatus;
using T = Welririx.Inventory.MaterialsManagement.RequisitionRequestType;

namespace MaterialsManagement.Tests
{
    /// <summary>The module's components and the data layer under them, called directly on rules.xml
    /// (ann: access 9001, levels Issue 1 and Purchase 1; ben: access 9002).</summary>
    public class RuleTests
    {
        public RuleTests()
        {
            Database.Open(Path.Combine(Site.Root, "..", "tests", "MaterialsManagement.Tests", "rules.xml"));
            AccessUser.SignIn("ann");
        }

        /// <summary>
        /// Loads a new line object by key on every call, so a test can compare what it changed in
        /// memory with what the database holds.
        /// </summary>
        static LineItemSingle Line(int key) { var l = new LineItemSingle { LineItemSingleKey = key }; l.LoadByKey(); return l; }
        /// <summary>
        /// Uses Load rather than LoadByKey, which (as the load test shows) goes by key only while
        /// no ID such as a name is set.
        /// </summary>
        static Requisition Req(int key) { var r = new Requisition { RequisitionKey = key }; r.Load(); return r; }
        static List<LineItemSingle> Lines(Requisition r) => r.LineItems.Cast<LineItemSingle>().ToList();

        /// <summary>
        /// Loads every status history row with no filter; with no orders the rows come in the data
        /// layer's own order, and the tests treat the last one as the newest.
        /// </summary>
        static List<LineItemStatusHistory> History(DBOperativeCollection orders = null)
        {
            var h = new LineItemStatusHistoryCollection();
            h.Load(null, null, orders);
            return h.Cast<LineItemStatusHistory>().ToList();
        }

        /// <summary>
        /// Builds a filter on a dotted component path; a path such as
        /// LineItemSingle.Part.PartNumber reaches into the sub-component.
        /// </summary>
        static IDOperativeByCommonID Op(string path, ComparisonOperator op, object value) => new IDOperativeByCommonID("", path, op, value);

        [Fact]
        public void EachChangeTakesOnlyTheStatusesItAllowsAndWritesHistory()
        {
            var all = (S[])Enum.GetValues(typeof(S));
            // Each row gives the verb used in the refusal message, the call, the target status and
            // the statuses it may start from; cancel starts from anything but Cancelled.
            var changes = new (string Verb, Func<LineItemSingle, Result> Run, S To, S[] From)[]
            {
                ("submitted", l => l.SubmitLineItem(), S.Submitted, new[] { S.Pending, S.Modified, S.Unapproved }),
                ("approved", l => l.ApproveLineItem(), S.Approved, new[] { S.Submitted }),
                ("rejected", l => l.RejectLineItem(), S.Rejected, new[] { S.Submitted }),
                ("cancelled", l => l.CancelLineItem(), S.Cancelled, all.Where(s => s != S.Cancelled).ToArray()),
                ("backordered", l => l.LineItemBackordered(), S.Backordered, new[] { S.Approved, S.Ready }),
                ("made ready", l => l.LineItemReady(), S.Ready, new[] { S.Approved, S.Backordered }),
            };
            foreach (var change in changes)
                foreach (S from in all)
                {
                    // The saved status is read before the change so a refused change can be shown
                    // to leave it alone; it is whatever the last accepted change saved, while the
                    // line in memory is forced to each from value.
                    S was = Line(2).Status;
                    int rows = History().Count;
                    var line = Line(2);
                    line.Status = from;
                    Result r = change.Run(line);
                    var saved = Line(2);
                    string name = change.Verb + " from " + from;
                    if (!change.From.Contains(from))
                    {
                        Assert.True(r.Code == LineItemSingle.StatusNotAllowed && !r.IsSuccess, name);
                        Assert.Equal("Line 1 is " + from + " and cannot be " + change.Verb + ".", r.Description);
                        Assert.Equal(was, saved.Status);
                        Assert.Equal(rows, History().Count);
                        continue;
                    }
                    Assert.True(r.IsSuccess, name + ": " + r);
                    Assert.Equal(change.To, saved.Status);
                    // An accepted change appends one history row naming the new status,
                    // requisition 2, line key 2 and the signed-in employee E1.
                    var h = History().Last();
                    Assert.Equal(new object[] { change.To, 2, 2, "E1" },
                        new object[] { h.Status, h.Requisition.RequisitionKey, h.LineItem.Key, h.Employee.EmployeeID });
                    if (change.Verb == "approved" || change.Verb == "rejected") Assert.Equal("E1", saved.ReviewedBy.EmployeeID);
                }
        }

        [Fact]
        public void SubmitTakesTheGreatestLevelOfItsTypeNotAboveTheAmountElseApproves()
        {
            // The level is the greatest of the line's request type whose amount is not above
            // quantity times price: 1 × 99.5 is below every Issue level so the line is approved
            // with no level, 3 × 400 = 1200 reaches Issue 2, and 10 × 100 reaches Purchase 1 while
            // 1 × 200 does not.
            var cases = new (T Type, double Quantity, double Price, string Level)[]
            {
                (T.IssueRequest, 1, 99.5, ""), (T.IssueRequest, 1, 100, "Issue 1"), (T.IssueRequest, 3, 400, "Issue 2"),
                (T.PurchaseRequest, 1, 200, ""), (T.PurchaseRequest, 10, 100, "Purchase 1"),
            };
            foreach (var c in cases)
            {
                // Each line starts with a level from an earlier submit, which a line with no level drops.
                var line = new LineItemSingle { Requisition = Req(3), Status = S.Pending, RequestType = c.Type, Quantity = c.Quantity, EstimatedUnitPrice = c.Price,
                    ApprovalLevel = new ReqApprovalLevel { Name = "Purchase 1" } };
                line.Add();
                Assert.True(line.SubmitLineItem().IsSuccess);
                var saved = Line(line.Key);
                // Level name and status are joined into one string, e.g. "Issue 1Submitted", or
                // just "Approved" when no level applies.
                Assert.Equal(c.Level + (c.Level == "" ? S.Approved : S.Submitted), saved.ApprovalLevel.Name + saved.Status);
            }
        }

        [Fact]
        public void RequisitionChangesTheLinesThatAllowItThenTakesTheirCommonStatusAndEarliestNeedDate()
        {
            // Approving requisition 3 changes only the lines whose status allows it, so the
            // Rejected line stays, and the mixed result gives the requisition InProgress.
            Assert.True(Req(3).ApproveRequisition().IsSuccess);
            var req = Req(3);
            Assert.Equal("Approved Rejected Approved", string.Join(" ", Lines(req).Select(l => l.Status)));
            Assert.Equal(S.InProgress, req.RequisitionStatus);

            // With every line Approved or Rejected none can be submitted, so the whole requisition
            // is refused with the line rule's code.
            Result refused = req.SubmitRequisition();
            Assert.Equal(LineItemSingle.StatusNotAllowed, refused.Code);
            Assert.Equal("No line of requisition 3 can be submitted.", refused.Description);

            Assert.True(Req(3).CancelRequisition().IsSuccess);
            Assert.Equal(S.Cancelled, Req(3).RequisitionStatus);
            // A second cancel fails because every line is already Cancelled and none is left to
            // change.
            Assert.False(Req(3).CancelRequisition().IsSuccess);

            Assert.True(Req(2).CalculateNeedDate().IsSuccess);
            Assert.Equal(new DateTime(2026, 3, 2), Req(2).NeedDate);
        }

        [Fact]
        public void AddRequisitionSavesHeaderAndPendingLinesUnderNewKeysWithHistory()
        {
            // ProcessCollectionsRecursively makes the add also save the line items.
            var req = new Requisition { ProcessCollectionsRecursively = true };
            req.RequestingStockArea.StockArea = "main";
            req.DeliveryContact.ContactKey = 2;
            // Days 9 then 1 put the earliest need date on the second line, and the given keys and
            // Approved status are overwritten on save.
            foreach (int day in new[] { 9, 1 })
                req.LineItems.Add(new LineItemSingle { LineItemSingleKey = 100 + day, LineItem = day, ItemType = RequisitionItemType.Service, Status = S.Approved, NeedDate = new DateTime(2026, 5, day) });

            Result r = req.AddRequisition();
            Assert.True(r.IsSuccess, r.ToString());
            var saved = Req(4);
            // The new requisition gets key 4 and Pending, takes the earliest line need date and
            // the signed-in employee as requester, and stores the stock area in upper case.
            Assert.Equal(new object[] { 4, S.Pending, new DateTime(2026, 5, 1), "E1", "MAIN" },
                new object[] { req.RequisitionKey, saved.RequisitionStatus, saved.NeedDate, saved.Requester.EmployeeID, saved.RequestingStockArea.StockArea });
            var lines = Lines(saved);
            // The lines get the next free keys 7 and 8 rather than 101 and 109, and each takes the
            // header's delivery contact 2.
            Assert.Equal(new[] { 7, 8 }, lines.Select(l => l.Key));
            Assert.All(lines, l => Assert.Equal(S.Pending + "2", l.Status + "" + l.DeliveryContact.Key));
            Assert.Equal(new[] { "4 7 Pending E1", "4 8 Pending E1" },
                History().Select(h => h.Requisition.Key + " " + h.LineItem.Key + " " + h.Status + " " + h.Employee.EmployeeID));

            // Newest first, as the viewer lists the history: the lines go straight to Approved.
            Assert.True(Req(4).SubmitRequisition().IsSuccess);
            // Sorting on change date descending puts the two Approved rows from the submit before
            // the two Pending rows from the add.
            var orders = new DBOperativeCollection { new IDOperativeByCommonID("", "LineItemStatusHistory.ChangeDate", OrderByDirection.Descending) };
            Assert.Equal("Approved Approved Pending Pending", string.Join(" ", History(orders).Select(h => h.Status)));
        }

        [Fact]
        public void UnknownRequestingStockAreaIsRefusedAsHavingNoApproverAndLinesAreValidated()
        {
            var req = new Requisition { ProcessCollectionsRecursively = true };
            // A stock area that does not exist has no approver, so the add fails with NoApprover
            // naming the area, and neither the requisition nor any history is saved.
            req.RequestingStockArea.StockArea = "NOWHERE";
            req.LineItems.Add(new LineItemSingle { ItemType = RequisitionItemType.Service });
            Result r = req.AddRequisition();
            Assert.True(r.Code == Requisition.NoApprover && !r.IsSuccess && r.Description.Contains("NOWHERE"), r.ToString());
            Assert.True(new Requisition { RequisitionKey = 4 }.LoadByKey().IsNoDataFound);
            Assert.Empty(History());
            // Validation reports the same missing approver through its result and sets valid to
            // false.
            Assert.Equal(Requisition.NoApprover, req.ValidateLineItems(out bool valid).Code);
            Assert.False(valid);

            req = Req(3);
            // For faulty lines the result stays successful and only valid turns false; the result
            // reports whether the check ran, valid reports the lines.
            Assert.True(req.ValidateLineItems(out valid).IsSuccess && valid);
            Lines(req)[1].ItemType = RequisitionItemType.Undefined;
            Assert.True(req.ValidateLineItems(out valid).IsSuccess && !valid);
            req = Req(3);
            // An empty PartCatalog counts as a missing part and makes the lines invalid.
            Lines(req)[0].Part = new PartCatalog();
            Assert.True(req.ValidateLineItems(out valid).IsSuccess && !valid);
        }

        /// <summary>
        /// Signs the user in, fills a grid from the applet, checks the data table's columns match
        /// the grid column IDs in order, and returns each row as its values joined by "|".
        /// </summary>
        static List<string> ToDo(IToDoList applet, string user)
        {
            var grid = new Grid();
            Assert.True(applet.InitializeToDoListGrid(grid, AccessUser.SignIn(user), null).IsSuccess);
            var data = grid.State.Data;
            Assert.Equal(grid.Columns.Select(c => c.ID), data.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            return data.Cast<DataRowView>().Select(v => string.Join("|", v.Row.ItemArray.Select(Converter.CastToString))).ToList();
        }

        [Fact]
        public void ToDoTablesHoldTheirLinesUnderTheGridColumnIDs()
        {
            // Shared pieces of the expected rows; each row starts with the line key, requisition
            // key and line number.
            string bolt = "CatalogedPart|BOLT-10|Bolt|", pump = "3|2|2|NonCatalogedPart||Pump|1|PurchaseRequest|Purchase 1|600";
            Assert.Equal(new[] { "2|2|1|" + bolt + "2|IssueRequest|Issue 1|200", pump }, ToDo(new RequisitionPendingApprovalsApplet(), "ann"));
            // Each user sees only the lines awaiting levels they may approve, so the second user
            // gets a different set.
            Assert.Equal(new[] { "6|3|3|" + bolt + "15|IssueRequest|Issue 2|1500" }, ToDo(new RequisitionPendingApprovalsApplet(), "ben"));
            // The reviewed list has one more column, the status the user left each line in.
            Assert.Equal(new[] { "4|3|1|" + bolt + "20|IssueRequest|Issue 2|2000|Approved", "5|3|2|Service||Paint job|1|IssueRequest|Issue 1|150|Rejected" },
                ToDo(new RequisitionReviewedApprovalsApplet(), "ann"));
            Assert.Equal(new[] { "2|2|1|" + bolt + "2|IssueRequest|Issue 1|200", pump }, ToDo(new RequisitionApprovalsForReviewApplet(), "ann"));
            Assert.Empty(ToDo(new RequisitionApprovalsForReviewApplet(), "ben"));
        }

        [Fact]
        public void LevelPermissionIsTheSignedInUsersAccessToTheLevelsAccessId()
        {
            // Loading by name finds the level and its access ID, which the signed-in user is then
            // checked against.
            var level = new ReqApprovalLevel { Name = "Issue 1" };
            level.Load();
            Assert.True(level.CheckReqApprovalLevelPermission());
            AccessUser.SignIn("ben");
            Assert.False(level.CheckReqApprovalLevelPermission());
            // With nobody signed in the check is false rather than an error.
            AccessUser.Current = null;
            Assert.False(level.CheckReqApprovalLevelPermission());
        }

        [Fact]
        public void LoadGoesByIDWhenSetElseByKeyAndFindingNothingLeavesTheComponent()
        {
            var level = new ReqApprovalLevel { ReqApprovalLevelKey = 2 };
            Assert.True(level.Load().IsSuccess);
            Assert.Equal("Issue 1", level.Name);
            // Once a name is set, Load goes by name and so finds key 3 even though key 2 is still
            // set.
            level.Name = "Issue 2";
            level.Load();
            Assert.Equal(3, level.Key);

            level.Name = "None";
            // Finding nothing is a success flagged IsNoDataFound and leaves every field as it was,
            // including the name just set.
            Result r = level.Load();
            Assert.True(r.IsSuccess && r.IsNoDataFound);
            Assert.True(level.Key == 3 && level.Amount == 1000 && level.Name == "None");
            Assert.True(level.Load(new DBOperativeCollection { Op("ReqApprovalLevel.Amount", ComparisonOperator.Greater, 5000) }).IsNoDataFound);
            Assert.Equal(1000, level.Amount);

            var line = Line(2);
            var part = line.Part;
            // LoadByKey replaces the Part sub-component with a new object rather than refilling
            // the old one.
            line.LoadByKey();
            Assert.NotSame(part, line.Part);
        }

        [Fact]
        public void FiltersTakeLikeNestedOrGroupsAndSubComponentKeysAndOrdersSort()
        {
            Func<DBOperativeCollection, DBOperativeCollection, int[]> keys = (filters, orders) =>
            {
                var lines = new LineItemSingleCollection();
                lines.Load(null, filters, orders);
                return lines.Cast<LineItemSingle>().Select(l => l.Key).ToArray();
            };
            // Like follows SQL wildcards, _ for one character and % for any run, and matches
            // regardless of case, so "b_lt-%" finds the BOLT lines.
            Assert.Equal(new[] { 2, 4, 6 }, keys(new DBOperativeCollection { Op("LineItemSingle.Part.PartNumber", ComparisonOperator.Like, "b_lt-%") }, null));
            Assert.Equal(new[] { 5 }, keys(new DBOperativeCollection { Op("LineItemSingle.Description", ComparisonOperator.Like, "%T J%") }, null));

            var either = new DBOperativeCollection { Op("LineItemSingle.Status", ComparisonOperator.Equals, S.Submitted), Op("LineItemSingle.Status", ComparisonOperator.Equals, "R") };
            // The nest groups the two status tests so they join each other by Or and the
            // requisition test by And; the requisition is compared by passing the loaded
            // component.
            var filter = new DBOperativeCollection { Op("LineItemSingle.Requisition", ComparisonOperator.Equals, Req(3)), new IDOpNestCollection(either, Concatinator.And, Concatinator.Or) };
            Assert.Equal(new[] { 5, 6 }, keys(filter, null));

            var orders = new DBOperativeCollection { new IDOperativeByCommonID("", "LineItemSingle.Requisition", OrderByDirection.Descending), new IDOperativeByCommonID("", "LineItemSingle.LineItem", OrderByDirection.Ascending) };
            Assert.Equal(new[] { 4, 5, 6, 2, 3 }, keys(null, orders));
        }

        [Fact]
        public void CollectionAddStoresACopySharingSubComponentsAndClearDetachesThem()
        {
            var line = Line(2);
            var part = line.Part;
            var lines = new LineItemSingleCollection();
            // Add stores a copy, so the later edit and Clear of the original do not reach it, yet
            // the copy shares the original's Part object.
            lines.Add(line);
            line.Description = "Changed";
            line.Clear();
            var copy = (LineItemSingle)lines[0];
            Assert.Equal("Bolt", copy.Description);
            Assert.Same(part, copy.Part);
            // Clear gives the original a new Part instead of emptying the shared one.
            Assert.NotSame(part, line.Part);
        }

        [Fact]
        public void RollbackPutsTheDataBack()
        {
            var line = Line(2);
            line.BeginTransaction("t");
            line.Status = S.Cancelled;
            line.Update();
            // The add is made by another component, yet the rollback undoes it along with the
            // update.
            new ReqApprovalLevel { Name = "Extra" }.Add();
            line.RollBackTransaction("t");
            Assert.Equal(S.Submitted, Line(2).Status);
            Assert.True(new ReqApprovalLevel { Name = "Extra" }.Load().IsNoDataFound);
        }
    }
}
