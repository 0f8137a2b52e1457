/*
 * Kinds of requisition item; Undefined, being zero, is the default.
 */
namespace Welririx.Inventory.MaterialsManagement
{
	public enum RequisitionItemType
	{
		Undefined,
		CatalogedPart,
		NonCatalogedPart,
		Service
	}
}
