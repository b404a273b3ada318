/*
 * Represents an address for email or one of several messaging services, split into a user name and
 * a domain around a single '@'. The single-string constructors split the input, and when it has no
 * '@' or more than one they catch their own ArgumentException and leave every text field empty.
 * Null or empty input leaves all fields null. ToString rebuilds "user@domain", or returns "" when
 * either part is empty, and IsValid and CompareTo both work on that rebuilt text rather than on
 * the stored input.
 */
using System;
using System.Text.RegularExpressions;

namespace Syriren.Core.Types
{
    [Serializable]
    public class EmailAddress : IComparable
    {
        public EmailAddress()
        {
        }
        public EmailAddress(string emailaddress)
        {
            try
            {
                if (emailaddress != null && emailaddress.Length > 0)
                {
                    input = emailaddress;
                    this.type = EmailAddress.AddressType.Email;
                    if (input.Split(new char[] { '@' }).Length == 2)
                    {
                        username = input.Split(new char[] { '@' })[0];
                        domain = input.Split(new char[] { '@' })[1];
                    }
                    else
                    { throw new ArgumentException("Email Address in wrong format"); }
                }
            }
            catch (ArgumentException)
            {
                // Empty strings rather than null make ToString return "" and IsValid false for a
                // malformed address.
                input = "";
                username = "";
                domain = "";
                this._displayName="";
            }
        }

        #region Is Email Valid

        public bool IsValid
        {
            get
            {
                string theEmailPattern = @"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$";
                Regex theEmailPatternRE = new Regex(theEmailPattern);
                return theEmailPatternRE.IsMatch(this.ToString());
            }
        }

        #endregion
        /// <summary>
        /// Unlike the single-string constructors, this one does no splitting or checking: an '@'
        /// inside either part is kept as given. With null parts, both fields stay null and input
        /// becomes "@".
        /// </summary>
        public EmailAddress(string username, string domain)
        {
            this.username = username;
            this.domain = domain;
            this.input = username + '@' + domain;
            this.type = EmailAddress.AddressType.Email;
            this._displayName = "";
        }
        /// <summary>
        /// Same flow as the Email-only string constructor, but stores the caller's type. For null
        /// or empty input the type is not stored and stays Mobile.
        /// </summary>
        public EmailAddress(string emailaddress, EmailAddress.AddressType type)
        {
            try
            {
                if (emailaddress != null && emailaddress.Length > 0)
                {
                    input = emailaddress;
                    this.type = type;
                    if (input.Split(new char[] { '@' }).Length == 2)
                    {
                        username = input.Split(new char[] { '@' })[0];
                        domain = input.Split(new char[] { '@' })[1];
                    }
                    else
                    { throw new ArgumentException("Email Address in wrong format"); }
                }
            }
            catch (ArgumentException)
            {
                input = "";
                username = "";
                domain = "";
                this._displayName = "";
            }

        }
        public EmailAddress(string username, string domain, EmailAddress.AddressType type)
        {
            this.username = username;
            this.domain = domain;
            this.input = username + '@' + domain;
            this.type = type;
            this._displayName = "";
        }

        public enum AddressType
        {
            Mobile = 0,
            Email = 1,
            AOL_IM = 2,
            MSN_IM = 3,
            GoogleTalk = 4,
            Jabber = 5,
            Yahoo_IM = 6
        }
        #region Fields
        private string username;
        private string domain;
        private string input;
        private EmailAddress.AddressType type;
        private string _displayName;
        private Guid _addressId=Guid.Empty;
        #endregion

        #region Properties
        public EmailAddress.AddressType Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public string UserName
        {
            get { return username; }
            set { username = value; }
        }
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        /// <summary>
        /// Computed from UserName and Domain on each read, so it follows later changes to either
        /// and ignores the stored input text.
        /// </summary>
        public string Address
        {
            get { return this.ToString(); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public Guid AddressId
        {
            get { return _addressId; }
            set
            {
                _addressId = value;
            }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Domain))
            {
                return UserName + "@" + Domain;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Orders by the rebuilt address text using culture-sensitive string.CompareTo. A non-empty
        /// string argument is compared directly. Null, an empty string or any other type throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            EmailAddress email = obj as EmailAddress;
            if (email != null)
            {
                return this.ToString().CompareTo(email.ToString());
            }

            string strEmail = obj as string;

            if (!string.IsNullOrEmpty(strEmail))
            {
                return this.ToString().CompareTo(strEmail);
            }

            throw new ArgumentException("object is not comparable");

        }
        #endregion

    }
}
