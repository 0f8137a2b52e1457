// Stand-in for the platform's start page, sign-in and to-do host. The start page picks a user
// row of the data file (?user=), lists the module's applets that open without arguments, the
// requisition viewer by key and the to-do lists; the to-do host shows an IToDoList applet's grid
// and its menu commands. No password and no real sign-in service.
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Compilation;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
    public class StartPage : System.Web.UI.Page
    {
        const string Viewer = "Welririx.Inventory.MaterialsManagement.RequisitionInfoviewerApplet";

        static Type[] Applets() => BuildManager.GetReferencedAssemblies().Cast<System.Reflection.Assembly>()
            .Where(a => a != typeof(VisualApplet).Assembly && !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == "Welririx"))
            .SelectMany(a => a.GetTypes()).Where(t => typeof(VisualApplet).IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name).ToArray();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var host = AppletHost.Current;
            if (Request.QueryString["user"] != null)
            {
                host.CloseAll();
                AccessUser.SignIn(Request.QueryString["user"]);
            }
            if (Request.HttpMethod != "POST" || AccessUser.Current == null) return;
            string open = Request.Form["open"], todo = Request.Form["todo"];
            if (Request.Form["viewer"] != null) host.Open(Viewer, null, null, new object[] { Converter.CastToInt(Request.Form["key"]) });
            else if (open != null) host.Open(open, null, null, new object[0]);
            else if (todo != null)
            {
                host.CloseAll();
                var applet = AppletHost.Create(todo);
                applet.Host = host;
                host.Open(applet, null, null, new object[0]);
                host.Views.Add(new View { Applet = applet, Url = "~/Platform/ToDo.aspx", Title = todo.Substring(todo.LastIndexOf('.') + 1) });
            }
            if (host.Top != null) Response.Redirect(ResolveUrl(host.Top.Url));
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            var sb = new StringBuilder("<html><head><title>Materials Management</title></head><body><h1>Materials Management</h1>");
            var user = AccessUser.Current;
            sb.Append("<p>Sign in as: ");
            foreach (DataRow r in Database.Table("User").Rows)
            {
                string name = Database.Cell(r, "UserName");
                if (!string.IsNullOrEmpty(name)) sb.Append("<a href=\"?user=" + HttpUtility.UrlEncode(name) + "\">" + HttpUtility.HtmlEncode(name) + "</a> ");
            }
            sb.Append("</p>");
            if (user != null)
            {
                sb.Append("<p>Signed in: <b id=\"user\">" + HttpUtility.HtmlEncode(user.UserName) + "</b></p><form method=\"post\" action=\"" + ResolveUrl("~/Default.aspx") + "\"><h2>Applets</h2>");
                var applets = Applets();
                foreach (var t in applets.Where(t => !typeof(IToDoList).IsAssignableFrom(t) && t.GetMethod("InitView", Type.EmptyTypes)?.DeclaringType != typeof(VisualApplet)
                                                     && t.GetMethods().Where(m => m.Name == "InitView").All(m => m.GetParameters().Length == 0)))
                    sb.Append("<p><button type=\"submit\" name=\"open\" value=\"" + t.FullName + "\">" + t.Name + "</button></p>");
                sb.Append("<h2>Requisition</h2><p>Number <input name=\"key\" /> <button type=\"submit\" name=\"viewer\" value=\"1\">Open</button></p><h2>To-do lists</h2>");
                foreach (var t in applets.Where(t => typeof(IToDoList).IsAssignableFrom(t)))
                    sb.Append("<p><button type=\"submit\" name=\"todo\" value=\"" + t.FullName + "\">" + t.Name + "</button></p>");
                sb.Append("</form>");
            }
            writer.Write(sb.Append("</body></html>").ToString());
        }
    }

    /// <summary>The to-do host: InitializeToDoListGrid on first showing, UpdateToDoListGrid when
    /// shown again or refreshed; the applet's menu commands run with the grid's id.</summary>
    public class ToDoPage : Page
    {
        const string GridId = "gToDo";
        IToDoList ToDo => (IToDoList)Applet;
        Grid Grid => (Grid)Find(GridId);

        protected override Result FirstShowing() => ToDo.InitializeToDoListGrid(Grid, AccessUser.Current, new StringDictionary());
        protected override Result Reshowing() => ToDo.UpdateToDoListGrid(GridId, Grid.State, AccessUser.Current, new StringDictionary());

        protected override Result Dispatch(string action) => action.Split('|').ElementAtOrDefault(1) == "__refresh" ? Reshowing() : base.Dispatch(action);

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var commands = new MenuCommandCollection();
            ToDo?.PopulateToDoListActionCommands(commands);
            var bar = (NavigationBar)Find("nbToDo");
            foreach (var c in commands) bar?.Controls.Add(new NavigationItem { Text = c.Text, Rule = c.Rule, Argument = GridId });
        }
    }
}
