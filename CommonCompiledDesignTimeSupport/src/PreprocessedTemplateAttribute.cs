/*
 * Marks a class as an MEF export of IPreprocessedTemplate and, as a metadata attribute, publishes
 * ItemType as export metadata that importers read by that property name.
 */
using System;
using System.ComponentModel.Composition;

namespace CommonCompiledDesignTimeSupport
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PreprocessedTemplateAttribute : ExportAttribute
    {
        private Type _itemType;
        public Type ItemType 
        { 
            get { return _itemType; }
            private set { _itemType = value; }
        }

        // http://msdn.microsoft.com/en-us/library/bb385682.aspx
        public PreprocessedTemplateAttribute(Type itemType)
            : base(typeof(IPreprocessedTemplate))
        {
            _itemType = itemType;
        }
    }

}
