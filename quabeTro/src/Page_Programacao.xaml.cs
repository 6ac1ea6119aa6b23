/*
 * Builds a settings menu of numbered options and sends each tap to the matching screen. The
 * constructor fills one ObservableCollection with Code_Progs rows and binds it to the list view.
 * It builds a short set when App.AUTORIZADO.ATIVO is false and the full set otherwise, and some
 * rows depend on App.PARAMETROS.GERA_RPS, SOU_REVENDA and DESBLOQUEADO_PELO_CNPJ. OnItemSelected
 * switches on the tapped row's CODIGO and stops if there is no Internet access. For several codes
 * it first asks for a password that must equal App.SENHAS.SENHA_MESTRE before opening the target
 * page. OnAppearing and OnDisappearing attach and detach a connectivity handler that keeps the
 * OfflineStack banner in step with the network while the page is shown.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using quabeTro.ViewModels.Programacao;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using quabeTro.PedeSenha;
using quabeTro.Utils;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;


namespace quabeTro
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Page_Programacao : ContentPage
    {
        /// <summary>
        /// One menu row. CODIGO is the only value OnItemSelected switches on, so a row added here
        /// needs a case with the same number there, or tapping it leaves the switch without doing
        /// anything.
        /// </summary>
        public class Code_Progs
        {
            public Image IMAGEM { get; set; }
            /// <summary>
            /// Codes are not unique per row text: 18, 19 and 91 are added in both constructor
            /// branches with differing descriptions, and each code reaches the same case in
            /// OnItemSelected either way.
            /// </summary>
            public Int32 CODIGO { get; set; }
            public String DESCRICAO { get; set; }
            /// <summary>
            /// Colors are stored as plain names such as "Red", "Green", "Blue" or "Purple". In the
            /// lists below, ordinary options use red and black, account and licence options use a
            /// green description, the payment row uses purple and code 91 uses blue.
            /// </summary>
            public String TextColorCodigo { get; set; }
            public String TextColorDescricao { get; set; }
        }

        /// <summary>
        /// This is the single collection both constructor branches fill. It is assigned once as
        /// ItemsSource, and because it is observable, rows added or removed later would appear in
        /// the list without reassigning it.
        /// </summary>
        ObservableCollection<Code_Progs> list = new ObservableCollection<Code_Progs>();

        public Page_Programacao()
		{
			// Must run before anything else here, because it creates lista_programas and
			// OfflineStack, which the constructor and OnAppearing use.
			InitializeComponent();

            // The view model gets this page's INavigation. The menu itself does not go through it;
            // the rows are set directly on the list view below.
            BindingContext = new ProgramacaoViewModel(Navigation);
            #region offline
            // Without an active authorization only account and licence rows are offered. For
            // example, with SOU_REVENDA true the list holds three rows (codes 18, 19, 91);
            // otherwise it holds two (18, 19).
            if (!App.AUTORIZADO.ATIVO)
            {

                list.Add(new Code_Progs { CODIGO = 18, DESCRICAO = "Cadastra Usuário NFSe/RPS deste Programa", TextColorCodigo = "Red", TextColorDescricao = "Green" });

                //Ver detalhes da licença
                list.Add(new Code_Progs { CODIGO = 19, DESCRICAO = "Ver detalhes do LICENCIAMENTO", TextColorCodigo = "Red", TextColorDescricao = "Green" });


                // The reseller row is offered even when the authorization is inactive, so code 91
                // stays reachable in both menu variants.
                if (App.AUTORIZADO.SOU_REVENDA)
                {   // Modo Revenda
                    list.Add(new Code_Progs { CODIGO = 91, DESCRICAO = "Gerenciar meus Clientes", TextColorCodigo = "Blue", TextColorDescricao = "Blue" });
                }

                // The short list is bound here and the constructor returns at once. The return is
                // what keeps the full-menu rows below out of this variant.
                lista_programas.ItemsSource = list;
                return;
            }
            #endregion

            #region online
            // Modo normal
            list.Add(new Code_Progs { CODIGO = 1, DESCRICAO = "Cadastro das Tabelas de Preços", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            // Codes 1 to 15 always appear in the full menu, in ascending order. The order on
            // screen is simply insertion order, not sorted by code, which is why 20 later sits
            // before 18.
            list.Add(new Code_Progs { CODIGO = 2, DESCRICAO = "Cadastro de Serviços", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 3, DESCRICAO = "Cadastra Mensalistas", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 4, DESCRICAO = "Cadastra Nomes das Salas e Vagas", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 5, DESCRICAO = "Cadastra e Altera Convênios", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 6, DESCRICAO = "Cadastra Eventos e Preços", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 7, DESCRICAO = "Cadastra Nomes dos Cartões de Credito/Débito", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 8, DESCRICAO = "Altera Parâmetros de Operação", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 9, DESCRICAO = "Altera Todas as Mensagens", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 10, DESCRICAO = "Cadastra e Altera Fabricantes", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 11, DESCRICAO = "Cadastra e Altera Modelos", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 12, DESCRICAO = "Cadastra Senha Mestre, Supervisores e Funções", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 13, DESCRICAO = "Cadastra Operadores e Senhas", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 14, DESCRICAO = "Download dos Fabricantes e Modelos da Nuvem", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            list.Add(new Code_Progs { CODIGO = 15, DESCRICAO = "Configurar Impressora", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            // Row 16 exists only when GERA_RPS is exactly 1; any other value hides it. Worked
            // count: with GERA_RPS 0, SOU_REVENDA false and no payment row, the full menu holds 20
            // rows (1 to 15, 17, 20, 18, 19, 90).
            if (App.PARAMETROS.GERA_RPS == 1)
            {
                list.Add(new Code_Progs { CODIGO = 16, DESCRICAO = "Configurar Série e Número RPS", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            }
            // ----------- CADASTRO DO USUARIO DO CONECTCAR --------------
            list.Add(new Code_Progs { CODIGO = 17, DESCRICAO = "Cadastra Usuário ConectCar", TextColorCodigo = "Red", TextColorDescricao = "Green" });

            // ----------- CADASTRO DO USUARIO CNPJ SEMPARAR --------------
            list.Add(new Code_Progs { CODIGO = 20, DESCRICAO = "Cadastra Usuário SemParar", TextColorCodigo = "Red", TextColorDescricao = "Green" });

            // Este padrão em Verde
            list.Add(new Code_Progs { CODIGO = 18, DESCRICAO = "Cadastro do Usuário deste Programa", TextColorCodigo = "Red", TextColorDescricao = "Green" });

            //Ver detalhes da licença
            list.Add(new Code_Progs { CODIGO = 19, DESCRICAO = "Ver detalhes do LICENCIAMENTO (validade da licença)", TextColorCodigo = "Red", TextColorDescricao = "Green" });


            // Printer testing is listed in every full menu. The rows after it are conditional
            // again, so the full menu ranges from 20 rows up to 23 when 16, 99 and 91 are all
            // present.
            list.Add(new Code_Progs { CODIGO = 90, DESCRICAO = "Testar Impressora / Calibrar BRILHO da impressão da imagem", TextColorCodigo = "Red", TextColorDescricao = "Black" });
            // ----------- PAGAR MENSALIDADE --------------
            if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "00000000000000")
            {
                // The payment row appears only when DESBLOQUEADO_PELO_CNPJ equals this same
                // literal. Case 99 repeats the identical test, so the row and its handler stay
                // gated together and changing one without the other splits them.
                list.Add(new Code_Progs { CODIGO = 99, DESCRICAO = "Pagar Mensalidade", TextColorCodigo = "Purple", TextColorDescricao = "Black" });
            }
            if (App.AUTORIZADO.SOU_REVENDA)
            {   // Modo Revenda
                // Same reseller row as in the short list, added last so it ends the full menu when
                // present.
                list.Add(new Code_Progs { CODIGO = 91, DESCRICAO = "Gerenciar meus Clientes", TextColorCodigo = "Blue", TextColorDescricao = "Blue" });
            }

            // The collection is bound only after every conditional row is in, so the list view
            // receives the finished menu.
            lista_programas.ItemsSource = list;
        }
        #endregion

        /// <summary>
        /// Runs on every tap in the list. As an async void event handler it returns nothing to the
        /// caller; each branch awaits its dialog or navigation before reaching break, so one tap
        /// runs one option to completion.
        /// </summary>
        async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            // The check uses Xamarin.Essentials and requires full Internet access, so values such
            // as ConstrainedInternet or Local count as offline too. The banner further down uses
            // the separate CrossConnectivity plugin instead.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // ConfigureAwait(true) resumes on the captured UI context, which the navigation
                // call that follows needs.
                await Application.Current.MainPage.DisplayAlert("Ops !", "Precisa ter Internet, tente mais tarde...", "OK").ConfigureAwait(true);
                // The returned task is assigned to a discard rather than awaited. The handler
                // returns right away while BackToHome.VoltarNome continues on its own.
                _ = BackToHome.VoltarNome(Navigation);
                return;
            }

            // A new dialog service is created on each tap. Only the password-gated cases below use
            // it.
            IInputAlertDialogService _inputAlertDialogService = new InputAlertDialogService();

            var c = sender as ListView;
            // The row is read from the sending ListView's SelectedItem, not from the tap event
            // arguments. It is cast back to Code_Progs because the list is bound to those rows.
            var item = c != null ? c.SelectedItem as Code_Progs : null;

            // Each case matches a CODIGO set in the constructor. There is no default branch, so a
            // code without a case ends the handler with no action.
            switch (item.CODIGO)
            {
                #region case 99
                case 99:        // Pagar Mensalidade - Só para o Dono do Parking
                    // The same condition that decided whether row 99 was listed is checked again
                    // on tap.
                    if (App.AUTORIZADO.DESBLOQUEADO_PELO_CNPJ == "00000000000000")
                    {
                        // Loading returns an IDisposable. The spinner shows while the page is
                        // pushed and is hidden when the using block is left, including when the
                        // push throws.
                        using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                        {
                            // GRATUITO equal to 0 selects the first payment view; any other value
                            // selects the transparent variant. Both are pushed modally, unlike
                            // every other option here, which pushes onto the navigation stack.
                            if (App.AUTORIZADO.GRATUITO==0)
                                await Navigation.PushModalAsync(new Views.PagamentoOnLineView.PagamentoOnLineView());
                            else
                                await Navigation.PushModalAsync(new Views.PagamentoOnLineTransparente.PagamentoOnLineViewTransparente());
                        }
                    }
                    break;
                #endregion
                #region case 91:
                case 91:            // GERENCIAR MEUS CLIENTES
                    // Master-password options all follow this pattern. The prompt returns null on
                    // cancel, which does nothing. Otherwise the text is compared with ==, which is
                    // ordinal and case-sensitive, so "Abc" does not match "abc" and a trailing
                    // space fails. A mismatch shows the error alert; a match pushes the page under
                    // a spinner.
                    String newText_91 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    // A null result means the user cancelled, so no error alert is shown; the case
                    // simply ends.
                    if (newText_91 != null)
                    {
                        // Exact equality with App.SENHAS.SENHA_MESTRE. An empty entry passes only
                        // if the stored password is also empty.
                        if (newText_91 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                // The spinner stays up until PushAsync completes, then closes as
                                // the using block ends.
                                await Navigation.PushAsync(new Views.MeusClientes.ListaMeusClientesView()).ConfigureAwait(true);
                            }
                            // Liberado a Senha para fazer todos os Cadastros
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 90:        // Testar Impressora
                case 90:        // Testar Impressora
                    // Não precisa da Senha Mestre
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        // Opens without any password prompt, unlike the account and licence
                        // options.
                        await Navigation.PushAsync(new PrinterBT.PrintPage()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 1:     // Tabelas
                case 1:     // Tabelas
                            // Não precisa da Senha Mestre
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        // Codes 1 to 11, 13 and 15 each push their page directly inside the same
                        // spinner block, without a password.
                        await Navigation.PushAsync(new Views.Tabelas.ListaTabelaView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 2:     // Serviços
                case 2:     // Serviços
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Servicos.ListaServicoView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 3:     // Mensalistas
                case 3:     // Mensalistas
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Mensalista.ListaMensalistaView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 4:     // SalaS
                case 4:     // Salas
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Salas.ListaSalaView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 5:     // Convênios
                case 5:     // Convênios
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Convenios.ListaConvenioView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 6:     // Eventos
                case 6:     // Eventos
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Eventos.ListaEventoView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 7:     // NOMES DOS CARTÕES DE CREDITO
                case 7:     // Cartões de Credito
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Cartoes.CartaoList()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 8:     // Parâmetros de Operação
                case 8:     // Parâmetros de Operação
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        // Both this view and the message view in case 9 are constructed with the
                        // argument 0, passed through unchanged.
                        await Navigation.PushAsync(new Views.Parametros.DetalheParametrosView(0)).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 9:     // Mensagens
                case 9:     // Mensagens
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Mensagens.DetalheMensagemView(0)).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 10:        // FABRICANTE
                case 10:        // Fabricante
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Fabricante.ListaFabricanteView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 11:        // Modelo
                case 11:        // Modelo
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Modelo.ListaModeloView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 12:        // Senhas
                case 12:        // Senhas
                    // User and role management needs the master password, although operator
                    // registration in case 13 does not.
                    String newText_12 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_12 != null)
                    {
                        if (newText_12 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.Senhas.DetalheSenhaView(0)).ConfigureAwait(true);
                            }
                            // Liberado a Senha para fazer todos os Cadastros
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 13:        // Cadastro de Operadores
                case 13:        // Cadastro de Operadores
                    // Não precisa da Senha Mestre
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new Views.Oper.OperadorList()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 14:        // Download Fabricantes/Modelos
                case 14:        // Download Fabricantes/Modelos
                    // Downloading manufacturers and models is gated by the master password even
                    // though their manual editing in cases 10 and 11 is not.
                    String newText_14 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_14 != null)
                    {
                        if (newText_14 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.Downloader.DownloadFabricanteModelo()).ConfigureAwait(true);
                            }
                            // Liberado a Senha para fazer todos os Cadastros
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 15:        // Configurar a impressora
                case 15:        // Configurar a impressora
                    // Não precisa de senha
                    using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                    {
                        await Navigation.PushAsync(new PrinterBT.ConfigImpressoraView()).ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 16:        // Configurar o NÚMERO do CUPOM RPS
                case 16:        // Configurar o NÚMERO do CUPOM RPS 
                    // Reachable only when row 16 was listed, which means GERA_RPS was 1 when the
                    // page was built.
                    String newText_16 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_16 != null)
                    {
                        if (newText_16 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.RPS.ReprogramarRPSView()).ConfigureAwait(true);
                            }
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 17:        // cadastro do usuário do conectcar
                case 17:        // cadastro do usuário do conectcar
                    // precisa de senha
                    String newText_17 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_17 != null)
                    {
                        if (newText_17 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.ConectCar.DetalheClienteCONECTCARView()).ConfigureAwait(true);
                            }
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 20:        // cadastro do usuário do SEMPARAR
                case 20:        // cadastro do usuário do SEMPARAR
                    // precisa de senha
                    String newText_20 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_20 != null)
                    {
                        if (newText_20 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.SemParar.DetalheSEMPARARView()).ConfigureAwait(true);
                            }
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion
                #region case 18:        // cadastro do usuário do NFS-e
                case 18:        // cadastro do usuário do NFS-e
                    // precisa de senha
                    String newText_18 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_18 != null)
                    {
                        if (newText_18 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.ClienteRPS.DetalheClienteRPSView()).ConfigureAwait(true);
                            }
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;

                #endregion

                #region case 19:    // LICENCIAMENTO
                 // Ver dados da licença
                case 19:        
                    // Also listed in both variants. The licence details page opens only after the
                    // password matches.
                    String newText_19 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_19 != null)
                    {
                        if (newText_19 == App.SENHAS.SENHA_MESTRE)
                        {
                            using (UserDialogs.Instance.Loading("", null, null, true, MaskType.Gradient))
                            {
                                await Navigation.PushAsync(new Views.Autorizado.DetalheAutorizadoView()).ConfigureAwait(true);
                            }
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    break;
                #endregion

                #region case 220:        // Apagar o Licenciado
                // Pede a SENHA MESTRE e depois uma confirmação.
                case 220:       // Apagar o Licenciado (só em casos extremos)
                    // The most destructive option, removing the licence record and stored
                    // identity. It starts with the same master-password check as the others.
                    String newText_220 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE para Acesso. ", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                    if (newText_220 != null)
                    {
                        if (newText_220 == App.SENHAS.SENHA_MESTRE)
                        {
                            // A second prompt follows a correct password. If the user cancels it
                            // (null), nothing is deleted and the case ends.
                            newText_220 = await _inputAlertDialogService.OpenCancellableTextInputAlertDialog("Digite a SENHA MESTRE NOVAMENTE.", "Digite a Senha..", "OK", "Cancelar", "Ops! É necessário a SENHA MESTRE !").ConfigureAwait(true);
                            if (newText_220 != null)
                            {
                                // Apaga o Licenciado
                                quabeTro.Services.Autorizado.IAutorizadoRepository dataServices2 = new quabeTro.Services.Autorizado.AutorizadoRepository();
                                // The current App.AUTORIZADO record is deleted first. If this call
                                // throws, the preferences below keep their values and the process
                                // is not ended.
                                await dataServices2.DeleteAutorizado(App.AUTORIZADO).ConfigureAwait(true);
                                // Both stored keys are overwritten with empty strings rather than
                                // removed from Preferences.
                                Preferences.Set("SERIAL_APARELHO", String.Empty);
                                Preferences.Set("CPF_CNPJ", string.Empty);
                                // The alert is awaited so the user sees it before the process
                                // ends.
                                await Application.Current.MainPage.DisplayAlert("Apagado", "Favor DESINSTALAR o App.", "OK").ConfigureAwait(true);
                                // Kill ends the app process at once. No page lifecycle methods
                                // such as OnDisappearing run after it, so the connectivity handler
                                // is never detached here.
                                System.Diagnostics.Process.GetCurrentProcess().Kill();
                            }
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Erro !", "Senha INVÁLIDA !!!", "OK").ConfigureAwait(true);
                    }
                    // Reached only on cancel or a wrong first password. A correct path ends the
                    // process before getting here.
                    break;

                    #endregion

            }
        }

        // modo OFFLINE - sem Internet
        #region conectividade
        protected override void OnAppearing()
        {
            // The base call runs first, then the handler is attached. The handler fires only on
            // changes, so the banner is set here from the current state in case nothing changes
            // while the page is visible.
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = !CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Pairs with OnAppearing. Each appearance adds the handler once, and each disappearance
        /// must remove it.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Removing the handler balances the += in OnAppearing. Without it every reappearance
            // would add another handler, and the static CrossConnectivity.Current would keep this
            // page referenced.
            base.OnDisappearing(); CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;

        }

        /// <summary>
        /// The event can arrive off the UI thread, so the visibility change is queued on the main
        /// thread. It uses e.IsConnected from the event rather than querying again.
        /// </summary>
        void ConnecitvityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
            => Device.BeginInvokeOnMainThread(() => OfflineStack.IsVisible = !e.IsConnected);
        #endregion

    }
}
