/*
 * Runs an interactive communication setup for one instrument inside a wizard form and reports
 * success as a bool. setComunication first asks the parent wizard whether the upper-cased comType
 * passes its isBT check; if it does not, the method returns false without showing any dialog.
 * Otherwise the user picks manual setup, which opens a BTManuale dialog and may then call the
 * wizard's Discover or DiaService, or automatic setup, which turns the instrument id and keywords
 * in xpath into a command-line argument string for launchBTConfig and then reloads the wizard
 * configuration. Declining the automatic setup shows a warning and can clear the stored autodia
 * values.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Gui.Wizard;
using PrineVio.Tools;
using System.Management;

namespace PrineVio
{
    /// <summary>
    /// Each call to setComunication overwrites the three fields below, so they only ever hold the
    /// parameters of the latest call.
    /// </summary>
    public class Comunication
    {
        /// <summary>
        /// Stored exactly as passed, while comType and com are upper-cased before they are stored.
        /// </summary>
        string xpath;
        string comType;
        string com;
        /// <summary>
        /// The result is false for a comType that fails the check. The manual path returns true
        /// unless Discover or DiaService replaces it. The automatic path returns the result of the
        /// last launchBTConfig call, or false when nothing matched. A declined automatic path
        /// returns false.
        /// </summary>
        public bool setComunication(WizardForm wf_parent, string xpath, string comType, string com, string strumento, bool isGAScom, bool isAutodiaCOM)
        {
            bool result = false;
            // Every parameter is logged before any work or dialog, so the log shows the inputs
            // even if a later call throws.
            Log.writeLog("***** Comunication Class *****");
            Log.writeLog("PARAM xpath: " + xpath);
            Log.writeLog("PARAM comType: " + comType);
            Log.writeLog("PARAM com: " + com);
            Log.writeLog("PARAM strumento: " + strumento);
            Log.writeLog("PARAM isGAScom: " + isGAScom.ToString());
            Log.writeLog("PARAM isAutodiaCOM: " + isAutodiaCOM.ToString());

            this.xpath = xpath;
            // The current UI culture is used for upper-casing, so the isBT check below always
            // receives an upper-case value, for example "bt" becomes "BT".
            this.comType = comType.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);
            this.com = com.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture);

            // CultureInfo.ToString gives the culture name, such as "it-IT", which is passed with
            // the lower-cased comType to the Brandy lookup.
            string lingua = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            string Cultura = Brandy.Instance().GetDevLangName(this.comType.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture), lingua);

            // Only a comType that passes this check reaches any dialog. Any other value falls
            // through to the final return with result still false.
            if (wf_parent.idProdMgr.isBT(this.comType))
            {
                string messageBSM = wf_parent._resourcemgr.GetString("IDS_BTCONFIG_MANUALE");
                // The default button is No, so pressing Enter without choosing takes the automatic
                // path in the else branch.
                DialogResult ret = MyMsgBox.ShowMyMsgBox(wf_parent, wf_parent._resourcemgr.GetString("Titolo"), messageBSM,
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, defaultButtons.NO);


                if (ret == DialogResult.Yes)
                {
                    Log.writeLog("Comunication Class -> enter config manuale");

                    // Here comType is the parameter, not the field, so the dialog receives the
                    // caller's original casing rather than the upper-cased copy.
                    BTManuale bTManuale = new BTManuale(wf_parent, xpath, comType);
                    // ShowDialog is modal, so the code below runs only after the user closes the
                    // dialog.
                    bTManuale.ShowDialog();
                    // Success is set before the saved flag is checked, so closing the dialog
                    // without saving still returns true.
                    result = true;
                    
                    if (bTManuale.saved)
                    {
                        // A follow-up step runs only for these fourteen ids. The comparison is
                        // case-sensitive, unlike most checks in the automatic branch, so
                        // "INSTRUMENT_039" would not match here.
                        if ((strumento == "instrument_039") ||
                            (strumento == "instrument_049") ||
                            (strumento == "instrument_060") ||
                            (strumento == "instrument_040") ||
                            (strumento == "instrument_050") ||
                            (strumento == "instrument_066") ||
                            (strumento == "instrument_069") ||
                            (strumento == "instrument_043") ||
                            (strumento == "instrument_051") ||
                            (strumento == "instrument_047") ||
                            (strumento == "instrument_052") ||
                            (strumento == "instrument_003") ||
                            (strumento == "instrument_055") ||
                            (strumento == "instrument_061"))
                        {
                            // A currentLogo of 10 runs Discover and any other value runs
                            // DiaService. Either return value replaces the true set above.
                            if (wf_parent.currentLogo == 10)
                                result = wf_parent.Discover();
                            else
                                result = wf_parent.DiaService();
                        }
                    }

                    // Returning here means the manual path never reaches loadCfgWizardXML, which
                    // only the automatic branch calls.
                    return result;
                }
                else
                {
                    Log.writeLog("Comunication Class -> enter config automatica");
                    string message = wf_parent._resourcemgr.GetString("wizard_message1");
                    // In this second prompt the default button is Yes. Any other answer goes to
                    // the warning branch further down.
                    DialogResult risposta = MyMsgBox.ShowMyMsgBox(wf_parent, wf_parent._resourcemgr.GetString("Titolo"), message,
                                                  System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, defaultButtons.YES);

                    if (risposta == DialogResult.Yes)
                    {
                        message = wf_parent._resourcemgr.GetString("IDS_VERIFICARE_BT");
                        // This box only has OK, and its return value is never checked, so the flow
                        // always continues to the launch step.
                        DialogResult Yes_Not = MyMsgBox.ShowMyMsgBox(wf_parent, wf_parent._resourcemgr.GetString("Titolo"), message,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, defaultButtons.OK);
                        
                        // args stays empty and result stays false when no instrument block below
                        // matches, and then launchBTConfig is never called.
                        string args = string.Empty;
                        // Refreshing and pumping pending messages lets the form repaint after the
                        // message box closes, before launchBTConfig runs.
                        wf_parent.Refresh();
                        Application.DoEvents();

                        // This id is compared case-sensitively. The keyword checks inside are
                        // independent ifs rather than else-ifs, so an xpath that holds two
                        // keywords launches twice and result comes from the last launch.
                        if (strumento == "instrument_002")
                        {
                            // Both sides are upper-cased, so LastIndexOf != -1 is a
                            // case-insensitive test for containment. For example
                            // ".../Autodiagnosis/..." matches and gives "-s -tbx1".
                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("autodiagnosis".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -tbx1";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("measures".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -tbx2";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("battery".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -tbx3";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("tnet".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -tbx4";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("oscillo".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -tbx5";
                                result = wf_parent.launchBTConfig(args);
                            }
                        }

                        // From here on the ids are compared with both sides upper-cased, so any
                        // casing of the id matches. The ids are all different, so at most one of
                        // these instrument blocks runs per call.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_038".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -rc3";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_065".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -rcm";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // For instrument_003 the base flag is "-s -nmb". When
                        // logoConUnicoStrumentoTXT_NMB returns true, the string becomes "-s -nmb
                        // -nxt -cxt -xtt" before the single launch.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_003".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -nmb";
                            if (wf_parent.logoConUnicoStrumentoTXT_NMB() == true)
                            {
                                args = "-s -nmb -nxt -cxt -xtt";
                            }
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_056".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -ncs";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // instrument_055 passes two flags, "-cxn" and "-cxe". instrument_061 below
                        // passes only "-cxe".
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_055".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxn -cxe";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_061".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxe";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_059".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -ncd";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_007".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -gbx";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_008".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -dsm";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_005".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -nwr";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // instrument_040, instrument_050 and instrument_066 share the "-cxr1"
                        // flag. instrument_040 adds "-nxb -cxb", instrument_050 adds only "-cxb",
                        // and instrument_066 passes "-cxr1" alone.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_040".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -nxb -cxb -cxr1";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_050".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxb -cxr1";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_066".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxr1";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_069".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxd1";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // instrument_039 mirrors instrument_003. With logoConUnicoStrumentoTXT_NMB
                        // true it gains "-nmb" and carries the same four flags in a different
                        // order. Otherwise it uses "-s -nxt -cxt -xtt".
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_039".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -nxt -cxt -xtt";
                            if (wf_parent.logoConUnicoStrumentoTXT_NMB() == true)
                            {
                                args = "-s -nxt -nmb -cxt -xtt";
                            }
                            result = wf_parent.launchBTConfig(args);
                        }

                        // instrument_049 and instrument_060 pass shrinking subsets of the
                        // instrument_039 flags: "-cxt -xtt" and then "-xtt" alone.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_049".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxt -xtt";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_060".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -xtt";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // instrument_043 passes "-nxc -cxc" and instrument_051 passes only "-cxc".
                        // instrument_047 and instrument_052 further down follow the same pattern
                        // with "-nxm -cxm" and "-cxm".
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_043".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -nxc -cxc";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_051".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxc";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // This block follows the keyword pattern of instrument_002 with "-unp"
                        // flags. It has no "autodiagnosis" check and adds "signgen", so an xpath
                        // with none of the five keywords leaves result false.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_045".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("measures".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -unp2";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("battery".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -unp3";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("tnet".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -unp4";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("oscillo".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -unp5";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("signgen".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -unp6";
                                result = wf_parent.launchBTConfig(args);
                            }
                        }

                        // Only "oscillo" and "signgen" are checked here, giving "-s -twp5" or "-s
                        // -twp6". An xpath that holds both launches twice.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_054".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("oscillo".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -twp5";
                                result = wf_parent.launchBTConfig(args);
                            }

                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("signgen".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -twp6";
                                result = wf_parent.launchBTConfig(args);
                            }
                        }

                        // The only keyword checked is "tpms". Any other xpath for this instrument
                        // launches nothing and returns false.
                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_067".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            if (xpath.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture).LastIndexOf("tpms".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture)) != -1)
                            {
                                args = "-s -tps";
                                result = wf_parent.launchBTConfig(args);
                            }
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_044".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -rc2";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_047".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -nxm -cxm";
                            result = wf_parent.launchBTConfig(args);
                        }

                        if (strumento.ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_052".ToUpper(System.Threading.Thread.CurrentThread.CurrentUICulture))
                        {
                            args = "-s -cxm";
                            result = wf_parent.launchBTConfig(args);
                        }

                        // The wizard configuration is reloaded after every confirmed automatic
                        // setup, including when no launch happened or the launch returned false.
                        wf_parent.loadCfgWizardXML();

                    }
                    else
                    {
                        // The user declined the automatic setup. This warning box is OK-only and
                        // its result is not read.
                        message = wf_parent._resourcemgr.GetString("msgBox_message18");
                        MyMsgBox.ShowMyMsgBox(wf_parent, wf_parent._resourcemgr.GetString("Titolo"), message,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, defaultButtons.OK);

                        // Only a caller that passes isAutodiaCOM true triggers these three erase
                        // calls, which run in the order shown.
                        if (isAutodiaCOM)
                        {
                            wf_parent.eraseIdInstrumentAutodia();
                            wf_parent.eraseComAutodia();
                            wf_parent.eraseSerialInstrumentAutodia();
                        }

                        result = false;
                    }
                }
            }
            
            // This return is reached from the automatic branch, whether confirmed or declined, and
            // from a comType that failed the check. The manual branch returns earlier.
            return result;
        }
    }
}
