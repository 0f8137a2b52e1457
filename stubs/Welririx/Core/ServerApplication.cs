// Stand-in for the platform's server application services: the module's string table
// (LoadLocalString) and the enumerations' display text. Not part of the module.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Welririx.Core.Configuration;

namespace Welririx.Core.ServerApplication
{
    public static class Strings
    {
        static readonly Dictionary<Assembly, Dictionary<string, string>> tables = new Dictionary<Assembly, Dictionary<string, string>>();

        /// <summary>Sets text to the string under key in the string table of owner's assembly (the
        /// module's Strings resource); a missing key leaves text as it is.</summary>
        public static Result LoadLocalString(ref string text, object owner, string key)
        {
            string value;
            if (owner != null && Table(owner.GetType().Assembly).TryGetValue(key, out value)) text = value;
            return Result.Success;
        }

        static Dictionary<string, string> Table(Assembly assembly)
        {
            lock (tables)
            {
                Dictionary<string, string> t;
                if (tables.TryGetValue(assembly, out t)) return t;
                t = new Dictionary<string, string>();
                string name = assembly.IsDynamic ? null : assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("Strings.resources"));
                if (name != null)
                    using (var reader = new ResourceReader(assembly.GetManifestResourceStream(name)))
                        foreach (System.Collections.DictionaryEntry e in reader) t[(string)e.Key] = e.Value as string;
                return tables[assembly] = t;
            }
        }
    }

    public static class EnumerationsConfig
    {
        public static EnumerationUtil GetEnumerationUtil(Type enumType) => new EnumerationUtil(enumType);
    }
}

namespace Welririx.Core.Configuration
{
    /// <summary>Display text of an enumeration's members: the member's name (empty for a value that is none).</summary>
    public class EnumerationUtil
    {
        readonly Type type;
        public EnumerationUtil(Type type) { this.type = type; }
        public string GetDisplayText(object value) => value == null ? "" : Enum.GetName(type, value) ?? "";
    }

    /// <summary>The application object as code that imports this namespace reaches it.</summary>
    public static class ServerApplication
    {
        public static class EnumerationsConfig
        {
            public static EnumerationUtil GetEnumerationUtil(Type enumType) =>
                Core.ServerApplication.EnumerationsConfig.GetEnumerationUtil(enumType);
        }
    }
}
