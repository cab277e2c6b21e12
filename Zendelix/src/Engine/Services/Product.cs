/*
 * Describes a purchasable product as a read-only record whose properties can only be set from
 * inside this class.
 */
namespace Zendelix.Engine.Services
{
    public sealed class Product
	{
        public string Name                             {  get; private set; }
        public string Description                      {  get; private set; }
        /// <summary>
        /// Price and FormattedPrice are stored separately; the class never derives the display text
        /// from the number.
        /// </summary>
        public decimal Price                           {  get; private set; }
		public string FormattedPrice                   {  get; private set; }
        public bool IsPurchased                        {  get; private set; }

        public string DiscountedFormattedPrice         {  get; private set; }
	}
}
