/*
 * Declares the contract for one requisition line. It covers the line's data: request and item
 * type, status, part or free description, quantities, need date, price, stock area, vendor and
 * buyer links, approval level and reviewer. It also covers the actions that save the line, move
 * its status through submission, review, cancellation, backorder and readiness, and fill approval
 * to-do tables. Actions return a Result rather than throwing, and each Load method hands back a
 * new DataTable through its ref parameter.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Resources;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>One line of a requisition.</summary>
	public interface ILineItemSingle : ILineItemSingleBase
	{
		int LineItem { get; set; }
		RequisitionRequestType RequestType { get; set; }
		RequisitionItemType ItemType { get; set; }
		RequisitionStatus Status { get; set; }
		IPartCatalog Part { get; set; }
		string Description { get; set; }
		double Quantity { get; set; }
		double QuantityIssued { get; set; }
		double QuantityReserved { get; set; }
		DateTime NeedDate { get; set; }
		double EstimatedUnitPrice { get; set; }
		IUnitOfMeasure UnitOfStock { get; set; }
		IStockArea SupplierStockArea { get; set; }
		IContact DeliveryContact { get; set; }
		IRequisition Requisition { get; set; }
		IVendor SuggestedVendor { get; set; }
		IVendorPart SuggestedVendorPart { get; set; }
		IContact SuggestedVendorSite { get; set; }
		string Manufacturer { get; set; }
		string ManufacturerPartNumber { get; set; }
		IEmployee Buyer { get; set; }
		IPurchaseOrderLineItem POLineItem { get; set; }
		IReqApprovalLevel ApprovalLevel { get; set; }
		IEmployee ReviewedBy { get; set; }

		Result AddLineItemSingle();
		Result UpdateLineItemSingle();
		Result SubmitLineItem();
		Result ApproveLineItem();
		Result RejectLineItem();
		Result CancelLineItem();
		Result LineItemBackordered();
		Result LineItemReady();
		Result LoadPendingApprovalsDataTable(string sEmployeeID, ref DataTable dtData);
		Result LoadReviewedApprovalsDataTable(string sEmployeeID, ref DataTable dtData);
		Result LoadApprovalsForReviewDataTable(string sApprovalLevels, ref DataTable dtData);
	}
}
