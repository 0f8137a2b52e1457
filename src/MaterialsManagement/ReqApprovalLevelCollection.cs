/*
 * Typed component collection of ReqApprovalLevel, filled by SubmitLineItem's amount query.
 */
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public class ReqApprovalLevelCollection : ComponentCollection<ReqApprovalLevel>, IReqApprovalLevelCollection
	{
	}
}
