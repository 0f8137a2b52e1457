// Stand-ins for the other modules' applets that the module opens by moniker: lookups list rows of
// a data-file table and return the chosen one in the form the caller's callback reads; viewers and
// transaction screens show what they were opened with and close. Not part of the module.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public abstract class StandInApplet : ChildVisualApplet
    {
        protected object[] Args = new object[0];
        protected internal override string PageUrl => "~/Platform/StandIn.aspx";

        public override Result InitView() => InitView(new object[0]);

        public Result InitView(params object[] args)
        {
            Args = args ?? new object[0];
            return OpenModalWindow(PageUrl, 800, 600, GetType().Name);
        }

        protected virtual DataTable Rows() => null;
        protected virtual string KeyColumn => null;
        protected virtual object[] Chosen(GridState grid) => new object[0];
        protected virtual object[] CancelValues => new object[0];

        protected internal override Result InitialLoad()
        {
            ((Label)FindControl("lblInfo")).Text = "Opened with: " + string.Join("; ", Args.Select(Describe));
            var grid = (Grid)FindControl("gRows");
            grid.KeyColumn = KeyColumn;
            grid.RowRule = KeyColumn == null ? null : "Choose";
            return grid.AddData(Rows());
        }

        /// <summary>Returns the chosen row to the caller.</summary>
        public Result Choose(object key) => CloseModalView(true, Chosen((GridState)GetControlValueContaining("gRows")));
        public Result Cancel() => CloseModalView(false, CancelValues);

        static string Describe(object a)
        {
            if (a is GridState.GridRowCollection rows)
                return "rows [" + string.Join(" / ", rows.Cast<GridState.GridRow>().Select(r =>
                    string.Join(" ", r.Cells.Cast<GridState.GridCell>().Select(c => c.Column.ID + "=" + c.Value)))) + "]";
            if (a is IEnumerable list && !(a is string)) return "[" + string.Join(", ", list.Cast<object>()) + "]";
            return Converter.CastToString(a);
        }

        protected static IEnumerable<DataRow> TableRows(string table, string keyColumn) =>
            Database.Table(table).Rows.Cast<DataRow>().Where(r => Converter.CastToInt(Database.Cell(r, keyColumn)) > 1);
    }

    /// <summary>Lists a table's rows (the blank row aside); columns are "Column" or "ID=Column".</summary>
    public abstract class StandInLookup : StandInApplet
    {
        readonly string table, key;
        readonly string[] columns;

        protected StandInLookup(string table, string key, params string[] columns) { this.table = table; this.key = key; this.columns = columns; }

        protected override string KeyColumn => key;
        protected virtual bool Filter(DataRow row) => true;

        protected override DataTable Rows()
        {
            var t = new DataTable();
            t.Columns.Add(key, typeof(int));
            foreach (string c in columns) t.Columns.Add(c.Split('=')[0]);
            foreach (DataRow r in TableRows(table, key).Where(Filter))
                t.Rows.Add(new object[] { Converter.CastToInt(Database.Cell(r, key)) }.Concat(columns.Select(c => Value(r, c.Split('=').Last()))).ToArray());
            return t;
        }

        /// <summary>A cell, or "Table.Column" of the row its column of that name points at.</summary>
        protected static object Value(DataRow r, string column)
        {
            string[] p = column.Split('.');
            if (p.Length == 1) return Database.Cell(r, column);
            var target = Database.FindByKey(Database.Table(p[0]), p[0] + "Key", Converter.CastToInt(Database.Cell(r, p[0])));
            return target == null ? null : Database.Cell(target, p[1]);
        }

        protected static object Cell(GridState grid, string column) => grid.SelectedRows[0].Cells[column].Value;
        protected static object[] Grid(GridState grid) => new object[] { grid };
    }

    /// <summary>Shows the row of a table with the key it was opened with.</summary>
    public abstract class StandInViewer : StandInApplet
    {
        readonly string table, key;
        protected StandInViewer(string table, string key) { this.table = table; this.key = key; }

        protected override DataTable Rows()
        {
            var t = new DataTable();
            t.Columns.Add("Field");
            t.Columns.Add("Value");
            var row = Database.FindByKey(Database.Table(table), key, Converter.CastToInt(Args.FirstOrDefault()));
            if (row != null) foreach (DataColumn c in row.Table.Columns) t.Rows.Add(c.ColumnName, Database.Cell(row, c.ColumnName));
            return t;
        }
    }
}

namespace Welririx.Inventory.Setup
{
    public class StockAreaPopupApplet : UI.Web.StandInLookup
    {
        public StockAreaPopupApplet() : base("StockArea", "StockAreaKey", "StockArea", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "StockArea") };
    }

    public class PartPopupApplet : UI.Web.StandInLookup
    {
        public PartPopupApplet() : base("PartCatalog", "PartKey", "PartNumber", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "PartNumber"), Cell(g, "Description") };
        protected override object[] CancelValues => new object[] { false };
    }
}

namespace Welririx.Inventory.PartCatalogApplet
{
    public class ShowAreaLocationsApplet : UI.Web.StandInLookup
    {
        public ShowAreaLocationsApplet() : base("StockLocation", "StockLocationKey", "StockLocation=LocationName", "StockArea.StockArea") { }
        protected override bool Filter(System.Data.DataRow row) =>
            string.Equals(Core.Converter.CastToString(Args.FirstOrDefault()), (string)Value(row, "StockArea.StockArea"), StringComparison.OrdinalIgnoreCase);
        protected override object[] Chosen(UI.Web.Controls.GridState g) => Grid(g);
    }

    public class CatalogInfoViewerApplet : UI.Web.StandInViewer { public CatalogInfoViewerApplet() : base("PartCatalog", "PartKey") { } }
}

namespace Welririx.Inventory.PickLists
{
    public class PickListLookupPopupApplet : UI.Web.StandInLookup
    {
        public PickListLookupPopupApplet() : base("PickList", "PickListKey", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "PickListKey") };
    }

    public class PickListInfoViewerApplet : UI.Web.StandInViewer
    {
        public PickListInfoViewerApplet() : base("PickList", "PickListKey") { }

        /// <summary>The pick list's fields, then a row per item: stock item, quantity needed and requisition line.</summary>
        protected override DataTable Rows()
        {
            DataTable t = base.Rows();
            foreach (DataRow r in TableRows("PickListItem", "PickListItemKey").Where(r => Database.Cell(r, "PickList") == Converter.CastToString(Args.FirstOrDefault())))
                t.Rows.Add("Item", "StockInformation " + Database.Cell(r, "StockInformation") + ", QuantityNeeded " + Database.Cell(r, "QuantityNeeded")
                    + ", RequisitionLineItem " + Database.Cell(r, "RequisitionLineItem"));
            return t;
        }
    }
}

namespace Welririx.Inventory.VendorPartCatalog
{
    public class VendorLookupPopupApplet : UI.Web.StandInLookup
    {
        public VendorLookupPopupApplet() : base("VendorPart", "VendorCatalogKey", "VendorPartNumber", "Description", "Vendor.Code") { }
        protected override bool Filter(System.Data.DataRow row) =>
            Core.Converter.CastToInt(Args.FirstOrDefault()) <= 1 || Core.Converter.CastToInt(Core.Data.Database.Cell(row, "Vendor")) == Core.Converter.CastToInt(Args[0]);
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "VendorCatalogKey") };
    }
}

namespace Welririx.Inventory.Transactions
{
    public class MaterialsManagerReserveApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerIssueApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerReceiptApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerPOReceiptApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerAdjustApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerTransferApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerAssembleApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerDisassembleApplet : UI.Web.StandInApplet { }
    public class MaterialsManagerDirectShipmentApplet : UI.Web.StandInApplet { }
}

namespace Welririx.WorkManagement
{
    public class WorkOrderLookupApplet : UI.Web.StandInLookup
    {
        public WorkOrderLookupApplet() : base("WorkOrder", "WorkOrderKey", "WorkOrderNumber", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => Grid(g);
    }

    public class WorkOrderPopupApplet : UI.Web.StandInLookup
    {
        public WorkOrderPopupApplet() : base("WorkOrder", "WorkOrderKey", "WorkOrderNumber", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => Grid(g);
    }

    public class GroupProjectLookupApplet : UI.Web.StandInLookup
    {
        public GroupProjectLookupApplet() : base("GroupProject", "GroupProjectKey", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => Grid(g);
    }

    public class ActivityInfoviewerApplet : UI.Web.StandInViewer { public ActivityInfoviewerApplet() : base("ActivityDefinition", "ActivityDefinitionKey") { } }
    public class WorkOrderInfoviewerApplet : UI.Web.StandInViewer { public WorkOrderInfoviewerApplet() : base("WorkOrder", "WorkOrderKey") { } }
}

namespace Welririx.CRM
{
    public class SRLookupApplet : UI.Web.StandInLookup
    {
        public SRLookupApplet() : base("ServiceRequest", "ServiceRequestKey", "Description") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => Grid(g);
    }
}

namespace Welririx.Resources
{
    public class ContactLookUpApplet : UI.Web.StandInLookup
    {
        public ContactLookUpApplet() : base("Contact", "ContactKey", "Identity.FullName") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "ContactKey") };
    }

    public class VendorPopupApplet : UI.Web.StandInLookup
    {
        public VendorPopupApplet() : base("Vendor", "VendorKey", "Code", "Name") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "Code") };
    }

    public class ManufacturerPopupApplet : UI.Web.StandInLookup
    {
        public ManufacturerPopupApplet() : base("Manufacturer", "ManufacturerKey", "Name") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => new[] { Cell(g, "Name") };
    }
}

namespace Welririx.Search
{
    /// <summary>The platform's system search popup, here over contacts: the first cell of the
    /// chosen row is the contact's identity key.</summary>
    public class SystemSearchApplet : UI.Web.StandInLookup
    {
        public SystemSearchApplet() : base("Identity", "IdentityKey", "FullName") { }
        protected override object[] Chosen(UI.Web.Controls.GridState g) => Grid(g);
    }
}
