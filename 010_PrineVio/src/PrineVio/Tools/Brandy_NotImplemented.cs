/*
 * Satisfies AbstractBrandyMgr without touching any native library: every override throws instead
 * of returning brand data. An instance can be constructed and passed anywhere an AbstractBrandyMgr
 * is expected, and the failure only appears when a member is called. Two exception types are
 * thrown, which matters to callers that catch selectively.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace PrineVio.Tools
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Namespace bleibt so, da in allen Klassen eindeutig einsetzbar")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification="int und bool sind typisch schlechte Identifier, auf diese Enumeration aber zutreffend und eindeutig anwendbar")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification="Klasse unterstuetzt auch bool-Datentypen, ja.")]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Anstrich des Enum-Namens ist Absicht")]
    public class Brandy_NotImplemented : AbstractBrandyMgr
    {
        /// <summary>
        /// The constructor is parameterless and empty, since the class keeps no state.
        /// </summary>
        public Brandy_NotImplemented()
        {
        }
        /// <summary>
        /// This override and the nine that follow it throw NotImplementedException with the class
        /// name as message, whatever the arguments.
        /// </summary>
        public override bool freeResources()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override Color GetBackColor()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override String GetDescription()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override string GetDevLangName(string instrument, string lang)
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override Color GetForeColor()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override int GetID()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override String GetLang()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override Image GetLogo()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override String GetLogoPath()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }
        public override String GetRegistryKey()
        {
            throw new NotImplementedException("Brandy_NotImplemented");
        }

        #region AbstractBrandyMgr Members

        /// <summary>
        /// The eight overrides in this region throw a plain Exception instead of
        /// NotImplementedException. A catch clause for NotImplementedException does not intercept
        /// them, while catch (Exception) handles both groups.
        /// </summary>
        public override COMPONENT GetComponent()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override string GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND id)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override INSTALLTYPE GetInstallProductType()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override ACTIVETYPE GetActiveProductType()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override PLATFORM GetPlatform()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override GAS_COMPLIANT IsMpGasCompliant()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override GAS_COMPLIANT IsMp2GasCompliant()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override VEHICLE_FLEET_TYPE GetVehicleFleetType()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
