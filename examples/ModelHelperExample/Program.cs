// Example start of ModelHelper: prints what a design-time template reads of a solution's model.
using System;
using System.Linq;
using CommonCompiledDesignTimeSupport;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Uml.Classes;

namespace ModelHelperExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // args[0] is the solution folder; the first use of ModelStore throws
            // InvalidOperationException unless exactly one .modelproj lies in that folder or its
            // subfolders.
            var helper = new ModelHelper(args[0]);
            foreach (var nspace in helper.GetNamespacesFor<IClass>())
            {
                foreach (var @class in helper.GetClassesForNamespace(nspace))
                {
                    Console.WriteLine("class {0}.{1}", nspace.Name, @class.Name);
                    // A property's Namespace is the class that owns it, so this filter picks that
                    // class's properties out of the whole store.
                    foreach (var property in helper.ModelStore.AllInstances<IProperty>().Where(x => x.Namespace == @class))
                    {
                        // CSharpTypeName takes a ClrType stereotype value first, then the UML type
                        // mapped to C# (Integer gives int), and otherwise gives an error text
                        // instead of a type.
                        Console.WriteLine("    {0} : {1}", property.Name, helper.CSharpTypeName(property));
                    }
                }
            }
            foreach (var nspace in helper.GetNamespacesFor<IEnumeration>())
            {
                foreach (var enumeration in helper.GetEnumsForNamespace(nspace))
                {
                    Console.WriteLine("enum {0}.{1}: {2}", nspace.Name, enumeration.Name,
                        string.Join(", ", helper.GetLiteralsForEnum(enumeration).Select(x => x.Name)));
                }
            }
        }
    }
}
