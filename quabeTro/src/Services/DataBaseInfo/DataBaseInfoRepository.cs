using System.Threading.Tasks;
using quabeTro.Models;
using Xamarin.Essentials;

namespace quabeTro.Services.DataBaseInfo
{
    /// <summary>
    /// The data version is kept on the device, in Preferences.
    /// </summary>
    public class DataBaseInfoRepository : IDataBaseInfoRepository
    {
        public Task<TAB_DATABASE> GetAllDataBaseInfo()
        {
            return Task.FromResult(new TAB_DATABASE { Version = Preferences.Get("DATABASE_VERSION", 0) });
        }

        public Task UpdateDataBaseInfo(TAB_DATABASE database)
        {
            Preferences.Set("DATABASE_VERSION", database.Version);
            return Task.CompletedTask;
        }
    }
}
