using System.ComponentModel;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// The fields of a customer: names, tax code, address, phones and e-mail.
	/// </summary>
	public class CustomerDataGrid : TgrFieldGrid
	{
		private readonly Label personalDetailsHeader, addressHeader, contactsHeader;
		private readonly Label surnameLabel, nameLabel, businessNameLabel, taxCodeLabel, streetLabel, zipCodeLabel, townLabel, districtLabel, countryLabel, phoneLabel, mobileLabel, emailLabel;
		private readonly TextBox surname, name, businessName, taxCode, street, zipCode, town, district, country, phone, mobile, email;

		public CustomerDataGrid()
		{
			personalDetailsHeader = AddHeader("Personal details");
			surname = AddField("Surname", out surnameLabel);
			name = AddField("Name", out nameLabel);
			businessName = AddField("Business name", out businessNameLabel);
			taxCode = AddField("Tax code / VAT", out taxCodeLabel);
			addressHeader = AddHeader("Address");
			street = AddField("Address", out streetLabel);
			zipCode = AddField("ZIP code", out zipCodeLabel);
			town = AddField("Town", out townLabel);
			district = AddField("District", out districtLabel);
			country = AddField("Country", out countryLabel);
			contactsHeader = AddHeader("Contacts");
			phone = AddField("Phone", out phoneLabel);
			mobile = AddField("Mobile", out mobileLabel);
			email = AddField("E-mail", out emailLabel);
		}

		public string CustomerPersonalDetailsHeader { get { return personalDetailsHeader.Text; } set { personalDetailsHeader.Text = value; } }
		public string CustomerAddressHeader { get { return addressHeader.Text; } set { addressHeader.Text = value; } }
		public string CustomerContactsHeader { get { return contactsHeader.Text; } set { contactsHeader.Text = value; } }

		public string SurnameTitle { get { return surnameLabel.Text; } set { surnameLabel.Text = value; } }
		public string NameTitle { get { return nameLabel.Text; } set { nameLabel.Text = value; } }
		public string BusinessNameTitle { get { return businessNameLabel.Text; } set { businessNameLabel.Text = value; } }
		public string TaxCodeTitle { get { return taxCodeLabel.Text; } set { taxCodeLabel.Text = value; } }
		public string StreetTitle { get { return streetLabel.Text; } set { streetLabel.Text = value; } }
		public string ZipCodeTitle { get { return zipCodeLabel.Text; } set { zipCodeLabel.Text = value; } }
		public string TownTitle { get { return townLabel.Text; } set { townLabel.Text = value; } }
		public string DistrictTitle { get { return districtLabel.Text; } set { districtLabel.Text = value; } }
		public string CountryTitle { get { return countryLabel.Text; } set { countryLabel.Text = value; } }
		public string PhoneTitle { get { return phoneLabel.Text; } set { phoneLabel.Text = value; } }
		public string MobileTitle { get { return mobileLabel.Text; } set { mobileLabel.Text = value; } }
		public string EmailTitle { get { return emailLabel.Text; } set { emailLabel.Text = value; } }

		/// <summary>
		/// Longest text each field takes; 0 for no limit.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public int InputFieldsMaxLength
		{
			get { return surname.MaxLength; }
			set
			{
				foreach (TextBox box in new[] { surname, name, businessName, taxCode, street, zipCode, town, district, country, phone, mobile, email })
					box.MaxLength = value;
			}
		}

		public string SurnameValue { get { return surname.Text; } set { SetValue(() => surname.Text = value); } }
		public string NameValue { get { return name.Text; } set { SetValue(() => name.Text = value); } }
		public string BusinessNameValue { get { return businessName.Text; } set { SetValue(() => businessName.Text = value); } }
		public string TaxCodeValue { get { return taxCode.Text; } set { SetValue(() => taxCode.Text = value); } }
		public string StreetValue { get { return street.Text; } set { SetValue(() => street.Text = value); } }
		public string ZipCodeValue { get { return zipCode.Text; } set { SetValue(() => zipCode.Text = value); } }
		public string TownValue { get { return town.Text; } set { SetValue(() => town.Text = value); } }
		public string DistrictValue { get { return district.Text; } set { SetValue(() => district.Text = value); } }
		public string CountryValue { get { return country.Text; } set { SetValue(() => country.Text = value); } }
		public string PhoneValue { get { return phone.Text; } set { SetValue(() => phone.Text = value); } }
		public string MobileValue { get { return mobile.Text; } set { SetValue(() => mobile.Text = value); } }
		public string EmailValue { get { return email.Text; } set { SetValue(() => email.Text = value); } }
	}
}
