/*
 * Flashes a firmware file onto a board of the current controller, with progress and a log shown in
 * this dialog. A file is chosen by dialog or drag-and-drop and checked by IsCheckFileForDevice,
 * which also yields the device code and file version. The start button compares versions and
 * launches a BackgroundWorker whose DoWork connects, verifies the controller, erases and writes
 * the file page by page, then reboots. Worker-thread progress reaches the UI through SetFormStatus
 * and AddTextFieldInvoke, which marshal onto the UI thread. The shared _cancel token stops the
 * work between steps.
 */
using Force.Crc32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SolroNor;
using SolroNor.Data;
using SolroNor.Source.Utils2.Crypt;
using SolroNor.Source.Utils2.Function;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;

namespace SolroNor.Source.Utils2.Forms;

public class FormUpdater : Form
{
	public delegate void Progress(FormUpdater form, DbController controller, string prozent);

	public delegate void TheEnd(FormUpdater form);

	/// <summary>
	/// File firmware version taken from a .bnz header; a .sfb file leaves it unchanged.
	/// </summary>
	private Version _update;

	/// <summary>
	/// Set only when the user closes the form while an update is running.
	/// </summary>
	private bool _isCancel;

	/// <summary>
	/// Set once connected; cleared only after the reboot step, so any early exit or error leaves it
	/// true.
	/// </summary>
	private bool _isStart;

	private DbController _controller;

	private DbTRK_mechanical _mech;

	private string _fileUpdater = "";

	private BackgroundWorker _worker;

	/// <summary>
	/// AES key for decrypting .bnz headers; static, so every instance shares it.
	/// </summary>
	protected static byte[] Key = new byte[32];

	/// <summary>
	/// Device code copied from device at start; it selects the address list and which steps the
	/// worker runs.
	/// </summary>
	private int _typePlate;

	/// <summary>
	/// Index of the side combo at start; it matters only for plate codes 2 and 5.
	/// </summary>
	private int _side = 1;

	/// <summary>
	/// Filled by the header check; the worker builds its own ParamFile from the whole file instead.
	/// </summary>
	private ParamFile fileParam111 = new ParamFile();

	/// <summary>
	/// -1 until a file passes the check; then 0 for .sfb, or 1–5 or 10 from a .bnz header.
	/// </summary>
	private int device = -1;

	/// <summary>
	/// Recreated on each start and handed to the protocol, so one Cancel stops both the worker loop
	/// and protocol calls.
	/// </summary>
	private CancellationTokenSource _cancel;

	private bool _isError;

	/// <summary>
	/// Set when the user aborts before progress reaches 100.
	/// </summary>
	private bool _isAbout;

	private IContainer components;

	private ToolStrip toolStrip1;

	private ToolStripButton toolStripButtonOpenFile;

	private ToolStripSeparator toolStripSeparator1;

	private ToolStripComboBox toolStripComboBoxDevice;

	private ToolStripSeparator toolStripSeparator2;

	private ToolStripButton toolStripButtonStartUpdater;

	private ToolStripButton toolStripButtonStopUpdater;

	private Label labelProzent;

	private ProgressBar progressBar1;

	private Label labelTimeEnd;

	private Label labelProcess;

	private TextBox textBoxDebug;

	private ToolStripButton toolStripButtonBack;

	private StatusStrip statusStrip1;

	private ToolStripStatusLabel toolStripStatusLabelFile;

	private ToolStripLabel toolStripLabel1;

	private ToolStripComboBox toolStripComboBox1;

	private ToolStripSeparator toolStripSeparator3;

	public bool IsStart => _isStart;

	public bool IsCancel => _isCancel;

	public bool IsAbout => _isAbout;

	public DbController Controller
	{
		get
		{
			return _controller;
		}
		set
		{
			_controller = value;
		}
	}

	public bool IsError => _isError;

	/// <summary>
	/// Raised from SetFormStatus on the UI thread, with the percent as text.
	/// </summary>
	public event Progress ProgressBar;

	/// <summary>
	/// Raised on every form close, and on worker completion while the form is hidden.
	/// </summary>
	public event TheEnd End;

	public FormUpdater()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Stores the file and enables start only if it passes the header check. The side selector is
	/// shown or hidden only for devices 2 and 5, according to _mech, which the Load handler loads.
	/// </summary>
	private void toolStripButtonOpenFileEventClick(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.Filter = FormMain._loc.GetString("FILE_BNZ");
		openFileDialog.Title = FormMain._loc.GetString("Updater_v2_DeviceNotSelected");
		if (openFileDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		if (!IsCheckFileForDevice(openFileDialog.FileName, out fileParam111, out device, ref _update))
		{
			MessageBox.Show(FormMain._loc.GetString("Updater_v2_ErrorCRCOrTypeDevice"), FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		if (device == -1)
		{
			MessageBox.Show(FormMain._loc.GetString("Updater_v2_DeviceNotSelected2"), FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		_fileUpdater = openFileDialog.FileName;
		toolStripStatusLabelFile.Text = openFileDialog.FileName;
		toolStripButtonStartUpdater.Enabled = true;
		// Combo items 0–5 match device codes 0–5 and item 6 matches code 10, e.g. code 10 selects
		// index 6.
		toolStripComboBoxDevice.SelectedIndex = ((device == 10) ? 6 : device);
		if (device == 2 || device == 5)
		{
			if (_mech.OnIndAndKey == 1)
			{
				toolStripSeparator3.Visible = true;
				toolStripLabel1.Visible = true;
				toolStripComboBox1.Visible = true;
			}
			else
			{
				toolStripSeparator3.Visible = false;
				toolStripLabel1.Visible = false;
				toolStripComboBox1.Visible = false;
			}
		}
	}

	/// <summary>
	/// Requires a device, plus a side when the side selector is visible, then applies a version
	/// gate before starting the worker.
	/// </summary>
	private void toolStripButtonStartUpdaterEventClick(object sender, EventArgs e)
	{
		if (toolStripComboBoxDevice.SelectedIndex == -1)
		{
			MessageBox.Show(FormMain._loc.GetString("Updater_v2_DeviceNotSelected"), FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		if (toolStripComboBox1.Visible)
		{
			if (toolStripComboBox1.SelectedIndex == -1)
			{
				MessageBox.Show("Выберите сторону!", FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
		}
		Version version = new Version(_controller.FirmwareVersionString);
		// Start is allowed when the controller and the file are on the same side of 3.3.0, when
		// the device isn't 4, or when IsBS_ver3 is false. Example: controller 3.2.5 with a 3.3.1
		// file for device 4 on a controller for which IsBS_ver3 is true falls to the warning.
		if ((version < new Version("3.3.0") && _update < new Version("3.3.0")) || (_update >= new Version("3.3.0") && version >= new Version("3.3.0")) || device != 4 || !global::SolroNor.Source.Utils2.Function.Controller.IsBS_ver3(_controller))
		{
			// Is -1 when no side is chosen; the worker then picks address 4 for plate 2 and
			// address 5 for plate 5.
			_side = toolStripComboBox1.SelectedIndex;
			ControlBox = false;
			_isAbout = false;
			_cancel = new CancellationTokenSource();
			progressBar1.Value = 0;
			toolStripButtonStartUpdater.Enabled = false;
			toolStripButtonStopUpdater.Enabled = true;
			toolStripButtonBack.Enabled = true;
			_typePlate = device;
			// A fresh worker per run, so handlers are attached only once to each instance.
			_worker = new BackgroundWorker();
			_worker.DoWork += _workerEventDoWork;
			_worker.RunWorkerCompleted += _workerEventRunWorkerCompleted;
			_worker.WorkerSupportsCancellation = true;
			_worker.RunWorkerAsync();
		}
		else
		{
			MessageBox.Show("Версия прошивки файла < версии прошивки в контроллере", FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	/// <summary>
	/// Returns false for a missing file or any extension other than the exact lowercase "sfb" or
	/// "bnz". A .sfb file is accepted unread as device 0. For .bnz, a 16-byte IV and a 112-byte
	/// encrypted header are read and decrypted with Key. The header must pass its CRC and carry
	/// device code 1–5 or 10.
	/// </summary>
	private static bool IsCheckFileForDevice(string file, out ParamFile param, out int device, ref Version ver)
	{
		param = new ParamFile();
		param.HashSha256OrCRC32 = new byte[0];
		param.Size = 0;
		device = -1;
		if (File.Exists(file))
		{
			string extension = file.Substring(file.Length - 3, 3);
			if (extension == "sfb")
			{
				device = 0;
				return true;
			}
			if (extension == "bnz")
			{
				using FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
				byte[] iv = new byte[16];
				fileStream.Read(iv, 0, 16);
				byte[] encryptedHeader = new byte[112];
				fileStream.Read(encryptedHeader, 0, 112);
				byte[] header = AES_Crypt.Decrypt_Aes(encryptedHeader, Key, iv);
				// 108 bytes, but only bytes 0–103 are copied, so the last four stay zero in the
				// CRC input.
				byte[] headerForCrc = new byte[108];
				// Header layout: bytes 0–7 size, 8–11 file hash, 14 device code, 16–18 version,
				// 108–111 stored CRC.
				param.Size = (int)BitConverter.ToInt64(header, 0);
				param.HashSha256OrCRC32 = new byte[4]
				{
					header[8],
					header[9],
					header[10],
					header[11]
				};
				Array.Copy(header, 0, headerForCrc, 0, 104);
				uint crc_orig = BitConverter.ToUInt32(header, 108);
				// Bytes are reversed into major.minor.build, e.g. 16=1, 17=3, 18=3 gives 3.3.1.
				ver = new Version(header[18], header[17], header[16]);
				// The computed CRC bytes are read big-endian, while the stored CRC is read with
				// BitConverter; the check needs both orders to agree.
				uint crc_calc = global::SolroNor.Utils.Pack.BE_To_UInt32(new Crc32Algorithm().ComputeHash(headerForCrc), 0);
				if (crc_orig != crc_calc)
				{
					return false;
				}
				if ((header[14] <= 5 && header[14] >= 1) || header[14] == 10)
				{
					device = header[14];
					return true;
				}
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Restores the buttons and close box. If Back hid the form, FormClosing may not run, so End is
	/// raised here instead.
	/// </summary>
	private void _workerEventRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		toolStripButtonStopUpdater.Enabled = false;
		toolStripButtonStartUpdater.Enabled = true;
		toolStripButtonBack.Enabled = false;
		ControlBox = true;
		if (!Visible && this.End != null)
		{
			this.End(this);
		}
	}

	/// <summary>
	/// Runs on the worker thread. Journal params are optional, and the defaults are kept if none
	/// are found. A bad CPU id or any protocol exception goes to the catch, which logs and sets
	/// _isError. A step returning false just ends the run, and only a failed page write sets
	/// _isError.
	/// </summary>
	private void _workerEventDoWork(object sender, DoWorkEventArgs e)
	{
		_isError = false;
		FendevikProtocol_v2 protocol = null;
		try
		{
			using FendevikDB db = new FendevikDB();
			FendevikDbControllerInfo controllerInfo = db.ControllerInfo.Where((FendevikDbControllerInfo info) => info.IdController == _controller.Id).First();
			DbTRK_mechanical mech = db.TRK_mechanical.Where((DbTRK_mechanical m) => m.IdController == _controller.Id).First();
			protocol = ConnectionReserve_v2.GetProtocol(_controller, _cancel);
			FendevikDbJournalReadParams journalParams = new FendevikDbJournalReadParams();
			try
			{
				journalParams = db.JournalParams.Where((FendevikDbJournalReadParams c) => c.IdController == _controller.Id).First();
			}
			catch
			{
			}
			if (protocol == null)
			{
				MessageBox.Show(FormMain._loc2.GetString("ErrorCommand"), FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			bool readSettings = false;
			_isStart = true;
			protocol.Open((byte)_controller.Address);
			protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
			protocol.Logon(0u, true);
			protocol.GetHashControllerInfo(out var hash, out var _);
			List<uint> idCpu = new List<uint>();
			// Passed by ref, so this call can replace the form's controller and the loaded
			// records. idCpu must hold at least three entries for the comparison below.
			protocol.GetDataOfController(hash.HashGetData, ref _controller, ref controllerInfo, ref journalParams, ref mech, readSettings, out idCpu);
			if (_controller.IdCpu1 != idCpu[0] || _controller.IdCpu2 != idCpu[1] || _controller.IdCpu3 != idCpu[2])
			{
				throw new Exception(FormMain._loc.GetString("IDControllerError"));
			}
			if (_cancel.IsCancellationRequested)
			{
				return;
			}
			SetFormStatus(FormMain._loc.GetString("Updater_v2_ConnectionController"), 1, 61);
			List<byte> addresses = new List<byte>();
			// Example: plate 2 gives [2] for side 0, [2,4] for side 2, and [4] otherwise. Plate 5
			// gives 3/5 in the same way.
			if (_typePlate == 2)
			{
				if (_side == 0)
				{
					addresses.Add(2);
				}
				else if (_side == 2)
				{
					addresses.Add(2);
					addresses.Add(4);
				}
				else
				{
					addresses.Add(4);
				}
			}
			if (_typePlate == 5)
			{
				if (_side == 0)
				{
					addresses.Add(3);
				}
				else if (_side == 2)
				{
					addresses.Add(3);
					addresses.Add(5);
				}
				else
				{
					addresses.Add(5);
				}
			}
			// Every other plate uses the single address 0.
			if (addresses.Count == 0)
			{
				addresses.Add(0);
			}
			// Same sequence for each address: loader info, version, storage params, erase, page
			// write. Plates other than 0 and 4 start the updater before the erase. Plates 0 and 4
			// verify the erase and start it after the write.
			for (int i = 0; i < addresses.Count; i++)
			{
				if (protocol.GetLoader(_typePlate, addresses[i], out var info))
				{
					SetFormStatus(FormMain._loc.GetString("Updater_v2_ReadVersionBootloading"), 2, 60);
					ParsingFirmwareInfo(FormMain._loc.GetString("BootLoader"), info);
				}
				else
				{
					return;
				}
				if (protocol.GetVersion(out info))
				{
					SetFormStatus(FormMain._loc.GetString("Updater_v2_ReadVersionFirmware"), 3, 59);
					ParsingFirmwareInfo(FormMain._loc.GetString("Firmware"), info);
				}
				else
				{
					return;
				}
				if (_cancel.IsCancellationRequested)
				{
					return;
				}
				if (protocol.ReadParamStorageInsertion(out var param))
				{
					AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_Log_ReadStorageFirmwareSuccess"));
					SetFormStatus(FormMain._loc.GetString("Updater_v2_ReadStorageFirmware"), 4, 58);
				}
				else
				{
					return;
				}
				// The file is read and hashed again on every pass.
				ParamFile paramFile = ParamFile(_fileUpdater, _typePlate);
				if (_typePlate != 0 && _typePlate != 4)
				{
					if (!protocol.RunUpdaterInsertion(paramFile, _typePlate))
					{
						return;
					}
					else
					{
						SetFormStatus(FormMain._loc.GetString("Updater_v2_RunUpdater"), 5, 57);
						AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_RunUpdater"));
					}
				}
				if (_cancel.IsCancellationRequested)
				{
					return;
				}
				SetFormStatus(FormMain._loc.GetString("Updater_v2_Erase"), 6, 56);
				AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_Erase"));
				// The erase timeout comes from the storage parameters just read.
				if (!protocol.EraseInsertion((int)param.Timeout))
				{
					return;
				}
				SetFormStatus(FormMain._loc.GetString("Updater_v2_Interop"), 6, 56);
				if (_typePlate == 0 || _typePlate == 4)
				{
					if (!protocol.CheckErase())
					{
						return;
					}
					else
					{
						AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_Log_CheckErase"));
					}
				}
				if (!WriteInsertion(protocol, param, paramFile))
				{
					_isError = true;
					return;
				}
				if (_typePlate != 0 && _typePlate != 4)
				{
					continue;
				}
				if (protocol.RunUpdaterInsertion(paramFile, _typePlate))
				{
					AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_Log_RunUpdater"));
					continue;
				}
				return;
			}
			// Reached only after all addresses succeed; the end message is logged even if the
			// reboot reports failure.
			SetFormStatus(FormMain._loc.GetString("Updater_v2_EndUpdater"), 100, 0);
			if (protocol.Reboot(5))
			{
				AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_Reboot"));
			}
			AddTextFieldInvoke(FormMain._loc.GetString("Updater_v2_EndUpdater"));
			_isStart = false;
		}
		catch (Exception ex)
		{
			FormMain._logger.Error(ex, FormMain._loc.GetString("Updater_v2_WriteError") + "! " + ex.Message);
			// Sets progress to 100, which freezes later status updates until the next start.
			SetFormStatus(FormMain._loc.GetString("Updater_v2_WriteError"), 100, 0);
			_isError = true;
			AddTextFieldInvoke(FormMain._loc2.GetString("Error_") + " " + ex.Message);
		}
		finally
		{
			// Runs on every path, including the early returns.
			protocol?.Close();
		}
	}

	/// <summary>
	/// Splits the file into pages of param.SizePage and writes them in order. It fails if the page
	/// count exceeds the storage capacity, a cancel is requested, or a page write fails.
	/// </summary>
	protected bool WriteInsertion(FendevikProtocol_v2 protocol, ParamStorage param, ParamFile paramFile)
	{
		SetFormStatus("Запись прошивки", 10, 50);
		// Ceiling division, e.g. 1000 bytes with 256-byte pages gives 3 + 1 = 4 pages.
		int countPage = paramFile.ArrayOfFile.Length / (int)param.SizePage + ((paramFile.ArrayOfFile.Length % param.SizePage > 0) ? 1 : 0);
		if (countPage > param.CountPage)
		{
			AddTextFieldInvoke(string.Format(FormMain._loc.GetString("Updater_v2_ErrorPage"), countPage, param.CountPage));
			return false;
		}
		AddTextFieldInvoke(string.Format(FormMain._loc.GetString("Updater_v2_CountPage"), countPage));
		SetFormStatus("Запись прошивки", 10, 59);
		AddTextFieldInvoke(string.Format(FormMain._loc.GetString("Updater_v2_WriteFirmware")));
		int posFile = 0;
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		float percentPerPage = 90f / countPage;
		for (int i = 0; i < countPage; i++)
		{
			Stopwatch stopwatchPage = new Stopwatch();
			stopwatchPage.Start();
			// A new zeroed buffer per page, so the last page is zero-padded.
			byte[] page = new byte[param.SizePage];
			for (int j = 0; j < param.SizePage && posFile < paramFile.ArrayOfFile.Length; j++, posFile++)
			{
				page[j] = paramFile.ArrayOfFile[posFile];
			}
			if (_cancel.IsCancellationRequested)
			{
				return false;
			}
			if (!protocol.WriteInsertionPage(i, page))
			{
				return false;
			}
			stopwatchPage.Stop();
			string status = string.Format(FormMain._loc.GetString("Updater_v2_WritePage"), i + 1, countPage);
			// With 4 pages each step is 22.5%. At i=3, Convert.ToInt32(67.5) rounds to even, 68,
			// plus 9 gives 77. Time left at i=0 with a 500 ms page is (4·500+1000)/1000 = 3 s by
			// integer division.
			SetFormStatus(status, Convert.ToInt32(percentPerPage * i) + 9, Convert.ToInt32(((long)(countPage - i) * stopwatchPage.ElapsedMilliseconds + 1000) / 1000));
		}
		stopwatch.Stop();
		AddTextFieldInvoke(string.Format(FormMain._loc.GetString("Updater_v2_TimeProcessing"), stopwatch.ElapsedMilliseconds));
		return true;
	}

	/// <summary>
	/// Sends the whole file as it is on disk. Plate 0 gets a SHA-256 hash, and the others get a
	/// CRC32 stored as BitConverter bytes. It logs the size and hash.
	/// </summary>
	protected ParamFile ParamFile(string file, int TypePlate)
	{
		byte[] fileBytes = File.ReadAllBytes(file);
		ParamFile result = new ParamFile
		{
			ArrayOfFile = fileBytes,
			Size = fileBytes.Length
		};
		string hashText = "";
		if (TypePlate == 0)
		{
			result.HashSha256OrCRC32 = SHA256_Hash.SHA256_Hash_FILE(fileBytes);
			hashText = $"SHA({BitConverter.ToString(result.HashSha256OrCRC32)})";
		}
		else
		{
			result.HashSha256OrCRC32 = BitConverter.GetBytes(Crc32Algorithm.Compute(fileBytes));
			hashText = $"CRC32({BitConverter.ToString(result.HashSha256OrCRC32)})";
		}
		AddTextFieldInvoke(string.Format(FormMain._loc.GetString("Updater_v2_ParamFile"), result.ArrayOfFile.Length, hashText));
		return result;
	}

	/// <summary>
	/// Invoke is synchronous, so the worker waits until the line is appended. Exceptions are
	/// swallowed, for example once the form is disposed.
	/// </summary>
	public void AddTextFieldInvoke(string msg)
	{
		try
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(delegate
				{
					AddTextFieldInvoke(msg);
				}));
			}
			else
			{
				DateTime now = DateTime.Now;
				textBoxDebug.AppendText(now.ToLongDateString() + " " + now.ToLongTimeString() + "\t" + msg + "\r\n");
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Works only after a worker exists and the user confirms. Below 100%, it writes the abort
	/// status first; since SetFormStatus then ignores updates, that status stays shown.
	/// </summary>
	private void toolStripButtonStopUpdaterEventClick(object sender, EventArgs e)
	{
		if (_worker != null && MessageBox.Show(FormMain._loc.GetString("Updater_v2_CancelQuestion"), "Предупреждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
		{
			toolStripButtonBack.Enabled = false;
			if (progressBar1.Value != 100)
			{
				_isAbout = true;
				SetFormStatus(FormMain._loc.GetString("AbortFirmwareProcess"), 100, 0);
				AddTextFieldInvoke("Пользователь прервал выполнение записи прошивки");
				_worker.CancelAsync();
				_cancel.Cancel();
			}
			ControlBox = true;
		}
	}

	/// <summary>
	/// Item order must match the device codes used by the open and drop handlers. Controller must
	/// be set before the form loads, and First throws if no mechanics record exists.
	/// </summary>
	private void FormUpdaterEventLoad(object sender, EventArgs e)
	{
		toolStripComboBoxDevice.Items.Add("Материнская плата Rev. 3.x");
		toolStripComboBoxDevice.Items.Add("Интерфейсная панель Rev. 3.x");
		toolStripComboBoxDevice.Items.Add("Индикатор Rev. 4.x");
		toolStripComboBoxDevice.Items.Add("Клавиатура Rev. 2.x Fendevik");
		toolStripComboBoxDevice.Items.Add("Материнская плата Rev. 4.x");
		toolStripComboBoxDevice.Items.Add("Клавиатура Rev. 4.x Lorrotor");
		toolStripComboBoxDevice.Items.Add("Клавиатура Rev. 2.x Fendevik (GD)");
		using FendevikDB db = new FendevikDB();
		_mech = db.TRK_mechanical.Where((DbTRK_mechanical c) => c.IdController == _controller.Id).First();
	}

	/// <summary>
	/// Does nothing once the bar is at 100, until start resets it to 0. Exceptions are swallowed,
	/// so an out-of-range percent is ignored rather than thrown.
	/// </summary>
	private void SetFormStatus(string status, int prozent, int secTimeEnd)
	{
		if (InvokeRequired)
		{
			Invoke(new MethodInvoker(delegate
			{
				SetFormStatus(status, prozent, secTimeEnd);
			}));
			return;
		}
		try
		{
			if (progressBar1.Value != 100)
			{
				labelProcess.Text = string.Format(FormMain._loc.GetString("Updater_v2_Process"), status);
				labelProzent.Text = $"{prozent} %";
				progressBar1.Value = prozent;
				labelTimeEnd.Text = string.Format(FormMain._loc.GetString("Updater_v2_TimeLeft"), secTimeEnd);
				if (this.ProgressBar != null)
				{
					this.ProgressBar(this, _controller, prozent.ToString());
				}
			}
		}
		catch
		{
		}
	}

	private void ParsingFirmwareInfo(string title, FirmwareInfo info)
	{
		string msg = title + " " + info.ParsingFirmwareInfo();
		AddTextFieldInvoke(msg);
	}

	/// <summary>
	/// Cancelling the token makes the worker stop at its next check, and End is raised on every
	/// close.
	/// </summary>
	private void FormUpdaterEventFormClosing(object sender, FormClosingEventArgs e)
	{
		if (e.CloseReason == CloseReason.UserClosing && _isStart)
		{
			_isCancel = true;
		}
		if (this.End != null)
		{
			this.End(this);
		}
		if (_cancel != null)
		{
			_cancel.Cancel();
		}
	}

	/// <summary>
	/// Hides the form while the worker keeps running; completion then raises End.
	/// </summary>
	private void toolStripButtonBack_Click(object sender, EventArgs e)
	{
		Visible = false;
	}

	private void EventDragEnter(object sender, DragEventArgs e)
	{
		if (e.Data.GetDataPresent(DataFormats.FileDrop, autoConvert: false))
		{
			e.Effect = DragDropEffects.All;
		}
	}

	/// <summary>
	/// Takes the first dropped file and applies the same checks and UI updates as the open-file
	/// button.
	/// </summary>
	private void EventDragDrop(object sender, DragEventArgs e)
	{
		string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
		_fileUpdater = files[0];
		if (!IsCheckFileForDevice(_fileUpdater, out fileParam111, out device, ref _update))
		{
			MessageBox.Show(FormMain._loc.GetString("Updater_v2_ErrorCRCOrTypeDevice"), FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		if (device == -1)
		{
			MessageBox.Show(FormMain._loc.GetString("Updater_v2_DeviceNotSelected2"), FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		toolStripButtonStartUpdater.Enabled = true;
		toolStripComboBoxDevice.SelectedIndex = ((device == 10) ? 6 : device);
		toolStripStatusLabelFile.Text = _fileUpdater;
		if (device == 2 || device == 5)
		{
			if (_mech.OnIndAndKey == 1)
			{
				toolStripSeparator3.Visible = true;
				toolStripLabel1.Visible = true;
				toolStripComboBox1.Visible = true;
			}
			else
			{
				toolStripSeparator3.Visible = false;
				toolStripLabel1.Visible = false;
				toolStripComboBox1.Visible = false;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Wires drag handlers on the form, tool strip, progress bar, labels and text box so a drop
	/// anywhere loads a file. The side combo gets three items from resources.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdater));
		this.toolStrip1 = new System.Windows.Forms.ToolStrip();
		this.toolStripButtonOpenFile = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.toolStripComboBoxDevice = new System.Windows.Forms.ToolStripComboBox();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
		this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
		this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
		this.toolStripButtonStartUpdater = new System.Windows.Forms.ToolStripButton();
		this.toolStripButtonStopUpdater = new System.Windows.Forms.ToolStripButton();
		this.toolStripButtonBack = new System.Windows.Forms.ToolStripButton();
		this.labelProzent = new System.Windows.Forms.Label();
		this.progressBar1 = new System.Windows.Forms.ProgressBar();
		this.labelTimeEnd = new System.Windows.Forms.Label();
		this.labelProcess = new System.Windows.Forms.Label();
		this.textBoxDebug = new System.Windows.Forms.TextBox();
		this.statusStrip1 = new System.Windows.Forms.StatusStrip();
		this.toolStripStatusLabelFile = new System.Windows.Forms.ToolStripStatusLabel();
		this.toolStrip1.SuspendLayout();
		this.statusStrip1.SuspendLayout();
		base.SuspendLayout();
		resources.ApplyResources(this.toolStrip1, "toolStrip1");
		this.toolStrip1.AllowDrop = true;
		this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
		this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[10] { this.toolStripButtonOpenFile, this.toolStripSeparator1, this.toolStripComboBoxDevice, this.toolStripSeparator2, this.toolStripLabel1, this.toolStripComboBox1, this.toolStripSeparator3, this.toolStripButtonStartUpdater, this.toolStripButtonStopUpdater, this.toolStripButtonBack });
		this.toolStrip1.Name = "toolStrip1";
		this.toolStrip1.DragDrop += new System.Windows.Forms.DragEventHandler(EventDragDrop);
		this.toolStrip1.DragEnter += new System.Windows.Forms.DragEventHandler(EventDragEnter);
		resources.ApplyResources(this.toolStripButtonOpenFile, "toolStripButtonOpenFile");
		this.toolStripButtonOpenFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.toolStripButtonOpenFile.Name = "toolStripButtonOpenFile";
		this.toolStripButtonOpenFile.Click += new System.EventHandler(toolStripButtonOpenFileEventClick);
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
		resources.ApplyResources(this.toolStripComboBoxDevice, "toolStripComboBoxDevice");
		this.toolStripComboBoxDevice.BackColor = System.Drawing.Color.White;
		this.toolStripComboBoxDevice.Name = "toolStripComboBoxDevice";
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
		this.toolStripLabel1.Name = "toolStripLabel1";
		resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
		resources.ApplyResources(this.toolStripComboBox1, "toolStripComboBox1");
		this.toolStripComboBox1.Items.AddRange(new object[3]
		{
			resources.GetString("toolStripComboBox1.Items"),
			resources.GetString("toolStripComboBox1.Items1"),
			resources.GetString("toolStripComboBox1.Items2")
		});
		this.toolStripComboBox1.Name = "toolStripComboBox1";
		this.toolStripSeparator3.Name = "toolStripSeparator3";
		resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
		resources.ApplyResources(this.toolStripButtonStartUpdater, "toolStripButtonStartUpdater");
		this.toolStripButtonStartUpdater.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.toolStripButtonStartUpdater.Name = "toolStripButtonStartUpdater";
		this.toolStripButtonStartUpdater.Click += new System.EventHandler(toolStripButtonStartUpdaterEventClick);
		resources.ApplyResources(this.toolStripButtonStopUpdater, "toolStripButtonStopUpdater");
		this.toolStripButtonStopUpdater.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.toolStripButtonStopUpdater.Name = "toolStripButtonStopUpdater";
		this.toolStripButtonStopUpdater.Click += new System.EventHandler(toolStripButtonStopUpdaterEventClick);
		resources.ApplyResources(this.toolStripButtonBack, "toolStripButtonBack");
		this.toolStripButtonBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.toolStripButtonBack.Name = "toolStripButtonBack";
		this.toolStripButtonBack.Click += new System.EventHandler(toolStripButtonBack_Click);
		resources.ApplyResources(this.labelProzent, "labelProzent");
		this.labelProzent.Name = "labelProzent";
		resources.ApplyResources(this.progressBar1, "progressBar1");
		this.progressBar1.Name = "progressBar1";
		this.progressBar1.DragDrop += new System.Windows.Forms.DragEventHandler(EventDragDrop);
		this.progressBar1.DragEnter += new System.Windows.Forms.DragEventHandler(EventDragEnter);
		this.labelTimeEnd.AllowDrop = true;
		resources.ApplyResources(this.labelTimeEnd, "labelTimeEnd");
		this.labelTimeEnd.Name = "labelTimeEnd";
		this.labelTimeEnd.DragDrop += new System.Windows.Forms.DragEventHandler(EventDragDrop);
		this.labelTimeEnd.DragEnter += new System.Windows.Forms.DragEventHandler(EventDragEnter);
		this.labelProcess.AllowDrop = true;
		resources.ApplyResources(this.labelProcess, "labelProcess");
		this.labelProcess.Name = "labelProcess";
		this.labelProcess.DragDrop += new System.Windows.Forms.DragEventHandler(EventDragDrop);
		this.labelProcess.DragEnter += new System.Windows.Forms.DragEventHandler(EventDragEnter);
		this.textBoxDebug.AllowDrop = true;
		resources.ApplyResources(this.textBoxDebug, "textBoxDebug");
		this.textBoxDebug.Name = "textBoxDebug";
		this.textBoxDebug.ReadOnly = true;
		this.textBoxDebug.DragDrop += new System.Windows.Forms.DragEventHandler(EventDragDrop);
		this.textBoxDebug.DragEnter += new System.Windows.Forms.DragEventHandler(EventDragEnter);
		this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
		this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { this.toolStripStatusLabelFile });
		resources.ApplyResources(this.statusStrip1, "statusStrip1");
		this.statusStrip1.Name = "statusStrip1";
		this.toolStripStatusLabelFile.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
		this.toolStripStatusLabelFile.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
		this.toolStripStatusLabelFile.Name = "toolStripStatusLabelFile";
		resources.ApplyResources(this.toolStripStatusLabelFile, "toolStripStatusLabelFile");
		this.toolStripStatusLabelFile.Spring = true;
		resources.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(this.statusStrip1);
		base.Controls.Add(this.labelProzent);
		base.Controls.Add(this.progressBar1);
		base.Controls.Add(this.labelTimeEnd);
		base.Controls.Add(this.labelProcess);
		base.Controls.Add(this.textBoxDebug);
		base.Controls.Add(this.toolStrip1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FormUpdater";
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FormUpdaterEventFormClosing);
		base.Load += new System.EventHandler(FormUpdaterEventLoad);
		base.DragDrop += new System.Windows.Forms.DragEventHandler(EventDragDrop);
		base.DragEnter += new System.Windows.Forms.DragEventHandler(EventDragEnter);
		this.toolStrip1.ResumeLayout(false);
		this.toolStrip1.PerformLayout();
		this.statusStrip1.ResumeLayout(false);
		this.statusStrip1.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
