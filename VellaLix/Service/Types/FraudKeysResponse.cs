/*
 * Holds the key strings of a fraud-keys response as one public array.
 */
namespace VellaLix.Service.Types
{
    public class FraudKeysResponse
    {
        public string[] keys;

    }
}
