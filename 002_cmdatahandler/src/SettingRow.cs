/*
 * Represents one settings list row with a localized description and optional images, exposed to a
 * grid by property name.
 */
using System.Drawing;
using pelvozo;

namespace cmdatahandler
{
  //-----------------------------------------------------------------------------
  public class SettingRow
  {
    private string idsDescription;

    public SettingRow()
    {
      SettingImage = null;
      StatusImage = null;
      Status = "";
      Name = "";
      Description = "";
      IdsDescription = "";
    }

    public string Description { get; private set; }

    public string IdsDescription
    {
      get { return idsDescription; }
      // Each assignment also resolves Description through GlobalResHandler, using the new value as
      // a resource key; this is the only way Description changes.
      set { idsDescription = value; Description = GlobalResHandler.GetString(IdsDescription); }
    }

    public string Name { get; set; }    

    public Image SettingImage { get; set; }

    public string Status { get; set; }

    public Image StatusImage { get; set; }

    public object GetValueByName(string valueName)
    {
      switch (valueName)
      {
        case ("Description"):
          {
            return Description;
          }
        case ("Status"):
          {
            return Status;
          }
      }

      // Names other than Description and Status return an empty string.
      return "";
    }
  }
}
