/*
 * Purchase registration body: price text, product and transaction identifiers, a password,
 * optional months or days or a one-time flag, a signature, and the source and app.
 */
namespace Zendelix.Dto.Requests
{
    public sealed class RegisterPaymentRQ
    {
        public string FormattedPrice { set; get; }
        public string ProductId { set; get; }
        public string TransactionId { set; get; }
        public string Password { set; get; }
        public int? Months { set; get; }
        public int? Days { set; get; }
        public bool? OneTimePurchase { set; get; }
        public string Signature { set; get; }
        public string Source { set; get; }
        public string App { set; get; }
    }
}
