/*
 * Holds a phone number as four separate integers (country code, area code, exchange and suffix)
 * along with DataModel's flag and timestamps. Because they are ints, leading zeros are lost: a
 * suffix of "0042" is stored as 42.
 */
namespace Syriren.Core.Types
{
    public class PhoneNumber : DataModel
    {
        #region Fields

        private int countrycode;
        private int areaCode;
        private int exchange;
        private int suffix;

        #endregion

        #region Properties

        public int Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        public int Exchange
        {
            get { return exchange; }
            set { exchange = value; }
        }

        public int AreaCode
        {
            get { return areaCode; }
            set { areaCode = value; }
        }

        public int CountryCode
        {
            get { return countrycode; }
            set { countrycode = value; }
        }

        #endregion
    }
}
