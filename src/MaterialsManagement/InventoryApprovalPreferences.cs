using System.Collections.Specialized;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>The approval settings of a user's preferences.</summary>
	public class InventoryApprovalPreferences
	{
		private readonly StringDictionary m_Preferences;

		public InventoryApprovalPreferences(StringDictionary preferences)
		{
			m_Preferences = preferences;
		}

		/// <summary>Names of the approval levels the user reviews, comma separated.</summary>
		public string SelectedLevels
		{
			get { return m_Preferences?["SelectedLevels"] ?? ""; }
		}
	}
}
