/*
 * Declares the ICarrosSalaRepository implementation with only an empty constructor and no other
 * members.
 */
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.CarrosSala
{
    public class CarrosSalaRepository : ICarrosSalaRepository
    {
        public CarrosSalaRepository()
        {
        }
    }
}
