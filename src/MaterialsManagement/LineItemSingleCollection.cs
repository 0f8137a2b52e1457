/*
 * Typed component collection of LineItemSingle, backing ILineItemSingleCollection.
 */
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public class LineItemSingleCollection : ComponentCollection<LineItemSingle>, ILineItemSingleCollection
	{
	}
}
