/*
 * Shows the requisition approval-type page, backed by one approval level collection.
 * SetDefaultValues registers the collection under a fixed ID, and InitView loads it in sorted
 * order before selecting the page.
 */
using System.Web;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.ServerApplication;

namespace Welririx.Inventory.MaterialsManagement
{
	/// <summary>
	/// Summary description for ManageRequisitionApprovalType.
	/// </summary>
	public class ManageRequisitionApprovalTypeApplet : VisualApplet
	{
        #region Enums and Constants...

        /// <summary>
        /// ID shared by SetDefaultValues and LoadApprovalLevels, so both must use the same value.
        /// </summary>
        private const string m_APPROVALLEVELS = "ReqApprovalLevels";

        #endregion

        #region Overrides and Implementation for Applet.
        
        protected override string PageUrl
		{
			get { return PagePath + "/ApprovalType/ManageRequisitionApprovalType.aspx"; }
		}
        
        #endregion End Overrides

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result += base.SetDefaultValues();

            this.CompList.Clear();

            //Load Approval Level Collection component...
            IReqApprovalLevelCollection oCol = (IReqApprovalLevelCollection)NewComponent("Welririx.Inventory.MaterialsManagement.ReqApprovalLevelCollection");            
            // If the component cannot be created it is not added, and LoadApprovalLevels then
            // skips the load.
            if(oCol != null)
                CompList.Add(oCol, m_APPROVALLEVELS);

            return result;
		}

		public override Result InitView()
		{
            Result result = Result.Success;

            // Data is loaded before the view page is set.
            result += LoadApprovalLevels();

            result += SetViewPage(this.PageUrl);
            return result;
        }

        private Result LoadApprovalLevels()
        {
            Result result = Result.Success;

            IReqApprovalLevelCollection oReqApprovalLevels = (IReqApprovalLevelCollection)this.CompList.GetByID(m_APPROVALLEVELS);
            if (oReqApprovalLevels != null)
            {
                // Sorts by approval type ascending, then by amount descending within a type. For
                // example, two levels of one type at 500 and 100 list 500 first. The load result
                // replaces the running result.
                DBOperativeCollection oOrderFields = new DBOperativeCollection();
                oOrderFields.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "ReqApprovalLevel.ApprovalType", OrderByDirection.Ascending));
                oOrderFields.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "ReqApprovalLevel.Amount", OrderByDirection.Descending));
                result = oReqApprovalLevels.Load(null, new DBOperativeCollection(), oOrderFields);
            }

            return result;
        }       
	}
}
