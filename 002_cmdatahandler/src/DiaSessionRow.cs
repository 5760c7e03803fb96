/*
 * Describes one diagnostic session item as a grid row, deriving display text and icons from two
 * inputs: the Type string and the absolute file path. Setting Type resolves a localized TypeName
 * and a TypeImage; setting AbsoluteFileName derives FileName and the custom action icon, which
 * also depends on Type. Icons are read from image files under PathResolver.ImagesDirPath, and a
 * grid reads cell values through GetValueByName.
 */
using pelvozo;
using System;
using System.Drawing;
using System.IO;

namespace cmdatahandler
{
  //-----------------------------------------------------------------------------
  public class DiaSessionRow
  {
    private String absoluteFileName;
    private String type;
    private static Image deleteImage;

    /// <summary>
    /// Type is assigned before TypeName because an empty type falls to the default branch of
    /// GetTypeName, which leaves TypeName untouched; the explicit empty TypeName then replaces
    /// null. An empty AbsoluteFileName with an empty type gives an empty FileName and no custom
    /// action image. Both IDs start at -1.
    /// </summary>
    public DiaSessionRow()
    { 
      Type = "";
      TypeName = "";
      AbsoluteFileName = "";
      WorkID = -1;
      OperationID = -1;
    }

    public String AbsoluteFileName
    {
      get { return absoluteFileName; }
      // CustomActionImage is computed only in this setter, from the Type current at that moment,
      // and the Type setter does not recompute it, so assign Type first: Type "isupport" then a
      // non-empty path gives the enabled mail icon, while the reverse order leaves the image null.
      set { absoluteFileName = value; 
        // Null or empty maps to an empty FileName, so Path.GetFileName is only called on a real
        // path.
        FileName = String.IsNullOrEmpty(absoluteFileName) ? "" : Path.GetFileName(absoluteFileName);
        GetCustomActionImage();
      }
    }

    public Image CustomActionImage { get; set; }
    
    public Image DeleteImage
    {
      get
      {
        // Rows without delete support show no icon, and the shared image is not loaded for them.
        if (!SupportsDeleteOperation)
          return null;

        // The Image is loaded from disk on the first read and the same instance is shared by all rows.
        if (deleteImage == null)
          deleteImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Cestino\Cestino_64_A.png")));
        return deleteImage;
      }
    }  

    public String FileName { get; private set; }
    public Int64 OperationID { get; set; }
    public Boolean SupportsDeleteOperation { get; set; }
    
    public String Type
    {
      get { return type; }
      set { type = value; GetTypeName(); GetTypeImage(); }
    }

    public Image TypeImage { get; private set; }
    public String TypeName { get; internal set; }
    public Int64 WorkID { get; set; }

    #region Private methods

    /// <summary>
    /// Maps a grid column's data property name to the matching value; names not listed, including
    /// AbsoluteFileName, SupportsDeleteOperation and Type, return an empty string.
    /// </summary>
    public object GetValueByName(String valueName)
    {
      switch (valueName)
      {
          case ("FileName"):
          {
            return FileName;
          }
          case ("TypeName"):
          {
            return TypeName;
          }
          case ("OperationID"):
          {
            return OperationID;
          }
          case ("WorkID"):
          {
            return WorkID;
          }
          case ("TypeImage"):
          {
            return TypeImage;
          }
          case ("CustomActionImage"):
          {
            return CustomActionImage;
          }
          case ("DeleteImage"):
          {
            return DeleteImage;
          }
      }

      return "";
    }

    /// <summary>
    /// Picks the action icon for the current type: isupport gets a disabled or an enabled variant
    /// depending on whether a file path is set, attachment and screenshot share one icon, the three
    /// rec_ types share another, and any other type clears it. A failed image load is logged as a
    /// warning rather than thrown to the setter.
    /// </summary>
    private void GetCustomActionImage()
    {
      try
      {
        switch (type)
        {
          case ("isupport"):
          {
            CustomActionImage = String.IsNullOrEmpty(AbsoluteFileName) ? Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Invia mail\Invia_mail_64_D.png"))) : // Disabled
                                                                         Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Invia mail\Invia_mail_64_A.png")));     // Enabled

            break;
          }
          case ("attachment"):
          case ("screenshot"):
          {
            CustomActionImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Visualizza\Visualizza_64_A.png")));
            break;
          }
          case ("rec_parameters"):
          case ("rec_errors"):
          case ("rec_infoecu"):
          {
            CustomActionImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Anteprima stampa\Anteprima_stampa_64_A.png")));
            break;
          }
          default:
          {
            CustomActionImage = null;
            break;
          }
        }
      }
      catch (Exception e)
      {
        TypeImage = null;
        TraceLogger.Instance.Warning("Cannot get DiaSession type image failure.{0}{1}", Environment.NewLine, e.ToString());
      }
    }


    /// <summary>
    /// Selects one icon per known type; unknown types and load failures leave TypeImage null, with
    /// failures logged instead of propagated to the Type setter.
    /// </summary>
    private void GetTypeImage()
    {
      try
      {
        switch (type)
        {
          case ("bin"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Autodiagnosi flat\Autodiagnosi_64_A.png")));
            break;
          }
          case ("isupport"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"ISupport flat\ISupport_64_A.png")));
            break;
          }
          case ("screenshot"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"PrintScreen flat\PrintScreen_64_A.png")));
            break;
          }
          case ("rec_parameters"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Parametri flat\Parametri_64_A.png")));
            break;
          }
          case ("rec_errors"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Errori flat\Errori_64_A.png")));
            break;
          }
          case ("rec_infoecu"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Info ECU flat\Info_ECU_64_A.png")));
            break;
          }
          case ("attachment"):
          {
            TypeImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, @"Graffetta flat\Graffetta_64_A.png")));
            break;
          }
          default:
          {
            TypeImage = null;
            break;
          }
        } 
      }
      catch (Exception e)
      {
        TypeImage = null;
        TraceLogger.Instance.Warning("Cannot get DiaSession type image failure.{0}{1}", Environment.NewLine, e.ToString());
      }
    }

    /// <summary>
    /// Looks up a localized name for each known type; attachment and unknown types keep whatever
    /// TypeName held before.
    /// </summary>
    private void GetTypeName()
    {
      switch (type)
      {
        case ("bin"):
        {
          TypeName = GlobalResHandler.GetString("IDS_DIASESSION_BIN");
          break;
        }
        case ("isupport"):
        {
          TypeName = GlobalResHandler.GetString("IDS_DIASESSION_ISUPPORT");
          break;
        }
        case ("screenshot"):
        {
          TypeName = GlobalResHandler.GetString("IDS_DIASESSION_SCREENSHOT");
          break;
        }
        case ("rec_parameters"):
        {
          TypeName = GlobalResHandler.GetString("IDS_DIASESSION_PARAMS");;
          break;
        }
        case ("rec_errors"):
        {
          TypeName = GlobalResHandler.GetString("IDS_DIASESSION_ERRORS");
          break;
        }
        case ("rec_infoecu"):
        {
          TypeName = GlobalResHandler.GetString("IDS_DIASESSION_INFO_ECU");
          break;
        }
        default: { break; }
      }
    }

    #endregion
  }
}
