/*
 * Carries the proposer's personal and contact fields for a lead. Every value, including date of
 * birth and annual income, is a string, so no format or range is checked here.
 */
namespace BELLENO
{
    public class DcbProposerDetails
    {
        public string title { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string dob { get; set; }
        public string gender { get; set; }
        public string maritalStatus { get; set; }
        public string occupation { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string alternateMobile { get; set; }
        public string panNo { get; set; }
        public string annualIncome { get; set; }
        public string ckycNumber { get; set; }
    }
}
