/*
 * Holds an error message and an ApiErrorCode, exposed through read-only Message and Code
 * properties.
 */
namespace Zendelix.Services
{
    public sealed class ErrorReply
    {
        private string _message;

        private ApiErrorCode _errorCode;

        public string Message { get; }

        public ApiErrorCode Code { get; }
    }
}
