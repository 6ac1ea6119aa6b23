using System;
using System.Collections.Generic;
using System.ComponentModel;

using quabeTro.Models;
using quabeTro.Validator;
using quabeTro.Services;
using Xamarin.Forms;

namespace quabeTro.ViewModels.Cartoes
{
  public class BaseCartaoViewModel : INotifyPropertyChanged
  {
    #region Globais BaseClienteViewModel
    public TAB_CARTOES _cartao;
    public INavigation _navigation;
    public CartaoValidator _cartaoValidator;
    public ICartaoRepository _cartaoRepository;
    #endregion
    #region Variaveis Globais
    string loadingMessage;
    bool isbusy;
    List<TAB_CARTOES> _cartaoList;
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
    public string NOME_CARTAO
    {
      get { return _cartao.NOME_CARTAO; }
      set
      {
        _cartao.NOME_CARTAO = value.ToUpper();
        NotifyPropertyChanged("NOME_CARTAO");
      }
    }
    public int COD_CARTAO
    {
      get { return _cartao.COD_CARTAO; }
      set
      {
        _cartao.COD_CARTAO = value;
        NotifyPropertyChanged("COD_CARTAO");
      }
    }
    public List<TAB_CARTOES> CartaoList
    {
      get
      {
        return _cartaoList;
      }
      set
      {
        _cartaoList = value;
        NotifyPropertyChanged("CartaoList");
      }
    }
    #endregion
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
