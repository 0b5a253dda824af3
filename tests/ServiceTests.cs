/*
 * Integration tests that open the service with Program.Start, post JSON to its two operations and
 * read the ServiceLog table to check what it received, relayed and answered. Each test puts a
 * fresh Guid marker in its request, and LogRows counts every row from the first one that holds it,
 * so the expected counts hold only when nothing else logs in the meantime. CryptoTests checks
 * Service1.Encrypt and Decrypt directly.
 */
using MySqlConnector;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using Xunit;

namespace BELLENO.Tests
{
    // Both operations through the service as Program hosts it, with MariaDB and the DCB API stand-in running (run.sh test).
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test opens its own host at the
        /// configured address and Dispose closes it.
        /// </summary>
        readonly WebServiceHost host = Program.Start();

        public void Dispose()
        {
            host.Close();
        }

        /// <summary>
        /// Posts value as JSON to the address plus /operation and deserializes the answer into T;
        /// an error status makes WebClient throw.
        /// </summary>
        static T Post<T>(string operation, object value)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return JsonConvert.DeserializeObject<T>(client.UploadString(ConfigurationManager.AppSettings["address"] + "/" + operation, JsonConvert.SerializeObject(value)));
            }
        }

        // The log rows from the first one whose RequestMessage holds the marker on: RequestUri, RequestMessage, ResMessage.
        static List<string[]> LogRows(string marker)
        {
            List<string[]> rows = new List<string[]>();
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["BELLENO"].ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT RequestUri, RequestMessage, ResMessage FROM ServiceLog WHERE Id >= (SELECT MIN(Id) FROM ServiceLog WHERE RequestMessage LIKE @marker) ORDER BY Id", con))
            {
                // A Guid in format N is 32 hex digits, so the marker holds no LIKE wildcards.
                cmd.Parameters.AddWithValue("@marker", "%" + marker + "%");
                con.Open();
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The as cast turns a NULL column into null rather than throwing.
                        rows.Add(new[] { reader[0] as string, reader[1] as string, reader[2] as string });
                    }
                }
            }
            return rows;
        }

        [Fact]
        public void DCB_addLeads_relays_the_lead_and_logs_both_legs()
        {
            string marker = Guid.NewGuid().ToString("N");
            ReqStruct lead = new ReqStruct
            {
                dcbPolicyDetails = new DCBPolicyDetails { productCode = "P1", sumAssured = "500000", policyTerm = "20" },
                dcbProposerDetails = new DcbProposerDetails { firstName = marker, lastName = "Rao", mobile = "9800000001" },
                dcbInsuredMemberDetails = new List<DcbInsuredMemberDetail>
                {
                    new DcbInsuredMemberDetail { relationship = "SELF", firstName = marker },
                    new DcbInsuredMemberDetail { relationship = "SPOUSE", firstName = "Asha" }
                },
                dcbPermanentCommDetails = new DcbPermanentCommDetails { city = "Pune", pincode = "411001" },
                dcbMailingCommDetails = new DcbMailingCommDetails { city = "Mumbai", pincode = "400001" },
                dcbAgentDetails = new DcbAgentDetails { spCode = "SP77", rmCode = "RM9" }
            };

            RespStructure resp = Post<RespStructure>("DCB_addLeads", lead);

            Assert.Equal("true", resp.success);
            Assert.StartsWith("DCB", resp.dcbLeadId);
            Assert.StartsWith("VYMO", resp.vymo_lead_id);
            List<string[]> rows = LogRows(marker);
            // Two rows: the service's own incoming call, then its outgoing call to the dcb URL;
            // both logged responses carry the new lead id.
            Assert.Equal(2, rows.Count);
            Assert.EndsWith("/DCB_addLeads", rows[0][0]);
            Assert.Equal(ConfigurationManager.AppSettings["dcb"], rows[1][0]);
            Assert.All(rows, row => Assert.Contains(resp.dcbLeadId, row[2]));
            // rows[1][1] is the body sent on to DCB; reading it back checks that the nested
            // objects survived.
            ReqStruct relayed = JsonConvert.DeserializeObject<ReqStruct>(rows[1][1]);
            Assert.Equal("SPOUSE", relayed.dcbInsuredMemberDetails[1].relationship);
            Assert.Equal("SP77", relayed.dcbAgentDetails.spCode);
            Assert.Equal("Mumbai", relayed.dcbMailingCommDetails.city);

            // The DCB API on this machine answers success false for an empty mobile; this post
            // comes after LogRows, so its log rows affect no count.
            lead.dcbProposerDetails.mobile = null;
            Assert.Equal("false", Post<RespStructure>("DCB_addLeads", lead).success);
        }

        [Fact]
        public void SPDCBrevFeed_sends_the_feed_encrypted_behind_a_token_and_reads_the_answer()
        {
            string marker = Guid.NewGuid().ToString("N");
            // Ticks keep batch ids distinct between runs; only the second record lacks proposalNo,
            // so exactly one error is expected, and it names batchId.
            long batchId = DateTime.UtcNow.Ticks;
            List<RevFeed_Req> feed = new List<RevFeed_Req>
            {
                new RevFeed_Req { leadBatchDataId = batchId - 1, proposalNo = "PR100", proposerName = marker },
                new RevFeed_Req { leadBatchDataId = batchId, proposerName = "Asha" }
            };

            RevFeed_Resp resp = Post<RevFeed_Resp>("SPDCBrevFeed", feed);

            Assert.Equal(200, resp.status);
            Assert.Equal("2 records received", resp.message);
            Assert.Contains(batchId.ToString(), Assert.Single(resp.errorlist));
            List<string[]> rows = LogRows(marker);
            // Three rows: the incoming call, the token request to getToken, then the revFeed call;
            // the first row's response holds the decrypted message.
            Assert.Equal(3, rows.Count);
            Assert.EndsWith("/SPDCBrevFeed", rows[0][0]);
            Assert.Contains("2 records received", rows[0][2]);
            Assert.Equal(ConfigurationManager.AppSettings["getToken"], rows[1][0]);
            Assert.Contains("token", rows[1][2]);
            Assert.Equal(ConfigurationManager.AppSettings["revFeed"], rows[2][0]);
            // The relayed body is a payload wrapper in which the marker does not appear, which
            // shows the feed left encrypted.
            Assert.StartsWith("{\"payload\":", rows[2][1]);
            Assert.DoesNotContain(marker, rows[2][1]);
        }
    }

    public class CryptoTests
    {
        /// <summary>
        /// 32 UTF-8 bytes make an AES-256 key; the IV below is 16 bytes.
        /// </summary>
        static readonly byte[] keyBytes = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_AES_KEY____");
        static readonly byte[] ivBytes = Encoding.UTF8.GetBytes("REPLACE_16B_IV__");
        const string algorithm = "AES/GCM/NoPadding";

        [Fact]
        public void Encrypt_and_Decrypt_keep_the_rules_of_AES_GCM()
        {
            string text = "[{\"proposalNo\":\"PR100\"}]";
            string cipherText = Service1.Encrypt(algorithm, text, keyBytes, ivBytes);
            Assert.NotEqual(text, cipherText);
            Assert.Equal(text, Service1.Decrypt(algorithm, cipherText, keyBytes, ivBytes));

            // Another algorithm name, a 20-byte key (not an AES size of 16, 24 or 32) and a
            // 12-byte IV must each raise ArgumentException, in Encrypt and Decrypt alike.
            Assert.Throws<ArgumentException>(() => Service1.Encrypt("AES/CBC/PKCS5Padding", text, keyBytes, ivBytes));
            Assert.Throws<ArgumentException>(() => Service1.Decrypt("AES/CBC/PKCS5Padding", cipherText, keyBytes, ivBytes));
            Assert.Throws<ArgumentException>(() => Service1.Encrypt(algorithm, text, new byte[20], ivBytes));
            Assert.Throws<ArgumentException>(() => Service1.Decrypt(algorithm, cipherText, new byte[20], ivBytes));
            Assert.Throws<ArgumentException>(() => Service1.Encrypt(algorithm, text, keyBytes, new byte[12]));
            Assert.Throws<ArgumentException>(() => Service1.Decrypt(algorithm, cipherText, keyBytes, new byte[12]));

            // Flipping one bit keeps the Base64 valid but fails the GCM tag check, so Decrypt must
            // throw rather than return altered text.
            byte[] changed = Convert.FromBase64String(cipherText);
            changed[0] ^= 1;
            Assert.Throws<InvalidCipherTextException>(() => Service1.Decrypt(algorithm, Convert.ToBase64String(changed), keyBytes, ivBytes));
        }
    }
}
