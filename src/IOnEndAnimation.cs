/// <summary>
/// Declares one parameterless callback, OnEndAnimation, for implementers to handle.
/// </summary>
public interface IOnEndAnimation
{
    void OnEndAnimation();
}
