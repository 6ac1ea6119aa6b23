using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.ViewModels.Main
{
    public partial class MainViewModel
    {
        /// <summary>
        /// A device table whose rows are sent to the server.
        /// </summary>
        public class TabelaSync
        {
            public string TableName { get; set; }
        }

        /// <summary>
        /// The device tables to upload. Every table of this app is kept on the backend itself,
        /// so the device has none.
        /// </summary>
        private List<TabelaSync> GetAllServerSync(bool somentePendentes)
        {
            return new List<TabelaSync>();
        }

        /// <summary>
        /// Sends the rows of a device table to the server and gives how many were sent; with no
        /// device tables there is nothing to send.
        /// </summary>
        private Task<int> UploadTableData(string TableName)
        {
            return Task.FromResult(0);
        }
    }
}
