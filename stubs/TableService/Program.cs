// Stand-in for the cloud table storage server (the Azure Table service REST API) that
// AzureHelperManager talks to: insert-or-merge of one entity and a query by PartitionKey/RowKey
// answered as an Atom feed. Entities are kept in a JSON file.
// Usage: dotnet run --project stubs/TableService -- PORT FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>
/// Answers table requests over HTTP one at a time: Main loads every table from the JSON file, and
/// Handle takes the table and keys from the path, answers GET with matching entities as an Atom
/// feed, and on MERGE stores the sent properties and rewrites the whole file.
/// </summary>
static class TableService
{
    const string AtomNs = "http://www.w3.org/2005/Atom";
    const string DataNs = "http://schemas.microsoft.com/ado/2007/08/dataservices";
    const string MetaNs = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
    const string KeyPattern = @"(PartitionKey|RowKey)\s*(?:=|\s+eq\s+)\s*'((?:[^']|'')*)'";

    // table -> entities; an entity maps a property name to [value] (a string) or [value, Edm type].
    static Dictionary<string, List<Dictionary<string, string[]>>> tables;
    static string file;

    static int Main(string[] args)
    {
        if (args.Length < 2) { Console.Error.WriteLine("usage: TableService PORT FILE"); return 2; }
        file = args[1];
        tables = File.Exists(file) && new FileInfo(file).Length > 0
            ? JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, string[]>>>>(File.ReadAllText(file))
            : new Dictionary<string, List<Dictionary<string, string[]>>>();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Action<PosixSignalContext> stop = ctx => { ctx.Cancel = true; listener.Stop(); };
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
        Console.WriteLine("[TableService] listening on http://127.0.0.1:" + args[0] + "/ (" + file + ")");
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (Exception) { break; }
            try { Handle(context); }
            catch (Exception e) { Answer(context, 500, null, e.Message); }
        }
        Console.WriteLine("[TableService] stopped");
        return 0;
    }

    static void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string[] segments = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
        Match part = segments.Length == 0 ? Match.Empty : Regex.Match(segments[segments.Length - 1], @"^([^(]+)(?:\((.*)\))?$");
        if (!part.Success) { Answer(context, 400, null, "no table in path"); return; }
        string table = part.Groups[1].Value;
        Dictionary<string, string> keys = Keys(part.Groups[2].Value, out _);
        string method = request.HttpMethod.ToUpperInvariant();
        if (method == "GET")
        {
            // Only PartitionKey and RowKey equality is read from $filter; the real service takes
            // any OData filter expression.
            Dictionary<string, string> filter = Keys(request.QueryString["$filter"] ?? "", out bool ok);
            if (!ok) { Answer(context, 400, null, "unsupported $filter"); return; }
            foreach (var k in keys) filter[k.Key] = k.Value;
            var found = (tables.TryGetValue(table, out var list) ? list : new List<Dictionary<string, string[]>>())
                .Where(e => filter.All(f => e[f.Key][0] == f.Value))
                .OrderBy(e => e["PartitionKey"][0], StringComparer.Ordinal).ThenBy(e => e["RowKey"][0], StringComparer.Ordinal);
            var feed = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><feed xmlns=\"" + AtomNs + "\" xmlns:d=\"" + DataNs
                + "\" xmlns:m=\"" + MetaNs + "\"><title type=\"text\">" + Esc(table) + "</title>");
            foreach (var entity in found)
            {
                // Entries carry only their properties, without the id, link and etag the real
                // service puts in each entry.
                feed.Append("<entry><content type=\"application/xml\"><m:properties>");
                foreach (var p in entity)
                    feed.Append("<d:" + p.Key + (p.Value.Length > 1 ? " m:type=\"" + p.Value[1] + "\"" : "") + ">" + Esc(p.Value[0]) + "</d:" + p.Key + ">");
                feed.Append("</m:properties></content></entry>");
            }
            Answer(context, 200, null, feed.Append("</feed>").ToString());
        }
        else if (method == "MERGE")
        {
            List<KeyValuePair<string, string[]>> props = FromAtom(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
            if (keys.Count < 2) { Answer(context, 400, null, "PartitionKey and RowKey needed"); return; }
            if (!tables.TryGetValue(table, out var list)) tables[table] = list = new List<Dictionary<string, string[]>>();
            // No If-Match header is read, so every MERGE inserts or merges; the real service fails
            // a merge whose If-Match names a missing or changed entity.
            var entity = list.FirstOrDefault(e => e["PartitionKey"][0] == keys["PartitionKey"] && e["RowKey"][0] == keys["RowKey"]);
            if (entity == null)
            {
                list.Add(entity = new Dictionary<string, string[]>());
                entity["PartitionKey"] = new[] { keys["PartitionKey"] };
                entity["RowKey"] = new[] { keys["RowKey"] };
            }
            string stamp = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'");
            entity["Timestamp"] = new[] { stamp, "Edm.DateTime" };
            foreach (var p in props)
                if (p.Key != "PartitionKey" && p.Key != "RowKey" && p.Key != "Timestamp") entity[p.Key] = p.Value;
            File.WriteAllText(file, JsonSerializer.Serialize(tables, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            Answer(context, 204, "W/\"datetime'" + Uri.EscapeDataString(stamp) + "'\"", null);
        }
        else Answer(context, 405, null, "method not supported");
    }

    // Reads PartitionKey='p' / RowKey eq 'r' pairs ('' is a quote); ok is false if anything but "and" and commas is left over.
    static Dictionary<string, string> Keys(string text, out bool ok)
    {
        var keys = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(text, KeyPattern)) keys[m.Groups[1].Value] = m.Groups[2].Value.Replace("''", "'");
        ok = Regex.IsMatch(Regex.Replace(text, KeyPattern, ""), @"^(\s|,|\band\b)*$");
        return keys;
    }

    static List<KeyValuePair<string, string[]>> FromAtom(string body)
    {
        var doc = new XmlDocument();
        doc.LoadXml(body);
        var result = new List<KeyValuePair<string, string[]>>();
        XmlNode properties = doc.GetElementsByTagName("properties", MetaNs).Item(0);
        if (properties == null) return result;
        foreach (XmlNode node in properties.ChildNodes)
        {
            if (!(node is XmlElement e) || e.GetAttribute("null", MetaNs) == "true") continue;
            string type = e.GetAttribute("type", MetaNs);
            result.Add(new KeyValuePair<string, string[]>(e.LocalName, type == "" || type == "Edm.String" ? new[] { e.InnerText } : new[] { e.InnerText, type }));
        }
        return result;
    }

    static void Answer(HttpListenerContext context, int status, string etag, string text)
    {
        HttpListenerRequest request = context.Request;
        // The Authorization header is only printed, never checked; the real service refuses a
        // request without a valid signature.
        string auth = request.Headers["Authorization"];
        Console.WriteLine("[TableService] " + request.HttpMethod + " " + Uri.UnescapeDataString(request.Url.PathAndQuery) + " " + status
            + (auth != null ? " (Authorization: " + auth + ")" : "") + (status >= 400 ? " " + text : ""));
        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        if (etag != null) response.Headers["ETag"] = etag;
        if (text != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.ContentType = status == 200 ? "application/atom+xml;type=feed;charset=utf-8" : "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        response.Close();
    }

    static string Esc(string s)
    {
        return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    }
}
