using System;

namespace CommonCompiledDesignTimeSupport
{
    /// <summary>
    /// The property names match ItemType on the export attribute, ignoring case.
    /// </summary>
    public interface IPreprocessedTemplateComposition
    {
        Type itemType { get; set; }

    }
}
