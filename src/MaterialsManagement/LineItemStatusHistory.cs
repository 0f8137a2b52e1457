/*
 * Holds one row per status a requisition line took: the requisition, the line, the new status,
 * when it changed and, if a user was signed in, the employee. LineItemSingle.WriteHistory creates
 * and adds these rows.
 */
using System;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>A status a line item took, when and by whom.</summary>
	public class LineItemStatusHistory : Component
	{
		public int LineItemStatusHistoryKey { get => Get<int>(); set => Set(value); }
		public IRequisition Requisition { get => Sub<IRequisition>(); set => Set(value); }
		public ILineItemSingle LineItem { get => Sub<ILineItemSingle>(); set => Set(value); }
		public RequisitionStatus Status { get => Get<RequisitionStatus>(); set => Set(value); }
		public DateTime ChangeDate { get => Get<DateTime>(); set => Set(value); }
		public IEmployee Employee { get => Sub<IEmployee>(); set => Set(value); }
	}
}
