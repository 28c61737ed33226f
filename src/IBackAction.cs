/// <summary>
/// Declares one parameterless callback, OnBackAction, for implementers to handle.
/// </summary>
public interface IBackAction
{
    void OnBackAction();
}
