using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PrineVio;
using Xunit;

namespace Tests.PrineVio
{
    // Sets the process-wide brand roots: never beside another test class that does.
    [Xunit.Collection("Brand environment")]
    public class WizardCustomerTests
    {
        private static void TypeCompany(WizardForm f)
        {
            f.textBox1.Text = "ACME Garage";
            f.textBox2.Text = "High Street";
            f.textBox3.Text = "12";
            f.textBox4.Text = "AB1 2CD";
            f.textBox5.Text = "Leeds";
            f.textBox8.Text = "0113 000";
            f.textBox11.Text = "info@acme.test";
            f.cbxStati.SelectedItem = "Italy";
        }

        [Fact]
        public void CompanyDataAndOperatorsTypedOnTheCustomerPageAreSavedByNext()
        {
            using (var w = new WizardHarness())
            {
                Assert.Equal("wpWelcome", w.Page);
                w.Next();
                Assert.Equal("wpCustomer", w.Page);
                TypeCompany(w.Form);
                w.Click(w.Form.btAddOperatore, dialog: d =>
                {
                    ((TextBox)WizardHarness.Find(d, "tb_nomeOperatore")).Text = "Mario Rossi";
                    ((Button)WizardHarness.Find(d, "btOk")).PerformClick();
                });
                w.Form.cbxOperatore.Text = "Mario Rossi";
                w.Next();

                Assert.Equal("wpUSERPROD", w.Page);
                XmlDocument common = w.Xml("CommonConfig.xml");
                Assert.Equal("ACME Garage", common.SelectSingleNode("//customerInfo/ragioneSociale").InnerText);
                Assert.Equal("Leeds", common.SelectSingleNode("//customerInfo/citta").InnerText);
                Assert.Equal("IT", common.SelectSingleNode("//customerInfo/stato/@code").Value);
                XmlNode user = common.SelectSingleNode("/root/users/user");
                Assert.Equal("Mario Rossi", user.InnerText);
                Assert.Equal("true", user.Attributes["selected"].Value);
                XmlDocument wizard = w.Xml("configurationWizard.xml");
                Assert.Equal("ACME Garage", wizard.SelectSingleNode("//customerInfo/ragioneSociale").InnerText);
                Assert.Equal("info@acme.test", wizard.SelectSingleNode("//customerInfo/email").InnerText);
                Assert.Equal("Italy", wizard.SelectSingleNode("//customerInfo/stato").InnerText);
            }
        }

        [Fact]
        public void NextWithARequiredFieldEmptyStaysOnTheCustomerPageWithTheMessage()
        {
            using (var w = new WizardHarness())
            {
                w.Next();
                TypeCompany(w.Form);
                w.Form.textBox4.Text = "";
                w.Next();

                Assert.Equal("wpCustomer", w.Page);
                Assert.Single(w.Messages);
                Assert.Contains(w.Resource("wizard_message3"), w.Messages[0]);
            }
        }

        [Fact]
        public void EraseWithModuleBoxesTickedClearsOnlyThoseModules()
        {
            using (var w = new WizardHarness(data =>
            {
                var doc = new XmlDocument();
                doc.Load(System.IO.Path.Combine(data, "..", "..", "install", "car", "conf", "configurationWizard.xml"));
                foreach (string m in new[] { "autodiagnosis", "tnet", "battery" })
                {
                    var p = (XmlElement)doc.SelectSingleNode("/root/" + m + "/product");
                    p.SetAttribute("id", "instrument_002");
                    p.SetAttribute("serial", "S1");
                    var c = (XmlElement)doc.SelectSingleNode("/root/" + m + "/comType");
                    c.SetAttribute("id", "instrument_032");
                    c.SetAttribute("com", "COM3");
                    c.SetAttribute("comName", "USB serial");
                }
                doc.Save(System.IO.Path.Combine(data, "configurationWizard.xml"));
            }))
            {
                w.Click(w.Form.btn_attivaquickmenu);
                w.Form.cbxA.Checked = true;
                w.Form.cbxT.Checked = true;
                w.Click(w.Form.btn_cancellaConfigurazioni, answer: "btn1");

                Assert.Contains(w.Resource("msgBox_Conferma"), w.Messages.Single());
                XmlDocument wizard = w.Xml("configurationWizard.xml");
                foreach (string m in new[] { "autodiagnosis", "tnet" })
                {
                    Assert.Equal("", wizard.SelectSingleNode("/root/" + m + "/product/@id").Value);
                    Assert.Equal("", wizard.SelectSingleNode("/root/" + m + "/product/@serial").Value);
                    Assert.Equal("", wizard.SelectSingleNode("/root/" + m + "/comType/@com").Value);
                    Assert.Equal("", wizard.SelectSingleNode("/root/" + m + "/comType/@id").Value);
                }
                Assert.Equal("instrument_002", wizard.SelectSingleNode("/root/battery/product/@id").Value);
                Assert.Equal("COM3", wizard.SelectSingleNode("/root/battery/comType/@com").Value);
            }
        }
    }
}
