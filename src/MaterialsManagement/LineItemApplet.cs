using System;
using Welririx.Core;
using Welririx.Inventory;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Inventory.MaterialsManagement
{
	// ====================================================================
	/// <summary>This class handles User Interface operations of Line Item. 
	///  All data operations are handled by the LineItemSingle Component object. 
	/// </summary>
	public class LineItemApplet : Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>Constructor of LineItemApplet class.</summary>
		public LineItemApplet() 
		{}

		// using predefined object-id from framework
		private const string m_BO_LineItem	= "LineItem"; 

		//Request type of a line item. It should be PurchaseRequest, TransferRequest or IssueRequest
		private string m_RequestType = "";
		
		//Sstring to hold Unit of Measure to be used to calculate Millicost per unit.
		// It is either "UnitOfStock" or "UnitOfIssue"
		private string m_UOM = "";
		// Flag to indicate whether to update the currunt Line Item, or just add a new line item
		private bool m_EditLineItem = false;

		//Flag to indicate whether it is called from infoviewer or Posting screen
		private bool m_FromInfoviewer = false;

		// indicating the stock area where the purchase requests come from
		private string m_StockAreaID		 = "";

		/// <summary>It's the xml url of this applet</summary>
		protected override string PageUrl
		{
			get{return base.PagePath + "/AddLineItem.aspx";}
		}
		
		//
		// Use the Save and Retrieve to save or retrieve the values in the State variable
		// this will be use only for PopUp to a Popup Window.
		//
		//-----------------------------------------------------------------------
		/// <summary>This function saves state data of the application</summary>
		/// <returns>void</returns>
		/// <include file='CodeDoc/Base.xml' path='//Methods[@name="SaveSateSettings"]/*' /> 
		protected override void SaveStateSettings()
		{
			// The same five keys are read back in RetrieveStateSettings and cleared in
			// CleanUpStateSettings, so a key added here must be added in both places too.
			this.SaveStateValue("mEditLineItem", m_EditLineItem);
			this.SaveStateValue("mFromInfoviewer", m_FromInfoviewer);
			this.SaveStateValue("mRequestType", m_RequestType);
			this.SaveStateValue("mUOM", m_UOM);
			this.SaveStateValue("mStockAreaID", m_StockAreaID);
			base.SaveStateSettings();
		}

		//-----------------------------------------------------------------------
		/// <summary>This function saves state data of application</summary>
		/// <returns>void</returns>
		/// <include file='CodeDoc/Base.xml' path='//Methods[@name="RetrieveSateSettings"]/*' /> 
		protected override Welririx.Core.Result RetrieveStateSettings()
		{
			// These direct casts throw if a key is missing, because unboxing null to bool fails.
			// SaveStateSettings must therefore have stored all five keys before this runs.
			m_EditLineItem = (bool)this.GetStateValue("mEditLineItem");
			m_FromInfoviewer = (bool)this.GetStateValue("mFromInfoviewer");
			m_RequestType = (string)this.GetStateValue("mRequestType");
			m_UOM = (string)this.GetStateValue("mUOM");
			m_StockAreaID = (string)this.GetStateValue("mStockAreaID");
			return base.RetrieveStateSettings();
		}

		//-----------------------------------------------------------------------
		/// <summary>Clean state setting</summary>
		/// <returns>void</returns>
		/// <include file='CodeDoc/Base.xml' path='//Methods[@name="CleanUpStateSettings"]/*' /> 
		protected override void CleanUpStateSettings ()
		{
			base.CleanUpStateSettings ();
			this.ClearStateValue ("mEditLineItem");
			this.ClearStateValue ("mFromInfoviewer");
			this.ClearStateValue ("mRequestType");
			this.ClearStateValue ("mUOM");
			this.ClearStateValue ("mStockAreaID");
		}

		//-----------------------------------------------------------------------
		/// <summary>Set the default value of the application.
		/// This is used to set the default values of main component or the child applets</summary>
		/// <returns>Result</returns>
		/// <include file='CodeDoc/Base.xml' path='//Methods[@name="SetDefaultValues"]/*' /> 
		protected override Welririx.Core.Result SetDefaultValues()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			result += base.SetDefaultValues();

			// clear it in case it contains object of wrong type
			// it can happen because component list is a global variable
			base.CompList.Clear(); 
			base.CompList.Add ("Welririx.Inventory.MaterialsManagement.LineItemSingle", m_BO_LineItem);
			return result;
		}

		//-----------------------------------------------------------------------
		/// <summary>It's called when first loading the application</summary>
		/// <returns>Result</returns>
		/// <include file='CodeDoc/Base.xml' path='//Methods[@name="InitialLoad"]/*' /> 
		protected override Welririx.Core.Result InitialLoad()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);			
			DropDownBox ddbRequestType = (DropDownBox)base.FindControl("ddbRequestType");
			DropDownBox ddbItemType = (DropDownBox)base.FindControl("ddbItemType");

			//Set the request Type combobox appropiate to the request type
			switch(oLineItem.RequestType)
			{
				case RequisitionRequestType.IssueRequest:
					ddbRequestType.SelectedItem = "IssueRequest";
					break;
				case RequisitionRequestType.PurchaseRequest:
					ddbRequestType.SelectedItem = "PurchaseRequest";
					break;
				case RequisitionRequestType.TransferRequest:
					ddbRequestType.SelectedItem = "TransferRequest";
					break;
			}
			//Set the ItemType combobox appropiate to the ItemType
			switch(oLineItem.ItemType)
			{
				case RequisitionItemType.CatalogedPart:
					ddbItemType.SelectedItem = "CatalogedPart";
					break;
				case RequisitionItemType.NonCatalogedPart:
					ddbItemType.SelectedItem = "NonCatalogedPart";
					break;
				case RequisitionItemType.Service:
					ddbItemType.SelectedItem = "Service";
					break;
			}

			//remove the items from the dropdownbox for different permission settings
			if (!this.CurrentUser.HasAccess (34335)) 
			{
				// Items are removed from the highest index down, so each RemoveAt still points at
				// the entry its comment names. Removing index 0 first would shift the rest left
				// and the later calls would drop the wrong entries.
				ddbRequestType.Items.RemoveAt(2); //transfer request
			}

			if (!this.CurrentUser.HasAccess (34334)) 
			{
				ddbRequestType.Items.RemoveAt(1); //purchase request
			}

			if (!this.CurrentUser.HasAccess (34333)) 
			{
				ddbRequestType.Items.RemoveAt(0); //issue request
			}

			try
			{
				// This runs after the permission removals, so the indexes may no longer match the
				// original three entries. A RemoveAt that is out of range throws
				// ArgumentOutOfRangeException, and the catch below swallows it, leaving whatever
				// entries remain.
				switch (this.m_RequestType)
					{
					// A purchase request keeps only the entry at index 2. Index 1 is removed
					// before index 0 for the same shifting reason as above.
					case "PurchaseRequest": //purchase request
						ddbRequestType.Items.RemoveAt(1);
						ddbRequestType.Items.RemoveAt(0);
						break;
					case "TransferRequest": //transfer request
						ddbRequestType.Items.RemoveAt(2);
						ddbRequestType.Items.RemoveAt(0);
						break;
					// "NoIssueRequest" is not a RequisitionRequestType value. It only removes the
					// first entry and leaves transfer and purchase requests available.
					case "NoIssueRequest": //no issue request
						ddbRequestType.Items.RemoveAt(0); //issue request
						break;
					}
			}
			catch (Exception)
			{
				//Do nothing
			}

			NavigationBar nBarMain = (NavigationBar)this.FindControl ("NavigationBar1");
			if ((nBarMain != null))
			{
				if (m_FromInfoviewer)
				{
					if (m_EditLineItem)
						nBarMain.Items[1].Enabled = true;
				}
			}

			// m_UOM is reset to stock units on each initial load. Only GetUnitOfMeasureConversion
			// switches it to "UnitOfIssue", which enables the conversion branch in SaveLineItem.
			m_UOM = "UnitOfStock";
			// This runs before base.InitialLoad and OnChangeRequestType, so the part's stock unit
			// is already on the component when the controls and swapped sub-view are filled.
			result += this.UpdatePartUOMInfo();
			result += base.InitialLoad();
			// This swaps in the Issue, Transfer or Purchase sub-view. It must run after
			// base.InitialLoad so that the request type dropdown already holds a value.
			result += OnChangeRequestType();

			if (m_FromInfoviewer)
			{
				if (m_EditLineItem)
				{
					// Field locking applies only when an existing line is opened from the
					// infoviewer. New lines and lines edited from the posting screen keep every
					// field editable.
					result += this.SetFieldAccess(oLineItem.Status);
					result += this.SetAccessControl();
				}
			}

			// This passes the component's current stock unit code, which UpdatePartUOMInfo has
			// just set or cleared.
			result += this.UpdateUOM(oLineItem.UnitOfStock.Code);
			result += this.SetLineItemStatus();
			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>This function opens the line item applet popup up view for a new
		/// line item from a positing line item list. </summary>
		/// <param name="iContactKey">The current selected contact key from the posting
		/// detail applet.</param>
		/// <param name="sStockAreaID">The stock are component id of the posting detail.</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result InitView(int iContactKey, string sStockAreaID)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			// For Adding a new line item from a posting detail screen
			oLineItem.DeliveryContact.ContactKey = iContactKey;
			m_StockAreaID = sStockAreaID;

			string sTitle = "AddLineItem";
			result += this.LoadLocalString(ref sTitle, sTitle);
			result += this.OpenModalWindow(PageUrl,900,636, sTitle);
			// The flags are set after OpenModalWindow. They are still in the applet's fields when
			// SaveStateSettings later stores them.
			m_EditLineItem = false;
			m_FromInfoviewer = false;
			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>This function opens the Line Item applet popup up view for edit
		/// line item</summary>
		/// <param name="oComp">Line Item Component object passed from the posting list</param>
		/// <param name="sRequestType">RequestType</param>
		/// <param name="sStockAreaID">Stock Area ID</param>
		/// <returns>Result</returns> 
		public Welririx.Core.Result InitView(Welririx.Core.Business.IComponent oComp, string sRequestType, string sStockAreaID)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			m_EditLineItem = true;
			m_FromInfoviewer = false;
			m_RequestType = sRequestType;
			m_StockAreaID = sStockAreaID;

			// A component that is not an ILineItemSingle is ignored, and the line item already in
			// the list stays in use.
			if (oComp is ILineItemSingle)
			{
				// The list is cleared first so that the caller's component becomes the only entry
				// under m_BO_LineItem.
				result += base.CompList.Clear();
				base.CompList.Add (oComp, m_BO_LineItem);
			}

			string sTitle = "EditLineItem";
			result += this.LoadLocalString(ref sTitle, sTitle);
			result += this.OpenModalWindow(PageUrl,900,636, sTitle);

			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>This function opens the Line Item applet popup up view for a new
		/// line item from a requisition line item list. (Component call)
		/// This method needs to call from Requisition Infoviewer</summary>
		/// <param name="iRequisition">New Line Item will be added to this requisition</param>
		/// <param name="iContactKey">The current selected contact key</param>
		/// <param name="sStockAreaID">The supply stock area id of the current contact</param>
		/// <returns>Result</returns> 
		public Welririx.Core.Result InitView(int iRequisition, int iContactKey, string sStockAreaID)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
			oLineItem.Requisition.RequisitionKey = iRequisition;
			oLineItem.DeliveryContact.ContactKey = iContactKey;
			result += oLineItem.DeliveryContact.Load();
			m_EditLineItem = false;
			m_FromInfoviewer = true;
			m_StockAreaID = sStockAreaID;

			string sTitle = "AddLineItem";
			result += this.LoadLocalString(ref sTitle, sTitle);
			result += this.OpenModalWindow(PageUrl,900,636, sTitle);
			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>This function opens the Line Item applet popup up view for a new
		/// line item from a requisition line item list. (Data call)
		/// This method needs to call from Requisition Infoviewer</summary>
		/// <param name="iLineItemKey">Key for this line item.</param>
		/// <param name="sStockAreaID">The supply stock area id of the current contact</param>
		/// <param name="dummy">Not Used</param>
		/// <returns>Result</returns> 
		public Welririx.Core.Result InitView(int iLineItemKey, string sStockAreaID, bool dummy)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
			oLineItem.LineItemSingleKey = iLineItemKey;
			result += oLineItem.Load();

			// Part keys of 1 or less count as "no part" throughout this class, so the part is only
			// reloaded when a real key is present.
			if (oLineItem.Part.PartKey > 1)
			{
				// IsDeleted is set to 0 before the load so that deleted parts are also found. A
				// line may still reference a part that has since been deleted.
				oLineItem.Part.IsDeleted = 0;
				result += oLineItem.Part.LoadByKey();
			}

			m_EditLineItem = true;
			m_FromInfoviewer = true;
			m_StockAreaID = sStockAreaID;

			string sTitle = "EditLineItem";
			result += this.LoadLocalString(ref sTitle, sTitle);
			result += this.OpenModalWindow(PageUrl,900,636, sTitle);
			return result;
		}

		//---------------------------------------------------------------------
		/// <summary>This function set the field access based on the control name.</summary>
		/// <returns>SetFieldAccess</returns>
		/// <param name="enumRS">RequisitionStatus enum</param>
		private Welririx.Core.Result SetFieldAccess(RequisitionStatus enumRS)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			// Always disable these fields
			DropDownBox ddb = (DropDownBox)this.FindControl("ddbRequestType");
			// Request type and item type can't be changed once a line exists, whatever its status.
			ddb.Enabled=false;
			ddb = (DropDownBox)this.FindControl("ddbItemType");
			ddb.Enabled=false;
		
			EditBox eb;
            switch (enumRS)
			{
				// Every listed status locks the main entry fields. A status that is not listed
				// falls to the default branch and leaves them editable.
				case RequisitionStatus.Submitted:
				case RequisitionStatus.Cancelled:
				case RequisitionStatus.Rejected:
				case RequisitionStatus.Approved:
				case RequisitionStatus.Pending:
				case RequisitionStatus.Backordered:
				case RequisitionStatus.Modified:
				case RequisitionStatus.Unapproved:
					
					eb = (EditBox)this.FindControl ("ebQuantity");
					eb.Enabled=false;
					eb = (EditBox)this.FindControl ("ebPartNumber");
					eb.Enabled=false;
					eb = (EditBox)this.FindControl ("ebNeedDate");
					eb.Enabled=false;
					eb = (EditBox)this.FindControl ("ebDescription");
					eb.Enabled=false;
					eb = (EditBox)this.FindControl ("ebEstimateUnitPrice");
					eb.Enabled=false;
					break;
                default:
					break; 
			}
			return result;
		}
		//-----------------------------------------------------------------------
		/// <summary>Set up the Access control.</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result SetAccessControl()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			// Without this permission all listed fields become read-only, and the contact picker
			// is swapped for a read-only applet.
			if (!this.CurrentUser.HasAccess(34322)) 
			{
				result += SetEBAccessControl("ebDescription");
				result += SetEBAccessControl("ebPartNumber");
				result += SetEBAccessControl("ebNeedDate");
				result += SetEBAccessControl("ebEstimateUnitPrice");
				result += SetEBAccessControl("ebQuantity");
				result += SetEBAccessControl("ebSupplierSA");
				result += SetEBAccessControl("ebVendor");
				result += SetEBAccessControl("ebVendorPart");
				result += SetEBAccessControl("ebVendorSite");
				result += SetEBAccessControl("ebManufacturer");
				result += SetEBAccessControl("ebManufacturerPart");
				result += SetEBAccessControl("ebBuyer");

				UserControlContainer ucc = 
					(UserControlContainer)this.FindControl ("uccContact");
				ucc.Enabled = false;
				ucc.AppletMoniker = "Welririx.Resources.ContactDisableCanEditApplet";
			}
			return result;
		}
		//-----------------------------------------------------------------------
		/// <summary>Set up the Access control.</summary>
		/// <returns>Result</returns>
		/// <param name="ebID">The name of the edit box</param>
		public Welririx.Core.Result SetEBAccessControl (string ebID)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			object c = this.FindControl(ebID);
			// Fields that only exist in some swapped sub-views may be absent. A missing control is
			// skipped rather than cast.
			if (c != null)
			{
				EditBox eb = (EditBox)c;
				eb.Enabled = false;
			}
			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>This method sets the Line Item status combobox to the current status</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result SetLineItemStatus()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			string sTemp ="";

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//get the status textbox control and set it to to the current status
			Welririx.Core.Configuration.EnumerationUtil enuFinder = 
				Welririx.Core.ServerApplication.EnumerationsConfig.GetEnumerationUtil(
				typeof(RequisitionStatus));
			sTemp = enuFinder.GetDisplayText(oLineItem.Status);
			EditBox eb = (EditBox)this.FindControl("ebStatus");
			// If the status box is not found directly, it is set through the matching-name lookup,
			// which also reaches controls inside the swapped sub-view.
			if(eb != null)
			{
				eb.Text = sTemp;
			}
			else
			{
				result += this.SetControlValueContaining ("ebStatus", sTemp);
			}
			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>This method handles changes in the selection the Item 
		/// Type drop down box.</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnChangeItemType()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			string sTemp;

			//Update the ItemType combotbox either By request type
			sTemp = (this.GetControlValueContaining("ddbRequestType")).ToString();
			// Issue and transfer requests only support catalogued parts, so the item type is
			// forced before the visibility check below.
			if(sTemp.Equals("IssueRequest") ||
				sTemp.Equals("TransferRequest"))
			{
				result += this.SetControlValueContaining ("ddbItemType", "CatalogedPart");
			}

			//Update the controls based on the value of item type combobox
			sTemp = (this.GetControlValueContaining("ddbItemType")).ToString();
			if(sTemp.ToLower().Equals("catalogedpart"))
			{
				//Show the PartNo Control
				result += this.SetControlAttribute ("ebPartNumber", "Visible", true);
			}
			else
			{
				//Hide the PartNo Control
				result += this.SetControlAttribute ("ebPartNumber", "Visible", false);
				// The hidden part number is blanked so that a stale number does not carry into the
				// save for non-catalogued parts or services.
				result += this.SetControlValueContaining ("ebPartNumber", "");
			}

			//Set the UOM information
			result += this.UpdatePartUOMInfo();
			return result;
		}

		//---------------------------------------------------------------------
		/// <summary>Called when the request type changes</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnChangeRequestType()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			object ddrt = this.GetControlValueContaining("ddbRequestType");
			string sTemp = null;
			if (ddrt !=null) sTemp = ddrt.ToString();

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			// On the first load the dropdown may not yet have a value, so the component's stored
			// request type is used instead.
			if (ddrt == null)
			{
				sTemp = oLineItem.RequestType.ToString();
			}

			switch(sTemp)
			{
				case "IssueRequest":
					//show the issue request applet
					result += SwapView("uccSwap",
						base.PagePath + "/LineItem_Issue.ascx");
					break;
				case "TransferRequest":
					//show the Transfer Request Applet
					result += SwapView("uccSwap", 
						base.PagePath + "/LineItem_Transfer.ascx");
					break;
				case "PurchaseRequest":
					//show the PURCHASE REQUEST Applet and set the appropiate fields
					result += SwapView("uccSwap", 
						base.PagePath + "/LineItem_Purchase.ascx");

					// This loads the purchase order line linked to this line so the purchase order
					// key can be shown. For a line not yet on an order, the key shown is whatever
					// LoadByKey leaves in place.
					IPurchaseOrderLineItem oPORequest = (IPurchaseOrderLineItem) base.NewComponent("Welririx.Inventory.MaterialsManagement.PurchaseOrderLineItem");
					oPORequest.PurchaseOrderLineItemKey = oLineItem.POLineItem.PurchaseOrderLineItemKey;
					result += oPORequest.LoadByKey();
				
					EditBox ebPO = (EditBox)this.FindControl("ebPurchaseOrder");
					if (ebPO != null)
					{
						ebPO.Text = oPORequest.PurchaseOrder.PurchaseOrderKey.ToString();
					}
					else 
					{
						result += this.SetControlValueContaining ("ebPurchaseOrder", oPORequest.PurchaseOrder.PurchaseOrderKey.ToString());
					}

					EditBox ebVPart = (EditBox)this.FindControl("ebVendorPart");
					if (ebVPart != null)
					{
						ebVPart.Text = oLineItem.SuggestedVendorPart.VendorPartNumber;
					}
					break;
			}

			// The item type is always re-evaluated, because a change of request type can force
			// "CatalogedPart".
			result += OnChangeItemType();
			return result;
		}
		//---------------------------------------------------------------------
		/// <summary>Save line item</summary>
		/// <include file='CodeDoc/VItemModify.xml' path='//Methods[@name="commit"]/*' />
		public Welririx.Core.Result SaveLineItem()
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			bool bCompValid = true;

			if (this.ValidatePageControls ())
			{
				result += base .ValidateChildApplets();

				//this code indicates verification error by child applet, suppress it to raise modal window
				if (!result.IsSuccess || result.Code == 1274994L)
				{
					bCompValid = false;
				}

			
				ILineItemSingle oLineItem = (ILineItemSingle) base.CompList.GetByID(m_BO_LineItem);
				string sReqType = (this.GetControlValueContaining("ddbRequestType")).ToString();
			
				// get all the controls and set the value accordingly
				string sItemType = (this.GetControlValueContaining("ddbItemType")).ToString();
				switch (sReqType)
				{
					case "IssueRequest":
						oLineItem.RequestType = RequisitionRequestType.IssueRequest;
						// The conversion branch runs only for catalogued issue requests whose
						// quantity was entered in issue units.
						if ((sItemType == "CatalogedPart") && (m_UOM == "UnitOfIssue"))
						{
							//we need to handle the UOI->UOS conversion here
							double dOldQuantity = 0.0;
							if (m_FromInfoviewer && m_EditLineItem)
							{
								// A fresh copy of the stored line is loaded so the issued and
								// reserved quantities come from the database rather than the
								// edited form.
								ILineItemSingle oOldLine = (ILineItemSingle)this.NewComponent ("Welririx.Inventory.MaterialsManagement.LineItemSingle");
								oOldLine.LineItemSingleKey = oLineItem.LineItemSingleKey;
								result += oOldLine.Load();
								oLineItem.QuantityIssued = oOldLine.QuantityIssued;
								oLineItem.QuantityReserved = oOldLine.QuantityReserved;
								dOldQuantity = oOldLine.Quantity;
							}
							// A difference below 0.00001 counts as unchanged, which absorbs
							// floating-point noise from the round trip through the form.
							if (m_FromInfoviewer && m_EditLineItem && Math.Abs(oLineItem.Quantity - dOldQuantity) < 0.00001)
							{
								// user has not changed quantity, so leave it untouched
								oLineItem.Quantity = dOldQuantity;
							}
							else if (oLineItem.Part.PartNumber.Length > 0 && oLineItem.SupplierStockArea.StockArea.Length > 0)
							{
								// the quantity was entered in issue units: store it in stock units
								// (a blank part or stock area is refused below; loading it here would
								// bring back the one it had before)
								string sUOS;
								double dMultiplier;
								result += this.GetUnitOfMeasureConversion(true, out sUOS, out dMultiplier);
								oLineItem.Quantity = oLineItem.Quantity * dMultiplier;
								// the box still holds issue units if this save is refused
								m_UOM = "UnitOfIssue";
							}
						}
						break;
					case "TransferRequest":
						oLineItem.RequestType = RequisitionRequestType.TransferRequest;
						break;
					case "PurchaseRequest":
						oLineItem.RequestType = RequisitionRequestType.PurchaseRequest;
						oLineItem.SuggestedVendorPart.VendorPartNumber = ((this.GetControlValueContaining("ebVendorPart"))).ToString();
						// An empty vendor part number skips the lookup, so a purchase request
						// without a suggested vendor part is accepted.
						if (oLineItem.SuggestedVendorPart.VendorPartNumber.Length > 0)
						{
							// The vendor code is copied first because the vendor part is looked up
							// by its own identifier together with that vendor.
							oLineItem.SuggestedVendorPart.Vendor.Code = oLineItem.SuggestedVendor.Code;
							result += oLineItem.SuggestedVendorPart.Vendor.LoadByID();
							oLineItem.SuggestedVendorPart.IsDeleted = 0;
							result += oLineItem.SuggestedVendorPart.LoadByID();
							// A lookup that succeeds but finds no row means the number does not
							// exist for this vendor. That is a user error, not a system failure.
							if (result.IsSuccess && result.IsNoDataFound)
							{
								// Vendor Part not found, tell the user
								string sErrMsg ="VendorInvalid";
								result += this.LoadLocalString (ref sErrMsg, sErrMsg);
								string sDecName = this.GetDecoratedName("ebVendorPart");
								result += this.SetValidationMessage (sDecName, sErrMsg);
								bCompValid = false;
							}
						}
						break;
				}
				switch (sItemType)
				{
					case "CatalogedPart":
						oLineItem.ItemType = RequisitionItemType.CatalogedPart;

						//We need to check if the part number is empty or not
						if (oLineItem.Part.PartNumber.Length == 0)
						{
							//Part number is mandatory, we need to display an error to indicate this
							string sErrMsg ="PartNoRequired";
							result += this.LoadLocalString (ref sErrMsg, sErrMsg);
							result += this.SetValidationMessage ("ebPartNumber", sErrMsg);
							bCompValid = false;
						}
						else
						{
							//We need to check this part number is in the List
							oLineItem.Part.IsDeleted = 0;			// it may get deleted, so also get the deleted ones
							// Plain assignment replaces the accumulated result. Errors gathered
							// before this point, including those behind bCompValid being false, no
							// longer appear in the returned result.
							result = oLineItem.Part.Load();
							if (result.IsSuccess && result.IsNoDataFound)
							{
								string sErrMsg = "InvalidPartNo";
								result += this.LoadLocalString (ref sErrMsg, sErrMsg);
								result += this.SetValidationMessage ("ebPartNumber", sErrMsg);
								bCompValid = false;
							}
						}
						
						// A supplier stock area is required for issue and transfer requests only.
						if (oLineItem.SupplierStockArea.StockArea.Length == 0 && sReqType != "PurchaseRequest") // is optional for purchase requests
						{
							string sErrMsg = "StkAreaRequired";
							result += this.LoadLocalString (ref sErrMsg, sErrMsg);
							result += this.SetValidationMessage (this.GetDecoratedName("ebSupplierSA"), sErrMsg);
							bCompValid = false;
						}
						else if(sReqType != "PurchaseRequest")
						{
							oLineItem.SupplierStockArea.IsDeleted = 0; // it may get deleted, so also get the deleted ones
							result += oLineItem.SupplierStockArea.Load();                        
							if (result.IsSuccess && result.IsNoDataFound)
							{
								string sErrMsg = "InvalidStkArea";
								result += this.LoadLocalString (ref sErrMsg, sErrMsg);
								result += this.SetValidationMessage (this.GetDecoratedName("ebSupplierSA"), sErrMsg);
								bCompValid = false;
							}
						}
						// The part and stock area loads above must have succeeded before the
						// part's stock unit is used.
						if (bCompValid)
						{
							//now that we know the part, we can determine the UOS
							if (oLineItem.UnitOfStock.Code.Trim().Length == 0)
							{
								//this is left blank program, we need to set it to UOS for the part
								oLineItem.UnitOfStock.Code = oLineItem.Part.StockUnitOfMeasure.Code;
							}
							if (bCompValid)
							{
								if (sReqType == "PurchaseRequest")
								{
									//we need to find if there are items of this sort in the stock area
									//so that we can verify if the user is allowed to order this

									result += AllowPurchaseRequests(oLineItem.Part, out bCompValid);

									if (!bCompValid)
									{
										// purchase requests are not allowed
										string sErrMsg = "PurchaseRequestNotAllowed";
										result += this.LoadLocalString (ref sErrMsg, sErrMsg);
										result += this.SetValidationMessage ("ddbRequestType", sErrMsg);
									}
								}
							}
						}
						break;
					case "NonCatalogedPart":
						oLineItem.ItemType = RequisitionItemType.NonCatalogedPart;
						break;
					case "Service":
						oLineItem.ItemType = RequisitionItemType.Service;
						break;
				}

				if (bCompValid)
				{
					if (m_FromInfoviewer)
					{
						//Within Requisition InfoViewer
						if(m_EditLineItem)
							result += oLineItem.UpdateLineItemSingle();
						else
						{
							//when adding a new line item, we need to find a line number for this
							int iLine = 0;
							// The new line number is one above the highest existing number, not
							// the count. For lines 1, 2 and 5 the new line gets 6, so gaps are
							// never reused.
							foreach (ILineItemSingle oLine in oLineItem.Requisition.LineItems)
							{
								if (oLine.LineItem > iLine) iLine = oLine.LineItem;
							}
							iLine++; // we need one too high
							oLineItem.LineItem = iLine;

							result += oLineItem.AddLineItemSingle();
						}
						result += this.CloseModalView(false, null);
					}
					else
					{
						//Within Requisition DetailApplet while adding a line item
						result += this.CloseModalView(true, oLineItem, m_EditLineItem);
					}
				}
			}
			return result;
		}

		//---------------------------------------------------------------------
		/// <summary>This method will update the Unit of Measurement label</summary>
		/// <param name="sCode">The code that should be placed in the label</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result UpdateUOM(string sCode)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			result += this.SetControlValueContaining ("ebUOM1", sCode);
			result += this.SetControlValueContaining ("ebUOM2", sCode);
			result += this.SetControlValueContaining ("ebUOM3", sCode);
			result += this.SetControlValueContaining ("ebUOM4", sCode);
			result += this.SetControlValueContaining ("ebUOM5", sCode);
			result += this.SetControlValueContaining ("ebUOM6", sCode);
			result += this.SetControlValueContaining ("ebUOM7", sCode);
			result += this.SetControlValueContaining ("ebUOM8", sCode);
			result += this.SetControlValueContaining ("ebUOM9", sCode);

			// Results from the setters are discarded on purpose, because most of these label
			// controls exist only in some sub-views.
			return Welririx.Core.Result.Success;
		}

		/// <summary>This procedure Load the latest part information Based on the data</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result UpdatePartUOMInfo()
		{
			//Checking the part info from the part number
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			// The part is reloaded if either a number was typed or a key is already known.
			if(oLineItem.Part.PartNumber.Length > 0 || oLineItem.Part.PartKey > 1)
			{
				oLineItem.Part.IsDeleted = 0;			// it may get deleted, so also get the deleted ones
				result += oLineItem.Part.Load();
			}

			if (result.IsSuccess && oLineItem.Part.PartKey > 1)
			{
			
				oLineItem.UnitOfStock.Code = oLineItem.Part.StockUnitOfMeasure.Code;
				result += this.UpdateUOM(oLineItem.UnitOfStock.Code);
			}
			else
			{
				// When no valid part is found, the stock unit is cleared so the labels do not show
				// the previous part's unit.
				oLineItem.UnitOfStock.Code = "";
				result += this.UpdateUOM(oLineItem.UnitOfStock.Code);
			}
			return result;
		}

		/// <summary>Called once the part number Value Changed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result UpdatePartInfo ()
		{
			//Checking the part info from the part number
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//If part number is empty, we need to reset the controls to the default
			if (oLineItem.Part.PartNumber.Length > 0 )
			{
				result += UpdatePartUOMInfo();
				result += this.SetControlValueContaining("ebDescription", oLineItem.Part.Description);
			}
			else
			{
				oLineItem.UnitOfStock.Code = "";
				result += this.UpdateUOM(oLineItem.UnitOfStock.Code);
			}
			return result;
		}
		/// <summary>Called when the part number changes and lookup is not used.</summary>
		/// <param name="sPartName">The new Part No</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result UpdatePartInfo (string sPartName)
		{
			//initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//We need to check if the part is deleted or not if yes we cancel this operation
			oLineItem.Part.PartNumber = sPartName;
			oLineItem.Part.IsDeleted = 0;			// it may get deleted, so also get the deleted ones
			result += oLineItem.Part.Load();

			//If part number is empty, we need to reset the controls to the default
			if (oLineItem.Part.PartNumber.Length > 0 )
			{
				result +=UpdatePartUOMInfo();
				result += this.SetControlValueContaining("ebDescription", oLineItem.Part.Description);
			}
			else
			{
				oLineItem.UnitOfStock.Code = "";
				result += this.UpdateUOM(oLineItem.UnitOfStock.Code);
			}
			return result;
		}
		/// <summary>Get the Unit of Measure for conversion. Is adding stocks</summary>
		/// <param name="sUOM">-UnitOfIssue or UnitOfStock strings for REQ_UOMTYPE to be used.</param>
		/// <param name="dMultiplier">The conversion multiplayer</param>
		/// <param name="bUOI_to_UOS">If UOI to be converted to UOS Unit of Measure</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result GetUnitOfMeasureConversion(bool bUOI_to_UOS, out string sUOM, out double dMultiplier)
		{
			//initialize local variables
			sUOM = "";
			dMultiplier = 1.0;
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
			oLineItem.Part.IsDeleted = 0;			// it may get deleted, so also get the deleted ones
			result += oLineItem.Part.Load();
			oLineItem.SupplierStockArea.IsDeleted = 0;		// it may get deleted, so also get the deleted ones
			result += oLineItem.SupplierStockArea.Load();
			
			//does these part and stock area has stockinformation
			DBOperativeCollection dbOperativeCol = new DBOperativeCollection();
			string strBoName = "Inventory";
			string strBoOperativeCommonID = "StockInformation.Part.PartNumber";
		
			dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, oLineItem.Part.PartNumber));
			
			strBoOperativeCommonID = "StockInformation.StockArea.StockAreaKey";
			dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, oLineItem.SupplierStockArea.StockAreaKey));
			
			strBoOperativeCommonID = "StockInformation.PrimaryLocation";
			dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, "Y"));

			Welririx.Inventory.IStockInformation oStock = (Welririx.Inventory.IStockInformation)base.NewComponent ("Welririx.Inventory.StockInformation");

			// Stock information is only queried when both the stock area and the part have real
			// keys, meaning keys above 1.
			if ((oLineItem.SupplierStockArea.StockAreaKey > 1) && (oLineItem.Part.PartKey > 1))
			{	
				result += oStock.Load(dbOperativeCol);	

				// When no primary stock row is found, the outputs keep their defaults, an empty
				// unit and a multiplier of 1, and m_UOM is left unchanged.
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					if (bUOI_to_UOS)
					{
						sUOM = oStock.Part.StockUnitOfMeasure.Code;
						// Converting from issue units to stock units multiplies by the quantity
						// per issue unit. For example, 10 per issue unit times 3 issue units gives
						// 30 stock units.
						dMultiplier = oStock.QuantityPerUOI;
						m_UOM = "UnitOfStock";
					}
					else
					{
						sUOM = oStock.IssueUnitOfMeasure.Code;
						// A quantity per issue unit of zero would divide by zero, so the
						// multiplier falls back to 1.
						if (oStock.QuantityPerUOI == 0)
						{
							dMultiplier = 1.0;
						}
						else
						{
							// This is the reverse conversion. With 4 per issue unit the multiplier
							// is 0.25, so 8 stock units become 2 issue units.
							dMultiplier = 1/oStock.QuantityPerUOI;
						}
						m_UOM = "UnitOfIssue";
					}
				}
			}
			else
			{
				sUOM = oLineItem.Part.StockUnitOfMeasure.Code;
				dMultiplier = oLineItem.Part.QuantityPerStockUnitOfMeasure;
				m_UOM = "UnitOfStock";
			}
			return result;
		}
		/// <summary>This method will Submit The line item - This method will called from Posting view
		/// This method will submitted once the save line item button clicked - This is part of
		/// the new design</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnSubmitLineItem()
		{
			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//Use this to Magically submit the line item
			result += oLineItem.SubmitLineItem();

			if (result.IsSuccess)
			{
				//if success get the new rejection status
				result += this.SetLineItemStatus();
			}
			return result;
		}

		/// <summary>Cancels a Line Item When Called</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnCancelLineItem()
		{

			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//Use this to Magically cancel the line item
			result += oLineItem.CancelLineItem();

			if (result.IsSuccess)
			{
				//if success get the new rejection status
				result += this.SetLineItemStatus();
			}
			return result;
		}

		/// <summary>Approve a Line Item When Called</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnApproveLineItem()
		{
			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//Use this to Magically approve the line item
			result += oLineItem.ApproveLineItem();

			if (result.IsSuccess)
			{
				//if success get the new rejection status
				result += this.SetLineItemStatus();
			}
			return result;
		}

		/// <summary>Rejecte a Line Item When Called</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnRejectLineItem()
		{

			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oLineItem = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			//Use this to Magically reject the line item
			result += oLineItem.RejectLineItem();

			if (result.IsSuccess)
			{
				//if success get the new rejection status
				result += this.SetLineItemStatus();
			}
			return result;
		}
		/// <summary>Closes the Applet</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnClose()
		{
			return this.CloseModalView (false, null);
		}

		private Welririx.Core.Result AllowPurchaseRequests(IPartCatalog oPC, out bool bPurchaseRequestsAllowed)
		{
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			Welririx.Inventory.IStockInformation oStock = (Welririx.Inventory.IStockInformation)base.NewComponent ("Welririx.Inventory.StockInformation");
			bPurchaseRequestsAllowed = true;

			// do this only if we know the stock area
			if (m_StockAreaID.Length > 0)
			{
				//does these part and stock area has stockinformation
				DBOperativeCollection dbOperativeCol = new DBOperativeCollection();
				string strBoName = "Inventory";
				string strBoOperativeCommonID = "StockInformation.StockArea.StockArea";
		
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, m_StockAreaID));
			
				strBoOperativeCommonID = "StockInformation.StockArea.IsDeleted";
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, 0));
			
				strBoOperativeCommonID = "StockInformation.Part.PartNumber";
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, oPC.PartNumber));
			
				strBoOperativeCommonID = "StockInformation.Part.IsDeleted";
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, 0));
			
				strBoOperativeCommonID = "StockInformation.StockLocation.IsDeleted";
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, 0));
			
				strBoOperativeCommonID = "StockInformation.IsDeleted";
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, 0));
			
				strBoOperativeCommonID = "StockInformation.PrimaryLocation";
				dbOperativeCol.Add (new IDOperativeByCommonID (strBoName, strBoOperativeCommonID, ComparisonOperator.EqualsTo, "Y"));

				result += oStock.Load(dbOperativeCol);
				// If no matching live primary stock row exists, purchase requests stay allowed.
				// Only an existing row can forbid them, through CanBeOrdered.
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					bPurchaseRequestsAllowed = oStock.CanBeOrdered;
				}
			}
			return result;
		}

		/// <summary>This method clears the supplier site from the current Line Item component</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnClearVendorSite(params object[] val)
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			ILineItemSingle oComp = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
  
			// Clears out the current Vendor Site
			oComp.SuggestedVendorSite.ContactKey = 1;
			oComp.SuggestedVendorSite.Identity.IdentityKey = 1;
			result += oComp.SuggestedVendorSite.LoadByKey();
			result += this.SetControlValueContaining("ebVendorSite", oComp.SuggestedVendorSite.Identity.FullName);
            
			// Return final result of operations
			return result;
		}
		/// <summary>Call Vendor Site popup applet to allow user to filter the contacts to be displayed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnVendorSitePopup()
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oComp = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);

			result += base.CallChildApplet ("Welririx.Resources.ContactLookUpApplet", 
				new Welririx.UI.Web.Events.EventDelegate(VendorSitePopupClosed), 
				oComp.SuggestedVendorSite.ContactKey);

			return result;
		}

		/// <summary>Closes the Vendor Contact Popup applet and returns response</summary>
		/// <param name="info">Array inside which the contact key is passed</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result VendorSitePopupClosed (params object[] info)
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			if (info != null && info.Length > 0)
			{
				int iContactKey = Welririx.Core.Converter.CastToInt (info [0]);
				ILineItemSingle oComp = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
				
				oComp.SuggestedVendorSite.ContactKey = iContactKey;
				result += oComp.SuggestedVendorSite.LoadByKey();
				result += this.SetControlValueContaining("ebVendorSite", oComp.SuggestedVendorSite.Identity.FullName);
			}
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Calls the Part Popup to look up and from a list of parts
		/// which calls OnPartPopupClosed to acquire the information once the popup is closed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnPartPopup()
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			string sPartNumber = string.Empty;
			sPartNumber  = (string) this.GetControlValContaining ("ebPartNumber");

			// call part list popup applet
			result = base.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", 
				new Welririx.UI.Web.Events.EventDelegate(OnPartPopupClosed), 
				sPartNumber );
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Called when the part popup closed</summary>
		/// <param name="parameters">The returned parameters from the popup</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnPartPopupClosed(params object[] parameters)
		{
			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			if (parameters != null && 
				parameters.Length > 0 && parameters [0] is string)
			{
				string sPartNo = parameters [0].ToString();
				// This reads a second element even though the check above only guarantees one, so
				// the popup must always return two values.
				string sPartNoDesc = parameters [1].ToString();
			
				result += this.SetControlValue ("ebPartNumber", sPartNo);
				result += this.UpdatePartInfo(sPartNo);
			}
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Calls the Stock Area Popup to look up and from a list of stock areas
		/// which calls OnStockAreaPopupClosed to acquire the information once the popup is closed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnStockAreaPopup()
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			// The same handler serves more than one stock area box. The event's source id selects
			// which box is read, and which box receives the value when the popup closes.
			string sStockArea = this.GetControlValueContaining (this.VContext.SourceID).ToString();

			// call stock area popup applet
			result = base.CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", 
				new Welririx.UI.Web.Events.EventDelegate(OnStockAreaPopupClosed), 
				true, sStockArea );
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Called when the stock Area popup closed</summary>
		/// <param name="parameters">The returned parameters from the popup</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnStockAreaPopupClosed(params object[] parameters)
		{
			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			if (parameters != null && 
				parameters.Length > 0 && parameters [0] is string)
			{
				string sStockArea = parameters [0].ToString();
			
				// The value goes back to the box that opened the popup, identified by the same
				// source id.
				result += this.SetControlValue (this.VContext.SourceID, sStockArea);
			}
			return result;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Calls the Vendor CatalogPopup to look up and from a list of vendor parts
		/// which calls OnVendorCatalogClosed to acquire the information once the popup is closed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnVendorCatalogPopup()
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;

			ILineItemSingle oComp = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
			string sVendorPartNumber = this.GetControlValueContaining ("ebVendorPart").ToString();
			if (oComp.SuggestedVendor.Code.Length > 0)
			{
				result += oComp.SuggestedVendor.Load();
			}
			result = base.CallChildApplet ("Welririx.Inventory.VendorPartCatalog.VendorLookupPopupApplet", 
				new Welririx.UI.Web.Events.EventDelegate(OnReturnFromVendorCatalogPopup), 
				oComp.SuggestedVendor.VendorKey, sVendorPartNumber);
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Called when the Vendor CatalogPopup closed</summary>
		/// <param name="parameters">The returned parameters from the popup</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnReturnFromVendorCatalogPopup (params object[] parameters)
		{
			//Initialize variables 
			Welririx.Core.Result result = Welririx.Core.Result.Success;
      
			// Only a single integer, the vendor catalog key, is accepted. Any other return, such
			// as a cancel, leaves the line unchanged.
			if (parameters != null &&  parameters.Length == 1 && parameters [0] is int)
			{
				int iVendorCatalogKey = (int)parameters [0];
				//Reset the Vendor Part not generate infinite loop here.
				ILineItemSingle oComp = (ILineItemSingle)base.CompList.GetByID(m_BO_LineItem);
				oComp.SuggestedVendorPart.VendorCatalogKey = iVendorCatalogKey;
				oComp.SuggestedVendorPart.IsDeleted = 0;
				result += oComp.SuggestedVendorPart.LoadByKey();
       
				// The vendor code is taken from the chosen catalog entry, so the vendor and vendor
				// part stay consistent for the lookup in SaveLineItem.
				oComp.SuggestedVendor.Code = oComp.SuggestedVendorPart.Vendor.Code;
				result += this.SetControlValueContaining ("ebVendorPart", oComp.SuggestedVendorPart.VendorPartNumber);
			}

			return result;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Calls the Vendor Popup to look up and from a list of vendor 
		/// which calls OnVendorPopupClosed to acquire the information once the popup is closed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnVendorPopup()
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			string sVendor = (string)this.GetControlValContaining ("ebVendor");
			result = base.CallChildApplet("Welririx.Resources.VendorPopupApplet", 
				new Welririx.UI.Web.Events.EventDelegate(OnVendorPopupClosed), 
				sVendor);
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Called when the Vendor popup closed</summary>
		/// <param name="parameters">The returned parameters from the popup</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnVendorPopupClosed(params object[] parameters)
		{
			//Initialize local variable
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			if (parameters != null && 
				parameters.Length > 0)
			{
				string sOrg = parameters [0].ToString();
				// The decorated name is used because the vendor box sits inside the swapped
				// sub-view.
				string sID = base.GetDecoratedName("ebVendor");
				result += this.SetControlValue(sID, sOrg);
			}
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Calls the Manufacturer Popup to look up and from a list of Manufacturer
		/// which calls OnManufacturerPopupClosed to acquire the information once the popup is closed</summary>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnManufacturerPopup()
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			string sManufacturer = (string)this.GetControlValContaining ("ebManufacturer");
			result = base.CallChildApplet("Welririx.Resources.ManufacturerPopupApplet", 
				new Welririx.UI.Web.Events.EventDelegate(OnManufacturerPopupClosed), 
				sManufacturer);
			return result;
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>Called when the Manufacturer popup closed</summary>
		/// <param name="parameters">The returned parameters from the popup</param>
		/// <returns>Result</returns>
		public Welririx.Core.Result OnManufacturerPopupClosed(params object[] parameters)
		{
			//Initialize local variables
			Welririx.Core.Result result = Welririx.Core.Result.Success;
			if (parameters != null && 
				parameters.Length > 0)
			{
				string sOrg = parameters [0].ToString();
				string sID = base.GetDecoratedName("ebManufacturer");
				result += this.SetControlValue(sID, sOrg);
			}
			return result;
		}
	}//end of public class LineItemApplet : Welririx.UI.Web.ChildVisualApplet
} //end of namespace Welririx.Inventory.MaterialsManagement
