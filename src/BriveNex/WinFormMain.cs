/*
 * Main window of a desktop tool that downloads report files through Model, publishes them and
 * confirms downloads, and lists the downloaded and published ".pem" files in two list views. Each
 * long operation runs one Model call on a worker thread. The UI thread polls shared flags every
 * 300 ms, pumps messages and animates an "Espere" status until the worker clears the in-progress
 * flag or Cancel sets the cancel flag. Settings are read and written through a single XmlConfig
 * held in cfg, which each step must release by setting it back to null. The quick port and range
 * controls save to that config on every change, and an XML metadata file beside each listed file
 * supplies its period, error and transaction columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;

namespace BriveNex
{
	/// <summary>
	/// Most members are used only on the UI thread. The _thread_comm_* fields are the exception: a
	/// worker writes them, and the polling loop in each *_execute_command method reads them.
	/// </summary>
	public class WinFormMain : Form
	{
		// ***************************************************************
		// ***************************************************************
		// GENERATED GUI LABELS
		#region .

		private TableLayoutPanel tableLayoutPanel3;
		private TableLayoutPanel tableLayoutPanel9;
		private Label label_doc_browser;
		/// <summary>
		/// Shows the folder of the list last clicked, or the selected file's full path. "Abrir
		/// carpeta de destino" hands this text to the file manager.
		/// </summary>
		private TextBox txtFileFullPath;
		private TableLayoutPanel panelEasyPortBaudrate;
		private Label label2;
		private Label label4;
		private Label label5;
		private Label label6;
		/// <summary>
		/// The serial, IP, baud-rate and timeout combos, with label2, label4, label5 and label6,
		/// are added to and removed from panelEasyPortBaudrate by config_port_easy_change,
		/// according to the chosen port type.
		/// </summary>
		private ComboBox config_baudrate_easy;
		private ComboBox config_ip_easy;
		private ComboBox config_serie_easy;
		private ComboBox config_timeout_easy;
		private FlowLayoutPanel flowLayoutPanel1;
		public Button btn_config;
		public Button btn_download;
		public Button btn_publish;
		public Button btn_confirm;
		public Button btn_cancel;
		public Button btn_about;
		private TableLayoutPanel tableLayoutPanel4;
		private TableLayoutPanel tableLayoutPanel7;
		private Label label10;
		/// <summary>
		/// Its text ("AFIP", "Fecha", "Cierre Z" or "Pendiente") decides which control group
		/// tableLayoutPanel8 holds and how _download_custrom_get_range builds the range.
		/// </summary>
		private ComboBox download_range_types_combo;
		private TableLayoutPanel tableLayoutPanel8;
		private Label download_week_label;
		private ComboBox download_week_combo;
		private Label download_month_label;
		private ComboBox download_month_combo;
		private Label download_year_label;
		private ComboBox download_year_combo;
		private Label download_date_from_label;
		private DateTimePicker download_date_from_datepicker;
		private Label download_date_to_label;
		private DateTimePicker download_date_to_datepicker;
		private Label download_z_num_from_label;
		private TextBox download_z_num_from_box;
		private Label download_z_num_to_label;
		private TextBox download_z_num_to_box;
		private ComboBox reports_combo_box;
		private Label report_label;
		public Button btn_check_conection;
		/// <summary>
		/// Set to "Estado:" the first time _message shows a non-empty text.
		/// </summary>
		public System.Windows.Forms.Label label3;
		/// <summary>
		/// Status line. _message writes it, red on failure and the normal control colour otherwise.
		/// _message_get reads it back.
		/// </summary>
		private TextBox error_description_text_box;
		private TableLayoutPanel EPSONLOGOMAIN;
		private PictureBox pictureBoxEPSONLOGO;
		private TableLayoutPanel panelEasyComunnication;
		private Label label1;
		private ComboBox config_port_easy;

		#endregion


		// ***************************************************************
		// ***************************************************************
		// PROPERTIES
		#region .

		//
		private Model model = null;

		//
		public UserControlConfig panel_config = null;
		/// <summary>
		/// panel_config and panel_about are docked into panel_base over panel_file_list. Only one
		/// of the three is meant to be visible at a time.
		/// </summary>
		public About panel_about = null;

		//
		public System.Windows.Forms.Label lbl_app_version = null;
		/// <summary>
		/// When true, _disable_buttons_in_mode_show_info_only turns off the range panels and action
		/// buttons. Most action paths end with the Mono refresh, which applies that again after
		/// other code has re-enabled them.
		/// </summary>
		public bool mode_show_info_only = false;

		//
		public System.Windows.Forms.TableLayoutPanel panel_main = null;
		public System.Windows.Forms.TableLayoutPanel panel_operative = null;
		public System.Windows.Forms.TableLayoutPanel panel_file_list = null;
		/// <summary>
		/// Holds panel_file_list from the designer, plus the config and about panels added at
		/// startup.
		/// </summary>
		public System.Windows.Forms.Panel panel_base = null;

		//
		private DownloadedFullToolTip _tooltip = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2 = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5 = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6 = null;
		private System.Windows.Forms.Label label_published = null;
		/// <summary>
		/// Both lists get their columns, handlers and rows rebuilt on every refresh by _upate_list.
		/// </summary>
		public System.Windows.Forms.ListView list_downloaded = null;
		public System.Windows.Forms.ListView list_published = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = null;

		//
		private string fly_menu_param_folder = "";
		/// <summary>
		/// These fly_menu_param_* values are written when the context menu opens and read later by
		/// its click handlers, so they always hold the values of the menu opened last.
		/// </summary>
		private string fly_menu_param_file_name = "";
		private string fly_menu_param_info = "";
		/// <summary>
		/// is_show_fly_menu_activated blocks a new menu until the open one raises Closed.
		/// flag_list_mouse_evaluate blocks re-entry while a click is still being evaluated.
		/// </summary>
		private bool is_show_fly_menu_activated = false;
		private bool flag_list_mouse_evaluate = false;

		//
		private string _BUTTON_DOWNLOAD_LABEL_DOWNLOAD = "&Descargar";
		/// <summary>
		/// Set by _upate_list when any downloaded row is overdue. MessageOfFuncionality reads it to
		/// warn the user.
		/// </summary>
		private bool ExpiratedSubmit = false;

		//
		private System.Threading.Thread _thread_comm = null;
		/// <summary>
		/// Set true on the UI thread just before a worker starts and cleared by the worker when its
		/// Model call returns or throws. Every execute command returns at once while it is true, so
		/// only one operation runs at a time.
		/// </summary>
		private bool _thread_comm_in_progress = false;
		private bool _thread_comm_return_ok = false;
		/// <summary>
		/// Set by Cancel. It ends the wait loop, and it stops the worker's catch block from
		/// replacing the "Cancelado" result that Cancel already stored.
		/// </summary>
		private bool _thread_comm_try_cancel = false;
		private string _thread_comm_return_error_msg = "";
		/// <summary>
		/// The range for _thread_comm_download_by_range. It is written before the thread starts, so
		/// the worker reads the new values.
		/// </summary>
		private string _thread_comm_from = "";
		private string _thread_comm_to = "";

		//
		private System.Drawing.Font _label_ctd_afip_prev_font = null;
		private System.Drawing.Font _label_ctd_prev_font = null;
		private System.Drawing.Font _label_doc_browser_prev_font = null;
		/// <summary>
		/// Cycles 1, 2, 3, 0 on each poll, giving the number of dots in the animated "Espere" text.
		/// </summary>
		private int _comm_message_counter_tick = 0;

		//
		private string txtFileFullPath_folder = "";
		/// <summary>
		/// Filled only while a list row is selected, and empty otherwise.
		/// </summary>
		private string txtFileFullPath_file_name = "";

		//
		private System.Windows.Forms.RowStyle style_index_4 = null;
		/// <summary>
		/// Copies of rows 4 and 5 of panel_file_list (the published label and list), taken once at
		/// startup. They let only-download mode restore rows it has collapsed to 1 px.
		/// </summary>
		private System.Windows.Forms.RowStyle style_index_5 = null;

		//
		private DocumentBrowser _document_browser = null;

		//
		private int _CONFIRMATION_REPORT_LEVEL_DISABLED = 0;
		/// <summary>
		/// These values match the integer stored in the config's confirm-report setting: 0 means no
		/// automatic confirm, 1 means confirm after a download, 2 means confirm after a publish.
		/// </summary>
		private int _CONFIRMATION_REPORT_LEVEL_ToDOWNLOAD = 1;
		private int _CONFIRMATION_REPORT_LEVEL_ToPUBLISH = 2;

		//
		private XmlConfig cfg = null;
		/// <summary>
		/// Empty after a successful XmlConfigLoad. Otherwise it holds "Error create.", "Error
		/// load." or "Error cfg class already in use.".
		/// </summary>
		private string cfg_msg_error = "";
		/// <summary>
		/// Turned on when a Linux "/dev/ttyUSBn" port is saved. It makes the port loader map the
		/// stored number back to ttyUSB(n-1) instead of ttyS.
		/// </summary>
		private bool serial_simulate = false;

		#endregion

		// ***************************************************************
		// ***************************************************************
		// CONSTRUCTORS
		#region .
		public WinFormMain()
		{
			// Designer controls must exist first, because InitializeOtherComponent reads them, for
			// example panel_file_list.RowStyles and the combos.
			InitializeComponent();
			InitializeOtherComponent();
		}

		/// <summary>
		/// Turns on form scrolling with a minimum scroll area of 650×470. On screens at most 800
		/// wide or 600 high it uses the form's own size minus 100 each way, so a 900×700 form gets
		/// 800×600 and its controls scroll instead of squashing.
		/// </summary>
		private void ScrollBarsForLowResolutions()
		{
			int using_w = 650;
			int using_h = 470;

			// Resolutions 800x600, 1024x768 (IE: 4:3), 1024x768 (IE: 16:9), 1280x768, 1280x1024 
			int primary_w = Screen.PrimaryScreen.Bounds.Width;
			int primary_h = Screen.PrimaryScreen.Bounds.Height;

			if ((primary_w <= 800) || (primary_h <= 600)) {
				using_w = this.Width - 100;
				using_h = this.Height - 100;
			}

			this.AutoScroll = true;
			this.VerticalScroll.Enabled = true;
			this.VerticalScroll.Visible = true;
			this.HorizontalScroll.Enabled = true;
			this.HorizontalScroll.Visible = true;
			this.AutoScrollMinSize = new System.Drawing.Size(using_w, using_h);
		}

		/// <summary>
		/// Public entry for other windows to reapply the refresh after they close.
		/// </summary>
		public void ActiveThisForm_AfterOtherActivity() {
			_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
		}

		/// <summary>
		/// Runs a download and then a publish with no clicks, each followed by a confirm when the
		/// configured level asks for one. Each command blocks, pumping messages, until its worker
		/// ends, so the steps run strictly in order. Confirms run non-verbose, so the download or
		/// publish message stays on screen.
		/// </summary>
		public void ProcessSilenceMode() {
			_download_execute_command();

			if (_get_confirmation_report_level() == _CONFIRMATION_REPORT_LEVEL_ToDOWNLOAD) {
				_confirm_execute_command(false);
			}

			_publish_execute_command();

			if (_get_confirmation_report_level() == _CONFIRMATION_REPORT_LEVEL_ToPUBLISH) {
				_confirm_execute_command(false);
			}
		}

		/// <summary>
		/// Shows up to two warning dialogs: one when Model.CheckAfipCustomerKeys returns true, and
		/// one when the last rebuild of the downloaded list found an overdue file.
		/// </summary>
		public void MessageOfFuncionality() {
			if (model.CheckAfipCustomerKeys()) {
				MessageBox.Show("Para ´´presentar´´ reportes con esta aplicación usted necesita gestionar: "
								+ System.Environment.NewLine
								+ System.Environment.NewLine
								+ " - Su clave privada ante AFIP (archivo .rsa)"
								+ System.Environment.NewLine
								+ System.Environment.NewLine
								+ " - Y el certificado C.S.R."
								+ System.Environment.NewLine
								+ System.Environment.NewLine
								+ System.Environment.NewLine
								+ System.Environment.NewLine
								+ "Para mas información por favor revise la documentación adjunta a este producto.",
								"MIVOLIX - ¡Documentación requerida!",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
			}

			if (ExpiratedSubmit == true) {
				MessageBox.Show("Hay archivos descargados pendiente de presentación que se encuentran vencidos. "
					+ System.Environment.NewLine
					+ System.Environment.NewLine
					+ "Por favor verifique aquellos archivos que estan remarcados en color rojo.",
								"MIVOLIX - ¡Presentación vencida!",
								MessageBoxButtons.OK,
								MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// The flag is stored before the disabling runs, and it is passed on to the config panel.
		/// </summary>
		public void SetModeOnlyShow(bool active) {
            mode_show_info_only = active;

			_disable_buttons_in_mode_show_info_only();
			this.panel_config.SetModeOnlyShow(this.mode_show_info_only);
        }

		/// <summary>
		/// Thin pass-throughs to Model, kept public for callers outside the form.
		/// </summary>
		public bool GetInfoAboutDownloadedReports() {
			return this.model.IsThereReportsDonwloadedPendingToDelete();
		}

		public bool MarkDownloadedReports() {
			return this.model.MarksDownloadedPendingToDelete();
		}

		/// <summary>
		/// Only disables. Nothing here enables controls again when the mode is off.
		/// </summary>
		private void _disable_buttons_in_mode_show_info_only() {
			if (this.mode_show_info_only) {
				this.tableLayoutPanel3.Enabled = false;
				this.tableLayoutPanel9.Enabled = false;
				this.tableLayoutPanel4.Enabled = false;
				this.btn_download.Enabled = false;
				this.btn_publish.Enabled = false;
				this.btn_confirm.Enabled = false;
				this.btn_cancel.Enabled = false;
				this.btn_check_conection.Enabled = false;
			}
		}

		/// <summary>
		/// Order matters. Model comes first, because the list refreshes and the About panel use its
		/// folders. Row styles are stored before OnlyDownloadMode_EnableDisable can collapse them.
		/// Serial ports are listed before the port settings load, so a saved port can match an
		/// item.
		/// </summary>
		private void InitializeOtherComponent()
		{
			this.model = new Model();

			// Lists the standard download folder, because reports_combo_box has no value yet; it
			// is set to "AFIP" further down.
			this._update_list_downloaded(CTD: false);


			this._update_list_published();

			// *******************************************************
			// *******************************************************
			this.panel_config = new UserControlConfig();
			this.panel_config.Hide();
			
			this.panel_config.SetWindowParent(this);
			
			this.panel_base.Controls.Add(this.panel_config);
			// *******************************************************
			// *******************************************************
			this.panel_about = new About(this.model.FolderMyDocuments, "/");
			this.panel_about.Hide();
			
			this.panel_about.SetWindowParent(this);

			this.panel_base.Controls.Add(this.panel_about);
			// *******************************************************
			// *******************************************************

			// Let's set default visual for elements
			OnlyDownloadMode_StoreDefaultSetting();
			// *******************************************************
			// Let's load saved configurations

			// If application is in only download mode
			// So we must to disable all elements that are shared with "Publish" activity
			OnlyDownloadMode_EnableDisable();


			string[] port_names;
			// If the port list cannot be read, the serial combo starts empty instead of failing
			// startup.
			try {
				port_names = SerialPort.GetPortNames();
			} catch {
				port_names = new string[0];
			}

			//
			this.config_serie_easy.Items.AddRange(port_names);

			//
			config_port_easy_setting_load();
			config_ranges_easy_setting_load();

			// Larger datepickers (work arround)
			download_date_from_datepicker.Size = new Size(273, 18);
			download_date_to_datepicker.Size = new Size(273, 18);

			// Falls back to the first detected port when the saved settings selected none.
			if (this.config_serie_easy.Text == "") {
				if (port_names.Length > 0) {
					this.config_serie_easy.Text = port_names[0];
				}
			}

			//
			if (download_week_combo.Text == "") {
				download_week_combo.Text = "Primera Semana: 01 - 07";
				download_month_combo.Text = "Enero";
				download_year_combo.Text = "2022";
			}

			//
			if (download_z_num_from_box.Text == "") {
				// Default Z range: 0 to 9999. The boxes accept at most 4 characters.
				download_z_num_from_box.Text = "0";
				download_z_num_to_box.Text = "9999";
			}

			// AFIP Report by default
			reports_combo_box.Text = "AFIP";

			//
			this.list_update_full_path(this.list_downloaded);

			// Only MONO
			_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();

			// Resizability at low resolutions
			ScrollBarsForLowResolutions();
		}

		// GUI Actions
		private void btn_download_Click(object sender, EventArgs e)
		{
			if (_is_download_custom_period() == true) {
				_download_custom();
			} else {
				// Execute action
				this._download_execute_command();

				if (this._get_confirmation_report_level() == this._CONFIRMATION_REPORT_LEVEL_ToDOWNLOAD) {
					this._confirm_execute_command();
				}
			}
			_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
            btn_download.Focus();
		}

		/// <summary>
		/// Opens the config, reads the custom-period flag with Convert.ToBoolean and releases cfg.
		/// A load error or a value that is not a boolean both give false.
		/// </summary>
		private bool _is_download_custom_period() {
			this.XmlConfigLoad();

			//
			if (this.cfg_msg_error != "")
			{
				// XmlConfigLoad's messages contain "create" or "load". The "already in use"
				// message matches neither, so that case returns false without a message.
				if (this.cfg_msg_error.Contains("create"))
				{
					this._message(false, "Error #510  - No se pudo crear el archivo de configuracion");
				}
				else if (this.cfg_msg_error.Contains("load"))
				{
					this._message(false, "Error #530 - No se pudo cargar el archivo de configuracion");
				}
				return false;
			}

			// Config value...
			bool result = false;
			try
			{
				result = System.Convert.ToBoolean(this.cfg._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS);
			}
			catch
			{
				result = false;
			}

			//
			this.cfg = null;

			//
			return result;
		}

		/// <summary>
		/// Same pattern as _is_download_custom_period, for the confirm level. For example, a stored
		/// "2" returns ToPUBLISH, so only publishing triggers a confirm. A load error or a
		/// non-numeric value returns DISABLED.
		/// </summary>
		private int _get_confirmation_report_level()
		{
			string str_info = "";

			// Config
			this.XmlConfigLoad();

			//
			if (this.cfg_msg_error != "")
			{
				if (this.cfg_msg_error.Contains("create"))
				{
					this._message(false, "Error #610 - No se pudo crear el archivo de configuracion");
				}
				else if (this.cfg_msg_error.Contains("load"))
				{
					this._message(false, "Error #630 - No se pudo cargar el archivo de configuracion");
				}
				return this._CONFIRMATION_REPORT_LEVEL_DISABLED;
			}

			// Config value...
			int value = this._CONFIRMATION_REPORT_LEVEL_DISABLED;
			try
			{
				value = System.Convert.ToInt32(this.cfg._SETTING_XML_CONFIRM_REPORT);
			}
			catch
			{
				value = this._CONFIRMATION_REPORT_LEVEL_DISABLED;
			}

			//
			this.cfg = null;

			//
			return value;
		}

		/// <summary>
		/// Thin wrapper around the ranged download command.
		/// </summary>
		private void _download_custom()
		{
			this._download_custom_execute_cmd();
		}

		/// <summary>
		/// While a worker runs, only Cancel stays enabled. Disabling panel_file_list also freezes
		/// the lists and the range controls. _gui_thread_end reverses this and disables Cancel
		/// again.
		/// </summary>
		private void _gui_thread_start()
		{
			this.panel_file_list.Enabled = false;
			this.btn_config.Enabled = false;
			this.btn_download.Enabled = false;
			this.btn_publish.Enabled = false;
			this.btn_confirm.Enabled = false;
			this.btn_cancel.Enabled = true;
			this.btn_check_conection.Enabled = false;

			this.btn_about.Enabled = false;
		}
		private void _gui_thread_end()
		{
			this.panel_file_list.Enabled = true;
			this.btn_config.Enabled = true;
			this.btn_download.Enabled = true;
			this.btn_publish.Enabled = true;
			this.btn_confirm.Enabled = true;
			this.btn_cancel.Enabled = false;
			this.btn_check_conection.Enabled = true;

			this.btn_about.Enabled = true;
		}

		/// <summary>
		/// Builds the range from the combos. "Pendiente" hands off to the pending download and
		/// returns before any thread starts. Any other valid range is stored in the shared fields
		/// and downloaded on a worker, and the method waits for it. Afterwards it aborts and joins
		/// the worker, confirms unless cancelled, restores the file list, refreshes the lists on
		/// success and shows the result.
		/// </summary>
		private void _download_custom_execute_cmd()
		{
			bool ok = false;
			string err_msg = "";
			string from = "";
			string to = "";
			bool automatic_pending_range = false;

			//
			if (this._thread_comm_in_progress == true)
			{
				return;
			}

			//
			this._thread_comm_try_cancel = false;

			// Get range
			this._message(true, "Espere...");

			//
			if (this._download_custrom_get_range(ref from, ref to, ref automatic_pending_range) == false)
			{
				// from and to may be partly filled when parsing stops, so the message shows
				// whatever was read.
				this._message(false, "¡Mal formato de fecha! ( Desde: " + from + ") ( Hasta: " + to + ")");
                return;
            }
            else if (automatic_pending_range == true)
            {
                // Perform download pending range
                this._download_execute_command();

                // Go to confirmation level
                if (this._get_confirmation_report_level() == this._CONFIRMATION_REPORT_LEVEL_ToDOWNLOAD)
                {
                    this._confirm_execute_command();
                }

                // Cleanup views
                this._hide_extra_panels();

                return;
            }

			//
			this._thread_comm_from = from;
			this._thread_comm_to = to;

			//
			try
			{
				// Set before Start, so a worker that finishes quickly clears the flag after it was
				// set rather than before.
				this._thread_comm_in_progress = true;
				this._thread_comm = new System.Threading.Thread(_thread_comm_download_by_range);
				this._thread_comm.Start();

			}
			catch (System.Exception exc)
			{
				return;
			}

			//
			this._gui_thread_start();

			//
			while (
				(this._thread_comm_in_progress == true)
				&&
				(this._thread_comm_try_cancel == false)
			)
			{
				// Sleep
				System.Threading.Thread.Sleep(300);

				// Feedback info message
				this._thread_comm_message();

				// circular...
				Application.DoEvents();
			}

			// try kill thread
			try
			{
				// Ends a worker that is still running after Cancel, and any exception from Abort
				// is swallowed. When the worker catches the abort, it clears the in-progress flag
				// and leaves the "Cancelado" result in place.
				this._thread_comm.Abort();
			}
			catch { }

			try
			{
				// Waits until the worker's last writes to the result fields are done, so they are
				// read complete.
				this._thread_comm.Join();
			}
			catch { }

			//
			try
			{
				this._thread_comm = null;
			}
			catch { }

			//
			this._gui_thread_end();

			//
			ok = this._thread_comm_return_ok;
			// Results are copied out only after Join, because the worker writes them.
			err_msg = this._thread_comm_return_error_msg;

			// Feedback info message

			if (
				(this._thread_comm_try_cancel == false)
				&&
				(this._get_confirmation_report_level() == this._CONFIRMATION_REPORT_LEVEL_ToDOWNLOAD)
			)
			{
				// _confirm_execute_command returns at once while this flag is true. The worker has
				// normally cleared it already.
				this._thread_comm_in_progress = false; // not necesary
				this._confirm_execute_command();
			}

			// Clean pannels
			this._hide_extra_panels();

			//
			if (ok == true)
			{
				// Refreshes the downloaded list from the CTD folder whenever the report combo is
				// not "AFIP".
				this._update_list_downloaded(CTD: this.reports_combo_box.Text != "AFIP");
				this._update_list_published();
			}

			// On failure, _message logs the full text and shows only the part after the first '-'.
			this._message(ok, err_msg);
		}

		/// <summary>
		/// Downloads the pending period on a worker and waits like the ranged download. Lists
		/// refresh only on success. A failure whose text contains "0x05000051" is shown instead as
		/// the "al día" message, in the normal colour.
		/// </summary>
		private void _download_execute_command()
		{
			bool ok = false;
			string err_msg = "";

			//
			if (this._thread_comm_in_progress == true)
			{
				return;
			}

			//
			this._thread_comm_try_cancel = false;

			//
			this._message(true, "Espere...");

			try
			{
				this._thread_comm_in_progress = true;
				if (this._thread_comm == null)
				{
					// A thread is created only when none is held. Every path through these
					// commands sets _thread_comm back to null after Join.
					this._thread_comm = new System.Threading.Thread(_thread_comm_download);
					this._thread_comm.Start();
				}
			}
			catch (System.Exception exc)
			{
				return;
			}

			//
			this._gui_thread_start();

			//
			while (
				(this._thread_comm_in_progress == true)
				&&
				(this._thread_comm_try_cancel == false)
			)
			{
				// Sleep
				System.Threading.Thread.Sleep(300);

				// Feedback info message
				this._thread_comm_message();

				// circular...
				Application.DoEvents();
			}

			// try kill thread
			try
			{
				this._thread_comm.Abort();
			}
			catch { }

			try
			{
				this._thread_comm.Join();
			}
			catch { }

			//
			try
			{
				this._thread_comm = null;
			}
			catch { }

			//
			this._gui_thread_end();

			//
			ok = this._thread_comm_return_ok;
			// The worker's message is read after Join, just as in the ranged download.
			err_msg = this._thread_comm_return_error_msg;

			if (ok == true)
			{
				this._update_list_downloaded(CTD: this.reports_combo_box.Text != "AFIP");
				this._update_list_published();
			}

			if (ok == false)
			{
				if (err_msg.Contains("0x05000051"))
				{
					err_msg = "Usted se encuentra al día (Descargas)";
					ok = true;
				}
			}

			this._message(ok, err_msg);
		}

		/// <summary>
		/// Confirms downloads on a worker. Verbose mode (the Confirm button and the menu item)
		/// animates the status and shows the result. Automatic confirms after a download or publish
		/// run silently.
		/// </summary>
		private void _confirm_execute_command(bool is_verbose_mode=false)
		{
			bool ok = false;
			string err_msg = "";

			//
			if (this._thread_comm_in_progress == true)
			{
				return;
			}

			//
			this._thread_comm_try_cancel = false;

			//
			if (is_verbose_mode == true)
			{
				this._message(true, "Espere...");
			}

			try
			{
				this._thread_comm_in_progress = true;
				this._thread_comm = new System.Threading.Thread(_thread_comm_confirm);
				this._thread_comm.Start();

			}
			catch (System.Exception exc)
			{
				return;
			}

			//
			this._gui_thread_start();

			//
			while (
				(this._thread_comm_in_progress == true)
				&&
				(this._thread_comm_try_cancel == false)
			)
			{
				// Sleep
				System.Threading.Thread.Sleep(300);

				// Feedback info message
				if (is_verbose_mode == true)
				{
					this._thread_comm_message();
				}

				// circular...
				Application.DoEvents();
			}

			// try kill thread
			try
			{
				this._thread_comm.Abort();
			}
			catch { }

			try
			{
				this._thread_comm.Join();
			}
			catch { }

			//
			try
			{
				this._thread_comm = null;
			}
			catch { }

			//
			this._gui_thread_end();

			//
			if (is_verbose_mode == false)
			{
				// Silent mode stops here, so the status from the preceding download or publish
				// stays on screen.
				return;
			}

			//
			ok = this._thread_comm_return_ok;
			err_msg = this._thread_comm_return_error_msg;

			//
			this._message(ok, err_msg);
		}

		/// <summary>
		/// Worker body. Clearing the in-progress flag is the signal the UI loop waits for, so it
		/// comes after the result is stored, both on return and in the catch block.
		/// </summary>
		private void _thread_comm_download()
		{
			try
			{
				// The error field is passed by ref, so Model writes its message straight into
				// shared state that the UI reads after Join.
				this._thread_comm_return_ok = this.model.DescargarPeriodoPendiente(ref this._thread_comm_return_error_msg);

				//
				this._thread_comm_in_progress = false;
			}
			catch (System.Exception exc)
			{
				// The failure is the result, unless Cancel has already set it.
				if (this._thread_comm_try_cancel == false)
				{
					this._thread_comm_return_ok = false;
					this._thread_comm_return_error_msg = exc.Message;
				}
				this._thread_comm_in_progress = false;
				return;
			}
		}

		private void _thread_comm_download_by_range()
		{
			try
			{
				// Reads the range that _download_custom_execute_cmd stored before starting this
				// thread.
				this._thread_comm_return_ok = this.model.DescargarPeriodo(ref this._thread_comm_return_error_msg, this._thread_comm_from, this._thread_comm_to);

				//
				this._thread_comm_in_progress = false;

			}
			catch (System.Exception exc)
			{
				// The failure is the result, unless Cancel has already set it.
				if (this._thread_comm_try_cancel == false)
				{
					this._thread_comm_return_ok = false;
					this._thread_comm_return_error_msg = exc.Message;
				}
				this._thread_comm_in_progress = false;
				return;
			}
		}

		private void _thread_comm_confirm()
		{
			try
			{
				// Same worker pattern, calling Model.ConfirmarDescarga with the fixed argument
				// "9999".
				this._thread_comm_return_ok = this.model.ConfirmarDescarga(ref this._thread_comm_return_error_msg, "9999");

				//
				this._thread_comm_in_progress = false;

			}
			catch (System.Exception exc)
			{
				// The failure is the result, unless Cancel has already set it.
				if (this._thread_comm_try_cancel == false)
				{
					this._thread_comm_return_ok = false;
					this._thread_comm_return_error_msg = exc.Message;
				}
				this._thread_comm_in_progress = false;
				return;
			}
		}

		/// <summary>
		/// Builds "Espere" plus 0–3 dots and enough spaces to keep the text the same length. For
		/// example, at tick 2, pd is "..", r = 3 - 2 + 1 = 2 spaces, and dots plus spaces always
		/// total 4. extra_info, the file being published, goes on the end. The text is sent as a
		/// success, so it is never logged.
		/// </summary>
		private void _thread_comm_message(string extra_info="")
		{
			int r = 0;
			string pd = "";
			string ps = "";
			string m = this._message_get();

			//
			this._comm_message_counter_tick++;
			if (this._comm_message_counter_tick > 3)
			{
				this._comm_message_counter_tick = 0;
			}

			//
			for (int i = 0; i < this._comm_message_counter_tick; i++)
			{
				pd += ".";
			}

			//
			r = 3 - this._comm_message_counter_tick + 1;
			for (int i = 0; i < r; i++)
			{
				ps += " ";
			}

			//
			this._message(true, "Espere" + pd + ps + extra_info);
		}

		/// <summary>
		/// Turns the range type into from/to strings, or sets automatic_pending_range for
		/// "Pendiente", where from and to stay empty. An unknown type, or a value that cannot be
		/// read, returns false.
		/// </summary>
		private bool _download_custrom_get_range(ref string from, ref string to, ref bool automatic_pending_range)
		{
			//
			from = "";
			to = "";
			automatic_pending_range = false;

			//
			if (this.download_range_types_combo.Text.ToUpper() == "CIERRE Z")
			{
				long nfrom = 0;
				long nto = 0;

				// from
				try
				{
					// Parsing and printing the number again drops padding: "0012" becomes "12".
					// Non-numeric text fails the whole range.
					nfrom = System.Convert.ToInt64(this.download_z_num_from_box.Text);
					from = nfrom.ToString().Trim();
				}
				catch
				{
					return false;
				}

				// to
				try
				{
					nto = System.Convert.ToInt64(this.download_z_num_to_box.Text);
					to = nto.ToString().Trim();
				}
				catch
				{
					return false;
				}
			}
			else if (this.download_range_types_combo.Text.ToUpper() == "FECHA")
			{
				string day;
				string month;
				string year;

				// from
				try
				{
					// Dates become ddMMyy. For example, 5 March 2024 gives "05", "03", "2024" →
					// "24", so "050324".
					day = this.download_date_from_datepicker.Value.Day.ToString("D2");
					month = this.download_date_from_datepicker.Value.Month.ToString("D2");
					year = this.download_date_from_datepicker.Value.Year.ToString("D4");
					// The pickers' MinDate is 2000, so the year always has four digits for
					// Substring to cut.
					year = year.Substring(2, 2);

					from = day + month + year;
				}
				catch
				{
					return false;
				}

				// to
				try
				{
					day = this.download_date_to_datepicker.Value.Day.ToString("D2");
					month = this.download_date_to_datepicker.Value.Month.ToString("D2");
					year = this.download_date_to_datepicker.Value.Year.ToString("D4");
					year = year.Substring(2, 2);

					to = day + month + year;
				}
				catch
				{
					return false;
				}
			}
			else if (this.download_range_types_combo.Text.ToUpper() == "AFIP")
			{
				try
				{
					// Any throw while reading the week, month or year combos is reported as a
					// format error.
					this._get_range_form_download_afip(ref from, ref to);
				}
				catch
				{
					return false;
				}
			}
			else if (this.download_range_types_combo.Text.ToUpper() == "PENDIENTE")
			{
                // EVENT, PENDIENTE, QUERY AFIP
                automatic_pending_range = true;
			}
			else
			{
				return false;
			}

			// oK.
			return true;
		}

		/// <summary>
		/// Turns the week/month/year combos into ddMMyy strings. The week index picks days 01–07,
		/// 08–14 or 15–21. The fourth week runs from 22 to the month's last day. Years outside
		/// 2000–9999 give "00". With no week selected, both days stay "00".
		/// </summary>
		private void _get_range_form_download_afip(ref string from, ref string to)
		{
			DateTime dt;
			DateTime dtfin;

			//
			string s_month;
			string s_year;
			string s_range_from;
			string xnum;
			//
			int i_month;
			int i_year;
			int i_week;

			//
			string day_from = "00";
			string day_to = "00";
			string month_from = "00";
			string year_from = "00";

			//
			s_range_from = this.download_week_combo.Text.Trim();
			s_month = this.download_month_combo.Text.Trim();
			s_year = this.download_year_combo.Text.Trim();
			//
			i_month = this.download_month_combo.SelectedIndex;
			// Throws on empty or non-numeric text, and the caller turns that into a format error.
			i_year = System.Convert.ToInt32(this.download_year_combo.Text);
			i_week = this.download_week_combo.SelectedIndex;

			//
			if ((i_year < 2000) || (i_year > 9999))
			{
				year_from = "00";
			}
			else
			{
				xnum = i_year.ToString().Trim();
				year_from = xnum.Substring(2, 2);
			}

			//
			month_from = (i_month + 1).ToString("D2");

			//
			switch (i_week)
			{
				case 0:
					day_from = "01";
					day_to = "07";
					break;
				case 1:
					day_from = "08";
					day_to = "14";
					break;
				case 2:
					day_from = "15";
					day_to = "21";
					break;
				case 3:
					day_from = "22";

					//
					dt = new DateTime(System.Convert.ToInt32("20" + year_from), System.Convert.ToInt32(month_from), 1);
					// Last day of the month, found by taking the first day, adding a month and
					// going back a day. For February 2024 that is 29, giving "220224" to "290224".
					dtfin = dt.AddMonths(1).AddDays(-1);
					day_to = dtfin.Day.ToString("D2");
					break;
			}

			//
			from = day_from + month_from + year_from;
			to = day_to + month_from + year_from;
		}

		private string _download_custrom_to()
		{
			return "";
		}

		/// <summary>
		/// Publishes on a worker and then, when the configured level is ToPUBLISH, runs a silent
		/// confirm.
		/// </summary>
		private void btn_publish_Click(object sender, EventArgs e)
		{
			// Perform action
			this._publish_execute_command();

			// Confirm
			if (this._get_confirmation_report_level() == this._CONFIRMATION_REPORT_LEVEL_ToPUBLISH)
			{
				this._confirm_execute_command();
			}
            btn_publish.Focus();
        }

		/// <summary>
		/// Same wait pattern as the downloads. On each poll the status also shows
		/// Model.PublishingCurrentFile, which is read on the UI thread while the worker runs.
		/// Afterwards the lists refresh unless the user cancelled, whether or not publishing
		/// succeeded.
		/// </summary>
		private void _publish_execute_command()
		{
			bool ok = false;
			string err_msg = "";

			//
			if (this._thread_comm_in_progress == true)
			{
				return;
			}

			//
			this._thread_comm_try_cancel = false;

			//
			this._message(true, "Espere...");

			try
			{
				this._thread_comm_in_progress = true;
				this._thread_comm = new System.Threading.Thread(_thread_comm_publish);
				this._thread_comm.Start();

			}
			catch (System.Exception exc)
			{
				return;
			}

			//
			this._gui_thread_start();

			//
			while (
				(this._thread_comm_in_progress == true)
				&&
				(this._thread_comm_try_cancel == false)
			)
			{
				// Sleep
				System.Threading.Thread.Sleep(300);

				// Feedback info message
				this._thread_comm_message(this.model.PublishingCurrentFile);

				// circular...
				Application.DoEvents();
			}

			// try kill thread
			try
			{
				this._thread_comm.Abort();
			}
			catch { }

			try
			{
				this._thread_comm.Join();
			}
			catch { }

			//
			try
			{
				this._thread_comm = null;
			}
			catch { }

			//
			this._gui_thread_end();

			//
			ok = this._thread_comm_return_ok;
			err_msg = this._thread_comm_return_error_msg;

			// The lists are rebuilt after a failed publish as well; only a cancelled one skips the
			// rebuild.
			if (this._thread_comm_try_cancel == false)
			{
				this._update_list_downloaded(CTD: this.reports_combo_box.Text != "AFIP");
				this._update_list_published();
			}

			this._message(ok, err_msg);

			_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
		}

		/// <summary>
		/// As in the other workers, an exception (or the abort that Cancel ends the wait with) clears
		/// the in-progress flag, so later commands run.
		/// </summary>
		private void _thread_comm_publish()
		{
			try
			{
				// Model.Publish writes its message straight into the shared field through ref.
				this._thread_comm_return_ok = this.model.Publish(ref this._thread_comm_return_error_msg);

				//
				this._thread_comm_in_progress = false;

			}
			catch (System.Exception exc)
			{
				// The failure is the result, unless Cancel has already set it.
				if (this._thread_comm_try_cancel == false)
				{
					this._thread_comm_return_ok = false;
					this._thread_comm_return_error_msg = exc.Message;
				}
				this._thread_comm_in_progress = false;
				return;
			}
		}

		/// <summary>
		/// Toggles the config panel. While the file list is visible, the config panel opens.
		/// Otherwise a panel is open, so the settings are saved and the panel closed. Only-download
		/// mode is then checked again, and the quick port and range controls are reloaded so edits
		/// made in the panel appear here.
		/// </summary>
		private void btn_config_Click(object sender, EventArgs e)
		{
			// hide / show panel config
			if (this.panel_file_list.Visible == true)
			{
				this.ConfigShow();
			}
			else
			{
				this.ConfigHide();

				OnlyDownloadMode_EnableDisable();

				//Storing config for dynamic speed...
				config_port_easy_setting_load();
				config_ranges_easy_setting_load();
			}

            _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
            btn_config.Focus();
		}

		/// <summary>
		/// During an operation, Cancel stores a failed "Cancelado" result and sets the cancel flag.
		/// The wait loop sees the flag within one 300 ms poll and aborts the worker. With nothing
		/// running, it closes any open panel without calling SaveConfig.
		/// </summary>
		private void btn_cancel_Click(object sender, EventArgs e)
		{
            // We don't want to disable this button and don't reactivate anymore
			if (_thread_comm_in_progress == true)
            {
				// Disabled before the flags change, and DoEvents lets that state paint first.
				btn_cancel.Enabled = false;
				System.Windows.Forms.Application.DoEvents();

                //
                this._thread_comm_return_ok = false;
                this._thread_comm_return_error_msg = "Cancelado";

                //
                this._thread_comm_try_cancel = true;
            }
			else
			{
				this._hide_extra_panels();
				_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
			}
            btn_cancel.Focus();
        }

		/// <summary>
		/// Same toggle as btn_config_Click, for the About panel. Closing goes through AboutHide,
		/// which also saves panel_config.
		/// </summary>
		private void btn_about_Click(object sender, EventArgs e)
		{
			// hide / show panel config
			if (this.panel_file_list.Visible == true)
			{
				this.AboutShow();
			}
			else
			{
				this.AboutHide();

				OnlyDownloadMode_EnableDisable();

				//Storing config for dynamic speed...
				config_port_easy_setting_load();
				config_ranges_easy_setting_load();
			}

			_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
            btn_config.Focus();
		}

		/// <summary>
		/// Shows the config panel in place of the file list. If LoadConfig fails, an error is shown
		/// and the file list comes back. If it succeeds, btn_config becomes "Aceptar", the other
		/// actions are disabled except Cancel, and the status is cleared.
		/// </summary>
		public void ConfigShow()
		{
			this.panel_file_list.Hide();

			this.panel_config.Show();
			this.panel_config.Dock = System.Windows.Forms.DockStyle.Fill;

			// Load config
			if (this.panel_config.LoadConfig() == false)
			{
				this._message(false, "Error al cargar archivo de configuración XML");
				this._hide_extra_panels();
			}
			else
			{
				this.panel_base.Refresh();

				this.btn_config.Text = "&Aceptar";
				this.btn_download.Enabled = false;
				this.btn_publish.Enabled = false;
				this.btn_confirm.Enabled = false;
				this.btn_cancel.Enabled = true;
				this.btn_check_conection.Enabled = false;
				this.btn_about.Enabled = false;

				this.error_description_text_box.Text = "";
				this.label3.Text = "";
			}
		}
		/// <summary>
		/// Like ConfigShow, but for About: Cancel and About are disabled too, so btn_config
		/// ("Aceptar") is the only way out. If LoadConfig fails, the panel stays open.
		/// </summary>
		public void AboutShow()
		{
			this.panel_file_list.Hide();

			this.panel_about.Show();
			this.panel_about.Dock = System.Windows.Forms.DockStyle.Fill;

			// Load config
			if (this.panel_config.LoadConfig() == false)
			{
				this._message(false, "Error al cargar archivo de configuración XML");
			}
			else
			{
				this.panel_base.Refresh();

				this.btn_config.Text = "&Aceptar";
				this.btn_download.Enabled = false;
				this.btn_publish.Enabled = false;
				this.btn_confirm.Enabled = false;
				this.btn_cancel.Enabled = false;
				this.btn_about.Enabled = false;
                this.btn_check_conection.Enabled = false;

				this.error_description_text_box.Text = "";
				this.label3.Text = "";
			}
		}

		/// <summary>
		/// Saves the panel's settings before returning to the file list.
		/// </summary>
		public void ConfigHide()
		{
			// Save config
			this.panel_config.SaveConfig();

			// Closing
			this._hide_extra_panels();
		}

		public void AboutHide()
		{
			// Save config
			this.panel_config.SaveConfig();

			// Closing
			this._hide_extra_panels();
		}

		/// <summary>
		/// Restores the normal view: config and about panels hidden, file list shown, btn_config
		/// labelled "Configurar", every action enabled and Cancel disabled.
		/// </summary>
		private void _hide_extra_panels()
		{
			this.panel_config.Hide();
			this.panel_about.Hide();
			this.panel_file_list.Show();
			this.panel_base.Refresh();

			this.btn_config.Text = "&Configurar";
			this.btn_config.Enabled = true;
			this.btn_download.Enabled = true;
			this.btn_publish.Enabled = true;
			this.btn_confirm.Enabled = true;
			this.btn_cancel.Enabled = false;
			this.btn_about.Enabled = true;
            this.btn_check_conection.Enabled = true;
		}

		/// <summary>
		/// Shows a status line. Failures are logged in full, then only the part between the first
		/// and second '-' is shown: "Error #530 - No se pudo cargar..." shows " No se pudo
		/// cargar...". Text without a '-' throws on index 1, and the full text is kept. Empty text
		/// leaves the status unchanged.
		/// </summary>
		private void _message(bool ok, string msg)
		{
			if (ok == false)
			{
				DebugLog.Write(msg);

				try
				{
					msg = msg.Split('-')[1];
				}
				catch { }
			}

			if (msg != "")
			{
				this.label3.Text = "Estado:";
				this.error_description_text_box.Text = msg;
				this.error_description_text_box.ForeColor = ((ok == true) ? SystemColors.ControlText : Color.Red);
				this.tableLayoutPanel1.Refresh();
			}
		}

		/// <summary>
		/// Returns whatever the status line currently shows.
		/// </summary>
		private string _message_get()
		{
			return this.error_description_text_box.Text;
		}

		/// <summary>
		/// Reads a date from fixed positions in the file name: characters 35–38 as the year, 39–40
		/// as the month and 41–42 as the day, giving "yyyy/MM/dd". Names shorter than 43 characters
		/// return "".
		/// </summary>
		private string _get_date_of_filename_downloaded(string file_name)
		{
			string date = "";

			//
			try
			{
				date += file_name.Substring(35, 4);
				date += "/";
				date += file_name.Substring(39, 2);
				date += "/";
				date += file_name.Substring(41, 2);
			}
			catch
			{
				return "";
			}

			//
			return date;
		}

		/// <summary>
		/// The CTD flag selects Model.FolderDownloadCTD instead of FolderDownload. ExpiratedSubmit
		/// is refreshed as a side effect.
		/// </summary>
		private void _update_list_downloaded(bool CTD=false)
		{
			if (CTD == true)
			{
				this._upate_list(this.list_downloaded, this.model.FolderDownloadCTD, false, ref this.ExpiratedSubmit);
			}
			else
			{
				this._upate_list(this.list_downloaded, this.model.FolderDownload, false, ref  this.ExpiratedSubmit);
			}
		}

		/// <summary>
		/// Published rows are never checked for expiry, so their flag is thrown away.
		/// </summary>
		private void _update_list_published()
		{
			//
			bool ignore = false;

			//
			this._upate_list(this.list_published, this.model.FolderPublished, true, ref ignore);
		}

		/// <summary>
		/// Rebuilds a list from the "*.pem" files in path. For each file it updates its metadata
		/// XML from the .txt companion if needed, reads the period, date, error and transaction
		/// number, and adds a five-column row. Downloaded rows that are overdue are painted red and
		/// set any_files_expired. Any exception, such as a missing folder, stops the rebuild
		/// quietly, leaving the rows added so far.
		/// </summary>
		private void _upate_list(ListView obj, string path, bool is_published, ref bool any_files_expired)
		{
			System.IO.DirectoryInfo dirInfo = null;
			System.IO.FileInfo[] files = null;
			string[] litems = null;

			// default

			any_files_expired = false;

			try
			{
				// Clear

				obj.Columns.Clear();
				obj.Items.Clear();
				obj.Clear();
                obj.View = System.Windows.Forms.View.Details;
                obj.GridLines = true;
                obj.FullRowSelect = true;

                // On Linux, a monospaced system font is tried; if it cannot be created, the
                // designer font stays.
                if (Tools.Runtime_OS_is_linux()) {
                    try {
                        obj.Font = new Font("Ubuntu Mono", 9.75F);
                    } catch {
                    }
                }

				//
				obj.Columns.Add("Período", 210);
				obj.Columns.Add("!", 20);
				obj.Columns.Add("Archivo", 600);
				obj.Columns.Add((is_published == true ? "Presentado" : "Descargado"), 90);
				obj.Columns.Add((is_published == true ? "Transacción" : "Información"), 90);

				// Columns.Clear and Items.Clear do not remove handlers, so MouseUp is unsubscribed
				// before it is subscribed again on every rebuild.
				if (is_published == true) {
					obj.MouseUp -= new MouseEventHandler(this.Obj_MouseUp);
					obj.MouseUp += new MouseEventHandler(this.Obj_MouseUp);
				} else {
					obj.MouseUp -= new MouseEventHandler(this.Obj_Download_MouseUp);
					obj.MouseUp += new MouseEventHandler(this.Obj_Download_MouseUp);
				}

				//
				dirInfo = new System.IO.DirectoryInfo(path);
				files = dirInfo.GetFiles("*.pem");

				//
				System.Collections.Generic.List<string> lnames = new List<string>();
				System.Collections.Generic.List<string> lfullpaths = new List<string>();
				System.Collections.Generic.List<string> ldates = new List<string>();
				System.Collections.Generic.List<string> lperiod = new List<string>();
				// Names and paths are copied out first, so the DirectoryInfo and FileInfo
				// references can be dropped before the slower per-file work.
				int nfiles = files.Length;
				for (int i = 0; i < nfiles; i++)
				{
					lnames.Add(files[i].Name);
					lfullpaths.Add(files[i].FullName);
					ldates.Add(this._get_date_of_filename_downloaded(files[i].Name));
					lperiod.Add("");
				}

				// Free handlers
				try
				{
					dirInfo = null;
					files = null;
				}
				catch { }
                try {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                 } catch { }

				//
				for (int i = 0; i < nfiles; i++)
				{
					// Load file xml and metadata file from dll txtformat
					string file_full_metadata_xml_name = lfullpaths[i] + ".xml";
					string file_full_metadata_txt_name = lfullpaths[i] + ".txt";
					this._xml_metadata_file_from_dll_evaluate(file_full_metadata_txt_name, file_full_metadata_xml_name);

					string f_transaction_number = "";
					string f_publication_date = "";
					string f_error_description = "";
					string f_period = "";
					this._xml_metadata_file_get_info(file_full_metadata_xml_name, ref f_transaction_number, ref f_error_description, ref f_publication_date, ref f_period);
					// On Windows, bare line feeds become CR+LF, so multi-line error texts keep
					// their breaks where they are shown.
					if (Tools.Runtime_OS_is_linux() == false) {
						f_error_description = f_error_description.Replace("\n", "\r\n");
					}

					litems = new string[5];
					litems[0] = f_period;						// Período
					litems[1] = lperiod[i];						/* Espacio para ! */
                    litems[2] = lnames[i];						// Archivo
					// Published rows show the publication date from the XML. Downloaded rows show
					// the date cut from the file name.
					litems[3] = ((is_published == true) ? f_publication_date : ldates[i]);		// Presentado / Descargado
					litems[4] = ((is_published == true) ? f_transaction_number : f_error_description);	// Información

					//
                    ListViewItem lvi = new ListViewItem(litems);

					//
					string tt_msg = "";
					try
					{
						// Math.Min keeps error texts shorter than 20 characters from throwing.
						tt_msg = f_error_description.Substring(0, Math.Min(20, f_error_description.Length));
					}
					catch { }

					//
					lvi.ToolTipText = "(Click Derecho)  " + tt_msg;
					lvi.ForeColor = Color.Empty;

					// Information about this file expiration timeout submittion
					if (is_published == false)
					{
						// Expiry is judged from the period text only, which _is_expired_submit
						// reads.
						if (this._is_expired_submit(f_period) == true)
						{
							lvi.ForeColor = Color.Red;
							any_files_expired = true;
						}
					}

					// Add Row
					obj.Items.Add(lvi);

					//
					obj.ShowItemToolTips = true;
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Any mouse button opens the context menu for the downloaded list and updates the path
		/// box.
		/// </summary>
		private void Obj_Download_MouseUp(object sender, MouseEventArgs e)
		{
			// El menu se mostrará en el evento del up del mouse evaluando top and left click...
			if ((e.Button == MouseButtons.Right) || (e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Middle))
			{
				this.list_mouse_evaluate_action(this.list_downloaded);
				this.list_update_full_path(this.list_downloaded);
			}
		}
		private void Obj_MouseUp(object sender, MouseEventArgs e)
		{
			// El menu se mostrará en el evento del up del mouse evaluando top and left click...
			if ((e.Button == MouseButtons.Right) || (e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Middle))
			{
				this.list_mouse_evaluate_action(this.list_published);
				this.list_update_full_path(this.list_published);
			}
		}

		/// <summary>
		/// Opens the context menu for a list unless a menu is already open or a click is still
		/// being handled. The info item is enabled only when the selected row has both a file name
		/// and text in its last column.
		/// </summary>
		private void list_mouse_evaluate_action(ListView list)
		{
			string selected_file_name = "";
			bool any_file_selected = false;
			string selected_file_name_log_info = "";
			string f = "";
			bool any_file_selected_and_info = false;

			//
			if (this.flag_list_mouse_evaluate == true)
			{
				return;
			}

			//
			if (this.is_show_fly_menu_activated == true)
			{
				return;
			}

			//
			this.flag_list_mouse_evaluate = true;

			// Si no hay elemento seleccionado directamente no se muestra el menu
			any_file_selected = this.is_there_files_in_list(list, ref selected_file_name, ref selected_file_name_log_info);
			any_file_selected_and_info = false;
			if ((any_file_selected == true) && (selected_file_name != "") && (selected_file_name_log_info != ""))
			{
				any_file_selected_and_info = true;
			}

			//
			f = this._get_folder_list(list);

			//
			this.show_fly_menu(
				(list == this.list_downloaded) ? true : false,
				f,
				selected_file_name,
				any_file_selected_and_info,
				selected_file_name_log_info,
				any_file_selected
			);

			//
			this.flag_list_mouse_evaluate = false;
		}

		/// <summary>
		/// Builds a new context menu at the cursor. The folder, file and info values go into the
		/// fly_menu_param_* fields that the click handlers read later. The activation flag set here
		/// is cleared only by the menu's Closed event. Confirming is disabled in show-only mode.
		/// </summary>
		private void show_fly_menu(bool is_download, string folder, string file_name, bool show_info, string info, bool is_selected)
		{
			this.is_show_fly_menu_activated = true;

			//
			ContextMenuStrip MyPopupMenu = new ContextMenuStrip();
			//
			ToolStripMenuItem MnuFolder = new ToolStripMenuItem("Abrir carpeta de destino");
			MnuFolder.Click += new System.EventHandler(this.MnuOpenFolder_Click);
			this.fly_menu_param_folder = folder;

			//
			ToolStripMenuItem MnuFileXML = new ToolStripMenuItem("Visualizar contenido");
			MnuFileXML.Enabled = is_selected;
			MnuFileXML.Click += new System.EventHandler(this.MnuFileXML_Click);
			this.fly_menu_param_file_name = file_name;

			//
			ToolStripMenuItem MnuUpdateList = new ToolStripMenuItem("Actualizar lista");
			MnuUpdateList.Click += new System.EventHandler(this.MnuUpdateList_Click);

			//
			ToolStripMenuItem MnuFileInfo = new ToolStripMenuItem((is_download == true ? "Ver error del archivo" : "Ver Transacción"));
			MnuFileInfo.Enabled = show_info;
			MnuFileInfo.Click += new System.EventHandler(this.MnuFileInfo_Click);
			this.fly_menu_param_info = info;

			//
			ToolStripMenuItem MnuFileDownloadConfirm = new ToolStripMenuItem("Confirmar todas las descargas");
			MnuFileDownloadConfirm.Enabled = !this.mode_show_info_only;
			MnuFileDownloadConfirm.Click += new System.EventHandler(this.mnuFileDownloadConfirm_Click);
			this.fly_menu_param_file_name = file_name;

			//
			MyPopupMenu.Closed += new ToolStripDropDownClosedEventHandler(this.ToolStripoMenuFly_Closed);

			//
			MyPopupMenu.Items.Add(MnuFolder);
			MyPopupMenu.Items.Add(MnuFileXML);
			MyPopupMenu.Items.Add(MnuUpdateList);
			MyPopupMenu.Items.Add(MnuFileInfo);
			MyPopupMenu.Items.Add(MnuFileDownloadConfirm);

			//
			MyPopupMenu.Show(System.Windows.Forms.Cursor.Position);
		}

		/// <summary>
		/// Reads the first selected row: column 2 for the file name and column 4 for the error or
		/// transaction text. It returns true even if those cells are empty. It returns false with
		/// nothing selected or when a cell is missing.
		/// </summary>
		private bool is_there_files_in_list(ListView list, ref string file_name, ref string file_name_log_info)
		{
			//
			file_name = "";
			file_name_log_info = "";

			//
			try
			{
				ListView.SelectedListViewItemCollection selected_items = list.SelectedItems;
				if (selected_items.Count > 0)
				{
					ListViewItem selected_item = selected_items[0];
					//
					file_name = selected_item.SubItems[2].Text;
					file_name_log_info = selected_item.SubItems[4].Text;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			//
			return true;
		}

		private void MnuFileXML_Click(object sender, EventArgs e)
		{
			this._show_xml_file_decoded(this.fly_menu_param_folder, this.fly_menu_param_file_name);
		}

		private void _show_xml_file_decoded(string folder, string file_name)
		{
			string f;
			string f_decode;

			// Config
			this.XmlConfigLoad();

			//
			if (this.cfg_msg_error != "")
			{
				return;
			}

			//
			f = System.IO.Path.Combine(folder, file_name);
			f_decode = f + ".decode.xml";

			//
			if (Tools.DecodePEMfile(f, f_decode) == false)
			{
				this.cfg = null;
				return;
			}

			//
			try
			{
				System.Diagnostics.Process.Start(f_decode);
			}
			catch { }

			//
			this.cfg = null;
			_compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity();
		}

		/// <summary>
		/// Disposes the previous info window before making a new one, so only one is open. It shows
		/// the stored file name and info, scrolled to the end.
		/// </summary>
		private void MnuFileInfo_Click(object sender, EventArgs e)
		{
			try
			{
				//
				try
				{
					if (this._tooltip != null)
					{
						this._tooltip.Dispose();
					}
				}
				catch { }

				//
				_tooltip = new DownloadedFullToolTip(
					"Información: " + fly_menu_param_file_name,
					fly_menu_param_info
				);

				// Variante mostrar information con foco...
				_tooltip.Show();
				_tooltip.scroll_to_end();
			}
			catch { }
		}

		/// <summary>
		/// Uses the path box, so the selected file (or the list's folder when no row is selected)
		/// is what the file manager opens.
		/// </summary>
		private void MnuOpenFolder_Click(object sender, EventArgs e)
		{
			this._selected_file_in_filemanager(this.txtFileFullPath.Text);
		}

		private void mnuFileDownloadConfirm_Click(object sender, EventArgs e)
		{
			this._confirm_execute_command(true);
		}

		/// <summary>
		/// Refreshes only while the file list is visible, not over an open panel.
		/// </summary>
		private void MnuUpdateList_Click(object sender, EventArgs e)
		{
			if (this.panel_file_list.Visible == true)
			{
				this._update_list_downloaded(CTD: this.reports_combo_box.Text != "AFIP");
				this._update_list_published();
			}
		}

		/// <summary>
		/// Lets list_mouse_evaluate_action open menus again.
		/// </summary>
		private void show_fly_menu_close()
		{
			this.is_show_fly_menu_activated = false;
		}

		private void ToolStripoMenuFly_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			this.show_fly_menu_close();
		}

		/// <summary>
		/// Decides whether a downloaded report counts as overdue for submission, which paints its
		/// row red. It reads the trimmed period text as _build_period_download_to_show writes it,
		/// "yyyy/MM/dd - dd (month name)": the month from the date, and the period's last day
		/// from after the " - ". A Z range, or any text it cannot read, returns false, so the row
		/// keeps its default colour.
		/// </summary>
		private bool _is_expired_submit(string period)
		{
			try
			{
				// Example: "2024/03/15 - 21 (marzo)" gives a start of 15 March 2024 and a last day
				// of "21". On 10 April, March is the month before and the day is past 5, so the
				// result is true. On 3 April it is false.
				DateTime period_from = DateTime.ParseExact(period.Trim().Substring(0, 10), "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
				string s_last_day = period.Trim().Substring(period.Trim().IndexOf(" - ") + 3, 2);
				//
				int i_month_number = period_from.Month;

				//
				if (i_month_number < DateTime.Today.Month)
				{
					// The month before is overdue only after day 5; an older month always is.
					if ((i_month_number + 1) == DateTime.Today.Month)
					{
						if (DateTime.Today.Day > 5)
						{
							return true;
						}
						return false;
					}

					return true;
				}

				// In the current month, the check fires only on days 13, 20 and 27. It returns
				// true when the period's last day is below that day. On every other day of the
				// month the result is false.
				if (i_month_number == DateTime.Today.Month)
				{
					int today = DateTime.Today.Day;

					// Example: on 13 March, a March period ending on day 07 counts as overdue,
					// because 7 < 13.
					if (today == 13 && Convert.ToInt32(s_last_day) < 13)
					{
						return true;
					}
					if (today == 20 && Convert.ToInt32(s_last_day) < 20)
					{
						return true;
					}
					if (today == 27 && Convert.ToInt32(s_last_day) < 27)
					{
						return true;
					}
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Fills in the period of a metadata XML that lacks one. If the XML already has a period,
		/// or there is no .txt companion, it does nothing. Otherwise the value after ':' on the
		/// .txt's second line becomes the period start and the third line's value its end. The file
		/// name and period are then written to the XML. Any error, such as a missing line, is
		/// logged and the XML is left as it was.
		/// </summary>
		private void _xml_metadata_file_from_dll_evaluate(string file_metadata_txt, string file_metadata_xml)
		{
			string f_transaction_number = "";
			string f_publication_date = "";
			string f_error_description = "";
			string f_period = "";

			//
			string download_date_to = "";
			string download_date_from = "";
			StreamReader sr = null;

			//
			this._xml_metadata_file_get_info(file_metadata_xml, ref f_transaction_number, ref f_error_description, ref f_publication_date, ref f_period);
			if (f_period.Trim() != "")
			{
				// The file is ok.
				return;
			}

			// Hay razones para intentar la decodificación... verificando si el archivo de metadata txt esta ahi.
			if (System.IO.File.Exists(file_metadata_txt) == false)
			{
				return;
			}

			// Readtxt file to get period data
			try
			{
				sr = new StreamReader(file_metadata_txt);
				// The first line of the .txt is skipped.
				sr.ReadLine();
				download_date_to = sr.ReadLine();
				download_date_from = sr.ReadLine();
				sr.Close();
				sr.Dispose();
				sr = null;

				//
				download_date_to = download_date_to.Substring(download_date_to.IndexOf(":") + 1).Trim();
				download_date_from = download_date_from.Substring(download_date_from.IndexOf(":") + 1).Trim();
				//
				f_period = this._build_period_download_to_show(download_date_to, download_date_from);

				// Actualizar el archivo de metadata a partir del metadata txt
				string file_name = Path.GetFileNameWithoutExtension(file_metadata_xml);
				this._xml_metadata_file_create(file_name, file_metadata_xml, null, null, null, f_period);
			}
			catch (Exception exc)
			{
				DebugLog.Write("_xml_metadata_file_from_dll_evaluate() - file_metadata_txt: " + file_metadata_txt + " - file_metadata_xml: " + file_metadata_xml + " - Error: " + exc.Message);
			}

			try
			{
				sr = null;
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
			}
			catch { }
		}

		/// <summary>
		/// Reads the four metadata values from an XML file. On any exception only
		/// transaction_number is reset to empty. The other outputs keep whatever was assigned
		/// before the throw, and callers start them at empty.
		/// </summary>
		private void _xml_metadata_file_get_info(string file_full_name, ref string transaction_number, ref string publication_error_description, ref string publication_date, ref string period)
		{
			// default 
			transaction_number = "";

			//
			XmlSupport xs = null;

			//
			try
			{
				xs = new XmlSupport(file_full_name);
				transaction_number = xs.GetValue("publication_transaction_number");
				publication_error_description = xs.GetValue("publication_error_description");
				publication_date = xs.GetValue("publication_date");
				period = xs.GetValue("period");
				//
				xs = null;

				// Free
				try
				{
					System.GC.Collect();
					System.GC.WaitForPendingFinalizers();
				}
				catch { }
			}
			catch
			{
				transaction_number = "";
			}
		}

		/// <summary>
		/// Formats a period for display. If either value is shorter than 6 characters, it is
		/// treated as a Z range and padded to 4 digits: "12" and "345" give "  ( 0012 z - 0345 z
		/// )", and unparsable numbers show "0000". Otherwise both are ddMMyy: "010324" and "070324"
		/// give "2024/03/01 - 07" plus the month name in the current culture. Null or bad input
		/// gives "".
		/// </summary>
		private string _build_period_download_to_show(string from, string to)
		{
			bool show_z_number = false;
			string r;

			//
			try
			{
				if ((from == null) || (to == null))
				{
					return "";
				}

				//
				if (from.Length < 6) show_z_number = true;
				if (to.Length < 6) show_z_number = true;

				//
				if (show_z_number == true)
				{
					int fromn = 0;
					int ton = 0;
					string sfromn = "";
					string stoon = "";

					// from
					try
					{
						fromn = System.Convert.ToInt32(from);
						sfromn = fromn.ToString("D4");
					}
					catch
					{
						sfromn = "0000";
					}

					// to
					try
					{
						ton = System.Convert.ToInt32(to);
						stoon = ton.ToString("D4");
					}
					catch
					{
						stoon = "0000";
					}

					// Leading spaces and parentheses make this text fail the date parse in
					// _is_expired_submit, so Z ranges are never marked overdue.
					r = "  ( " + sfromn + " z - " + stoon + " z )";
				}
				else
				{
					string sfrom_dia = from.Substring(0, 2);
					string sfrom_mes = from.Substring(2, 2);
					string sfrom_anio = from.Substring(4, 2);
					string sto_dia = to.Substring(0, 2);
					string sto_mes = to.Substring(2, 2);
					string sto_anio = to.Substring(4, 2);
					r = "20" + sfrom_anio + "/"
						+ sfrom_mes + "/"
						+ sfrom_dia + " - "
						+ sto_dia + " ("
						+ System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(System.Convert.ToInt32(sfrom_mes))
						+ ")";
				}

				// ok
				return r;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// If the metadata XML already exists, the call is handed to _xml_metadata_file_update.
		/// Otherwise a new file is written with a header, five elements and a closing root, with
		/// null values written as empty elements. Errors are logged, not thrown.
		/// </summary>
		private void _xml_metadata_file_create(string file_name, string file_full_name, string publication_transaction_number, string publication_error_description, string publication_date, string period)
		{
			try
			{
				System.IO.StreamWriter myFile = null;
				if (System.IO.File.Exists(file_full_name) == true)
				{
					this._xml_metadata_file_update(file_name, file_full_name, publication_transaction_number, publication_error_description, publication_date, period);
					return;
				}

				//
				using (myFile = new StreamWriter(file_full_name))
				{
					this._xml_head(ref myFile);

					myFile.WriteLine("  <file_name>" + ((file_name == null) ? "" : file_name) + "</file_name>");
					myFile.WriteLine("  <publication_transaction_number>" + ((publication_transaction_number == null) ? "" : publication_transaction_number) + "</publication_transaction_number>");
					myFile.WriteLine("  <publication_error_description>" + ((publication_error_description == null) ? "" : publication_error_description) + "</publication_error_description>");
					myFile.WriteLine("  <publication_date>" + ((publication_date == null) ? "" : publication_date) + "</publication_date>");
					myFile.WriteLine("  <period>" + ((period == null) ? "" : period) + "</period>");

					this._xml_tail(ref myFile);

					//
					myFile.Flush();

				}

				//
				try
				{
					myFile.Close();
					myFile.Dispose();
				}
				catch { }

				// Free
				try
				{
					myFile = null;
					System.GC.Collect();
					System.GC.WaitForPendingFinalizers();
				}
				catch { }
			}
			catch (System.Exception exc)
			{
				DebugLog.Write("_xml_metadata_file_create() - Error: " + exc.Message);
			}
		}

		/// <summary>
		/// Writes the XML declaration, opens the root element and records Program.APP_VERSION.
		/// </summary>
		private void _xml_head(ref StreamWriter file)
		{
			file.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			file.WriteLine("<VelsaRex>");
			file.WriteLine("  <version>" + Program.APP_VERSION.Trim() +"</version>");
		}

		/// <summary>
		/// Closes the root element opened by _xml_head.
		/// </summary>
		private void _xml_tail(ref StreamWriter file)
		{
			file.WriteLine("</VelsaRex>");
		}

		/// <summary>
		/// Every field is written, but XmlSupport.SetValue leaves a field given as null as it is.
		/// _xml_metadata_file_from_dll_evaluate passes only the file name and the period.
		/// </summary>
		private void _xml_metadata_file_update(string file_name, string file_full_name, string publication_transaction_number, string publication_error_description, string publication_date, string period)
		{
			XmlSupport xs = null;

			//
			try
			{
				// Each SetValue targets an element with the same name that
				// _xml_metadata_file_create writes.
				xs = new XmlSupport(file_full_name);
				xs.SetValue("file_name", file_name);
				xs.SetValue("publication_transaction_number", publication_transaction_number);
				xs.SetValue("publication_error_description", publication_error_description);
				xs.SetValue("publication_date", publication_date);
				xs.SetValue("period", period);
				//
				xs = null;
			}
			catch (System.Exception exc)
			{
				DebugLog.Write("_xml_metadata_file_update() - Error: " + exc.Message);
			}

			// Free
			try
			{
				xs = null;
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
			}
			catch { }
		}

		/// <summary>
		/// Runs on FormClosing. If a worker exists or is flagged, it is aborted and joined and the
		/// flags are cleared. An open document browser is finished.
		/// </summary>
		private void _close_app()
		{
			// thread_comm
			if ((this._thread_comm_in_progress == true) || (this._thread_comm != null))
			{
				// try kill thread
				try
				{
					this._thread_comm.Abort();
				}
				catch { }

				try
				{
					this._thread_comm.Join();
				}
				catch { }

				//
				try
				{
					this._thread_comm_in_progress = false;
				}
				catch { }

				//
				try
				{
					this._thread_comm_try_cancel = true;
				}
				catch { }
			}

			//
			if (this._document_browser != null)
			{
				this._document_browser.Finish();
			}
		}

		private void _compatibilityWithMonoLinux_ActiveThisForm_AfterOtherActivity()
		{
			// Sin este refresco los botones interactúan pero realizan acción y presentan
			// la correcta imagen del estado (habilitado, presionado, deshabilitado)
			// pero NO se refleja en la imagen del boton sin perder el foco o hacer un clic
			// sobre ellos.
			this._disable_buttons_in_mode_show_info_only();

			//
			ComponentResourceManager resources = new ComponentResourceManager(typeof(WinFormMain));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));

			// Just to be sure
			this.Enabled = true;
			this.Activate();
			this.Focus();
			this.Refresh();
		}

		#endregion

		// ***************************************************************
		// ***************************************************************
		// GENERATED IN ONLY
		#region .

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormMain));
			this.btn_config = new System.Windows.Forms.Button();
			this.btn_download = new System.Windows.Forms.Button();
			this.btn_publish = new System.Windows.Forms.Button();
			this.btn_confirm = new System.Windows.Forms.Button();
			this.btn_cancel = new System.Windows.Forms.Button();
			this.txtFileFullPath = new System.Windows.Forms.TextBox();
			this.report_label = new System.Windows.Forms.Label();
			this.panel_main = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.EPSONLOGOMAIN = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBoxEPSONLOGO = new System.Windows.Forms.PictureBox();
			this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
			this.lbl_app_version = new System.Windows.Forms.Label();
			this.panel_operative = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btn_check_conection = new System.Windows.Forms.Button();
			this.btn_about = new System.Windows.Forms.Button();
			this.panel_base = new System.Windows.Forms.Panel();
			this.panel_file_list = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.label_doc_browser = new System.Windows.Forms.Label();
			this.reports_combo_box = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
			this.panelEasyComunnication = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.config_port_easy = new System.Windows.Forms.ComboBox();
			this.panelEasyPortBaudrate = new System.Windows.Forms.TableLayoutPanel();
			this.label5 = new System.Windows.Forms.Label();
			this.config_serie_easy = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.config_ip_easy = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.config_baudrate_easy = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.config_timeout_easy = new System.Windows.Forms.ComboBox();
			this.list_downloaded = new System.Windows.Forms.ListView();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
			this.label10 = new System.Windows.Forms.Label();
			this.download_range_types_combo = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
			this.download_week_label = new System.Windows.Forms.Label();
			this.download_week_combo = new System.Windows.Forms.ComboBox();
			this.download_month_label = new System.Windows.Forms.Label();
			this.download_month_combo = new System.Windows.Forms.ComboBox();
			this.download_year_combo = new System.Windows.Forms.ComboBox();
			this.download_year_label = new System.Windows.Forms.Label();
			this.download_date_from_label = new System.Windows.Forms.Label();
			this.download_date_from_datepicker = new System.Windows.Forms.DateTimePicker();
			this.download_date_to_label = new System.Windows.Forms.Label();
			this.download_date_to_datepicker = new System.Windows.Forms.DateTimePicker();
			this.download_z_num_from_label = new System.Windows.Forms.Label();
			this.download_z_num_from_box = new System.Windows.Forms.TextBox();
			this.download_z_num_to_label = new System.Windows.Forms.Label();
			this.download_z_num_to_box = new System.Windows.Forms.TextBox();
			this.label_published = new System.Windows.Forms.Label();
			this.list_published = new System.Windows.Forms.ListView();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.error_description_text_box = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panel_main.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.EPSONLOGOMAIN.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxEPSONLOGO)).BeginInit();
			this.tableLayoutPanel6.SuspendLayout();
			this.panel_operative.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panel_base.SuspendLayout();
			this.panel_file_list.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel9.SuspendLayout();
			this.panelEasyComunnication.SuspendLayout();
			this.panelEasyPortBaudrate.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel7.SuspendLayout();
			this.tableLayoutPanel8.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_config
			// 
			this.btn_config.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_config.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_config.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_config.Location = new System.Drawing.Point(7, 0);
			this.btn_config.Margin = new System.Windows.Forms.Padding(7, 0, 7, 7);
			this.btn_config.Name = "btn_config";
			this.btn_config.Size = new System.Drawing.Size(124, 44);
			this.btn_config.TabIndex = 0;
			this.btn_config.Text = "&Configurar";
			this.btn_config.UseVisualStyleBackColor = true;
			this.btn_config.Click += new System.EventHandler(this.btn_config_Click);
			// 
			// btn_download
			// 
			this.btn_download.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_download.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_download.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_download.Location = new System.Drawing.Point(7, 58);
			this.btn_download.Margin = new System.Windows.Forms.Padding(7);
			this.btn_download.Name = "btn_download";
			this.btn_download.Size = new System.Drawing.Size(124, 44);
			this.btn_download.TabIndex = 1;
			this.btn_download.Text = "&Descargar";
			this.btn_download.UseVisualStyleBackColor = true;
			this.btn_download.Click += new System.EventHandler(this.btn_download_Click);
			// 
			// btn_publish
			// 
			this.btn_publish.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_publish.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_publish.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_publish.Location = new System.Drawing.Point(7, 116);
			this.btn_publish.Margin = new System.Windows.Forms.Padding(7);
			this.btn_publish.Name = "btn_publish";
			this.btn_publish.Size = new System.Drawing.Size(124, 44);
			this.btn_publish.TabIndex = 2;
			this.btn_publish.Text = "&Presentar";
			this.btn_publish.UseVisualStyleBackColor = true;
			this.btn_publish.Click += new System.EventHandler(this.btn_publish_Click);
			// 
			// btn_confirm
			// 
			this.btn_confirm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_confirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_confirm.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_confirm.Location = new System.Drawing.Point(7, 174);
			this.btn_confirm.Margin = new System.Windows.Forms.Padding(7);
			this.btn_confirm.Name = "btn_confirm";
			this.btn_confirm.Size = new System.Drawing.Size(124, 44);
			this.btn_confirm.TabIndex = 3;
			this.btn_confirm.Text = "Con&firmar Todas";
			this.btn_confirm.UseVisualStyleBackColor = true;
			this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);
			// 
			// btn_cancel
			// 
			this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_cancel.Enabled = false;
			this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_cancel.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_cancel.Location = new System.Drawing.Point(7, 232);
			this.btn_cancel.Margin = new System.Windows.Forms.Padding(7);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(124, 44);
			this.btn_cancel.TabIndex = 4;
			this.btn_cancel.Text = "Cance&lar";
			this.btn_cancel.UseVisualStyleBackColor = true;
			this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
			// 
			// txtFileFullPath
			// 
			this.txtFileFullPath.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtFileFullPath.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtFileFullPath.Location = new System.Drawing.Point(3, 510);
			this.txtFileFullPath.Name = "txtFileFullPath";
			this.txtFileFullPath.ReadOnly = true;
			this.txtFileFullPath.Size = new System.Drawing.Size(1065, 18);
			this.txtFileFullPath.TabIndex = 12;
			this.txtFileFullPath.TabStop = false;
			// 
			// report_label
			// 
			this.report_label.AutoSize = true;
			this.report_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.report_label.Location = new System.Drawing.Point(3, 3);
			this.report_label.Margin = new System.Windows.Forms.Padding(3);
			this.report_label.Name = "report_label";
			this.report_label.Size = new System.Drawing.Size(117, 11);
			this.report_label.TabIndex = 3;
			this.report_label.Text = "Listar reportes:";
			// 
			// panel_main
			// 
			this.panel_main.ColumnCount = 1;
			this.panel_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panel_main.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.panel_main.Controls.Add(this.panel_operative, 0, 1);
			this.panel_main.Controls.Add(this.tableLayoutPanel1, 0, 2);
			this.panel_main.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_main.Location = new System.Drawing.Point(0, 0);
			this.panel_main.Name = "panel_main";
			this.panel_main.RowCount = 3;
			this.panel_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
			this.panel_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panel_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.panel_main.Size = new System.Drawing.Size(1233, 650);
			this.panel_main.TabIndex = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(80)))), ((int)(((byte)(154)))));
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.07241F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.92759F));
			this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel6, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.EPSONLOGOMAIN, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(1227, 64);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// EPSONLOGOMAIN
			// 
			this.EPSONLOGOMAIN.ColumnCount = 1;
			this.EPSONLOGOMAIN.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.EPSONLOGOMAIN.Controls.Add(this.pictureBoxEPSONLOGO, 0, 0);
			this.EPSONLOGOMAIN.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EPSONLOGOMAIN.Location = new System.Drawing.Point(3, 3);
			this.EPSONLOGOMAIN.Name = "EPSONLOGOMAIN";
			this.EPSONLOGOMAIN.RowCount = 1;
			this.EPSONLOGOMAIN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.EPSONLOGOMAIN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.EPSONLOGOMAIN.Size = new System.Drawing.Size(399, 58);
			this.EPSONLOGOMAIN.TabIndex = 2;
			// 
			// pictureBoxEPSONLOGO
			// 
			this.pictureBoxEPSONLOGO.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxEPSONLOGO.ErrorImage = null;
			this.pictureBoxEPSONLOGO.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEPSONLOGO.Image")));
			this.pictureBoxEPSONLOGO.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxEPSONLOGO.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxEPSONLOGO.MaximumSize = new System.Drawing.Size(300, 300);
			this.pictureBoxEPSONLOGO.Name = "pictureBoxEPSONLOGO";
			this.pictureBoxEPSONLOGO.Size = new System.Drawing.Size(300, 58);
			this.pictureBoxEPSONLOGO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxEPSONLOGO.TabIndex = 4;
			this.pictureBoxEPSONLOGO.TabStop = false;
			// 
			// tableLayoutPanel6
			// 
			this.tableLayoutPanel6.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel6.ColumnCount = 1;
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel6.Controls.Add(this.lbl_app_version, 0, 1);
			this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel6.Location = new System.Drawing.Point(408, 3);
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			this.tableLayoutPanel6.RowCount = 2;
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel6.Size = new System.Drawing.Size(816, 58);
			this.tableLayoutPanel6.TabIndex = 1;
			// 
			// lbl_app_version
			// 
			this.lbl_app_version.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_app_version.AutoSize = true;
			this.lbl_app_version.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.lbl_app_version.ForeColor = System.Drawing.Color.White;
			this.lbl_app_version.Location = new System.Drawing.Point(777, 35);
			this.lbl_app_version.Margin = new System.Windows.Forms.Padding(6);
			this.lbl_app_version.Name = "lbl_app_version";
			this.lbl_app_version.Size = new System.Drawing.Size(33, 11);
			this.lbl_app_version.TabIndex = 0;
			this.lbl_app_version.Text = "v.: ";
			// 
			// panel_operative
			// 
			this.panel_operative.ColumnCount = 3;
			this.panel_operative.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.panel_operative.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panel_operative.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
			this.panel_operative.Controls.Add(this.tableLayoutPanel5, 2, 0);
			this.panel_operative.Controls.Add(this.panel_base, 1, 0);
			this.panel_operative.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_operative.Location = new System.Drawing.Point(3, 73);
			this.panel_operative.Name = "panel_operative";
			this.panel_operative.RowCount = 1;
			this.panel_operative.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panel_operative.Size = new System.Drawing.Size(1227, 539);
			this.panel_operative.TabIndex = 1;
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.ColumnCount = 1;
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel5.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel5.Location = new System.Drawing.Point(1080, 3);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			this.tableLayoutPanel5.RowCount = 2;
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.Size = new System.Drawing.Size(144, 533);
			this.tableLayoutPanel5.TabIndex = 0;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.btn_config);
			this.flowLayoutPanel1.Controls.Add(this.btn_download);
			this.flowLayoutPanel1.Controls.Add(this.btn_publish);
			this.flowLayoutPanel1.Controls.Add(this.btn_confirm);
			this.flowLayoutPanel1.Controls.Add(this.btn_cancel);
			this.flowLayoutPanel1.Controls.Add(this.btn_check_conection);
			this.flowLayoutPanel1.Controls.Add(this.btn_about);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 28);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(138, 502);
			this.flowLayoutPanel1.TabIndex = 2;
			// 
			// btn_check_conection
			// 
			this.btn_check_conection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_check_conection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_check_conection.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_check_conection.Location = new System.Drawing.Point(7, 290);
			this.btn_check_conection.Margin = new System.Windows.Forms.Padding(7);
			this.btn_check_conection.Name = "btn_check_conection";
			this.btn_check_conection.Size = new System.Drawing.Size(124, 44);
			this.btn_check_conection.TabIndex = 5;
			this.btn_check_conection.Text = "&Verificar Conexión";
			this.btn_check_conection.UseVisualStyleBackColor = true;
			this.btn_check_conection.Click += new System.EventHandler(this.btn_check_conection_Click);
			// 
			// btn_about
			// 
			this.btn_about.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_about.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_about.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_about.Location = new System.Drawing.Point(7, 348);
			this.btn_about.Margin = new System.Windows.Forms.Padding(7);
			this.btn_about.Name = "btn_about";
			this.btn_about.Size = new System.Drawing.Size(124, 44);
			this.btn_about.TabIndex = 6;
			this.btn_about.Text = "Ace&rca de";
			this.btn_about.UseVisualStyleBackColor = true;
			this.btn_about.Click += new System.EventHandler(this.btn_about_Click);
			// 
			// panel_base
			// 
			this.panel_base.Controls.Add(this.panel_file_list);
			this.panel_base.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_base.Location = new System.Drawing.Point(3, 3);
			this.panel_base.Name = "panel_base";
			this.panel_base.Size = new System.Drawing.Size(1071, 533);
			this.panel_base.TabIndex = 2;
			// 
			// panel_file_list
			// 
			this.panel_file_list.ColumnCount = 1;
			this.panel_file_list.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panel_file_list.Controls.Add(this.tableLayoutPanel3, 0, 0);
			this.panel_file_list.Controls.Add(this.tableLayoutPanel9, 0, 1);
			this.panel_file_list.Controls.Add(this.tableLayoutPanel4, 0, 2);
			this.panel_file_list.Controls.Add(this.list_downloaded, 0, 3);
			this.panel_file_list.Controls.Add(this.label_published, 0, 4);
			this.panel_file_list.Controls.Add(this.list_published, 0, 5);
			this.panel_file_list.Controls.Add(this.txtFileFullPath, 0, 6);
			this.panel_file_list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_file_list.Location = new System.Drawing.Point(0, 0);
			this.panel_file_list.Name = "panel_file_list";
			this.panel_file_list.RowCount = 7;
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.panel_file_list.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.panel_file_list.Size = new System.Drawing.Size(1071, 533);
			this.panel_file_list.TabIndex = 1;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 3;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 129F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 174F));
			this.tableLayoutPanel3.Controls.Add(this.report_label, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.label_doc_browser, 2, 0);
			this.tableLayoutPanel3.Controls.Add(this.reports_combo_box, 1, 0);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(1065, 21);
			this.tableLayoutPanel3.TabIndex = 7;
			// 
			// label_doc_browser
			// 
			this.label_doc_browser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label_doc_browser.AutoSize = true;
			this.label_doc_browser.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label_doc_browser.Location = new System.Drawing.Point(896, 3);
			this.label_doc_browser.Margin = new System.Windows.Forms.Padding(3);
			this.label_doc_browser.Name = "label_doc_browser";
			this.label_doc_browser.Size = new System.Drawing.Size(166, 11);
			this.label_doc_browser.TabIndex = 2;
			this.label_doc_browser.Text = "Visualizar Comprobantes";
			this.label_doc_browser.Visible = true;
			this.label_doc_browser.Click += new System.EventHandler(this.label_doc_browser_Click);
			this.label_doc_browser.MouseEnter += new System.EventHandler(this.label_doc_browser_MouseEnter);
			this.label_doc_browser.MouseLeave += new System.EventHandler(this.label_doc_browser_MouseLeave);
			// 
			// reports_combo_box
			// 
			this.reports_combo_box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.reports_combo_box.DropDownWidth = 63;
			this.reports_combo_box.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.reports_combo_box.FormattingEnabled = true;
			this.reports_combo_box.Items.AddRange(new object[] {
            "AFIP",
            "CTD"});
			this.reports_combo_box.Location = new System.Drawing.Point(129, 0);
			this.reports_combo_box.Margin = new System.Windows.Forms.Padding(0);
			this.reports_combo_box.Name = "reports_combo_box";
			this.reports_combo_box.Size = new System.Drawing.Size(66, 19);
			this.reports_combo_box.TabIndex = 4;
			this.reports_combo_box.SelectedIndexChanged += new System.EventHandler(this.config_list_reports_change_SelectedIndexChanged);
			// 
			// tableLayoutPanel9
			// 
			this.tableLayoutPanel9.ColumnCount = 3;
			this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 206F));
			this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel9.Controls.Add(this.panelEasyComunnication, 0, 0);
			this.tableLayoutPanel9.Controls.Add(this.panelEasyPortBaudrate, 1, 0);
			this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel9.Location = new System.Drawing.Point(3, 30);
			this.tableLayoutPanel9.Name = "tableLayoutPanel9";
			this.tableLayoutPanel9.RowCount = 1;
			this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel9.Size = new System.Drawing.Size(1065, 21);
			this.tableLayoutPanel9.TabIndex = 8;
			// 
			// panelEasyComunnication
			// 
			this.panelEasyComunnication.AutoSize = true;
			this.panelEasyComunnication.ColumnCount = 2;
			this.panelEasyComunnication.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
			this.panelEasyComunnication.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 88F));
			this.panelEasyComunnication.Controls.Add(this.label1, 0, 0);
			this.panelEasyComunnication.Controls.Add(this.config_port_easy, 1, 0);
			this.panelEasyComunnication.Location = new System.Drawing.Point(0, 0);
			this.panelEasyComunnication.Margin = new System.Windows.Forms.Padding(0);
			this.panelEasyComunnication.Name = "panelEasyComunnication";
			this.panelEasyComunnication.RowCount = 1;
			this.panelEasyComunnication.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panelEasyComunnication.Size = new System.Drawing.Size(195, 19);
			this.panelEasyComunnication.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 11);
			this.label1.TabIndex = 0;
			this.label1.Text = "Comunicación:";
			// 
			// config_port_easy
			// 
			this.config_port_easy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.config_port_easy.DropDownWidth = 85;
			this.config_port_easy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.config_port_easy.FormattingEnabled = true;
			this.config_port_easy.Items.AddRange(new object[] {
            "USB",
            "SERIE",
            "ETHERNET"});
			this.config_port_easy.Location = new System.Drawing.Point(107, 0);
			this.config_port_easy.Margin = new System.Windows.Forms.Padding(0);
			this.config_port_easy.Name = "config_port_easy";
			this.config_port_easy.Size = new System.Drawing.Size(88, 19);
			this.config_port_easy.TabIndex = 0;
			this.config_port_easy.SelectedIndexChanged += new System.EventHandler(this.config_port_easy_SelectedIndexChanged);
			// 
			// panelEasyPortBaudrate
			// 
			this.panelEasyPortBaudrate.AutoSize = true;
			this.panelEasyPortBaudrate.ColumnCount = 4;
			this.panelEasyPortBaudrate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.panelEasyPortBaudrate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.panelEasyPortBaudrate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.panelEasyPortBaudrate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.panelEasyPortBaudrate.Controls.Add(this.label5, 0, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.config_serie_easy, 1, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.label4, 0, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.config_ip_easy, 1, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.label2, 2, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.config_baudrate_easy, 3, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.label6, 2, 0);
			this.panelEasyPortBaudrate.Controls.Add(this.config_timeout_easy, 3, 0);
			this.panelEasyPortBaudrate.Location = new System.Drawing.Point(206, 0);
			this.panelEasyPortBaudrate.Margin = new System.Windows.Forms.Padding(0);
			this.panelEasyPortBaudrate.Name = "panelEasyPortBaudrate";
			this.panelEasyPortBaudrate.RowCount = 1;
			this.panelEasyPortBaudrate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.panelEasyPortBaudrate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.panelEasyPortBaudrate.Size = new System.Drawing.Size(500, 21);
			this.panelEasyPortBaudrate.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label5.Location = new System.Drawing.Point(105, 3);
			this.label5.Margin = new System.Windows.Forms.Padding(3);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(68, 1);
			this.label5.TabIndex = 0;
			this.label5.Text = "Interfaz:";
			this.label5.Visible = false;
			// 
			// config_serie_easy
			// 
			this.config_serie_easy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.config_serie_easy.DropDownWidth = 97;
			this.config_serie_easy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.config_serie_easy.FormattingEnabled = true;
			this.config_serie_easy.Location = new System.Drawing.Point(400, 0);
			this.config_serie_easy.Margin = new System.Windows.Forms.Padding(0);
			this.config_serie_easy.Name = "config_serie_easy";
			this.config_serie_easy.Size = new System.Drawing.Size(100, 19);
			this.config_serie_easy.TabIndex = 0;
			this.config_serie_easy.SelectedIndexChanged += new System.EventHandler(this.config_serie_easy_SelectedIndexChanged);
			this.config_serie_easy.Enter += new System.EventHandler(this.config_serie_easy_Enter);
			this.config_serie_easy.MouseClick += new System.Windows.Forms.MouseEventHandler(this.config_serie_easy_MouseClick);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label4.Location = new System.Drawing.Point(3, 3);
			this.label4.Margin = new System.Windows.Forms.Padding(3);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 1);
			this.label4.TabIndex = 0;
			this.label4.Text = "Dirección IP:";
			this.label4.Visible = false;
			// 
			// config_ip_easy
			// 
			this.config_ip_easy.DropDownWidth = 207;
			this.config_ip_easy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.config_ip_easy.Items.AddRange(new object[] {
            "http://192.168.1.1:80",
            "https://192.168.1.1:8433"});
			this.config_ip_easy.Location = new System.Drawing.Point(190, 0);
			this.config_ip_easy.Margin = new System.Windows.Forms.Padding(0);
			this.config_ip_easy.Name = "config_ip_easy";
			this.config_ip_easy.Size = new System.Drawing.Size(210, 19);
			this.config_ip_easy.TabIndex = 0;
			this.config_ip_easy.Visible = false;
			this.config_ip_easy.SelectedIndexChanged += new System.EventHandler(this.config_ip_easy_SelectedIndexChanged);
			this.config_ip_easy.TextChanged += new System.EventHandler(this.config_ip_easy_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label2.Location = new System.Drawing.Point(105, 4);
			this.label2.Margin = new System.Windows.Forms.Padding(3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 11);
			this.label2.TabIndex = 0;
			this.label2.Text = " Velocidad:";
			this.label2.Visible = false;
			// 
			// config_baudrate_easy
			// 
			this.config_baudrate_easy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.config_baudrate_easy.DropDownWidth = 77;
			this.config_baudrate_easy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.config_baudrate_easy.FormattingEnabled = true;
			this.config_baudrate_easy.Items.AddRange(new object[] {
            "115200",
            "57600",
            "38400",
            "19200",
            "9600"});
			this.config_baudrate_easy.Location = new System.Drawing.Point(400, 1);
			this.config_baudrate_easy.Margin = new System.Windows.Forms.Padding(0);
			this.config_baudrate_easy.Name = "config_baudrate_easy";
			this.config_baudrate_easy.Size = new System.Drawing.Size(80, 19);
			this.config_baudrate_easy.TabIndex = 0;
			this.config_baudrate_easy.Visible = false;
			this.config_baudrate_easy.SelectedIndexChanged += new System.EventHandler(this.config_baudrate_easy_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label6.Location = new System.Drawing.Point(3, 4);
			this.label6.Margin = new System.Windows.Forms.Padding(3);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 11);
			this.label6.TabIndex = 0;
			this.label6.Text = " Timeout(ms):";
			this.label6.Visible = false;
			// 
			// config_timeout_easy
			// 
			this.config_timeout_easy.Dock = System.Windows.Forms.DockStyle.Fill;
			this.config_timeout_easy.DropDownWidth = 207;
			this.config_timeout_easy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.config_timeout_easy.Items.AddRange(new object[] {
            "0",
            "200",
            "500",
            "1000",
            "5000",
            "60000"});
			this.config_timeout_easy.Location = new System.Drawing.Point(190, 1);
			this.config_timeout_easy.Margin = new System.Windows.Forms.Padding(0);
			this.config_timeout_easy.Name = "config_timeout_easy";
			this.config_timeout_easy.Size = new System.Drawing.Size(210, 19);
			this.config_timeout_easy.TabIndex = 0;
			this.config_timeout_easy.Visible = false;
			this.config_timeout_easy.SelectedIndexChanged += new System.EventHandler(this.config_timeout_easy_SelectedIndexChanged);
			this.config_timeout_easy.TextChanged += new System.EventHandler(this.config_timeout_easy_TextChanged);
			// 
			// list_downloaded
			// 
			this.list_downloaded.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list_downloaded.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.list_downloaded.FullRowSelect = true;
			this.list_downloaded.HideSelection = false;
			this.list_downloaded.Location = new System.Drawing.Point(3, 84);
			this.list_downloaded.MultiSelect = false;
			this.list_downloaded.Name = "list_downloaded";
			this.list_downloaded.Size = new System.Drawing.Size(1065, 197);
			this.list_downloaded.TabIndex = 10;
			this.list_downloaded.UseCompatibleStateImageBehavior = false;
			this.list_downloaded.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.list_downloaded_ItemSelectionChanged);
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.ColumnCount = 2;
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 205F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel7, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel8, 1, 0);
			this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 57);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 1;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.Size = new System.Drawing.Size(1065, 21);
			this.tableLayoutPanel4.TabIndex = 9;
			// 
			// tableLayoutPanel7
			// 
			this.tableLayoutPanel7.AutoSize = true;
			this.tableLayoutPanel7.ColumnCount = 2;
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 54F));
			this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 54F));
			this.tableLayoutPanel7.Controls.Add(this.label10, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.download_range_types_combo, 1, 0);
			this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel7.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			this.tableLayoutPanel7.RowCount = 1;
			this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel7.Size = new System.Drawing.Size(205, 21);
			this.tableLayoutPanel7.TabIndex = 3;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.label10.Location = new System.Drawing.Point(3, 3);
			this.label10.Margin = new System.Windows.Forms.Padding(3);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(47, 11);
			this.label10.TabIndex = 0;
			this.label10.Text = "Rango:";
			// 
			// download_range_types_combo
			// 
			this.download_range_types_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.download_range_types_combo.DropDownWidth = 138;
			this.download_range_types_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.download_range_types_combo.FormattingEnabled = true;
			this.download_range_types_combo.Items.AddRange(new object[] {
            "AFIP",
            "Fecha",
            "Cierre Z",
			"Pendiente"});
			this.download_range_types_combo.Location = new System.Drawing.Point(54, 0);
			this.download_range_types_combo.Margin = new System.Windows.Forms.Padding(0);
			this.download_range_types_combo.Name = "download_range_types_combo";
			this.download_range_types_combo.Size = new System.Drawing.Size(141, 19);
			this.download_range_types_combo.TabIndex = 0;
			this.download_range_types_combo.SelectedIndexChanged += new System.EventHandler(this.config_type_range_download_easy_SelectedIndexChanged);
			// 
			// tableLayoutPanel8
			// 
			this.tableLayoutPanel8.AutoSize = true;
			this.tableLayoutPanel8.ColumnCount = 6;
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
			this.tableLayoutPanel8.Controls.Add(this.download_week_label, 0, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_week_combo, 1, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_month_label, 2, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_month_combo, 3, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_year_combo, 5, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_year_label, 4, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_date_from_label, 0, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_date_from_datepicker, 1, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_date_to_label, 2, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_date_to_datepicker, 3, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_z_num_from_label, 0, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_z_num_from_box, 1, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_z_num_to_label, 2, 0);
			this.tableLayoutPanel8.Controls.Add(this.download_z_num_to_box, 3, 0);
			this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel8.Location = new System.Drawing.Point(205, 0);
			this.tableLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel8.Name = "tableLayoutPanel8";
			this.tableLayoutPanel8.RowCount = 1;
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel8.Size = new System.Drawing.Size(860, 21);
			this.tableLayoutPanel8.TabIndex = 3;
			// 
			// download_week_label
			// 
			this.download_week_label.AutoSize = true;
			this.download_week_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_week_label.Location = new System.Drawing.Point(315, 3);
			this.download_week_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_week_label.Name = "download_week_label";
			this.download_week_label.Size = new System.Drawing.Size(54, 1);
			this.download_week_label.TabIndex = 0;
			this.download_week_label.Text = "Semana:";
			// 
			// download_week_combo
			// 
			this.download_week_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.download_week_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.download_week_combo.FormattingEnabled = true;
			this.download_week_combo.Items.AddRange(new object[] {
            "Primera Semana: 01 - 07",
            "Segunda Semana: 08 - 14",
            "Tercera Semana: 15 - 21",
            "Cuarta  Semana: 22 - 31"});
			this.download_week_combo.Location = new System.Drawing.Point(372, 0);
			this.download_week_combo.Margin = new System.Windows.Forms.Padding(0);
			this.download_week_combo.Name = "download_week_combo";
			this.download_week_combo.Size = new System.Drawing.Size(196, 19);
			this.download_week_combo.TabIndex = 0;
			this.download_week_combo.SelectedIndexChanged += new System.EventHandler(this.download_week_download_easy_SelectedIndexChanged);
			// 
			// download_month_label
			// 
			this.download_month_label.AutoSize = true;
			this.download_month_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_month_label.Location = new System.Drawing.Point(315, -16);
			this.download_month_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_month_label.Name = "download_month_label";
			this.download_month_label.Size = new System.Drawing.Size(40, 11);
			this.download_month_label.TabIndex = 0;
			this.download_month_label.Text = " Mes:";
			// 
			// download_month_combo
			// 
			this.download_month_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.download_month_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.download_month_combo.FormattingEnabled = true;
			this.download_month_combo.Items.AddRange(new object[] {
            "Enero",
            "Febrero",
            "Marzo",
            "Abril",
            "Mayo",
            "Junio",
            "Julio",
            "Agosto",
            "Septiembre",
            "Octubre",
            "Noviembre",
            "Diciembre"});
			this.download_month_combo.Location = new System.Drawing.Point(372, -19);
			this.download_month_combo.Margin = new System.Windows.Forms.Padding(0);
			this.download_month_combo.MaxDropDownItems = 12;
			this.download_month_combo.Name = "download_month_combo";
			this.download_month_combo.Size = new System.Drawing.Size(100, 19);
			this.download_month_combo.TabIndex = 0;
			this.download_month_combo.SelectedIndexChanged += new System.EventHandler(this.download_month_download_easy_SelectedIndexChanged);
			// 
			// download_year_combo
			// 
			this.download_year_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.download_year_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.download_year_combo.FormattingEnabled = true;
			this.download_year_combo.Items.AddRange(new object[] {
            "2010",
            "2011",
            "2012",
            "2013",
            "2014",
            "2015",
            "2016",
            "2017",
            "2018",
            "2019",
            "2020",
            "2021",
            "2022",
            "2023",
            "2024",
            "2025",
            "2026",
            "2027",
            "2028",
            "2029",
            "2030",
            "2031",
            "2032",
            "2033",
            "2034",
            "2035",
            "2036",
            "2037",
            "2038",
            "2039",
            "2040"});
			this.download_year_combo.Location = new System.Drawing.Point(53, 1);
			this.download_year_combo.Margin = new System.Windows.Forms.Padding(0);
			this.download_year_combo.MaxDropDownItems = 10;
			this.download_year_combo.Name = "download_year_combo";
			this.download_year_combo.Size = new System.Drawing.Size(53, 19);
			this.download_year_combo.TabIndex = 0;
			this.download_year_combo.SelectedIndexChanged += new System.EventHandler(this.download_year_download_easy_SelectedIndexChanged);
			// 
			// download_year_label
			// 
			this.download_year_label.AutoSize = true;
			this.download_year_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_year_label.Location = new System.Drawing.Point(3, 4);
			this.download_year_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_year_label.Name = "download_year_label";
			this.download_year_label.Size = new System.Drawing.Size(33, 11);
			this.download_year_label.TabIndex = 0;
			this.download_year_label.Text = "Año:";
			// 
			// download_date_from_label
			// 
			this.download_date_from_label.AutoSize = true;
			this.download_date_from_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_date_from_label.Location = new System.Drawing.Point(3, 3);
			this.download_date_from_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_date_from_label.Name = "download_date_from_label";
			this.download_date_from_label.Size = new System.Drawing.Size(47, 1);
			this.download_date_from_label.TabIndex = 0;
			this.download_date_from_label.Text = "Desde:";
			this.download_date_from_label.Visible = false;
			// 
			// download_date_from_datepicker
			// 
			this.download_date_from_datepicker.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(80)))), ((int)(((byte)(154)))));
			this.download_date_from_datepicker.CalendarTitleForeColor = System.Drawing.Color.White;
			this.download_date_from_datepicker.Location = new System.Drawing.Point(687, 0);
			this.download_date_from_datepicker.Margin = new System.Windows.Forms.Padding(0);
			this.download_date_from_datepicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.download_date_from_datepicker.Name = "download_date_from_datepicker";
			this.download_date_from_datepicker.Size = new System.Drawing.Size(173, 18);
			this.download_date_from_datepicker.TabIndex = 0;
			this.download_date_from_datepicker.Visible = false;
			this.download_date_from_datepicker.TextChanged += new System.EventHandler(this.download_date_from_download_easy_SelectedIndexChanged);
			// 
			// download_date_to_label
			// 
			this.download_date_to_label.AutoSize = true;
			this.download_date_to_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_date_to_label.Location = new System.Drawing.Point(3, -16);
			this.download_date_to_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_date_to_label.Name = "download_date_to_label";
			this.download_date_to_label.Size = new System.Drawing.Size(47, 11);
			this.download_date_to_label.TabIndex = 0;
			this.download_date_to_label.Text = "Hasta:";
			this.download_date_to_label.Visible = false;
			// 
			// download_date_to_datepicker
			// 
			this.download_date_to_datepicker.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(80)))), ((int)(((byte)(154)))));
			this.download_date_to_datepicker.CalendarTitleForeColor = System.Drawing.Color.White;
			this.download_date_to_datepicker.Location = new System.Drawing.Point(687, -19);
			this.download_date_to_datepicker.Margin = new System.Windows.Forms.Padding(0);
			this.download_date_to_datepicker.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.download_date_to_datepicker.Name = "download_date_to_datepicker";
			this.download_date_to_datepicker.Size = new System.Drawing.Size(173, 18);
			this.download_date_to_datepicker.TabIndex = 0;
			this.download_date_to_datepicker.Visible = false;
			this.download_date_to_datepicker.TextChanged += new System.EventHandler(this.download_date_to_download_easy_SelectedIndexChanged);
			// 
			// download_z_num_from_label
			// 
			this.download_z_num_from_label.AutoSize = true;
			this.download_z_num_from_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_z_num_from_label.Location = new System.Drawing.Point(56, 3);
			this.download_z_num_from_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_z_num_from_label.Name = "download_z_num_from_label";
			this.download_z_num_from_label.Size = new System.Drawing.Size(47, 1);
			this.download_z_num_from_label.TabIndex = 0;
			this.download_z_num_from_label.Text = "Desde:";
			this.download_z_num_from_label.Visible = false;
			// 
			// download_z_num_from_box
			// 
			this.download_z_num_from_box.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.download_z_num_from_box.Location = new System.Drawing.Point(634, 3);
			this.download_z_num_from_box.MaxLength = 4;
			this.download_z_num_from_box.Name = "download_z_num_from_box";
			this.download_z_num_from_box.Size = new System.Drawing.Size(50, 11);
			this.download_z_num_from_box.TabIndex = 0;
			this.download_z_num_from_box.Visible = false;
			this.download_z_num_from_box.TextChanged += new System.EventHandler(this.download_z_num_from_download_easy_SelectedIndexChanged);
			// 
			// download_z_num_to_label
			// 
			this.download_z_num_to_label.AutoSize = true;
			this.download_z_num_to_label.Font = new System.Drawing.Font("Lucida Console", 8.25F);
			this.download_z_num_to_label.Location = new System.Drawing.Point(56, -16);
			this.download_z_num_to_label.Margin = new System.Windows.Forms.Padding(3);
			this.download_z_num_to_label.Name = "download_z_num_to_label";
			this.download_z_num_to_label.Size = new System.Drawing.Size(47, 11);
			this.download_z_num_to_label.TabIndex = 0;
			this.download_z_num_to_label.Text = "Hasta:";
			this.download_z_num_to_label.Visible = false;
			// 
			// download_z_num_to_box
			// 
			this.download_z_num_to_box.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.download_z_num_to_box.Location = new System.Drawing.Point(634, -16);
			this.download_z_num_to_box.MaxLength = 4;
			this.download_z_num_to_box.Name = "download_z_num_to_box";
			this.download_z_num_to_box.Size = new System.Drawing.Size(50, 11);
			this.download_z_num_to_box.TabIndex = 0;
			this.download_z_num_to_box.Visible = false;
			this.download_z_num_to_box.TextChanged += new System.EventHandler(this.download_z_num_to_download_easy_SelectedIndexChanged);
			// 
			// label_published
			// 
			this.label_published.AutoSize = true;
			this.label_published.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_published.Location = new System.Drawing.Point(3, 287);
			this.label_published.Margin = new System.Windows.Forms.Padding(3);
			this.label_published.Name = "label_published";
			this.label_published.Size = new System.Drawing.Size(75, 11);
			this.label_published.TabIndex = 1;
			this.label_published.Text = "Presentado";
			// 
			// list_published
			// 
			this.list_published.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list_published.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.list_published.FullRowSelect = true;
			this.list_published.HideSelection = false;
			this.list_published.Location = new System.Drawing.Point(3, 307);
			this.list_published.MultiSelect = false;
			this.list_published.Name = "list_published";
			this.list_published.Size = new System.Drawing.Size(1065, 197);
			this.list_published.TabIndex = 11;
			this.list_published.UseCompatibleStateImageBehavior = false;
			this.list_published.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.list_published_ItemSelectionChanged);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1012F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 13F));
			this.tableLayoutPanel1.Controls.Add(this.error_description_text_box, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 618);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(1227, 29);
			this.tableLayoutPanel1.TabIndex = 13;
			// 
			// error_description_text_box
			// 
			this.error_description_text_box.BackColor = System.Drawing.SystemColors.Control;
			this.error_description_text_box.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.error_description_text_box.ForeColor = System.Drawing.SystemColors.ControlText;
			this.error_description_text_box.Location = new System.Drawing.Point(64, 3);
			this.error_description_text_box.Name = "error_description_text_box";
			this.error_description_text_box.ReadOnly = true;
			this.error_description_text_box.Size = new System.Drawing.Size(1004, 11);
			this.error_description_text_box.TabIndex = 13;
			this.error_description_text_box.TabStop = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(3, 3);
			this.label3.Margin = new System.Windows.Forms.Padding(3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(0, 11);
			this.label3.TabIndex = 5;
			// 
			// WinFormMain
			// 
			this.ClientSize = new System.Drawing.Size(1233, 650);
			this.Controls.Add(this.panel_main);
			this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "WinFormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VelsaRex";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WinFormMain_FormClosing);
			this.panel_main.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.EPSONLOGOMAIN.ResumeLayout(false);
			this.EPSONLOGOMAIN.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxEPSONLOGO)).EndInit();
			this.tableLayoutPanel6.ResumeLayout(false);
			this.tableLayoutPanel6.PerformLayout();
			this.panel_operative.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.panel_base.ResumeLayout(false);
			this.panel_file_list.ResumeLayout(false);
			this.panel_file_list.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel9.ResumeLayout(false);
			this.tableLayoutPanel9.PerformLayout();
			this.panelEasyComunnication.ResumeLayout(false);
			this.panelEasyComunnication.PerformLayout();
			this.panelEasyPortBaudrate.ResumeLayout(false);
			this.panelEasyPortBaudrate.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanel7.ResumeLayout(false);
			this.tableLayoutPanel7.PerformLayout();
			this.tableLayoutPanel8.ResumeLayout(false);
			this.tableLayoutPanel8.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Stops any running worker and the document browser before the form closes.
		/// </summary>
		private void WinFormMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			this._close_app();
		}

		private void label_ctd_afip_Click(object sender, EventArgs e)
		{
			this._update_list_downloaded();
			this.list_update_full_path(this.list_downloaded);
		}

		private void label_ctd_Click(object sender, EventArgs e)
		{
			this._update_list_downloaded(CTD: true);
			this.list_update_full_path(this.list_downloaded);
		}

		/// <summary>
		/// Underlines the label on hover, and keeps the previous font so MouseLeave can put it
		/// back.
		/// </summary>
		private void label_doc_browser_MouseEnter(object sender, EventArgs e)
		{
			this._label_doc_browser_prev_font = this.label_doc_browser.Font;
			this.label_doc_browser.Font = new Font("Lucida Console", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
		}

		private void label_doc_browser_MouseLeave(object sender, EventArgs e)
		{
			if (this._label_doc_browser_prev_font == null)
			{
				return;
			}
			this.label_doc_browser.Font = this._label_doc_browser_prev_font;
		}

		/// <summary>
		/// One DocumentBrowser is created and reused on later clicks.
		/// </summary>
		private void label_doc_browser_Click(object sender, EventArgs e)
		{
			// There must be only one view displayed at a time
			if (this._document_browser == null)
            {
				this._document_browser = new DocumentBrowser();
            }
			this._document_browser.Show();
		}

		/// <summary>
		/// Builds an AfipCommunication from the config's server, folder, customer, proxy and
		/// security settings and asks it for the CUIT list. A null list means only-download mode,
		/// so publishing is hidden. If the config cannot load, the answer is false (full mode).
		/// This runs on the UI thread every time a panel closes and at startup.
		/// </summary>
		public bool IsOnlyDownloadMode() {
			this.XmlConfigLoad();

        	if (this.cfg_msg_error != "") {
        		return false;
        	}

			AfipCommunication ac = new AfipCommunication(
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
                cfg._SETTING_XML_SECURITY_INDEX
            );

			System.Collections.Generic.List<AfipCommunication.CuitInfo> cuitInfoList = ac.GetCuitInfoList();

			//
			this.cfg = null;
			// An empty but non-null list still counts as full mode; only null switches publishing
			// off.
			if (cuitInfoList == null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps the path box in step with selection changes in either list.
		/// </summary>
		private void list_downloaded_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			this.list_update_full_path(this.list_downloaded);
		}

		private void list_published_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			this.list_update_full_path(this.list_published);
		}

		/// <summary>
		/// Shows the list's folder, or, with a row selected, the folder combined with the file
		/// name. The folder and file fields are set only in the second case and cleared otherwise.
		/// </summary>
		private void list_update_full_path(ListView list)
		{
			string selected_file_name = "";
			bool any_file_selected = false;
			string selected_file_name_log_info = "";
			any_file_selected = this.is_there_files_in_list(list, ref selected_file_name, ref selected_file_name_log_info);
			bool any_file_selected_and_info = false;
			//
			if ((any_file_selected == true) && (selected_file_name != ""))
			{
				any_file_selected_and_info = true;
			}
			//
			string folder = this._get_folder_list(list);
			string file_path = System.IO.Path.Combine(folder, selected_file_name);
			//
			this.txtFileFullPath.Text = folder;
			this.txtFileFullPath_folder = "";
			this.txtFileFullPath_file_name = "";
			//
			if (any_file_selected_and_info == true)
			{
				this.txtFileFullPath.Text = file_path;
				this.txtFileFullPath_folder = folder;
				this.txtFileFullPath_file_name = selected_file_name;
			}
		}

		/// <summary>
		/// The downloaded list's folder follows the report combo: "AFIP" uses FolderDownload and
		/// anything else uses FolderDownloadCTD. The published list always uses FolderPublished.
		/// </summary>
		private string _get_folder_list(ListView list)
		{
			string folder = "";

			//
			if (list == this.list_downloaded)
			{
				if (this.reports_combo_box.Text == "AFIP")
				{
					folder = this.model.FolderDownload;
				}
				else
				{
					folder = this.model.FolderDownloadCTD;
				}
			}
			else
			{
				folder = this.model.FolderPublished;
			}

			//
			return folder;
		}

		/// <summary>
		/// The trimmed combo text is compared case-insensitively with "AFIP" and "CTD". Any other
		/// value leaves the list as it is, but the path box is still updated.
		/// </summary>
		private void config_list_reports_change()
		{
			string type_list = "";

			//
			try
			{
				type_list = this.reports_combo_box.Text;
			}
			catch
			{
				type_list = "";
			}
			type_list = type_list.Trim();

			//
			if (type_list.ToUpper() == "AFIP")
			{
				this._update_list_downloaded(CTD: false);
			}
			else if (type_list.ToUpper() == "CTD")
			{
				this._update_list_downloaded(CTD: true);
			}
			//
			this.list_update_full_path(this.list_downloaded);
		}

		/// <summary>
		/// Rearranges panelEasyPortBaudrate for the chosen port type, then saves the port settings.
		/// The visibility checks stop a repeated choice from adding controls twice. USB removes all
		/// eight controls, and the Ethernet branch adds only the IP pair.
		/// </summary>
		private void config_port_easy_change()
		{
			string port_type = "";

			//
			try
			{
				port_type = this.config_port_easy.Text;
			}
			catch
			{
				port_type = "";
			}
			port_type = port_type.Trim();

			//
			if (port_type.ToUpper() == ("SERIE").ToUpper())
			{
				if (this.label5.Visible == false)
				{
					// Hide ethernet
					this.label4.Visible = false;
					this.config_ip_easy.Visible = false;
					// Removing and then re-adding at fixed cells puts each label and combo pair
					// into columns 0–3.
					this.panelEasyPortBaudrate.Controls.Remove(this.label4);
					this.panelEasyPortBaudrate.Controls.Remove(this.config_ip_easy);
					this.panelEasyPortBaudrate.Controls.Remove(this.label6);
					this.panelEasyPortBaudrate.Controls.Remove(this.config_timeout_easy);

					// Add serial
					this.label5.Visible = true;
					this.config_serie_easy.Visible = true;
					this.label2.Visible = true;
					this.config_baudrate_easy.Visible = true;
					this.panelEasyPortBaudrate.Controls.Add(this.label5, 0, 0);
					this.panelEasyPortBaudrate.Controls.Add(this.config_serie_easy, 1, 0);
					this.panelEasyPortBaudrate.Controls.Add(this.label2, 2, 0);
					this.panelEasyPortBaudrate.Controls.Add(this.config_baudrate_easy, 3, 0);
				}
			}
			else if (port_type.ToUpper() == ("ETHERNET").ToUpper())
			{
				if (this.label4.Visible == false)
				{
					// Hide serie
					this.label5.Visible = false;
					this.config_serie_easy.Visible = false;
					this.label2.Visible = false;
					this.config_baudrate_easy.Visible = false;
					this.panelEasyPortBaudrate.Controls.Remove(this.label5);
					this.panelEasyPortBaudrate.Controls.Remove(this.config_serie_easy);
					this.panelEasyPortBaudrate.Controls.Remove(this.label2);
					this.panelEasyPortBaudrate.Controls.Remove(this.config_baudrate_easy);

					// Add ehteernet
					this.label4.Visible = true;
					this.config_ip_easy.Visible = true;
					this.panelEasyPortBaudrate.Controls.Add(this.label4, 0, 0);
					this.panelEasyPortBaudrate.Controls.Add(this.config_ip_easy, 1, 0);
				}
			}
			else if (port_type.ToUpper() == ("USB").ToUpper())
			{
				// Fix old display error erasing controls
				this.panelEasyPortBaudrate.Controls.Remove(this.label4);
				this.panelEasyPortBaudrate.Controls.Remove(this.config_ip_easy);
				this.panelEasyPortBaudrate.Controls.Remove(this.label6);
				this.panelEasyPortBaudrate.Controls.Remove(this.config_timeout_easy);
				//
				this.panelEasyPortBaudrate.Controls.Remove(this.label5);
				this.panelEasyPortBaudrate.Controls.Remove(this.config_serie_easy);
				this.panelEasyPortBaudrate.Controls.Remove(this.label2);
				this.panelEasyPortBaudrate.Controls.Remove(this.config_baudrate_easy);
				// hide all
				this.label4.Visible = false;
				this.config_ip_easy.Visible = false;
				this.label6.Visible = false;
				this.config_timeout_easy.Visible = false;
				this.label5.Visible = false;
				this.config_serie_easy.Visible = false;
				this.label2.Visible = false;
				this.config_baudrate_easy.Visible = false;
			}

			//
			this.config_port_easy_setting_save();
		}

		/// <summary>
		/// Rearranges tableLayoutPanel8 for the chosen range type, rebuilding its column styles,
		/// then saves the range settings. The visibility checks stop a repeated choice from
		/// rebuilding. "Pendiente" empties the panel completely.
		/// </summary>
		private void config_dowload_easy_change()
		{
			string download_type = "";

			//
			try
			{
				download_type = this.download_range_types_combo.Text;
			}
			catch
			{
				download_type = "";
			}
			download_type = download_type.Trim();

			//
			if (download_type.ToUpper() == ("AFIP").ToUpper())
			{
				if (this.download_week_label.Visible == false)
				{
					// Hide 
					this.download_date_from_label.Visible = false;
					this.download_date_from_datepicker.Visible = false;
					this.download_date_to_label.Visible = false;
					this.download_date_to_datepicker.Visible = false;
					this.download_z_num_from_label.Visible = false;
					this.download_z_num_from_box.Visible = false;
					this.download_z_num_to_label.Visible = false;
					this.download_z_num_to_box.Visible = false;

					// Remove controls
					this.tableLayoutPanel8.Controls.Clear();
					this.tableLayoutPanel8.ColumnStyles.Clear();

					// Add 
					this.download_week_label.Visible = true;
					this.download_week_combo.Visible = true;
					this.download_month_label.Visible = true;
					this.download_month_combo.Visible = true;
					this.download_year_label.Visible = true;
					this.download_year_combo.Visible = true;
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
					this.tableLayoutPanel8.Controls.Add(this.download_week_label, 0, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_week_combo, 1, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_month_label, 2, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_month_combo, 3, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_year_label, 4, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_year_combo, 5, 0);
				}
			}
			else if (download_type.ToUpper() == ("Fecha").ToUpper())
			{
				if (this.download_date_from_label.Visible == false)
				{
					// Hide 
					this.download_week_label.Visible = false;
					this.download_week_combo.Visible = false;
					this.download_month_label.Visible = false;
					this.download_month_combo.Visible = false;
					this.download_year_label.Visible = false;
					this.download_year_combo.Visible = false;
					this.download_z_num_from_label.Visible = false;
					this.download_z_num_from_box.Visible = false;
					this.download_z_num_to_label.Visible = false;
					this.download_z_num_to_box.Visible = false;

					// Remove controls
					this.tableLayoutPanel8.Controls.Clear();
					this.tableLayoutPanel8.ColumnStyles.Clear();

					// Add 
					this.download_date_from_label.Visible = true;
					this.download_date_from_datepicker.Visible = true;
					this.download_date_to_label.Visible = true;
					this.download_date_to_datepicker.Visible = true;
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));


					// control panel columns
					this.tableLayoutPanel8.Controls.Add(this.download_date_from_label, 0, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_date_from_datepicker, 1, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_date_to_label, 2, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_date_to_datepicker, 3, 0);
				}
			}

			else if (download_type.ToUpper() == ("Cierre Z").ToUpper())
			{
				if (this.download_z_num_from_label.Visible == false)
				{
					// Hide 
					this.download_week_label.Visible = false;
					this.download_week_combo.Visible = false;
					this.download_month_label.Visible = false;
					this.download_month_combo.Visible = false;
					this.download_year_label.Visible = false;
					this.download_year_combo.Visible = false;
					this.download_date_from_label.Visible = false;
					this.download_date_from_datepicker.Visible = false;
					this.download_date_to_label.Visible = false;
					this.download_date_to_datepicker.Visible = false;

					// Remove controls
					this.tableLayoutPanel8.Controls.Clear();
					this.tableLayoutPanel8.ColumnStyles.Clear();

					// Add 
					this.download_z_num_from_label.Visible = true;
					this.download_z_num_from_box.Visible = true;
					this.download_z_num_to_label.Visible = true;
					this.download_z_num_to_box.Visible = true;
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
					this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());

					// control panel columns
					this.tableLayoutPanel8.Controls.Add(this.download_z_num_from_label, 0, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_z_num_from_box, 1, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_z_num_to_label, 2, 0);
					this.tableLayoutPanel8.Controls.Add(this.download_z_num_to_box, 3, 0);
				}
			}
			else if (download_type.ToUpper() == ("PENDIENTE").ToUpper())
			{
				// Hide all
				this.tableLayoutPanel8.Controls.Remove(this.download_week_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_week_combo);
				this.tableLayoutPanel8.Controls.Remove(this.download_month_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_month_combo);
				this.tableLayoutPanel8.Controls.Remove(this.download_year_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_year_combo);
				this.tableLayoutPanel8.Controls.Remove(this.download_date_from_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_date_from_datepicker);
				this.tableLayoutPanel8.Controls.Remove(this.download_date_to_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_date_to_datepicker);
				this.tableLayoutPanel8.Controls.Remove(this.download_z_num_from_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_z_num_from_box);
				this.tableLayoutPanel8.Controls.Remove(this.download_z_num_to_label);
				this.tableLayoutPanel8.Controls.Remove(this.download_z_num_to_box);
				this.download_week_label.Visible = false;
				this.download_week_combo.Visible = false;
				this.download_month_label.Visible = false;
				this.download_month_combo.Visible = false;
				this.download_year_label.Visible = false;
				this.download_year_combo.Visible = false;
				this.download_date_from_label.Visible = false;
				this.download_date_from_datepicker.Visible = false;
				this.download_date_to_label.Visible = false;
				this.download_date_to_datepicker.Visible = false;
				this.download_z_num_from_label.Visible = false;
				this.download_z_num_from_box.Visible = false;
				this.download_z_num_to_label.Visible = false;
				this.download_z_num_to_box.Visible = false;
				this.tableLayoutPanel8.Controls.Clear();
				this.tableLayoutPanel8.ColumnStyles.Clear();
			}

			//
			this.config_ranges_easy_setting_save();
		}

		/// <summary>
		/// Sets the quick port controls from the saved port. "0" means USB. A value containing ':'
		/// means Ethernet, with any "lan:" prefix removed and the timeout loaded. Any other value
		/// is a serial number: "3" becomes "COM3" on Windows and "/dev/ttyS3" on Linux, or
		/// "/dev/ttyUSB2" when serial_simulate is set. The baud rate is always loaded.
		/// </summary>
		private bool config_port_easy_setting_load()
		{
			string f;

			//
			this.XmlConfigLoad();

			//
			if (this.cfg_msg_error != "")
			{
				// Each caller uses its own error numbers. Here 110 means the config object could
				// not be created and 130 means it could not be loaded.
				if (this.cfg_msg_error.Contains("create"))
				{
					this._message(false, "Error #110 - No se pudo crear el archivo de configuracion");
				}
				else if (this.cfg_msg_error.Contains("load"))
				{
					this._message(false, "Error #130 - No se pudo cargar el archivo de configuracion");
				}
				return false;
			}

			//
			if (this.cfg._SETTING_XML_PRINTER_PORT == "0")
			{
				this.config_port_easy.Text = "USB";
			}
			else if (this.cfg._SETTING_XML_PRINTER_PORT.Contains(":"))
			{
				this.config_port_easy.Text = "ETHERNET";
				this.config_ip_easy.Text = this.cfg._SETTING_XML_PRINTER_PORT.Replace("lan:", "");
				this.config_timeout_easy.Text = this.cfg._SETTING_XML_TIMEOUT;
			}
			else
			{
				this.config_port_easy.Text = "SERIE";
				//
				if (Tools.Runtime_OS_is_linux() == true) {
					if (this.serial_simulate == true) {
						this.config_serie_easy.Text = "/dev/ttyUSB" + (System.Convert.ToInt32(this.cfg._SETTING_XML_PRINTER_PORT) - 1);
					} else {
						this.config_serie_easy.Text = "/dev/ttyS" + this.cfg._SETTING_XML_PRINTER_PORT;
					}
				} else {
					this.config_serie_easy.Text = "COM" + this.cfg._SETTING_XML_PRINTER_PORT;
				}
			}
			this.config_baudrate_easy.Text = this.cfg._SETTING_XML_PRINTER_BAUDRATE;
			//
			this.cfg = null;

			//
			return true;
		}

		/// <summary>
		/// Only one XmlConfig may be open at a time. Every caller must set cfg to null after use; a
		/// failed load clears it here. Otherwise the next load reports "already in use" and
		/// cfg_msg_error stays non-empty.
		/// </summary>
		private void XmlConfigLoad()
		{
			//
			if (this.cfg != null)
			{
				// This text contains neither "create" nor "load", so callers that branch on those
				// words show no message for it.
				this.cfg_msg_error = "Error cfg class already in use.";
				return;
			}

			//
			try
			{
				this.cfg = new XmlConfig();
				if (this.cfg == null)
				{
					this.cfg_msg_error = "Error create.";
					return;
				}
			}
			catch
			{
				this.cfg_msg_error = "Error create.";
				return;
			}

			//
			try
			{
				// The error text is cleared only after Load succeeds. Callers test for an empty
				// message before touching cfg.
				this.cfg.Load();
				this.cfg_msg_error = "";
			}
			catch
			{
				this.cfg = null;
				// Callers find "load" in this text and show their "could not load" error.
				this.cfg_msg_error = "Error load.";
			}
		}

		/// <summary>
		/// The reverse of the port load. USB stores "0". Serial stores the number: "COM3" → "3",
		/// "/dev/ttyS1" → "1", and "/dev/ttyUSB2" → "3" with serial_simulate turned on. Ethernet
		/// stores the address with a "lan:" prefix added if missing, plus the timeout. Any
		/// exception releases cfg and returns false.
		/// </summary>
		private bool config_port_easy_setting_save()
		{
			// load...
			this.XmlConfigLoad();
			if (this.cfg_msg_error != "")
			{
				return false;
			}

			//
			try
			{
				if (this.config_port_easy.Text == "USB")
				{
					this.cfg._SETTING_XML_PRINTER_PORT = "0";
				}
				else if (this.config_port_easy.Text == "SERIE")
				{
					if (Tools.Runtime_OS_is_linux() == true) {
						if (this.config_serie_easy.Text.Contains("USB")) {
							this.cfg._SETTING_XML_PRINTER_PORT = System.Convert.ToString(System.Convert.ToInt32(this.config_serie_easy.Text.Replace("/dev/ttyUSB", "")) + 1);
							this.serial_simulate = true;
						} else {
							this.cfg._SETTING_XML_PRINTER_PORT = this.config_serie_easy.Text.Replace("/dev/ttyS", "");
						}
					} else {
						this.cfg._SETTING_XML_PRINTER_PORT = this.config_serie_easy.Text.Replace("COM", "");
					}
				}
				else if (this.config_port_easy.Text == "ETHERNET")
				{
					if (this.config_ip_easy.Text.Contains("lan:") == false)
					{
						this.cfg._SETTING_XML_PRINTER_PORT = "lan:" + this.config_ip_easy.Text;
					}
					else
					{
						this.cfg._SETTING_XML_PRINTER_PORT = this.config_ip_easy.Text;
					}
					this.cfg._SETTING_XML_TIMEOUT = this.config_timeout_easy.Text;
				}
				// The baud rate is stored for every port type, including USB and Ethernet.
				this.cfg._SETTING_XML_PRINTER_BAUDRATE = this.config_baudrate_easy.Text;
				this.cfg.Save();
			}
			catch
			{
				this.cfg = null;
				return false;
			}

			//
			this.cfg = null;

			//
			return true;
		}

		/// <summary>
		/// Loads the range type, then only the fields for that type. Setting the combos fires their
		/// change handlers, but those saves find cfg still held and write nothing.
		/// </summary>
		private bool config_ranges_easy_setting_load()
		{
			string f;

			//
			this.XmlConfigLoad();

			//
			if (this.cfg_msg_error != "")
			{
				if (this.cfg_msg_error.Contains("create"))
				{
					this._message(false, "Error #210 - No se pudo crear el archivo de configuracion");
				}
				else if (this.cfg_msg_error.Contains("load"))
				{
					this._message(false, "Error #230 - No se pudo cargar el archivo de configuracion");
				}
				return false;
			}

			//
			this.download_range_types_combo.Text = this.cfg._SETTING_XML_RANGE_TYPES_DOWLOAD;

			//
			if (this.cfg._SETTING_XML_RANGE_TYPES_DOWLOAD.ToUpper() == "AFIP")
			{
				this.download_week_combo.Text = this.cfg._SETTING_XML_WEEK_DOWLOAD;
				this.download_month_combo.Text = this.cfg._SETTING_XML_MONTH_DOWLOAD;
				this.download_year_combo.Text = this.cfg._SETTING_XML_YEAR_DOWLOAD;
			}
			else if (this.cfg._SETTING_XML_RANGE_TYPES_DOWLOAD.ToUpper() == "FECHA")
			{
				this.download_date_from_datepicker.Text = this.cfg._SETTING_XML_DATE_FROM_DOWNLOAD;
				this.download_date_to_datepicker.Text = this.cfg._SETTING_XML_DATE_TO_DOWNLOAD;
			}
			else if (this.cfg._SETTING_XML_RANGE_TYPES_DOWLOAD.ToUpper() == "CIERRE Z")
			{
				this.download_z_num_from_box.Text = this.cfg._SETTING_XML_Z_NUM_FROM_DOWNLOAD;
				this.download_z_num_to_box.Text = this.cfg._SETTING_XML_Z_NUM_TO_DOWNLOAD;
			}
			//
			this.cfg = null;

			//
			return true;
		}

		/// <summary>
		/// Saves the range type and only the active type's fields. The other types keep their
		/// earlier saved values.
		/// </summary>
		private bool config_ranges_easy_setting_save()
		{
			this.XmlConfigLoad();
			if (this.cfg_msg_error != "")
			{
				return false;
			}

			//
			try
			{
				this.cfg._SETTING_XML_RANGE_TYPES_DOWLOAD = this.download_range_types_combo.Text;
				if (this.download_range_types_combo.Text.ToUpper() == "AFIP")
				{
					this.cfg._SETTING_XML_WEEK_DOWLOAD = this.download_week_combo.Text;
					this.cfg._SETTING_XML_MONTH_DOWLOAD = this.download_month_combo.Text;
					this.cfg._SETTING_XML_YEAR_DOWLOAD = this.download_year_combo.Text;
				}
				else if (this.download_range_types_combo.Text.ToUpper() == "FECHA")
				{
					this.cfg._SETTING_XML_DATE_FROM_DOWNLOAD = this.download_date_from_datepicker.Text;
					this.cfg._SETTING_XML_DATE_TO_DOWNLOAD = this.download_date_to_datepicker.Text;
				}
				else if (this.download_range_types_combo.Text.ToUpper() == "CIERRE Z")
				{
					this.cfg._SETTING_XML_Z_NUM_FROM_DOWNLOAD = this.download_z_num_from_box.Text;
					this.cfg._SETTING_XML_Z_NUM_TO_DOWNLOAD = this.download_z_num_to_box.Text;
				}
				this.cfg.Save();
			}
			catch
			{
				this.cfg = null;
				return false;
			}

			//
			this.cfg = null;

			//
			return true;
		}

		/// <summary>
		/// Switching between AFIP and CTD reloads the downloaded list from the matching folder.
		/// </summary>
		private void config_list_reports_change_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_list_reports_change();
		}
		private void config_port_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_port_easy_change();
		}

		private void config_port_easy_TextChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}

		/// <summary>
		/// Each quick port change writes the whole port setting at once; there is no separate apply
		/// step.
		/// </summary>
		private void config_baudrate_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}

		private void config_timeout_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}

		private void config_timeout_easy_TextChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}

		private void config_ip_easy_TextChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}
		private void config_ip_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}

		private void config_serie_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_port_easy_setting_save();
		}

		/// <summary>
		/// Changing the range type swaps the visible controls and saves the range settings.
		/// </summary>
		private void config_type_range_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_dowload_easy_change();
		}

		/// <summary>
		/// Each range field change saves the range settings straight away.
		/// </summary>
		private void download_week_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}
		private void download_month_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}

		private void download_year_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}

		private void download_date_from_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}
		private void download_date_to_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}
		private void download_z_num_from_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}
		private void download_z_num_to_download_easy_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.config_ranges_easy_setting_save();
		}

		/// <summary>
		/// Must run before OnlyDownloadMode_EnableDisable first collapses rows 4 and 5. Rows are
		/// copied field by field into new RowStyle objects, so later edits to the panel's rows do
		/// not change the copies.
		/// </summary>
		public void OnlyDownloadMode_StoreDefaultSetting()
		{
			// Store default
			this.style_index_4 = new RowStyle();
			this.style_index_4.SizeType = this.panel_file_list.RowStyles[4].SizeType;
			this.style_index_4.Height = this.panel_file_list.RowStyles[4].Height;
			//
			this.style_index_5 = new RowStyle();
			this.style_index_5.SizeType = this.panel_file_list.RowStyles[5].SizeType;
			this.style_index_5.Height = this.panel_file_list.RowStyles[5].Height;
		}

		/// <summary>
		/// RowStyle is a reference type, so setting SizeType and Height here changes the panel's
		/// rows directly. In only-download mode, rows 4 and 5 shrink to 1 px and the downloaded
		/// list gets the space. Full mode restores the stored styles. In both modes, the range
		/// panels show only when custom periods are enabled.
		/// </summary>
		public void OnlyDownloadMode_EnableDisable()
		{
			//
			if(this.IsOnlyDownloadMode())
			{
				// We need change
				label_published.Visible = false;
				list_published.Visible = false;
				btn_publish.Visible = false;

				// We need to disable stop the table row of published files.
				RowStyle style;
				style = this.panel_file_list.RowStyles[4];
				style.SizeType = SizeType.Absolute;
				style.Height = 1F;
				style = this.panel_file_list.RowStyles[5];
				style.SizeType = SizeType.Absolute;
				style.Height = 1F;

				//
				if (_is_download_custom_period() == true) {
					tableLayoutPanel7.Visible = true;
					tableLayoutPanel8.Visible = true;
				} else {
					tableLayoutPanel7.Visible = false;
					tableLayoutPanel8.Visible = false;
				}
			}
			else
			{
				// We need default
				label_published.Visible = true;
				list_published.Visible = true;
				btn_publish.Visible = true;

				// Restore the table rows of published files.
				RowStyle style;
				style = this.panel_file_list.RowStyles[4];
				style.SizeType = this.style_index_4.SizeType;
				style.Height = this.style_index_4.Height;
				style = this.panel_file_list.RowStyles[5];
				style.SizeType = this.style_index_5.SizeType;
				style.Height = this.style_index_5.Height;

				//
				if (_is_download_custom_period() == true) {
					tableLayoutPanel7.Visible = true;
					tableLayoutPanel8.Visible = true;
				} else {
					tableLayoutPanel7.Visible = false;
					tableLayoutPanel8.Visible = false;
				}
			}
		}

		private void btn_path_show_Click(object sender, EventArgs e)
		{
			this._selected_file_in_filemanager(this.txtFileFullPath.Text);
		}

		/// <summary>
		/// The Confirm button always runs a verbose confirm, so its progress and result appear.
		/// </summary>
		private void btn_confirm_Click(object sender, EventArgs e)
		{
			this._confirm_execute_command(true);
            btn_confirm.Focus();
		}

		/// <summary>
		/// Empty text does nothing. On Windows, explorer's "/select," argument opens the folder
		/// with the item highlighted.
		/// </summary>
		private void _selected_file_in_filemanager(string fname)
		{
			if (fname == "")
			{
				return;
			}

			// Linux users manage emails, mp3 and other files in several
			// multiple applications selected by its mime/type associations...
			// that is the meaning of xdg-open.
			if (Tools.Runtime_OS_is_linux() == true) {
				try {
					System.Diagnostics.Process.Start(fname);
				} catch { }
			} else {
				System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + fname + "\"");
			}
		}

		private void btn_ico_open_folder_Click(object sender, EventArgs e)
		{
			if (this.txtFileFullPath_folder == "")
			{
				return;
			}

			//
			try
			{
				System.Diagnostics.Process.Start(this.txtFileFullPath_folder);
			}
			catch { }
		}

		private void btn_ico_confirm_Click(object sender, EventArgs e)
		{
			this._confirm_execute_command(true);
		}

		private void btn_ico_show_xml_Click(object sender, EventArgs e)
		{
			if (this.txtFileFullPath_folder == "")
			{
				return;
			}

			this._show_xml_file_decoded(this.txtFileFullPath_folder, this.txtFileFullPath_file_name);
		}

		/// <summary>
		/// Reads the serial ports again each time the combo is clicked or entered, and tries to
		/// keep the current choice by setting its text back.
		/// </summary>
		private void refresh_variable_serial_ports()
		{
			string current_selected = this.config_serie_easy.Text;
			string[] port_names;
			try {
				port_names = SerialPort.GetPortNames();
			} catch {
				port_names = new string[0];
			}
			this.config_serie_easy.Items.Clear();
			this.config_serie_easy.Items.AddRange(port_names);
			this.config_serie_easy.Text = current_selected;
		}

		private void config_serie_easy_MouseClick(object sender, MouseEventArgs e)
		{
			this.refresh_variable_serial_ports();
		}

		private void config_serie_easy_Enter(object sender, EventArgs e)
		{
			this.refresh_variable_serial_ports();
		}

		/// <summary>
		/// Same worker pattern, calling Model.ObtenerEstadoConexion.
		/// </summary>
		private void _thread_comm_check_connection()
		{
			try
			{
				this._thread_comm_return_ok = this.model.ObtenerEstadoConexion(ref this._thread_comm_return_error_msg);
				
				//
				this._thread_comm_in_progress = false;
			}
			catch (System.Exception exc)
			{
				// The failure is the result, unless Cancel has already set it.
				if (this._thread_comm_try_cancel == false)
				{
					this._thread_comm_return_ok = false;
					this._thread_comm_return_error_msg = exc.Message;
				}
				this._thread_comm_in_progress = false;
				return;
			}
		}


		/// <summary>
		/// Runs the connection check on a worker with the same wait, abort and join sequence as the
		/// downloads. It starts a thread only when none is held. The result is always shown; the
		/// lists are not refreshed.
		/// </summary>
		private void _check_connection_execute_command()
		{
			bool ok = false;
			string err_msg = "";

			//
			if (this._thread_comm_in_progress == true)
			{
				return;
			}

			//
			this._thread_comm_try_cancel = false;

			//
			this._message(true, "Espere...");

			try
			{
				this._thread_comm_in_progress = true;
				if (this._thread_comm == null)
				{
					this._thread_comm = new System.Threading.Thread(_thread_comm_check_connection);
					this._thread_comm.Start();
				}
			}
			catch (System.Exception exc)
			{
				return;
			}

			//
			this._gui_thread_start();

			//
			while (
				(this._thread_comm_in_progress == true)
				&&
				(this._thread_comm_try_cancel == false)
			)
			{
				// Sleep
				System.Threading.Thread.Sleep(300);

				// Feedback info message
				this._thread_comm_message();

				// circular...
				Application.DoEvents();
			}

			// try kill thread
			try
			{
				this._thread_comm.Abort();
			}
			catch { }

			try
			{
				this._thread_comm.Join();
			}
			catch { }

			//
			try
			{
				this._thread_comm = null;
			}
			catch { }

			//
			this._gui_thread_end();

			//
			ok = this._thread_comm_return_ok;
			err_msg = this._thread_comm_return_error_msg;
			
			
			//
			this._message(ok, err_msg);
		}
		/// <summary>
		/// Runs the connection check and puts the focus back on its button.
		/// </summary>
		private void btn_check_conection_Click(object sender, EventArgs e)
		{
            _check_connection_execute_command();
            btn_check_conection.Focus();
        }
        #endregion
    }
}
