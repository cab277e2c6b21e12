/*
 * Tells whether the current viewer has already voted.
 */
namespace Zendelix.Dto
{
    public sealed class ViewStatusDto
    {
        public bool IsVoted { set; get; }
    }
}
