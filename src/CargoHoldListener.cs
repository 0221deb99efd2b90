/// <summary>
/// Receives a cargo hold's used space and total capacity.
/// </summary>
public interface CargoHoldListener
{
    void SetCargo(int used, int capacity);
}
