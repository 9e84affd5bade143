/// <summary>
/// Implemented by CStoreKitBase; no caller reaches a member through this type.
/// </summary>
public interface IFStore
{
}
