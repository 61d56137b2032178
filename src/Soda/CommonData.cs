using System.Collections.Generic;

namespace Soda
{
    /// <summary>
    /// Data handed from the juice line to the checkout.
    /// </summary>
    public static class CommonData
    {
        /// <summary>
        /// The sodas packed into the crate, in packing order; the checkout sells one per entry.
        /// The pack stage starts a fresh list.
        /// </summary>
        public static List<SodaConfigData> SodaData = new List<SodaConfigData>();
    }
}
