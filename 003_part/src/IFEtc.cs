/// <summary>
/// Implemented by CEtcBase; no caller reaches a member through this type.
/// </summary>
public interface IFEtc
{
}
