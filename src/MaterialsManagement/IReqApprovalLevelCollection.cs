/*
 * Marks the component collection that SubmitLineItem loads approval levels into.
 */
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public interface IReqApprovalLevelCollection : IComponentCollection
	{
	}
}
