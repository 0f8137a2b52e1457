// Stand-in for the ERP's Resources and Work Management modules (Welririx.Resources,
// Welririx.WorkManagement): employees, contacts and identities, vendors and vendor parts, units
// of measure, activity definitions and work orders. Not part of the Materials Management module.
using Welririx.Core.Business;

namespace Welririx.Resources
{
    public interface IEmployeeBase : IComponent
    {
        int EmployeeKey { get; set; }
        string EmployeeID { get; set; }
    }

    public interface IEmployee : IEmployeeBase
    {
        string FirstName { get; set; }
        string LastName { get; set; }
    }

    public class Employee : Component, IEmployee
    {
        protected internal override string[] IDFields => new[] { "EmployeeID" };
        public int EmployeeKey { get => Get<int>(); set => Set(value); }
        public string EmployeeID { get => Get<string>(); set => Set(value); }
        public string FirstName { get => Get<string>(); set => Set(value); }
        public string LastName { get => Get<string>(); set => Set(value); }
    }

    public interface IIdentity : IComponent
    {
        int IdentityKey { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string FullName { get; set; }
    }

    public class Identity : Component, IIdentity
    {
        public int IdentityKey { get => Get<int>(); set => Set(value); }
        public string FirstName { get => Get<string>(); set => Set(value); }
        public string LastName { get => Get<string>(); set => Set(value); }
        public string FullName { get => Get<string>(); set => Set(value); }
    }

    /// <summary>A contact is found by its identity when that is set.</summary>
    public interface IContact : IComponent
    {
        int ContactKey { get; set; }
        IIdentity Identity { get; set; }
    }

    public class Contact : Component, IContact
    {
        protected internal override string[] IDFields => new[] { "Identity" };
        public int ContactKey { get => Get<int>(); set => Set(value); }
        public IIdentity Identity { get => Sub<IIdentity>(); set => Set(value); }
    }

    public interface IVendor : IComponent
    {
        int VendorKey { get; set; }
        string Code { get; set; }
        string Name { get; set; }
    }

    public class Vendor : Component, IVendor
    {
        protected internal override string[] IDFields => new[] { "Code" };
        public int VendorKey { get => Get<int>(); set => Set(value); }
        public string Code { get => Get<string>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
    }

    /// <summary>A vendor's catalog entry, found by its number together with its vendor.</summary>
    public interface IVendorPart : IComponent
    {
        int VendorCatalogKey { get; set; }
        string VendorPartNumber { get; set; }
        IVendor Vendor { get; set; }
        string Description { get; set; }
        int IsDeleted { get; set; }
    }

    public class VendorPart : Component, IVendorPart
    {
        protected internal override string KeyField => "VendorCatalogKey";
        protected internal override string[] IDFields => new[] { "VendorPartNumber", "Vendor" };
        public int VendorCatalogKey { get => Get<int>(); set => Set(value); }
        public string VendorPartNumber { get => Get<string>(); set => Set(value); }
        public IVendor Vendor { get => Sub<IVendor>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public int IsDeleted { get => Get<int>(); set => Set(value); }
    }

    public interface IUnitOfMeasure : IComponent
    {
        int UnitOfMeasureKey { get; set; }
        string Code { get; set; }
        string Description { get; set; }
    }

    public class UnitOfMeasure : Component, IUnitOfMeasure
    {
        protected internal override string[] IDFields => new[] { "Code" };
        public int UnitOfMeasureKey { get => Get<int>(); set => Set(value); }
        public string Code { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
    }
}

namespace Welririx.WorkManagement
{
    public interface IActivityDefinition : IComponent
    {
        int ActivityDefinitionKey { get; set; }
        string ActivityCode { get; set; }
        string Description { get; set; }
    }

    public class ActivityDefinition : Component, IActivityDefinition
    {
        protected internal override string[] IDFields => new[] { "ActivityCode" };
        public int ActivityDefinitionKey { get => Get<int>(); set => Set(value); }
        public string ActivityCode { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
    }

    public interface IWorkOrder : IComponent
    {
        int WorkOrderKey { get; set; }
        int WorkOrderNumber { get; set; }
        string Description { get; set; }
    }

    public class WorkOrder : Component, IWorkOrder
    {
        public int WorkOrderKey { get => Get<int>(); set => Set(value); }
        public int WorkOrderNumber { get => Get<int>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
    }
}
