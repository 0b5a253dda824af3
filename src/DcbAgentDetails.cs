/*
 * Three agent strings carried in a lead; the tests check that spCode survives relaying.
 */
namespace BELLENO
{
    public class DcbAgentDetails
    {
        public string spCode { get; set; }
        public string rmCode { get; set; }
        public string rmName { get; set; }
    }
}
