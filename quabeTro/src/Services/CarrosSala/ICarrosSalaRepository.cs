namespace quabeTro.Services.CarrosSala
{
    /// <summary>
    /// Contract of CarrosSalaRepository, which the room-car view models hold.
    /// </summary>
    public interface ICarrosSalaRepository
    {
    }
}
