using System;

namespace SCADA.LogAnalysis
{
    /// <summary>
    /// What a resolver's value may consist of; Resolver turns each into its regex body.
    /// </summary>
    public enum ResolverDataType
    {
        AllChar,
        VisibleChar,
        NoVisibleChar,
        Numerical,
        Number,
        OnlyCharacter,
        CapitalLetter,
        SmallLetter,
    }

    /// <summary>
    /// Where a resolver looks: the file name, the file content, or both.
    /// </summary>
    [Flags]
    public enum ResolverType
    {
        FileName = 1,
        FileContent = 2,
    }
}
