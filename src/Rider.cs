/*
 * One rider on a feed record; sum assured, terms and premium stay strings.
 */
namespace BELLENO
{
    public class Rider
    {
        public string ridersa { get; set; }
        public string ridername { get; set; }
        public string riderppt { get; set; }
        public string riderpt { get; set; }
        public string riderpremium { get; set; }
    }
}
