/*
 * Backs a printer settings screen. The constructor builds the device choices from the Bluetooth
 * service plus fixed entries, loads saved settings from Preferences into bindable properties, and
 * sets App.USA_IMPRESSORA from the saved printer name. Picking a device through SelectedDevice
 * copies its name and adjusts the paper and Wi-Fi flags by substring match, and ProgramarIPPadrao
 * fills in a default address. ExecuteSalvar checks the IP text, writes each setting back under the
 * key it was read from, and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using quabeTro.Models;
using quabeTro.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.PrinterBT
{
	class ConfigImpressoraViewModel : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Taken from App.PARAMETROS in the constructor.
		/// </summary>
		public TAB_PARAMETROS _parametro;

		/// <summary>
		/// Resolved through DependencyService; only BindDeviceList calls it.
		/// </summary>
		readonly IBlueToothService _blueToothService;
		public INavigation _navigation;
		/// <summary>
		/// Backing store for DeviceList, which creates it on first access.
		/// </summary>
		IList<string> _deviceList { get; set; }
		public ICommand SalvarCommand { get; }
		public ICommand BACKTOHOME { get; private set; }
		public ICommand IPPadraoCommand { get; private set; }

		public ConfigImpressoraViewModel(INavigation navigation)
		{
			_navigation = navigation;

			// None of these commands has a CanExecute, so the bound controls stay enabled in every
			// state.
			SalvarCommand = new Command(() => { ExecuteSalvar(); });
			BACKTOHOME = new Command(() => { VoltarInicio(); });
			IPPadraoCommand = new Command(() => { ProgramarIPPadrao(); });
			_blueToothService = DependencyService.Get<IBlueToothService>();

			// The list is filled before the saved settings are read and does not depend on them.
			BindDeviceList();

			_parametro = App.PARAMETROS;

			// This read sits outside the try, so the catch below does not cover it.
			NOME_IMPRESSORA_BLUETOOTH = Preferences.Get("NOME_IMPRESSORA_BLUETOOTH", "");
			try
			{
				// Each Get returns the given default when the key was never saved. LINHAS_RODAPE,
				// IP_WIFI and BRILHO are stored as strings, while USA_WIFI and BOBINA58 are stored
				// as bools.
				LINHAS_RODAPE = Preferences.Get("LINHAS_RODAPE", "5");
				USA_WIFI = Preferences.Get("USA_WIFI", false);
				IP_WIFI = Xamarin.Essentials.Preferences.Get("IP_WIFI", "192.168.0.191");
				BOBINA58 = Preferences.Get("BOBINA58", true);
				BRILHO = Xamarin.Essentials.Preferences.Get("BRILHO", "115");

			}
			// Nullo: reprograma
			catch
			{
				// Resets the name, footer lines and IP in storage only and does not assign those
				// properties; the other three are read again.
				Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", "");
				Preferences.Set("LINHAS_RODAPE", "5");
				USA_WIFI = Preferences.Get("USA_WIFI", false);
				Preferences.Set("IP_WIFI", "192.168.0.191");
				BOBINA58 = Preferences.Get("BOBINA58", true);
				BRILHO = Xamarin.Essentials.Preferences.Get("BRILHO", "115");

			}
			NotifyPropertyChanged("LINHAS_RODAPE");
			NotifyPropertyChanged("USA_WIFI");
			NotifyPropertyChanged("IP_WIFI");
			NotifyPropertyChanged("BOBINA58");
			NotifyPropertyChanged("BRILHO");

			//DRASTICO: Pra funcionar a troca de impressora
			_selectedDevice = NOME_IMPRESSORA_BLUETOOTH;
			// "NENHUMA" is the first entry BindDeviceList adds. Picking it turns printing off
			// app-wide, and any other name turns it on.
			if (_selectedDevice == "NENHUMA")
			{
				App.USA_IMPRESSORA = false;
			}
			else
			{
				App.USA_IMPRESSORA = true;
			}

			IsBusy = false;
		}

		void VoltarInicio()
		{
			// Navigation is skipped while IsBusy is true. The constructor clears it, and nothing
			// else in this class sets it.
			if (!IsBusy)
			{
				BackToHome.VoltarNome(_navigation);
			}
		}
		public void ProgramarIPPadrao()
		{
			if (NOME_IMPRESSORA_BLUETOOTH.Contains("Epson Ethernet"))
			{
				USA_WIFI = true;
				IP_WIFI = "192.168.0.191";
				LINHAS_RODAPE = "3";
			}
			else if (NOME_IMPRESSORA_BLUETOOTH.Contains("Tanca Ethernet"))
			{
				USA_WIFI = true;
				IP_WIFI = "192.168.0.87";
				LINHAS_RODAPE = "3";
			}
			else
			{
				USA_WIFI = true;
				IP_WIFI = "192.168.0.191";
				LINHAS_RODAPE = "3";
			}

		}
		public void ExecuteSalvar()
		{
			// An empty IP becomes the default before validation, so an untouched field still
			// passes.
			if (string.IsNullOrEmpty(IP_WIFI))
			{
				IP_WIFI = "192.168.0.191";
			}

			// On a parse failure the field is cleared and a red toast shows at the top for 2500
			// ms. Nothing is saved and the page stays open.
			if (!System.Net.IPAddress.TryParse(IP_WIFI, out _))
			{
				IP_WIFI = "";
				var toastConfig = new ToastConfig("IP da Impressora está no formato incorreto. Ex: '192.168.0.91'");
				toastConfig.SetDuration(2500);
				toastConfig.Position = ToastPosition.Top;
				toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
				UserDialogs.Instance.Toast(toastConfig);
			}
			else
			{
				// These keys match the constructor's reads, so the next load restores these
				// values.
				Preferences.Set("NOME_IMPRESSORA_BLUETOOTH", NOME_IMPRESSORA_BLUETOOTH);
				Preferences.Set("LINHAS_RODAPE", LINHAS_RODAPE);
				Preferences.Set("USA_WIFI", USA_WIFI);
				Preferences.Set("IP_WIFI", IP_WIFI);
				Preferences.Set("BOBINA58", BOBINA58);
				Preferences.Set("BRILHO", BRILHO);


				//DRASTICO: Pra funcionar a troca de impressora
				if (_selectedDevice == "NENHUMA")
				{
					App.USA_IMPRESSORA = false;
				}
				else
				{
					App.USA_IMPRESSORA = true;
				}

				// The returned task is not awaited, so this method returns before the page is
				// removed.
				_navigation.PopAsync();
			}
		}

		private string _bluetooth { get; set; }
		public string NOME_IMPRESSORA_BLUETOOTH
		{
			get { return _bluetooth; }
			set
			{
				_bluetooth = value;
				NotifyPropertyChanged("NOME_IMPRESSORA_BLUETOOTH");
			}
		}

		private string _linhasRodape { get; set; }
		public string LINHAS_RODAPE
		{
			get { return _linhasRodape; }
			set
			{
				_linhasRodape = value;
				NotifyPropertyChanged("LINHAS_RODAPE");
			}
		}

		private bool _wifi { get; set; }
		public bool USA_WIFI
		{
			get { return _wifi; }
			set
			{
				_wifi = value;
				NotifyPropertyChanged("USA_WIFI");
			}
		}

		private string _IPwifi { get; set; }
		public string IP_WIFI
		{
			get { return _IPwifi; }
			set
			{
				_IPwifi = value;
				NotifyPropertyChanged("IP_WIFI");
			}
		}

		private bool bobina58 { get; set; }
		public bool BOBINA58
		{
			get { return bobina58; }
			set
			{
				bobina58 = value;
				NotifyPropertyChanged("BOBINA58");
			}
		}

		private string _brilho { get; set; }
		public string BRILHO
		{
			get { return _brilho; }
			set
			{
				_brilho = value;
				NotifyPropertyChanged("BRILHO");
			}
		}

		private string loadingMessage { get; set; }
		public string LoadingMessage
		{
			get
			{
				return loadingMessage;
			}
			set
			{
				loadingMessage = value;
				NotifyPropertyChanged("LoadingMessage");
			}
		}
		private bool isbusy { get; set; }

		public bool IsBusy
		{
			get
			{
				return isbusy;
			}
			set
			{
				isbusy = value;
				NotifyPropertyChanged("IsBusy");


			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName would supply the caller's name, but every call here passes the name
		/// explicitly.
		/// </summary>
		protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Because the getter never returns null, BindDeviceList can call Clear and Add directly.
		/// The setter replaces the list without raising PropertyChanged.
		/// </summary>
		public IList<string> DeviceList
		{
			get
			{
				if (_deviceList == null)
				{
					_deviceList = new ObservableCollection<string>();
				}

				return _deviceList;
			}

			set
			{
				_deviceList = value;
			}
		}

		private string _selectedDevice { get; set; }

		public string SelectedDevice
		{
			get
			{
				return _selectedDevice;
			}

			set
			{
				_selectedDevice = value;
				// Setting the name here also raises its change notification for the view.
				NOME_IMPRESSORA_BLUETOOTH = _selectedDevice;

				// The match is case-insensitive. Any of these five model strings forces 58 mm
				// paper (BOBINA58) on, but nothing here ever turns it off.
				if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("TM-P20") ||
					NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("KP-1020") ||
					NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("A0FA") ||
					NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("RM22") ||
					NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("IPOSPRINTER"))
				{
					BOBINA58 = true;
				}
				// Bluetooth model names turn Wi-Fi off. The Ethernet names below are matched
				// case-sensitively and turn it on. A name matching none of them, such as the third
				// fixed Ethernet entry, leaves USA_WIFI unchanged.
				if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("TM-P20"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("TM-P80"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("KP-1020"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("RPP200"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("A0FA"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("RM22"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.ToUpper().Contains("IPOSPRINTER"))
				{
					USA_WIFI = false;
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.Contains("Epson Ethernet"))
				{
					USA_WIFI = true;
					// An address already entered is kept; only an empty one gets this default.
					if (string.IsNullOrEmpty(IP_WIFI))
					{
						IP_WIFI = "192.168.0.191";
					}
				}
				else if (NOME_IMPRESSORA_BLUETOOTH.Contains("Tanca Ethernet"))
				{
					USA_WIFI = true;
					if (string.IsNullOrEmpty(IP_WIFI))
					{
						IP_WIFI = "192.168.0.87";
					}
				}
			}
		}

		/// <summary>
		/// The resulting order is "NENHUMA", then the devices the service reports, then three fixed
		/// Ethernet entries. Clear makes a repeated call rebuild the list instead of appending to
		/// it.
		/// </summary>
		void BindDeviceList()
		{
			var list = _blueToothService.GetDeviceList();

			DeviceList.Clear();
			DeviceList.Add("NENHUMA");
			foreach (string device in list)
			{
				DeviceList.Add(device);
			}
			DeviceList.Add("Epson Ethernet");
			DeviceList.Add("Tanca Ethernet");
			DeviceList.Add("Outra Esc/Pos Ethernet");
		}
	}
}
