/*
 * Holds string status, stage, marital and occupation values carried in a feed record's
 * additionalInfo.
 */
namespace BELLENO
{
    public class AdditionalInfo
    {
        public string maritialstatus { get; set; }
        public string occupation { get; set; }
        public string leadstatus { get; set; }
        public string stageCode { get; set; }
        public string stageMapping { get; set; }
    }
}
