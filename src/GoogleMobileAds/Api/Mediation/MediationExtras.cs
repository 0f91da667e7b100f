using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// Represents a network extra, identified by the network extra builderâ€™s class name.
    /// Appropriate network-specific MediationExtras subclasses will be applied by the Mobile Ads
    /// SDK. Apply a network extra by adding it to an Ad Request.
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Extras starts as an empty dictionary, so it is never null after construction; subclasses
        /// may still replace it through the protected setter.
        /// </summary>
        public MediationExtras()
        {
            this.Extras = new Dictionary<string, string>
            {
            };
        }

        /// <summary>
        /// Gets the Android network extra builder class name.
        /// </summary>
        /// <value>The android network extra builder class name.</value>
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Gets the iOS network extra builder class name.
        /// </summary>
        /// <value>The iOS network extra builder class name.</value>
        public abstract string IOSMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Gets the extras dictionary of key/value pairs to be passed to the network adapter.
        /// </summary>
        public Dictionary<string, string> Extras { get; protected set; }
    }
}
