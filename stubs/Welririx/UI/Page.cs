// Stand-in for the platform's page (Welririx.UI.Web.Controls.Page): runs the applet of the
// session's current view for each request. A post carries "__do" = source|rule|row|argument;
// posted values go into the controls and their bound components, then the rule runs, then the
// page renders. Control state is kept per view on the server, so a page comes back as it was.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
    internal interface IStateful { object SaveState(); void LoadState(object state); }
    internal interface IPostable { void LoadPosted(NameValueCollection form); }
    internal interface IBound { string DataField { get; } void Fill(object value); bool Posted { get; } object PostedValue { get; } }
    internal interface IValidated { string ValidationMessage { get; set; } }

    public class Page : System.Web.UI.Page
    {
        readonly List<PageCommand> commands = new List<PageCommand>();
        bool redirected;
        internal View View;
        internal VisualApplet Applet;
        internal AppletHost Host;

        /// <summary>File name of the page the applet shows, such as "AddLineItem.aspx".</summary>
        public string ViewPage { get; private set; } = "";
        public string HeaderTitle { get; set; }

        public Result AddCommand(PageCommand command) { commands.Add(command); return Result.Success; }

        // The platform reads posts itself; ASP.NET's own postback handling stays off.
        protected override NameValueCollection DeterminePostBackMode() => null;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (AccessUser.Current == null) { Go("~/Default.aspx"); return; }
            Host = AppletHost.Current;
            View = Host.Top;
            if (View == null || !IsThisPage(View.Url)) { Go(View?.Url ?? "~/Default.aspx"); return; }
            Applet = View.Applet;
            Applet.Page = this;
            ViewPage = VirtualPathUtility.GetFileName(View.Url);
            if (View.State != null) Restore(this, View.State);
            foreach (var g in All<Grid>()) g.State.Applet = Applet;

            string action = Request.HttpMethod == "POST" ? Request.Form["__do"] ?? Request.Form["__ev"] : null;
            if (action != null)
            {
                View.Error = null;
                foreach (var v in All<Control>().OfType<IValidated>()) v.ValidationMessage = null;
                foreach (var p in All<Control>().OfType<IPostable>().ToList()) p.LoadPosted(Request.Form);
                foreach (var b in All<Control>().OfType<IBound>().Where(b => b.Posted && !string.IsNullOrEmpty(b.DataField)))
                    Applet.CompList.Set(b.DataField, b.PostedValue);
            }

            Result r = Applet.RetrieveStateSettings();
            if (action != null) r += Dispatch(action);
            else if (View.Pending != null) { var pending = View.Pending; View.Pending = null; r += pending(); }
            else if (!View.Shown) { View.Shown = true; r += FirstShowing(); }
            else r += Reshowing();
            Applet.SaveStateSettings();

            foreach (var c in commands)
            {
                if (c is CmdSetControlValue s) SetValue(Find(s.ID), s.Value);
                else if (c is CmdUpdateRecordSuccess) View.Notice = "Record updated.";
            }
            View target = Host.Top ?? View;
            if (!r.IsSuccess) target.Error = r.Description;
            if (Host.Top != View || !IsThisPage(View.Url))
            {
                if (Host.Views.Contains(View) && IsThisPage(View.Url)) View.State = Capture();
                Go(Host.Top?.Url ?? "~/Default.aspx");
            }
        }

        protected virtual Result FirstShowing() => Applet.InitialLoad();
        protected virtual Result Reshowing() => Result.Success;

        bool IsThisPage(string url) => string.Equals(VirtualPathUtility.ToAbsolute(url), Request.Path, StringComparison.OrdinalIgnoreCase);

        void Go(string url)
        {
            redirected = true;
            Response.Redirect(ResolveUrl(url), false);
            Context.ApplicationInstance.CompleteRequest();
        }

        /// <summary>Runs a posted action on the applet: a rule, a zoom, a message box answer or close.</summary>
        protected virtual Result Dispatch(string action)
        {
            string[] p = action.Split(new[] { '|' }, 4);
            string source = p[0], rule = p.Length > 1 ? p[1] : "", row = p.Length > 2 ? p[2] : "", arg = p.Length > 3 ? p[3] : "";
            Applet.VContext.SourceID = source;
            if (row.Length > 0 && Find(source) is Grid grid && !grid.Selectable) grid.State.Choose(Converter.CastToInt(row));
            switch (rule)
            {
                case "": return Result.Success;
                case "__msg":
                    var box = View.Message;
                    View.Message = null;
                    return box?.Callback?.Invoke(arg) ?? Result.Success;
                case "__close": return Host.Close(Applet, new object[0]);
                case "__open":
                    string[] z = arg.Split(new[] { '|' }, 2);
                    return Applet.CallChildApplet(z[0], null, ArgValue(z.Length > 1 ? z[1] : ""));
                default: return InvokeRule(Applet, rule, arg);
            }
        }

        static object ArgValue(string arg) { int i; return int.TryParse(arg, out i) ? (object)i : arg; }

        /// <summary>Calls the applet's public method; the argument goes to its first parameter (a
        /// params object[] gets it as element 0), the others take their defaults.</summary>
        internal static Result InvokeRule(object target, string rule, string arg)
        {
            var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == rule && m.ReturnType == typeof(Result)).ToList();
            if (methods.Count == 0) return Result.Error(1005, "No rule " + rule);
            var method = methods.OrderBy(m => string.IsNullOrEmpty(arg) == (m.GetParameters().Length == 0) ? 0 : 1).First();
            var ps = method.GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                if (ps[i].IsDefined(typeof(ParamArrayAttribute), false)) args[i] = i == 0 && arg.Length > 0 ? new object[] { arg } : new object[0];
                else if (i > 0) args[i] = t.IsValueType ? Activator.CreateInstance(t) : null;
                else args[i] = t == typeof(object) ? ArgValue(arg) : AppletHost.Convert(arg, t);
            }
            try { return (Result)method.Invoke(target, args); }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
        }

        // Control lookups over the whole page, swapped user controls included.
        internal IEnumerable<T> All<T>(Control root = null) where T : Control
        {
            var stack = new Stack<Control>();
            stack.Push(root ?? this);
            while (stack.Count > 0)
            {
                Control c = stack.Pop();
                if (c is T t) yield return t;
                for (int i = c.Controls.Count - 1; i >= 0; i--) stack.Push(c.Controls[i]);
            }
        }

        internal Control Find(string id) =>
            string.IsNullOrEmpty(id) ? null : All<Control>().FirstOrDefault(c => c.ID == id || c.ClientID == id || c.UniqueID == id);

        internal Control FindContaining(string part) =>
            string.IsNullOrEmpty(part) ? null : All<Control>().FirstOrDefault(c => c.ID != null && c.ID.Contains(part)) ?? Find(part);

        internal object ValueOf(Control c)
        {
            switch (c)
            {
                case Grid g: return g.State;
                case SearchRange s: return s;
                case ListControl l: return l.SelectedValue;
                case TextBox t: return t.Text;
                case System.Web.UI.WebControls.Label l: return l.Text;
                default: return null;
            }
        }

        internal Result SetValue(Control c, object value)
        {
            string text = value is DateTime ? Html.Display(value) : Converter.CastToString(value);
            switch (c)
            {
                case DropDownBox d: d.SelectedItem = text; break;
                case TextBox t: t.Text = text; break;
                case System.Web.UI.WebControls.Label l: l.Text = text; break;
            }
            return Result.Success;
        }

        /// <summary>Fills bound controls and grids under root from the applet's components; on a
        /// page's first showing, also runs the first tab of each tab strip that shows none, and
        /// leaves the page's bound grids to be read when it renders, after the applet's InitialLoad.</summary>
        internal Result FillBound(Control root, bool firstShowing)
        {
            Result r = Result.Success;
            foreach (var b in All<Control>(root).OfType<IBound>().Where(b => !string.IsNullOrEmpty(b.DataField)).ToList())
                b.Fill(Applet.CompList.Get(b.DataField));
            foreach (var g in All<Grid>(root).ToList())
            {
                g.State.Applet = Applet;
                if (g.DataSource != null && !firstShowing) r += g.State.Refresh(true);
            }
            if (firstShowing)
                foreach (var strip in All<TabStrip>(root).Where(s => s.ActiveTab == null && s.Tabs.Count > 0).ToList())
                {
                    Applet.VContext.SourceID = strip.ID;
                    r += InvokeRule(Applet, strip.Tabs[0].Rule, strip.Tabs[0].Name);
                }
            return r;
        }

        Dictionary<string, object> Capture() =>
            All<Control>().OfType<IStateful>().ToDictionary(s => ((Control)s).UniqueID, s => s.SaveState());

        static void Restore(Control c, Dictionary<string, object> state)
        {
            object s;
            if (c is IStateful st && state.TryGetValue(c.UniqueID, out s)) st.LoadState(s);
            foreach (Control child in c.Controls.Cast<Control>().ToList()) Restore(child, state);
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            if (redirected || View == null) return;
            foreach (var g in All<Grid>().Where(g => g.DataSource != null && !g.State.Loaded)) g.State.Refresh(true);
            View.State = Capture();
            View.Shown = true;
            (Form ?? (Control)this).Controls.AddAt(0, new LiteralControl(Banner()));
        }

        /// <summary>Title, error, notice and message box, with the script for change rules.</summary>
        string Banner()
        {
            var sb = new StringBuilder();
            sb.Append("<button type=\"submit\" name=\"__do\" value=\"\" style=\"position:absolute;left:-9999px\" tabindex=\"-1\"></button>");
            sb.Append("<input type=\"hidden\" name=\"__ev\" value=\"\" />");
            sb.Append("<script>function wx(v){var f=document.forms[0];f.elements['__ev'].value=v;f.submit();}</script>");
            sb.Append("<p><a href=\"").Append(ResolveUrl("~/Default.aspx")).Append("\">Start page</a></p>");
            string title = View.Title ?? HeaderTitle;
            if (!string.IsNullOrEmpty(title)) sb.Append("<h2>").Append(HttpUtility.HtmlEncode(title)).Append("</h2>");
            if (!string.IsNullOrEmpty(View.Error)) sb.Append("<div class=\"wx-error\">").Append(HttpUtility.HtmlEncode(View.Error)).Append("</div>");
            if (!string.IsNullOrEmpty(View.Notice)) sb.Append("<div class=\"wx-notice\">").Append(HttpUtility.HtmlEncode(View.Notice)).Append("</div>");
            View.Error = View.Notice = null;
            if (View.Message != null)
            {
                sb.Append("<div class=\"wx-msgbox\"><pre>").Append(HttpUtility.HtmlEncode(View.Message.Text)).Append("</pre>");
                var answers = View.Message.Buttons == CmdShowMessageBox.MessageBoxButton.YesNo ? new[] { "Yes", "No" } : new[] { "OK" };
                foreach (string a in answers) sb.Append(Html.Button("|__msg||" + a, a, true));
                sb.Append("</div>");
            }
            return sb.ToString();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!redirected) base.Render(writer);
        }
    }

    /// <summary>HTML pieces shared by the page and its controls.</summary>
    internal static class Html
    {
        /// <summary>Text of a bound value: ISO dates, plain numbers, enum display text; zero ints and
        /// blank dates show empty.</summary>
        public static string Display(object value)
        {
            switch (value)
            {
                case null: return "";
                case DBNull _: return "";
                case DateTime d: return d == NullDefault.DateTimeDefault ? "" : d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                case int i: return i == 0 ? "" : i.ToString(CultureInfo.InvariantCulture);
                case double f: return f.ToString("0.####", CultureInfo.InvariantCulture);
                case decimal m: return m.ToString("0.####", CultureInfo.InvariantCulture);
                case IComponent c: return c.Key.ToString(CultureInfo.InvariantCulture);
                case Enum e: return new Core.Configuration.EnumerationUtil(e.GetType()).GetDisplayText(e);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public static string Button(string action, string text, bool enabled) =>
            "<button type=\"submit\" name=\"__do\" value=\"" + HttpUtility.HtmlAttributeEncode(action) + "\"" + (enabled ? "" : " disabled=\"disabled\"") + ">"
            + HttpUtility.HtmlEncode(text) + "</button>";


        public static string Message(string text) =>
            string.IsNullOrEmpty(text) ? "" : "<span class=\"wx-validation\">" + HttpUtility.HtmlEncode(text) + "</span>";
    }
}
