/*
 * Typed component collection of LineItemStatusHistory rows.
 */
using Welririx.Core.Business;

namespace Welririx.Inventory.MaterialsManagement
{
	public class LineItemStatusHistoryCollection : ComponentCollection<LineItemStatusHistory>, ILineItemStatusHistoryCollection
	{
	}
}
