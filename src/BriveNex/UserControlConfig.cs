/*
 * Shows a settings panel that reads settings from XmlConfig into its controls and writes them
 * back, and edits a list of taxpayer entries, each holding a company name, a CUIT, a represented
 * CUIT, a certificate file and its password. LoadConfig fills the controls and then the list,
 * which comes from AfipCommunication.GetCuitInfoList. The five text boxes above the list mirror
 * the selected row, and their TextChanged handlers either check a new entry for the + button or
 * write the edits back into that row. Rows removed with the - button, or whose CUIT is edited, are
 * kept in the hidden delete_list_cuit. SaveConfig writes the settings and then passes each valid
 * row to UpdateCuitInfo and each CUIT left only in the delete list to DeleteCUITInfo. The shared
 * state is _list_cuit_browse_seleted_index, cuit_select and two re-entry flags, which stop
 * code-driven text changes from being written back into the list.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace BriveNex
{
    public class UserControlConfig : UserControl
    {
        public CheckBox config_log_printer_communication;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label2;
        private Label label4;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label8;
        private Button btn_browse_csr;
        private Label label3;
        private TableLayoutPanel tableLayoutPanel4;
        private Button button1;
        private Label label9;
        private Label label6;
        private Label label10;
        private Button btn_show_password;
        public ComboBox config_download_confirmation;
        private TableLayoutPanel tableLayoutPanel5;
        private Panel panel1;
        private Panel panel2;
        public CheckBox config_download_custom_periods;
        private Label label1;
        private Button button2;
        public ComboBox security_combo_box;
        private Label user_label;
        private Label password_label;
        private Label url_label;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel3;
        public ComboBox config_retry_afip_combo_box;
        public CheckBox proxy_check_box;
        public TextBox url_text_box;
        public TextBox user_text_box;
        public TextBox password_text_box;
        private Button btn_show_proxy_password;
        public ComboBox config_webserver_afip_combo_box;

        /// <summary>
        /// InitializeComponent must run first, because InitializeOtherComponent reads the combo
        /// boxes and proxy_config toggles the proxy controls it creates.
        /// </summary>
        public UserControlConfig()
        {
            InitializeComponent();
            InitializeOtherComponent();
        }

        /// <summary>
        /// Stores the form that port_help_info reactivates after closing its message box. It is
        /// null until this is called, and then that step is skipped.
        /// </summary>
        public void SetWindowParent(WinFormMain parent)
        {
            _ParentForm = parent;
        }


        private WinFormMain _ParentForm = null;

        /// <summary>
        /// Returns false if XmlConfig fails to load or any stored value fails to convert. Controls
        /// updated before the failing value keep their new state, and the CUIT list is then not
        /// reloaded. Returns true once the list has been rebuilt.
        /// </summary>
        public bool LoadConfig()
        {
            // Load parameters
            XmlConfig cfg = null;
            try
            {
                cfg = new XmlConfig();
                if (cfg == null)
                    return false;
                cfg.Load();
            }
            catch
            {
                cfg = null;
                return false;
            }

            // Update panel controls
            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other text
                // throws FormatException, which the catch below turns into a false result.
                config_download_custom_periods.Checked = Convert.ToBoolean(cfg._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS);
                config_log_printer_communication.Checked = Convert.ToBoolean(cfg._SETTING_XML_LOG_PRINTER_COMMUNICATION);

                bool production_webserver = Convert.ToBoolean(cfg._SETTING_XML_AFIP_WEBSERVER_PRODUCTION);

                // false maps to index 0 ("Testing") and true maps to index 1 ("Producción"),
                // matching the item order set in InitializeComponent.
                if(!production_webserver)
                    config_webserver_afip_combo_box.SelectedIndex = 0;
                else
                    config_webserver_afip_combo_box.SelectedIndex = 1;

                // The stored number is used directly as an item index. The list has two items, so
                // a value such as "2" throws ArgumentOutOfRangeException and the load returns
                // false.
                config_download_confirmation.SelectedIndex = Convert.ToInt32(cfg._SETTING_XML_CONFIRM_REPORT);

                // This is set before the proxy text boxes are filled. Unchecking runs
                // proxy_config, which clears those boxes, so that change cannot wipe the values
                // loaded next.
                proxy_check_box.Checked = Convert.ToBoolean(cfg._SETTING_XML_PROXY_ACTIVATE);

                user_text_box.Text = cfg._SETTING_XML_PROXY_USER;
                password_text_box.Text = cfg._SETTING_XML_PROXY_PASSWORD ;
                url_text_box.Text = cfg._SETTING_XML_PROXY_URL;

                // Both combo boxes have five items, so 0 to 4 are accepted. A retry value of "2",
                // for example, selects "Reintentos conexión AFIP: 3".
                security_combo_box.SelectedIndex = Convert.ToInt32(cfg._SETTING_XML_SECURITY_INDEX);
                config_retry_afip_combo_box.SelectedIndex = Convert.ToInt32(cfg._SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX);


                // The folder paths are only held here so that SaveConfig can write them back.
                // Nothing else in the class changes them.
                config_AfipCommunication = cfg._SETTING_XML_FOLDER_AFIP_COMMUNICATION;
                config_ReportsDownloaded = cfg._SETTING_XML_FOLDER_REPORTS_DOWNLOADED;
                config_ReportsDownloadedCTD = cfg._SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD;
                config_ReportsDownloadedTMP = cfg._SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP;

                config_ReportsSubmit = cfg._SETTING_XML_FOLDER_REPORTS_PUBLISHED;


                // Treat this first as blank to trigger the evento text_change and we establish only a cuit in base name (bind key)
                config_company.Text = "";
                config_cuit.Text = "";
                config_cuit_afip.Text = "";
                config_csr.Text = "";
                config_csr_password.Text = "";
                
                // This becomes the base folder that _get_full_path and _get_simple_path use for
                // certificate names given without a folder.
                _path_folder_afip = cfg._SETTING_XML_FOLDER_AFIP_COMMUNICATION;

            }
            catch
            {
                cfg = null;
                return false;
            }
            

            // Runs outside the try blocks, and its result is ignored.
            _load_list_cuits(cfg);

            // Both list buttons start hidden. The + button appears only after a valid new entry is
            // typed, and the - button only after a row is selected.
            button1.Hide();
            button2.Hide();

            cfg = null;

            return true;
        }

        /// <summary>
        /// Loads the current XML first, so keys this panel does not edit keep their stored values.
        /// It then overwrites the edited keys and saves. Returns false if loading or saving throws,
        /// and in that case the CUIT list is not written.
        /// </summary>
        public bool SaveConfig()
        {
            // Load parameters
            XmlConfig cfg = null;
            try
            {
                cfg = new XmlConfig();
                if (cfg == null)
                    return false;
                cfg.Load();
            }
            catch
            {
                cfg = null;
                return false;
            }

            // Update xml setttings
            try
            {

                // bool.ToString gives "True" or "False", and lowering it gives "true" or "false",
                // which LoadConfig's Convert.ToBoolean reads back.
                cfg._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = config_download_custom_periods.Checked.ToString().ToLower();
                cfg._SETTING_XML_LOG_PRINTER_COMMUNICATION = config_log_printer_communication.Checked.ToString().ToLower();
                // One checkbox drives both logging settings: the AFIP log flag always copies the
                // printer log flag.
                cfg._SETTING_XML_LOG_AFIP_COMMUNICATION = cfg._SETTING_XML_LOG_PRINTER_COMMUNICATION;

                int int_combo_box_config_webserver_afip = config_webserver_afip_combo_box.SelectedIndex;

                // With no item selected (index -1), neither branch runs, so the production flag
                // keeps the value just loaded.
                if(int_combo_box_config_webserver_afip == 1)
                    cfg._SETTING_XML_AFIP_WEBSERVER_PRODUCTION = "true";
                else if(int_combo_box_config_webserver_afip == 0)
                    cfg._SETTING_XML_AFIP_WEBSERVER_PRODUCTION = "false";


                

                // Indexes are stored as decimal text, so 1 becomes "1" and no selection becomes
                // "-1". LoadConfig accepts -1 as an empty selection.
                cfg._SETTING_XML_CONFIRM_REPORT = config_download_confirmation.SelectedIndex.ToString().ToLower();

                cfg._SETTING_XML_PROXY_ACTIVATE = proxy_check_box.Checked.ToString().ToLower();

                cfg._SETTING_XML_PROXY_USER = user_text_box.Text;
                cfg._SETTING_XML_PROXY_PASSWORD = password_text_box.Text;
                cfg._SETTING_XML_PROXY_URL = url_text_box.Text;

                cfg._SETTING_XML_SECURITY_INDEX = security_combo_box.SelectedIndex.ToString().ToLower();              
                cfg._SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX = config_retry_afip_combo_box.SelectedIndex.ToString().ToLower();


                // update afip communication folders:
                cfg._SETTING_XML_FOLDER_AFIP_COMMUNICATION = config_AfipCommunication;
                cfg._SETTING_XML_FOLDER_REPORTS_DOWNLOADED = config_ReportsDownloaded;
                cfg._SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = config_ReportsDownloadedCTD;
                cfg._SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = config_ReportsDownloadedTMP;

                cfg._SETTING_XML_FOLDER_REPORTS_PUBLISHED = config_ReportsSubmit;



                // Save in disk file.
                cfg.Save();
            }
            catch
            {
                cfg = null;
                return false;
            }

            // Update cuit list
            _save_list_cuits(cfg);

            // Success
            cfg = null;

            return true;
        }

        /// <summary>
        /// Base folder for certificate names that have no folder part. LoadConfig sets it.
        /// </summary>
        public string _path_folder_afip = "";
        public ListView config_list_cuit;
        /// <summary>
        /// Index of the list row whose values the text boxes currently edit. A value of -1 means
        /// the boxes hold a new entry that has not been added yet.
        /// </summary>
        private int _list_cuit_browse_seleted_index = -1;        // item select to browse info
        /// <summary>
        /// Set while code fills or clears the text boxes. While it is set, _list_cuit_update_info
        /// and _list_cuit_update_browse_select return at once, so programmatic text changes are
        /// never written into the list.
        /// </summary>
        private bool _list_cuit_update_info_muttex = false;

        // Info in list delete by user
        public ListView delete_list_cuit;

        /// <summary>
        /// ListView.Clear removes columns and items alike, so both lists restart empty. Only four
        /// columns are added, but each row has six subitems: subitem 4 holds the certificate
        /// password and subitem 5 its masked form, and neither is shown as a column.
        /// </summary>
        private bool _load_list_cuits(XmlConfig cfg)
        {
            config_list_cuit.Columns.Clear();
            config_list_cuit.Items.Clear();
            config_list_cuit.Clear();                        // clear view of file list
            delete_list_cuit.Columns.Clear();
            delete_list_cuit.Items.Clear();
            delete_list_cuit.Clear();                        // clear view of file list

            // Record de header titles and set column width
            config_list_cuit.View = System.Windows.Forms.View.Details;
            config_list_cuit.GridLines = true;
            config_list_cuit.FullRowSelect = true;

            config_list_cuit.Columns.Add("Razón social", 170 );
            config_list_cuit.Columns.Add("CUIT empresa", 100 );
            config_list_cuit.Columns.Add("CUIT representado", 100 );
            config_list_cuit.Columns.Add("Certificado", 595 );

            AfipCommunication afip_comm = new AfipCommunication(
                  cfg._SETTING_XML_AFIP_WEBSERVER_PRODUCTION,
                  cfg._SETTING_XML_FOLDER_AFIP_COMMUNICATION,
                  cfg._SETTING_XML_CUSTOMER_TRA_unique_id,
                  cfg._SETTING_XML_CUSTOMER_TRA_signer_file_name,
                  cfg._SETTING_XML_CUSTOMER_CUIT,
                  cfg._SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD,
                  cfg._SETTING_XML_PROXY_ACTIVATE,
                  cfg._SETTING_XML_PROXY_USER,
                  cfg._SETTING_XML_PROXY_PASSWORD,
                  cfg._SETTING_XML_PROXY_URL,
                  cfg._SETTING_XML_SECURITY_INDEX);

            List<AfipCommunication.CuitInfo> cuit_list = afip_comm.GetCuitInfoList();
            // A null list means nothing is stored yet. That counts as success, and the view is
            // left with headers only.
            if (cuit_list == null)
                return true;          // first state
            for (int c = 0; c < cuit_list.Count; c++)
            {
                // The delete list was cleared above, so the delete-list lookup inside the append
                // finds nothing at load time.
                _list_cuit_append_info(cuit_list[c].company, cuit_list[c].cuit, cuit_list[c].cuit_afip, cuit_list[c].signer_file_name, cuit_list[c].signer_file_password, false);
            }
            // Loaded rows start unselected, so the next edit in the boxes is treated as a new
            // entry.
            _list_cuit_browse_seleted_index = -1;
            return true;
        }

        /// <summary>
        /// Sends every row with an 11-character CUIT to UpdateCuitInfo with its certificate path
        /// expanded to a full path. It then sends each delete-list CUIT that no row still holds to
        /// DeleteCUITInfo.
        /// </summary>
        private void _save_list_cuits(XmlConfig cfg)
        {
            AfipCommunication afip_comm = new AfipCommunication(
                  cfg._SETTING_XML_AFIP_WEBSERVER_PRODUCTION,
                  cfg._SETTING_XML_FOLDER_AFIP_COMMUNICATION,
                  cfg._SETTING_XML_CUSTOMER_TRA_unique_id,
                  cfg._SETTING_XML_CUSTOMER_TRA_signer_file_name,
                  cfg._SETTING_XML_CUSTOMER_CUIT,
                  cfg._SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD,
                  cfg._SETTING_XML_PROXY_ACTIVATE,
                  cfg._SETTING_XML_PROXY_USER,
                  cfg._SETTING_XML_PROXY_PASSWORD,
                  cfg._SETTING_XML_PROXY_URL,
                  cfg._SETTING_XML_SECURITY_INDEX);

            AfipCommunication.CuitInfo cuit_info;

            for (int c = 0; c < config_list_cuit.Items.Count; c++)
            {
                // Rows with an empty CUIT, or one of any length other than 11 (for example the 10
                // characters "2012345678"), are neither saved nor deleted.
                if (config_list_cuit.Items[c].SubItems[1].Text == "")
                    continue;
                if (config_list_cuit.Items[c].SubItems[1].Text.Length != 11)
                    continue;

                cuit_info = new AfipCommunication.CuitInfo();
                cuit_info.company = config_list_cuit.Items[c].SubItems[0].Text;
                cuit_info.cuit = config_list_cuit.Items[c].SubItems[1].Text;
                    cuit_info.cuit_afip = config_list_cuit.Items[c].SubItems[2].Text;
                    // A bare name such as "a.pfx" is stored as Path.Combine(_path_folder_afip,
                    // "a.pfx"). A name that already has a folder is kept as written.
                    cuit_info.signer_file_name = _get_full_path(config_list_cuit.Items[c].SubItems[3].Text);
                    cuit_info.signer_file_password = config_list_cuit.Items[c].SubItems[4].Text;

                // Built from the AFIP folder, the CUIT and the certificate's file name only. For
                // example, folder "afip", CUIT "20123456789" and certificate "C:\certs\a.pfx" give
                // "afip\20123456789\a.pfx".
                string originalFilePath = Path.Combine(
                    cfg._SETTING_XML_FOLDER_AFIP_COMMUNICATION,
                    config_list_cuit.Items[c].SubItems[1].Text,
                    Path.GetFileName(config_list_cuit.Items[c].SubItems[3].Text));
                

                afip_comm.UpdateCuitInfo(cuit_info, originalFilePath);
            }

            for (int d = 0; d < delete_list_cuit.Items.Count; d++)
            {
                // A CUIT that a row holds again (typed back, or added again) was just updated and stays.
                bool kept = false;
                for (int c = 0; c < config_list_cuit.Items.Count; c++)
                    kept = kept || config_list_cuit.Items[c].SubItems[1].Text == delete_list_cuit.Items[d].SubItems[1].Text;
                if (kept)
                    continue;
                // A CUIT listed several times in the delete list is passed here once for each
                // entry.
                afip_comm.DeleteCUITInfo(delete_list_cuit.Items[d].SubItems[1].Text);
            }

            _list_cuit_browse_seleted_index = -1;

            afip_comm = null;
        }

        /// <summary>
        /// Set while a selection-change event is being handled, so events raised meanwhile are
        /// ignored. It also stops _list_cuit_update_info from marking the CUIT as a duplicate while
        /// a selected row is loaded.
        /// </summary>
        private bool _ItemSelectionChange_muttex = false;
        /// <summary>
        /// True when the typed CUIT belongs to another row. It keeps the + button hidden and the
        /// CUIT label red.
        /// </summary>
        private bool _cuit_in_config_list_cuit = false;

        /// <summary>
        /// Adds one row with six subitems. Subitem 5 shows "******" only when the password has
        /// non-blank text. The select flag only changes the row's colours.
        /// </summary>
        private void _list_cuit_append_info(string company, string cuit, string cuit_afip, string csr, string csr_password, bool select)
        {
            string[] row = null;

            row = new string[6];
            row[0] = company;
            row[1] = cuit;
            row[2] = cuit_afip;
            row[3] = csr;
            row[4] = csr_password;
            row[5] = (csr_password.Trim() == "") ? "" : "******";

            ListViewItem lvi = new ListViewItem(row);
            lvi.BackColor = SystemColors.Window;
            lvi.ForeColor = SystemColors.WindowText;
            if (select)
            {
                lvi.BackColor = SystemColors.ActiveCaption;
                lvi.ForeColor = SystemColors.ActiveCaptionText;
            }

            // Re-adding a CUIT takes its first entry off the delete list, so saving will update
            // that CUIT instead of deleting it.
            for (int c = 0; c < delete_list_cuit.Items.Count; c++)
            {
                if (delete_list_cuit.Items[c].SubItems[1].Text == cuit)
                {
                    delete_list_cuit.Items.RemoveAt(c);                     // remove from front of the list
                    break;
                }
            }

            config_list_cuit.Items.Add(lvi);
            config_list_cuit.Refresh();
        }

        /// <summary>
        /// Only the cuit argument decides the outcome. The first row whose CUIT equals it is moved,
        /// as the same ListViewItem, into the delete list. With no match, nothing changes apart
        /// from the refresh.
        /// </summary>
        private void _list_cuit_remove_info(string company, string cuit, string cuit_afip, string csr, string csr_password, bool select)
        {
            string[] row = null;

            row = new string[6];
            row[0] = company;
            row[1] = cuit;
            row[2] = cuit_afip;
            row[3] = csr;
            row[4] = csr_password;
            row[5] = (csr_password.Trim() == "") ? "" : "******";

            ListViewItem lvi = new ListViewItem(row);
            lvi.BackColor = SystemColors.Window;
            lvi.ForeColor = SystemColors.WindowText;
            if (select)
            {
                lvi.BackColor = SystemColors.ActiveCaption;
                lvi.ForeColor = SystemColors.ActiveCaptionText;
            }

            // Remove from active list
            for (int c = 0; c < config_list_cuit.Items.Count; c++)
            {
                if (config_list_cuit.Items[c].SubItems[1].Text == cuit)
                {
                    lvi = config_list_cuit.Items[c];                                // I save before to remove
                    config_list_cuit.Items.RemoveAt(c);                             // remove from front of the list
                    delete_list_cuit.Items.Add(lvi);                                // and record in delete list

                    break;
                }
            }

            config_list_cuit.Refresh();
        }

        public TextBox config_company;
        public TextBox config_cuit;
        public TextBox config_cuit_afip;
        public TextBox config_csr;
        public TextBox config_csr_password;

        /// <summary>
        /// Values of the row last loaded into the boxes. Its cuit is set to null when no row is
        /// selected, or once an edited CUIT has put the old row into the delete list.
        /// </summary>
        private AfipCommunication.CuitInfo cuit_select;

        /// <summary>
        /// The five-row grid of label, text box and button pairs that edits one list entry.
        /// </summary>
        public TableLayoutPanel config_table_one_cuit;

        /// <summary>
        /// These folder paths are carried from LoadConfig to SaveConfig without being edited.
        /// </summary>
        private string config_AfipCommunication = "";
        private string config_ReportsDownloaded = "";
        private string config_ReportsDownloadedCTD = "";
        private string config_ReportsDownloadedTMP = "";
        private string config_ReportsSubmit = "";

        /// <summary>
        /// Track whether each password box currently shows plain text. Each click on its button
        /// flips the flag.
        /// </summary>
        private bool _btn_show_password_active = false;
        private bool _btn_show_proxy_password_active = false;

        /// <summary>
        /// Builds the control tree. The order of the combo box items fixes the indexes that
        /// LoadConfig and SaveConfig store. Both CUIT boxes get MaxLength 11, so a Length of 11
        /// means the box is full. The certificate password and proxy password boxes start masked
        /// with '*'.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlConfig));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.config_table_one_cuit = new TableLayoutPanel();
            this.label10 = new Label();
            this.config_csr_password = new TextBox();
            this.label8 = new Label();
            this.config_csr = new TextBox();
            this.btn_browse_csr = new Button();
            this.label3 = new Label();
            this.config_cuit_afip = new TextBox();
            this.config_cuit = new TextBox();
            this.label6 = new Label();
            this.label9 = new Label();
            this.config_company = new TextBox();
            this.btn_show_password = new Button();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.config_log_printer_communication = new CheckBox();
            this.config_download_custom_periods = new CheckBox();
            this.label1 = new Label();
            this.proxy_check_box = new CheckBox();
            this.config_download_confirmation = new ComboBox();
            this.url_text_box = new TextBox();
            this.security_combo_box = new ComboBox();
            this.url_label = new Label();
            this.user_label = new Label();
            this.user_text_box = new TextBox();
            this.password_label = new Label();
            this.password_text_box = new TextBox();
            this.btn_show_proxy_password = new Button();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.config_list_cuit = new ListView();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.button2 = new Button();
            this.button1 = new Button();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.label4 = new Label();
            this.config_webserver_afip_combo_box = new ComboBox();
            this.config_retry_afip_combo_box = new ComboBox();
            this.delete_list_cuit = new ListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.config_table_one_cuit.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.config_table_one_cuit, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 6F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 54F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 6F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 14F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 149F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(800, 600);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // config_table_one_cuit
            // 
            this.config_table_one_cuit.ColumnCount = 4;
            this.config_table_one_cuit.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 203F));
            this.config_table_one_cuit.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.config_table_one_cuit.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 42F));
            this.config_table_one_cuit.ColumnStyles.Add(new ColumnStyle());
            this.config_table_one_cuit.Controls.Add(this.label10, 0, 4);
            this.config_table_one_cuit.Controls.Add(this.config_csr_password, 1, 4);
            this.config_table_one_cuit.Controls.Add(this.label8, 0, 3);
            this.config_table_one_cuit.Controls.Add(this.config_csr, 1, 3);
            this.config_table_one_cuit.Controls.Add(this.btn_browse_csr, 2, 3);
            this.config_table_one_cuit.Controls.Add(this.label3, 0, 2);
            this.config_table_one_cuit.Controls.Add(this.config_cuit_afip, 1, 2);
            this.config_table_one_cuit.Controls.Add(this.config_cuit, 1, 1);
            this.config_table_one_cuit.Controls.Add(this.label6, 0, 1);
            this.config_table_one_cuit.Controls.Add(this.label9, 0, 0);
            this.config_table_one_cuit.Controls.Add(this.config_company, 1, 0);
            this.config_table_one_cuit.Controls.Add(this.btn_show_password, 2, 4);
            this.config_table_one_cuit.Dock = DockStyle.Fill;
            this.config_table_one_cuit.Location = new Point(3, 211);
            this.config_table_one_cuit.Name = "config_table_one_cuit";
            this.config_table_one_cuit.RowCount = 5;
            this.config_table_one_cuit.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.config_table_one_cuit.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.config_table_one_cuit.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.config_table_one_cuit.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.config_table_one_cuit.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.config_table_one_cuit.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.config_table_one_cuit.Size = new Size(794, 143);
            this.config_table_one_cuit.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = SystemColors.Control;
            this.label10.Dock = DockStyle.Fill;
            this.label10.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(8, 124);
            this.label10.Margin = new Padding(8);
            this.label10.Name = "label10";
            this.label10.Size = new Size(187, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Clave certificado:";
            // 
            // config_csr_password
            // 
            this.config_csr_password.BorderStyle = BorderStyle.None;
            this.config_csr_password.Dock = DockStyle.Fill;
            this.config_csr_password.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_csr_password.Location = new Point(208, 121);
            this.config_csr_password.Margin = new Padding(5);
            this.config_csr_password.Name = "config_csr_password";
            this.config_csr_password.PasswordChar = '*';
            this.config_csr_password.Size = new Size(539, 12);
            this.config_csr_password.TabIndex = 24;
            this.config_csr_password.TextChanged += new EventHandler(this.config_csr_password_TextChanged_1);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = SystemColors.Control;
            this.label8.Dock = DockStyle.Fill;
            this.label8.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = Color.Red;
            this.label8.Location = new Point(8, 95);
            this.label8.Margin = new Padding(8);
            this.label8.Name = "label8";
            this.label8.Size = new Size(187, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "(*) Certificado:";
            // 
            // config_csr
            // 
            this.config_csr.BorderStyle = BorderStyle.None;
            this.config_csr.Dock = DockStyle.Fill;
            this.config_csr.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_csr.Location = new Point(208, 92);
            this.config_csr.Margin = new Padding(5);
            this.config_csr.Name = "config_csr";
            this.config_csr.Size = new Size(539, 12);
            this.config_csr.TabIndex = 22;
            this.config_csr.TextChanged += new EventHandler(this.config_csr_TextChanged);
            // 
            // btn_browse_csr
            // 
            this.btn_browse_csr.FlatStyle = FlatStyle.Flat;
            this.btn_browse_csr.Location = new Point(755, 90);
            this.btn_browse_csr.Name = "btn_browse_csr";
            this.btn_browse_csr.Size = new Size(35, 22);
            this.btn_browse_csr.TabIndex = 23;
            this.btn_browse_csr.Text = "...";
            this.btn_browse_csr.UseVisualStyleBackColor = true;
            this.btn_browse_csr.Click += new EventHandler(this.btn_browse_csr_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = SystemColors.Control;
            this.label3.Dock = DockStyle.Fill;
            this.label3.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.Red;
            this.label3.Location = new Point(8, 66);
            this.label3.Margin = new Padding(8);
            this.label3.Name = "label3";
            this.label3.Size = new Size(187, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "(*) C.U.I.T representado:";
            // 
            // config_cuit_afip
            // 
            this.config_cuit_afip.BorderStyle = BorderStyle.None;
            this.config_cuit_afip.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_cuit_afip.Location = new Point(208, 63);
            this.config_cuit_afip.Margin = new Padding(5);
            this.config_cuit_afip.MaxLength = 11;
            this.config_cuit_afip.Name = "config_cuit_afip";
            this.config_cuit_afip.Size = new Size(160, 12);
            this.config_cuit_afip.TabIndex = 19;
            this.config_cuit_afip.TextChanged += new EventHandler(this.config_cuit_afip_TextChanged);
            // 
            // config_cuit
            // 
            this.config_cuit.BorderStyle = BorderStyle.None;
            this.config_cuit.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_cuit.Location = new Point(208, 34);
            this.config_cuit.Margin = new Padding(5);
            this.config_cuit.MaxLength = 11;
            this.config_cuit.Name = "config_cuit";
            this.config_cuit.Size = new Size(160, 12);
            this.config_cuit.TabIndex = 18;
            this.config_cuit.TextChanged += new EventHandler(this.config_cuit_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = SystemColors.Control;
            this.label6.Dock = DockStyle.Fill;
            this.label6.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = Color.Red;
            this.label6.Location = new Point(8, 37);
            this.label6.Margin = new Padding(8);
            this.label6.Name = "label6";
            this.label6.Size = new Size(187, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "(*) C.U.I.T:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = SystemColors.Control;
            this.label9.Dock = DockStyle.Fill;
            this.label9.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = Color.Red;
            this.label9.Location = new Point(8, 8);
            this.label9.Margin = new Padding(8);
            this.label9.Name = "label9";
            this.label9.Size = new Size(187, 13);
            this.label9.TabIndex = 11;
            this.label9.Text = "(*) Razón Social:";
            // 
            // config_company
            // 
            this.config_company.BorderStyle = BorderStyle.None;
            this.config_company.Dock = DockStyle.Fill;
            this.config_company.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_company.Location = new Point(208, 5);
            this.config_company.Margin = new Padding(5);
            this.config_company.Name = "config_company";
            this.config_company.Size = new Size(539, 12);
            this.config_company.TabIndex = 17;
            this.config_company.TextChanged += new EventHandler(this.config_company_TextChanged);
            // 
            // btn_show_password
            // 
            this.btn_show_password.FlatStyle = FlatStyle.Flat;
            this.btn_show_password.Image = ((Image)(resources.GetObject("btn_show_password.Image")));
            this.btn_show_password.Location = new Point(755, 119);
            this.btn_show_password.Name = "btn_show_password";
            this.btn_show_password.Size = new Size(35, 20);
            this.btn_show_password.TabIndex = 25;
            this.btn_show_password.UseVisualStyleBackColor = true;
            this.btn_show_password.Click += new EventHandler(this.btn_show_password_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 29.3725F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26.30173F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20.42724F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23.89853F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel2.Controls.Add(this.config_log_printer_communication, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.config_download_custom_periods, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.proxy_check_box, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.config_download_confirmation, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.url_text_box, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.security_combo_box, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.url_label, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.user_label, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.user_text_box, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.password_label, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this.password_text_box, 3, 3);
            this.tableLayoutPanel2.Controls.Add(this.btn_show_proxy_password, 4, 3);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 11);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 17F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 37F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
            this.tableLayoutPanel2.Size = new Size(794, 114);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // config_log_printer_communication
            // 
            this.config_log_printer_communication.AutoSize = true;
            this.config_log_printer_communication.Dock = DockStyle.Fill;
            this.config_log_printer_communication.Font = new Font("Lucida Console", 8.25F);
            this.config_log_printer_communication.Location = new Point(5, 57);
            this.config_log_printer_communication.Margin = new Padding(5);
            this.config_log_printer_communication.Name = "config_log_printer_communication";
            this.config_log_printer_communication.Size = new Size(210, 27);
            this.config_log_printer_communication.TabIndex = 10;
            this.config_log_printer_communication.Text = "Log de comunicación";
            this.config_log_printer_communication.UseVisualStyleBackColor = true;
            // 
            // config_download_custom_periods
            // 
            this.config_download_custom_periods.AutoSize = true;
            this.config_download_custom_periods.Dock = DockStyle.Fill;
            this.config_download_custom_periods.Font = new Font("Lucida Console", 8.25F);
            this.config_download_custom_periods.Location = new Point(5, 22);
            this.config_download_custom_periods.Margin = new Padding(5);
            this.config_download_custom_periods.Name = "config_download_custom_periods";
            this.config_download_custom_periods.Size = new Size(210, 25);
            this.config_download_custom_periods.TabIndex = 7;
            this.config_download_custom_periods.Text = "Descargar períodos personalizados.";
            this.config_download_custom_periods.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Lucida Console", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(3, 0);
            this.label1.Margin = new Padding(3, 0, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(68, 11);
            this.label1.TabIndex = 9;
            this.label1.Text = "Impresora";
            // 
            // proxy_check_box
            // 
            this.proxy_check_box.AutoSize = true;
            this.proxy_check_box.Dock = DockStyle.Fill;
            this.proxy_check_box.Font = new Font("Lucida Console", 8.25F);
            this.proxy_check_box.Location = new Point(5, 94);
            this.proxy_check_box.Margin = new Padding(5);
            this.proxy_check_box.Name = "proxy_check_box";
            this.proxy_check_box.Size = new Size(210, 15);
            this.proxy_check_box.TabIndex = 11;
            this.proxy_check_box.Text = "Activar proxy";
            this.proxy_check_box.UseVisualStyleBackColor = true;
            this.proxy_check_box.CheckedChanged += new EventHandler(this.proxy_check_box_CheckedChanged);
            // 
            // config_download_confirmation
            // 
            this.config_download_confirmation.Dock = DockStyle.Fill;
            this.config_download_confirmation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.config_download_confirmation.FlatStyle = FlatStyle.Flat;
            this.config_download_confirmation.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_download_confirmation.FormattingEnabled = true;
            this.config_download_confirmation.Items.AddRange(new object[] {
                "Confirmar reporte:  (desactivado)",
                "Confirmar reporte:  al Descargar."});
            this.config_download_confirmation.Location = new Point(225, 22);
            this.config_download_confirmation.Margin = new Padding(5);
            this.config_download_confirmation.Name = "config_download_confirmation";
            this.config_download_confirmation.Size = new Size(186, 19);
            this.config_download_confirmation.TabIndex = 8;
            // 
            // url_text_box
            // 
            this.url_text_box.BorderStyle = BorderStyle.None;
            this.url_text_box.Dock = DockStyle.Fill;
            this.url_text_box.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.url_text_box.Location = new Point(228, 95);
            this.url_text_box.Margin = new Padding(8, 6, 8, 8);
            this.url_text_box.Name = "url_text_box";
            this.url_text_box.Size = new Size(180, 12);
            this.url_text_box.TabIndex = 12;
            // 
            // security_combo_box
            // 
            this.security_combo_box.Dock = DockStyle.Fill;
            this.security_combo_box.DropDownStyle = ComboBoxStyle.DropDownList;
            this.security_combo_box.FlatStyle = FlatStyle.Flat;
            this.security_combo_box.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.security_combo_box.FormattingEnabled = true;
            this.security_combo_box.Items.AddRange(new object[] {
                "Seguridad: (Por defecto)",
                "Seguridad: TLS 1.0",
                "Seguridad: TLS 1.1",
                "Seguridad: TLS 1.2",
                "Seguridad: TLS 1.3"});
            this.security_combo_box.Location = new Point(421, 22);
            this.security_combo_box.Margin = new Padding(5);
            this.security_combo_box.Name = "security_combo_box";
            this.security_combo_box.Size = new Size(143, 19);
            this.security_combo_box.TabIndex = 9;
            // 
            // url_label
            // 
            this.url_label.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.url_label.AutoSize = true;
            this.url_label.Font = new Font("Lucida Console", 8.25F);
            this.url_label.Location = new Point(225, 73);
            this.url_label.Margin = new Padding(5, 12, 5, 5);
            this.url_label.Name = "url_label";
            this.url_label.Size = new Size(26, 11);
            this.url_label.TabIndex = 19;
            this.url_label.Text = "Url";
            // 
            // user_label
            // 
            this.user_label.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.user_label.AutoSize = true;
            this.user_label.Font = new Font("Lucida Console", 8.25F);
            this.user_label.Location = new Point(421, 73);
            this.user_label.Margin = new Padding(5, 12, 5, 5);
            this.user_label.Name = "user_label";
            this.user_label.Size = new Size(54, 11);
            this.user_label.TabIndex = 15;
            this.user_label.Text = "Usuario";
            // 
            // user_text_box
            // 
            this.user_text_box.BorderStyle = BorderStyle.None;
            this.user_text_box.Dock = DockStyle.Fill;
            this.user_text_box.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.user_text_box.Location = new Point(424, 95);
            this.user_text_box.Margin = new Padding(8, 6, 8, 8);
            this.user_text_box.Name = "user_text_box";
            this.user_text_box.Size = new Size(137, 12);
            this.user_text_box.TabIndex = 13;
            // 
            // password_label
            // 
            this.password_label.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.password_label.AutoSize = true;
            this.password_label.Font = new Font("Lucida Console", 8.25F);
            this.password_label.Location = new Point(574, 73);
            this.password_label.Margin = new Padding(5, 12, 5, 5);
            this.password_label.Name = "password_label";
            this.password_label.Size = new Size(75, 11);
            this.password_label.TabIndex = 17;
            this.password_label.Text = "Contraseña";
            // 
            // password_text_box
            // 
            this.password_text_box.BorderStyle = BorderStyle.None;
            this.password_text_box.Dock = DockStyle.Fill;
            this.password_text_box.Font = new Font("Lucida Console", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.password_text_box.Location = new Point(577, 95);
            this.password_text_box.Margin = new Padding(8, 6, 8, 8);
            this.password_text_box.Name = "password_text_box";
            this.password_text_box.PasswordChar = '*';
            this.password_text_box.Size = new Size(162, 12);
            this.password_text_box.TabIndex = 14;
            // 
            // btn_show_proxy_password
            // 
            this.btn_show_proxy_password.FlatStyle = FlatStyle.Flat;
            this.btn_show_proxy_password.Image = ((Image)(resources.GetObject("btn_show_proxy_password.Image")));
            this.btn_show_proxy_password.Location = new Point(750, 92);
            this.btn_show_proxy_password.Name = "btn_show_proxy_password";
            this.btn_show_proxy_password.Size = new Size(35, 19);
            this.btn_show_proxy_password.TabIndex = 15;
            this.btn_show_proxy_password.UseVisualStyleBackColor = true;
            this.btn_show_proxy_password.Click += new EventHandler(this.btn_show_proxy_password_Click);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 44F));
            this.tableLayoutPanel4.Controls.Add(this.config_list_cuit, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel6, 1, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(3, 360);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 237F));
            this.tableLayoutPanel4.Size = new Size(794, 237);
            this.tableLayoutPanel4.TabIndex = 3;
            // 
            // config_list_cuit
            // 
            this.config_list_cuit.BorderStyle = BorderStyle.None;
            this.config_list_cuit.Dock = DockStyle.Fill;
            this.config_list_cuit.Font = new Font("Lucida Console", 9F);
            this.config_list_cuit.HideSelection = false;
            this.config_list_cuit.Location = new Point(3, 3);
            this.config_list_cuit.MultiSelect = false;
            this.config_list_cuit.Name = "config_list_cuit";
            this.config_list_cuit.Size = new Size(744, 231);
            this.config_list_cuit.TabIndex = 27;
            this.config_list_cuit.UseCompatibleStateImageBehavior = false;
            this.config_list_cuit.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.config_list_cuit_ItemSelectionChanged);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 1;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel6.Controls.Add(this.button2, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Location = new Point(753, 3);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 3;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 132F));
            this.tableLayoutPanel6.Size = new Size(38, 231);
            this.tableLayoutPanel6.TabIndex = 22;
            // 
            // button2
            // 
            this.button2.Dock = DockStyle.Fill;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Location = new Point(3, 32);
            this.button2.Name = "button2";
            this.button2.Size = new Size(32, 23);
            this.button2.TabIndex = 28;
            this.button2.Text = "-";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Fill;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(3, 3);
            this.button1.Name = "button1";
            this.button1.Size = new Size(32, 23);
            this.button1.TabIndex = 26;
            this.button1.Text = "+";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 206F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(0, 194);
            this.tableLayoutPanel5.Margin = new Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 17F));
            this.tableLayoutPanel5.Size = new Size(800, 14);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Lucida Console", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(3, 0);
            this.label2.Margin = new Padding(3, 0, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new Size(96, 11);
            this.label2.TabIndex = 1;
            this.label2.Text = "Contribuyente";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(64, 64, 64);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 131);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(794, 1);
            this.panel1.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(64, 64, 64);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(3, 191);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(794, 1);
            this.panel2.TabIndex = 9;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.config_webserver_afip_combo_box, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.config_retry_afip_combo_box, 1, 1);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 137);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 17F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new Size(794, 48);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Lucida Console", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(3, 0);
            this.label4.Margin = new Padding(3, 0, 3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new Size(33, 11);
            this.label4.TabIndex = 1;
            this.label4.Text = "AFIP";
            // 
            // config_webserver_afip_combo_box
            // 
            this.config_webserver_afip_combo_box.Dock = DockStyle.Fill;
            this.config_webserver_afip_combo_box.DropDownStyle = ComboBoxStyle.DropDownList;
            this.config_webserver_afip_combo_box.FlatStyle = FlatStyle.Flat;
            this.config_webserver_afip_combo_box.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_webserver_afip_combo_box.Items.AddRange(new object[] {
                "Servicio de AFIP: Testing",
                "Servicio de AFIP: Producción"});
            this.config_webserver_afip_combo_box.Location = new Point(5, 22);
            this.config_webserver_afip_combo_box.Margin = new Padding(5);
            this.config_webserver_afip_combo_box.Name = "config_webserver_afip_combo_box";
            this.config_webserver_afip_combo_box.Size = new Size(190, 19);
            this.config_webserver_afip_combo_box.TabIndex = 15;
            // 
            // config_retry_afip_combo_box
            // 
            this.config_retry_afip_combo_box.Dock = DockStyle.Fill;
            this.config_retry_afip_combo_box.DropDownStyle = ComboBoxStyle.DropDownList;
            this.config_retry_afip_combo_box.FlatStyle = FlatStyle.Flat;
            this.config_retry_afip_combo_box.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.config_retry_afip_combo_box.FormattingEnabled = true;
            this.config_retry_afip_combo_box.Items.AddRange(new object[] {
                "Reintentos conexión AFIP: 1",
                "Reintentos conexión AFIP: 2",
                "Reintentos conexión AFIP: 3",
                "Reintentos conexión AFIP: 4",
                "Reintentos conexión AFIP: 5"});
            this.config_retry_afip_combo_box.Location = new Point(205, 22);
            this.config_retry_afip_combo_box.Margin = new Padding(5);
            this.config_retry_afip_combo_box.Name = "config_retry_afip_combo_box";
            this.config_retry_afip_combo_box.Size = new Size(190, 19);
            this.config_retry_afip_combo_box.TabIndex = 16;
            // 
            // delete_list_cuit
            // 
            this.delete_list_cuit.HideSelection = false;
            this.delete_list_cuit.Location = new Point(0, 0);
            this.delete_list_cuit.Name = "delete_list_cuit";
            this.delete_list_cuit.Size = new Size(121, 97);
            this.delete_list_cuit.TabIndex = 0;
            this.delete_list_cuit.UseCompatibleStateImageBehavior = false;
            // 
            // UserControlConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlConfig";
            this.Size = new Size(800, 600);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.config_table_one_cuit.ResumeLayout(false);
            this.config_table_one_cuit.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// On a DropDownList combo box, setting Text to an item's exact text selects that item. The
        /// defaults are therefore security index 0, retries index 0 and production index 1, until
        /// LoadConfig overwrites them. proxy_config then hides the proxy fields, because the
        /// checkbox starts unchecked.
        /// </summary>
        private void InitializeOtherComponent()
        {
            // Default values when nothing is selected
            if (security_combo_box.Text == "")
                security_combo_box.Text = "Seguridad: (Por defecto)";

            if (config_retry_afip_combo_box.Text == "")
                config_retry_afip_combo_box.Text = "Reintentos conexión AFIP: 1";

            if (config_webserver_afip_combo_box.Text == "")
                config_webserver_afip_combo_box.Text = "Servicio de AFIP: Producción";

            proxy_config();
        }


        /// <summary>
        /// Returns the chosen path, or "" when the dialog is cancelled. The using block disposes
        /// the dialog either way.
        /// </summary>
        private string _search_file(string title, string extension_filter, string current_file_name)
        {
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Filter = extension_filter;
                fd.Title  = title;
                fd.FileName = current_file_name;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    return fd.FileName;
                }
            }
            return "";
        }


        /// <summary>
        /// The dialog opens at the certificate's expanded path. The chosen file is stored
        /// shortened, so a file directly inside the AFIP folder is kept as its bare name. A
        /// cancelled dialog leaves the box unchanged.
        /// </summary>
        private void btn_browse_csr_Click(object sender, EventArgs e)
        {
            string path = _get_full_path(config_csr.Text);
            string value = _search_file("C.R.T.", "pfx|*.pfx|Todos|*.*", path);

            if (value.Trim() == "")
                return;

            config_csr.Text = _get_simple_path(value);
        }

        /// <summary>
        /// First switches every separator to the form used by the running OS. A path whose folder
        /// part is empty or "." is then joined to _path_folder_afip. On Windows, for example,
        /// "./a.pfx" becomes ".\a.pfx", whose folder is ".", so the result is
        /// Path.Combine(_path_folder_afip, "a.pfx").
        /// </summary>
        private string _get_full_path(string f)
        {

            // Custom for only linux:
            if (Tools.Runtime_OS_is_linux() == true) {
                // On Linux a Windows-style "certs\a.pfx" becomes "certs/a.pfx" before it is split.
                f = f.Replace("\\", "/");
                f = f.Replace("//", "/");
            } else {
                f = f.Replace("/", "\\");
                f = f.Replace("\\\\", "\\");
            }



            string folder_path;
            try
            {
                // If GetDirectoryName throws, the folder part becomes "", so the input is treated
                // as a bare name in the AFIP folder.
                folder_path = Path.GetDirectoryName(f);
            }
            catch
            {
                folder_path = "";
            }

            string filename;
            try
            {
                filename = Path.GetFileName(f);
            }
            catch
            {
                filename = "";
            }

            // if it has no path, join with the default one
            folder_path = (folder_path ?? f).Trim();
            // A path with no folder part, or ".", is resolved against _path_folder_afip. A path
            // with a folder, or a root (which has no folder above it), is returned unchanged.
            if (folder_path.Trim() == "" || folder_path == ".") {
                return Path.Combine(_path_folder_afip, filename);
            } else {
                return f;
            }
        }

        /// <summary>
        /// The reverse of _get_full_path. A file whose folder text equals _path_folder_afip exactly
        /// (an ordinal, case-sensitive match) is reduced to its file name. With a folder of
        /// "C:\afip", "C:\afip\a.pfx" gives "a.pfx", while "C:\other\a.pfx" is returned unchanged.
        /// </summary>
        private string _get_simple_path(string f)
        {
            // Custom to only linux:
            if (Tools.Runtime_OS_is_linux() == true) {
                f = f.Replace("\\", "/");
                f = f.Replace("//", "/");
            } else {
                f = f.Replace("/", "\\");
                f = f.Replace("\\\\", "\\");
            }


            string folder_path;
            try
            {
                folder_path = Path.GetDirectoryName(f);
            }
            catch
            {
                folder_path = "";
            }

            string filename;
            try
            {
                filename = Path.GetFileName(f);
            }
            catch
            {
                filename = "";
            }

            // if IS IN default path
            folder_path = folder_path.Trim();
            // A name that has no folder is already relative to the AFIP folder, so it is kept as
            // it is.
            if (folder_path.Trim() == "" || folder_path == "." )
            {
                return f;
            }
            else if (folder_path == _path_folder_afip)
            {
                return filename;
            }

            return f;       // if it is NOT in the default path
        }


        /// <summary>
        /// Checks whether any row, including the selected one, already has the typed CUIT. This
        /// check happens before ConfigChangeInfo can write the new CUIT into the selected row.
        /// </summary>
        private void config_cuit_TextChanged(object sender, EventArgs e)
        {
            // Trigger update info

            // Search if this new cuit is in config list cuit and the button + is visible
            bool search_cuit = false;
            for (int i = 0; i < config_list_cuit.Items.Count; i++)
            {
                if (config_list_cuit.Items[i].SubItems[1].Text == config_cuit.Text)
                {
                    search_cuit = true;             // found cuit in list
                    break;
                }
                search_cuit = false;
            }
            // When a row is selected and no other row has the CUIT, this writes the new text into
            // that row, so the lookup above had to run first.
            ConfigChangeInfo();

            // If the cuit is different from the cuit we selected in the list is because we modify and we move the element to the deleted list
            if (cuit_select.cuit != null && cuit_select.cuit != config_cuit.Text && config_cuit.Text.Length == 11 && !search_cuit)
            {
                // Reached when the selected row's CUIT has been changed to another complete
                // 11-digit value that no row holds. For example, editing "20111111111" into
                // "20111111112" queues the old values for deletion. Clearing the box never reaches
                // this, because "" is not 11 characters long.
                string[] row = null;

                row = new string[6];
                row[0] = cuit_select.company;
                row[1] = cuit_select.cuit;
                row[2] = cuit_select.cuit_afip;
                row[3] = cuit_select.signer_file_name;
                row[4] = cuit_select.signer_file_password;
                row[5] = (cuit_select.signer_file_password.Trim() == "") ? "" : "******";

                ListViewItem lvi = new ListViewItem(row);
                delete_list_cuit.Items.Add(lvi);

                // Clearing cuit makes this happen only once per selection, however many more edits
                // follow.
                cuit_select.cuit = null;
            }

            // Change color:
            if (config_cuit.Text != "" && !_cuit_in_config_list_cuit && config_cuit.Text.Length == 11)
            {
                label6.Text = "C.U.I.T:";
                label6.ForeColor = SystemColors.ControlText;
                config_cuit.ForeColor = Color.Black;
            }
            else
            {
                label6.Text = "(*) C.U.I.T:";
                label6.ForeColor = Color.Red;
                config_cuit.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// The represented CUIT counts as complete only at exactly 11 characters, which is also the
        /// box's MaxLength.
        /// </summary>
        private void config_cuit_afip_TextChanged(object sender, EventArgs e)
        {
            // Trigger update info
            ConfigChangeInfo();

            // Fix color text
            if (config_cuit_afip.Text != "" && config_cuit_afip.Text.Length == 11)
            {
                label3.Text = "C.U.I.T representado:";
                label3.ForeColor = SystemColors.ControlText;
                config_cuit_afip.ForeColor = Color.Black;
            }
            else
            {
                label3.Text = "(*) C.U.I.T representado:";
                label3.ForeColor = Color.Red;
                config_cuit_afip.ForeColor = Color.Red;
            }

        }

        /// <summary>
        /// Checks the file on disk after each keystroke. A bare name is looked up inside the AFIP
        /// folder.
        /// </summary>
        private void config_csr_TextChanged(object sender, EventArgs e)
        {
            // Trigger update info
            ConfigChangeInfo();

            // Change color:
            if (config_csr.Text != "" && File.Exists(_get_full_path(config_csr.Text)))
            {
                label8.Text = "Certificado:";
                label8.ForeColor = SystemColors.ControlText;
                config_csr.ForeColor = Color.Black;
            }
            else
            {
                label8.Text = "(*) Certificado:";
                label8.ForeColor = Color.Red;
                config_csr.ForeColor = Color.Red;
            }

        }

        private void config_csr_password_TextChanged_1(object sender, EventArgs e)
        {
            // Trigger update info
            ConfigChangeInfo();
        }

        private void config_company_TextChanged(object sender, EventArgs e)
        {
            // Trigger update info
            ConfigChangeInfo();

            // Change color:
            if (config_company.Text != "")
            {
                label9.Text = "Razón Social:";
                label9.ForeColor = SystemColors.ControlText;
            }
            else
            {
                label9.Text = "(*) Razón Social:";
                label9.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// The + button adds the entry from the boxes as a new row.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ConfigAppendInfo();
        }

        /// <summary>
        /// The - button removes the row whose CUIT is in the CUIT box.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            ConfigRemoveInfo();
        }

        /// <summary>
        /// A change of selection raises this event for the item that lost selection and again for
        /// the one that gained it. The flag ignores any event raised while one is being handled.
        /// </summary>
        private void config_list_cuit_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Hold to prevent recursion
            if (_ItemSelectionChange_muttex)
                return;
            _ItemSelectionChange_muttex = true;

            ConfigChangeBrowseSelect();

            _ItemSelectionChange_muttex = false;
        }

        /// <summary>
        /// The index is reset before the boxes are cleared. Each cleared box then runs only the
        /// new-entry check, which fails on empty text and hides + instead of writing blanks into a
        /// row.
        /// </summary>
        public void ConfigAppendInfo()
        {
            _list_cuit_append_info(config_company.Text, config_cuit.Text, config_cuit_afip.Text, config_csr.Text, config_csr_password.Text, false);

            // Reset
            _list_cuit_browse_seleted_index = -1;
            config_company.Text = "";
            config_cuit.Text = "";
            config_cuit_afip.Text = "";
            config_csr.Text = "";
            config_csr_password.Text = "";

            button1.Hide();
        }

        /// <summary>
        /// After RemoveAt the old index points at the next row. Resetting it before clearing the
        /// boxes keeps that row from being overwritten with empty text.
        /// </summary>
        public void ConfigRemoveInfo()
        {
            _list_cuit_remove_info(config_company.Text, config_cuit.Text, config_cuit_afip.Text, config_csr.Text, config_csr_password.Text, false);

            // Reset
            _list_cuit_browse_seleted_index = -1;
            config_company.Text = "";
            config_cuit.Text = "";
            config_cuit_afip.Text = "";
            config_csr.Text = "";
            config_csr_password.Text = "";

            // Red button
            button2.Hide();
        }

        private void ConfigChangeBrowseSelect()
        {
            _list_cuit_update_browse_select();
        }

        private void ConfigChangeInfo()
        {
            _list_cuit_update_info();
        }
        
        /// <summary>
        /// Loads the selected row into the five boxes with _list_cuit_update_info_muttex set, so
        /// their TextChanged handlers do not write back into the list. If nothing is selected, or a
        /// step fails, it clears the boxes, hides both buttons, sets the index to -1 and clears
        /// cuit_select.cuit. The certificate is shown as stored, bare name or full path.
        /// </summary>
        private void _list_cuit_update_browse_select()
        {
            // Hold to prevent recursion
            if (_list_cuit_update_info_muttex)
                return;

            int idx = 0;
            List<AfipCommunication.CuitInfo> cuit_list = null;

            System.Windows.Forms.ListView.SelectedListViewItemCollection list_cuit_items = null;

            // restart red button
            button2.Hide();

            // Check select
            try
            {
                // MultiSelect is false, so index 0 is the only selected item.
                list_cuit_items = config_list_cuit.SelectedItems;
                if (list_cuit_items == null)
                {
                    // The flag is set while clearing, so each cleared box skips the list update.
                    // The label colouring in the TextChanged handlers still runs.
                    _list_cuit_update_info_muttex = true;
                    config_company.Text = "";
                    config_cuit.Text = "";
                    config_cuit_afip.Text = "";
                    config_csr.Text = "";
                    config_csr_password.Text = "";
                    button1.Hide();
                    button2.Hide();
                    _list_cuit_browse_seleted_index = -1;
                    _list_cuit_update_info_muttex = false;
                    cuit_select.cuit = null;
                    return;
                }

                if (list_cuit_items.Count == 0)
                {
                    _list_cuit_update_info_muttex = true;
                    config_company.Text = "";
                    config_cuit.Text = "";
                    config_cuit_afip.Text = "";
                    config_csr.Text = "";
                    config_csr_password.Text = "";
                    button1.Hide();
                    button2.Hide();
                    _list_cuit_browse_seleted_index = -1;
                    _list_cuit_update_info_muttex = false;
                    cuit_select.cuit = null;
                    return;
                }
            }
            catch
            {
                _list_cuit_update_info_muttex = true;
                config_company.Text = "";
                config_cuit.Text = "";
                config_cuit_afip.Text = "";
                config_csr.Text = "";
                config_csr_password.Text = "";
                button1.Hide();
                button2.Hide();
                _list_cuit_browse_seleted_index = -1;
                _list_cuit_update_info_muttex = false;
                cuit_select.cuit = null;
                return;
            }

            try
            {
                idx = config_list_cuit.Items.IndexOf(list_cuit_items[0]);
                if (idx < 0)
                {
                    _list_cuit_update_info_muttex = true;
                    config_company.Text = "";
                    config_cuit.Text = "";
                    config_cuit_afip.Text = "";
                    config_csr.Text = "";
                    config_csr_password.Text = "";
                    button1.Hide();
                    button2.Hide();
                    _list_cuit_browse_seleted_index = -1;
                    _list_cuit_update_info_muttex = false;
                    cuit_select.cuit = null;
                    return;
                }
            }
            catch
            {
            }


            try
            {
                cuit_list = new List<AfipCommunication.CuitInfo>();
                if (cuit_list == null)
                {
                    _list_cuit_update_info_muttex = true;
                    config_company.Text = "";
                    config_cuit.Text = "";
                    config_cuit_afip.Text = "";
                    config_csr.Text = "";
                    config_csr_password.Text = "";
                    button1.Hide();
                    button2.Hide();
                    _list_cuit_browse_seleted_index = -1;
                    _list_cuit_update_info_muttex = false;
                    cuit_select.cuit = null;
                    return;
                }
            }
            catch
            {
            }

            // The list built here mirrors the rows in order, so cuit_list[idx] holds the values of
            // the selected row.
            try
            {
                // Create cuit list to work with this
                AfipCommunication.CuitInfo cuit_info;
                for (int c = 0; c < config_list_cuit.Items.Count; c++)
                {
                    cuit_info = new AfipCommunication.CuitInfo();
                    cuit_info.company = config_list_cuit.Items[c].SubItems[0].Text;
                    cuit_info.cuit = config_list_cuit.Items[c].SubItems[1].Text;
                    cuit_info.cuit_afip = config_list_cuit.Items[c].SubItems[2].Text;
                    cuit_info.signer_file_name = config_list_cuit.Items[c].SubItems[3].Text;
                    cuit_info.signer_file_password = config_list_cuit.Items[c].SubItems[4].Text;
                    cuit_list.Add(cuit_info);
                }
            }
            catch
            {
            }

            // Update info
            try
            {
                _list_cuit_update_info_muttex = true;
                // The - button shows only while a row is loaded for editing.
                button2.Show();

                DebugLog.Write("llego aca");

                config_company.Text = cuit_list[idx].company;
                config_cuit.Text = cuit_list[idx].cuit;
                config_cuit_afip.Text = cuit_list[idx].cuit_afip;
                config_csr.Text = cuit_list[idx].signer_file_name;
                config_csr_password.Text = cuit_list[idx].signer_file_password;
                // Recording the loaded row lets config_cuit_TextChanged detect a later change to
                // this row's CUIT.
                cuit_select = cuit_list[idx];
                _list_cuit_update_info_muttex = false;
            
            }
            catch
            {
                _list_cuit_update_info_muttex = false;
                cuit_select.cuit = null;
            }

            // The index is set even if loading into the boxes failed.
            _list_cuit_browse_seleted_index = idx;
        }

        /// <summary>
        /// Has two modes. With no selected row (idx &lt; 0), it only decides whether + is shown: it
        /// is hidden when any row already has the typed CUIT. Otherwise it needs a non-empty
        /// company, two 11-character CUITs and an existing certificate file. With a selected row,
        /// the five box values are written into that row unless another row has the typed CUIT.
        /// </summary>
        private void _list_cuit_update_info()
        {
            int idx = 0;

            // Hold to prevent recursion
            if (_list_cuit_update_info_muttex)
                return;

            try
            {
                idx = _list_cuit_browse_seleted_index;
                if (idx < 0) 
                {
                    // Check if exits
                    for (int i = 0; i < config_list_cuit.Items.Count; i++)
                    {
                        // An exact text match with any row's CUIT counts as a duplicate, even when
                        // that row has been emptied.
                        if (config_list_cuit.Items[i].SubItems[1].Text == config_cuit.Text)
                        {
                            if (!_ItemSelectionChange_muttex)
                                _cuit_in_config_list_cuit = true;
                            button1.Hide();
                            return;                   // not add this cuit, found the same
                        }
                    }
                    _cuit_in_config_list_cuit = false;

                    // validate and show green button
                    if (config_company.Text != "" && config_cuit.Text != "" && config_cuit.Text.Length == 11 && config_cuit_afip.Text != "" && config_cuit_afip.Text.Length == 11 && config_csr.Text != "" && System.IO.File.Exists(_get_full_path(config_csr.Text)) && !_cuit_in_config_list_cuit)
                        button1.Show();
                    else {
                        button1.Hide();
                        return;         // not add this cuit
                    }
                }
                else
                {
                    // Check if exits in another item of the list
                    for (int i = 0; i < config_list_cuit.Items.Count; i++)
                    {
                        // The flag ends true only when this loop breaks. Each pass without a break
                        // resets it to false. For example, while editing row 0 ("20111111111"),
                        // typing row 1's "20222222222" breaks here, and row 0 keeps its old
                        // values.
                        if (i != idx && config_list_cuit.Items[i].SubItems[1].Text == config_cuit.Text && cuit_select.cuit != config_list_cuit.Items[i].SubItems[1].Text) {
                            if (!_ItemSelectionChange_muttex) {
                                _cuit_in_config_list_cuit = true; 
                                break;       // found the same
                            }
                        }
                        _cuit_in_config_list_cuit = false;
                    }
                    if (_cuit_in_config_list_cuit)
                        return;                       // not update this row, another row has this cuit
                }
                
            }
            catch
            {
                // not update
            }


            // Update info
            try
            {
                // Setting the flag while writing stops any handler run by these assignments from
                // coming back here.
                _list_cuit_update_info_muttex = true;
                config_list_cuit.Items[idx].SubItems[0].Text = config_company.Text;
                config_list_cuit.Items[idx].SubItems[1].Text = config_cuit.Text;
                config_list_cuit.Items[idx].SubItems[2].Text = config_cuit_afip.Text;
                config_list_cuit.Items[idx].SubItems[3].Text = config_csr.Text;
                config_list_cuit.Items[idx].SubItems[4].Text = config_csr_password.Text;
                // The mask in subitem 5 is recomputed from the password just written, so the
                // visible state follows the edit.
                config_list_cuit.Items[idx].SubItems[5].Text = (config_csr_password.Text.Trim() == "") ? "" : "******";
            }
            catch
            {
                // not update
            }

            // Released on every path that reaches this point, including after a caught exception.
            _list_cuit_update_info_muttex = false;
        }

        private void port_help_Click(object sender, EventArgs e)
        {
            port_help_info();
        }

        /// <summary>
        /// Shows the accepted port formats in a message box. It then returns focus to the parent
        /// form when SetWindowParent has provided one.
        /// </summary>
        private void port_help_info()
        {
            string text = "Conexión puerto USB: 'USB'" + Environment.NewLine +
                          "Conexión puerto serie COM1: '1'" + Environment.NewLine +
                          "Conexión HTTP IP 192.168.1.1: 'lan:192.168.1.1'" + Environment.NewLine +
                          "Conexión HTTP IP 192.168.1.1 puerto 443: 'lan:192.168.1.1:443' ";
            MessageBox.Show(text, "Opciones del puerto de comunicación      ", MessageBoxButtons.OK, MessageBoxIcon.Question);

            if (_ParentForm != null)
                _ParentForm.ActiveThisForm_AfterOtherActivity();
        }

        /// <summary>
        /// A PasswordChar of '\0' shows the text as typed. '*' masks it again on the next click.
        /// </summary>
        private void btn_show_password_Click(object sender, EventArgs e)
        {
            _btn_show_password_active = !_btn_show_password_active;
            if (_btn_show_password_active)
            {
                config_csr_password.PasswordChar = '\0'; // sin caracter de ocultamiento
                
            }
            else
            {
                config_csr_password.PasswordChar = '*';
            }
        }

        private void btn_show_proxy_password_Click(object sender, EventArgs e)
        {
            _btn_show_proxy_password_active = !_btn_show_proxy_password_active;
            if (_btn_show_proxy_password_active)
            {
                password_text_box.PasswordChar = '\0'; // sin caracter de ocultamiento
            }
            else
            {
                password_text_box.PasswordChar = '*';
            }
        }

        /// <summary>
        /// Unchecking clears the proxy URL, user and password before hiding them. A later
        /// SaveConfig therefore stores those three as empty strings.
        /// </summary>
        private void proxy_config()
        {
            if (proxy_check_box.Checked)
            {
                url_label.Visible = true;
                url_text_box.Visible = true;

                user_label.Visible = true;
                user_text_box.Visible = true;

                password_label.Visible = true;
                password_text_box.Visible = true;

                btn_show_proxy_password.Visible = true;
            }
            else
            {
                //Limpio las cajas de texto del proxy y las oculto
                url_label.Visible = false;
                url_text_box.Clear();
                url_text_box.Visible = false;

                user_label.Visible = false;
                user_text_box.Clear();
                user_text_box.Visible = false;

                password_label.Visible = false;
                password_text_box.Clear();
                password_text_box.Visible = false;

                btn_show_proxy_password.Visible = false;
            }
        }

        private void proxy_check_box_CheckedChanged(object sender, EventArgs e)
        {
            proxy_config();
        }

        /// <summary>
        /// Disabling the outer table disables every control inside it. Passing false does not
        /// re-enable them.
        /// </summary>
        public void SetModeOnlyShow(bool mode_show_info_only)
        {
            if (mode_show_info_only)
            {
                tableLayoutPanel1.Enabled = false;
            }
        }
    }
}
