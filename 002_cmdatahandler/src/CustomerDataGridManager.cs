/*
 * Moves customer records between the customer grid control and the tbl_customer SQLite table. Add
 * inserts the grid's fields under a fresh id; Update either rewrites an existing row or falls back
 * to Add, then links the customer to a vehicle in v_c_w; Load reads one row back into the grid;
 * SearchForCustomers turns the grid's fields into a LIKE filter and returns the matching rows. The
 * grid is the only shared state: every database method reads from it or writes into it, and the
 * manager re-raises the grid's PropertyChanged events as its own. Countries are stored as ISO2
 * codes and shown as names, so each read and write converts through GeoLocationHelper. Each
 * database method opens its own CmSQLiteHelper in a using block and turns an exception into a
 * logged error and a failure value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using pelvozo;
using System.ComponentModel;
using commondatahandler;
using System.Data.SQLite;
using mivarex;

namespace cmdatahandler
{
  public sealed class CustomerDataGridManager : INotifyPropertyChanged
  {
    /// <summary>
    /// Wires the manager to one grid for its whole life. The subscription comes before the two
    /// property writes, so any change notices those writes cause on the grid are already forwarded
    /// to the manager's own listeners.
    /// </summary>
    public CustomerDataGridManager(CustomerDataGrid cdg, int inputFieldsMaxLength, bool @readonly = false)
    {
      CustomerDataGrid = cdg;

      CustomerDataGrid.PropertyChanged += CustomerDataGrid_PropertyChanged;
      CustomerDataGrid.InputFieldsMaxLength = inputFieldsMaxLength;

      ReadOnly = @readonly;
    }

    public CustomerDataGrid CustomerDataGrid { get; private set; }

    /// <summary>
    /// Pass-through to the grid's edit flag; the manager keeps no copy, so reading and writing here
    /// is the same as doing it on the grid.
    /// </summary>
    public bool IsEdited
    {
      get { return CustomerDataGrid.IsEdited; }
      set { CustomerDataGrid.IsEdited = value; }
    }

    /// <summary>
    /// Reads as false and ignores writes while no grid is set, instead of failing on a null grid.
    /// </summary>
    public bool ReadOnly
    {
      get { return CustomerDataGrid == null ? false : CustomerDataGrid.ReadOnly; }
      set
      {
        if (CustomerDataGrid != null)
        {
          CustomerDataGrid.ReadOnly = value;
        }
      }
    }

    /// <summary>
    /// Inserts the grid's current values as a new customer and returns the affected row count, 1 on
    /// success. On an exception it returns 0 and customerid stays -1. customerid only receives the
    /// new id when the insert actually changed a row, so callers can test either the result or
    /// customerid against -1.
    /// </summary>
    public int Add(out long customerid)
    {
      customerid = -1;

      try
      {
        SQLiteParameter address = SQLiteHelper.GetParameter("@address", DbType.String, CustomerDataGrid.StreetValue);
        SQLiteParameter business_name = SQLiteHelper.GetParameter("@business_name", DbType.String, CustomerDataGrid.BusinessNameValue);
        SQLiteParameter country = SQLiteHelper.GetParameter("@country", DbType.String,
          GeoLocationHelper.Instance.GetISO2ByCountryName(CustomerDataGrid.CountryValue));
        SQLiteParameter district = SQLiteHelper.GetParameter("@district", DbType.String, CustomerDataGrid.DistrictValue);
        SQLiteParameter email = SQLiteHelper.GetParameter("@email", DbType.String, CustomerDataGrid.EmailValue);
        SQLiteParameter mobile_no = SQLiteHelper.GetParameter("@mobile_no", DbType.String, CustomerDataGrid.MobileValue);
        SQLiteParameter name = SQLiteHelper.GetParameter("@name", DbType.String, CustomerDataGrid.NameValue);
        SQLiteParameter phone_no = SQLiteHelper.GetParameter("@phone_no", DbType.String, CustomerDataGrid.PhoneValue);
        SQLiteParameter surname = SQLiteHelper.GetParameter("@surname", DbType.String, CustomerDataGrid.SurnameValue);
        SQLiteParameter tax_code_vatin = SQLiteHelper.GetParameter("@tax_code_vatin", DbType.String, CustomerDataGrid.TaxCodeValue);
        SQLiteParameter town = SQLiteHelper.GetParameter("@town", DbType.String, CustomerDataGrid.TownValue);
        SQLiteParameter zipcode = SQLiteHelper.GetParameter("@zipcode", DbType.String, CustomerDataGrid.ZipCodeValue);
        // Formatting and reparsing the current time drops the sub-second part, so 14:05:33.789 is
        // stored as 14:05:33.
        SQLiteParameter registration_date = SQLiteHelper.GetParameter("@registration_date", DbType.DateTime, DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

        using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
        {
          // The id is taken from Common rather than produced by the table, so the same value can
          // be handed back through customerid without a second query.
          long cid = Common.GetNewCustomerID();
          SQLiteParameter id_customer = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, cid);
          int result = sqliteHelper.ExecuteNonQuery("tbl_customer",
                  @"INSERT INTO tbl_customer (id, address, business_name, country, district, email, mobile_no, name, phone_no, surname, tax_code_VATIN, town, zipcode, registration_date) VALUES (@id_customer, @address, @business_name, @country, @district, @email, @mobile_no, @name, @phone_no, @surname, @tax_code_vatin, @town, @zipcode, @registration_date);",
                  id_customer, address, business_name, country, district, email, mobile_no, name, phone_no, surname, tax_code_vatin,
                  town, zipcode, registration_date);

          if (result > 0)
          {
            customerid = cid;
          }

          return result;
        }
      }
      catch (Exception ex)
      {
        TraceLogger.Instance.Error("Cannot save data from mivarex.CustomerDataGrid '{0}'. {1}",
          CustomerDataGrid.Name, ex.ToString());
        return 0;
      }
    }

    /// <summary>
    /// Fills the grid with the stored customer and returns whether the lookup ran. A negative id or
    /// a missing grid returns false at once; id 0 is still queried. An id with no matching row
    /// clears the grid's fields, logs an error and still returns true. Only an exception returns
    /// false after the query starts.
    /// </summary>
    public bool Load(long customerid)
    {
      if (CustomerDataGrid == null)
      {
        return false;
      }

      if (customerid < 0)
      {
        return false;
      }

      try
      {
        using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
        {
          SQLiteParameter id_customer = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerid);

          using (SQLiteDataReader reader = sqliteHelper.ExecuteReader(
            "SELECT surname, name, business_name, tax_code_VATIN, address, zipcode, town, district, country, phone_no, mobile_no, email, registration_date FROM tbl_customer WHERE id = @id_customer;",
            id_customer))
          {
            // The grid is filled through CustomerDataGrid.Invoke with this delegate rather than by
            // calling LoadCustomerData directly.
            LoadCustomerDataHandler loadCustomerData = new LoadCustomerDataHandler(LoadCustomerData);

            if (!reader.Read())
            {
              TraceLogger.Instance.Error("Cannot find customer corresponding to id = {0}.", customerid);
              // An empty CustomerData is pushed, so the grid shows blank fields instead of keeping
              // the previous customer's values.
              CustomerData data = new CustomerData();
              CustomerDataGrid.Invoke(loadCustomerData, new object[] { data });
              return true;
            }

            DateTime? tmpDate = null;
            DateTime tmp;
            // A NULL or unreadable registration_date gives an empty or unparsable string here, so
            // RegistrationDateValue stays null instead of throwing.
            if (DateTime.TryParse(reader["registration_date"].ToString(), out tmp))
            {
              tmpDate = tmp;
            }

            // NULL columns become empty strings through ToString. The stored ISO2 code is turned
            // back into a country name for display.
            CustomerData customerData = new CustomerData
            {
              Id = customerid,
              Surname = reader["surname"].ToString(),
              Name = reader["name"].ToString(),
              BusinessName = reader["business_name"].ToString(),
              TaxCode_VATIN = reader["tax_code_VATIN"].ToString(),
              Address = reader["address"].ToString(),
              ZipCode = reader["zipcode"].ToString(),
              Town = reader["town"].ToString(),
              District = reader["district"].ToString(),
              Country = GeoLocationHelper.Instance.GetCountryNameByISO2(reader["country"].ToString()),
              PhoneNo = reader["phone_no"].ToString(),
              MobileNo = reader["mobile_no"].ToString(),
              Email = reader["email"].ToString(),
              RegistrationDateValue = tmpDate
            };

            CustomerDataGrid.Invoke(loadCustomerData, new object[] { customerData });

            return true;
          }
        }
      }
      catch (Exception ex)
      {
        TraceLogger.Instance.Error("Cannot load data in mivarex.CustomerDataGrid '{0}'. {1}",
          CustomerDataGrid.Name, ex.ToString());
        return false;
      }
    }

    /// <summary>
    /// Builds a LIKE search from the grid's fields and returns every matching customer; on any
    /// exception it logs and returns an empty list. Each field is trimmed and wrapped in %, and all
    /// conditions are ANDed, so every non-empty field must occur somewhere in its column. For
    /// example, a surname of " Ros " becomes %Ros% and matches Rossi. An empty field becomes %%,
    /// which matches any non-NULL value.
    /// </summary>
    public List<CustomerData> SearchForCustomers()
    {
      var customersData = new List<CustomerData>();

      try
      {
        using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
        {
          SQLiteParameter surname = SQLiteHelper.GetParameter("@surname", DbType.String, string.Format("%{0}%", CustomerDataGrid.SurnameValue.Trim()));
          SQLiteParameter name = SQLiteHelper.GetParameter("@name", DbType.String, string.Format("%{0}%", CustomerDataGrid.NameValue.Trim()));
          SQLiteParameter address = SQLiteHelper.GetParameter("@address", DbType.String, string.Format("%{0}%", CustomerDataGrid.StreetValue.Trim()));
          SQLiteParameter town = SQLiteHelper.GetParameter("@town", DbType.String, string.Format("%{0}%", CustomerDataGrid.TownValue.Trim()));
          SQLiteParameter district = SQLiteHelper.GetParameter("@district", DbType.String, string.Format("%{0}%", CustomerDataGrid.DistrictValue.Trim()));
          // The country name typed in the grid is converted to its ISO2 code before wrapping,
          // because the column holds codes, not names.
          SQLiteParameter country = SQLiteHelper.GetParameter("@country", DbType.String,
            string.Format("%{0}%", GeoLocationHelper.Instance.GetISO2ByCountryName(CustomerDataGrid.CountryValue.Trim())));
          SQLiteParameter business_name = SQLiteHelper.GetParameter("@business_name", DbType.String, string.Format("%{0}%", CustomerDataGrid.BusinessNameValue.Trim()));
          SQLiteParameter tax_code_vatin = SQLiteHelper.GetParameter("@tax_code_vatin", DbType.String, string.Format("%{0}%", CustomerDataGrid.TaxCodeValue.Trim()));
          SQLiteParameter zipcode = SQLiteHelper.GetParameter("@zipcode", DbType.String, string.Format("%{0}%", CustomerDataGrid.ZipCodeValue.Trim()));
          SQLiteParameter phone_no = SQLiteHelper.GetParameter("@phone_no", DbType.String, string.Format("%{0}%", CustomerDataGrid.PhoneValue.Trim()));
          SQLiteParameter mobile_no = SQLiteHelper.GetParameter("@mobile_no", DbType.String, string.Format("%{0}%", CustomerDataGrid.MobileValue.Trim()));
          SQLiteParameter email = SQLiteHelper.GetParameter("@email", DbType.String, string.Format("%{0}%", CustomerDataGrid.EmailValue.Trim()));

          string query = @"SELECT id, surname, name, address, town, district, country, business_name, tax_code_VATIN, zipcode, phone_no, mobile_no, email, registration_date FROM tbl_customer WHERE (surname LIKE @surname) AND (name LIKE @name) AND (address LIKE @address) AND (town LIKE @town) AND (district LIKE @district) AND (country LIKE @country) AND (business_name LIKE @business_name) AND (tax_code_VATIN LIKE @tax_code_vatin) AND (zipcode LIKE @zipcode) AND (phone_no LIKE @phone_no) AND (mobile_no LIKE @mobile_no) AND (email LIKE @email) COLLATE NOCASE;";

          // When every field is blank, the filter is swapped for an unconditioned SELECT. With the
          // filter, '%%' LIKE against a NULL column is not true, so customers with any NULL column
          // would otherwise be left out of the full list.
          if (string.IsNullOrEmpty(CustomerDataGrid.SurnameValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.NameValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.StreetValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.TownValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.DistrictValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.CountryValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.BusinessNameValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.TaxCodeValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.ZipCodeValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.PhoneValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.MobileValue.Trim()) &&
            string.IsNullOrEmpty(CustomerDataGrid.EmailValue.Trim())
            )
          {
            query = @"SELECT id, surname, name, address, town, district, country, business_name, tax_code_VATIN, zipcode, phone_no, mobile_no, email, registration_date FROM tbl_customer;";
          }

          // The same twelve parameters are passed to both queries; the unfiltered query simply has
          // no placeholders that use them.
          using (SQLiteDataReader reader =
            sqliteHelper.ExecuteReader(query, surname, name, address, town, district, country, business_name, tax_code_vatin, zipcode, phone_no, mobile_no, email))
          {
            while (reader.Read())
            {
              DateTime? tmpDate = null;
              DateTime tmp;
              if (DateTime.TryParse(reader["registration_date"].ToString(), out tmp))
              {
                tmpDate = tmp;
              }

              customersData.Add(new CustomerData
              {
                Id = (long)reader["id"],
                Surname = reader["surname"].ToString(),
                Name = reader["name"].ToString(),
                BusinessName = reader["business_name"].ToString(),
                TaxCode_VATIN = reader["tax_code_VATIN"].ToString(),
                Address = reader["address"].ToString(),
                ZipCode = reader["zipcode"].ToString(),
                Town = reader["town"].ToString(),
                District = reader["district"].ToString(),
                Country = GeoLocationHelper.Instance.GetCountryNameByISO2(reader["country"].ToString()),
                PhoneNo = reader["phone_no"].ToString(),
                MobileNo = reader["mobile_no"].ToString(),
                Email = reader["email"].ToString(),
                RegistrationDateValue = tmpDate
              });
            }

            return customersData;
          }
        }
      }
      catch (Exception ex)
      {
        TraceLogger.Instance.Error("Cannot load data in mivarex.CustomerDataGrid '{0}'. {1}",
          CustomerDataGrid.Name, ex.ToString());
        return new List<CustomerData>();
      }
    }

    /// <summary>
    /// Saves the grid and links the customer to a vehicle, returning true only if the save
    /// succeeded and the link statement did not fail. A customerid above 0 updates that row; 0 or a
    /// negative id inserts a new customer through Add, which replaces customerid with the new id or
    /// -1. After the connection is closed, the grid is reloaded from the database. An exception
    /// logs and returns false.
    /// </summary>
    public bool Update(long customerid, long vehicleid)
    {
      try
      {
        bool sqlResult;

        using (CmSQLiteHelper sqliteHelper = new CmSQLiteHelper(false))
        {
          SQLiteParameter id_customer = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerid);
          SQLiteParameter id_vehicle = SQLiteHelper.GetParameter("@id_vehicle", DbType.Int64, vehicleid);

          SQLiteParameter address = SQLiteHelper.GetParameter("@address", DbType.String, CustomerDataGrid.StreetValue);
          SQLiteParameter business_name = SQLiteHelper.GetParameter("@business_name", DbType.String, CustomerDataGrid.BusinessNameValue);
          SQLiteParameter country = SQLiteHelper.GetParameter("@country", DbType.String,
            GeoLocationHelper.Instance.GetISO2ByCountryName(CustomerDataGrid.CountryValue));
          SQLiteParameter district = SQLiteHelper.GetParameter("@district", DbType.String, CustomerDataGrid.DistrictValue);
          SQLiteParameter email = SQLiteHelper.GetParameter("@email", DbType.String, CustomerDataGrid.EmailValue);
          SQLiteParameter mobile_no = SQLiteHelper.GetParameter("@mobile_no", DbType.String, CustomerDataGrid.MobileValue);
          SQLiteParameter name = SQLiteHelper.GetParameter("@name", DbType.String, CustomerDataGrid.NameValue);
          SQLiteParameter phone_no = SQLiteHelper.GetParameter("@phone_no", DbType.String, CustomerDataGrid.PhoneValue);
          SQLiteParameter surname = SQLiteHelper.GetParameter("@surname", DbType.String, CustomerDataGrid.SurnameValue);
          SQLiteParameter tax_code_vatin = SQLiteHelper.GetParameter("@tax_code_vatin", DbType.String, CustomerDataGrid.TaxCodeValue);
          SQLiteParameter town = SQLiteHelper.GetParameter("@town", DbType.String, CustomerDataGrid.TownValue);
          SQLiteParameter zipcode = SQLiteHelper.GetParameter("@zipcode", DbType.String, CustomerDataGrid.ZipCodeValue);

          // The update rewrites the same twelve fields as Add but leaves registration_date
          // untouched, so an existing customer keeps the original date.
          sqlResult = (customerid > 0)
            ? sqliteHelper.ExecuteNonQuery("tbl_customer",
              @"UPDATE tbl_customer SET address = @address, business_name = @business_name, country = @country, district = @district, email = @email, mobile_no = @mobile_no, name = @name, phone_no = @phone_no, surname = @surname, tax_code_VATIN = @tax_code_vatin, town = @town, zipcode = @zipcode WHERE id = @id_customer;",
              id_customer, address, business_name, country, district, email, mobile_no, name, phone_no, surname, tax_code_vatin, town, zipcode) > 0
            : Add(out customerid) > 0;

          // The parameter is rebuilt because Add may have changed customerid. For example, a call
          // with 0 whose insert got id 57 must link 57, not the 0 captured above.
          id_customer = SQLiteHelper.GetParameter("@id_customer", DbType.Int64, customerid);
          // Only a vehicle whose link still holds customer 0 gets this customer; a vehicle already
          // linked to someone else is left as is. Zero changed rows still counts as success (>=
          // 0), so only a failing statement turns sqlResult false. The link runs only after a
          // successful save.
          sqlResult = sqlResult && sqliteHelper.ExecuteNonQuery("v_c_w", @"UPDATE v_c_w SET id_customer = @id_customer WHERE id_vehicle = @id_vehicle AND id_customer = 0;", id_customer, id_vehicle) >= 0;
        }

        // Reloading shows the values as stored, including the country name recovered from its ISO2
        // code. After a failed Add, customerid is -1, so Load returns false at once and the grid
        // keeps what the user typed. Load catches its own errors, so its outcome never changes the
        // value returned here.
        Load(customerid);

        return sqlResult;
      }
      catch (Exception ex)
      {
        TraceLogger.Instance.Error("Cannot update data in mivarex.CustomerDataGrid '{0}'. {1}",
          CustomerDataGrid.Name, ex.ToString());
        return false;
      }
    }

    /// <summary>
    /// Forwards each grid property notice under the same property name, with the manager as sender,
    /// so bindings on the manager see the grid's changes.
    /// </summary>
    private void CustomerDataGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      RaisePropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Copies the twelve text fields into the grid. Id and RegistrationDateValue are not copied, so
    /// the grid never shows them.
    /// </summary>
    private void LoadCustomerData(CustomerData customerData)
    {
      CustomerDataGrid.BusinessNameValue = customerData.BusinessName;
      CustomerDataGrid.CountryValue = customerData.Country;
      CustomerDataGrid.DistrictValue = customerData.District;
      CustomerDataGrid.EmailValue = customerData.Email;
      CustomerDataGrid.MobileValue = customerData.MobileNo;
      CustomerDataGrid.NameValue = customerData.Name;
      CustomerDataGrid.PhoneValue = customerData.PhoneNo;
      CustomerDataGrid.StreetValue = customerData.Address;
      CustomerDataGrid.SurnameValue = customerData.Surname;
      CustomerDataGrid.TaxCodeValue = customerData.TaxCode_VATIN;
      CustomerDataGrid.TownValue = customerData.Town;
      CustomerDataGrid.ZipCodeValue = customerData.ZipCode;
    }

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The handler is copied to a local first, so a listener removed on another thread between the
    /// null check and the call cannot cause a call on null.
    /// </summary>
    private void RaisePropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
