/*
 * Wraps one TAB_PARAMETROS record as a set of bindable settings. Every public setting property
 * reads from and writes straight into the model object held in _parametro, then raises
 * PropertyChanged so bound controls re-read it. Most settings are integer flags that count as on
 * only when equal to 1. Several setters keep rules between flags by also writing a sibling field
 * on the model and raising that sibling's change notice by hand. Every accessor dereferences
 * _parametro, so the record must be assigned before the view binds. Turning sequential entry on
 * also starts an asynchronous lookup that may show a warning dialog.
 */
using quabeTro.Models;
using quabeTro.Validator.Parametros;
using System;
using System.ComponentModel;
using quabeTro.Services.Parametros;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Essentials;
using quabeTro.Services;
using quabeTro.Services.Mensalista;
using System.Threading.Tasks;

namespace quabeTro.ViewModels.Parametros
{
    /// <summary>
    /// Base for parameter screens. No constructor is declared here, so the four public fields stay
    /// null until a caller or subclass fills them.
    /// </summary>
    public class BaseParametroViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The shared record behind every setting property below. Assigning a new object here
        /// raises no notifications, so bound controls keep showing the old values until each
        /// property is notified.
        /// </summary>
        public TAB_PARAMETROS _parametro;
        public INavigation _navigation;
        public ParametroValidador _parametroValidator;
        public IParametroRepository _parametroRepository;

        private string loadingMessage;

        private bool isbusy;


        public string LoadingMessage
        {
            get
            {
                return this.loadingMessage;
            }
            set
            {
                this.loadingMessage = value;
                this.NotifyPropertyChanged("LoadingMessage");
            }
        }

        /// <summary>
        /// IsBusy and LoadingMessage use their own backing fields rather than model fields, so they
        /// are not part of the stored parameter record.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isbusy;
            }
            set
            {
                this.isbusy = value;
                this.NotifyPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Plate entry and sequential entry exclude each other. Storing 1 here clears
        /// ENTRADA_POR_SEQUENCIAL and notifies it. Storing 0 leaves the other flag alone, so both
        /// can end up 0.
        /// </summary>
        public int ENTRADA_POR_PLACA
        {
            get
            {
                return this._parametro.ENTRADA_POR_PLACA;
            }

            set
            {
                this._parametro.ENTRADA_POR_PLACA = value;
                // The test reads the stored value. A value other than 1, such as 2, is kept as
                // given and clears nothing.
                if (this._parametro.ENTRADA_POR_PLACA == 1)
                {
                    this._parametro.ENTRADA_POR_SEQUENCIAL = 0;
                    NotifyPropertyChanged("ENTRADA_POR_SEQUENCIAL");
                }
                NotifyPropertyChanged("ENTRADA_POR_PLACA");


            }
        }

        /// <summary>
        /// Storing 1 turns plate entry off and forces TIRA_FOTO to 1. Both are written directly on
        /// the model, which skips the TIRA_FOTO setter and its cascade, so their notices are raised
        /// here by hand. Storing 0 changes only this flag.
        /// </summary>
        public int ENTRADA_POR_SEQUENCIAL
        {
            get
            {
                return this._parametro.ENTRADA_POR_SEQUENCIAL;
            }

            set
            {
                this._parametro.ENTRADA_POR_SEQUENCIAL = value;
                if (this._parametro.ENTRADA_POR_SEQUENCIAL == 1)
                {
                    this._parametro.ENTRADA_POR_PLACA = 0;
                    this._parametro.TIRA_FOTO = 1;
                    NotifyPropertyChanged("ENTRADA_POR_PLACA");
                    NotifyPropertyChanged("TIRA_FOTO");

                    // The returned task is not awaited. The setter raises its own notice and
                    // returns before the mensalista lookup completes, and any warning dialog
                    // appears afterwards. The flag stays at 1 whatever the lookup finds.
                    Verificar_Programacao();

                }
                NotifyPropertyChanged("ENTRADA_POR_SEQUENCIAL");

            }
        }

        /// <summary>
        /// Asks a newly created MensalistaRepository how many mensalista cars are registered. When
        /// the count is above zero, it shows a modal alert on the application's current main page
        /// saying sequential-only entry needs an empty mensalista list and should be switched off.
        /// It only warns: nothing in _parametro is changed.
        /// </summary>
        private async Task Verificar_Programacao()
        {
            // This guard runs synchronously before the first await, so it sees the flag as it
            // stands at the moment the setter calls this method.
            if (this._parametro.ENTRADA_POR_SEQUENCIAL == 1)
            {
                IMensalistaRepository mensRepo = new MensalistaRepository();
                int Verifica_Mensalista = await mensRepo.VeExisteCarroMensalistaCadastrado();
                // Example: a count of 3 shows the alert, while 0 returns without any dialog.
                if (Verifica_Mensalista > 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Aviso", "Parâmetro ENTRADA SÓ POR SEQUENCIAL, só pode ser usado se NÃO HOUVER MENSALISTA CADASTRADO, DESLIGAR esta programação.", "OK");
                }
            }
            }


            /// <summary>
            /// Plain pass-through with no check of its own. Only the TIRA_FOTO setter clears this
            /// flag, when photos are switched off.
            /// </summary>
            public int IMPRIME_FOTO_CUPOM
        {
            get
            {
                return this._parametro.IMPRIME_FOTO_CUPOM;
            }

            set
            {
                this._parametro.IMPRIME_FOTO_CUPOM = value;
                NotifyPropertyChanged("IMPRIME_FOTO_CUPOM");

            }
        }

        public int USA_SEMPARAR
        {
            get
            {
                return this._parametro.USA_SEMPARAR;
            }

            set
            {
                this._parametro.USA_SEMPARAR = value;
                NotifyPropertyChanged("USA_SEMPARAR");

            }
        }

        public int VOLTA_INICIO_ENTRADA
        {
            get
            {
                return this._parametro.VOLTA_INICIO_ENTRADA;
            }

            set
            {
                this._parametro.VOLTA_INICIO_ENTRADA = value;
                NotifyPropertyChanged("VOLTA_INICIO_ENTRADA");

            }
        }

        /// <summary>
        /// The stored request is checked against the device's OS major version. On a device
        /// reporting version 7.1, setting 1 writes 1 and then overwrites it with 0. The notice is
        /// still raised, so the bound control flips back to off. On version 8 or later the value is
        /// kept.
        /// </summary>
        public int USA_VOZ_PEDE_PLACA
        {
            get
            {
                return this._parametro.USA_VOZ_PEDE_PLACA;
            }

            set
            {
                this._parametro.USA_VOZ_PEDE_PLACA = value;
                if (DeviceInfo.Version.Major < 8 && this._parametro.USA_VOZ_PEDE_PLACA == 1)
                {
                    this._parametro.USA_VOZ_PEDE_PLACA = 0;
                }
                NotifyPropertyChanged("USA_VOZ_PEDE_PLACA");

            }
        }

        public int CONTROLA_BOX
        {
            get
            {
                return this._parametro.CONTROLA_BOX;
            }

            set
            {
                this._parametro.CONTROLA_BOX = value;
                NotifyPropertyChanged("CONTROLA_BOX");

            }
        }

        public int CONTROLA_COR
        {
            get
            {
                return this._parametro.CONTROLA_COR;
            }

            set
            {
                this._parametro.CONTROLA_COR = value;

                NotifyPropertyChanged("CONTROLA_COR");

            }
        }

        public int CONTROLA_EVENTO
        {
            get
            {
                return this._parametro.CONTROLA_EVENTO;
            }

            set
            {
                this._parametro.CONTROLA_EVENTO = value;
                NotifyPropertyChanged("CONTROLA_EVENTO");

            }
        }

        /// <summary>
        /// Brand-and-model control and manufacturer-only prompting exclude each other. Storing 1
        /// clears PEDE_SO_FABRICANTE and notifies it. Storing 0 changes nothing else.
        /// </summary>
        public int CONTROLA_MARCA_MODELO
        {
            get
            {
                return this._parametro.CONTROLA_MARCA_MODELO;
            }

            set
            {
                this._parametro.CONTROLA_MARCA_MODELO = value;
                if (this._parametro.CONTROLA_MARCA_MODELO == 1)
                {
                    this._parametro.PEDE_SO_FABRICANTE = 0;
                    NotifyPropertyChanged("PEDE_SO_FABRICANTE");
                }
                NotifyPropertyChanged("CONTROLA_MARCA_MODELO");

            }
        }

        /// <summary>
        /// Mirror of CONTROLA_MARCA_MODELO: storing 1 here clears that flag. Toggling either one to
        /// 1 therefore always leaves the pair with at most one flag on.
        /// </summary>
        public int PEDE_SO_FABRICANTE
        {
            get
            {
                return this._parametro.PEDE_SO_FABRICANTE;
            }

            set
            {
                this._parametro.PEDE_SO_FABRICANTE = value;
                if (this._parametro.PEDE_SO_FABRICANTE == 1)
                {
                    this._parametro.CONTROLA_MARCA_MODELO = 0;
                    NotifyPropertyChanged("CONTROLA_MARCA_MODELO");
                }
                NotifyPropertyChanged("PEDE_SO_FABRICANTE");

            }
        }


        public int PERGUNTA_IMPRIME
        {
            get
            {
                return this._parametro.PERGUNTA_IMPRIME;
            }

            set
            {
                this._parametro.PERGUNTA_IMPRIME = value;
                NotifyPropertyChanged("PERGUNTA_IMPRIME");
            }
        }



        /// <summary>
        /// AVULSOS_SO_SERVICO depends on this flag. Storing 0 also clears it, while storing 1
        /// leaves it as it was. This setter raises its own notice before the cascade, so a listener
        /// on CONTROLA_SERVICO still reads the old AVULSOS_SO_SERVICO value during that notice.
        /// </summary>
        public int CONTROLA_SERVICO
        {
            get
            {
                return this._parametro.CONTROLA_SERVICO;
            }

            set
            {
                this._parametro.CONTROLA_SERVICO = value;
                NotifyPropertyChanged("CONTROLA_SERVICO");
                if (this._parametro.CONTROLA_SERVICO == 0)
                {
                    this._parametro.AVULSOS_SO_SERVICO = 0;
                    NotifyPropertyChanged("AVULSOS_SO_SERVICO");

                }
            }
        }

        public int CONTROLA_VAGA_SALA
        {
            get
            {
                return this._parametro.CONTROLA_VAGA_SALA;
            }

            set
            {
                this._parametro.CONTROLA_VAGA_SALA = value;
                NotifyPropertyChanged("CONTROLA_VAGA_SALA");
            }
        }

        /// <summary>
        /// No test against CONTROLA_SERVICO happens here. The link between the two is applied only
        /// when CONTROLA_SERVICO is set to 0.
        /// </summary>
        public int AVULSOS_SO_SERVICO
        {
            get
            {
                return this._parametro.AVULSOS_SO_SERVICO;
            }

            set
            {
                this._parametro.AVULSOS_SO_SERVICO = value;
                NotifyPropertyChanged("AVULSOS_SO_SERVICO");
            }
        }

        /// <summary>
        /// Decimal settings like this one are stored as given, with no range or sign check in this
        /// class.
        /// </summary>
        public decimal VALOR_DESCONTO_PROMOCAO
        {
            get
            {
                return this._parametro.VALOR_DESCONTO_PROMOCAO;
            }

            set
            {
                this._parametro.VALOR_DESCONTO_PROMOCAO = value;
                NotifyPropertyChanged("VALOR_DESCONTO_PROMOCAO");
            }
        }



        /// <summary>
        /// The printing flags that follow are independent pass-throughs until GERA_RPS, where
        /// cross-field rules start again.
        /// </summary>
        public int EMITE_2_RECIBOS
        {
            get
            {
                return this._parametro.EMITE_2_RECIBOS;
            }

            set
            {
                this._parametro.EMITE_2_RECIBOS = value;
                NotifyPropertyChanged("EMITE_2_RECIBOS");
            }
        }

        public int EMITE_2_ENTRADAS
        {
            get
            {
                return this._parametro.EMITE_2_ENTRADAS;
            }

            set
            {
                this._parametro.EMITE_2_ENTRADAS = value;
                NotifyPropertyChanged("EMITE_2_ENTRADAS");
            }
        }

        public int EMITE_RECIBO
        {
            get
            {
                return this._parametro.EMITE_RECIBO;
            }

            set
            {
                this._parametro.EMITE_RECIBO = value;
                NotifyPropertyChanged("EMITE_RECIBO");
            }
        }

        public int EMITE_RECIBO_CONTA_ZERADA
        {
            get
            {
                return this._parametro.EMITE_RECIBO_CONTA_ZERADA;
            }

            set
            {
                this._parametro.EMITE_RECIBO_CONTA_ZERADA = value;
                NotifyPropertyChanged("EMITE_RECIBO_CONTA_ZERADA");
            }
        }

        public int EMITE_RECIBO_DIRETO
        {
            get
            {
                return this._parametro.EMITE_RECIBO_DIRETO;
            }

            set
            {
                this._parametro.EMITE_RECIBO_DIRETO = value;
                NotifyPropertyChanged("EMITE_RECIBO_DIRETO");
            }
        }

        /// <summary>
        /// RPS generation and NFSE generation exclude each other. Storing 1 clears GERA_NFSE. This
        /// setter's own notice fires first and the cleared flag's notice second, the reverse of the
        /// entry and model setters above.
        /// </summary>
        public int GERA_RPS
        {
            get
            {
                return this._parametro.GERA_RPS;
            }

            set
            {
                this._parametro.GERA_RPS = value;
                NotifyPropertyChanged("GERA_RPS");

                if (this._parametro.GERA_RPS == 1)
                {
                    this._parametro.GERA_NFSE = 0;
                    NotifyPropertyChanged("GERA_NFSE");
                }

            }
        }

        /// <summary>
        /// Mirror of GERA_RPS: storing 1 clears that flag. Storing 0 leaves both off.
        /// </summary>
        public int GERA_NFSE
        {
            get
            {
                return this._parametro.GERA_NFSE;
            }

            set
            {
                this._parametro.GERA_NFSE = value;
                NotifyPropertyChanged("GERA_NFSE");

                if (this._parametro.GERA_NFSE == 1)
                {
                    this._parametro.GERA_RPS = 0;
                    NotifyPropertyChanged("GERA_RPS");
                }



            }
        }

        public decimal IMPOSTO_TOTAL
        {
            get
            {
                return this._parametro.IMPOSTO_TOTAL;
            }

            set
            {
                this._parametro.IMPOSTO_TOTAL = value;
                NotifyPropertyChanged("IMPOSTO_TOTAL");
            }
        }

        /// <summary>
        /// Barcode and QR code printing exclude each other. Example: with QR code at 1, storing 1
        /// here stores 1, then sets the QR flag to 0 and notifies it.
        /// </summary>
        public int IMPRIME_CODIGO_BARRAS
        {
            get
            {
                return this._parametro.IMPRIME_CODIGO_BARRAS;
            }

            set
            {
                this._parametro.IMPRIME_CODIGO_BARRAS = value;

                NotifyPropertyChanged("IMPRIME_CODIGO_BARRAS");
                if (this._parametro.IMPRIME_CODIGO_BARRAS == 1)
                {
                    this._parametro.IMPRIME_CODIGO_QRCODE = 0;
                    NotifyPropertyChanged("IMPRIME_CODIGO_QRCODE");
                }
            }
        }

        /// <summary>
        /// Mirror of IMPRIME_CODIGO_BARRAS: storing 1 clears the barcode flag after this property's
        /// own notice.
        /// </summary>
        public int IMPRIME_CODIGO_QRCODE
        {
            get
            {
                return this._parametro.IMPRIME_CODIGO_QRCODE;
            }

            set
            {
                this._parametro.IMPRIME_CODIGO_QRCODE = value;
                NotifyPropertyChanged("IMPRIME_CODIGO_QRCODE");

                if (this._parametro.IMPRIME_CODIGO_QRCODE == 1)
                {
                    this._parametro.IMPRIME_CODIGO_BARRAS = 0;
                    NotifyPropertyChanged("IMPRIME_CODIGO_BARRAS");
                }
            }
        }

        public int IMPRIME_CUPOM_ABERTURA
        {
            get
            {
                return this._parametro.IMPRIME_CUPOM_ABERTURA;
            }

            set
            {
                this._parametro.IMPRIME_CUPOM_ABERTURA = value;
                NotifyPropertyChanged("IMPRIME_CUPOM_ABERTURA");
            }
        }

        public int IMPRIME_MSG
        {
            get
            {
                return this._parametro.IMPRIME_MSG;
            }

            set
            {
                this._parametro.IMPRIME_MSG = value;
                NotifyPropertyChanged("IMPRIME_MSG");
            }
        }

        /// <summary>
        /// Stored as any integer, with no range check here.
        /// </summary>
        public int NUMERO_LOJA
        {
            get
            {
                return this._parametro.NUMERO_LOJA;
            }

            set
            {
                this._parametro.NUMERO_LOJA = value;
                NotifyPropertyChanged("NUMERO_LOJA");
            }
        }

        public int EVENTO_COM_AVULSO
        {
            get
            {
                return this._parametro.EVENTO_COM_AVULSO;
            }

            set
            {
                this._parametro.EVENTO_COM_AVULSO = value;
                NotifyPropertyChanged("EVENTO_COM_AVULSO");
            }
        }

        public int PEDE_DECLARACAO_OBJETOS
        {
            get
            {
                return this._parametro.PEDE_DECLARACAO_OBJETOS;
            }

            set
            {
                this._parametro.PEDE_DECLARACAO_OBJETOS = value;
                NotifyPropertyChanged("PEDE_DECLARACAO_OBJETOS");
            }
        }

        /// <summary>
        /// The damage prompt depends on photos. While TIRA_FOTO is 0, any value written here is
        /// overwritten with 0. For example, setting 1 with photos off stores 0, and the notice
        /// makes the bound control flip back. With TIRA_FOTO at 1 the value is kept.
        /// </summary>
        public int PEDE_AVARIA
        {
            get
            {
                return this._parametro.PEDE_AVARIA;
            }

            set
            {
                this._parametro.PEDE_AVARIA = value;
                if (this._parametro.TIRA_FOTO == 0)
                {
                    this._parametro.PEDE_AVARIA = 0;
                }
                NotifyPropertyChanged("PEDE_AVARIA");
            }
        }

        /// <summary>
        /// Switching photos off (0) also clears PEDE_AVARIA and IMPRIME_FOTO_CUPOM and notifies
        /// both. Switching photos back on restores neither, so both stay 0 until they are set
        /// again.
        /// </summary>
        public int TIRA_FOTO
        {
            get
            {
                return this._parametro.TIRA_FOTO;
            }

            set
            {
                this._parametro.TIRA_FOTO = value;
                if (this._parametro.TIRA_FOTO == 0)
                {
                    this._parametro.PEDE_AVARIA = 0;
                    this._parametro.IMPRIME_FOTO_CUPOM = 0;
                    NotifyPropertyChanged("PEDE_AVARIA");
                    NotifyPropertyChanged("IMPRIME_FOTO_CUPOM");
                }
                NotifyPropertyChanged("TIRA_FOTO");

            }
        }

        public int PEGA_DADOS_CLIENTE
        {
            get
            {
                return this._parametro.PEGA_DADOS_CLIENTE;
            }

            set
            {
                this._parametro.PEGA_DADOS_CLIENTE = value;
                NotifyPropertyChanged("PEGA_DADOS_CLIENTE");
            }
        }

        public int PERMITE_DAR_CORTESIA
        {
            get
            {
                return this._parametro.PERMITE_DAR_CORTESIA;
            }

            set
            {
                this._parametro.PERMITE_DAR_CORTESIA = value;
                NotifyPropertyChanged("PERMITE_DAR_CORTESIA");
            }
        }

        public int PERMITE_DAR_DESCONTO_ACRESCIMO
        {
            get
            {
                return this._parametro.PERMITE_DAR_DESCONTO_ACRESCIMO;
            }

            set
            {
                this._parametro.PERMITE_DAR_DESCONTO_ACRESCIMO = value;
                NotifyPropertyChanged("PERMITE_DAR_DESCONTO_ACRESCIMO");
            }
        }

        /// <summary>
        /// The only string setting here. It is stored exactly as given, null or empty included.
        /// </summary>
        public string SERVICO_RPS
        {
            get
            {
                return this._parametro.SERVICO_RPS;
            }

            set
            {
                this._parametro.SERVICO_RPS = value;
                NotifyPropertyChanged("SERVICO_RPS");
            }
        }

        /// <summary>
        /// From here on, the hour, tolerance, promotion and table settings are plain pass-throughs.
        /// No setter among them touches another field.
        /// </summary>
        public int QUE_HORA_APOS
        {
            get
            {
                return this._parametro.QUE_HORA_APOS;
            }

            set
            {
                this._parametro.QUE_HORA_APOS = value;
                NotifyPropertyChanged("QUE_HORA_APOS");
            }
        }

        public int TABELA_APOS_HORA
        {
            get
            {
                return this._parametro.TABELA_APOS_HORA;
            }

            set
            {
                this._parametro.TABELA_APOS_HORA = value;
                NotifyPropertyChanged("TABELA_APOS_HORA");
            }
        }

        public int TEMPO_PROMOCAO
        {
            get
            {
                return this._parametro.TEMPO_PROMOCAO;
            }

            set
            {
                this._parametro.TEMPO_PROMOCAO = value;
                NotifyPropertyChanged("TEMPO_PROMOCAO");
            }
        }

        public int PEDE_TAB_ENTRADA
        {
            get
            {
                return this._parametro.PEDE_TAB_ENTRADA;
            }

            set
            {
                this._parametro.PEDE_TAB_ENTRADA = value;
                NotifyPropertyChanged("PEDE_TAB_ENTRADA");
            }
        }

        public int TOLERANCIA_ENTRADA
        {
            get
            {
                return this._parametro.TOLERANCIA_ENTRADA;
            }

            set
            {
                this._parametro.TOLERANCIA_ENTRADA = value;
                NotifyPropertyChanged("TOLERANCIA_ENTRADA");
            }
        }

        public int TOLERANCIA_MINUTOS_SAIDA
        {
            get
            {
                return this._parametro.TOLERANCIA_MINUTOS_SAIDA;
            }

            set
            {
                this._parametro.TOLERANCIA_MINUTOS_SAIDA = value;
                NotifyPropertyChanged("TOLERANCIA_MINUTOS_SAIDA");
            }
        }

        public int TROCA_TABELA_APOS
        {
            get
            {
                return this._parametro.TROCA_TABELA_APOS;
            }

            set
            {
                this._parametro.TROCA_TABELA_APOS = value;
                NotifyPropertyChanged("TROCA_TABELA_APOS");
            }
        }

        public int USA_PROMOCAO
        {
            get
            {
                return this._parametro.USA_PROMOCAO;
            }

            set
            {
                this._parametro.USA_PROMOCAO = value;
                NotifyPropertyChanged("USA_PROMOCAO");
            }
        }

        public int USA_RECALCULO
        {
            get
            {
                return this._parametro.USA_RECALCULO;
            }

            set
            {
                this._parametro.USA_RECALCULO = value;
                NotifyPropertyChanged("USA_RECALCULO");
            }
        }

        /// <summary>
        /// Each of the seven day-of-week table settings is stored independently. Nothing here ties
        /// them to each other or to TABELA_APOS_HORA.
        /// </summary>
        public int USA_TABELA_DOMINGO
        {
            get
            {
                return this._parametro.USA_TABELA_DOMINGO;
            }

            set
            {
                this._parametro.USA_TABELA_DOMINGO = value;
                NotifyPropertyChanged("USA_TABELA_DOMINGO");
            }
        }

        public int USA_TABELA_SEGUNDA
        {
            get
            {
                return this._parametro.USA_TABELA_SEGUNDA;
            }

            set
            {
                this._parametro.USA_TABELA_SEGUNDA = value;
                NotifyPropertyChanged("USA_TABELA_SEGUNDA");
            }
        }

        public int USA_TABELA_TERCA
        {
            get
            {
                return this._parametro.USA_TABELA_TERCA;
            }

            set
            {
                this._parametro.USA_TABELA_TERCA = value;
                NotifyPropertyChanged("USA_TABELA_TERCA");
            }
        }

        public int USA_TABELA_QUARTA
        {
            get
            {
                return this._parametro.USA_TABELA_QUARTA;
            }

            set
            {
                this._parametro.USA_TABELA_QUARTA = value;
                NotifyPropertyChanged("USA_TABELA_QUARTA");
            }
        }

        public int USA_TABELA_QUINTA
        {
            get
            {
                return this._parametro.USA_TABELA_QUINTA;
            }

            set
            {
                this._parametro.USA_TABELA_QUINTA = value;
                NotifyPropertyChanged("USA_TABELA_QUINTA");
            }
        }

        public int USA_TABELA_SEXTA
        {
            get
            {
                return this._parametro.USA_TABELA_SEXTA;
            }

            set
            {
                this._parametro.USA_TABELA_SEXTA = value;
                NotifyPropertyChanged("USA_TABELA_SEXTA");
            }
        }

        public int USA_TABELA_SABADO
        {
            get
            {
                return this._parametro.USA_TABELA_SABADO;
            }

            set
            {
                this._parametro.USA_TABELA_SABADO = value;
                NotifyPropertyChanged("USA_TABELA_SABADO");
            }
        }

        public int ZERA_SEQ_ENTRADA
        {
            get
            {
                return this._parametro.ZERA_SEQ_ENTRADA;
            }

            set
            {
                this._parametro.ZERA_SEQ_ENTRADA = value;
                NotifyPropertyChanged("ZERA_SEQ_ENTRADA");
            }
        }

        public decimal TABELA_LIMITA_VALOR_MAXIMO_CONTA
        {
            get
            {
                return this._parametro.TABELA_LIMITA_VALOR_MAXIMO_CONTA;
            }

            set
            {
                this._parametro.TABELA_LIMITA_VALOR_MAXIMO_CONTA = value;
                NotifyPropertyChanged("TABELA_LIMITA_VALOR_MAXIMO_CONTA");
            }
        }

        /// <summary>
        /// Raised once per changed property name. A setter with a cascade raises it several times
        /// in one assignment.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every caller in this class passes the name explicitly, so the CallerMemberName default
        /// is not relied on here. Names passed for sibling properties must match the public
        /// property names exactly, or bound controls will not refresh.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscriber, for example before the view binds, the notice is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
