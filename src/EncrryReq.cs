/*
 * One payload string, the JSON shape of an encrypted revFeed request.
 */
namespace BELLENO
{
    public class EncrryReq
    {
        public string payload { get; set; }
    }
}
