/*
 * Groups instrument product codes of the form "instrument_NNN" by capability. The constructor
 * fills one Hashtable per capability, keyed by instrument code with a position starting at 1 as
 * the value. Each is...Instr predicate then answers whether a code belongs to a group by testing
 * key membership. Two other helpers, isBT and isUSB, tell whether a chosen connection code is
 * Bluetooth or USB by comparing it case-insensitively. The tables start empty, so the predicates
 * only give meaningful answers on an instance whose constructor has run.
 */
using System;
using System.Collections;
using System.Threading;
using PrineVio.Tools;

namespace PrineVio.Configurations
{
    //IDprodotti e relative stringhe descrittive in italiano
    public class IDprodotti
    {
        /// <summary>
        /// Every code is lowercase, which isBT and isUSB rely on when they compare a lowercased
        /// input against these constants.
        /// </summary>
        public const string PC = "instrument_001";
        public const string  TRIBOX = "instrument_002";
        public const string NAVIGATOR_MOBILE = "instrument_003";
        public const string NAVIGATOR_CLASSIC = "instrument_004";
        public const string NAVIGATOR_WIRELESS = "instrument_005";
        public const string AXONE_2000 = "instrument_006";
        public const string GASBOX = "instrument_007";
        public const string DSM = "instrument_008";
        public const string PEGASO_MOBILE = "instrument_009";
        public const string PEGASO_EXPANDER = "instrument_010";
        public const string AXONE_3_MOBILE = "instrument_011";
        public const string KIT_BLUETOOTH = "instrument_012";
        public const string MULTI_PROBE_MCTC_NET = "instrument_013";
        public const string OBD_PROBE = "instrument_014";
        public const string COLLEGAMENTO_SERIALE = "instrument_015";
        public const string OPACIMETRO = "instrument_016";
        public const string PEGASO = "instrument_017";
        public const string MODULI_INTERNI = "instrument_018";
        public const string EOBD_EUROPROBE = "instrument_019";
        public const string MODULO_A_DIA = "instrument_020";
        public const string MODULO_A_TNET = "instrument_021";
        public const string A_ACQ2 = "instrument_022";
        public const string CAVI_BOBINA_INTEGRATA = "instrument_023";
        public const string KIT_PRESSIONI = "instrument_024";
        public const string BICOR2 = "instrument_025";
        public const string A_BPP = "instrument_026";
        public const string MODULO_OBD = "instrument_027";
        public const string MODULO_KL = "instrument_028";
        public const string MODULO_BLUETOOTH = "instrument_029";
        public const string MODULO_GPRS = "instrument_030";
        public const string MODULO_USB_SERIALE = "instrument_031";
        public const string COLLEGAMENTO_USB = "instrument_032";
        public const string COLLEGAMENTO_BLUETOOTH = "instrument_033";
        public const string SERIALE = "instrument_034";
        public const string BLUETOOTH = "instrument_035";
        public const string MULTIPEGASO = "instrument_037";
        public const string RC3 = "instrument_038";
        public const string TXT = "instrument_039";
        public const string TXB = "instrument_040";
        public const string MODULO_T_DIA = "instrument_041";
        public const string TXC = "instrument_043";
        public const string RC2 = "instrument_044";
        public const string UNIPROBE = "instrument_045";
        public const string ACQ4 = "instrument_046";
        public const string TXM = "instrument_047";
        public const string TXT_CORTEX = "instrument_049";
        public const string TXB_CORTEX = "instrument_050";
        public const string TXC_CORTEX = "instrument_051";
        public const string TXM_CORTEX = "instrument_052";
        public const string TWINPOROBE = "instrument_054";
        public const string NAV_NANO = "instrument_055";
        public const string NANO_SERVICE = "instrument_056";
        public const string AXONE_4_MOBILE = "instrument_057";
        public const string CUFFIE_BLUETOOTH = "instrument_058";
        public const string NANO_DIAG = "instrument_059";
        public const string TXT_26_PIN = "instrument_060";
        public const string NAV_NANO_ECO = "instrument_061";
        public const string MULTIPEGASO_2 = "instrument_062";
        public const string RCA = "instrument_065";
        public const string TXB_S = "instrument_066";
        public const string TPS = "instrument_067";
        public const string TPS_KEY = "instrument_068";
        public const string TXB_E = "instrument_069";

        /// <summary>
        /// These are public mutable fields, so callers can add or remove entries after construction
        /// and change what the predicates report; keys are instrument codes and values are the
        /// positions assigned in the constructor.
        /// </summary>
        public Hashtable AutodiaHTable = new Hashtable();
        public Hashtable OscilloHTable = new Hashtable();
        public Hashtable SignalHTable = new Hashtable();
        public Hashtable MisureHTable = new Hashtable();
        public Hashtable ContagiriHTable = new Hashtable();
        public Hashtable GasHTable = new Hashtable();
        public Hashtable TNetHTable = new Hashtable();
        public Hashtable BattHTable = new Hashtable();
        public Hashtable TpmsHTable = new Hashtable();
        
        public IDprodotti()
        {
            int ID = Brandy.Instance().GetID();
            //AUTODIA
            AutodiaHTable.Add(AXONE_2000, 1);
            // Values run 1, 2, 3 in insertion order within each table; for example
            // NAVIGATOR_MOBILE is the second entry added, so its value is 2, and a new device
            // appended here would get 22.
            AutodiaHTable.Add(NAVIGATOR_MOBILE, 2);
            AutodiaHTable.Add(NAVIGATOR_WIRELESS, 3);
            AutodiaHTable.Add(NAVIGATOR_CLASSIC, 4);
            AutodiaHTable.Add(TRIBOX, 5);
            AutodiaHTable.Add(AXONE_3_MOBILE, 6);
            AutodiaHTable.Add(TXB, 7);
            AutodiaHTable.Add(TXT, 8);
            AutodiaHTable.Add(TXC, 9);
            AutodiaHTable.Add(TXM, 10);
            AutodiaHTable.Add(TXT_CORTEX, 11);
            AutodiaHTable.Add(TXB_CORTEX, 12);
            AutodiaHTable.Add(TXC_CORTEX, 13);
            AutodiaHTable.Add(TXM_CORTEX, 14);
            AutodiaHTable.Add(NAV_NANO, 15);
            AutodiaHTable.Add(NANO_SERVICE, 16);
            AutodiaHTable.Add(NANO_DIAG, 17);
            AutodiaHTable.Add(TXT_26_PIN, 18);
            AutodiaHTable.Add(NAV_NANO_ECO, 19);
            AutodiaHTable.Add(TXB_S, 20);
            AutodiaHTable.Add(TXB_E, 21);

            //OSCILLO
            OscilloHTable.Add(AXONE_2000, 1);
            // The same code may sit in several tables (AXONE_2000 is in five), but Hashtable.Add
            // throws ArgumentException on a duplicate key, so listing a code twice in one table
            // makes the constructor fail.
            OscilloHTable.Add(AXONE_3_MOBILE, 2);
            OscilloHTable.Add(TRIBOX, 3);
            OscilloHTable.Add(UNIPROBE, 4);
            OscilloHTable.Add(TWINPOROBE, 5);

            //SEGNALE
            SignalHTable.Add(TWINPOROBE, 1);
            // TWINPOROBE comes before UNIPROBE here, the reverse of OscilloHTable, so a value only
            // has meaning as a position within its own table.
            SignalHTable.Add(UNIPROBE, 2);
            
            //MISURE
            MisureHTable.Add(AXONE_2000, 1);
            MisureHTable.Add(AXONE_3_MOBILE, 2);
            MisureHTable.Add(TRIBOX, 3);
            MisureHTable.Add(UNIPROBE, 4);

            //CONTAGIRI
            ContagiriHTable.Add(RC3, 1);
            // Codes such as RC2 and RCA appear only in this group, so every predicate except
            // isCTGInstr returns false for them.
            ContagiriHTable.Add(RC2, 2);
            ContagiriHTable.Add(RCA, 3);
            
            //GAS
            GasHTable.Add(GASBOX, 1);
            GasHTable.Add(DSM, 2);

            //BATTERIA 
            BattHTable.Add(AXONE_2000, 1);
            BattHTable.Add(TRIBOX, 2);
            BattHTable.Add(AXONE_3_MOBILE, 3);
            BattHTable.Add(UNIPROBE, 4);

            //METTAGNETIC NET
            TNetHTable.Add(AXONE_2000, 1);
            TNetHTable.Add(TRIBOX, 2);
            TNetHTable.Add(AXONE_3_MOBILE, 3);
            TNetHTable.Add(UNIPROBE, 4);

            //TPMS
            TpmsHTable.Add(TPS, 1);
            // TPS and TPS_KEY are the only members; no other table lists either code.
            TpmsHTable.Add(TPS_KEY, 2);
        }

        /// <summary>
        /// Hashtable.Contains tests keys only, so the stored position plays no part; a null instrID
        /// throws ArgumentNullException rather than returning false.
        /// </summary>
        public bool isAutodiaInstr(string instrID)
        {
            return AutodiaHTable.Contains(instrID);
        }
        public bool isOscilloInstr(string instrID)
        {
            return OscilloHTable.Contains(instrID);
        }
        public bool isSignalInstr(string instrID)
        {
            return SignalHTable.Contains(instrID);
        }
        public bool isMeasureInstr(string instrID)
        {
            return MisureHTable.Contains(instrID);
        }
        public bool isCTGInstr(string instrID)
        {
            return ContagiriHTable.Contains(instrID);
        }
        public bool isSmokeInstr(string instrID)
        {
            return GasHTable.Contains(instrID);
        }
        public bool isBatteryProbeInstr(string instrID)
        {
            return BattHTable.Contains(instrID);
        }
        public bool isTNetInstr(string instrID)
        {
            return TNetHTable.Contains(instrID);
        }
        /// <summary>
        /// Unlike the table lookups, this uses plain string equality. It is case-sensitive, so
        /// "Instrument_058" does not match, and a null input returns false instead of throwing.
        /// </summary>
        public bool isCuffieInstrument(string instrID)
        {
            return (instrID == CUFFIE_BLUETOOTH);
        }

        /// <summary>
        /// Membership is tested by key, like the other groups, against the two entries added at the
        /// end of the constructor.
        /// </summary>
        public bool isTpmsInstrument(string instrID)
        {
            return TpmsHTable.Contains(instrID);
        }


        /*
         * ATTENZIONE !!!!!!!
         * Qualunque dispositivo venga aggiunto DEVE ESSERE AGGIUNTO IN CODA
         * ALLE HASH TABLE ADATTE!!   (in questa classe)
         */

        //Verifica se l'interfaccia generica scelta è di tipo bluetooth
        public bool isBT(String selectedItem)
        {
            // Each operand lowercases the input again with the current thread's UI culture, so
            // "INSTRUMENT_035" matches BLUETOOTH; a null selectedItem throws
            // NullReferenceException on the first call.
            if (selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == COLLEGAMENTO_BLUETOOTH ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == BLUETOOTH ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == KIT_BLUETOOTH ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == MODULO_BLUETOOTH)
                return true;
            // Any other code returns false, including the serial connection codes SERIALE and
            // COLLEGAMENTO_SERIALE.
            return false;
        }
        //Verifica se l'interfaccia generica scelta è di tipo USB
        public bool isUSB(String selectedItem)
        {
            // Only the two USB codes match after lowercasing; for example "Instrument_032" returns
            // true, while MODULO_BLUETOOTH returns false.
            if (selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == COLLEGAMENTO_USB ||
                selectedItem.ToLower(Thread.CurrentThread.CurrentUICulture) == MODULO_USB_SERIALE)
                return true;
            return false;
        }

    }
}
