/// <summary>
/// Something stowable in cargo, reporting the space it occupies.
/// </summary>
public interface CargoStorable
{
    int Size { get; }
}
