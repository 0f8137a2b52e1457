using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace MaterialsManagement.Tests
{
    /// <summary>Ways into the requisition screens from the start page, and what a user reads on them.</summary>
    public static class Pages
    {
        public static Browser Viewer(string user, int key) => Site.SignIn(user).Viewer(key);

        /// <summary>Opens the requisition viewer by number from the start page.</summary>
        public static Browser Viewer(this Browser page, int key) => page.Post("/Default.aspx", "viewer=1&key=" + key);

        public static Browser ToDo(this Browser page, string applet) =>
            page.Post("/Default.aspx", "todo=Welririx.Inventory.MaterialsManagement." + applet);

        static Match Field(Browser page, string id) =>
            Regex.Match(page.Html, "<(input|select)\\b[^>]*\\bid=\"(?:[^\"]*_)?" + id + "\"[^>]*>(?:.*?</select>)?(?:<button[^>]*>[^<]*</button>)?(<span class=\"wx-validation\">([^<]*)</span>)?", RegexOptions.Singleline);

        /// <summary>The message shown beside the field.</summary>
        public static string MessageAt(this Browser page, string id) => HttpUtility.HtmlDecode(Field(page, id).Groups[3].Value);

        /// <summary>Whether the field is shown disabled.</summary>
        public static bool Locked(this Browser page, string id) =>
            Regex.IsMatch(Field(page, id).Value.Split('>')[0], "\\bdisabled=\"disabled\"");

        /// <summary>Text of a label (a span) with this id.</summary>
        public static string Label(this Browser page, string id) =>
            HttpUtility.HtmlDecode(Regex.Match(page.Html, "<span id=\"(?:[^\"]*_)?" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);

        /// <summary>One column of a grid's rows.</summary>
        public static string[] Column(this Browser page, string grid, int column) => page.Rows(grid).Select(r => r[column]).ToArray();
    }
}
