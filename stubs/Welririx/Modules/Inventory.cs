// Stand-in for the ERP's Inventory module (Welririx.Inventory): stock areas, parts, locations,
// stock information, pick lists and purchase orders, as small components on the stand-in data
// layer. Not part of the Materials Management module.
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.Inventory
{
    public interface IStockArea : IComponent
    {
        int StockAreaKey { get; set; }
        string StockArea { get; set; }
        string Description { get; set; }
        int IsDeleted { get; set; }
    }

    public class StockAreaRecord : Component, IStockArea
    {
        protected internal override string TableName => "StockArea";
        protected internal override string[] IDFields => new[] { "StockArea" };
        public int StockAreaKey { get => Get<int>(); set => Set(value); }
        public string StockArea { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public int IsDeleted { get => Get<int>(); set => Set(value); }
    }

    public interface IPartCatalog : IComponent
    {
        int PartKey { get; set; }
        string PartNumber { get; set; }
        string Description { get; set; }
        string PartClassification { get; set; }
        string SubClass { get; set; }
        int IsDeleted { get; set; }
        IUnitOfMeasure StockUnitOfMeasure { get; set; }
        double QuantityPerStockUnitOfMeasure { get; set; }
    }

    public class PartCatalog : Component, IPartCatalog
    {
        protected internal override string KeyField => "PartKey";
        protected internal override string[] IDFields => new[] { "PartNumber" };
        public int PartKey { get => Get<int>(); set => Set(value); }
        public string PartNumber { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public string PartClassification { get => Get<string>(); set => Set(value); }
        public string SubClass { get => Get<string>(); set => Set(value); }
        public int IsDeleted { get => Get<int>(); set => Set(value); }
        public IUnitOfMeasure StockUnitOfMeasure { get => Sub<IUnitOfMeasure>(); set => Set(value); }
        public double QuantityPerStockUnitOfMeasure { get => Get<double>(); set => Set(value); }
    }

    public interface IStockLocation : IComponent
    {
        int StockLocationKey { get; set; }
        string LocationName { get; set; }
        IStockArea StockArea { get; set; }
        int IsDeleted { get; set; }
    }

    public class StockLocation : Component, IStockLocation
    {
        public int StockLocationKey { get => Get<int>(); set => Set(value); }
        public string LocationName { get => Get<string>(); set => Set(value); }
        public IStockArea StockArea { get => Sub<IStockArea>(); set => Set(value); }
        public int IsDeleted { get => Get<int>(); set => Set(value); }
    }

    /// <summary>A part kept in a stock area at a location, with its quantities.</summary>
    public interface IStockInformation : IComponent
    {
        int StockInformationKey { get; set; }
        IStockArea StockArea { get; set; }
        IPartCatalog Part { get; set; }
        IStockLocation StockLocation { get; set; }
        string PrimaryLocation { get; set; }
        int IsDeleted { get; set; }
        bool CanBeOrdered { get; set; }
        IUnitOfMeasure IssueUnitOfMeasure { get; set; }
        double QuantityPerUOI { get; set; }
        double QuantityOnHand { get; set; }
        double QuantityAvailable { get; set; }
    }

    public class StockInformation : Component, IStockInformation
    {
        public int StockInformationKey { get => Get<int>(); set => Set(value); }
        public IStockArea StockArea { get => Sub<IStockArea>(); set => Set(value); }
        public IPartCatalog Part { get => Sub<IPartCatalog>(); set => Set(value); }
        public IStockLocation StockLocation { get => Sub<IStockLocation>(); set => Set(value); }
        public string PrimaryLocation { get => Get<string>(); set => Set(value); }
        public int IsDeleted { get => Get<int>(); set => Set(value); }
        public bool CanBeOrdered { get => Get<bool>(); set => Set(value); }
        public IUnitOfMeasure IssueUnitOfMeasure { get => Sub<IUnitOfMeasure>(); set => Set(value); }
        public double QuantityPerUOI { get => Get<double>(); set => Set(value); }
        public double QuantityOnHand { get => Get<double>(); set => Set(value); }
        public double QuantityAvailable { get => Get<double>(); set => Set(value); }
    }

    public interface IStockInformationCollection : IComponentCollection { }
    public class StockInformationCollection : ComponentCollection<StockInformation>, IStockInformationCollection { }

    /// <summary>The pick list's own reference to a requisition of the Materials Management module.</summary>
    public class RequisitionReference : Component
    {
        protected internal override string TableName => "Requisition";
        public int RequisitionKey { get => Get<int>(); set => Set(value); }
    }

    /// <summary>The pick list item's reference to a requisition line, found by requisition and line number.</summary>
    public class RequisitionLineReference : Component
    {
        protected internal override string TableName => "LineItemSingle";
        protected internal override string[] IDFields => new[] { "LineItem", "Requisition" };
        public int LineItemSingleKey { get => Get<int>(); set => Set(value); }
        public RequisitionReference Requisition { get => Sub<RequisitionReference>(); set => Set(value); }
        public int LineItem { get => Get<int>(); set => Set(value); }
    }

    public interface IPickListItem : IComponent
    {
        int PickListItemKey { get; set; }
        IStockInformation StockInformation { get; set; }
        double QuantityNeeded { get; set; }
        double QtyAvailable { get; set; }
        double QtyOnHand { get; set; }
        RequisitionLineReference RequisitionLineItem { get; set; }
    }

    public class PickListItem : Component, IPickListItem
    {
        public int PickListItemKey { get => Get<int>(); set => Set(value); }
        public IPickList PickList { get => Sub<IPickList>(); set => Set(value); }
        public IStockInformation StockInformation { get => Sub<IStockInformation>(); set => Set(value); }
        public double QuantityNeeded { get => Get<double>(); set => Set(value); }
        public double QtyAvailable { get => Get<double>(); set => Set(value); }
        public double QtyOnHand { get => Get<double>(); set => Set(value); }
        public RequisitionLineReference RequisitionLineItem { get => Sub<RequisitionLineReference>(); set => Set(value); }
    }

    public interface IPickListItemCollection : IComponentCollection { }
    public class PickListItemCollection : ComponentCollection<PickListItem>, IPickListItemCollection { }

    public interface IPickList : IComponent
    {
        int PickListKey { get; set; }
        string Description { get; set; }
        IStockArea StockArea { get; set; }
        IEmployee CreatedBy { get; set; }
        IActivityDefinition Activity { get; set; }
        IWorkOrder WorkOrder { get; set; }
        RequisitionReference Requisition { get; set; }
        IPickListItemCollection PickListItems { get; }
    }

    public class PickList : Component, IPickList
    {
        public int PickListKey { get => Get<int>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public IStockArea StockArea { get => Sub<IStockArea>(); set => Set(value); }
        public IEmployee CreatedBy { get => Sub<IEmployee>(); set => Set(value); }
        public IActivityDefinition Activity { get => Sub<IActivityDefinition>(); set => Set(value); }
        public IWorkOrder WorkOrder { get => Sub<IWorkOrder>(); set => Set(value); }
        public RequisitionReference Requisition { get => Sub<RequisitionReference>(); set => Set(value); }
        public IPickListItemCollection PickListItems => Children<IPickListItemCollection>("PickList");
    }

    public interface IPickListCollection : IComponentCollection { }
    public class PickListCollection : ComponentCollection<PickList>, IPickListCollection { }

    public interface IPurchaseOrder : IComponent
    {
        int PurchaseOrderKey { get; set; }
        string Description { get; set; }
    }

    public class PurchaseOrder : Component, IPurchaseOrder
    {
        public int PurchaseOrderKey { get => Get<int>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
    }
}
