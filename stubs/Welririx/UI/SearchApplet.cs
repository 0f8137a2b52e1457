// Stand-in for the platform's search applet (Welririx.Search): a search page holding the
// applet's criteria user control over a results grid. Not part of the module.
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
    public abstract class SearchApplet : VisualApplet
    {
        string criteria;

        protected internal override string PageUrl => "~/Platform/Search.aspx";

        protected Result InitView(bool modal, string criteriaControl)
        {
            criteria = criteriaControl;
            return SetViewPage(PageUrl);
        }

        protected internal override Result InitialLoad() => SwapView("uccCriteria", criteria) + base.InitialLoad();

        public virtual Result PerformSearch() => PerformSearch(new DBOperativeCollection(), false);

        /// <summary>Adds a filter for each filled bound criterion (Like for text, Equals otherwise)
        /// to operatives, and lists the first component's matching rows; a row opens through the
        /// applet's rule "Open" + component id.</summary>
        protected Result PerformSearch(DBOperativeCollection operatives, bool modal)
        {
            string id = CompList.IDs.First();
            var comp = (Component)CompList.GetByID(id);
            foreach (var b in Page.All<System.Web.UI.Control>(FindControl("uccCriteria")).OfType<IBound>())
            {
                if (string.IsNullOrEmpty(b.DataField) || string.IsNullOrWhiteSpace(Converter.CastToString(b.PostedValue))) continue;
                object value = CompList.Get(b.DataField);
                operatives.Add(new IDOperativeByCommonID("", b.DataField, value is string ? ComparisonOperator.Like : ComparisonOperator.Equals, value));
            }

            var meta = comp.Meta;
            var table = new DataTable();
            table.Columns.Add(meta.KeyField, typeof(int));
            var columns = meta.Columns.Where(p => p.Kind == PropertyKind.Scalar && p.Name != meta.KeyField).ToList();
            foreach (var p in columns) table.Columns.Add(p.Name);
            foreach (DataRow row in comp.Rows(operatives))
                table.Rows.Add(new object[] { Converter.CastToInt(Database.Cell(row, meta.KeyField)) }
                    .Concat(columns.Select(p => (object)Html.Display(Database.FromCell(Database.Cell(row, p.Name), p.Type)))).ToArray());

            var grid = (Grid)FindControl("gResults");
            grid.KeyColumn = meta.KeyField;
            grid.SortColumn = meta.KeyField;
            grid.RowRule = "Open" + id;
            return grid.AddData(table);
        }
    }
}
