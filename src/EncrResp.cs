/*
 * One payload string, the JSON shape of an encrypted revFeed answer.
 */
namespace BELLENO
{
    public class EncrResp
    {
        public string payload { get; set; }
    }
}
