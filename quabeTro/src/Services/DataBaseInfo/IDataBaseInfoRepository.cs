/*
 * Contract to read the stored TAB_DATABASE record and write an updated one back.
 */
using System.Threading.Tasks;
using quabeTro.Models;

namespace quabeTro.Services.DataBaseInfo
{
    public interface IDataBaseInfoRepository
    {
        Task<TAB_DATABASE> GetAllDataBaseInfo();
        Task UpdateDataBaseInfo(TAB_DATABASE database);
    }
}
