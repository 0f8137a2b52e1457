/*
 * Declares a requisition header and its line collection. The header holds the requester,
 * requesting stock area, delivery contact, dates, status, work order, project and service request
 * numbers, and instructions. Its actions save the requisition, move all eligible lines through
 * submission, review or cancellation, and recompute the header's status and need date from its
 * lines. ValidateLineItems reports its verdict through an out flag, apart from the returned
 * Result.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>A requisition: its header and its line items.</summary>
	public interface IRequisition : IComponent
	{
		int RequisitionKey { get; set; }
		IEmployee Requester { get; set; }
		IStockArea RequestingStockArea { get; set; }
		IContact DeliveryContact { get; set; }
		DateTime AddedDateTime { get; set; }
		DateTime NeedDate { get; set; }
		RequisitionStatus RequisitionStatus { get; set; }
		int WorkOrderNumber { get; set; }
		int GroupProjectNumber { get; set; }
		int ServiceRequestNumber { get; set; }
		string Instructions { get; set; }
		ILineItemSingleCollection LineItems { get; }

		Result AddRequisition();
		Result UpdateRequisition();
		Result SubmitRequisition();
		Result ApproveRequisition();
		Result RejectRequisition();
		Result CancelRequisition();
		Result CalculateRequisitionStatus();
		Result CalculateNeedDate();
		Result ValidateLineItems(out bool bValid);
	}
}
