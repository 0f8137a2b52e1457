// Stand-in for the platform's applet model (Welririx.UI.Web): an applet is the logic of a screen,
// kept per session, shown through its page; rules are its public methods run from clicks.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] parameters);
}

namespace Welririx.UI.Web
{
    public class VisualContext
    {
        /// <summary>ID of the control whose click runs the current rule.</summary>
        public string SourceID { get; set; }
        public string InstanceId { get; internal set; }
    }

    public abstract class VisualApplet
    {
        readonly Dictionary<string, object> state = new Dictionary<string, object>();
        internal string pendingUrl, pendingTitle;
        internal AppletHost Host;

        protected VisualApplet()
        {
            VContext = new VisualContext { InstanceId = Guid.NewGuid().ToString("N") };
        }

        public VisualContext VContext { get; }
        public CompList CompList { get; } = new CompList();
        public Page Page { get; internal set; }
        public IAccessUser CurrentUser => AccessUser.Current;
        protected string PagePath => "~/MaterialsManagement";
        protected internal virtual string PageUrl => null;

        // Lifetime, run by the platform.
        protected internal virtual Result SetDefaultValues() => Result.Success;
        public virtual Result InitView() => Result.Success;
        /// <summary>Fills the page's bound controls and the first tab of each tab strip.</summary>
        protected internal virtual Result InitialLoad() => Page == null ? Result.Success : Page.FillBound(Page, true);
        protected internal virtual void SaveStateSettings() { }
        protected internal virtual Result RetrieveStateSettings() => Result.Success;
        protected internal virtual void CleanUpStateSettings() { }

        /// <summary>Clears the page's edit boxes.</summary>
        public virtual Result DefaultClearRule()
        {
            foreach (var eb in Page.All<EditBox>()) eb.Text = "";
            return Result.Success;
        }

        // Applet state values.
        protected void SaveStateValue(string key, object value) => state[key] = value;
        protected object GetStateValue(string key) { object v; return state.TryGetValue(key, out v) ? v : null; }
        protected T GetStateValue<T>(string key) => GetStateValue(key) is T t ? t : default(T);
        protected void ClearStateValue(string key) => state.Remove(key);

        // Components.
        protected IComponent NewComponent(string moniker) => ComponentFactory.Create(moniker);
        protected T NewComponent<T>() where T : class => ComponentFactory.Create<T>();

        // Strings of the module's string table.
        protected Result LoadLocalString(ref string text, string key) => Strings.LoadLocalString(ref text, this, key);
        protected string LoadLocalString(string key) { string s = key; Strings.LoadLocalString(ref s, this, key); return s; }

        // Navigation in the one browser window.
        protected Result SetViewPage(string url) => Host.Show(this, url, null, false);
        protected Result OpenWindow(string url, int width, int height) => Host.Show(this, url, null, true);
        protected Result OpenModalWindow(string url, int width, int height, string title) => Host.Show(this, url, title, true);

        /// <summary>Creates the applet, runs SetDefaultValues and the InitView that fits args, and shows
        /// its page; callback runs on this applet when the child closes.</summary>
        protected internal Result CallChildApplet(string moniker, EventDelegate callback, params object[] args) =>
            Host.Open(moniker, this, callback, args ?? new object[] { null });

        protected Result CloseModalView(bool changed, params object[] values) => Host.Close(this, values);

        /// <summary>Closes this applet and runs method on the applet with the instance id parentId.</summary>
        protected Result CloseModalView(string parentId, string parentMoniker, string method, object[] values) =>
            Host.Close(this, values, parentId, method);

        protected Result SystemPopupSearch(EventDelegate callback) =>
            CallChildApplet("Welririx.Search.SystemSearchApplet", callback);

        protected Result OpenMessageBox(string text) => OpenMessageBox(text, null, CmdShowMessageBox.MessageBoxButton.OK);

        protected Result OpenMessageBox(string text, EventDelegate callback, CmdShowMessageBox.MessageBoxButton buttons)
        {
            var view = Host.ViewOf(this);
            if (view != null) view.Message = new MessageBox { Text = text, Callback = callback, Buttons = buttons };
            return Result.Success;
        }

        // Controls of the page (swapped user controls included).
        protected internal System.Web.UI.Control FindControl(string id) => Page?.Find(id);
        protected object GetControlValueContaining(string part) => Page?.ValueOf(Page.FindContaining(part));
        protected T GetControlValueContaining<T>(string part) => GetControlValueContaining(part) is T t ? t : default(T);
        protected object GetControlValContaining(string part) => GetControlValueContaining(part);
        protected T GetControlValContaining<T>(string part) => GetControlValueContaining<T>(part);
        protected Result SetControlValueContaining(string part, object value) => Page == null ? Result.Success : Page.SetValue(Page.FindContaining(part), value);
        protected Result SetControlValue(string id, object value) => Page == null ? Result.Success : Page.SetValue(Page.Find(id), value);
        protected string GetDecoratedName(string part) => Page?.FindContaining(part)?.ClientID ?? part;

        protected Result SetControlAttribute(string id, string attribute, object value)
        {
            System.Web.UI.Control c = Page?.Find(id) ?? Page?.FindContaining(id);
            var pi = c?.GetType().GetProperty(attribute);
            if (pi != null) pi.SetValue(c, Convert.ChangeType(value, pi.PropertyType));
            return Result.Success;
        }

        protected Result SetValidationMessage(string id, string message)
        {
            if ((Page?.Find(id) ?? Page?.FindContaining(id)) is IValidated v) v.ValidationMessage = message;
            return Result.Success;
        }

        /// <summary>Checks required and typed edit boxes, marking the ones that fail.</summary>
        protected bool ValidatePageControls() => Page == null || Page.All<EditBox>().Where(e => e.Visible && e.Enabled).Count(e => !e.Validate()) == 0;

        protected Result ValidateChildApplets() => Result.Success;

        protected Result FillTab(string tabStripId, string tab, string path)
        {
            var strip = (Page.Find(tabStripId) ?? Page.FindContaining(tabStripId)) as TabStrip;
            if (strip == null) return Result.Error(1002, "No tab strip " + tabStripId);
            strip.ActiveTab = tab;
            return Page.FillBound(strip.Swap(path), false);
        }

        protected Result SwapView(string containerId, string path)
        {
            var box = (Page.Find(containerId) ?? Page.FindContaining(containerId)) as UserControlContainer;
            if (box == null) return Result.Error(1002, "No container " + containerId);
            return Page.FillBound(box.Swap(path), false);
        }
    }

    public abstract class ChildVisualApplet : VisualApplet { }

    /// <summary>An applet over one record that can move to the next and previous record.</summary>
    public abstract class InfoViewerApplet : VisualApplet
    {
        string infoComponent;

        public virtual Result InitView(object key) => Result.Success;

        protected Result InitInfoViewer(int key, string componentId)
        {
            infoComponent = componentId;
            return Result.Success;
        }

        public virtual Result InfoNextButtonClicked(object val, bool windowClosed) => Move(1);
        public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) => Move(-1);

        /// <summary>Loads the record with the next higher (or lower) key and fills the page again.</summary>
        Result Move(int direction)
        {
            var comp = CompList.GetByID(infoComponent) as Component;
            if (comp == null) return Result.Success;
            var keys = Core.Data.Database.Table(comp.TableName).Rows.Cast<System.Data.DataRow>()
                .Select(r => Converter.CastToInt(Core.Data.Database.Cell(r, comp.KeyField))).Where(k => k > 1).OrderBy(k => k).ToList();
            int next = direction > 0 ? keys.FirstOrDefault(k => k > comp.Key) : keys.LastOrDefault(k => k < comp.Key);
            if (next == 0) return Result.Success;
            comp.Key = next;
            Result r = comp.LoadByKey();
            return r + Page.FillBound(Page, false);
        }
    }

    public interface IToDoList
    {
        Result InitView();
        Result OnValidate();
        Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, StringDictionary oParameters);
        Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters);
        Result PopulateToDoListActionCommands(MenuCommandCollection oCommands);
    }

    /// <summary>A to-do list command: Text on the button, Rule the applet method run with the grid id.</summary>
    public class MenuCommand
    {
        public MenuCommand(string text, string rule) { Text = text; Rule = rule; }
        public string Text { get; }
        public string Rule { get; }
    }

    public class MenuCommandCollection : List<MenuCommand> { }

    // Page commands, carried out after the rule.
    public abstract class PageCommand { }

    public class CmdSetControlValue : PageCommand
    {
        public CmdSetControlValue(string id, object value) { ID = id; Value = value; }
        public string ID { get; }
        public object Value { get; }
    }

    public class CmdShowMessageBox : PageCommand
    {
        public enum MessageBoxButton { OK, YesNo }
    }

    public class CmdUpdateRecordSuccess : PageCommand { }

    internal class MessageBox
    {
        public string Text;
        public EventDelegate Callback;
        public CmdShowMessageBox.MessageBoxButton Buttons;
    }
}
