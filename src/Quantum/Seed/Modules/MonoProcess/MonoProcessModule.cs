using Quantum.Core.Objects;

namespace Quantum.Seed.Modules.MonoProcess
{
    /// <summary>
    /// Runs coroutines for code that is not a component itself (StartCoroutine).
    /// </summary>
    public class MonoProcessModule : MonoObject
    {
    }
}
