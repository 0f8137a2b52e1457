/*
 * Describes an approval threshold: a named level for one request type, the amount from which it
 * applies, and the access right it carries. Name is its identifying field.
 */
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>An approval level, loaded by its name.</summary>
	public class ReqApprovalLevel : Component, IReqApprovalLevel
	{
		protected override string[] IDFields => new[] { "Name" };

		public int ReqApprovalLevelKey { get => Get<int>(); set => Set(value); }
		public string Name { get => Get<string>(); set => Set(value); }
		public RequisitionRequestType ApprovalType { get => Get<RequisitionRequestType>(); set => Set(value); }
		public double Amount { get => Get<double>(); set => Set(value); }
		public int AccessId { get => Get<int>(); set => Set(value); }

		/// <summary>
		/// False when no user is signed in; otherwise the user's HasAccess for AccessId decides.
		/// </summary>
		public bool CheckReqApprovalLevelPermission() =>
			AccessUser.Current != null && AccessUser.Current.HasAccess(AccessId);
	}
}
