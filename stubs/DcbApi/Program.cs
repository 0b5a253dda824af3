// Stand-in for the DCB partner API, for runs and tests on this machine: no part of the BELLENO service.
// It serves what Service1 calls: POST /dcb/addLead, GET /token and POST /revFeed (behind a token it issued).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace BELLENO.Stubs
{
    public class Program
    {
        static readonly List<JObject> leads = new List<JObject>();
        static readonly HashSet<string> tokens = new HashSet<string>();

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            string prefix = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["port"]) + "/";
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("DCB API stand-in listening at " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string answer;
                try
                {
                    string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    switch (request.HttpMethod + " " + request.Url.AbsolutePath)
                    {
                        case "POST /dcb/addLead":
                            answer = AddLead(JObject.Parse(body));
                            break;
                        case "GET /token":
                            string token = Guid.NewGuid().ToString("N");
                            tokens.Add(token);
                            answer = JsonConvert.SerializeObject(new { token });
                            break;
                        case "POST /revFeed":
                            context.Response.StatusCode = tokens.Contains(request.Headers["Authorization"] ?? "") ? 200 : 401;
                            answer = context.Response.StatusCode == 200 ? RevFeed(JObject.Parse(body)) : "{\"error\":\"invalid token\"}";
                            break;
                        default:
                            context.Response.StatusCode = 404;
                            answer = "{\"error\":\"not found\"}";
                            break;
                    }
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 400;
                    answer = JsonConvert.SerializeObject(new { error = ex.Message });
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string AddLead(JObject lead)
        {
            JObject proposer = lead["dcbProposerDetails"] as JObject;
            if (string.IsNullOrEmpty((string)proposer?["firstName"]) || string.IsNullOrEmpty((string)proposer?["mobile"]))
            {
                return JsonConvert.SerializeObject(new { success = "false" });
            }
            leads.Add(lead);
            return JsonConvert.SerializeObject(new { success = "true", dcbLeadId = "DCB" + leads.Count, vymo_lead_id = "VYMO" + leads.Count });
        }

        static string RevFeed(JObject request)
        {
            JArray records = JArray.Parse(Crypt(false, (string)request["payload"]));
            List<string> errorlist = new List<string>();
            foreach (JToken record in records)
            {
                if (string.IsNullOrEmpty((string)record["proposalNo"]))
                {
                    errorlist.Add("leadBatchDataId " + record["leadBatchDataId"] + ": proposalNo is missing");
                }
            }
            string answer = JsonConvert.SerializeObject(new { timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), status = 200, message = records.Count + " records received", errorlist });
            return JsonConvert.SerializeObject(new { payload = Crypt(true, answer) });
        }

        // AES/GCM/NoPadding with the key and IV from App.config; the Base64 text holds the ciphertext and its tag.
        static string Crypt(bool encrypt, string text)
        {
            GcmBlockCipher cipher = new GcmBlockCipher(new AesEngine());
            cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["key"])), Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["iv"])));
            byte[] input = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
            byte[] output = new byte[cipher.GetOutputSize(input.Length)];
            cipher.DoFinal(output, cipher.ProcessBytes(input, 0, input.Length, output, 0));
            return encrypt ? Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
        }
    }
}
