/*
 * Adds to BaseViewModel the Sem Parar record, its validator and its repository, all public and
 * assigned by DetalheSemPararViewModel.
 */
using static quabeTro.ModelSemParar.SemParar;
using quabeTro.Services.SemParar;
using quabeTro.Validator.SemParar;

namespace quabeTro.ViewModels.Semparar
{
    public class BaseSemPararViewModel : BaseViewModel
    {
        public TAB_SEMPARAR _semparar;
        public SemPararValidador _semPararValidador;
        public ISemPararRepository _sempararRepository;
    }
}
