// Stand-in for the platform's sign-in and access control (Welririx.Core.AccessControl): a user
// row of the data file with its employee, access ids and preferences. No password, no real
// sign-in service.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Core.AccessControl
{
    public interface IAccessUserBase
    {
        IEmployee Employee { get; }
    }

    public interface IAccessUser : IAccessUserBase
    {
        bool HasAccess(int accessId);
        StringDictionary Preferences { get; }
    }

    public class AccessUser : Component, IAccessUser
    {
        protected internal override string TableName => "User";
        protected internal override string KeyField => "UserKey";
        protected internal override string[] IDFields => new[] { "UserName" };
        public int UserKey { get => Get<int>(); set => Set(value); }
        public string UserName { get => Get<string>(); set => Set(value); }
        public IEmployee Employee { get => Sub<IEmployee>(); set => Set(value); }
        /// <summary>Comma-separated access ids.</summary>
        public string AccessIds { get => Get<string>(); set => Set(value); }
        /// <summary>Comma-separated approval level names chosen in the user's preferences.</summary>
        public string SelectedLevels { get => Get<string>(); set => Set(value); }

        public bool HasAccess(int accessId) =>
            AccessIds.Split(',').Any(s => s.Trim() == accessId.ToString());

        public StringDictionary Preferences => new StringDictionary { { "SelectedLevels", SelectedLevels } };

        static AccessUser signedIn;

        /// <summary>The signed-in user: the session's in a web request, else the one set here.</summary>
        public static AccessUser Current
        {
            get { return HttpContext.Current?.Session?["Welririx.User"] as AccessUser ?? signedIn; }
            set
            {
                if (HttpContext.Current?.Session != null) HttpContext.Current.Session["Welririx.User"] = value;
                else signedIn = value;
            }
        }

        /// <summary>Signs in the user row with this name (or key).</summary>
        public static AccessUser SignIn(string user)
        {
            var u = new AccessUser { UserName = user };
            if (u.LoadByID().IsNoDataFound)
            {
                u = new AccessUser { UserKey = Converter.CastToInt(user) };
                if (u.Key <= 1 || u.LoadByKey().IsNoDataFound) return null;
            }
            Current = u;
            return u;
        }
    }
}
