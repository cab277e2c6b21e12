/*
 * Declares an empty interface with no members to implement.
 */
namespace AnswersKit
{
    public interface IAnswers
    {
    }
}
