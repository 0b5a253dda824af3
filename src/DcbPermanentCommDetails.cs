/*
 * A lead's permanent address as five strings; the mailing address type inherits these fields.
 */
namespace BELLENO
{
    public class DcbPermanentCommDetails
    {
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string pincode { get; set; }
    }
}
