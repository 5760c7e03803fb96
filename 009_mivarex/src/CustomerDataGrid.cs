using System.ComponentModel;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// The fields of a customer: names, tax code, address, phones and e-mail.
	/// </summary>
	public class CustomerDataGrid : TgrFieldGrid
	{
		private readonly TextBox surname, name, businessName, taxCode, street, zipCode, town, district, country, phone, mobile, email;

		public CustomerDataGrid()
		{
			Label caption;
			surname = AddField("Surname", out caption);
			name = AddField("Name", out caption);
			businessName = AddField("Business name", out caption);
			taxCode = AddField("Tax code / VAT", out caption);
			street = AddField("Address", out caption);
			zipCode = AddField("ZIP code", out caption);
			town = AddField("Town", out caption);
			district = AddField("District", out caption);
			country = AddField("Country", out caption);
			phone = AddField("Phone", out caption);
			mobile = AddField("Mobile", out caption);
			email = AddField("E-mail", out caption);
		}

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
