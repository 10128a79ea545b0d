/*
 * Shows read-only details of one controller, read from the database when the form loads, plus
 * details of one attached module chosen from a list. Set IDController before the form is shown,
 * because the Load handler filters every query by that id. The Load handler fills the general
 * fields and keeps the `info` and `mech` rows in fields. It then builds the module list and
 * selects its first entry, which raises the selection handler. That handler reads the same two
 * rows to fill the module fields.
 */
using SolroNor;
using SolroNor.Data;
using System;
using System.Linq;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
 

	public partial class FormAboutController_v2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Row key that every query in the Load handler filters on; it is also shown as the
		/// database id.
		/// </summary>
		private long _idController;
		/// <summary>
		/// Kept after Load so the selection handler can decode each module's versions without a new
		/// query.
		/// </summary>
		private FendevikDbControllerInfo info;
		private DbTRK_mechanical mech;

		public long IDController
		{
			get
			{
				return _idController;
			}
			set {
                _idController = value;
            }
		}


		public FormAboutController_v2()
		{
			InitializeComponent();
		}

		void FormAboutController_v2EventLoad(object sender, System.EventArgs e)
		{
			textBoxIDInDatabase.Text = IDController.ToString();
			using (var context = new FendevikDB())
			{
				// Each of the four queries uses First, so the form expects a row for this
				// controller in each of the four tables.
				DbController dbc = context.Controllers.Where(
					c=>c.Id == _idController).First();
				info = context.ControllerInfo.Where(
					c=>c.IdController == _idController).First();
				FendevikDbJournalReadParams   jp = context.JournalParams.Where(
					c => c.IdController == _idController).First();
				mech = context.TRK_mechanical.Where(
					c=> c.IdController == _idController).First();

				if (dbc != null)
				{
					uint cpu1 = (uint)dbc.IdCpu1;
					uint cpu2 = (uint)dbc.IdCpu2;
					uint cpu3 = (uint)dbc.IdCpu3;
					// Each CPU id is printed as eight hex digits, so 0x1A2B becomes "00001A2B";
					// the three ids are joined by spaces.
					textBoxIDController.Text = string.Format("{0:X8} {1:X8} {2:X8}", cpu1, cpu2, cpu3);
					textBoxVersionController.Text = dbc.FirmwareVersionString;
					textBoxVersionProtocol.Text = dbc.ProtocolVersion.ToString();
					textBoxBS.Text = dbc.FirmwareVersionBSString;
				}
				if (info != null)
				{
					// On a little-endian machine arr[0] is the lowest byte, so 0x01020300 shows as
					// "1.2.3".
					byte[] arr = BitConverter.GetBytes(info.VersionLoader);
					textBoxVersionLoader.Text =string.Format("{0}.{1}.{2}",arr[3], arr[2], arr[1], arr[0]) ;
					// Major is shifted into the high byte; major 2 and minor 5 give (2 << 8) + 5 =
					// 517.
					textBoxHardwareController.Text = string.Format("{0}", (info.HardwareRevisionMajor << 8) + (info.HardwareRevisionMinor));
					textBoxMaxCountUsers.Text = info.MaxUsers.ToString();
					textBoxMaxCountOrgs.Text = info.MaxOrgs.ToString();
					textBoxVersionStructConfig.Text = info.VersionFamilyConfig.ToString() + "." + info.VersionStructConfigaration.ToString();
					// Codes 1 and 2 map to fixed voltage texts; any other code shows the localized
					// unknown text.
					switch (info.Volt)
					{
						case 1:
							textBoxVolt.Text = "220 V";
							break;
						case 2:
							textBoxVolt.Text = "12-24 V";
							break;
						default:
							textBoxVolt.Text = FormMain._loc.GetString("Unknown")+"1";
							break;
					}
					// The stored value is taken as DateTime ticks.
					DateTime dt = new DateTime(info.DateManufacture);
					textBoxDateTimeAssembly.Text = dt.ToLongTimeString() + " " + dt.ToLongDateString();
					textBoxGSMType.Text = info.GsmType;
					textBoxGSMVersionInsertion.Text = info.GsmVersion;
					textBoxFlashType.Text = info.FlashType;
					textBoxFlashTotalVolume.Text = info.FlashSize.ToString();
					textBoxFramType.Text = info.FramType;
					textBoxFramTotalVolume.Text = info.FramSize.ToString();

					byte b1 = (byte)(info.IP_Address % 256);
					byte b2 = (byte)((info.IP_Address >> 8) % 256);
					byte b3 = (byte)((info.IP_Address >> 16) % 256);
					byte b4 = (byte)((info.IP_Address >> 24) % 256);

					textBoxIP.Text = string.Format("{0}.{1}.{2}.{3}", b1.ToString(), b2.ToString(), b3.ToString(), b4.ToString());
				}
				if (jp != null)
				{
					textBoxMaxCountJournalMessage.Text = jp.MaxMessage.ToString();
				}
				// Each entry is a localized name plus a digit. The selection handler rebuilds the
				// same strings to tell entries apart, so both places must use the same keys and
				// suffixes.
				if (info.IsInterfacePanel == 1)
				{
					listBox1.Items.Add(FormMain._loc.GetString("InterfacePanel")+"1");
				}
				if (info.IsIndicator == 1)
				{
					listBox1.Items.Add(FormMain._loc.GetString("Indicator") + "1");
				}
				if (info.IsKeyBoard == 1)
				{
					listBox1.Items.Add(FormMain._loc.GetString("Keyboard") + "1");
				}
				if (info.IsIndicator2 == 1)
				{
					listBox1.Items.Add(FormMain._loc.GetString("Indicator") + "2");
				}
				if (info.IsKeyBoard2 == 1)
				{
					listBox1.Items.Add(FormMain._loc.GetString("Keyboard") + "2");
				}
				if (listBox1.Items.Count > 0)
				{
					// Selecting an entry raises SelectedIndexChanged, so the module fields are
					// filled as soon as the form opens.
					listBox1.SelectedIndex = 0;
				}
			}


		}


		/// <summary>
		/// Shows or hides the sub-type row. When shown, codes 1 to 3 map to fixed names and any
		/// other code gets the localized unknown text.
		/// </summary>
		void SetSubType(bool yesVisible, long i)
		{
			label21.Visible = yesVisible;
			textBoxInterfacePanel.Visible = yesVisible;
			if (yesVisible)
			{
				string subtype = FormMain._loc.GetString("Unknown") + "1";
				switch (i)
				{
					case 1:
						subtype = "Fendevik";
						break;
					case 2:
						subtype = "Kamka";
						break;
					case 3:
						subtype = "Kamka-8";
						break;
				}
				textBoxInterfacePanel.Text = subtype;
			}
		}

		/// <summary>
		/// Compares the selected text with each localized name to pick the module. It decodes that
		/// module's firmware and hardware versions from `info` and sets the sub-type.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBox1.SelectedItem == null)
				return;
			if (listBox1.SelectedItem.ToString() == FormMain._loc.GetString("InterfacePanel") + "1")
			{
				if (info != null)
				{

					// Bytes 3, 2 and 1 give the dotted version; byte 0 adds a suffix, 1 giving "a"
					// and 2 giving "b". So 0x01020301 shows "1.2.3a".
					byte[] arr = BitConverter.GetBytes((uint)info.InterfaceVersionFirmware);
					textBoxInterfacePanelFirmware.Text = string.Format("{0}.{1}.{2}", arr[3], arr[2], arr[1]);
					switch (arr[0])
					{
						case 0: textBoxInterfacePanelFirmware.Text += ""; break;
						case 1: textBoxInterfacePanelFirmware.Text += "a"; break;
						case 2: textBoxInterfacePanelFirmware.Text += "b"; break;
					}

					// Joining high and low bytes again yields the low 16 bits as one number;
					// 0x0205 shows 517.
					byte[] arr1 = BitConverter.GetBytes((ushort) info.InterfaceVersionHardware);
					textBoxInterfacePanelHardware.Text = string.Format("{0}", (arr1[1] << 8) + arr1[0]);

					textBoxTypeModule.Text = info.TypeModuleIndicator.ToString();

				}
				// The interface panel and both indicators take their sub-type from the mechanical
				// row.
				SetSubType(true, mech.InterfacePanel);
			}
			if (listBox1.SelectedItem.ToString() == FormMain._loc.GetString("Indicator") + "1")
			{
				if (info != null)
				{
					byte[] arr = BitConverter.GetBytes((uint)info.IndicatorVersionFirmware);
					textBoxInterfacePanelFirmware.Text = string.Format("{0}.{1}.{2}", arr[3], arr[2], arr[1]);
					switch (arr[0])
					{
						case 0: textBoxInterfacePanelFirmware.Text += ""; break;
						case 1: textBoxInterfacePanelFirmware.Text += "a"; break;
						case 2: textBoxInterfacePanelFirmware.Text += "b"; break;
					}

					byte[] arr1 = BitConverter.GetBytes((ushort)info.IndicatorVersionHardware);
					textBoxInterfacePanelHardware.Text = string.Format("{0}", (arr1[1] << 8) + arr1[0]);

					textBoxTypeModule.Text = info.TypeModuleIndicator.ToString();

				}
				SetSubType(true, mech.InterfacePanel);
			}
			if (listBox1.SelectedItem.ToString() == FormMain._loc.GetString("Keyboard") + "1")
			{
				if (info != null)
				{
					byte[] arr = BitConverter.GetBytes((uint)info.KeyboardVersionFirmware);
					textBoxInterfacePanelFirmware.Text = string.Format("{0}.{1}.{2}", arr[3], arr[2], arr[1]);
					switch (arr[0])
					{
						case 0: textBoxInterfacePanelFirmware.Text += ""; break;
						case 1: textBoxInterfacePanelFirmware.Text += "a"; break;
						case 2: textBoxInterfacePanelFirmware.Text += "b"; break;
					}

					byte[] arr1 = BitConverter.GetBytes((ushort)info.KeyboardVersionHardware);
					textBoxInterfacePanelHardware.Text = string.Format("{0}", (arr1[1] << 8) + arr1[0]);

					textBoxTypeModule.Text = info.TypeModuleKeyboard.ToString();
				}
				// Both keyboards take their sub-type from the controller info row rather than the
				// mechanical row.
				SetSubType(true, info.KeyBoardInterface);
			}
			if (listBox1.SelectedItem.ToString() == FormMain._loc.GetString("Indicator") + "2")
			{
				if (info != null)
				{
					byte[] arr = BitConverter.GetBytes((uint)info.IndicatorVersionFirmware2);
					textBoxInterfacePanelFirmware.Text = string.Format("{0}.{1}.{2}", arr[3], arr[2], arr[1]);
					switch (arr[0])
					{
						case 0: textBoxInterfacePanelFirmware.Text += ""; break;
						case 1: textBoxInterfacePanelFirmware.Text += "a"; break;
						case 2: textBoxInterfacePanelFirmware.Text += "b"; break;
					}

					byte[] arr1 = BitConverter.GetBytes((ushort)info.IndicatorVersionHardware2);
					textBoxInterfacePanelHardware.Text = string.Format("{0}", (arr1[1] << 8) + arr1[0]);

					textBoxTypeModule.Text = info.TypeModuleIndicator.ToString();

				}
				SetSubType(true, mech.InterfacePanel);
			}
			if (listBox1.SelectedItem.ToString() == FormMain._loc.GetString("Keyboard") + "2")
			{
				if (info != null)
				{
					byte[] arr = BitConverter.GetBytes((uint)info.KeyboardVersionFirmware2);
					textBoxInterfacePanelFirmware.Text = string.Format("{0}.{1}.{2}", arr[3], arr[2], arr[1]);
					switch (arr[0])
					{
						case 0: textBoxInterfacePanelFirmware.Text += ""; break;
						case 1: textBoxInterfacePanelFirmware.Text += "a"; break;
						case 2: textBoxInterfacePanelFirmware.Text += "b"; break;
					}

					byte[] arr1 = BitConverter.GetBytes((ushort)info.KeyboardVersionHardware2);
					textBoxInterfacePanelHardware.Text = string.Format("{0}", (arr1[1] << 8) + arr1[0]);

					textBoxTypeModule.Text = info.TypeModuleKeyboard.ToString();
				}
				SetSubType(true, info.KeyBoardInterface);
			}
		}
	}
}
