// Stand-in for the platform's web controls (Welririx.UI.Web.Controls), built on System.Web's:
// edit box, drop-down, label, group box, navigation bar, user control container, tab strip and
// search range. Each keeps its state on the server between requests; DataField binds it to
// "CompId.Property.Property" of the applet's CompList.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public class EditBox : TextBox, IStateful, IPostable, IBound, IValidated
    {
        public enum TextFormats { Normal, Currency, Money, Amount, Date, Integer }

        public string DataField { get; set; }
        /// <summary>Rule run by the lookup button beside the box.</summary>
        public string LookupRule { get; set; }
        /// <summary>Rule run when the text changes.</summary>
        public string ChangeRule { get; set; }
        public bool Required { get; set; }
        public TextFormats Format { get; set; }
        public string ValidationMessage { get; set; }
        public bool Posted { get; private set; }
        public object PostedValue => Text;

        public void Fill(object value) => Text = Html.Display(value);

        public void LoadPosted(NameValueCollection form)
        {
            string v = form[UniqueID];
            Posted = v != null;
            if (Posted) Text = v;
        }

        internal bool Validate()
        {
            string t = Text.Trim();
            if (Required && t.Length == 0) ValidationMessage = "Required.";
            else if (t.Length > 0 && Format == TextFormats.Date && !DateTime.TryParse(t, out DateTime _)) ValidationMessage = "Not a date.";
            else if (t.Length > 0 && Format != TextFormats.Normal && Format != TextFormats.Date && !double.TryParse(t, out double _)) ValidationMessage = "Not a number.";
            else return true;
            return false;
        }

        public object SaveState() => new object[] { Text, Enabled, Visible, ValidationMessage };
        public void LoadState(object state)
        {
            var s = (object[])state;
            Text = (string)s[0]; Enabled = (bool)s[1]; Visible = (bool)s[2]; ValidationMessage = (string)s[3];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ChangeRule)) Attributes["onchange"] = "wx('" + ID + "|" + ChangeRule + "||')";
            base.Render(writer);
            if (!string.IsNullOrEmpty(LookupRule)) writer.Write(Html.Button(ID + "|" + LookupRule + "||", "...", Enabled));
            writer.Write(Html.Message(ValidationMessage));
        }
    }

    public class DropDownBox : DropDownList, IStateful, IPostable, IBound, IValidated
    {
        public string DataField { get; set; }
        public string ChangeRule { get; set; }
        public string ValidationMessage { get; set; }
        public bool Posted { get; private set; }
        public object PostedValue => SelectedValue;

        /// <summary>The selected value; a value not in the list is ignored.</summary>
        public new string SelectedItem
        {
            get { return SelectedValue; }
            set { var item = Items.FindByValue(value ?? ""); if (item != null) SelectedIndex = Items.IndexOf(item); }
        }

        public void Fill(object value) => SelectedItem = Html.Display(value);

        public void LoadPosted(NameValueCollection form)
        {
            string v = form[UniqueID];
            Posted = v != null;
            if (Posted) SelectedItem = v;
        }

        public object SaveState() => new object[] { Items.Cast<ListItem>().Select(i => new[] { i.Value, i.Text }).ToArray(), SelectedIndex, Enabled, Visible, ValidationMessage };
        public void LoadState(object state)
        {
            var s = (object[])state;
            Items.Clear();
            foreach (var i in (string[][])s[0]) Items.Add(new ListItem(i[1], i[0]));
            SelectedIndex = (int)s[1]; Enabled = (bool)s[2]; Visible = (bool)s[3]; ValidationMessage = (string)s[4];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ChangeRule)) Attributes["onchange"] = "wx('" + ID + "|" + ChangeRule + "||')";
            // Mono renders a disabled list without the disabled attribute, so the browser would post it.
            if (!IsEnabled) Attributes["disabled"] = "disabled";
            base.Render(writer);
            writer.Write(Html.Message(ValidationMessage));
        }
    }

    /// <summary>Text; with InfoViewer set it is a button that runs that rule.</summary>
    public class Label : System.Web.UI.WebControls.Label, IStateful, IBound
    {
        public string InfoViewer { get; set; }
        public string DataField { get; set; }
        public bool Posted => false;
        public object PostedValue => null;
        public void Fill(object value) => Text = Html.Display(value);

        public object SaveState() => new object[] { Text, Visible, InfoViewer, Style.Value };
        public void LoadState(object state)
        {
            var s = (object[])state;
            Text = (string)s[0]; Visible = (bool)s[1]; InfoViewer = (string)s[2]; Style.Value = (string)s[3];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(InfoViewer)) { base.Render(writer); return; }
            writer.Write("<span id=\"" + ClientID + "\" style=\"" + HttpUtility.HtmlAttributeEncode(Style.Value) + "\">");
            writer.Write(Html.Button(ID + "|" + InfoViewer + "||", Text, true));
            writer.Write("</span>");
        }
    }

    /// <summary>A panel; labels the applet adds to it in code are kept across requests.</summary>
    public class GroupBox : Panel, IStateful
    {
        int markupCount;

        protected override void OnInit(EventArgs e) { base.OnInit(e); markupCount = Controls.Count; }

        public object SaveState() => new object[] { Visible, Controls.Cast<Control>().Skip(markupCount).OfType<Label>().Select(l => l.ID).ToArray() };
        public void LoadState(object state)
        {
            var s = (object[])state;
            Visible = (bool)s[0];
            foreach (string id in (string[])s[1]) if (FindControl(id) == null) Controls.Add(new Label { ID = id });
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Style["position"] = "relative";
            base.Render(writer);
        }
    }

    /// <summary>A button of a navigation bar; items may hold items, disabled with their parent.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class NavigationItem : WebControl, IStateful
    {
        public string Text { get; set; }
        public string Rule { get; set; }
        public string Argument { get; set; }

        public object SaveState() => new object[] { Enabled, Visible };
        public void LoadState(object state) { var s = (object[])state; Enabled = (bool)s[0]; Visible = (bool)s[1]; }

        internal void Render(HtmlTextWriter writer, string source, bool enabled)
        {
            if (!Visible) return;
            enabled &= Enabled;
            if (!string.IsNullOrEmpty(Rule)) writer.Write(Html.Button(source + "|" + Rule + "||" + Argument, Text, enabled));
            else if (!string.IsNullOrEmpty(Text)) writer.Write("<span class=\"wx-group\">" + HttpUtility.HtmlEncode(Text) + ":</span>");
            foreach (var child in Controls.OfType<NavigationItem>()) child.Render(writer, source, enabled);
        }

        protected override void Render(HtmlTextWriter writer) { }
    }

    [ParseChildren(false), PersistChildren(true)]
    public class NavigationBar : WebControl
    {
        public IList<NavigationItem> Items => Controls.OfType<NavigationItem>().ToList();

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"wx-nav\" id=\"" + ClientID + "\">");
            foreach (var item in Items) item.Render(writer, ID, Enabled);
            writer.Write("</div>");
        }
    }

    /// <summary>Holds a user control swapped in by the applet (SwapView), kept across requests.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class UserControlContainer : WebControl, IStateful
    {
        public string AppletMoniker { get; set; }
        public string Path { get; private set; }

        internal Control Swap(string path)
        {
            Controls.Clear();
            Path = path;
            Control uc = Page.LoadControl(path);
            uc.ID = ID + "_uc";
            Controls.Add(uc);
            return uc;
        }

        public virtual object SaveState() => new object[] { Path, Enabled, AppletMoniker };
        public virtual void LoadState(object state)
        {
            var s = (object[])state;
            Enabled = (bool)s[1]; AppletMoniker = (string)s[2];
            if (s[0] != null && Path != (string)s[0]) Swap((string)s[0]);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">");
            RenderChildren(writer);
            writer.Write("</div>");
        }
    }

    /// <summary>A tab of a tab strip: Rule fills it (FillTab), PageRule runs when it is clicked again.</summary>
    public class Tab
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string Rule { get; set; }
        public string PageRule { get; set; }
    }

    /// <summary>Tabs over a container that holds only the active tab's user control.</summary>
    [ParseChildren(true, "Tabs"), PersistChildren(false)]
    public class TabStrip : UserControlContainer
    {
        public List<Tab> Tabs { get; } = new List<Tab>();
        public string ActiveTab { get; set; }

        public override object SaveState() => new object[] { base.SaveState(), ActiveTab };
        public override void LoadState(object state)
        {
            var s = (object[])state;
            base.LoadState(s[0]);
            ActiveTab = (string)s[1];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"wx-tabs\">");
            foreach (var tab in Tabs)
            {
                bool active = tab.Name == ActiveTab;
                string rule = active && !string.IsNullOrEmpty(tab.PageRule) ? tab.PageRule : tab.Rule;
                writer.Write(Html.Button(ID + "|" + rule + "||" + tab.Name, (active ? "[" + tab.Text + "]" : tab.Text), true));
            }
            writer.Write("</div>");
            base.Render(writer);
        }
    }

    /// <summary>A from-to range: Items[0] and Items[1] are its two edit boxes.</summary>
    public class SearchRange : WebControl
    {
        public IList<EditBox> Items { get; private set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Items = new[] { new EditBox { ID = ID + "From" }, new EditBox { ID = ID + "To" } };
            foreach (var box in Items) Controls.Add(box);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<span id=\"" + ClientID + "\">from ");
            Items[0].RenderControl(writer);
            writer.Write(" to ");
            Items[1].RenderControl(writer);
            writer.Write("</span>");
        }
    }

    /// <summary>Declared by the line item and tab code-behind; no markup of the module uses it.</summary>
    public class AssetControl : WebControl { }

    /// <summary>Declared by the line item and tab code-behind; no markup of the module uses it.</summary>
    public class SearchGridLayout : WebControl { }
}
