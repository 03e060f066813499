namespace Quantum.Core.Data.Transient
{
    /// <summary>
    /// Placeholder type argument for making a transient from a runtime type:
    /// Transient&lt;TransientFactory&gt;.make(typeof(X)).
    /// </summary>
    public class TransientFactory : Transient<TransientFactory>
    {
    }
}
