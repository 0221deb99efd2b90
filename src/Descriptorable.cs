/// <summary>
/// Holds a descriptor of type T that can be set and read back.
/// </summary>
public interface Descriptorable<T>
{
    void SetDescriptor(T descriptor);
    T GetDescriptor();
}
