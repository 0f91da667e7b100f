namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Internal state of individual mediation adapters.
    /// </summary>
    public enum AdapterState
    {
        /// <summary>
        /// Indicates that the initialization of the adapter failed.
        /// </summary>
        NotReady,

        /// <summary>
        /// Indicates that the adapter has successfully initialized.
        /// </summary>
        Ready,
    }
}
