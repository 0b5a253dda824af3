/*
 * Describes one policy or proposal record in a revenue feed. Service1 takes a list of these,
 * serializes the list to JSON and encrypts it before posting. Fields typed object accept whatever
 * JSON value the sender gives, so no type is enforced on them. Typed numbers must fit their type.
 */
using System.Collections.Generic;

namespace BELLENO
{
    public class RevFeed_Req
    {
        public long leadBatchDataId { get; set; }
        public string leadinsurerRefid { get; set; }
        public object leadrequest { get; set; }
        /// <summary>
        /// Single precision keeps about seven significant digits, so 1234567.89 is held as
        /// 1234567.875; premiumAmt below is a double.
        /// </summary>
        public float payoutAmt { get; set; }
        public string clientMobile { get; set; }
        public object policyStatus { get; set; }
        public string pendencyMedical { get; set; }
        public string paymentFrequency { get; set; }
        /// <summary>
        /// Dates are plain strings passed through unparsed, in whatever format the sender uses.
        /// </summary>
        public string policyStartdt { get; set; }
        public string policyEnddt { get; set; }
        public string pendencyNonmedical { get; set; }
        public string proposerName { get; set; }
        public string proposalrecvDate { get; set; }
        public float premiumamtWithTax { get; set; }
        public string productName { get; set; }
        public string productCode { get; set; }
        public string spCode { get; set; }
        public object nextpremiumDate { get; set; }
        public object rmCode { get; set; }
        public object rmName { get; set; }
        public object medicalStatus { get; set; }
        public int policyTerm { get; set; }
        public string premiumpaymentStatus { get; set; }
        public object rejectReason { get; set; }
        public object policyNumber { get; set; }
        public string proposalDate { get; set; }
        public int premiumpaymentTerm { get; set; }
        public string proposalNo { get; set; }
        public object nextpremiumAmt { get; set; }
        public object policyDispatchdt { get; set; }
        /// <summary>
        /// int caps the sum assured at 2,147,483,647.
        /// </summary>
        public int sumAssured { get; set; }
        /// <summary>
        /// Rider values are strings as well.
        /// </summary>
        public List<Rider> riders { get; set; }
        public object counterofferPremium { get; set; }
        public double premiumAmt { get; set; }
        public string pan { get; set; }
        public object productType { get; set; }
        public string applicationNo { get; set; }
        public object paymentRefNo { get; set; }
        public string paymentDate { get; set; }
        public string paymentMode { get; set; }
        public AdditionalInfo additionalInfo { get; set; }
        /// <summary>
        /// leadID and leadBatchDataId are 64-bit, unlike the int term fields.
        /// </summary>
        public long leadID { get; set; }
        public int responseCode { get; set; }
        public object amountCollected { get; set; }
        public object collectionDate { get; set; }
        public object receiptNo { get; set; }
        public object instrumentDate { get; set; }
        public object basePremium { get; set; }
        public object netPremium { get; set; }
        public object addInfo { get; set; }
    }
}
