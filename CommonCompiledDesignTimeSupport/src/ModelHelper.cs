/*
 * Loads the one modeling project found under a solution folder and answers queries over its UML
 * model store: namespaces, classes, enumerations, literals and C# type names for properties. The
 * store is kept in AppDomain data under fixed keys, so every ModelHelper in the AppDomain shares
 * it, whatever its solution path. The namespace, class and enumeration queries all read through
 * ModelStore, which reloads only when nothing is cached or the last read is too old.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Uml.Classes;


namespace CommonCompiledDesignTimeSupport
{

    // owner of code responsible for getting information from design-time models
    // also, owner of code caching that data in memory
    public class ModelHelper
    {
        private string _solutionPath;
        
        // cache the modelstore data in memory for a period of at most 5 seconds
        public IModelStore ModelStore
        {
            get
            {
                // CacheIsOld runs first and stamps the time on every get, so the timeout slides:
                // reads at 0s, 4s and 8s reuse the store, while a read at 14s (6s gap) reloads it.
                if (CacheIsOld() || (ModelStoreCache == null))
                {
                    ModelStoreCache = GetModelStore();
                }

                return ModelStoreCache;
            }
        }

        /// <summary>
        /// Seconds, compared with a strict greater-than, so a gap of exactly 5 seconds still counts
        /// as fresh.
        /// </summary>
        private int cacheExpiration = 5;

        public ModelHelper(string solutionPath)
        {
            _solutionPath = solutionPath;
        }

        private IModelStore ModelStoreCache
        {
            get
            {
                // AppDomain is not persisted across different VS instances, so caching there "should" be OK
                return AppDomain.CurrentDomain.GetData("ModelStore") as IModelStore;
            }
            set
            {
                AppDomain.CurrentDomain.SetData("ModelStore", value);
            }
        }

        private bool CacheIsOld()
        {
            // Before any stamp exists the fallback is DateTime.MinValue and the gap is huge, so
            // the first read loads.
            DateTime lastModelStoreAccess =
                (AppDomain.CurrentDomain.GetData("lastModelAccess") as DateTime?) ?? default(DateTime);

            DateTime accessTime = DateTime.Now;
            AppDomain.CurrentDomain.SetData("lastModelAccess", accessTime);

            return accessTime.Subtract(lastModelStoreAccess).TotalSeconds > cacheExpiration;
        }

        private IModelStore GetModelStore()
        {
            var modelFilePaths = Directory.GetFiles(_solutionPath, "*.modelproj", SearchOption.AllDirectories);

            // The search covers every subfolder, so zero or several .modelproj files anywhere
            // below make this throw.
            if (modelFilePaths.Count() != 1)
            {
                throw new InvalidOperationException();
            }

            var modelProject = ModelingProject.LoadReadOnly(modelFilePaths.First(), null);


            return modelProject.Store;
        }

        public IEnumerable<INamespace> GetNamespacesFor<T>()
            where T : INamedElement
        {
            // Duplicates are removed, so a namespace holding many elements of type T appears once.
            return ModelStore.AllInstances<T>().Select(x => x.Namespace).Distinct();
        }

        public IEnumerable<IClass> GetClassesForNamespace(INamespace nspace)
        {
            // Interfaces cannot overload ==, so the namespace is matched by reference.
            return ModelStore.AllInstances<IClass>().Where(x => x.Namespace == nspace);
        }

        /// <summary>
        /// Prefers the ClrType value of the applied stereotype named property and otherwise falls
        /// back to the UML type name. An empty or none ClrType counts as absent, so ClrType none
        /// with UML type Integer yields int.
        /// </summary>
        public string CSharpTypeName(IProperty property)
        {
            string providedDotNetName = "";
            // A null property yields a message string, not an exception.
            if (property == null) return "Property is null";
            bool providedNameFound = false;

            var dotNetAppliedStereotypeInstance =
                property.AppliedStereotypes.Where(x => x.Name == "property").FirstOrDefault();
            if (dotNetAppliedStereotypeInstance == null)
            {
                providedNameFound = true;
                providedDotNetName = "Not a DotNetProperty";
            }
            else
            {
                var dotNetPropertyInstance =
                    dotNetAppliedStereotypeInstance.PropertyInstances.Where(x => x.Name == "ClrType").FirstOrDefault();
                if (dotNetPropertyInstance == null)
                {
                    providedNameFound = true;
                    providedDotNetName = "No CltType found";
                }
                else
                {
                    string dotNetName = dotNetPropertyInstance.Value;
                    if (String.IsNullOrEmpty(dotNetName) || (dotNetName == "none"))
                    {
                        providedNameFound = true;
                        providedDotNetName = "ClrType empty";
                    }
                    else return dotNetName;
                }
            }

            if (!providedNameFound)
            {
                throw new InvalidOperationException();	// something is very wrong
            }

            // we get here if we cannot use a dotnet property to derive the type. use the uml type.
            if (property.Type == null) return "Property type is null: " + property.Name + " : " + providedDotNetName;

            // The UML type name is returned as is, except that Integer maps to int.
            var typeName = property.Type.Name;
            if (typeName == "Integer") return "int";
            return typeName;
        }

        public IEnumerable<IEnumeration> GetEnumsForNamespace(INamespace nspace)
        {
            return ModelStore.AllInstances<IEnumeration>().Where(x => x.Namespace == nspace);
        }

        public IEnumerable<IEnumerationLiteral> GetLiteralsForEnum(IEnumeration enumeration)
        {
            // Reads the enumeration's own literals and does not touch ModelStore.
            return enumeration.OwnedLiterals;
        }
    }
}
