using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.Services.Autorizado;
using quabeTro.Services.ClienteRPS;
using quabeTro.Services.Revendas;
using quabeTro.Utils;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace quabeTro.ViewModels.ClienteRPS
{
  class DetalheClienteRPSViewModel : BaseClienteRPSViewModel
  {
    #region Globais DetalheClienteRPSViewModel

    public ICommand UpdateClienteRPSCommand { private set; get; }
    public ICommand LoadClienteRPSCommand { private set; get; }
    public ICommand VerificarOperadoraCommand { private set; get; }
    public ICommand BACKTOHOME { private set; get; }
    TAB_AUTORIZADO AUTORIZADO;

    #endregion

    #region Construtor DetalheClienteRPSViewModel
    public DetalheClienteRPSViewModel(INavigation navigation)
    {
      _navigation = navigation;
      _clienterpsValidator = new Validator.ClienteRPS.ClienteRPSValidador();
      _clienterps = new TAB_CLIENTE_RPS();

      _clienterps.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
      if (App.AUTORIZADO.CPF_CNPJ.Length > 0)
      {
        _clienterps.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
      }
      _clienterpsRepository = new ClienteRPSRepository();
      _revendaRepository = new RevendaRepository();
      UpdateClienteRPSCommand = new Command(async () => await UpdateClienteRPS());
      LoadClienteRPSCommand = new Command(async () => await ExecuteLoadClienteRPSCommandAsync());
      VerificarOperadoraCommand = new Command(() => ExecuteLoadVerificarOperadoraCommand());
      BACKTOHOME = new Command(() => VoltarInicio());

      if (TOKEN_TECNOSPEED == null)
      {
        TOKEN_TECNOSPEED = App.TOKEN_TECNOSPEED_HOMOLOGACAO;
      }
      else if (string.IsNullOrEmpty(TOKEN_TECNOSPEED))
      {
        TOKEN_TECNOSPEED = App.TOKEN_TECNOSPEED_HOMOLOGACAO;
      }
      AUTORIZADO = new TAB_AUTORIZADO();

      if (_clienterps.PRODUCAO_TESTE == 1)
      {
        TOKEN_TECNOSPEED = App.TOKEN_TECNOSPEED_PRODUCAO;
      }
      else
      {
        TOKEN_TECNOSPEED = App.TOKEN_TECNOSPEED_HOMOLOGACAO;
      }
      PRODUCAO_TESTE = 0;
      HABILITA_CEP = true;
    }

    #endregion

    #region Metodos DetalheClienteRPSViewModel
    void VoltarInicio()
    {
      if (!IsBusy)
      {
        _navigation.VoltarNome();
      }
    }

    void ExecuteLoadVerificarOperadoraCommand()
    {
      Browser.OpenAsync("https://atendimento.tecnospeed.com.br/hc/pt-br/articles/360007587853-Documenta%C3%A7%C3%A3o-base-dos-padr%C3%B5es-homologados-pela-Tecnospeed", BrowserLaunchMode.SystemPreferred);
    }

    private async Task ExecuteLoadClienteRPSCommandAsync()
    {
      try
      {
        if (IsBusy) { return; }
        IsBusy = true;
        LoadingMessage = "Carregando...";
        await Task.Delay(App.DelayIsBusy);
        TAB_CLIENTE_RPS cli = await _clienterpsRepository.GetClienteRPS().ConfigureAwait(true);
        TAB_CLIENTE_RPS _cli = cli;

        if (  String.IsNullOrEmpty(_cli.IDENTIFICADOR)  )
        {
          cli = await _clienterpsRepository.CriaPadraoClienteRPS().ConfigureAwait(true);
          _clienterps = cli;
        }
        else
        {
          _clienterps = _cli;
        }

        if (!String.IsNullOrEmpty(_cli.CPF_CNPJ))
        {
          _cli.CPF_CNPJ = _cli.CPF_CNPJ.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.NOME))
        {
          _cli.NOME = _cli.NOME.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.IM))
        {
          _cli.IM = _cli.IM.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.COD_SERVICO))
        {
          _cli.COD_SERVICO = _cli.COD_SERVICO.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.DESCRICAO_SERVICO))
        {
          _cli.DESCRICAO_SERVICO = _cli.DESCRICAO_SERVICO.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.COD_TRIB_MUNICIPIO))
        {
          _cli.COD_TRIB_MUNICIPIO = _cli.COD_TRIB_MUNICIPIO.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.CNAE))
        {
          _cli.CNAE = _cli.CNAE.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.MUNICIPIO))
        {
          _cli.MUNICIPIO = _cli.MUNICIPIO.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.EMAIL))
        {
          _cli.EMAIL = _cli.EMAIL.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.EMAIL_CONTATO))
        {
          _cli.EMAIL_CONTATO = _cli.EMAIL_CONTATO.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.TOKEN_TECNOSPEED))
        {
          _cli.TOKEN_TECNOSPEED = _cli.TOKEN_TECNOSPEED.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.CELULAR))
        {
          _cli.CELULAR = _cli.CELULAR.Trim();
        }


        if (!String.IsNullOrEmpty(_cli.logradouro))
        {
          _cli.logradouro = _cli.logradouro.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.numero))
        {
          _cli.numero = _cli.numero.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.complemento))
        {
          _cli.complemento = _cli.complemento.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.bairro))
        {
          _cli.bairro = _cli.bairro.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.codigoCidade))
        {
          _cli.codigoCidade = _cli.codigoCidade.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.estado))
        {
          _cli.estado = _cli.estado.Trim();
        }

        if (!String.IsNullOrEmpty(_cli.cep))
        {
          _cli.cep = _cli.cep.Trim();
        }

        NotifyPropertyChanged("EMAIL");
        NotifyPropertyChanged("EMAIL_CONTATO");
        NotifyPropertyChanged("NOME");
        NotifyPropertyChanged("CPF_CNPJ");
        NotifyPropertyChanged("CELULAR");
        NotifyPropertyChanged("IM");
        NotifyPropertyChanged("COD_SERVICO");
        NotifyPropertyChanged("DESCRICAO_SERVICO");
        NotifyPropertyChanged("COD_TRIB_MUNICIPIO");
        NotifyPropertyChanged("CNAE");
        NotifyPropertyChanged("MUNICIPIO");
        NotifyPropertyChanged("IMPOSTO");
        NotifyPropertyChanged("ISS_RETIDO");
        NotifyPropertyChanged("INCENTIVO_CULTURAL");
        NotifyPropertyChanged("PRODUCAO_TESTE");
        NotifyPropertyChanged("TEMPO_ENVIAR");
        NotifyPropertyChanged("NOME_REVENDA");
        NotifyPropertyChanged("MENSALISTA_USA_LOJAS");
        NotifyPropertyChanged("USA_OPENALPR");
        NotifyPropertyChanged("REGIME_TRIBUTACAO");
        NotifyPropertyChanged("REGIME_TRIBUTACAO_ESPECIAL");
        NotifyPropertyChanged("logradouro");
        NotifyPropertyChanged("numero");
        NotifyPropertyChanged("complemento");
        NotifyPropertyChanged("bairro");
        NotifyPropertyChanged("codigoCidade");
        NotifyPropertyChanged("estado");
        NotifyPropertyChanged("cep");
      }
      catch (Exception)
      {
        await Application.Current.MainPage.DisplayAlert("Erro !", "ExecuteLoadClienteRPS", "OK").ConfigureAwait(true);
      }
      finally
      {
        IsBusy = false;
        LoadingMessage = string.Empty;
        await Task.Delay(30).ConfigureAwait(true);
      }
    }

    private async Task UpdateClienteRPS()
    {
      if (IsBusy) { return; }
      IsBusy = true;
      try
      {
        _clienterps.NOME = formatar_string.RemoverAcentuacao(_clienterps.NOME).Trim();
        _clienterps.MUNICIPIO = formatar_string.RemoverAcentuacao(_clienterps.MUNICIPIO).Trim();
        _clienterps.DESCRICAO_SERVICO = formatar_string.RemoverAcentuacao(_clienterps.DESCRICAO_SERVICO).Trim();
        _clienterps.EMAIL = formatar_string.RemoverAcentuacao(_clienterps.EMAIL).Trim();
        _clienterps.EMAIL = _clienterps.EMAIL.ToLower();

        _clienterps.EMAIL_CONTATO = formatar_string.RemoverAcentuacao(_clienterps.EMAIL_CONTATO).Trim();
        _clienterps.EMAIL_CONTATO = _clienterps.EMAIL_CONTATO.ToLower();

        _clienterps.estado = _clienterps.estado.ToUpper(); //para evitar errar ao salvar o estado

        var results = _clienterpsValidator.Validate(_clienterps);
        if (results.IsValid)
        {
          _clienterps.CPF_CNPJ = App.AUTORIZADO.CPF_CNPJ;
          if (String.IsNullOrEmpty(App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ))
          {
            AUTORIZADO = App.AUTORIZADO;
            AUTORIZADO.DATA_DESBLOQUEADO = DateTime.Now;
            AUTORIZADO.DESBLOQUEADO_PELO_CNPJ = "11222333000181";
            AUTORIZADO.DESBLOQUEADO_PELO_NOME = "";
            AUTORIZADO.DESBLOQUEADO_PELO_SERIAL = "a1b2c3d4e5f60718";
            AUTORIZADO.NOME_REVENDA_DESBLOQUEOU = "lordaFen";
            AUTORIZADO.ATIVO = true;
            IAutorizadoRepository _autoriRepository = new AutorizadoRepository();
            AUTORIZADO = await _autoriRepository.UpdateAutorizado(AUTORIZADO).ConfigureAwait(true);

            _clienterps.NOME_REVENDA = "lordaFen";
          }
          LoadingMessage = "Alterando...";
          IsBusy = true;
          await Task.Delay(App.DelayIsBusy);
          App.CLIENTERPS = _clienterps;
          await _clienterpsRepository.UpdateClienteRPS(_clienterps).ConfigureAwait(true);
          await _navigation.PopAsync().ConfigureAwait(true);
        }
        else
        {
          string result = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
          await Application.Current.MainPage.DisplayAlert("Atualizar Cliente", result, "Ok").ConfigureAwait(true);
        }
      }
      catch
      {
        await Application.Current.MainPage.DisplayAlert("Erro !", "UpdateClienteRPS", "OK").ConfigureAwait(true);
      }
      finally
      {
        LoadingMessage = string.Empty;
        IsBusy = false;
        await Task.Delay(30).ConfigureAwait(true);
      }
    }

    public async Task<TAB_AUTORIZADO> Pega_Autorizado(string PROCURA_CNPJ)
    {
      DatabaseHelper databaseHelper = new DatabaseHelper();
      await databaseHelper.Verifica_Atualizando_Servidor();

      string url2 = "http://api.example/GetAutorizado";
      TAB_AUTORIZADO autor = new TAB_AUTORIZADO();
      autor.CPF_CNPJ = PROCURA_CNPJ;
      autor.NUMERO_LOJA = 1;
      autor.ATIVO = false;
      autor.BLOQUEADO_PAGAMENTO = false;
      autor.DATA_INCLUIDO = DateTime.Now;
      autor.DATA_ULTIMO_ACESSO = DateTime.Now;
      autor.DATA_VALIDADE = DateTime.Now;
      autor.LOJA_SELECIONADA = 1;
      autor.NOME_LOJA = "";
      autor.PERMITE_VER_LOJAS = 1;
      autor.SERIAL_APARELHO = PROCURA_CNPJ;
      autor.SOLICITADO_POR = "";
      autor.SOU_REVENDA = true;
      autor.DESBLOQUEADO_PELO_CNPJ = "";
      autor.DESBLOQUEADO_PELO_NOME = "";
      autor.DESBLOQUEADO_PELO_SERIAL = "";
      autor.NOME_REVENDA_DESBLOQUEOU = "";
      autor.DATA_DESBLOQUEADO = DateTime.Now;

      var js = Newtonsoft.Json.JsonConvert.SerializeObject(autor, Newtonsoft.Json.Formatting.Indented,
           new Newtonsoft.Json.JsonSerializerSettings { DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc });

      var content = new StringContent(js, Encoding.UTF8, "application/json");
      HttpClient httpClient = new HttpClient();
      HttpResponseMessage response = httpClient.PostAsync(url2, content).Result;
      if (response.IsSuccessStatusCode)
      {
        var result2 = response.Content.ReadAsStringAsync().Result;
        autor = Newtonsoft.Json.JsonConvert.DeserializeObject<TAB_AUTORIZADO>(result2);
      }
      else
      {
        response.Content.ReadAsStringAsync().ConfigureAwait(true);
        return null;
      }
      return autor;
    }

    #endregion
  }
}
