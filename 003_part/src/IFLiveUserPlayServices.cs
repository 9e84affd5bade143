/// <summary>
/// Implemented by CLiveUserPlayServicesBase; no caller reaches a member through this type.
/// </summary>
public interface IFLiveUserPlayServices
{
}
