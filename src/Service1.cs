/*
 * Implements both service operations as relays. Each one logs the request, calls a downstream
 * endpoint read from appSettings and returns the parsed reply. Every call gets a row through
 * sp_TPA_InsertServiceLog, and the id that call returns is later passed to SP_UpdateLogs to attach
 * the response, so each insert must come before its update. The lead relay posts the request JSON
 * unchanged. The revenue-feed relay first fetches a token, then sends the request AES-GCM
 * encrypted inside a payload wrapper and decrypts the reply. On any failure, the static HTTP
 * helpers return false and put the exception message in their ref string.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace BELLENO
{
    public class Service1 : IService1
    {
        /// <summary>
        /// Logs the inbound call, relays the lead JSON to the dcb endpoint and returns the reply
        /// parsed as RespStructure.
        /// </summary>
        public RespStructure DCB_addLeads(ReqStruct request)
        {
            DAL dAL = new DAL();
            Hashtable ht = new Hashtable();
            ht.Add("@RequestUri", "https://esbsit.example/BELLENO/Service1.svc/DCB_addLeads");
            ht.Add("@RequestMessage", Newtonsoft.Json.JsonConvert.SerializeObject(request));
            // Id marks the inbound call's log row; it is closed last, with the same response text
            // as the outbound row.
            var Id = dAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", ht);


            string reqUri = System.Configuration.ConfigurationManager.AppSettings["dcb"];
            string resp = string.Empty;

            ht.Clear();
            ht.Add("@RequestUri", reqUri);
            ht.Add("@RequestMessage", Newtonsoft.Json.JsonConvert.SerializeObject(request));
            // A second row records the outbound call to the configured URI, and its id is updated
            // right after the post.
            var intId = dAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", ht);

            // The boolean result is not checked. If the call fails, resp holds the exception
            // message instead of a body, and that text is logged in both rows.
            callPostApi(reqUri, Newtonsoft.Json.JsonConvert.SerializeObject(request), ref resp);

            ht.Clear();
            ht.Add("@Id", intId);
            ht.Add("@ResMessage", resp);
            dAL.execute_sprc("SP_UpdateLogs", ht);

            ht.Clear();
            ht.Add("@Id", Id);
            ht.Add("@ResMessage", resp);
            dAL.execute_sprc("SP_UpdateLogs", ht);

            // Json.NET fills success, dcbLeadId and vymo_lead_id from the reply; fields absent
            // from it stay null.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RespStructure>(resp);
        }


        /// <summary>
        /// Runs four steps in order: log the inbound call, fetch a token, post the encrypted list
        /// with that token, then decrypt the reply and close the inbound log with the plaintext.
        /// </summary>
        public RevFeed_Resp SPDCBrevFeed(List<RevFeed_Req> request)
        {
            DAL dAL = new DAL();

            Hashtable ht = new Hashtable();
            ht.Add("@RequestUri", "https://esbsit.example/BELLENO/Service1.svc/SPDCBrevFeed");
            ht.Add("@RequestMessage", Newtonsoft.Json.JsonConvert.SerializeObject(request));
            var Id = dAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", ht);

            // A missing appSettings key gives null; WebRequest.Create then throws inside the
            // helper, which turns this into a false result.
            string reqUri = System.Configuration.ConfigurationManager.AppSettings["getToken"];
            string reqrevFeedUri = System.Configuration.ConfigurationManager.AppSettings["revFeed"];


            // The same key and IV encrypt the request and decrypt the reply, so the reply is
            // readable only if it was sealed with this same pair.
            byte[] keyBytes = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_AES_KEY____");
            byte[] ivBytes = Encoding.UTF8.GetBytes("REPLACE_16B_IV__");

            string tokenJson = string.Empty;

            ht.Clear();
            ht.Add("@RequestUri", reqUri);
            ht.Add("@RequestMessage", string.Empty);
            var tokenLogId = dAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", ht);
            callGetApi(reqUri, ref tokenJson);

            ht.Clear();
            ht.Add("@Id", tokenLogId);
            ht.Add("@ResMessage", tokenJson);
            dAL.execute_sprc("SP_UpdateLogs", ht);
            // The raw token text is logged before parsing, so it is stored even if it is not valid
            // JSON.
            TokenResp tokenResp = Newtonsoft.Json.JsonConvert.DeserializeObject<TokenResp>(tokenJson);

            // The whole list is encrypted as one JSON array message.
            string encrypt = Encrypt("AES/GCM/NoPadding", Newtonsoft.Json.JsonConvert.SerializeObject(request), keyBytes, ivBytes);
            string revFeedJson = string.Empty;
            EncrryReq encrryReq = new EncrryReq() {payload=encrypt };
            // The logged request is this wrapper holding the Base64 ciphertext, not the plaintext.
            string finalreq=Newtonsoft.Json.JsonConvert.SerializeObject(encrryReq);
            ht.Clear();
            ht.Add("@RequestUri", reqrevFeedUri);
            ht.Add("@RequestMessage", finalreq);
            var revFeedLogId = dAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", ht);
            // The token goes into the Authorization header as-is, with no scheme prefix added.
            callPostApi(reqrevFeedUri,finalreq,tokenResp.token, ref revFeedJson);

            ht.Clear();
            ht.Add("@Id", revFeedLogId);
            ht.Add("@ResMessage", revFeedJson);
            dAL.execute_sprc("SP_UpdateLogs", ht);

            EncrResp encrResp = Newtonsoft.Json.JsonConvert.DeserializeObject<EncrResp>(revFeedJson);
            // Text that is not Base64, or a GCM tag that does not match, makes Decrypt throw. A
            // failed post therefore ends in an exception here or in the parse above, not in a
            // false result.
            string decrypt = Decrypt("AES/GCM/NoPadding", encrResp.payload, keyBytes, ivBytes);

            ht.Clear();
            ht.Add("@Id", Id);
            ht.Add("@ResMessage", decrypt);
            // The inbound row gets readable decrypted JSON, while the outbound row keeps the
            // encrypted reply.
            dAL.execute_sprc("SP_UpdateLogs", ht);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RevFeed_Resp>(decrypt);
        }
        /// <summary>
        /// Encrypts UTF-8 text with AES-GCM and returns the ciphertext followed by the 16-byte tag
        /// as one Base64 string.
        /// </summary>
        public static string Encrypt(string algorithm, string input, byte[] keyBytes, byte[] ivBytes)
        {
            // Ensure the algorithm is supported
            if (algorithm != "AES/GCM/NoPadding")
            {
                throw new ArgumentException("Unsupported algorithm");
            }

            // Validate key length (16, 24, or 32 bytes)
            if (keyBytes.Length != 16 && keyBytes.Length != 24 && keyBytes.Length != 32)
            {
                throw new ArgumentException("Invalid key length");
            }

            // Ensure IV length is 16 bytes
            if (ivBytes.Length != 16)
            {
                throw new ArgumentException("IV should be 16 bytes in length");
            }

            // Prepare the IV (must be exactly 16 bytes)
            var iv = new byte[16];
            Array.Copy(ivBytes, iv, 16);

            // Configure the GCM block cipher
            var cipher = new GcmBlockCipher(new AesFastEngine());
            var keyParam = new KeyParameter(keyBytes);
            var parameters = new ParametersWithIV(keyParam, iv);
            // true selects encryption; the 16, 24 or 32-byte key picks AES-128, -192 or -256.
            cipher.Init(true, parameters);

            // Convert input string to bytes
            var inputBytes = Encoding.UTF8.GetBytes(input);
            // The buffer size includes the tag: a 100-byte input gives 116 bytes, which Base64
            // turns into 156 characters.
            var output = new byte[cipher.GetOutputSize(inputBytes.Length)];
            var length = cipher.ProcessBytes(inputBytes, 0, inputBytes.Length, output, 0);
            cipher.DoFinal(output, length);

            // Return Base64 encoded cipher text
            return Convert.ToBase64String(output);
        }


        /// <summary>
        /// Reverses Encrypt. It expects Base64 of ciphertext plus tag made with the same key and
        /// IV, and returns the UTF-8 plaintext.
        /// </summary>
        public static string Decrypt(string algorithm, string base64Ciphertext, byte[] keyBytes, byte[] ivBytes)
        {
            // Ensure the algorithm is supported
            if (algorithm != "AES/GCM/NoPadding")
            {
                throw new ArgumentException("Unsupported algorithm");
            }

            // Validate key length (16, 24, or 32 bytes)
            if (keyBytes.Length != 16 && keyBytes.Length != 24 && keyBytes.Length != 32)
            {
                throw new ArgumentException("Invalid key length");
            }

            // Ensure IV length is 16 bytes
            if (ivBytes.Length != 16)
            {
                throw new ArgumentException("IV should be 16 bytes in length");
            }

            // Prepare the IV (must be exactly 16 bytes)
            var iv = new byte[16];
            Array.Copy(ivBytes, iv, 16);

            // Configure the GCM block cipher
            var cipher = new GcmBlockCipher(new AesFastEngine());
            var keyParam = new KeyParameter(keyBytes);
            var parameters = new ParametersWithIV(keyParam, iv);
            cipher.Init(false, parameters);

            // Convert base64 encoded cipher text to byte array
            var inputBytes = Convert.FromBase64String(base64Ciphertext);
            // For decryption the size excludes the tag, so 116 input bytes give a 100-byte buffer.
            var output = new byte[cipher.GetOutputSize(inputBytes.Length)];
            var length = cipher.ProcessBytes(inputBytes, 0, inputBytes.Length, output, 0);
            // DoFinal throws InvalidCipherTextException when the tag does not match, so altered or
            // wrongly keyed data yields no plaintext.
            cipher.DoFinal(output, length);

            // Return decrypted string (assuming UTF-8 encoding)
            return Encoding.UTF8.GetString(output).TrimEnd('\0'); // Trim possible trailing nulls
        }

        /// <summary>
        /// Posts a JSON body with an Authorization header. It returns true with the response text,
        /// or false with the exception message.
        /// </summary>
        public static bool callPostApi(string url, string requestXML, string token, ref string responseXML)
        {
            // This sets the protocol for the whole process, so later GET calls use it too.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            try
            {
                HttpWebRequest request;
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Proxy = null;
                request.ProtocolVersion = HttpVersion.Version11;
                request.ContentType = "application/json";
                string strBody = requestXML;

                // ContentLength counts UTF-8 bytes, not characters: "é" declares 2 bytes.
                request.ContentLength = Encoding.UTF8.GetByteCount(strBody);
                request.Headers.Add("Authorization", token);
                // A five-second limit applies to getting the stream and the response; a slower
                // server ends in a false result.
                request.Timeout = 5000;
                using (var stream = request.GetRequestStream())
                {
                    if (stream == null)
                    {
                        return false;
                    }

                    byte[] jsonAsBytes = Encoding.UTF8.GetBytes(strBody);
                    stream.Write(jsonAsBytes, 0, jsonAsBytes.Length);
                    stream.Close();
                }

                // GetResponse throws WebException for error status codes, so those also reach the
                // catch, and their body is not read.
                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        responseXML = streamReader.ReadToEnd();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                responseXML = ex.Message;

                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, but without an Authorization header.
        /// </summary>
        public static bool callPostApi(string url, string requestXML, ref string responseXML)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            try
            {
                HttpWebRequest request;
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Proxy = null;
                request.ProtocolVersion = HttpVersion.Version11;
                request.ContentType = "application/json";
                string strBody = requestXML;

                request.ContentLength = Encoding.UTF8.GetByteCount(strBody);
                request.Timeout = 5000;
                using (var stream = request.GetRequestStream())
                {
                    if (stream == null)
                    {
                        return false;
                    }

                    byte[] jsonAsBytes = Encoding.UTF8.GetBytes(strBody);
                    stream.Write(jsonAsBytes, 0, jsonAsBytes.Length);
                    stream.Close();
                }

                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        responseXML = streamReader.ReadToEnd();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                responseXML = ex.Message;

                return false;
            }
        }

        /// <summary>
        /// GETs a URL and returns its body. It allows 300000 ms, which is five minutes, and does
        /// not set the security protocol itself.
        /// </summary>
        public static bool callGetApi(string url, ref string responseXML)
        {
            try
            {
                HttpWebRequest request;
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Proxy = null;
                request.ProtocolVersion = HttpVersion.Version11;
                request.ContentType = "application/json";
                request.Timeout = 300000;

                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        responseXML = streamReader.ReadToEnd();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // On any failure, including an error status, responseXML carries the exception
                // message instead of a body.
                responseXML = ex.Message;

                return false;
            }
        }


    }
}
