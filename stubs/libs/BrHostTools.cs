// Stand-in for the host product's tool API that 002's iSupport result dialog (ISupportRequestRes)
// calls: its text table, its warning box, the BrHost program and the new-customer registration
// tool of the brand library. The host programs are not here: starting one ends in the caller's
// own warning.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BrandyManagerLite;

/// <summary>
/// The host's translated texts. No text table ships here, so a key reads as itself.
/// </summary>
public static class TextTable
{
    public static string getString(string key)
    {
        return key;
    }
}

public static class ExceptionBox
{
    public static void Warning(string title, string caption, string message)
    {
        MessageBox.Show(caption + Environment.NewLine + message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
}

public static class FileResolver
{
    public const string BrHostName = "BrHost.exe";
}

public static class BrHost
{
    /// <summary>
    /// Starts the BrHost program unless it already runs; a missing program throws.
    /// </summary>
    public static void CheckLaunch(string filePath)
    {
        if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(filePath)).Length > 0) return;
        if (!File.Exists(filePath)) throw new FileNotFoundException("BrHost is not installed.", filePath);
        Process.Start(filePath);
    }
}

public static class BrandyLiteRegistration
{
    /// <summary>
    /// The brand library starts its new-customer registration tool; that tool is not here.
    /// </summary>
    public static void ExecuteParametriIscritturaNuovoCliente(this BrandyLiteVariable variable)
    {
        throw new NotSupportedException("The registration tool is not installed.");
    }
}
