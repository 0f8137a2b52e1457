namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>An approval level: line items of its type from its amount up need its approval.</summary>
	public interface IReqApprovalLevel : IReqApprovalLevelBase
	{
		RequisitionRequestType ApprovalType { get; set; }
		double Amount { get; set; }
		int AccessId { get; set; }

		/// <summary>Whether the signed-in user may approve at this level.</summary>
		bool CheckReqApprovalLevelPermission();
	}
}
