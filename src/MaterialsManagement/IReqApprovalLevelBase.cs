using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public interface IReqApprovalLevelBase : IComponent
	{
		/// <summary>The level's name, by which it is loaded.</summary>
		string Name { get; set; }
	}
}
