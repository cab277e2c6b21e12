/*
 * API error codes carried by ServiceException; Default is 0, and the named codes are grouped by
 * hundreds from 100 to 909.
 */
namespace Zendelix.Services
{
    public enum ApiErrorCode
    {
        Default,
        InvalidId = 100,
        MultipleVotes = 200,
        InvalidUser = 300,
        TooManyComments = 400,
        NotFound = 403,
        VoteForYourself = 500,
        UserNotFoundOrPasswordInvalid = 800,
        EmailActivationIsRequired = 801,
        UsernameExists = 901,
        EmailExists = 909
    }
}
