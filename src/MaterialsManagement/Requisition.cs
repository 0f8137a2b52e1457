/*
 * Implements the requisition header and the operations that act on all its lines at once. Adding
 * checks the requesting stock area, then saves header, lines and first history rows in one
 * transaction. Submit, approve, reject and cancel pick the lines whose status allows the change
 * and call the matching LineItemSingle action on each. The header's status and need date are
 * derived from its lines, and lines trigger that derivation after their own changes too.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>A requisition of stock items: its header and its line items.</summary>
	public class Requisition : Component, IRequisition
	{
		/// <summary>The requesting stock area, whose approver gets the requisition, is not on file.</summary>
		public const long NoApprover = 8977999;

		public int RequisitionKey { get => Get<int>(); set => Set(value); }
		public IEmployee Requester { get => Sub<IEmployee>(); set => Set(value); }
		public IStockArea RequestingStockArea { get => Sub<IStockArea>(); set => Set(value); }
		public IContact DeliveryContact { get => Sub<IContact>(); set => Set(value); }
		public DateTime AddedDateTime { get => Get<DateTime>(); set => Set(value); }
		public DateTime NeedDate { get => Get<DateTime>(); set => Set(value); }
		public RequisitionStatus RequisitionStatus { get => Get<RequisitionStatus>(); set => Set(value); }
		public int WorkOrderNumber { get => Get<int>(); set => Set(value); }
		public int GroupProjectNumber { get => Get<int>(); set => Set(value); }
		public int ServiceRequestNumber { get => Get<int>(); set => Set(value); }
		public string Instructions { get => Get<string>(); set => Set(value); }
		public ILineItemSingleCollection LineItems => Children<ILineItemSingleCollection>("Requisition");

		/// <summary>
		/// Re-enumerates LineItems into a new array on every access, so each use sees the
		/// collection as it is then.
		/// </summary>
		private ILineItemSingle[] Lines => LineItems.Cast<ILineItemSingle>().ToArray();

		/// <summary>Saves a new requisition with new keys for it and its lines, all Pending.</summary>
		public Result AddRequisition()
		{
			// An unknown stock area stops the add before anything is changed or saved.
			Result result = CheckStockArea();
			if (!result.IsSuccess) return result;

			// The current user becomes requester only when there is no requester key above 1 and
			// no EmployeeID.
			if (Requester.Key <= 1 && Requester.EmployeeID.Length == 0 && AccessUser.Current != null)
				Requester = AccessUser.Current.Employee;
			AddedDateTime = DateTime.Now;
			RequisitionStatus = RequisitionStatus.Pending;
			foreach (ILineItemSingle line in Lines)
			{
				line.Status = RequisitionStatus.Pending;
				// Lines without their own delivery contact (Key 1 or less) take the header's.
				if (line.DeliveryContact.Key <= 1) line.DeliveryContact = DeliveryContact;
			}
			// Saves only when RequisitionKey is above 1; otherwise the NeedDate it sets is saved
			// by Add below.
			result += CalculateNeedDate();

			result += BeginTransaction("AddRequisition");
			result += Add();
			// The cast is needed because WriteHistory is internal to LineItemSingle; a line of
			// another ILineItemSingle type throws InvalidCastException.
			foreach (LineItemSingle line in Lines) result += line.WriteHistory();
			// Commit depends on the whole accumulated result, including the need date calculation
			// and every history row.
			result += result.IsSuccess ? CommitTransaction("AddRequisition") : RollBackTransaction("AddRequisition");
			return result;
		}

		public Result UpdateRequisition() => Update();

		/// <summary>
		/// Each filter mirrors its line action's own status check, so lines that would refuse are
		/// skipped instead of failing the call.
		/// </summary>
		public Result SubmitRequisition() => ChangeLines(l => l.SubmitLineItem(), LineItemSingle.CanSubmit, "submitted");
		public Result ApproveRequisition() => ChangeLines(l => l.ApproveLineItem(), s => s == RequisitionStatus.Submitted, "approved");
		public Result RejectRequisition() => ChangeLines(l => l.RejectLineItem(), s => s == RequisitionStatus.Submitted, "rejected");
		public Result CancelRequisition() => ChangeLines(l => l.CancelLineItem(), s => s != RequisitionStatus.Cancelled, "cancelled");

		/// <summary>Changes every line whose status allows it, then the requisition's status.</summary>
		private Result ChangeLines(Func<ILineItemSingle, Result> change, Func<RequisitionStatus, bool> allowed, string verb)
		{
			// Example: SubmitRequisition on lines Pending, Approved and Cancelled passes only the
			// Pending line through CanSubmit; the other two are left as they are.
			var lines = Lines.Where(l => allowed(l.Status)).ToList();
			if (lines.Count == 0)
				return Result.Error(LineItemSingle.StatusNotAllowed, "No line of requisition " + RequisitionKey + " can be " + verb + ".");
			Result result = Result.Success;
			// Every chosen line is attempted even after one fails; each line also recalculates its
			// requisition, and this one recalculates once more at the end.
			foreach (ILineItemSingle line in lines) result += change(line);
			return result + CalculateRequisitionStatus();
		}

		/// <summary>The lines' status when all agree, otherwise InProgress.</summary>
		public Result CalculateRequisitionStatus()
		{
			// Example: Approved, Approved gives Approved; Approved and Ready give InProgress; with
			// no lines the status is left as it was.
			var statuses = Lines.Select(l => l.Status).Distinct().ToList();
			if (statuses.Count == 0) return Result.Success;
			RequisitionStatus = statuses.Count == 1 ? statuses[0] : RequisitionStatus.InProgress;
			// Saved only when RequisitionKey is above 1; otherwise the status is set in memory
			// only.
			return RequisitionKey > 1 ? Update() : Result.Success;
		}

		/// <summary>The earliest need date of the lines.</summary>
		public Result CalculateNeedDate()
		{
			// Lines without a need date (NullDefault.DateTimeDefault) are ignored: day 10, unset
			// and day 4 give day 4; if all are unset, NeedDate keeps its value.
			var dates = Lines.Select(l => l.NeedDate).Where(d => d != NullDefault.DateTimeDefault).ToList();
			if (dates.Count == 0) return Result.Success;
			NeedDate = dates.Min();
			return RequisitionKey > 1 ? Update() : Result.Success;
		}

		/// <summary>Checks the requesting stock area and that every line has an item type, and a
		/// part when it is a cataloged part.</summary>
		public Result ValidateLineItems(out bool bValid)
		{
			Result result = CheckStockArea();
			// False when the stock area check fails or a line is Undefined or is a CatalogedPart
			// with Part.Key 1 or less; with no lines All yields true.
			bValid = result.IsSuccess && Lines.All(l => l.ItemType != RequisitionItemType.Undefined
				&& (l.ItemType != RequisitionItemType.CatalogedPart || l.Part.Key > 1));
			return result;
		}

		private Result CheckStockArea()
		{
			// Success needs a successful load that found the area; otherwise the load's own result
			// is replaced by the NoApprover error.
			Result load = RequestingStockArea.Load();
			if (load.IsSuccess && !load.IsNoDataFound) return Result.Success;
			return Result.Error(NoApprover, "The requesting stock area " + RequestingStockArea.StockArea
				+ " is not on file, so the requisition has no approver.");
		}
	}
}
