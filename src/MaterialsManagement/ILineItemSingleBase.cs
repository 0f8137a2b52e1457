/*
 * Adds the line's integer key to the shared component contract; ILineItemSingle builds on it.
 */
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public interface ILineItemSingleBase : IComponent
	{
		int LineItemSingleKey { get; set; }
	}
}
