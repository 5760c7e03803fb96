/*
 * Holds a single Key_Column string for a grid row and exposes it by column name; the whole class
 * is marked obsolete.
 */
using System;
using pelvozo;
using commondatahandler;
using System.Data.SQLite;

namespace cmdatahandler
{
  //-----------------------------------------------------------------------------
  [Obsolete("Deprecated. Key column is no more required.")]
  public class DgvRow
  {
    [Obsolete("Deprecated. Key column is no more required.")]
    virtual public String Key_Column { get; set; }

    public virtual object GetValueByName(String valueName)
    {
      switch (valueName)
      {
          case ("Key_Column"):
          {
            return Key_Column;
          }
      }

      // Any other name yields an empty string, not null.
      return "";
    }
  }
}
