/*
 * Lower-case two-letter country codes, the same values AppConstants defines under identical names.
 */
namespace QCPRClassroom.Constants
{
    public class CountryCodeConstants
    {
        public const string CountryCodeChina = "cn";
        public const string CountryCodeHongKong = "hk";
        public const string CountryCodeMacao = "mo";
        public const string CountryCodeTaiwan = "tw";
    }
}
