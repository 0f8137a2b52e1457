// Stand-in for the platform's applet host: the applets of one browser session and the stack of
// views shown in its one window. Opening a child pushes its view; closing it returns to the
// parent's page with its fields as they were and runs the parent's callback there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
    internal class View
    {
        public VisualApplet Applet;
        public string Url, Title;
        public bool Shown;
        /// <summary>Saved state of the page's controls, by UniqueID.</summary>
        public Dictionary<string, object> State;
        public EventDelegate Callback;
        public string CallbackSource;
        public Func<Result> Pending;
        public MessageBox Message;
        public string Notice, Error;
    }

    internal class AppletHost
    {
        public readonly List<View> Views = new List<View>();

        public static AppletHost Current
        {
            get
            {
                var session = HttpContext.Current.Session;
                var host = session["Welririx.Host"] as AppletHost;
                if (host == null) session["Welririx.Host"] = host = new AppletHost();
                return host;
            }
        }

        public View Top => Views.LastOrDefault();
        public View ViewOf(VisualApplet applet) => Views.LastOrDefault(v => v.Applet == applet);

        public static VisualApplet Create(string moniker)
        {
            Type t = ComponentFactory.FindType(moniker);
            return t == null ? null : (VisualApplet)Activator.CreateInstance(t);
        }

        /// <summary>Opens an applet as the root of the window (parent null) or as a child.</summary>
        public Result Open(string moniker, VisualApplet parent, EventDelegate callback, object[] args)
        {
            VisualApplet child = Create(moniker);
            if (child == null) return Result.Error(1003, "No applet " + moniker);
            return Open(child, parent, callback, args);
        }

        public Result Open(VisualApplet child, VisualApplet parent, EventDelegate callback, object[] args)
        {
            child.Host = this;
            Result r = child.SetDefaultValues();
            r += RunInitView(child, args);
            child.SaveStateSettings();
            if (child.pendingUrl != null)
            {
                if (parent == null) CloseAll();
                Views.Add(new View
                {
                    Applet = child, Url = child.pendingUrl, Title = child.pendingTitle,
                    Callback = callback, CallbackSource = parent?.VContext.SourceID
                });
                child.pendingUrl = null;
            }
            return r;
        }

        public void CloseAll()
        {
            foreach (var a in Views.Select(v => v.Applet).Distinct().Reverse().ToList()) a.CleanUpStateSettings();
            Views.Clear();
        }

        /// <summary>Runs the InitView whose parameters fit args; an exact type fit wins.</summary>
        static Result RunInitView(VisualApplet applet, object[] args)
        {
            var best = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "InitView")
                .Select(m => new { m, score = Fit(m.GetParameters(), args) })
                .Where(x => x.score >= 0).OrderByDescending(x => x.score).FirstOrDefault();
            if (best == null) return Result.Error(1004, applet.GetType().Name + " has no InitView for these arguments");
            var ps = best.m.GetParameters();
            object[] call = IsParams(ps) ? new object[] { args } : args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
            return (Result)best.m.Invoke(applet, call);
        }

        static bool IsParams(ParameterInfo[] ps) => ps.Length == 1 && ps[0].IsDefined(typeof(ParamArrayAttribute), false);

        static int Fit(ParameterInfo[] ps, object[] args)
        {
            if (IsParams(ps)) return 0;
            if (ps.Length != args.Length) return -1;
            int score = 1;
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                object a = args[i];
                if (a == null) { if (t.IsValueType) return -1; continue; }
                if (t.IsInstanceOfType(a)) { score += t == a.GetType() ? 2 : 1; continue; }
                if (!(a is IConvertible) || !typeof(IConvertible).IsAssignableFrom(t)) return -1;
            }
            return score;
        }

        internal static object Convert(object a, Type t)
        {
            if (a == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(a)) return a;
            if (t.IsEnum) return Enum.Parse(t, a.ToString(), true);
            if (t == typeof(int)) return Converter.CastToInt(a);
            return System.Convert.ChangeType(a, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>SetViewPage changes the applet's page; OpenWindow on an applet already shown
        /// opens another page of it over the first.</summary>
        public Result Show(VisualApplet applet, string url, string title, bool newView)
        {
            View view = ViewOf(applet);
            if (view == null) { applet.pendingUrl = url; applet.pendingTitle = title; }
            else if (newView) Views.Add(new View { Applet = applet, Url = url, Title = title });
            else { view.Url = url; view.Shown = false; view.State = null; }
            return Result.Success;
        }

        /// <summary>Closes the applet's top page; when it was its last, the applet ends and the
        /// callback (or the named method of the parent applet) runs on the page below.</summary>
        public Result Close(VisualApplet applet, object[] values, string parentId = null, string method = null)
        {
            View view = ViewOf(applet);
            if (view == null) return Result.Success;
            Views.Remove(view);
            if (ViewOf(applet) != null) return Result.Success;
            applet.CleanUpStateSettings();
            values = values ?? new object[0];
            View below = parentId == null ? Top : Views.LastOrDefault(v => v.Applet.VContext.InstanceId == parentId);
            if (below == null) return Result.Success;
            if (method != null)
            {
                var m = below.Applet.GetType().GetMethod(method);
                if (m != null) below.Pending = () => (Result)m.Invoke(below.Applet, new object[] { values });
            }
            else if (view.Callback != null)
            {
                EventDelegate cb = view.Callback;
                string source = view.CallbackSource;
                below.Pending = () => { below.Applet.VContext.SourceID = source; return cb(values); };
            }
            return Result.Success;
        }
    }
}
