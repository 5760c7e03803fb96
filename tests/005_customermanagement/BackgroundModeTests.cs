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
        /// <summary>
        /// The name of the request pipe of the background program, without the "-print" suffix.
        /// </summary>
        public string PipeName => $"cmpipe-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component}-{(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_ID}";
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

                using (Process program = Process.Start(start))
                {
                    try
                    {
                        string pipe = host.App.PipeName;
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
