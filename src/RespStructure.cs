/*
 * Lead reply parsed from the downstream JSON; success stays a string.
 */
namespace BELLENO
{
    public class RespStructure
    {
        public string success { get; set; }
        public string dcbLeadId { get; set; }
        public string vymo_lead_id { get; set; }
    }
}
