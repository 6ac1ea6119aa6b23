/*
 * Declares a partial DatabaseHelper subclass with an empty parameterless constructor.
 */
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace quabeTro.Helpers
{
    public partial class DatabaseRelatorios : DatabaseHelper
    {
        /// <summary>
        /// Adds no setup beyond the implicit base constructor call.
        /// </summary>
        public DatabaseRelatorios()
        {
        }
    }
}
