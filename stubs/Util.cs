// Stand-in for the absent Ixlelin framework: Ixlelin.Framework and Ixlelin.Framework.Util
// (event arguments, exceptions, value holders and small helpers), written from their callers in src/.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    public class LogisticException : Exception
    {
        public LogisticException(string cName, string cLogistic, string cRefx) : base(cLogistic)
        {
            Name = cName;
            Logistic = cLogistic;
            Refx = cRefx;
        }

        public string Name { get; set; }
        public string Logistic { get; set; }
        public string Refx { get; set; }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; }
        public VContexts Data { get; set; } = new VContexts();
    }
}

namespace Ixlelin.Framework.Util
{
    /// <summary>Named text values; a missing name reads as "".</summary>
    public class VContexts
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string cName]
        {
            get { string cValue; return _Values.TryGetValue(cName, out cValue) ? cValue : ""; }
            set { _Values[cName] = value ?? ""; }
        }

        public int Count { get { return _Values.Count; } }

        public string getValue(string cName) { return this[cName]; }

        public int getInteger(string cName)
        {
            int iValue;
            int.TryParse(this[cName], out iValue);
            return iValue;
        }

        public bool getBoolean(string cName) { return this[cName] == "YES"; }

        public override string ToString()
        {
            return string.Join("&", _Values.Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value)));
        }

        public static VContexts Parse(string cText)
        {
            VContexts oContexts = new VContexts();
            foreach (string cPair in cText.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] cParts = cPair.Split(new[] { '=' }, 2);
                oContexts[Uri.UnescapeDataString(cParts[0])] = cParts.Length > 1 ? Uri.UnescapeDataString(cParts[1]) : "";
            }
            return oContexts;
        }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string cText) { return string.IsNullOrEmpty(cText); }
    }

    public static class ZZGeneral
    {
        /// <summary>appSettings DbName, resolved against the application's base folder; read once.</summary>
        private static readonly string _DbName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DbName"] ?? "");

        public static string DbName() { return _DbName; }

        public static string XRequest(string cName)
        {
            return HttpContext.Current.Request[cName] ?? "";
        }

        public static string Base64Encoder(string cText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }

        public string ToString(object oValue) { return Convert.ToString(oValue) ?? ""; }

        public int ToInt(string cText)
        {
            int iValue;
            int.TryParse(cText, out iValue);
            return iValue;
        }

        public string ToDateTimeString(DateTime dValue)
        {
            return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>Splits "a|b|c" entries (each Base64 when DecodeBase64) into NAME / value pairs.</summary>
    public class Spliter
    {
        private string _Text;
        private VContexts _Values = new VContexts();

        public Spliter(string cText) { _Text = cText ?? ""; }

        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string cEntry in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cEntry)) : cEntry;
                string[] cParts = cPair.Split(new[] { Separatorb }, 2);
                _Values[cParts[0]] = cParts.Length > 1 ? cParts[1] : "";
            }
        }

        public string this[string cName] { get { return _Values[cName]; } }
    }
}
