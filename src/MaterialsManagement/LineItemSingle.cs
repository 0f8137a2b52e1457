/*
 * Implements a requisition line and the state machine its status follows. Pending, Modified or
 * Unapproved lines can be submitted, Submitted lines approved or rejected, Approved and Ready
 * lines backordered, Approved and Backordered lines made ready, and any line not yet Cancelled can
 * be cancelled. Every status change goes through ChangeStatus, which saves the line, appends a
 * LineItemStatusHistory row and has the owning requisition reload and recompute its status and
 * need date. The Load*DataTable methods query lines by status, requester, reviewer or level name
 * into one grid-shaped DataTable.
 */
using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>A line item of a requisition, with its status rules and the approval to-do lists.</summary>
	public class LineItemSingle : Component, ILineItemSingle
	{
		/// <summary>The line's status does not allow the change asked for.</summary>
		public const long StatusNotAllowed = 8977001;

		public int LineItemSingleKey { get => Get<int>(); set => Set(value); }
		public int LineItem { get => Get<int>(); set => Set(value); }
		public RequisitionRequestType RequestType { get => Get<RequisitionRequestType>(); set => Set(value); }
		public RequisitionItemType ItemType { get => Get<RequisitionItemType>(); set => Set(value); }
		public RequisitionStatus Status { get => Get<RequisitionStatus>(); set => Set(value); }
		public IPartCatalog Part { get => Sub<IPartCatalog>(); set => Set(value); }
		public string Description { get => Get<string>(); set => Set(value); }
		public double Quantity { get => Get<double>(); set => Set(value); }
		public double QuantityIssued { get => Get<double>(); set => Set(value); }
		public double QuantityReserved { get => Get<double>(); set => Set(value); }
		public DateTime NeedDate { get => Get<DateTime>(); set => Set(value); }
		public double EstimatedUnitPrice { get => Get<double>(); set => Set(value); }
		public IUnitOfMeasure UnitOfStock { get => Sub<IUnitOfMeasure>(); set => Set(value); }
		public IStockArea SupplierStockArea { get => Sub<IStockArea>(); set => Set(value); }
		public IContact DeliveryContact { get => Sub<IContact>(); set => Set(value); }
		public IRequisition Requisition { get => Sub<IRequisition>(); set => Set(value); }
		public IVendor SuggestedVendor { get => Sub<IVendor>(); set => Set(value); }
		public IVendorPart SuggestedVendorPart { get => Sub<IVendorPart>(); set => Set(value); }
		public IContact SuggestedVendorSite { get => Sub<IContact>(); set => Set(value); }
		public string Manufacturer { get => Get<string>(); set => Set(value); }
		public string ManufacturerPartNumber { get => Get<string>(); set => Set(value); }
		public IEmployee Buyer { get => Sub<IEmployee>(); set => Set(value); }
		public IPurchaseOrderLineItem POLineItem { get => Sub<IPurchaseOrderLineItem>(); set => Set(value); }
		public IReqApprovalLevel ApprovalLevel { get => Sub<IReqApprovalLevel>(); set => Set(value); }
		public IEmployee ReviewedBy { get => Sub<IEmployee>(); set => Set(value); }

		/// <summary>Quantity times estimated unit price.</summary>
		public double Amount => Quantity * EstimatedUnitPrice;
		/// <summary>Available quantity of the part in the supplier stock area.</summary>
		public double QuantityAvailable => SupplierStock().Cast<IStockInformation>().Sum(s => s.QuantityAvailable);
		/// <summary>On-hand quantity of the part in the supplier stock area.</summary>
		public double QuantityOnHand => SupplierStock().Cast<IStockInformation>().Sum(s => s.QuantityOnHand);

		/// <summary>
		/// Loads the non-deleted stock records of this line's part in its supplier stock area.
		/// QuantityAvailable and QuantityOnHand sum over them, so every read of either property
		/// queries again.
		/// </summary>
		private IStockInformationCollection SupplierStock()
		{
			var stock = ComponentFactory.Create<IStockInformationCollection>();
			var ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Inventory", "StockInformation.StockArea", ComparisonOperator.Equals, SupplierStockArea.Key));
			ops.Add(new IDOperativeByCommonID("Inventory", "StockInformation.Part", ComparisonOperator.Equals, Part.Key));
			ops.Add(new IDOperativeByCommonID("Inventory", "StockInformation.IsDeleted", ComparisonOperator.Equals, 0));
			// When Part.Key is 1 or less, the collection is returned without being loaded.
			if (Part.Key > 1) stock.Load(ops);
			return stock;
		}

		/// <summary>Saves a new line of an existing requisition, Pending.</summary>
		public Result AddLineItemSingle()
		{
			// A new line always starts Pending whatever Status it was given. All three calls run
			// even if Add fails, and their Results are combined with +.
			Status = RequisitionStatus.Pending;
			return Add() + WriteHistory() + RecalculateRequisition();
		}

		/// <summary>
		/// Saves field changes without touching Status or writing history, then still recalculates
		/// the requisition, since an edited need date can move the header's need date.
		/// </summary>
		public Result UpdateLineItemSingle() => Update() + RecalculateRequisition();

		/// <summary>Reloads the line's requisition with its lines and works out its status and need date.</summary>
		private Result RecalculateRequisition() =>
			Requisition.Load() + Requisition.CalculateRequisitionStatus() + Requisition.CalculateNeedDate();

		/// <summary>
		/// Shared with Requisition.SubmitRequisition, so the requisition's filter of submittable
		/// lines and this line's own check agree; every other status is refused.
		/// </summary>
		internal static bool CanSubmit(RequisitionStatus s) =>
			s == RequisitionStatus.Pending || s == RequisitionStatus.Modified || s == RequisitionStatus.Unapproved;

		/// <summary>Takes the approval level of the line's request type with the greatest amount not
		/// above the line's amount and becomes Submitted; with no such level it is Approved.</summary>
		public Result SubmitLineItem()
		{
			// Checked before any query, so a refused line keeps its previous ApprovalLevel.
			if (!CanSubmit(Status)) return NotAllowed("submitted");
			var levels = ComponentFactory.Create<IReqApprovalLevelCollection>();
			var ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "ReqApprovalLevel.ApprovalType", ComparisonOperator.Equals, RequestType));
			// Example: this request type has levels of amount 0, 500 and 5000, and the line is
			// Quantity 12 at EstimatedUnitPrice 100 (Amount 1200). The 0 and 500 levels pass this
			// filter, and the descending order below puts 500 first.
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "ReqApprovalLevel.Amount", ComparisonOperator.LessThanEqual, Amount));
			var orders = new DBOperativeCollection();
			orders.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "ReqApprovalLevel.Amount", OrderByDirection.Descending));
			Result result = levels.Load(null, ops, orders);
			// A count of 0 means no level's amount is at or below the line's Amount, so the line
			// skips review.
			if (levels.Count > 0)
			{
				// The first row is the greatest qualifying amount because of the descending order.
				ApprovalLevel = (IReqApprovalLevel)levels[0];
				return result + ChangeStatus(RequisitionStatus.Submitted);
			}
			// A freshly created level replaces any level left from an earlier submission.
			ApprovalLevel = ComponentFactory.Create<IReqApprovalLevel>();
			return result + ChangeStatus(RequisitionStatus.Approved);
		}

		/// <summary>
		/// Both require a Submitted line; see Review.
		/// </summary>
		public Result ApproveLineItem() => Review(RequisitionStatus.Approved, "approved");
		public Result RejectLineItem() => Review(RequisitionStatus.Rejected, "rejected");

		/// <summary>
		/// Any status but Cancelled can be cancelled, Ready and Rejected included; a second cancel
		/// is refused.
		/// </summary>
		public Result CancelLineItem() =>
			Status == RequisitionStatus.Cancelled ? NotAllowed("cancelled") : ChangeStatus(RequisitionStatus.Cancelled);

		/// <summary>
		/// Backordered and Ready can switch back and forth; both are reachable only from Approved
		/// or from each other.
		/// </summary>
		public Result LineItemBackordered() =>
			Status == RequisitionStatus.Approved || Status == RequisitionStatus.Ready ? ChangeStatus(RequisitionStatus.Backordered) : NotAllowed("backordered");

		public Result LineItemReady() =>
			Status == RequisitionStatus.Approved || Status == RequisitionStatus.Backordered ? ChangeStatus(RequisitionStatus.Ready) : NotAllowed("made ready");

		/// <summary>Approves or rejects a Submitted line, recording the reviewing employee.</summary>
		private Result Review(RequisitionStatus status, string verb)
		{
			// A line whose submission went straight to Approved never passes this check.
			if (Status != RequisitionStatus.Submitted) return NotAllowed(verb);
			// Without a current user, ReviewedBy keeps its previous value.
			if (AccessUser.Current != null) ReviewedBy = AccessUser.Current.Employee;
			return ChangeStatus(status);
		}

		private Result NotAllowed(string verb) =>
			Result.Error(StatusNotAllowed, "Line " + LineItem + " is " + Status + " and cannot be " + verb + ".");

		/// <summary>Saves the new status with its history row and keeps the requisition's status in step.</summary>
		private Result ChangeStatus(RequisitionStatus status)
		{
			// Status is set in memory first so Update saves it and WriteHistory records the new
			// value; the requisition recalculation runs last, after the line is saved.
			Status = status;
			return Update() + WriteHistory() + RecalculateRequisition();
		}

		/// <summary>Records the line's current status in the status history.</summary>
		internal Result WriteHistory()
		{
			// ChangeDate is local time from DateTime.Now.
			var history = new LineItemStatusHistory
			{
				Requisition = Requisition,
				LineItem = this,
				Status = Status,
				ChangeDate = DateTime.Now
			};
			// Employee stays unset when there is no current user.
			if (AccessUser.Current != null) history.Employee = AccessUser.Current.Employee;
			// Internal so Requisition.AddRequisition can write each new line's first history row
			// inside its own transaction.
			return history.Add();
		}

		public Result LoadPendingApprovalsDataTable(string sEmployeeID, ref DataTable dtData)
		{
			// Submitted lines of requisitions requested by the given employee; no status column is
			// added, since all rows share Submitted.
			var ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "LineItemSingle.Status", ComparisonOperator.Equals, RequisitionStatus.Submitted));
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "LineItemSingle.Requisition.Requester.EmployeeID", ComparisonOperator.Equals, sEmployeeID));
			return LoadApprovals(ops, false, ref dtData);
		}

		public Result LoadReviewedApprovalsDataTable(string sEmployeeID, ref DataTable dtData)
		{
			// Any status matches, so the table gains a gcStatus column showing where each reviewed
			// line now stands.
			var ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "LineItemSingle.ReviewedBy.EmployeeID", ComparisonOperator.Equals, sEmployeeID));
			return LoadApprovals(ops, true, ref dtData);
		}

		public Result LoadApprovalsForReviewDataTable(string sApprovalLevels, ref DataTable dtData)
		{
			// Splits a comma list, trimming and dropping blanks: " Stores, ,Capital " gives Stores
			// and Capital; null gives an empty list.
			var levels = (sApprovalLevels ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
			var ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "LineItemSingle.Status", ComparisonOperator.Equals, RequisitionStatus.Submitted));
			// Matches on level Name, which ReqApprovalLevel also uses as its identifying field.
			ops.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "LineItemSingle.ApprovalLevel.Name", ComparisonOperator.In, levels));
			return LoadApprovals(ops, false, ref dtData);
		}

		/// <summary>The to-do lists' table: a row per line, columns named as the grids' columns.</summary>
		private Result LoadApprovals(DBOperativeCollection ops, bool withStatus, ref DataTable dtData)
		{
			var lines = ComponentFactory.Create<ILineItemSingleCollection>();
			// The table is built even when this load fails, so callers always get a fresh table
			// with the expected columns.
			Result result = lines.Load(ops);
			// Replaces whatever table the caller passed in rather than appending to it.
			dtData = new DataTable();
			// Column order must match the positional values of Rows.Add below; gcStatus comes last
			// and is filled by name, so those values never include it.
			dtData.Columns.Add("gcLineItemSingleKey", typeof(int));
			dtData.Columns.Add("gcRequisitionNum", typeof(int));
			dtData.Columns.Add("gcLineItem", typeof(int));
			dtData.Columns.Add("gcItemType", typeof(string));
			dtData.Columns.Add("gcPartNumber", typeof(string));
			dtData.Columns.Add("gcDescription", typeof(string));
			dtData.Columns.Add("gcQuantity", typeof(double));
			dtData.Columns.Add("gcApprovalType", typeof(string));
			dtData.Columns.Add("gcApprovalLevel", typeof(string));
			dtData.Columns.Add("gcAmount", typeof(double));
			if (withStatus) dtData.Columns.Add("gcStatus", typeof(string));
			foreach (LineItemSingle line in lines)
			{
				// gcApprovalType is empty when the level's Key is 1 or less, while gcApprovalLevel
				// always takes the level's Name.
				DataRow row = dtData.Rows.Add(line.LineItemSingleKey, line.Requisition.RequisitionKey, line.LineItem, line.ItemType.ToString(),
					line.Part.PartNumber, line.Description, line.Quantity,
					line.ApprovalLevel.Key > 1 ? line.ApprovalLevel.ApprovalType.ToString() : "", line.ApprovalLevel.Name, line.Amount);
				if (withStatus) row["gcStatus"] = line.Status.ToString();
			}
			// Any success, including one flagged IsNoDataFound, becomes plain Result.Success, so
			// an empty to-do list is not reported as missing data; failures pass through
			// unchanged.
			return result.IsSuccess ? Result.Success : result;
		}
	}
}
