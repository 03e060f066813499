// Stands in for QFSW's Quantum Console CommandAttribute (the Quantum Console package is not available here).
using System;

namespace QFSW.QC
{
    /// <summary>Marks a static method as a console command; the name defaults to the method's.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string aliasOverride)
        {
            Alias = aliasOverride;
        }

        public string Alias { get; }
    }
}
