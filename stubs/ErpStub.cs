// Stand-in for the ERP web service, not the real one: answers scf_fatura_listele from faturalar.json.
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

public static class ErpStub
{
    public static void Main(string[] args)
    {
        Start(args[0], args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on prefix, accepting only sessionId, and answers on a background task.</summary>
    public static void Start(string prefix, string sessionId)
    {
        JArray faturalar = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "faturalar.json")));
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                if (context.Request.Url.AbsolutePath.EndsWith("/scf/json"))
                {
                    JObject request = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    byte[] reply = Encoding.UTF8.GetBytes(Listele((JObject)request["scf_fatura_listele"], faturalar, sessionId).ToString());
                    context.Response.OutputStream.Write(reply);
                }
                else context.Response.StatusCode = 404;
                context.Response.Close();
            }
        });
    }

    static JObject Listele(JObject istek, JArray faturalar, string sessionId)
    {
        if ((string)istek["session_id"] != sessionId)
            return new JObject { ["code"] = "401", ["msg"] = "Invalid session_id" };
        IEnumerable<JObject> rows = faturalar.Children<JObject>().Where(f =>
            (string)f["firma_kodu"] == (string)istek["firma_kodu"] &&
            (string)f["donem_kodu"] == (string)istek["donem_kodu"] &&
            istek["filters"].All(filter => Passes(f, filter)));
        JToken columns = istek["params"]["selectedcolumns"];
        return new JObject
        {
            ["code"] = "200",
            ["result"] = new JArray(rows.Select(f => new JObject(columns.Select(c => new JProperty((string)c, f[(string)c])))))
        };
    }

    static bool Passes(JObject row, JToken filter)
    {
        int c = string.CompareOrdinal((string)row[(string)filter["field"]], (string)filter["value"]);
        return (string)filter["operator"] switch { "=" => c == 0, ">=" => c >= 0, "<" => c < 0, _ => false };
    }
}
