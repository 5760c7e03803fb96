using System;
using System.Drawing;
using System.Windows.Forms;
using Gui.Wizard;

namespace PrineVio
{
    /// <summary>
    /// The window's controls: the wizard, its pages in the order Next walks them by default, and
    /// their handlers.
    /// </summary>
    public partial class WizardForm
    {
        private System.ComponentModel.IContainer components;
        public Gui.Wizard.Wizard wizard1;
        public WizardPage wpWelcome, wpCustomer, wpUSERPROD, wpSTART, wpCOM, wpEND, wpFine;
        public WizardPageLayouted wpAUTODIAGNOSIS_1, wpAUTODIAGNOSIS_2, wpAUTODIAGNOSIS_3, wpMISURE1, wpMISURE2, wpMISURE3, wpOscillo1, wpOscillo2, wpOscillo3, wpSignal1, wpSignal2, wpSignal3, wpGAS1, wpGAS2, wpGAS3, wpBATT1, wpBATT2, wpBATT3, wpTNET1, wpTNET2, wpTNET3, wpRC3_1, wpRC3_2, wpRC3_3, wpTpms1, wpTpms2, wpTpms3, wpCuffie;
        public Header header1, header2, header3, header4, header5, header6, header7, header8, header9, header10, header11, header12, header13, header14, header15, header16, header17, header18, header19, header20, header21, header22, header23, header24, header25, header26, header27, header28, header29, header30, headerRC3_1, headerRC3_2, headerRC3_3, headerSTART, headerEND;
        public InfoContainer infoContainerQuickMenu, infoContainer3;
        public Label lbl_titoloCustomerInfo, lbl_descrizioneCustomerInfo, lbl_titoloUserprod, lbl_decrizioneUserprod,
            lbl_titoloWpStart, lbl_descrizioneWpStart, lbl_titoloWpEnd, lbl_descrizioneWpEnd, lbl_titoloCom, lb_descrizioneCOM, lbl_descrizione,
            lbl_titoloAutodiagnosiS_1, lbl_descrizioneAutodiagnosiS_1, lbl_titoloAutodiagnosiS_2, lbl_descrizioneAutodiagnosiS_2, lbl_titoloAutodiagnosiS_3, lbl_descrizioneAutodiagnosiS_3, lbl_titoloMisure1, lbl_descrizioneMisure1, lbl_titoloMisure2, lbl_descrizioneMisure2, lbl_titoloMisure4, lbl_descrizioneMisure4, lbl_titoloOscilloS_1, lbl_descrizioneOscilloS_1, lbl_titoloOscilloS_2, lbl_descrizioneOscilloS_2, lbl_titoloOscilloS_4, lbl_descrizioneOscilloS_4, lbl_titoloSignal1, lbl_descrizioneSignal1, lbl_titoloSignal2, lbl_descrizioneSignal2, lbl_titoloSignal3, lbl_descrizioneSignal3, lbl_titoloGas1, lbl_descrizioneGas1, lbl_titoloGas2, lbl_descrizioneGas2, lbl_titoloGas3, lbl_descrizioneGas3, lbl_titoloBatt1, lbl_descrizioneBatt1, lbl_titoloBatt2, lbl_descrizioneBatt2, lbl_titoloBatt3, lbl_descrizioneBatt3, lbl_titoloTnet1, lbl_descrizioneTnet1, lbl_titoloTnet2, lbl_descrizioneTnet2, lbl_titoloTnet3, lbl_descrizioneTnet3, lbl_titoloRc3_1, lbl_descrizioneRc3_1, lbl_titoloRc3_2, lbl_descrizioneRc3_2, lbl_titoloRc3_3, lbl_descrizioneRc3_3, lbl_titoloTpmsS_1, lbl_sottotitoloTpmsS_1, lbl_titoloTpmsS_2, lbl_sottotitoloTpmsS_2, lbl_titoloTpmsS_3, lbl_sottotitoloTpmsS_3;
        public TransparentLabel tLabel_ragionesociale, tLabel_indirizzo, tLabel_Civico, tLabel_cap, tLabel_citta, tLabel_provincia, tLabel_stato, tLabel_telefono, tLabel_cellulare, tLabel_fax, tLabel_email, tLabel_operatore, tLabel_logo, tLabel_wpstart1, tLabel_wpstart2, tLabel_wpstart3, tLabel_wpstart4, tLabel_wpend1, tLabel_wpend2, tLabel_wpend3, tLabel_wpend4;
        public TextBox textBox1, textBox2, textBox3, textBox4, textBox5, textBox6, textBox8, textBox9, textBox10, textBox11;
        public ComboBox cbxStati, cbxOperatore, comboBoxCOM;
        public CheckBox cbxA, cbxG, cbxM, cbxOscilloscopio, cbxSignal, cbxAvviamentoRicarica, cbxT, cbxRC3, cbxTpms, checkBox4;
        public Button btn_attivaquickmenu, btn_configura, btn_cancellaConfigurazioni, buttonCercaCOM, btAddOperatore, bt_deleteOperatore,
            bt_sfoglia_logo, bt_preview, bt_resetLogo;
        public PictureBox pictureBoxPreview;
        public Panel panelPreview;
        public GroupBox gb_logo;
        public ImageList imageList2;
        public FlowLayoutPanel flp_productsVisible, flp_productsUnvisible;

        private T newPage<T>(string name, Header header) where T : WizardPage, new()
        {
            T page = new T();
            page.Name = name;
            header.Name = name + "_header";
            header.MouseDown += new MouseEventHandler(this.bt_move_MouseDown);
            page.Controls.Add(header);
            wizard1.Pages.Add(page);
            wizard1.Controls.Add(page);
            return page;
        }

        private static T add<T>(Control parent, T c, string name, int x, int y, int width, int height) where T : Control
        {
            c.Name = name;
            c.Location = new Point(x, y);
            c.Size = new Size(width, height);
            parent.Controls.Add(c);
            return c;
        }

        private static Label title(Control page, string name)
        {
            Label l = add(page, new Label(), name, 13, 68, 739, 28);
            l.Font = new Font("Verdana", 12F, FontStyle.Bold);
            return l;
        }

        private static Label description(Control page, string name)
        {
            Label l = add(page, new Label(), name, 13, 98, 739, 52);
            l.Font = new Font("Verdana", 9F);
            return l;
        }

        private Button button(Control parent, string name, int x, int y, int width, int height)
        {
            Button b = add(parent, new Button(), name, x, y, width, height);
            b.FlatStyle = FlatStyle.Flat;
            b.Font = new Font("Verdana", 9F, FontStyle.Bold);
            return b;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList2 = new ImageList(this.components);
            this.imageList2.ImageSize = new Size(32, 32);
            this.imageList2.ColorDepth = ColorDepth.Depth32Bit;
            this.wizard1 = new Gui.Wizard.Wizard();
            this.wizard1.Name = "wizard1";
            this.wizard1.Location = new Point(3, 3);
            this.SuspendLayout();
            this.header1 = new Header();
            this.header2 = new Header();
            this.header3 = new Header();
            this.header4 = new Header();
            this.header5 = new Header();
            this.header6 = new Header();
            this.header7 = new Header();
            this.header8 = new Header();
            this.header9 = new Header();
            this.header10 = new Header();
            this.header11 = new Header();
            this.header12 = new Header();
            this.header13 = new Header();
            this.header14 = new Header();
            this.header15 = new Header();
            this.header16 = new Header();
            this.header17 = new Header();
            this.header18 = new Header();
            this.header19 = new Header();
            this.header20 = new Header();
            this.header21 = new Header();
            this.header22 = new Header();
            this.header23 = new Header();
            this.header24 = new Header();
            this.header25 = new Header();
            this.header26 = new Header();
            this.header27 = new Header();
            this.header28 = new Header();
            this.header29 = new Header();
            this.header30 = new Header();
            this.headerRC3_1 = new Header();
            this.headerRC3_2 = new Header();
            this.headerRC3_3 = new Header();
            this.headerSTART = new Header();
            this.headerEND = new Header();

            // wpWelcome: the quick menu
            this.wpWelcome = newPage<WizardPage>("wpWelcome", header21);
            this.infoContainerQuickMenu = add(wpWelcome, new InfoContainer(), "infoContainerQuickMenu", 13, 72, 739, 345);
            this.btn_configura = button(infoContainerQuickMenu, "btn_configura", 20, 45, 230, 50);
            this.btn_attivaquickmenu = button(infoContainerQuickMenu, "btn_attivaquickmenu", 20, 105, 230, 50);
            this.btn_cancellaConfigurazioni = button(infoContainerQuickMenu, "btn_cancellaConfigurazioni", 20, 165, 230, 50);
            this.btn_cancellaConfigurazioni.Visible = false;
            foreach (Button b in new Button[] { btn_configura, btn_attivaquickmenu, btn_cancellaConfigurazioni })
            {
                b.TextImageRelation = TextImageRelation.ImageBeforeText;
                b.MouseEnter += new EventHandler(this.btn_Enter);
                b.MouseLeave += new EventHandler(this.btn_Leave);
            }
            this.btn_configura.Click += new EventHandler(this.btn_configura_Click);
            this.btn_attivaquickmenu.Click += new EventHandler(this.pbx_attivaquickmenu_Click);
            this.btn_cancellaConfigurazioni.Click += new EventHandler(this.pbx_CancellaConfigurazioni_Click);
            this.cbxA = add(infoContainerQuickMenu, new CheckBox(), "cbxA", 270, 45, 225, 50);
            this.cbxG = add(infoContainerQuickMenu, new CheckBox(), "cbxG", 270, 103, 225, 50);
            this.cbxM = add(infoContainerQuickMenu, new CheckBox(), "cbxM", 270, 161, 225, 50);
            this.cbxOscilloscopio = add(infoContainerQuickMenu, new CheckBox(), "cbxOscilloscopio", 270, 219, 225, 50);
            this.cbxSignal = add(infoContainerQuickMenu, new CheckBox(), "cbxSignal", 270, 277, 225, 50);
            this.cbxAvviamentoRicarica = add(infoContainerQuickMenu, new CheckBox(), "cbxAvviamentoRicarica", 505, 45, 225, 50);
            this.cbxT = add(infoContainerQuickMenu, new CheckBox(), "cbxT", 505, 103, 225, 50);
            this.cbxRC3 = add(infoContainerQuickMenu, new CheckBox(), "cbxRC3", 505, 161, 225, 50);
            this.cbxTpms = add(infoContainerQuickMenu, new CheckBox(), "cbxTpms", 505, 219, 225, 50);
            foreach (CheckBox c in new CheckBox[] { cbxA, cbxG, cbxM, cbxOscilloscopio, cbxSignal, cbxAvviamentoRicarica, cbxT, cbxRC3, cbxTpms })
            {
                c.Visible = false;
                c.TextImageRelation = TextImageRelation.ImageBeforeText;
                c.Font = new Font("Verdana", 9F, FontStyle.Bold);
                c.CheckedChanged += new EventHandler(this.cbxQuickMenu_CheckedChanged);
            }

            // wpCustomer: the company, its operators and its logo
            this.wpCustomer = newPage<WizardPage>("wpCustomer", header2);
            this.lbl_titoloCustomerInfo = title(wpCustomer, "lbl_titoloCustomerInfo");
            this.lbl_descrizioneCustomerInfo = description(wpCustomer, "lbl_descrizioneCustomerInfo");
            this.tLabel_ragionesociale = add(wpCustomer, new TransparentLabel(), "tLabel_ragionesociale", 13, 153, 135, 22);
            this.textBox1 = add(wpCustomer, new TextBox(), "textBox1", 150, 150, 215, 24);
            this.tLabel_indirizzo = add(wpCustomer, new TransparentLabel(), "tLabel_indirizzo", 13, 185, 135, 22);
            this.textBox2 = add(wpCustomer, new TextBox(), "textBox2", 150, 182, 215, 24);
            this.tLabel_Civico = add(wpCustomer, new TransparentLabel(), "tLabel_Civico", 13, 217, 135, 22);
            this.textBox3 = add(wpCustomer, new TextBox(), "textBox3", 150, 214, 215, 24);
            this.tLabel_cap = add(wpCustomer, new TransparentLabel(), "tLabel_cap", 13, 249, 135, 22);
            this.textBox4 = add(wpCustomer, new TextBox(), "textBox4", 150, 246, 215, 24);
            this.tLabel_citta = add(wpCustomer, new TransparentLabel(), "tLabel_citta", 13, 281, 135, 22);
            this.textBox5 = add(wpCustomer, new TextBox(), "textBox5", 150, 278, 215, 24);
            this.tLabel_provincia = add(wpCustomer, new TransparentLabel(), "tLabel_provincia", 13, 313, 135, 22);
            this.textBox6 = add(wpCustomer, new TextBox(), "textBox6", 150, 310, 215, 24);
            this.tLabel_stato = add(wpCustomer, new TransparentLabel(), "tLabel_stato", 13, 345, 135, 22);
            this.cbxStati = add(wpCustomer, new ComboBox(), "cbxStati", 150, 342, 215, 24);
            this.tLabel_telefono = add(wpCustomer, new TransparentLabel(), "tLabel_telefono", 380, 153, 130, 22);
            this.textBox8 = add(wpCustomer, new TextBox(), "textBox8", 512, 150, 240, 24);
            this.tLabel_cellulare = add(wpCustomer, new TransparentLabel(), "tLabel_cellulare", 380, 185, 130, 22);
            this.textBox9 = add(wpCustomer, new TextBox(), "textBox9", 512, 182, 240, 24);
            this.tLabel_fax = add(wpCustomer, new TransparentLabel(), "tLabel_fax", 380, 217, 130, 22);
            this.textBox10 = add(wpCustomer, new TextBox(), "textBox10", 512, 214, 240, 24);
            this.tLabel_email = add(wpCustomer, new TransparentLabel(), "tLabel_email", 380, 249, 130, 22);
            this.textBox11 = add(wpCustomer, new TextBox(), "textBox11", 512, 246, 240, 24);
            this.tLabel_operatore = add(wpCustomer, new TransparentLabel(), "tLabel_operatore", 380, 281, 130, 22);
            this.cbxOperatore = add(wpCustomer, new ComboBox(), "cbxOperatore", 512, 278, 240, 24);
            this.cbxStati.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (ComboBox c in new ComboBox[] { cbxStati, cbxOperatore })
            {
                c.DrawMode = DrawMode.OwnerDrawFixed;
                c.DrawItem += new DrawItemEventHandler(this.cbx_DrawItem);
                c.DropDown += new EventHandler(this.cbx_DropDown);
            }
            foreach (Control c in new Control[] { textBox1, textBox2, textBox3, textBox4, textBox5, textBox6, textBox8, textBox9, textBox10, textBox11, cbxStati, cbxOperatore })
            {
                c.Enter += new EventHandler(this.textBox_Enter);
                c.Leave += new EventHandler(this.textBox_Leave);
            }
            this.textBox11.Leave += new EventHandler(this.textBox11_Leave);
            this.btAddOperatore = button(wpCustomer, "btAddOperatore", 512, 314, 117, 28);
            this.btAddOperatore.Text = "+";
            this.btAddOperatore.Click += new EventHandler(this.btAddOperatore_Click);
            this.bt_deleteOperatore = button(wpCustomer, "bt_deleteOperatore", 635, 314, 117, 28);
            this.bt_deleteOperatore.Text = "-";
            this.bt_deleteOperatore.Click += new EventHandler(this.btDeleteOperatore_Click);
            this.gb_logo = add(wpCustomer, new GroupBox(), "gb_logo", 13, 370, 739, 52);
            this.tLabel_logo = add(gb_logo, new TransparentLabel(), "tLabel_logo", 8, 20, 180, 22);
            this.bt_sfoglia_logo = button(gb_logo, "bt_sfoglia_logo", 200, 14, 150, 32);
            this.bt_sfoglia_logo.Text = "...";
            this.bt_sfoglia_logo.Click += new EventHandler(this.bt_sfogliaLogo_Click);
            this.bt_preview = button(gb_logo, "bt_preview", 380, 14, 150, 32);
            this.bt_preview.MouseHover += new EventHandler(this.bt_preview_MouseHover);
            this.bt_preview.MouseLeave += new EventHandler(this.bt_preview_MouseLeave);
            this.bt_resetLogo = button(gb_logo, "bt_resetLogo", 560, 14, 150, 32);
            this.bt_resetLogo.Click += new EventHandler(this.bt_resetLogo_Click);
            this.panelPreview = add(wpCustomer, new Panel(), "panelPreview", 13, 147, 739, 225);
            this.panelPreview.Visible = false;
            this.pictureBoxPreview = add(panelPreview, new PictureBox(), "pictureBoxPreview", 320, 60, 100, 100);
            this.wpCustomer.Enter += new EventHandler(this.wpCustomer_Enter);
            this.wpCustomer.Leave += new EventHandler(this.wpCustomer_Leave);
            this.wpCustomer.CloseFromBack += new PageEventHandler(this.wpCustomer_CloseFromBack);
            this.wpCustomer.CloseFromNext += new PageEventHandler(this.wpCustomer_CloseFromNext);
            this.wpCustomer.ShowFromBack += new EventHandler(this.wpCustomer_ShowFromBack);
            this.wpCustomer.ShowFromNext += new EventHandler(this.wpCustomer_ShowFromNext);

            // wpUSERPROD: the customer's instruments
            this.wpUSERPROD = newPage<WizardPage>("wpUSERPROD", header4);
            this.lbl_titoloUserprod = title(wpUSERPROD, "lbl_titoloUserprod");
            this.lbl_decrizioneUserprod = description(wpUSERPROD, "lbl_decrizioneUserprod");
            this.flp_productsVisible = add(wpUSERPROD, new FlowLayoutPanel(), "flp_productsVisible", 13, 152, 739, 270);
            this.flp_productsUnvisible = add(wpUSERPROD, new FlowLayoutPanel(), "flp_productsUnvisible", 13, 152, 739, 270);
            this.flp_productsVisible.AutoScroll = this.flp_productsUnvisible.AutoScroll = true;
            this.flp_productsUnvisible.Visible = false;
            this.wpUSERPROD.CloseFromBack += new PageEventHandler(this.wpUSERPROD_CloseFromBack);
            this.wpUSERPROD.CloseFromNext += new PageEventHandler(this.wpUSERPROD_CloseFromNext);

            // wpSTART: a module begins
            this.wpSTART = newPage<WizardPage>("wpSTART", headerSTART);
            this.lbl_titoloWpStart = title(wpSTART, "lbl_titoloWpStart");
            this.lbl_descrizioneWpStart = description(wpSTART, "lbl_descrizioneWpStart");
            this.tLabel_wpstart1 = add(wpSTART, new TransparentLabel(), "tLabel_wpstart1", 13, 194, 739, 40);
            this.tLabel_wpstart2 = add(wpSTART, new TransparentLabel(), "tLabel_wpstart2", 13, 238, 739, 40);
            this.tLabel_wpstart3 = add(wpSTART, new TransparentLabel(), "tLabel_wpstart3", 13, 282, 739, 40);
            this.tLabel_wpstart4 = add(wpSTART, new TransparentLabel(), "tLabel_wpstart4", 13, 326, 739, 40);

            // the module pages: 1 the instrument, 2 its connection type, 3 its port
            this.wpAUTODIAGNOSIS_1 = newPage<WizardPageLayouted>("wpAUTODIAGNOSIS_1", header5);
            this.lbl_titoloAutodiagnosiS_1 = title(wpAUTODIAGNOSIS_1, "lbl_titoloAutodiagnosiS_1");
            this.lbl_descrizioneAutodiagnosiS_1 = description(wpAUTODIAGNOSIS_1, "lbl_descrizioneAutodiagnosiS_1");
            this.wpAUTODIAGNOSIS_2 = newPage<WizardPageLayouted>("wpAUTODIAGNOSIS_2", header6);
            this.lbl_titoloAutodiagnosiS_2 = title(wpAUTODIAGNOSIS_2, "lbl_titoloAutodiagnosiS_2");
            this.lbl_descrizioneAutodiagnosiS_2 = description(wpAUTODIAGNOSIS_2, "lbl_descrizioneAutodiagnosiS_2");
            this.wpAUTODIAGNOSIS_3 = newPage<WizardPageLayouted>("wpAUTODIAGNOSIS_3", header7);
            this.lbl_titoloAutodiagnosiS_3 = title(wpAUTODIAGNOSIS_3, "lbl_titoloAutodiagnosiS_3");
            this.lbl_descrizioneAutodiagnosiS_3 = description(wpAUTODIAGNOSIS_3, "lbl_descrizioneAutodiagnosiS_3");
            this.wpMISURE1 = newPage<WizardPageLayouted>("wpMISURE1", header8);
            this.lbl_titoloMisure1 = title(wpMISURE1, "lbl_titoloMisure1");
            this.lbl_descrizioneMisure1 = description(wpMISURE1, "lbl_descrizioneMisure1");
            this.wpMISURE2 = newPage<WizardPageLayouted>("wpMISURE2", header9);
            this.lbl_titoloMisure2 = title(wpMISURE2, "lbl_titoloMisure2");
            this.lbl_descrizioneMisure2 = description(wpMISURE2, "lbl_descrizioneMisure2");
            this.wpMISURE3 = newPage<WizardPageLayouted>("wpMISURE3", header10);
            this.lbl_titoloMisure4 = title(wpMISURE3, "lbl_titoloMisure4");
            this.lbl_descrizioneMisure4 = description(wpMISURE3, "lbl_descrizioneMisure4");
            this.wpOscillo1 = newPage<WizardPageLayouted>("wpOscillo1", header25);
            this.lbl_titoloOscilloS_1 = title(wpOscillo1, "lbl_titoloOscilloS_1");
            this.lbl_descrizioneOscilloS_1 = description(wpOscillo1, "lbl_descrizioneOscilloS_1");
            this.wpOscillo2 = newPage<WizardPageLayouted>("wpOscillo2", header24);
            this.lbl_titoloOscilloS_2 = title(wpOscillo2, "lbl_titoloOscilloS_2");
            this.lbl_descrizioneOscilloS_2 = description(wpOscillo2, "lbl_descrizioneOscilloS_2");
            this.wpOscillo3 = newPage<WizardPageLayouted>("wpOscillo3", header26);
            this.lbl_titoloOscilloS_4 = title(wpOscillo3, "lbl_titoloOscilloS_4");
            this.lbl_descrizioneOscilloS_4 = description(wpOscillo3, "lbl_descrizioneOscilloS_4");
            this.wpSignal1 = newPage<WizardPageLayouted>("wpSignal1", header18);
            this.lbl_titoloSignal1 = title(wpSignal1, "lbl_titoloSignal1");
            this.lbl_descrizioneSignal1 = description(wpSignal1, "lbl_descrizioneSignal1");
            this.wpSignal2 = newPage<WizardPageLayouted>("wpSignal2", header23);
            this.lbl_titoloSignal2 = title(wpSignal2, "lbl_titoloSignal2");
            this.lbl_descrizioneSignal2 = description(wpSignal2, "lbl_descrizioneSignal2");
            this.wpSignal3 = newPage<WizardPageLayouted>("wpSignal3", header27);
            this.lbl_titoloSignal3 = title(wpSignal3, "lbl_titoloSignal3");
            this.lbl_descrizioneSignal3 = description(wpSignal3, "lbl_descrizioneSignal3");
            this.wpGAS1 = newPage<WizardPageLayouted>("wpGAS1", header11);
            this.lbl_titoloGas1 = title(wpGAS1, "lbl_titoloGas1");
            this.lbl_descrizioneGas1 = description(wpGAS1, "lbl_descrizioneGas1");
            this.wpGAS2 = newPage<WizardPageLayouted>("wpGAS2", header12);
            this.lbl_titoloGas2 = title(wpGAS2, "lbl_titoloGas2");
            this.lbl_descrizioneGas2 = description(wpGAS2, "lbl_descrizioneGas2");
            this.wpGAS3 = newPage<WizardPageLayouted>("wpGAS3", header13);
            this.lbl_titoloGas3 = title(wpGAS3, "lbl_titoloGas3");
            this.lbl_descrizioneGas3 = description(wpGAS3, "lbl_descrizioneGas3");
            this.wpBATT1 = newPage<WizardPageLayouted>("wpBATT1", header14);
            this.lbl_titoloBatt1 = title(wpBATT1, "lbl_titoloBatt1");
            this.lbl_descrizioneBatt1 = description(wpBATT1, "lbl_descrizioneBatt1");
            this.wpBATT2 = newPage<WizardPageLayouted>("wpBATT2", header15);
            this.lbl_titoloBatt2 = title(wpBATT2, "lbl_titoloBatt2");
            this.lbl_descrizioneBatt2 = description(wpBATT2, "lbl_descrizioneBatt2");
            this.wpBATT3 = newPage<WizardPageLayouted>("wpBATT3", header3);
            this.lbl_titoloBatt3 = title(wpBATT3, "lbl_titoloBatt3");
            this.lbl_descrizioneBatt3 = description(wpBATT3, "lbl_descrizioneBatt3");
            this.wpTNET1 = newPage<WizardPageLayouted>("wpTNET1", header1);
            this.lbl_titoloTnet1 = title(wpTNET1, "lbl_titoloTnet1");
            this.lbl_descrizioneTnet1 = description(wpTNET1, "lbl_descrizioneTnet1");
            this.wpTNET2 = newPage<WizardPageLayouted>("wpTNET2", header16);
            this.lbl_titoloTnet2 = title(wpTNET2, "lbl_titoloTnet2");
            this.lbl_descrizioneTnet2 = description(wpTNET2, "lbl_descrizioneTnet2");
            this.wpTNET3 = newPage<WizardPageLayouted>("wpTNET3", header20);
            this.lbl_titoloTnet3 = title(wpTNET3, "lbl_titoloTnet3");
            this.lbl_descrizioneTnet3 = description(wpTNET3, "lbl_descrizioneTnet3");
            this.wpRC3_1 = newPage<WizardPageLayouted>("wpRC3_1", headerRC3_1);
            this.lbl_titoloRc3_1 = title(wpRC3_1, "lbl_titoloRc3_1");
            this.lbl_descrizioneRc3_1 = description(wpRC3_1, "lbl_descrizioneRc3_1");
            this.wpRC3_2 = newPage<WizardPageLayouted>("wpRC3_2", headerRC3_2);
            this.lbl_titoloRc3_2 = title(wpRC3_2, "lbl_titoloRc3_2");
            this.lbl_descrizioneRc3_2 = description(wpRC3_2, "lbl_descrizioneRc3_2");
            this.wpRC3_3 = newPage<WizardPageLayouted>("wpRC3_3", headerRC3_3);
            this.lbl_titoloRc3_3 = title(wpRC3_3, "lbl_titoloRc3_3");
            this.lbl_descrizioneRc3_3 = description(wpRC3_3, "lbl_descrizioneRc3_3");
            this.wpTpms1 = newPage<WizardPageLayouted>("wpTpms1", header28);
            this.lbl_titoloTpmsS_1 = title(wpTpms1, "lbl_titoloTpmsS_1");
            this.lbl_sottotitoloTpmsS_1 = description(wpTpms1, "lbl_sottotitoloTpmsS_1");
            this.wpTpms2 = newPage<WizardPageLayouted>("wpTpms2", header29);
            this.lbl_titoloTpmsS_2 = title(wpTpms2, "lbl_titoloTpmsS_2");
            this.lbl_sottotitoloTpmsS_2 = description(wpTpms2, "lbl_sottotitoloTpmsS_2");
            this.wpTpms3 = newPage<WizardPageLayouted>("wpTpms3", header30);
            this.lbl_titoloTpmsS_3 = title(wpTpms3, "lbl_titoloTpmsS_3");
            this.lbl_sottotitoloTpmsS_3 = description(wpTpms3, "lbl_sottotitoloTpmsS_3");

            // wpCOM: the port of a cable-connected instrument
            this.wpCOM = newPage<WizardPage>("wpCOM", header17);
            this.lbl_titoloCom = title(wpCOM, "lbl_titoloCom");
            this.lb_descrizioneCOM = description(wpCOM, "lb_descrizioneCOM");
            this.comboBoxCOM = add(wpCOM, new ComboBox(), "comboBoxCOM", 150, 200, 300, 26);
            this.comboBoxCOM.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBoxCOM.DrawItem += new DrawItemEventHandler(this.comboBoxCOM_DrawItem);
            this.buttonCercaCOM = button(wpCOM, "buttonCercaCOM", 470, 196, 180, 32);
            this.buttonCercaCOM.Click += new EventHandler(this.buttonCercaCOM_Click);

            // wpCuffie: the Bluetooth headset
            this.wpCuffie = newPage<WizardPageLayouted>("wpCuffie", header19);
            this.wpCuffie.CloseFromNext += new PageEventHandler(this.wpCuffie_CloseFromNext);
            this.wpCuffie.CloseFromBack += new PageEventHandler(this.wpCuffie_CloseFromBack);

            // wpEND: a module is done
            this.wpEND = newPage<WizardPage>("wpEND", headerEND);
            this.lbl_titoloWpEnd = title(wpEND, "lbl_titoloWpEnd");
            this.lbl_descrizioneWpEnd = description(wpEND, "lbl_descrizioneWpEnd");
            this.tLabel_wpend1 = add(wpEND, new TransparentLabel(), "tLabel_wpend1", 13, 194, 739, 40);
            this.tLabel_wpend2 = add(wpEND, new TransparentLabel(), "tLabel_wpend2", 13, 238, 739, 40);
            this.tLabel_wpend3 = add(wpEND, new TransparentLabel(), "tLabel_wpend3", 13, 282, 739, 40);
            this.tLabel_wpend4 = add(wpEND, new TransparentLabel(), "tLabel_wpend4", 13, 326, 739, 40);

            // wpFine: the end, with the report
            this.wpFine = newPage<WizardPage>("wpFine", header22);
            this.infoContainer3 = add(wpFine, new InfoContainer(), "infoContainer3", 13, 72, 739, 345);
            this.lbl_descrizione = add(infoContainer3, new Label(), "lbl_descrizione", 20, 50, 700, 90);
            this.lbl_descrizione.Font = new Font("Verdana", 9F);
            this.checkBox4 = add(infoContainer3, new CheckBox(), "checkBox4", 20, 160, 700, 30);
            this.wpFine.CloseFromNext += new PageEventHandler(this.wpFine_CloseFromNext);
            this.wpFine.CloseFromBack += new PageEventHandler(this.wpFine_CloseFromBack);

            foreach (WizardPage p in wizard1.Pages)
                p.Visible = false;

            // WizardForm
            this.ClientSize = new Size(770, 476);
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            this.Load += new EventHandler(this.WizardForm_Load);
            this.Paint += new PaintEventHandler(this.WizardForm_Paint);
            this.Closed += new EventHandler(this.WizardForm_Closed);
            this.Activated += new EventHandler(this.WizardForm_Activated);
            this.ResumeLayout(false);
            initModules();
        }
    }
}
