/*
 * Lists application settings in a read-only, single-row-selection grid. Init builds a setting
 * image column, a description column and a status image column; Load parses a JSON array of
 * SettingRow from the SETTINGS_JSON string setting and binds it through Invoke on the grid's
 * thread.
 */
using pelvozo;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using mivarex;

namespace cmdatahandler
{
  //-----------------------------------------------------------------------------
  public sealed class Settings : DataGridViewManager
  {
    public Settings(TgrDataGridView dgv) : base(dgv) { }

    public override bool Init()
    {
      // Exit if object is not initialized
      if (DataGridView == null)
        return false;

      // Clear dgv columns
      DataGridView.ClearColumns();

      // Widths are fractions of 648: 30/648 for the setting image, 558/648 for the description and
      // 60/648 for the status image; the description shrinks by any scrollbar width above 17
      // pixels, so a 19-pixel bar gives 556/648 and a 346 minimum.
      try
      {
        // Dgv properties
        DataGridView.ReadOnly = true;
        DataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        DataGridView.Selectable = true;
        DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DataGridView.MultiSelect = false;
        DataGridView.AutoGenerateColumns = false;


        // Columns
        DataGridView.AddColumn("SettingImageColumn", "SettingImage", "", TgrDataGridViewColumnType.ImageReadOnly,
                              false, 0.046296295f, 20, true, false, true);

        // If minimum client resolution (134%), "DescriptionColumn" = 558
        DataGridView.AddColumn("DescriptionColumn", "Description", "", TgrDataGridViewColumnType.NoneReadOnlyText, 
                              false, (558 - (SystemInformation.VerticalScrollBarWidth - 17)) / 648f, 348 - (SystemInformation.VerticalScrollBarWidth - 17), true, false, true);
        DataGridView.AddColumn("StatusImageColumn", "StatusImage", "", TgrDataGridViewColumnType.ImageReadOnly,
                               false, 0.09259259f, 50, true, false, true);


        // Events
        DataGridView.RowDoubleClick += DataGridView_RowDoubleClick;

        return true;
      }
      catch (Exception e)
      {
        TraceLogger.Instance.Error("Cannot initialize 'Settings' DGV.{0}{1}", Environment.NewLine, e.ToString());
        return false;
      }
    }


    public bool Load()
    {
      try
      {
        // Deserialization goes through the public setters, so each row's IdsDescription assignment
        // also fills its localized Description.
        SettingRow[] tmp = JsonConvert.DeserializeObject<SettingRow[]>(GlobalStringSettingsHandler.GetValue("SETTINGS_JSON"));

        SortableBindingList<SettingRow> jsonsettings = new SortableBindingList<SettingRow>(tmp);

        LoadDataHandler myddelegate = LoadData;
        DataGridView.Invoke(myddelegate, new object[] { jsonsettings });

        return true;
      }
      catch (Exception e)
      {
        // Any failure, such as missing or malformed JSON, is logged and reported as false.
        TraceLogger.Instance.Error("Cannot load data to 'Settings' DGV.{0}{1}", Environment.NewLine, e.ToString());
        return false;
      }
    }


    #region Private Methods

    private void DataGridView_RowDoubleClick(object sender, TgrDataGridViewCellEventArgs e)
    {
    }

    #endregion Private Methods
  }
}
