using quabeTro.Models;
using quabeTro.Services.CEP;
using quabeTro.Services.ClienteRPS;
using quabeTro.Services.IBGE;
using quabeTro.Services.Revendas;
using quabeTro.Utils;
using quabeTro.Validator.ClienteRPS;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.ViewModels.ClienteRPS
{
  public class BaseClienteRPSViewModel  : INotifyPropertyChanged
  {
    #region Globais BaseClienteRPSViewModel
    public TAB_CLIENTE_RPS _clienterps;
    public INavigation _navigation;
    public ClienteRPSValidador _clienterpsValidator;
    public IClienteRPSRepository _clienterpsRepository;
    public IRevendaRepository _revendaRepository;
    #endregion
    #region Variaveis Globais
    string loadingMessage;
    bool isbusy;
    #endregion Variaveis

    #region Public variaveis
    public string LoadingMessage
    {
      get { return loadingMessage; }
      set
      {
        loadingMessage = value;
        NotifyPropertyChanged("LoadingMessage");
      }
    }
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

    /// <summary>
    /// The phone icon beside CELULAR: opens the dialer with the number on the form.
    /// </summary>
    public System.Windows.Input.ICommand TapCelularCommand { get; } = new Command<string>(async celular => await LigarCelular(celular));

    static async Task LigarCelular(string celular)
    {
      if (string.IsNullOrEmpty(celular))
        return;
      try
      {
        Xamarin.Essentials.PhoneDialer.Open(celular);
      }
      catch
      {
        await Application.Current.MainPage.DisplayAlert("Erro !", "Este aparelho não tem CHIP para fazer ligações", "OK").ConfigureAwait(true);
      }
    }
    public string EMAIL_CONTATO
    {
      get { return _clienterps.EMAIL_CONTATO; }
      set
      {
        _clienterps.EMAIL_CONTATO = value;
        NotifyPropertyChanged("EMAIL_CONTATO");
      }
    }
    public string EMAIL
    {
      get { return _clienterps.EMAIL; }
      set
      {
        _clienterps.EMAIL = value;
        NotifyPropertyChanged("EMAIL");
      }
    }
    public string CELULAR
    {
      get { return _clienterps.CELULAR; }
      set
      {
        _clienterps.CELULAR = value;
        NotifyPropertyChanged("CELULAR");
      }
    }
    public string NOME_REVENDA
    {
      get { return _clienterps.NOME_REVENDA; }
      set
      {
        _clienterps.NOME_REVENDA = value;
        NotifyPropertyChanged("NOME_REVENDA");
      }
    }
    public int MENSALISTA_USA_LOJAS
    {
      get { return _clienterps.MENSALISTA_USA_LOJAS; }
      set
      {
        _clienterps.MENSALISTA_USA_LOJAS = value;
        NotifyPropertyChanged("MENSALISTA_USA_LOJAS");
      }
    }
    public bool USA_OPENALPR
    {
      get { return _clienterps.USA_OPENALPR; }
      set
      {
        _clienterps.USA_OPENALPR = value;
        NotifyPropertyChanged("USA_OPENALPR");
      }
    }
    public string NOME
    {
      get { return _clienterps.NOME; }
      set
      {
        _clienterps.NOME = value;
        NotifyPropertyChanged("NOME");
      }
    }
    public string CPF_CNPJ
    {
      get { return _clienterps.CPF_CNPJ; }
      set
      {
        _clienterps.CPF_CNPJ = value;
        NotifyPropertyChanged("CPF_CNPJ");
      }
    }
    public string IM
    {
      get { return _clienterps.IM; }
      set
      {
        _clienterps.IM = value;
        NotifyPropertyChanged("IM");
      }
    }
    public string COD_SERVICO
    {
      get { return _clienterps.COD_SERVICO; }
      set
      {
        _clienterps.COD_SERVICO = value;
        NotifyPropertyChanged("COD_SERVICO");
      }
    }
    public string DESCRICAO_SERVICO
    {
      get { return _clienterps.DESCRICAO_SERVICO; }
      set
      {
        _clienterps.DESCRICAO_SERVICO = value;
        NotifyPropertyChanged("DESCRICAO_SERVICO");
      }
    }
    public string COD_TRIB_MUNICIPIO
    {
      get { return _clienterps.COD_TRIB_MUNICIPIO; }
      set
      {
        _clienterps.COD_TRIB_MUNICIPIO = value;
        NotifyPropertyChanged("COD_TRIB_MUNICIPIO");
      }
    }
    public string CNAE
    {
      get { return _clienterps.CNAE; }
      set
      {
        _clienterps.CNAE = value;
        NotifyPropertyChanged("CNAE");
      }
    }
    public string MUNICIPIO
    {
      get { return _clienterps.MUNICIPIO; }
      set
      {
        _clienterps.MUNICIPIO = value;
        NotifyPropertyChanged("MUNICIPIO");
      }
    }
    public decimal IMPOSTO
    {
      get { return _clienterps.IMPOSTO; }
      set
      {
        _clienterps.IMPOSTO = value;
        NotifyPropertyChanged("IMPOSTO");
      }
    }
    public int ISS_RETIDO
    {
      get { return _clienterps.ISS_RETIDO; }
      set
      {
        _clienterps.ISS_RETIDO = value;
        NotifyPropertyChanged("ISS_RETIDO");
      }
    }
    public int INCENTIVO_CULTURAL
    {
      get { return _clienterps.INCENTIVO_CULTURAL; }
      set
      {
        _clienterps.INCENTIVO_CULTURAL = value;
        NotifyPropertyChanged("INCENTIVO_CULTURAL");
      }
    }
    public int REGIME_TRIBUTACAO
    {
      get { return _clienterps.REGIME_TRIBUTACAO; }
      set
      {
        _clienterps.REGIME_TRIBUTACAO = value;
        NotifyPropertyChanged("REGIME_TRIBUTACAO");
      }
    }
    public int REGIME_TRIBUTACAO_ESPECIAL
    {
      get { return _clienterps.REGIME_TRIBUTACAO_ESPECIAL; }
      set
      {
        _clienterps.REGIME_TRIBUTACAO_ESPECIAL = value;
        NotifyPropertyChanged("REGIME_TRIBUTACAO_ESPECIAL");
      }
    }
    public int PRODUCAO_TESTE
    {
      get { return _clienterps.PRODUCAO_TESTE; }
      set
      {
        _clienterps.PRODUCAO_TESTE = value;
        NotifyPropertyChanged("PRODUCAO_TESTE");
      }
    }
    public int TEMPO_ENVIAR
    {
      get { return _clienterps.TEMPO_ENVIAR; }
      set
      {
        _clienterps.TEMPO_ENVIAR = value;
        NotifyPropertyChanged("TEMPO_ENVIAR");
      }
    }
    public string TOKEN_TECNOSPEED
    {
      get { return _clienterps.TOKEN_TECNOSPEED; }
      set
      {
        _clienterps.TOKEN_TECNOSPEED = value;
        NotifyPropertyChanged("TOKEN_TECNOSPEED");
      }
    }
    public string logradouro
    {
      get { return _clienterps.logradouro; }
      set
      {
          _clienterps.logradouro = value;
          NotifyPropertyChanged("logradouro");
      }
    }
    public string numero
    {
      get { return _clienterps.numero; }
      set
      {
        _clienterps.numero = value;
        NotifyPropertyChanged("numero");
      }
    }
    public string complemento
    {
      get { return _clienterps.complemento; }
      set
      {
        _clienterps.complemento = value;
        NotifyPropertyChanged("complemento");
      }
    }
    public string bairro
    {
      get { return _clienterps.bairro; }
      set
      {
        _clienterps.bairro = value;
        NotifyPropertyChanged("bairro");
      }
    }
    public string codigoCidade
    {
      get { return _clienterps.codigoCidade; }
      set
      {
        _clienterps.codigoCidade = value;
        NotifyPropertyChanged("codigoCidade");
      }
    }
    public string estado
    {
      get { return _clienterps.estado; }
      set
      {
        _clienterps.estado = value;
        NotifyPropertyChanged("estado");
      }
    }
    public string cep
    {
      get
      {
        return _clienterps.cep;
      }
      set
      {
        _clienterps.cep = value;
        NotifyPropertyChanged("cep");

        if (_clienterps.cep.Length == 9)
        {
          if (  String.IsNullOrEmpty(numero)  )
          {
            ProcuraCEP(_clienterps.cep);
          }
        }
      }
    }
    bool _habCep;
    public bool HABILITA_CEP
    {
      get { return _habCep; }
      set
      {
        _habCep = value;
        NotifyPropertyChanged("HABILITA_CEP");
      }
    }
    #endregion

    public async void ProcuraCEP(string BCEP)
    {
      HABILITA_CEP = false;
      await Task.Delay(100).ConfigureAwait(true);

      HABILITA_CEP = true;
      IsBusy = true;
      LoadingMessage = "Pesquisando";
      try
      {
      await Task.Delay(App.DelayIsBusy);
      TAB_CEP _cep = new TAB_CEP();
      CEPRepository _clientecep = new CEPRepository();
      _cep = await _clientecep.BuscaCEP(BCEP).ConfigureAwait(true);

      if (!String.IsNullOrEmpty(_cep.ENDERECO))
      {
        logradouro = formatar_string.RemoverAcentuacao(_cep.ENDERECO).ToUpper();
        bairro = formatar_string.RemoverAcentuacao(_cep.BAIRRO).ToUpper();
        estado = _cep.UF.ToUpper();
        complemento = formatar_string.RemoverAcentuacao(_cep.COMPLEMENTO).ToUpper();
        MUNICIPIO = formatar_string.RemoverAcentuacao(_cep.CIDADE).ToUpper();

        IbgeRepository _ibgerepository = new IbgeRepository();
        TAB_IBGE _ibge = new TAB_IBGE();
        _ibge.CIDADE = MUNICIPIO;
        _ibge.UF = estado;
        _ibge = await _ibgerepository.ProcuraCodigoIbge(_ibge);

        if (!String.IsNullOrEmpty(_ibge.Id))
        {
          codigoCidade = _ibge.CODIGO.ToString();
        }

        NotifyPropertyChanged("logradouro");
        if (String.IsNullOrEmpty(numero))
        {
          await Application.Current.MainPage.DisplayAlert("Aviso!", "Informar NÚMERO", "OK").ConfigureAwait(true);
        }
      }

      }
      catch (Exception)
      {
        await Application.Current.MainPage.DisplayAlert("Aviso!", "CEP não localizado.", "OK").ConfigureAwait(true);
      }
      finally
      {
        IsBusy = false;
        LoadingMessage = string.Empty;
      }
    }


    #region Implementation of INotifyPropertyChanged
    
    public event PropertyChangedEventHandler PropertyChanged;
    protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion Implementation of INotifyPropertyChanged
  }
}
