using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace mivarex
{
	/// <summary>
	/// The fields of a vehicle under a data header (plate, VIN, brand, model, engine, engine code,
	/// registration date and country) and its notes under a notes header.
	/// </summary>
	public class VehicleDataGrid : TgrFieldGrid
	{
		private readonly Label dataHeader, notesHeader;
		private readonly Label plateLabel, vinLabel, brandLabel, modelLabel, engineLabel, engineCodeLabel, registrationDateLabel, registrationCountryLabel, notesLabel;
		private readonly TextBox plate, vin, brand, model, engine, engineCode, registrationCountry, notes;
		private readonly DateTimePicker registrationDate;

		public VehicleDataGrid()
		{
			dataHeader = AddHeader("Data");
			plate = AddField("Plate", out plateLabel);
			vin = AddField("VIN", out vinLabel);
			brand = AddField("Brand", out brandLabel);
			model = AddField("Model", out modelLabel);
			engine = AddField("Engine", out engineLabel);
			engineCode = AddField("Engine code", out engineCodeLabel);
			registrationDate = AddDateField("Registration date", out registrationDateLabel);
			registrationCountry = AddField("Registration country", out registrationCountryLabel);
			notesHeader = AddHeader("Notes");
			notes = AddField("", out notesLabel, true);
		}

		public string VehicleDataHeader { get { return dataHeader.Text; } set { dataHeader.Text = value; } }
		public string VehicleNotesHeader { get { return notesHeader.Text; } set { notesHeader.Text = value; } }

		public string PlateLabel { get { return plateLabel.Text; } set { plateLabel.Text = value; } }
		public string VinLabel { get { return vinLabel.Text; } set { vinLabel.Text = value; } }
		public string BrandLabel { get { return brandLabel.Text; } set { brandLabel.Text = value; } }
		public string ModelLabel { get { return modelLabel.Text; } set { modelLabel.Text = value; } }
		public string EngineLabel { get { return engineLabel.Text; } set { engineLabel.Text = value; } }
		public string EngineCodeLabel { get { return engineCodeLabel.Text; } set { engineCodeLabel.Text = value; } }
		public string RegistrationDateLabel { get { return registrationDateLabel.Text; } set { registrationDateLabel.Text = value; } }
		public string RegistrationCountryLabel { get { return registrationCountryLabel.Text; } set { registrationCountryLabel.Text = value; } }

		public string PlateValue { get { return plate.Text; } set { SetValue(() => plate.Text = value); } }
		public string VinValue { get { return vin.Text; } set { SetValue(() => vin.Text = value); } }
		public string BrandValue { get { return brand.Text; } set { SetValue(() => brand.Text = value); } }
		public string ModelValue { get { return model.Text; } set { SetValue(() => model.Text = value); } }
		public string EngineValue { get { return engine.Text; } set { SetValue(() => engine.Text = value); } }
		public string EngineCodeValue { get { return engineCode.Text; } set { SetValue(() => engineCode.Text = value); } }
		public string RegistrationCountryValue { get { return registrationCountry.Text; } set { SetValue(() => registrationCountry.Text = value); } }
		public string NotesValue { get { return notes.Text; } set { SetValue(() => notes.Text = value); } }

		public DateTime RegistrationDateValue
		{
			get { return registrationDate.Value; }
			set { SetValue(() => registrationDate.Value = value); }
		}

		/// <summary>
		/// The registration date as last loaded, to tell a changed date from the stored one.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public DateTime PreviousRegistrationDateValue { get; set; }

		/// <summary>
		/// Longest plate; 0 for no limit.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public int PlateValueMaxLength { get { return plate.MaxLength; } set { plate.MaxLength = value; } }

		/// <summary>
		/// Longest VIN; 0 for no limit.
		/// </summary>
		[Browsable(true)]
		[Category("[Custom]")]
		public int VinValueMaxLength { get { return vin.MaxLength; } set { vin.MaxLength = value; } }
	}
}
