using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using customermanagement;
using pelvozo;
using Xunit;

namespace Tests.CustomerManagement
{
    public sealed partial class CmApp
    {
        public int Component => (int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component;
    }

    /// <summary>
    /// CustomerManagement started with -load in a process of its own, asked as the runner asks it.
    /// </summary>
    [Collection("005_customermanagement")]
    public class BackgroundModeTests
    {
        [Fact]
        public void RequestOnThePipeIsAnsweredAndUnloadEndsTheProgram()
        {
            using (var host = new CmHost())
            {
                long[] pair = host.App.AddPair("Neri", "KL012MN");
                host.App.WriteDataXml("OTHER");
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "CustomerManagement.exe") + "\" -load") { UseShellExecute = false, WorkingDirectory = bin };
                // The pipe is named by the brand; a brand id of its own keeps it apart from other runs.
                int brand = new Random().Next(100, 230);
                start.EnvironmentVariables["BRAND_ID"] = brand.ToString();

                using (Process program = Process.Start(start))
                {
                    try
                    {
                        string pipe = "cmpipe-" + host.App.Component + "-" + brand;
                        string close = pipe.Replace("cmpipe-", "cmrunnerclose-");

                        Assert.Equal(close, Ask(pipe, "-tr:KL012MN"));
                        Assert.Equal(((sbyte)SearchPlateStatus.OperationSuccess).ToString(), host.App.Status);
                        Assert.Equal(pair[1].ToString(), host.App.DataXmlValue("idveicolo"));

                        Assert.Equal(close, Ask(pipe, "-unload"));
                        Assert.True(program.WaitForExit(30000));
                    }
                    finally
                    {
                        if (!program.HasExited)
                            program.Kill();
                    }
                }
            }
        }

        private static string Ask(string pipeName, string request)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                client.Connect(60000);
                byte[] bytes = Encoding.Unicode.GetBytes(request);
                client.Write(bytes, 0, bytes.Length);
                var buffer = new byte[4096];
                int read = client.Read(buffer, 0, buffer.Length);
                return Encoding.Unicode.GetString(buffer, 0, read);
            }
        }
    }
}
