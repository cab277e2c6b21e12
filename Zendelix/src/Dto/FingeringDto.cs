using System;

namespace Zendelix.Dto
{
    public sealed class FingeringDto
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { set; get; }
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceId { set; get; }
        /// <summary>
        /// Gets or sets the scale identifier.
        /// </summary>
        /// <value>The scale identifier.</value>
        public int? ScaleId { set; get; }
        /// <summary>
        /// Gets or sets the semitone.
        /// </summary>
        /// <value>The semitone.</value>
        public int? Semitone { set; get; }
        /// <summary>
        /// Identicate is fingering belongs to user
        /// </summary>
        public bool IsUserFavourite { set; get; }
        public string LeftHand { set; get; }
        public string RightHand { set; get; }
        public string Name { set; get; }
        public int Favourites { set; get; }
        public DateTime CreatedAt { set; get; }
    }
}
