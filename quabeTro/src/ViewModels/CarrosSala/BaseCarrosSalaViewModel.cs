/*
 * Holds the state shared by the CarrosSala view models and raises change notifications so bound
 * views refresh. The record properties read and write straight through to the TAB_CARROS_SALA held
 * in _carrossala, so that field must be assigned before any of them is read or set.
 * LoadingMessage, IsBusy and CarrosSalaList keep their own backing fields instead. Every setter
 * raises PropertyChanged with its own name, even when the new value equals the old one.
 */
using System.Collections.Generic;
using FluentValidation;
using quabeTro.Models;
using Xamarin.Forms;
using System.ComponentModel;
using quabeTro.Services;
using quabeTro.Views;
using Acr.UserDialogs;
using System.Runtime.CompilerServices;
using quabeTro.Validator;
using quabeTro.Services.CarrosSala;

namespace quabeTro.ViewModels.CarrosSala
{
    public class BaseCarrosSalaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing record for NUMERO_SALA, PLACA, FABRICANTE, MODELO and COR; while it is null,
        /// those getters and setters throw NullReferenceException.
        /// </summary>
        public TAB_CARROS_SALA _carrossala;
        /// <summary>
        /// Derived view models assign these in their constructors; ListaCarrosSalaViewModel sets
        /// navigation and the repository.
        /// </summary>
        public INavigation _navigation;
        public IValidator _carrossalaValidator;
        public ICarrosSalaRepository _carrossalaRepository;
        string loadingMessage;
        bool isbusy;
        List<TAB_CARROS_SALA> _carrossalaList;

        #region Declaração

        public string LoadingMessage
        {
            get => loadingMessage;
            set
            {
                loadingMessage = value;
                NotifyPropertyChanged(nameof(LoadingMessage));
            }
        }
        public bool IsBusy
        {
            get => isbusy;
            set
            {
                isbusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Writes go into the shared record instance, so anything else holding the same
        /// TAB_CARROS_SALA sees the change.
        /// </summary>
        public int NUMERO_SALA
        {
            get => _carrossala.NUMERO_SALA;
            set
            {
                _carrossala.NUMERO_SALA = value;
                NotifyPropertyChanged(nameof(NUMERO_SALA));
            }
        }
        public string PLACA
        {
            get => _carrossala.PLACA;
            set
            {
                _carrossala.PLACA = value;
                NotifyPropertyChanged(nameof(PLACA));
            }
        }
        public string FABRICANTE
        {
            get => _carrossala.FABRICANTE;
            set
            {
                _carrossala.FABRICANTE = value;
                NotifyPropertyChanged(nameof(FABRICANTE));
            }
        }
        public string MODELO
        {
            get => _carrossala.MODELO;
            set
            {
                _carrossala.MODELO = value;
                NotifyPropertyChanged(nameof(MODELO));
            }
        }
        public string COR
        {
            get => _carrossala.COR;
            set
            {
                _carrossala.COR = value;
                NotifyPropertyChanged(nameof(COR));
            }
        }
        /// <summary>
        /// Only assigning a new list raises a notification; adding to or removing from the same
        /// List&lt;T&gt; does not, since List&lt;T&gt; has no change events.
        /// </summary>
        public List<TAB_CARROS_SALA> CarrosSalaList
        {
            get => _carrossalaList;
            set
            {
                _carrossalaList = value;
                NotifyPropertyChanged(nameof(CarrosSalaList));
            }
        }


        #endregion Declaração

        #region Código

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the caller's name when the argument is omitted, but every
        /// setter here passes nameof explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion Código

    }
}
