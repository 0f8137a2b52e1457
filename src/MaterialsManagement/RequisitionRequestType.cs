namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>What a line item asks for; the letter is what is stored.</summary>
	public enum RequisitionRequestType
	{
		IssueRequest = 'I',
		TransferRequest = 'T',
		PurchaseRequest = 'P'
	}
}
