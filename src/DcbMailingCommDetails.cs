/*
 * Mailing address with the same five fields as the permanent one, inherited unchanged.
 */
namespace BELLENO
{
    public class DcbMailingCommDetails : DcbPermanentCommDetails
    {
    }
}
