/*
 * Policy fields of a lead, all strings, which Json.NET writes and reads under these exact property
 * names.
 */
namespace BELLENO
{
    public class DCBPolicyDetails
    {
        public string productCode { get; set; }
        public string productName { get; set; }
        public string sumAssured { get; set; }
        public string policyTerm { get; set; }
        public string premiumpaymentTerm { get; set; }
        public string paymentFrequency { get; set; }
        public string premiumAmt { get; set; }
    }
}
