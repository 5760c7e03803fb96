/*
 * Holds one customer's record for the data layer: a numeric Id, twelve free-text fields for names,
 * tax code, postal address and contacts, and an optional registration date. The constructor starts
 * every settable text field as an empty string, so readers do not see null there. The date is
 * exposed both as a nullable value and as display text derived from it.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using pelvozo;
using commondatahandler;
using mivarex;

namespace cmdatahandler
{
    public class CustomerData
    {
        #region Constructor and destructor

        /// <summary>
        /// Id is left at its default of 0 and RegistrationDateValue at null.
        /// </summary>
        public CustomerData()
        {
            Surname = "";
            Name = "";
            BusinessName = "";
            TaxCode_VATIN = "";
            Address = "";
            Town = "";
            District = "";
            Country = "";
            ZipCode = "";
            PhoneNo = "";
            MobileNo = "";
            Email = "";
            RegistrationDateValue = null;
        }

        #endregion Constructor and destructor

        #region Public Properties

        public string Address
        {
            get;
            set;
        }

        public string BusinessName
        {
            get;
            set;
        }

        public string Country
        {
            get;
            set;
        }

        public string District
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public Int64 Id
        {
            get;
            set;
        }

        public string MobileNo
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string PhoneNo
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only text form of RegistrationDateValue: the "d" format gives the current culture's
        /// short date pattern, and a missing date yields "" instead of throwing on Value.
        /// </summary>
        public string RegistrationDate
        {
            get
            {
                if (RegistrationDateValue == null)
                {
                    return ("");
                }
                return (RegistrationDateValue.Value.ToString("d"));
            }
        }

        public DateTime? RegistrationDateValue
        {
            get;
            set;
        }

        public string Surname
        {
            get;
            set;
        }

        public string TaxCode_VATIN
        {
            get;
            set;
        }

        public string Town
        {
            get;
            set;
        }

        public string ZipCode
        {
            get;
            set;
        }

        #endregion Public Properties
    }
}
