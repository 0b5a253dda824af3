/*
 * One insured person, all strings; a lead holds a list of these, each tagged by a relationship
 * such as SELF.
 */
namespace BELLENO
{
    public class DcbInsuredMemberDetail
    {
        public string relationship { get; set; }
        public string title { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string dob { get; set; }
        public string gender { get; set; }
    }
}
