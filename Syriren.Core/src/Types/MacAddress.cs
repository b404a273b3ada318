using System;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Syriren.Core.Types
{   
    [Serializable]
    public class MacAddress : IComparable
    {
        #region Constructors
        /// <summary>
        /// Creates a zero Mac Address and Set Byte Delimiter to Dash
        /// </summary>
        public MacAddress()
        {
            this.bytes[0] = 0;
            this.bytes[1] = 0;
            this.bytes[2] = 0;
            this.bytes[3] = 0;
            this.bytes[4] = 0;
            this.bytes[5] = 0;
            this.delimiter = ByteDelimiter.Dash;
        }

        /// <summary>
        /// Creates the Mac Address from a long and Set Byte Delimiter to Dash
        /// </summary>
        /// <param name="value"></param>
        public MacAddress(long value)
        {
            if (!(BitConverter.IsLittleEndian))
                this.bytes = BitConverter.GetBytes(value);
            else
            {
                byte[] temp = BitConverter.GetBytes(value);
                this.bytes[0] = temp[5];
                this.bytes[1] = temp[4];
                this.bytes[2] = temp[3];
                this.bytes[3] = temp[2];
                this.bytes[4] = temp[1];
                this.bytes[5] = temp[0];
            }
            this.delimiter = ByteDelimiter.Dash;
        }

        /// <summary>
        /// Creates a Mac Address from the string and Set the Byte Delimiter to Dash
        /// </summary>
        /// <param name="value"></param>
        public MacAddress(string value)
        {
            this.delimiter = ByteDelimiter.Dash;
            this.Address = ValidateMac(value);
        }

        /// <summary>
        /// Created a Mac Address from the string with the supplied Deliminator
        /// </summary>
        /// <param name="value"></param>
        /// <param name="del"></param>
        public MacAddress(string value, ByteDelimiter del)
        {
            this.delimiter = del;
            this.Address = value;
        }

        /// <summary>
        /// Creates a Mac Address from the byte array and sets the Byte Deliminator to Dash
        /// </summary>
        /// <param name="value"></param>
        public MacAddress(byte[] value)
        {
            this.delimiter = ByteDelimiter.Dash;
            if (value.Length < 6)
                throw new IndexOutOfRangeException();
            for (int i = 0; i < 6; i++)
            {
                this.bytes[i] = value[i];
            }
        }
        #endregion

        #region Fields
        // FIELDS
        private ByteDelimiter delimiter;						//delim used when printing/setting the address (default: DASH)
        private byte[] bytes = new byte[6];						//holds the 6 hex bytes of MAC Address
        #endregion

        #region Properties

        /// <summary>
        /// Delimiter used when printing/setting the address 
        /// </summary>
        [XmlIgnore]
        public ByteDelimiter Delimiter
        {
            get { return this.delimiter; }
            set { this.delimiter = value; }
        }

        /// <summary>
        /// Address where the first byte is stored
        /// </summary>
        [XmlIgnore]
        public byte FirstByte
        {
            get { return this.bytes[0]; }
            set { this.bytes[0] = value; }
        }

        /// <summary>
        /// Address where the second byte is stored
        /// </summary>
        [XmlIgnore]
        public byte SecondByte
        {
            get { return this.bytes[1]; }
            set { this.bytes[1] = value; }
        }

        /// <summary>
        /// Address where the third byte is stored
        /// </summary>
        [XmlIgnore]
        public byte ThirdByte
        {
            get { return this.bytes[2]; }
            set { this.bytes[2] = value; }
        }

        /// <summary>
        /// Address where the fourth byte is stored
        /// </summary>
        [XmlIgnore]
        public byte FourthByte
        {
            get { return this.bytes[3]; }
            set { this.bytes[3] = value; }
        }

        /// <summary>
        /// Address where the fifth byte is stored
        /// </summary>
        [XmlIgnore]
        public byte FifthByte
        {
            get { return this.bytes[4]; }
            set { this.bytes[4] = value; }
        }

        /// <summary>
        /// Address where the sixth byte is stored
        /// </summary>
        [XmlIgnore]
        public byte SixthByte
        {
            get { return this.bytes[5]; }
            set { this.bytes[5] = value; }
        }

        /// <summary>
        /// Returns the long value of MAC Address
        /// </summary>
        public long BigIntVal
        {
            get
            {
                ByteDelimiter tempDel = this.delimiter;
                this.delimiter = ByteDelimiter.None;
                long temp = Convert.ToInt64(this.RawAddress,16);
                this.delimiter = tempDel;
                return temp;
            }
        }
        /// <summary>
        /// Returns True if the Address is a zero MAC Address
        /// </summary>
        public bool IsEmpty
        {
            get { return ((this.RawAddress == "000000000000") ? true : false); }
        }

        /// <summary>
        /// Returns the string which is the value of the Mac Address with the delimiter as a dash "-"
        /// </summary>
        public string ToEvrotecString()
        {
            string myFormat = "{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}";
            return string.Format(CultureInfo.InvariantCulture, myFormat, bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5]);
        }
        [XmlIgnore]
        public string Address
        {
            get
            {
                string myFormat;
                switch (this.delimiter)
                {
                    case ByteDelimiter.None:
                        myFormat = "{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}";
                        break;
                    case ByteDelimiter.Colon:
                        myFormat = "{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}";
                        break;
                    case ByteDelimiter.Dash:
                        myFormat = "{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}";
                        break;
                    default:
                        myFormat = "{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}";
                        break;
                }
                return string.Format(CultureInfo.InvariantCulture, myFormat, bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5]);

            }
            set
            {
                string temp = ValidateMac(value);
                string[] sTemps = temp.Split(new char[] { ':', '-' }, 6);
                this.bytes = FormatByte(sTemps);
            }
        }

        [XmlAttribute("Address")]
        public string RawAddress
        {
            get
            {
                string myFormat;
                myFormat = "{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}";

                return string.Format(CultureInfo.InvariantCulture, myFormat, bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5]);

            }
            set
            {
                string temp = ValidateMac(value);
                string[] sTemps = temp.Split(new char[] { ':', '-' }, 6);
                this.bytes = FormatByte(sTemps);
            }
        }

        #endregion

        #region Properties Methods for Convienience

        /// <summary>
        /// Operator to combine a Mac Address (Like a string) and a string
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static implicit operator MacAddress(string input)
        {
            return new MacAddress(input);
        }

        public static bool operator ==(MacAddress value1, MacAddress value2)
        {
            if (object.ReferenceEquals(value1, value2))
                return true; // Both null

            if (((object)value1 == null) || ((object)value2 == null)) // one is null
                return false;
            return ((string)(value1.RawAddress) == (string)(value2.RawAddress));
        }
        public static bool operator !=(MacAddress value1, MacAddress value2)
        {
            return !(value1 == value2);
        }

        public bool Equals(MacAddress p)
        {
            if ((object)p == null)
            {
                return false;
            }
            return ((this.bytes[0] == p.bytes[0]) &&
            (this.bytes[1] == p.bytes[1]) &&
            (this.bytes[2] == p.bytes[2]) &&
            (this.bytes[3] == p.bytes[3]) &&
            (this.bytes[4] == p.bytes[4]) &&
            (this.bytes[5] == p.bytes[5]));
        }

        public override int GetHashCode()
        {
            return BigIntVal.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            MacAddress p = obj as MacAddress;
            if ((object)p == null)
            {
                return false;
            }
            return ((this.bytes[0] == p.bytes[0]) &&
            (this.bytes[1] == p.bytes[1]) &&
            (this.bytes[2] == p.bytes[2]) &&
            (this.bytes[3] == p.bytes[3]) &&
            (this.bytes[4] == p.bytes[4]) &&
            (this.bytes[5] == p.bytes[5]));
        }

        public bool Equals(byte[] value)
        {
            if (value == null)
            {
                return false;
            }

            MacAddress p = new MacAddress(value);

            return ((this.bytes[0] == p.bytes[0]) &&
            (this.bytes[1] == p.bytes[1]) &&
            (this.bytes[2] == p.bytes[2]) &&
            (this.bytes[3] == p.bytes[3]) &&
            (this.bytes[4] == p.bytes[4]) &&
            (this.bytes[5] == p.bytes[5]));
        }

        public bool Equals(string value)
        {
            if (value == null)
            {
                return false;
            }

            MacAddress p = (MacAddress)value;

            return ((this.bytes[0] == p.bytes[0]) &&
            (this.bytes[1] == p.bytes[1]) &&
            (this.bytes[2] == p.bytes[2]) &&
            (this.bytes[3] == p.bytes[3]) &&
            (this.bytes[4] == p.bytes[4]) &&
            (this.bytes[5] == p.bytes[5]));
        }

        public static bool operator ==(MacAddress value1, string value2)
        {
            if (object.ReferenceEquals(value1, value2))
                return true; // Both null

            if (((object)value1 == null) || (value2 == null)) // one is null
                return false;
            return (string.Compare(value1.RawAddress, new MacAddress(value2).RawAddress, true, System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        public static bool operator !=(MacAddress value1, string value2)
        {
            return !(value1 == value2);
        }

        public static bool operator ==(string value1, MacAddress value2)
        {
            if (object.ReferenceEquals(value1, value2))
                return true; // Both null

            if ((value1 == null) || ((object)value2 == null)) // one is null
                return false;
            return (string.Compare(new MacAddress(value1).RawAddress, value2.RawAddress) == 0);
        }

        public static bool operator !=(string value1, MacAddress value2)
        {
            return !(value1 == value2);
        }

        public static explicit operator string (MacAddress mac)
        {
            if ((object)mac != null)
                return mac.ToString();
            else
                return null;
        }

        public override string ToString()
        {
            return this.Address;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the selected byte, valid values are between 0-5
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte this[int index]
        {
            get
            {
                if ((index < 0) || (index > 5))
                    throw new IndexOutOfRangeException();
                else
                    return this.bytes[index];
            }
            set
            {
                if ((index < 0) || (index > 5))
                    throw new IndexOutOfRangeException();
                else
                    this.bytes[index] = value;
            }
        }

        /// <summary>
        /// Verifies the bytes are inbetween 0 and 255 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private byte verifyByte(byte value)
        {
            if ((value < 0) || (value > 255))
                throw new Exception("A byte of the MAC Address was out of bounds");
            else
                return value;
        }

        /// <summary>
        /// Formats the input string array into the array of bytes
        /// </summary>
        /// <param name="sTemp"></param>
        /// <returns></returns>
        private byte[] FormatByte(string[] sTemp)
        {
            byte[] bTemp = new byte[6];
            if (sTemp.Length == 1)
            {
                for (int i = 0; i < 6; i++)
                {
                    bTemp[i] = byte.Parse(sTemp[0].Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    bTemp[i] = byte.Parse(sTemp[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }
            return bTemp;
        }

        /// <summary>
        /// Removes all invalid characters from the string input
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        private string ValidateMac(string macAddress)
        {
            string editedMac = string.Empty;

            macAddress = macAddress.ToUpperInvariant().Trim();

            Regex regex = new Regex("([0-9A-F])");
            foreach (char charInMac in macAddress)
            {
                editedMac += regex.IsMatch(charInMac.ToString()) ? charInMac.ToString() : string.Empty;
            }

            if (editedMac.Length != 12)
                editedMac = "000000000000";

            return editedMac;
        }

        public static bool IsValidMac(string macAddress)
        {
            string editedMac = string.Empty;

            macAddress = macAddress.ToUpperInvariant().Trim();

            Regex regex = new Regex("([0-9A-F])");
            foreach (char charInMac in macAddress)
            {
                editedMac += regex.IsMatch(charInMac.ToString()) ? charInMac.ToString() : string.Empty;
            }

            if (editedMac.Length != 12)
                return false;

            return true;
        }

        public int CompareTo(MacAddress value)
        {
            return this.RawAddress.CompareTo(value.RawAddress);
        }
        public int CompareTo(object value)
        {
            MacAddress mac = (MacAddress)value;
            return CompareTo(mac.RawAddress);
        }

        public int CompareTo(byte[] value)
        {
            MacAddress mac = new MacAddress(value);
            return CompareTo(mac);
        }

        public int CompareTo(string value)
        {
            MacAddress mac = new MacAddress(value);
            return CompareTo(mac);
        }
        #endregion
    }
}
