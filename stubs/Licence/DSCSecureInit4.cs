// Stand-in for the licence client of the product's other assemblies. It is told the addresses of the
// licence servers to ask; no licence server stands behind this stand-in, so every request is refused:
// the status stays non-zero, the error text names the addresses asked, and no licence days are left.
using System.Linq;

namespace torneTec.Common.DSSecureInit
{
    public class DSCSecureInit4
    {
        private const int Refused = 1;
        private string[] m_Addresses = new string[0];
        private string m_Error = "The licence has not been requested.";

        /// <summary>Sets the addresses of the licence servers to ask.</summary>
        public void DS4656(string[] addresses)
        {
            m_Addresses = (addresses ?? new string[0]).Where(a => !string.IsNullOrEmpty(a)).ToArray();
        }

        public void DS4656(string[] addresses, int mode) => DS4656(addresses);

        /// <summary>Asks the licence servers for a licence; none grants one.</summary>
        public void DS9835()
        {
            m_Error = m_Addresses.Length == 0
                ? "No licence server address is known; the licence is refused."
                : "No licence was granted by " + string.Join(", ", m_Addresses) + "; the licence is refused.";
        }

        /// <summary>The status of the last request: 0 would mean licensed, it is never 0.</summary>
        public int DS5901() => Refused;

        /// <summary>The text telling why the licence was refused.</summary>
        public string DS0133() => m_Error;

        /// <summary>The days the licence has left: -1 would mean unlimited, -2 means no licence.</summary>
        public int DS1943(int feature) => -2;
    }
}
