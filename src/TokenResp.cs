namespace BELLENO
{
    /// <summary>
    /// Only token is read. Other fields in the token reply are ignored on deserialization.
    /// </summary>
    public class TokenResp
    {
        public string token { get; set; }
    }
}
