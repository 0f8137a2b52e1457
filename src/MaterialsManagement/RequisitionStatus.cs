namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>Status of a requisition and of its line items; the letter is what is stored and
	/// what the searches filter on.</summary>
	public enum RequisitionStatus
	{
		Submitted = 'S',
		Approved = 'A',
		Ready = 'Y',
		Backordered = 'B',
		Picked = 'P',
		Issued = 'U',
		Transferred = 'T',
		Received = 'E',
		InProgress = 'I',
		Rejected = 'R',
		Ordered = 'O',
		Cancelled = 'C',
		Modified = 'M',
		/// <summary>Saved, not submitted.</summary>
		Pending = 'N',
		Unapproved = 'D'
	}
}
