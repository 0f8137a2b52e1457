// Stand-in for the platform's core types (Welririx.Core): Result, Converter, NullDefault and the
// CastToInt extension. Not part of the Materials Management module.
using System;
using System.Globalization;

namespace Welririx.Core
{
    public enum ResultSeverity { Success, Error }

    /// <summary>Outcome of an operation; a + b keeps the more severe and takes IsNoDataFound from b.</summary>
    public class Result
    {
        public ResultSeverity Severity { get; private set; }
        public long Code { get; private set; }
        public string Description { get; private set; } = "";
        public bool IsNoDataFound { get; private set; }
        public bool IsSuccess => Severity != ResultSeverity.Error;

        public Result() { }
        public Result(long code, ResultSeverity severity, string description)
        {
            Code = code; Severity = severity; Description = description ?? "";
        }
        public Result(long code, ResultSeverity severity, Exception ex) : this(code, severity, ex?.Message) { }

        public static Result Success => new Result();
        public static Result NoDataFound => new Result { IsNoDataFound = true };
        public static Result Error(long code, string description) => new Result(code, ResultSeverity.Error, description);

        public static Result operator +(Result a, Result b)
        {
            a = a ?? Success; b = b ?? Success;
            Result worse = b.Severity > a.Severity ? b : a;
            return new Result(worse.Code, worse.Severity, worse.Description) { IsNoDataFound = b.IsNoDataFound };
        }

        public override string ToString() => Severity + " " + Code + " " + Description;
    }

    public static class NullDefault
    {
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
    }

    public static class Converter
    {
        public static int CastToInt(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is int i) return i;
            if (value is Enum) return Convert.ToInt32(value);
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToInt32(value, CultureInfo.InvariantCulture); } catch { return 0; }
            }
            double d;
            return double.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        public static double CastToDouble(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); } catch { return 0; }
            }
            double d;
            return double.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static string CastToString(object value) =>
            value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}

namespace Welririx.Core.Utils
{
    public static class ObjectExtensions
    {
        public static int CastToInt(this object value) => Converter.CastToInt(value);
    }
}
