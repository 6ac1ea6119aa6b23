using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using quabeTro.Models;
using quabeTro.Services;
using quabeTro.Validator;
using quabeTro.Utils;

namespace quabeTro.ViewModels.Cartoes
{
  public class AddCartaoViewModel : BaseCartaoViewModel
  {
    #region Globais AddCartaoViewModel
    
    public ICommand AddCartaoCommand { private set; get; }
    public ICommand BACKTOHOME { private set; get; }
    #endregion

    #region Construtor AddCartaoViewModel
    public AddCartaoViewModel(INavigation navigation)
    {
      _navigation = navigation;
      _cartaoValidator = new CartaoValidator();
      _cartao = new TAB_CARTOES();
      _cartaoRepository = new CartaoRepository();

      AddCartaoCommand = new Command(async () => await ExecuteAddCartaoCommandAsync());
      BACKTOHOME = new Command(() => VoltarInicio());
    }

    #endregion

    #region Metodos AddCartaoViewModel
    void VoltarInicio()
    {
      if (!IsBusy)
      {
        _navigation.VoltarNome();
      }
    }
    private async Task ExecuteAddCartaoCommandAsync()
    {
      try
      {
        if (IsBusy)
        {
          return;
        }
        var results = _cartaoValidator.Validate(_cartao);
        if (results.IsValid)
        {
          LoadingMessage = "Consultando...";
          IsBusy = true;
          await Task.Delay(App.DelayIsBusy);
          TAB_CARTOES _cartaofoiencontrado = await _cartaoRepository.GetCartao(_cartao.COD_CARTAO).ConfigureAwait(true);
          if (  (_cartaofoiencontrado.IDENTIFICADOR != null)  &&  (_cartaofoiencontrado.COD_CARTAO == _cartao.COD_CARTAO) )
          {
            LoadingMessage = string.Empty;
            IsBusy = false;
            await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("Atenção !", "Este cartão já existe", "OK")).ConfigureAwait(true);
            await _navigation.PopAsync().ConfigureAwait(true);
          }
          else
          {
            if (await Device.InvokeOnMainThreadAsync(() =>
            {
              return Application.Current.MainPage.DisplayAlert("Adiciona Cartao", "Deseja salvar este Cartão ?", "OK", "Cancelar");
            }).ConfigureAwait(true))
            {
              LoadingMessage = "Incluindo...";
              IsBusy = true;
              await Task.Delay(App.DelayIsBusy);
              if (_cartao.CNPJ_CREDENCIADORA == null)
              {
                _cartao.CNPJ_CREDENCIADORA = "0";
              }
              if (_cartao.NOME_CREDENCIADORA == null)
              {
                _cartao.NOME_CREDENCIADORA = "nao programado";
              }
              
              _cartao.NOME_CARTAO = formatar_string.RemoverAcentuacao(_cartao.NOME_CARTAO);
              TAB_CARTOES _cartaocadastrado = await _cartaoRepository.InsertCartao(_cartao).ConfigureAwait(true);
              _cartao = _cartaocadastrado;
              await _navigation.PopAsync().ConfigureAwait(true);
            }
          }
        }
        else
        {
          string result = results.IsValid ? "Success!" : string.Join(Environment.NewLine, results.Errors);
          await Application.Current.MainPage.DisplayAlert("Adiciona Cartao", result, "Ok").ConfigureAwait(true);
        }
      }
      catch (Exception ex)
      {
        await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("Adiciona Cartao", "Não foi possível salvar o cartão: " + ex.Message, "OK")).ConfigureAwait(true);
        return;
      }
      finally
      {
        LoadingMessage = string.Empty;
        IsBusy = false;
      }
    }
    #endregion
  }
}
