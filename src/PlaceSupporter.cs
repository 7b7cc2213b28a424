using System.Reflection;
using System.Security;
using torneTec.FlexRayMM.GUI.InternalDesign.Attributes;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
    /// <summary>
    /// The PlaceSupporter extracts the place address from the entry assembly.
    /// </summary>
    internal class PlaceSupporter
    {
        /// <summary>
        /// Filled lazily on first access; the field is not guarded, so simultaneous first accesses
        /// may each run the extraction.
        /// </summary>
        private static PlaceSupporter defaultPlaceSupporter;

        private PlaceSupporter(string address)
        {
            this.Address = address;
        }
        
        /// <summary>
        /// Gets place address.
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Gets an instance of the <see cref="PlaceSupporter" /> class.
        /// </summary>
        public static PlaceSupporter DefaultPlaceSupporter
        {
            get
            {
                if (defaultPlaceSupporter == null)
                {
                    // Retried on every access until an address is found, since a failed extraction
                    // leaves the field null.
                    ExtractPlaceSupporterFromEntryAssembly();
                }

                if (defaultPlaceSupporter != null)
                {
                    return defaultPlaceSupporter;
                }
                else
                {
                    // Having no address is reported as a security failure rather than returning
                    // null.
                    throw new SecurityException(Strings.PlaceNothing);
                }
            }
        }

        /// <summary>
        /// Extracts the place supporter from the entry assembly.
        /// </summary>
        private static void ExtractPlaceSupporterFromEntryAssembly()
        {
            // GetEntryAssembly returns null when called from unmanaged code; here that would throw
            // before any key comparison.
            var assembly = Assembly.GetEntryAssembly();
            var executingAssembly = Assembly.GetExecutingAssembly();
            // The address is read only when the entry assembly has the same public key as this
            // assembly, so an executable signed with a different key never supplies it.
            if (Equals(assembly.GetName().GetPublicKey(), executingAssembly.GetName().GetPublicKey()))
            {
                var attributes = assembly.GetCustomAttributes(typeof(AddressSupporterAttribute), true);
                // Attributes that are inherited are also taken into account; when several exist,
                // only the first is used.
                if (attributes != null && attributes.Length > 0)
                {
                    var attribute = attributes[0] as AddressSupporterAttribute;
                    defaultPlaceSupporter = new PlaceSupporter(attribute.Address);
                }
            }
        }
        /// <summary>
        /// Determines whether the specified byte arrays are equal.
        /// </summary>
        /// <param name="b1">The first byte array.</param>
        /// <param name="b2">The second byte array.</param>
        /// <returns>If both byte arrays are equal, then return true.</returns>
        private static bool Equals(byte[] b1, byte[] b2)
        {
            // Two null keys count as equal, as do unsigned assemblies; a null and a non-null key
            // count as different.
            if (b1 != null && b2 != null)
            {
                if (b1.Length == b2.Length)
                {
                    // Compares each byte in order and returns false at the first difference.
                    for (int i = 0; i < b1.Length; i++)
                    {
                        if (b1[i] != b2[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            else
            {
                return b1 == b2;
            }
            return false;
        }
    }
}
