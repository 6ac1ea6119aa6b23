/*
 * Declares one asynchronous lookup that takes a CEP string and returns a TAB_CEP record.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.CEP
{
    interface   iCEPRepository
    {
        Task<TAB_CEP> BuscaCEP(string CEP);
    }
}
