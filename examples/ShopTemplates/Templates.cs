// Example template plug-in, as a user's solution builds it into the folder that its
// .generationconfiguration names under mefDiscovery.
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using CommonCompiledDesignTimeSupport;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Uml.Classes;

namespace ShopTemplates
{
    /// <summary>
    /// The command writes one file for each model element of the attribute's type. It calls
    /// Initialize with the element, then stores TransformText's result as
    /// RelativeFileLocation/FileName below the project root; in the sample, class Order in package
    /// Shop becomes Generated/Shop/Order.cs.
    /// </summary>
    [PreprocessedTemplate(typeof(IClass))]
    public class ClassTemplate : IPreprocessedTemplate
    {
        private IClass _class;

        /// <summary>
        /// MEF fills this when it composes the template; TransformText needs it to find the class's
        /// properties.
        /// </summary>
        [Import]
        public IModelStore ModelStore { get; set; }

        public string RelativeFileLocation { get { return _class.Namespace.Name; } }
        public string FileName { get { return _class.Name + ".cs"; } }

        public void Initialize(object item)
        {
            _class = (IClass)item;
        }

        public string TransformText()
        {
            // CSharpTypeName reads only the property, so the helper needs no solution folder.
            var helper = new ModelHelper(null);
            var text = new StringBuilder("public partial class " + _class.Name + "\n{\n");
            foreach (var property in ModelStore.AllInstances<IProperty>().Where(x => x.Namespace == _class))
            {
                // Doubled braces put a literal { } into the format; for Order this gives "
                // public int Number { get; set; }".
                text.AppendFormat("    public {0} {1} {{ get; set; }}\n", helper.CSharpTypeName(property), property.Name);
            }
            return text.Append("}\n").ToString();
        }
    }

    [PreprocessedTemplate(typeof(IEnumeration))]
    public class EnumerationTemplate : IPreprocessedTemplate
    {
        private IEnumeration _enumeration;

        public string RelativeFileLocation { get { return _enumeration.Namespace.Name; } }
        public string FileName { get { return _enumeration.Name + ".cs"; } }

        public void Initialize(object item)
        {
            _enumeration = (IEnumeration)item;
        }

        public string TransformText()
        {
            // For OrderState this gives "public enum OrderState { Open, Paid, Shipped }" plus a
            // newline, with the literals in model order.
            return "public enum " + _enumeration.Name + " { " + string.Join(", ", _enumeration.OwnedLiterals.Select(x => x.Name)) + " }\n";
        }
    }
}
