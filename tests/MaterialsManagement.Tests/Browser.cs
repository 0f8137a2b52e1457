/*
 * Test helpers that drive the ASP.NET site through Welririx.WebServer's Host, with no real browser
 * involved. Site finds the src folder and starts a fresh Host for each sign-in. Browser sends each
 * request through Host.Process, keeps the session cookie and follows redirects. It then reads
 * fields, buttons and grid rows out of the returned HTML with regular expressions. Set and Tick
 * only record values against the page now loaded, and the next Press or Click posts them. Every
 * response clears those pending values, so they must be set after the page they belong to has
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Welririx.WebServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MaterialsManagement.Tests
{
    /// <summary>The web root (src/) served by ASP.NET in an application domain of its own, with
    /// the sample data as it is in the file.</summary>
    public static class Site
    {
        /// <summary>
        /// The first folder holding src/web.config, searched from the test's base directory (itself
        /// included) up through its parents.
        /// </summary>
        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "src", "web.config"))) dir = dir.Parent;
                return Path.Combine(dir.FullName, "src");
            }
        }

        /// <summary>A new application (fresh data) and a browser signed in as user.</summary>
        public static Browser SignIn(string user) => new Browser(Host.Create(Root)).Get("/Default.aspx?user=" + user);
    }

    /// <summary>What a user's browser does: keeps the session cookie, follows redirects, fills and
    /// posts the page's form.</summary>
    public class Browser
    {
        /// <summary>
        /// Site.SignIn builds a new Host for every browser, so two browsers never share an
        /// application or its data.
        /// </summary>
        readonly Host host;
        /// <summary>
        /// Only the name=value part of the last Set-Cookie received; it is sent with every request
        /// and starts empty.
        /// </summary>
        string cookie = "";
        /// <summary>
        /// Field name to typed value, filled by Set and applied by Click to the field of that name;
        /// cleared after every response.
        /// </summary>
        readonly Dictionary<string, string> edits = new Dictionary<string, string>();
        /// <summary>
        /// Pairs posted as they stand, such as ticked grid boxes; a list rather than a dictionary,
        /// so several rows ticked under the same name are all sent.
        /// </summary>
        readonly List<KeyValuePair<string, string>> extra = new List<KeyValuePair<string, string>>();

        public Browser(Host host) { this.host = host; }
        public string Url { get; private set; }
        public string Html { get; private set; }
        public int Status { get; private set; }

        /// <summary>The page's text without tags.</summary>
        public string Text => HttpUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<script.*?</script>", "", RegexOptions.Singleline), "<[^>]*>", " "));

        public Browser Get(string url) => Send("GET", url, new byte[0]);

        Browser Send(string verb, string url, byte[] body)
        {
            for (int hops = 0; hops < 10; hops++)
            {
                // The limit of 2 keeps any later '?' inside the query string.
                string[] parts = url.Split(new[] { '?' }, 2);
                var headers = new List<string> { "Cookie", cookie, "Host", "127.0.0.1" };
                if (verb == "POST") headers.AddRange(new[] { "Content-Type", "application/x-www-form-urlencoded", "Content-Length", body.Length.ToString() });
                int status;
                string[] response;
                // Request and response headers travel as flat arrays of alternating names and
                // values.
                byte[] output = host.Process(verb, parts[0], parts.Length > 1 ? parts[1] : "", headers.ToArray(), body, out status, out response);
                string location = null;
                // Steps in pairs; a trailing name without a value is ignored.
                for (int i = 0; i + 1 < response.Length; i += 2)
                {
                    // Attributes after the first ';' are dropped, and a later Set-Cookie replaces
                    // an earlier one.
                    if (response[i] == "Set-Cookie") cookie = response[i + 1].Split(';')[0];
                    if (response[i] == "Location") location = response[i + 1];
                }
                // Url holds the path without its query, and Click resolves relative form actions
                // against it.
                Url = parts[0];
                Status = status;
                Html = Encoding.UTF8.GetString(output);
                if (status != 302 || location == null) break;
                // Host.Process takes only a path and a query, so an absolute Location is cut down
                // to its path and query.
                url = location.StartsWith("http") ? new Uri(location).PathAndQuery : location;
                verb = "GET";
                body = new byte[0];
            }
            // Pending values refer to fields of the page just replaced, so they are dropped.
            edits.Clear();
            extra.Clear();
            Assert.True(Status == 200, "HTTP " + Status + " at " + Url + ": " + Text);
            return this;
        }

        /// <summary>
        /// Only attributes written as name="value" are captured, with names lowercased, values
        /// HTML-decoded and the first of duplicates kept. A bare attribute such as disabled without
        /// a value is not seen by the checks that use this.
        /// </summary>
        static Dictionary<string, string> Attributes(string tag) =>
            Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\"").Cast<Match>()
                .GroupBy(m => m.Groups[1].Value.ToLowerInvariant()).ToDictionary(g => g.Key, g => HttpUtility.HtmlDecode(g.First().Groups[2].Value));

        /// <summary>
        /// \b keeps a longer tag name that starts with name from matching, and IgnoreCase accepts
        /// &lt;INPUT as well.
        /// </summary>
        IEnumerable<Dictionary<string, string>> Tags(string name) =>
            Regex.Matches(Html, "<" + name + "\\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => Attributes(m.Value));

        /// <summary>Name of the input or select whose id is id or ends with _id.</summary>
        string NameOf(string id)
        {
            // Accepts an id ending in "_" + id, so prefixed ids such as "x_ebQuantity" are found
            // too; inputs are searched before selects.
            var tag = Tags("input").Concat(Tags("select"))
                .FirstOrDefault(a => a.ContainsKey("id") && (a["id"] == id || a["id"].EndsWith("_" + id)));
            Assert.True(tag != null, "No field " + id + " on " + Url);
            return tag["name"];
        }

        /// <summary>Types value into the box (or chooses it in the drop-down) with this id.</summary>
        public Browser Set(string id, string value) { edits[NameOf(id)] = value; return this; }

        /// <summary>Ticks a grid row's box.</summary>
        public Browser Tick(string gridId, int row)
        {
            // A row's box is the input whose name ends in gridId + "$sel" and whose value is the
            // row index. Tick("gToDo", 2) needs value "2". The pair goes to extra because Click
            // never posts checkboxes on its own.
            var box = Tags("input").FirstOrDefault(a => a.ContainsKey("name") && a["name"].EndsWith(gridId + "$sel") && a["value"] == row.ToString());
            Assert.True(box != null, "No tick box " + row + " in " + gridId);
            extra.Add(new KeyValuePair<string, string>(box["name"], row.ToString()));
            return this;
        }


        /// <summary>Value of the box with this id, or the selected value of the drop-down.</summary>
        public string Value(string id)
        {
            // Inputs take precedence over selects with the same id; an input without a value gives
            // "".
            var input = Tags("input").FirstOrDefault(a => a.ContainsKey("id") && (a["id"] == id || a["id"].EndsWith("_" + id)));
            if (input != null) return input.ContainsKey("value") ? input["value"] : "";
            // Singleline lets the options span lines, and the lazy match stops at the first
            // </select>.
            var select = Regex.Match(Html, "<select[^>]*id=\"([^\"]*_)?" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            Assert.True(select.Success, "No field " + id);
            return Selected(select.Groups[2].Value);
        }

        /// <summary>
        /// Picks the option marked selected, else the first one, as a browser submits it; no
        /// options gives "".
        /// </summary>
        static string Selected(string options)
        {
            var all = Regex.Matches(options, "<option[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => Attributes(m.Value)).ToList();
            var chosen = all.FirstOrDefault(a => a.ContainsKey("selected")) ?? all.FirstOrDefault();
            return chosen == null ? "" : chosen["value"];
        }

        /// <summary>Options of the drop-down with this id.</summary>
        public string[] Options(string id)
        {
            // A page without this drop-down gives an empty array rather than failing, because a
            // failed match's groups hold empty text.
            var select = Regex.Match(Html, "<select[^>]*id=\"([^\"]*_)?" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Regex.Matches(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>Whether the page has an enabled button with this text.</summary>
        public bool HasButton(string text) => Buttons().Any(b => b.Item2 == text && !b.Item3);

        /// <summary>
        /// Each button becomes (value, decoded inner text, disabled). Buttons without a value are
        /// left out, since the value is what a click posts as the action. Inner text is not
        /// stripped of tags, so text matching fails for buttons that contain markup.
        /// </summary>
        List<Tuple<string, string, bool>> Buttons() =>
            Regex.Matches(Html, "<button([^>]*)>(.*?)</button>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => { var a = Attributes(m.Groups[1].Value); return Tuple.Create(a.ContainsKey("value") ? a["value"] : "", HttpUtility.HtmlDecode(m.Groups[2].Value), a.ContainsKey("disabled")); })
                .Where(b => b.Item1.Length > 0).ToList();

        /// <summary>Clicks the nth enabled button showing this text.</summary>
        public Browser Press(string text, int nth = 0)
        {
            // nth is zero-based and counts only enabled buttons with this text, so Press("Open",
            // 1) clicks the second.
            var button = Buttons().Where(b => b.Item2 == text && !b.Item3).Skip(nth).FirstOrDefault();
            Assert.True(button != null, "No button " + text + " on " + Url + ": " + Text);
            return Click(button.Item1);
        }

        /// <summary>Posts the form with the action "source|rule|row|argument", as a click does.</summary>
        public Browser Click(string action)
        {
            // Builds the post the page's form would send: inputs and selects as rendered, edits
            // applied, then extras and the action.
            var fields = new List<KeyValuePair<string, string>>();
            foreach (var a in Tags("input").Where(a => a.ContainsKey("name") && !a.ContainsKey("disabled")))
            {
                // An input without a type counts as a text box.
                string type = a.ContainsKey("type") ? a["type"] : "text";
                // Checkboxes are never posted from the page, even if rendered checked; only boxes
                // ticked through Tick are sent.
                if (type == "checkbox") continue;
                fields.Add(new KeyValuePair<string, string>(a["name"], a.ContainsKey("value") ? a["value"] : ""));
            }
            foreach (Match m in Regex.Matches(Html, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                var a = Attributes(m.Groups[1].Value);
                if (!a.ContainsKey("disabled")) fields.Add(new KeyValuePair<string, string>(a["name"], Selected(m.Groups[2].Value)));
            }
            // Rendered __ev fields are dropped. Edits replace the value of a field with the same
            // name, and an edit whose name is not on the page is never posted.
            fields = fields.Where(f => f.Key != "__ev").Select(f => edits.ContainsKey(f.Key) ? new KeyValuePair<string, string>(f.Key, edits[f.Key]) : f).ToList();
            fields.AddRange(extra);
            // The action string goes last, under __do.
            fields.Add(new KeyValuePair<string, string>("__do", action));
            string body = string.Join("&", fields.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value)));
            // Only the first form counts; no form, or no action attribute, gives "".
            string form = Tags("form").Select(a => a.ContainsKey("action") ? a["action"] : "").FirstOrDefault() ?? "";
            string url = form.StartsWith("/") ? form : Url.Substring(0, Url.LastIndexOf('/') + 1) + form;
            return Send("POST", url, Encoding.UTF8.GetBytes(body));
        }

        /// <summary>Cells' text of a grid's rows (the header row left out).</summary>
        public List<string[]> Rows(string gridId)
        {
            // Only rows written exactly as <tr> and cells as <td> are read. The first row is
            // skipped as the header, and cell text is stripped of tags, decoded and trimmed.
            var table = Regex.Match(Html, "<table[^>]*id=\"([^\"]*_)?" + gridId + "\"[^>]*>(.*?)</table>", RegexOptions.Singleline);
            Assert.True(table.Success, "No grid " + gridId + " on " + Url);
            return Regex.Matches(table.Groups[2].Value, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
                .Select(r => Regex.Matches(r.Groups[1].Value, "<td>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => HttpUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", "")).Trim()).ToArray()).ToList();
        }

        /// <summary>Signs in at the start page and opens an applet listed there.</summary>
        public Browser Open(string applet) => Post("/Default.aspx", "open=Welririx.Inventory.MaterialsManagement." + applet);

        /// <summary>
        /// The body is sent as given, so the caller must URL-encode it.
        /// </summary>
        public Browser Post(string url, string body) => Send("POST", url, Encoding.UTF8.GetBytes(body));
    }
}
