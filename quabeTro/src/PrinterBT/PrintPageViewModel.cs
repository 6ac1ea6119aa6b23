/*
 * Builds ESC/POS print jobs and sends them either to four named network printers over a raw TCP
 * socket on port 9100, or through a platform Bluetooth service for any other selected device name.
 * The test commands reset _buffer and call the formatting helpers, each of which appends bytes to
 * _buffer through Append, and then send the whole buffer. The photo commands instead post a camera
 * image as JSON to a web API and print the BIN_EPSON_API bytes it returns. PrintCommand stores the
 * photo path in CAMINHO_FOTO_TIRADA, and RepeteCommand later re-reads that path to resend the same
 * photo. IsBusy is set at the start of each command and cleared at its end, so the page can show
 * progress.
 */
using Vip.PrinterESCPOS.EscPosCommands;
using Vip.PrinterESCPOS.Enums;
using Vip.PrinterESCPOS.Interfaces.Command;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.Media;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System.Collections.ObjectModel;
using System.Runtime;
using quabeTro.Utils;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.PrinterBT {
    public class PrintPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One HttpClient is shared by every instance and by both photo commands, so uploads reuse
        /// it rather than creating a client for each request.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Device names that select a network printer; any other SelectedDevice value is passed to
        /// the Bluetooth service as a device name. BindDeviceList also appends these names to
        /// DeviceList.
        /// </summary>
        const string Epson = "Epson";
        const string Epson_WIFI = "Epson WiFi";
        const string TANCA = "Tanca";
        const string BEMA = "Bema";

        /// <summary>
        /// Accumulated ESC/POS bytes for the current job, where null means empty. Append copies it
        /// into a new array on each call, and the test commands reset it to null before building
        /// and after sending.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// Command set whose methods produce the byte sequences; it stays null until a test command
        /// creates an EscPos, so members that use it cannot work before then.
        /// </summary>
        private IPrintCommand _command;
        /// <summary>
        /// Platform Bluetooth implementation, resolved in the constructor; it supplies device names
        /// and sends bytes to non-network printers.
        /// </summary>
        private readonly IBlueToothService _blueToothService;

        /// <summary>
        /// All three column counts come from _command, so reading them before any test command has
        /// run dereferences a null _command and throws.
        /// </summary>
        public int ColsNomal
        {
            get
            {
                return _command.ColsNomal;
            }
        }

        public int ColsCondensed
        {
            get
            {
                return _command.ColsCondensed;
            }
        }

        public int ColsExpanded
        {
            get
            {
                return _command.ColsExpanded;
            }
        }

        /// <summary>
        /// Path of the last photo taken by PrintCommand; RepeteCommand re-reads this file, so the
        /// path is empty until a photo has been taken.
        /// </summary>
        String CAMINHO_FOTO_TIRADA = string.Empty;

        /// <summary>
        /// The Bluetooth service is resolved first because BindDeviceList queries it straight away.
        /// Brightness starts at 125, which the photo commands then send as -b125.
        /// </summary>
        public PrintPageViewModel()
        {
            _blueToothService = DependencyService.Get<IBlueToothService>();
            BindDeviceList();
            BRILHO = 125;
        }

        IList<string> _deviceList;
        /// <summary>
        /// Created lazily as an ObservableCollection so bound views are told about the additions
        /// BindDeviceList makes; the setter accepts any IList, which gives no change notification
        /// unless it is observable.
        /// </summary>
        public IList<string> DeviceList
        {
            get
            {
                if (this._deviceList == null)
                {
                    this._deviceList = new ObservableCollection<string>();
                }
                return this._deviceList;
            }
            set
            {
                this._deviceList = value;
            }
        }
        /// <summary>
        /// SelectedDevice holds a name from DeviceList and decides the transport in every print
        /// command; neither property raises PropertyChanged.
        /// </summary>
        public string PrintMessage { get; set; }
        public string SelectedDevice { get; set; }

        int _brilho;
        /// <summary>
        /// Brightness value inserted into the -b option of the image parameters that the photo
        /// commands post; the setter raises no PropertyChanged.
        /// </summary>
        public int BRILHO
        {
            get { return this._brilho; }
            set
            {
                this._brilho = value;

            }
        }


        int _densidade;
        public int DENSIDADE
        {
            get { return this._densidade; }
            set
            {
                this._densidade = value;

            }
        }

        int _dpi;
        public int DPI
        {
            get { return this._dpi; }
            set
            {
                this._dpi = value;

            }
        }


        string loadingMessage;
        /// <summary>
        /// Progress text; change notification fires only when the value is assigned through this
        /// property.
        /// </summary>
        public string LoadingMessage
        {
            get { return this.loadingMessage; }
            set
            {
                this.loadingMessage = value;
                this.NotifyPropertyChanged("LoadingMessage");
            }
        }

        bool isbusy;
        /// <summary>
        /// Raises PropertyChanged so bound views update while a command runs.
        /// </summary>
        public bool IsBusy
        {
            get { return this.isbusy; }
            set
            {
                this.isbusy = value;
                this.NotifyPropertyChanged("IsBusy");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The callers here pass the property name explicitly; a call without an argument would get
        /// the calling member's name from CallerMemberName.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command. Its action prints a fixed test page
        /// covering every text mode, alignment, QR size and barcode type, then feeds the paper and
        /// cuts twice.
        /// </summary>
        public ICommand PrintIDCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Rejects both null and empty device names before any bytes are built.
                    if(string.IsNullOrEmpty(SelectedDevice))
                    {
                        await App.Current.MainPage.DisplayAlert("Erro !", "Selecionar Impressora !!!", "OK");
                        return;
                    }
                    this.IsBusy = true;
                    // Awaiting here returns control to the UI loop after IsBusy is set and before
                    // the buffer work starts.
                    await Task.Delay(App.DelayIsBusy);
                    // The buffer is cleared and a fresh EscPos is created, so the job holds only
                    // this page and the column properties reflect this command set.
                    _buffer = null;
                    _command = new EscPos();
                    AlignLeft();
                    NormalWidth();
                    Append("TESTE DE impressao -- 32 COLUNAS");
                    // Each digit row matches the width its mode is labelled with: 32 in normal, 16
                    // in expanded, 42 in condensed, 16 at DoubleWidth2 and 10 at DoubleWidth3.
                    Append("12345678901234567890123456789012");
                    Append("Texto Normal");
                    // The string overloads hand the text itself to the command set and append
                    // whatever bytes it returns, while the PrinterModeState overloads below
                    // bracket ordinary Append calls.
                    ItalicMode("Texto Italico");
                    BoldMode("Texto Negrito");
                    UnderlineMode("Texto Sublinhado");
                    ExpandedMode(PrinterModeState.On);
                    Append("Texto Expandidox");
                    Append("1234567890123456");
                    ExpandedMode(PrinterModeState.Off);
                    CondensedMode(PrinterModeState.On);
                    Append("Texto condensado 42 colunas");
                    Append("123456789012345678901234567890123456789012");
                    CondensedMode(PrinterModeState.Off);
                    DoubleWidth2();
                    Append("Largura Fonte 2");
                    Append("1234567890123456");
                    DoubleWidth3();
                    Append("LarguraFte");
                    Append("1234567890");
                    NormalWidth();
                    Append("Largura normal");
                    AlignRight();
                    Append("Texto alinhado a direita");
                    AlignCenter();
                    Append("Texto alinhado ao centro");
                    AlignLeft();
                    Append("Texto alinhado a esquerda");
                    AlignCenter();
                    Append("Qrcode 0");
                    QrCode("123456", QrCodeSize.Size0);
                    Append("Qrcode 1");
                    QrCode("123456", QrCodeSize.Size1);
                    Append("Qrcode 2");
                    QrCode("123456", QrCodeSize.Size2);
                    Append("Barcode 39");
                    Code39("123456789");
                    Append("Barcode 128");
                    Code128("123456789");
                    Append("Barcode Ean13");
                    Ean13("1234567890123");
                    Append("Final de Teste :)");
                    // NewLines(5) appends only four carriage-return lines because its loop starts
                    // at 1; the feed and the cut are then repeated.
                    NewLines(5);
                    PartialPaperCut();
                    NewLines(5);
                    PartialPaperCut();


                    try
                    {
                    // The four network names go to a raw socket, and every other name is treated
                    // as a Bluetooth device.
                    if (this.SelectedDevice == Epson_WIFI || this.SelectedDevice == Epson || this.SelectedDevice == TANCA || this.SelectedDevice == BEMA)
                    {
                        // The using block closes the socket even when Connect or Send throws; each
                        // network printer is reached on port 9100, the raw printing port.
                        using (Socket s = new Socket(SocketType.Stream, ProtocolType.IP))
                        {

                        if (this.SelectedDevice == Epson)
                        {
                            s.Connect("192.168.0.191", 9100);
                        }
                        else if (this.SelectedDevice == Epson_WIFI)
                        {
                            s.Connect("192.168.0.231", 9100);
                        }
                        else if (this.SelectedDevice == TANCA)
                        {
                            s.Connect("192.168.0.87", 9100);
                        }
                        else if (this.SelectedDevice == BEMA)
                        {
                            s.Connect("192.168.0.216", 9100);
                        }
                        else
                        {
                            return;
                        }
                        // Send is synchronous, so it blocks until the bytes are handed to the
                        // socket.
                        s.Send(_buffer);
                        s.Close();
                        }
                    }
                    else
                    {
                        // Bluetooth path: the service receives the selected name and the complete
                        // buffer.
                        await _blueToothService.Print(this.SelectedDevice, _buffer);
                    }
                    }
                    catch (Exception)
                    {
                    }
                    // Runs after a send or after any caught exception; dropping the buffer makes
                    // the next job start empty.
                    this.IsBusy = false;
                    this.loadingMessage = "";
                    _buffer = null;
                });
            }
        }


        /// <summary>
        /// Resends the last captured photo: it re-reads CAMINHO_FOTO_TIRADA, posts the image again
        /// with the current brightness and prints the returned bytes, without opening the camera.
        /// </summary>
        public ICommand RepeteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if(string.IsNullOrEmpty(SelectedDevice))
                    {
                        await App.Current.MainPage.DisplayAlert("Erro !", "Selecionar Impressora !!!", "OK");
                        return;
                    }
                    this.IsBusy = true;
                    this.loadingMessage = "Tratando Imagem";
                    await Task.Delay(App.DelayIsBusy);
                    try
                    { 
                    // Throws when no photo has been taken, because the path is then empty; the
                    // catch below ends the command with nothing printed.
                    byte[] bin_epson = File.ReadAllBytes(CAMINHO_FOTO_TIRADA);
                    int TotalByte = bin_epson.Length;

                    Interface_App_WebAPI pa = new Interface_App_WebAPI();
                    pa.LARGURA = 300;
                    pa.ALTURA = 300;
                    // With BRILHO at 125 this yields "/c -2s -58mm -center -b125 -h80 -180DPI
                    // -gray -errdiff -bmp ". Unlike PrintCommand, it adds -gray and has no -b16.
                    pa.PARAMETROS_EPSON = "/c -2s -58mm -center -b" + this.BRILHO + " -h80 -180DPI -gray -errdiff -bmp ";

                    // The USA_ALPR flag follows the client setting here, whereas PrintCommand
                    // always sends 1.
                    if (App.CLIENTERPS.USA_OPENALPR)
                    {
                        pa.USA_ALPR = 1;
                    }
                    else
                    {
                        pa.USA_ALPR = 0;
                    }

                    pa.IMAGEM = bin_epson;
                    pa.IDENTIFICADOR = App.CLIENTERPS.IDENTIFICADOR;
                    pa.SERIAL_APARELHO = App.AUTORIZADO.SERIAL_APARELHO;
                    pa.NUMERO_LOJA = App.CLIENTERPS.NUMERO_LOJA;
                    pa.NOME_REVENDA = App.CLIENTERPS.NOME_REVENDA;
                    pa.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                    pa.NOME = App.AUTORIZADO.NOME_LOJA;
                    DatabaseHelper dbHelper_lordaFen_WebApi = new DatabaseHelper();
                    // Awaited before the upload, so the post starts only after this call
                    // completes.
                    await dbHelper_lordaFen_WebApi.Verifica_Atualizando_Servidor();
                    string url = "https://photo-api.example/api/Foto";
                    StringContent stringContent = new StringContent(JsonConvert.SerializeObject(pa), Encoding.UTF8, "application/json");
                    // Awaited so the post completes before the status is checked.
                    HttpResponseMessage resp = await client.PostAsync(url, stringContent);

                    // On success, the JSON body is deserialized back into the request type and its
                    // BIN_EPSON_API bytes are printed. An error status reads the body but prints
                    // nothing.
                    if (resp.IsSuccessStatusCode)
                    {
                        string respData = await resp.Content.ReadAsStringAsync();
                        Interface_App_WebAPI dados_foto = JsonConvert.DeserializeObject<Interface_App_WebAPI>(respData);

                        this.loadingMessage = "Imprimindo Imagem";
                        // Same transport choice as the test commands, but the payload comes from
                        // the API response rather than from _buffer.
                        if (this.SelectedDevice == Epson_WIFI || this.SelectedDevice == Epson || this.SelectedDevice == TANCA || this.SelectedDevice == BEMA)
                        {
                            using (Socket s = new Socket(SocketType.Stream, ProtocolType.IP))
                            {

                            if (this.SelectedDevice == Epson)
                            {
                                s.Connect("192.168.0.191", 9100);
                            }
                            else if (this.SelectedDevice == Epson_WIFI)
                            {
                                s.Connect("192.168.0.231", 9100);
                            }
                            else if (this.SelectedDevice == BEMA)
                            {
                                s.Connect("192.168.0.216", 9100);
                            }
                            else if (this.SelectedDevice == TANCA)
                            {
                                s.Connect("192.168.0.87", 9100);
                            }
                            else
                            {
                                return;
                            }
                            s.Send(dados_foto.BIN_EPSON_API);
                            s.Close();
                            }
                        }
                        else
                        {
                            // No PLACA_API receipt follows here, unlike in the Bluetooth branch of
                            // PrintCommand.
                            await _blueToothService.Print(this.SelectedDevice, dados_foto.BIN_EPSON_API);
                        }
                    }
                    else
                    {
                        var obj_response = await resp.Content.ReadAsStringAsync();
                    }

                    resp.Dispose();
                }
                    catch (Exception ex)
                    {

                    }
                    // loadingMessage is reset but _buffer is left alone, since this command never
                    // fills it.
                    this.IsBusy = false;
                    this.loadingMessage = "";

                });
            }
        }







        /// <summary>
        /// Builds the same test page as PrintIDCommand but ends with a single partial cut and no
        /// line feeds.
        /// </summary>
        public ICommand PrintQrCodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Only null is rejected here, so an empty device name passes on to the
                    // Bluetooth branch.
                    if (SelectedDevice == null)
                    {
                        await App.Current.MainPage.DisplayAlert("Erro !", "Selecionar Impressora !!!", "OK");
                        return;
                    }

                    this.IsBusy = true;
                    this.loadingMessage = "lendo...";
                    await Task.Delay(App.DelayIsBusy);

                    _buffer = null;
                    _command = new EscPos();
                    AlignLeft();
                    NormalWidth();
                    Append("TESTE DE impressao -- 32 COLUNAS");
                    Append("12345678901234567890123456789012");
                    Append("Texto Normal");
                    ItalicMode("Texto Italico");
                    BoldMode("Texto Negrito");
                    UnderlineMode("Texto Sublinhado");
                    ExpandedMode(PrinterModeState.On);
                    Append("Texto Expandidox");
                    Append("1234567890123456");
                    ExpandedMode(PrinterModeState.Off);
                    CondensedMode(PrinterModeState.On);
                    Append("Texto condensado 42 colunas");
                    Append("123456789012345678901234567890123456789012");
                    CondensedMode(PrinterModeState.Off);
                    DoubleWidth2();
                    Append("Largura Fonte 2");
                    Append("1234567890123456");
                    DoubleWidth3();
                    Append("LarguraFte");
                    Append("1234567890");
                    NormalWidth();
                    Append("Largura normal");
                    AlignRight();
                    Append("Texto alinhado a direita");
                    AlignCenter();
                    Append("Texto alinhado ao centro");
                    AlignLeft();
                    Append("Texto alinhado a esquerda");
                    AlignCenter();
                    Append("Qrcode 0");
                    QrCode("123456", QrCodeSize.Size0);
                    Append("Qrcode 1");
                    QrCode("123456", QrCodeSize.Size1);
                    Append("Qrcode 2");
                    QrCode("123456", QrCodeSize.Size2);
                    Append("Barcode 39");
                    Code39("123456789");
                    Append("Barcode 128");
                    Code128("123456789");
                    Append("Barcode Ean13");
                    Ean13("1234567890123");
                    Append("Final de Teste :)");


                    // The cut follows the last text line directly, with no NewLines feed before
                    // it.
                    PartialPaperCut();

                    try
                    {
                    if (this.SelectedDevice == Epson_WIFI || this.SelectedDevice == Epson || this.SelectedDevice == TANCA || this.SelectedDevice == BEMA)
                    {
                        using (Socket s = new Socket(SocketType.Stream, ProtocolType.IP))
                        {

                        if (this.SelectedDevice == Epson)
                        {
                            s.Connect("192.168.0.191", 9100);
                        }
                        else if (this.SelectedDevice == Epson_WIFI)
                        {
                            s.Connect("192.168.0.231", 9100);
                        }
                        else if (this.SelectedDevice == TANCA)
                        {
                            s.Connect("192.168.0.87", 9100);
                        }
                        else if (this.SelectedDevice == BEMA)
                        {
                            s.Connect("192.168.0.216", 9100);
                        }
                        else
                        {
                            return;
                        }
                        s.Send(_buffer);
                        s.Close();
                        }
                    }
                    else
                    {
                        await _blueToothService.Print(this.SelectedDevice, _buffer);
                    }
                    }
                    catch (Exception)
                    {
                    }
                    this.IsBusy = false;
                    this.loadingMessage = "";
                    // Clearing the buffer after sending stops later jobs from resending this page.
                    _buffer = null;
                });
            }
        }

        /// <summary>
        /// Captures a photo, uploads it for conversion and prints the returned image bytes; on the
        /// Bluetooth path it may also print a receipt from PLACA_API, MARCA_API and MODELO_API.
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (SelectedDevice == null)
                    {
                        await App.Current.MainPage.DisplayAlert("Erro !", "Selecionar Impressora !!!", "OK");
                        return;
                    }
                    this.IsBusy = true;
                    this.loadingMessage = "Tratando Imagem";
                    await Task.Delay(App.DelayIsBusy);

                    try
                    {
                        var takeFoto = CrossMedia.Current;
                        var opt = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            CompressionQuality = 50,
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Custom,
                            CustomPhotoSize = 15
                        };

                        // Stores the capture under the fixed name lordafen.jpg in an Images
                        // directory, not in the album.
                        opt.Directory = "Images";
                        opt.SaveToAlbum = false;
                        opt.Name = "lordafen.jpg";

                        var file = await takeFoto.TakePhotoAsync(opt);

                        // A null file means the camera returned no photo, so the busy state is
                        // cleared and nothing is sent.
                        if (file == null)
                        {
                            this.IsBusy = false;
                            this.loadingMessage = "";
                            return;
                        }
                        var AlbumPath = file.AlbumPath;
                        var path = file.Path;
                        // Saved before the upload, so RepeteCommand can resend this photo even if
                        // the upload or the print below throws.
                        CAMINHO_FOTO_TIRADA = path;

                        byte [] bin_epson = File.ReadAllBytes(path);
                        int TotalByte = bin_epson.Length;

                        Interface_App_WebAPI pa = new Interface_App_WebAPI();
                        pa.LARGURA = 300;
                        pa.ALTURA = 300;
                        // With BRILHO at 125 this gives "... -b16 -b125 -h80 -180dpi -errdiff -bmp
                        // ", which carries two -b options and no -gray.
                        pa.PARAMETROS_EPSON = "/c -2s -58mm -center -b16 -b" + this.BRILHO + " -h80 -180dpi -errdiff -bmp ";
                        // USA_ALPR is always 1 here, whatever App.CLIENTERPS.USA_OPENALPR holds.
                        pa.USA_ALPR = 1;
                        pa.IMAGEM = bin_epson;
                        pa.IDENTIFICADOR = App.CLIENTERPS.IDENTIFICADOR;
                        pa.SERIAL_APARELHO = App.AUTORIZADO.SERIAL_APARELHO;
                        pa.NUMERO_LOJA = App.CLIENTERPS.NUMERO_LOJA;
                        pa.NOME_REVENDA = App.CLIENTERPS.NOME_REVENDA;
                        pa.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
                        pa.NOME = App.AUTORIZADO.NOME_LOJA;
                        DatabaseHelper dbHelper_lordaFen_WebApi = new DatabaseHelper();
                        await dbHelper_lordaFen_WebApi.Verifica_Atualizando_Servidor();
                        string url = "https://photo-api.example/api/Foto";
                        StringContent stringContent = new StringContent(JsonConvert.SerializeObject(pa), Encoding.UTF8, "application/json");

                        HttpResponseMessage resp = await client.PostAsync(url, stringContent);

                        if (resp.IsSuccessStatusCode)
                        {
                            // Starts the read and awaits it on the next line, which has the same
                            // effect as awaiting ReadAsStringAsync directly.
                            var response = resp.Content.ReadAsStringAsync();
                            String respData = await response;

                            Interface_App_WebAPI dados_foto = JsonConvert.DeserializeObject<Interface_App_WebAPI>(respData);
                            this.loadingMessage = "Imprimindo Imagem";
                            // Network printers get only the image; the receipt below is reached
                            // only on the Bluetooth path.
                            if (this.SelectedDevice == Epson_WIFI || this.SelectedDevice == Epson || this.SelectedDevice == TANCA || this.SelectedDevice == BEMA)
                            {
                                using (Socket s = new Socket(SocketType.Stream, ProtocolType.IP))
                                {

                                if (this.SelectedDevice == Epson)
                                {
                                    s.Connect("192.168.0.191", 9100);
                                }
                                else if (this.SelectedDevice == Epson_WIFI)
                                {
                                    s.Connect("192.168.0.231", 9100);
                                }
                                else if (this.SelectedDevice == BEMA)
                                {
                                    s.Connect("192.168.0.216", 9100);
                                }
                                else if (this.SelectedDevice == TANCA)
                                {
                                    s.Connect("192.168.0.87", 9100);
                                }
                                else
                                {
                                    return;
                                }
                                s.Send(dados_foto.BIN_EPSON_API);
                                s.Close();
                                }
                            }
                            else
                            {

                                // USA_ALPR is taken from the response, so the receipt prints only
                                // when the API returns 1, and only after the image has been sent.
                                Interface_App_WebAPI TIPO = dados_foto;
                                    await _blueToothService.Print(this.SelectedDevice, TIPO.BIN_EPSON_API);

                                if (TIPO.USA_ALPR == 1)
                                {

                                    String placa_veiculo = dados_foto.PLACA_API;
                                    // Example: MARCA_API "chevrolet" and MODELO_API
                                    // "chevrolet_onix" give marca "CHEVROLET", and modelo
                                    // "CHEVROLET ONIX" with "CHEVROLET" removed, trimmed to
                                    // "ONIX". modelo must be uppercased before Replace so the
                                    // brand text matches.
                                    String marca = dados_foto.MARCA_API.Replace('_', ' ').ToUpper().Trim();
                                    String modelo = dados_foto.MODELO_API.Replace('_', ' ').ToUpper().Replace(marca,"").Trim();

                                    ImprimeRecibo imprime = new ImprimeRecibo();
                                    // The values go to a separate ImprimeRecibo instance; nothing
                                    // here adds them to _buffer.
                                    await imprime.Imprime_Teste(placa_veiculo, marca, modelo);

                                }
                            }
                        }
                        else
                        {
                            var obj_response = await resp.Content.ReadAsStringAsync();    
                        }

                        resp.Dispose();
                    }
                    catch (Exception ex)
                    {
                    }
                    // Busy state is cleared after success, after an error status or after any
                    // caught exception.
                    this.IsBusy = false;
                    this.loadingMessage = "";
                });
            }
        }

        /// <summary>
        /// Bluetooth names come first, then the four network names, so the list mixes both kinds
        /// and the chosen string alone decides the transport. Clear runs first, so calling this
        /// again rebuilds the list instead of duplicating entries.
        /// </summary>
        private void BindDeviceList()
        {
            var devicesList = _blueToothService.GetDeviceList();
            this.DeviceList.Clear();
            foreach (var device in devicesList)
                this.DeviceList.Add(device);

            this.DeviceList.Add(Epson);
            this.DeviceList.Add(Epson_WIFI);
            this.DeviceList.Add(TANCA);
            this.DeviceList.Add(BEMA);
        }

        /// <summary>
        /// Each formatting helper asks _command for a byte sequence and appends it, so a test
        /// command must set _command before any of these helpers is called.
        /// </summary>
        public void ItalicMode(string value)
        {
            Append(_command.FontMode.Italic(value));
        }

        public void ItalicMode(PrinterModeState state)
        {
            Append(_command.FontMode.Italic(state));
        }

        public void BoldMode(string value)
        {
            Append(_command.FontMode.Bold(value));
        }

        public void BoldMode(PrinterModeState state)
        {
            Append(_command.FontMode.Bold(state));
        }

        public void UnderlineMode(string value)
        {
            Append(_command.FontMode.Underline(value));
        }

        public void UnderlineMode(PrinterModeState state)
        {
            Append(_command.FontMode.Underline(state));
        }

        public void ExpandedMode(string value)
        {
            Append(_command.FontMode.Expanded(value));
        }

        public void ExpandedMode(PrinterModeState state)
        {
            Append(_command.FontMode.Expanded(state));
        }

        public void CondensedMode(string value)
        {
            Append(_command.FontMode.Condensed(value));
        }

        public void CondensedMode(PrinterModeState state)
        {
            Append(_command.FontMode.Condensed(state));
        }

        public void NormalWidth()
        {
            Append(_command.FontWidth.Normal());
        }

        public void DoubleWidth2()
        {
            Append(_command.FontWidth.DoubleWidth2());
        }

        public void DoubleWidth3()
        {
            Append(_command.FontWidth.DoubleWidth3());
        }

        public void AlignLeft()
        {
            Append(_command.Alignment.Left());
        }

        public void AlignRight()
        {
            Append(_command.Alignment.Right());
        }

        public void AlignCenter()
        {
            Append(_command.Alignment.Center());
        }

        public void FullPaperCut()
        {
            Append(_command.PaperCut.Full());
        }

        public void PartialPaperCut()
        {
            Append(_command.PaperCut.Partial());
        }

        public void OpenDrawer()
        {
            Append(_command.Drawer.Open());
        }

        /// <summary>
        /// This overload passes no size, so the command set chooses it.
        /// </summary>
        public void QrCode(string qrData)
        {
            Append(_command.QrCodePrint.Print(qrData));
        }

        public void QrCode(string qrData, QrCodeSize qrCodeSize)
        {
            Append(_command.QrCodePrint.Print(qrData, qrCodeSize));
        }

        public void Code128(string code)
        {
            Append(_command.BarCode.Code128(code));
        }

        public void Code39(string code)
        {
            Append(_command.BarCode.Code39(code));
        }

        public void Ean13(string code)
        {
            Append(_command.BarCode.Ean13(code));
        }

        public void Append(string value)
        {
            AppendString(value, true);
        }

        /// <summary>
        /// Null input is ignored. The existing bytes and the new ones are copied into a new array,
        /// so each call costs time in proportion to the whole buffer: for example, 100 existing
        /// bytes plus 5 new ones produce a fresh 105-byte array.
        /// </summary>
        public void Append(byte[] value)
        {
            if (value == null)
                return;

            var temp = new List<byte>();
            if (_buffer != null)
                temp.AddRange(_buffer);

            temp.AddRange(value);

            _buffer = temp.ToArray();
        }

        /// <summary>
        /// Encodes like Append(string) but without the trailing line feed, so the next text
        /// continues on the same line.
        /// </summary>
        public void AppendWithoutLf(string value)
        {
            AppendString(value, false);
        }

        /// <summary>
        /// Null or empty text adds nothing, not even the line feed. Otherwise 0x0A is added when
        /// requested and the text is encoded in code page 850 at one byte per character, so "Texto
        /// Normal" becomes 12 bytes plus the feed, 13 in all.
        /// </summary>
        private void AppendString(string value, bool useLf)
        {
            if (string.IsNullOrEmpty(value))
                return;

            if (useLf)
                value += '\x0A';

            var temp = new List<byte>();
            if (_buffer != null)
                temp.AddRange(_buffer);

            var data = Encoding.GetEncoding(850).GetBytes(value);
            temp.AddRange(data);

            _buffer = temp.ToArray();
        }

        /// <summary>
        /// Appends "\r" through Append(string), so each call adds 0x0D followed by 0x0A.
        /// </summary>
        public void NewLine()
        {
            Append("\r");
        }

        /// <summary>
        /// The loop runs lines - 1 times: NewLines(5) adds four NewLine calls, and 0 or 1 adds
        /// none.
        /// </summary>
        public void NewLines(int lines)
        {
            for (int i = 1; i < lines; i++)
                NewLine();
        }

        /// <summary>
        /// Resets the job; the next Append starts a new buffer holding only its own bytes.
        /// </summary>
        public void Clear()
        {
            _buffer = null;
        }
    }
}
