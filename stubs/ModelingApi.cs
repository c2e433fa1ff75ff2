// Stand-in for Visual Studio's UML modelling API, which no registry serves and whose host is
// Visual Studio itself: only the members that this solution uses. ModelingProject.LoadReadOnly
// reads a .modelproj written in a plain XML form of this stand-in's own, for example:
// <model><package name="Shop">
//   <class name="Order"><property name="Id" type="Integer">
//     <stereotype name="property"><value name="ClrType" value="long" /></stereotype>
//   </property></class>
//   <enumeration name="State"><literal name="Open" /></enumeration>
// </package></model>
// An element's Namespace is the element that holds it; a property's type is named by "type".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Uml.Classes;

namespace Microsoft.VisualStudio.Uml.Classes
{
    public interface IElement { IEnumerable<IStereotypeInstance> AppliedStereotypes { get; } }
    public interface INamedElement : IElement { string Name { get; } INamespace Namespace { get; } }
    public interface INamespace : INamedElement { }
    public interface IType : INamedElement { }
    public interface IClass : IType, INamespace { }
    public interface IEnumeration : IType, INamespace { IEnumerable<IEnumerationLiteral> OwnedLiterals { get; } }
    public interface IEnumerationLiteral : INamedElement { }
    public interface IProperty : INamedElement { IType Type { get; } }
    public interface IStereotypeInstance { string Name { get; } IEnumerable<IStereotypePropertyInstance> PropertyInstances { get; } }
    public interface IStereotypePropertyInstance { string Name { get; } string Value { get; } }
}

namespace Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml
{
    public interface IModelStore { IEnumerable<IElement> Elements { get; } }

    public static class ModelStoreExtensions
    {
        public static IEnumerable<T> AllInstances<T>(this IModelStore store)
        {
            return store.Elements.OfType<T>();
        }
    }
}

namespace Microsoft.VisualStudio.ArchitectureTools.Extensibility
{
    public class ModelingProject
    {
        public IModelStore Store { get; private set; }

        public static ModelingProject LoadReadOnly(string path, IServiceProvider serviceProvider)
        {
            var store = new Store();
            // Passing null as owner gives each top-level element a null Namespace, because the
            // root tag becomes no element. In a Visual Studio model the root is an IModel, which
            // is itself a package, so a top-level package's Namespace is that model.
            store.Read(XDocument.Load(path).Root, null);
            return new ModelingProject { Store = store };
        }
    }
}

namespace Microsoft.VisualStudio.ArchitectureTools.Extensibility.Presentation
{
    public interface IDiagram { string FileName { get; } IModelStore ModelStore { get; } }
    public interface IDiagramContext { IDiagram CurrentDiagram { get; } }
}

namespace Microsoft.VisualStudio.Modeling.ExtensionEnablement
{
    public interface IMenuCommand { bool Visible { get; set; } bool Enabled { get; set; } }

    public interface ICommandExtension
    {
        string Text { get; }
        void QueryStatus(IMenuCommand command);
        void Execute(IMenuCommand command);
    }

    public class ClassDesignerExtensionAttribute : Attribute { }
    public class ActivityDesignerExtensionAttribute : Attribute { }
    public class ComponentDesignerExtensionAttribute : Attribute { }
    public class SequenceDesignerExtensionAttribute : Attribute { }
    public class UseCaseDesignerExtensionAttribute : Attribute { }
}

namespace Microsoft.VisualStudio.Modeling
{
    public class Store : IModelStore
    {
        private readonly List<IElement> _elements = new List<IElement>();

        public IEnumerable<IElement> Elements { get { return _elements; } }

        internal void Read(XElement parent, ModelElement owner)
        {
            foreach (var node in parent.Elements())
            {
                ModelElement element;
                switch (node.Name.LocalName)
                {
                    case "package": element = new Package(); break;
                    case "class": element = new Class(); break;
                    case "enumeration": element = new Enumeration(); break;
                    case "literal": element = new EnumerationLiteral(); break;
                    case "property":
                        var type = (string)node.Attribute("type");
                        // Each property gets its own PrimitiveType, and that type is never added
                        // to Elements, so two Integer properties share no type element and
                        // AllInstances<IType> finds only classes and enumerations. In a Visual
                        // Studio model, a primitive-typed property refers to the single element
                        // for that type in the UML primitive types library.
                        element = new Property { Type = type == null ? null : new PrimitiveType { Name = type } };
                        break;
                    default: continue;
                }
                element.Name = (string)node.Attribute("name");
                element.Namespace = owner as INamespace;
                element.AppliedStereotypes = node.Elements("stereotype").Select(x => new StereotypeInstance
                {
                    Name = (string)x.Attribute("name"),
                    PropertyInstances = x.Elements("value").Select(v => new StereotypePropertyInstance
                    {
                        Name = (string)v.Attribute("name"),
                        Value = (string)v.Attribute("value")
                    }).ToList()
                }).ToList();
                if (owner != null) owner.Owned.Add(element);
                _elements.Add(element);
                Read(node, element);
            }
        }
    }

    public class ModelElement : INamedElement
    {
        internal readonly List<ModelElement> Owned = new List<ModelElement>();
        public string Name { get; internal set; }
        public INamespace Namespace { get; internal set; }
        public IEnumerable<IStereotypeInstance> AppliedStereotypes { get; internal set; }
    }

    public class Package : ModelElement, INamespace { }
    public class Class : ModelElement, IClass { }
    public class EnumerationLiteral : ModelElement, IEnumerationLiteral { }
    public class PrimitiveType : ModelElement, IType { }

    public class Enumeration : ModelElement, IEnumeration
    {
        public IEnumerable<IEnumerationLiteral> OwnedLiterals { get { return Owned.OfType<IEnumerationLiteral>(); } }
    }

    public class Property : ModelElement, IProperty
    {
        public IType Type { get; internal set; }
    }

    public class StereotypeInstance : IStereotypeInstance
    {
        public string Name { get; internal set; }
        public IEnumerable<IStereotypePropertyInstance> PropertyInstances { get; internal set; }
    }

    public class StereotypePropertyInstance : IStereotypePropertyInstance
    {
        public string Name { get; internal set; }
        public string Value { get; internal set; }
    }
}
