/*
 * Authentication request body: user name, token and token secret, plus the sending source and app.
 */
namespace Zendelix.Dto.Requests
{
    public sealed class AuthenticateRQ
    {
        public string UserName { set; get; }
        public string Token { set; get; }
        public string TokenSecret { set; get; }

        public string Source { set; get; }
        public string App { set; get; }
    }
}
