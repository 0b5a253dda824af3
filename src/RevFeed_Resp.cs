/*
 * Status reply for a revenue feed, parsed from the decrypted downstream payload.
 */
using System.Collections.Generic;

namespace BELLENO
{
    public class RevFeed_Resp
    {
        public long timestamp { get; set; }
        public int status { get; set; }
        public string message { get; set; }
        public List<string> errorlist { get; set; }
    }
}
