using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Gui.Wizard;
using PrineVio;
using Xunit;

namespace Tests.PrineVio
{
    public class WizardModuleTests
    {
        private static productImg Box(Control panel, string id) =>
            panel.Controls.OfType<productImg>().Single(b => b.getProductID() == id);

        [Fact]
        public void TwoInstrumentsWalkTheirModulesAndStoreInstrumentAndPortThenEraseClearsThem()
        {
            using (var w = new WizardHarness())
            {
                WizardForm f = w.Form;
                var pages = new List<string>();
                w.Next();
                f.textBox1.Text = "ACME"; f.textBox2.Text = "High Street"; f.textBox3.Text = "1";
                f.textBox4.Text = "AB1"; f.textBox5.Text = "Leeds"; f.cbxStati.SelectedItem = "Italy";
                w.Next();
                Assert.Equal("wpUSERPROD", w.Page);
                Box(f.flp_productsVisible, "instrument_003").Checked(true);
                Box(f.flp_productsVisible, "instrument_007").Checked(true);

                // per module: its start page, instrument, connection type, port (none ticked: typed on wpCOM), end
                var plan = new[] { ("instrument_032", "COM3"), ("instrument_034", "COM4") };
                w.Next();
                foreach (var (connection, port) in plan)
                {
                    pages.Add(w.Page); w.Next();                       // wpSTART
                    pages.Add(w.Page); w.Next();                       // instrument, the only one ticked
                    pages.Add(w.Page);
                    Box(((WizardPageLayouted)f.wizard1.Page)._flowPanel, connection).radioButton1.PerformClick();
                    w.Next();
                    pages.Add(w.Page); w.Next();                       // port page
                    pages.Add(w.Page);
                    f.comboBoxCOM.Text = port;
                    w.Next();
                    pages.Add(w.Page); w.Next();                       // wpEND
                }
                pages.Add(w.Page);

                Assert.Equal(new[] { "wpSTART", "wpAUTODIAGNOSIS_1", "wpAUTODIAGNOSIS_2", "wpAUTODIAGNOSIS_3", "wpCOM", "wpEND",
                                     "wpSTART", "wpGAS1", "wpGAS2", "wpGAS3", "wpCOM", "wpEND", "wpFine" }, pages);
                Assert.Empty(w.Messages);
                XmlDocument wizard = w.Xml("configurationWizard.xml");
                Assert.Equal(new[] { "instrument_003", "instrument_007" },
                    wizard.SelectNodes("/root/userproducts/product/@id").Cast<XmlNode>().Select(n => n.Value));
                Assert.Equal("instrument_003", wizard.SelectSingleNode("/root/autodiagnosis/product/@id").Value);
                Assert.Equal("instrument_032", wizard.SelectSingleNode("/root/autodiagnosis/comType/@id").Value);
                Assert.Equal("COM3", wizard.SelectSingleNode("/root/autodiagnosis/comType/@com").Value);
                Assert.Equal("instrument_007", wizard.SelectSingleNode("/root/smokeAnalysis/product/@id").Value);
                Assert.Equal("COM4", wizard.SelectSingleNode("/root/smokeAnalysis/comType/@com").Value);
                Assert.Equal("", wizard.SelectSingleNode("/root/measures/product/@id").Value);

                w.Next();
                Assert.True(f.IsDisposed);
                w.Open();
                w.Click(w.Form.btn_attivaquickmenu);
                w.Form.cbxA.Checked = true;
                w.Form.cbxG.Checked = true;
                w.Click(w.Form.btn_cancellaConfigurazioni, answer: "btn1");

                wizard = w.Xml("configurationWizard.xml");
                foreach (string m in new[] { "autodiagnosis", "smokeAnalysis" })
                {
                    Assert.Equal("", wizard.SelectSingleNode("/root/" + m + "/product/@id").Value);
                    Assert.Equal("", wizard.SelectSingleNode("/root/" + m + "/comType/@com").Value);
                }
            }
        }

        [Fact]
        public void InstrumentBoxesShowTheirPicturesAndTheHeadsetPageEndsInTheBluetoothFailureBox()
        {
            using (var w = new WizardHarness())
            {
                WizardForm f = w.Form;
                w.Next();
                f.textBox1.Text = "ACME"; f.textBox2.Text = "High Street"; f.textBox3.Text = "1";
                f.textBox4.Text = "AB1"; f.textBox5.Text = "Leeds"; f.cbxStati.SelectedItem = "Italy";
                w.Next();
                Assert.All(f.flp_productsVisible.Controls.OfType<productImg>(), b => Assert.NotNull(b.ctrlImage));
                Box(f.flp_productsVisible, "instrument_058").Checked(true);
                w.Next();
                Assert.Equal("wpSTART", w.Page);
                w.Next();

                Assert.Equal("wpCuffie", w.Page);
                productImg headset = Box(((WizardPageLayouted)f.wizard1.Page)._flowPanel, "instrument_058");
                Assert.NotNull(headset.ctrlImage);
                headset.radioButton1.PerformClick();
                w.Next();
                Assert.Equal("wpEND", w.Page);
                Assert.Contains(w.Resource("msgBox_message13"), w.Messages.Single());
            }
        }

        [Fact]
        public void BluetoothWithTheAutomaticSetupDeclinedClearsTheAutodiagnosisInstrument()
        {
            using (var w = new WizardHarness(data =>
            {
                var doc = new XmlDocument();
                doc.Load(System.IO.Path.Combine(data, "..", "..", "install", "car", "conf", "configurationWizard.xml"));
                ((XmlElement)doc.SelectSingleNode("/root/userproducts")).InnerXml = "<product id=\"instrument_003\" />";
                doc.Save(System.IO.Path.Combine(data, "configurationWizard.xml"));
            }))
            {
                WizardForm f = w.Form;
                w.Click(f.btn_attivaquickmenu);
                f.cbxA.Checked = true;
                w.Next();
                Assert.Equal("wpSTART", w.Page);
                w.Next();
                w.Next();
                Box(((WizardPageLayouted)f.wizard1.Page)._flowPanel, "instrument_033").radioButton1.PerformClick();
                w.Click(f.wizard1.btnNext, answer: "btn2,btn2,btn3");

                Assert.Equal("wpEND", w.Page);
                Assert.Equal(3, w.Messages.Count);
                Assert.Contains(w.Resource("IDS_BTCONFIG_MANUALE"), w.Messages[0]);
                Assert.Contains(w.Resource("wizard_message1"), w.Messages[1]);
                Assert.Contains(w.Resource("msgBox_message18"), w.Messages[2]);
                XmlDocument wizard = w.Xml("configurationWizard.xml");
                Assert.Equal("", wizard.SelectSingleNode("/root/autodiagnosis/product/@id").Value);
                Assert.Equal("", wizard.SelectSingleNode("/root/autodiagnosis/comType/@id").Value);
            }
        }

        private static float[] FontSizes(Control c) =>
            new[] { c.Font.SizeInPoints }.Concat(c.Controls.Cast<Control>().SelectMany(FontSizes)).ToArray();

        [Fact]
        public void ARightToLeftLanguageMakesEveryTextTwoPointsLarger()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            float[] sizes;
            using (var w = new WizardHarness())
                sizes = FontSizes(w.Form.wizard1);
            System.Environment.SetEnvironmentVariable("BRAND_LANG", "ar");
            try
            {
                using (var w = new WizardHarness())
                    Assert.Equal(sizes.Select(s => s + 2), FontSizes(w.Form.wizard1));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("BRAND_LANG", null);
                System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
