using System;

namespace CommonCompiledDesignTimeSupport
{
    /// <summary>
    /// The property names match ItemType on the export attribute, by exact case.
    /// </summary>
    public interface IPreprocessedTemplateComposition
    {
        Type ItemType { get; }

    }
}
