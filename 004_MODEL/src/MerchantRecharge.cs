/*
 * Balance in one currency for a platform type and coin network, held as double.
 */
namespace MODEL
{
    public class MerchantRecharge
    {
        public string currency { get; set; }
        public double balance { get; set; }
        public string platType { get; set; }
        public string coinNetwork { get; set; }
    }
}
