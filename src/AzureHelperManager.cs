/*
 * Sends REST requests to Azure Table storage from coroutines. MergeUpdateEntity writes one entity
 * as an Atom XML body, and QueryEntities reads the rows that match an OData filter. Both go
 * through Send, which builds the request, signs it with Sign and hands the response text or null
 * to a callback. The account, key and endpoint are read once from Resources and kept in a static
 * field that every request shares.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 云表格存储（Azure Table）的 REST 请求：插入或合并实体、按条件查询。
/// 用 Shared Key Lite 签名；账户、密钥和地址在 Resources/AzureSetting 里。
/// </summary>
public class AzureHelperManager
{
    [Serializable]
    class AzureSetting
    {
        public string Account;
        public string Key;
        /// <summary>
        /// Each request's address is this text followed directly by the resource path and the
        /// query.
        /// </summary>
        public string Endpoint;
    }

    static AzureSetting _Setting;

    static AzureSetting Setting
    {
        get
        {
            if (_Setting == null)
                _Setting = JsonUtility.FromJson<AzureSetting>(ZENVETOFile.ReadFromRescoures("AzureSetting")) ?? new AzureSetting();
            return _Setting;
        }
    }

    /// <summary>
    /// Insert-or-merge: the row is created when missing, otherwise only the sent properties change.
    /// The entity's public fields and properties are sent; null ones are left out.
    /// </summary>
    public static void MergeUpdateEntity(string tableName, string partitionKey, string rowKey, object entity)
    {
        // Addresses a single entity: for table T with keys p and r this gives
        // T(PartitionKey='p',RowKey='r').
        string resource = string.Format("{0}(PartitionKey='{1}',RowKey='{2}')", tableName, KeyValue(partitionKey), KeyValue(rowKey));
        // The query is empty because the path already names the row; the empty callback discards
        // the result, which Send passes as null for every MERGE.
        Coroutiner.StartCoroutine(Send("MERGE", resource, "", EntityXml(entity), xml => { }));
    }

    /// <summary>
    /// callback gets the answered feed (its first node is the feed element), or null on failure.
    /// </summary>
    public static void QueryEntities(string tableName, string filter, Action<string> callback)
    {
        // The filter is escaped as one query value; only the resource path, not this query, goes
        // into the signature.
        Coroutiner.StartCoroutine(Send("GET", tableName + "()", "?$filter=" + Uri.EscapeDataString(filter), null, callback));
    }

    static IEnumerator Send(string method, string resource, string query, string body, Action<string> callback)
    {
        UnityWebRequest request = new UnityWebRequest(Setting.Endpoint + resource + query, method);
        request.downloadHandler = new DownloadHandlerBuffer();
        if (body != null)
        {
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
            request.SetRequestHeader("Content-Type", "application/atom+xml");
        }
        // The date is formatted once, so the x-ms-date header and the signed string carry the same
        // text.
        string date = DateTime.UtcNow.ToString("R", CultureInfo.InvariantCulture);
        request.SetRequestHeader("x-ms-date", date);
        request.SetRequestHeader("x-ms-version", "2013-08-15");
        request.SetRequestHeader("Accept", "application/atom+xml,application/xml");
        request.SetRequestHeader("DataServiceVersion", "1.0;NetFx");
        request.SetRequestHeader("MaxDataServiceVersion", "2.0;NetFx");
        request.SetRequestHeader("Authorization", Sign(date, resource));

        yield return request.SendWebRequest();

        string xml = null;
        // Only a GET passes its body on, so a successful MERGE also yields null.
        if (string.IsNullOrEmpty(request.error))
        {
            if (method == "GET")
            {
                xml = request.downloadHandler.text;
            }
        }
        else
        {
            Debug.Log(string.Format("Azure {0} {1} failed: {2}", method, resource, request.error));
        }
        // The callback runs exactly once on every path, after the request has finished.
        callback(xml);
    }

    /// <summary>
    /// SharedKeyLite: HMAC-SHA256 (with the Base64 key) of the date and "/account/resource".
    /// </summary>
    static string Sign(string date, string resource)
    {
        // For account acc and resource T() the signed text is the date, a newline and /acc/T().
        string stringToSign = date + "\n/" + Setting.Account + "/" + resource;
        string signature = "";
        // A key that is not valid Base64 throws here; the exception is caught and the header goes
        // out with an empty signature.
        try
        {
            using (HMACSHA256 hmac = new HMACSHA256(Convert.FromBase64String(Setting.Key)))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
            }
        }
        catch (Exception)
        {
        }
        return string.Format("SharedKeyLite {0}:{1}", Setting.Account, signature);
    }

    /// <summary>
    /// A quote inside a key is doubled (OData), then the key is escaped for the address.
    /// </summary>
    static string KeyValue(string key)
    {
        // A null key becomes empty, and a key a'b becomes a''b before the URI escaping.
        return Uri.EscapeDataString((key ?? "").Replace("'", "''"));
    }

    static string EntityXml(object entity)
    {
        StringBuilder properties = new StringBuilder();
        // A field is read directly; a property is read only when it has a getter and no index
        // parameters.
        foreach (MemberInfo member in entity.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
        {
            object value;
            if (member is FieldInfo)
                value = ((FieldInfo)member).GetValue(entity);
            else if (member is PropertyInfo && ((PropertyInfo)member).CanRead && ((PropertyInfo)member).GetIndexParameters().Length == 0)
                value = ((PropertyInfo)member).GetValue(entity, null);
            else
                continue;
            // Null members are left out of the body, so a merge leaves those stored properties as
            // they are.
            if (value == null)
                continue;

            string type = null;
            string text;
            // Numbers, booleans and dates get an Edm type, with a date turned to UTC; anything
            // else, such as a string or an enum, is sent untyped as its ToString text. An int
            // field Score of 5 becomes <d:Score m:type="Edm.Int32">5</d:Score>.
            if (value is int) { type = "Edm.Int32"; text = ((int)value).ToString(CultureInfo.InvariantCulture); }
            else if (value is long) { type = "Edm.Int64"; text = ((long)value).ToString(CultureInfo.InvariantCulture); }
            else if (value is float) { type = "Edm.Double"; text = ((float)value).ToString("R", CultureInfo.InvariantCulture); }
            else if (value is double) { type = "Edm.Double"; text = ((double)value).ToString("R", CultureInfo.InvariantCulture); }
            else if (value is bool) { type = "Edm.Boolean"; text = (bool)value ? "true" : "false"; }
            else if (value is DateTime) { type = "Edm.DateTime"; text = ((DateTime)value).ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'", CultureInfo.InvariantCulture); }
            else text = value.ToString();

            // The member name becomes the element name, and the value text is XML-escaped.
            properties.AppendFormat("<d:{0}{1}>{2}</d:{0}>", member.Name, type == null ? "" : " m:type=\"" + type + "\"", SecurityElement.Escape(text));
        }

        // Wraps the properties in an Atom entry whose updated stamp is the current UTC time to the
        // second.
        return "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>"
            + "<entry xmlns:d=\"http://schemas.microsoft.com/ado/2007/08/dataservices\" xmlns:m=\"http://schemas.microsoft.com/ado/2007/08/dataservices/metadata\" xmlns=\"http://www.w3.org/2005/Atom\">"
            + "<title /><updated>" + DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture) + "</updated><author><name /></author><id />"
            + "<content type=\"application/xml\"><m:properties>" + properties + "</m:properties></content></entry>";
    }
}
