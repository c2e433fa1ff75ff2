/*
 * A template reports its target file name and relative location, takes an item, and renders text.
 */
using Microsoft.VisualStudio.Uml.Classes;

namespace CommonCompiledDesignTimeSupport
{
    public interface IPreprocessedTemplate
    {
        string RelativeFileLocation { get; }
        string FileName { get; }
        void Initialize(object item);
        string TransformText();
    }
}
