namespace Quantum.Core.View
{
    /// <summary>
    /// Marks a view.
    /// </summary>
    public interface IView
    {
    }
}
