/*
 * Request body sending one integer score with its source.
 */
namespace Zendelix.Dto.Requests
{
    public sealed class UserScoreRQ
    {
        public int Score { set; get; }
        public string Source { set; get; }
    }
}
