/*
 * Adds a "Generate Code From Model" command to the class, activity, component, sequence and use
 * case designers that writes source files from the current diagram's model. Execute finds a
 * generation configuration file near the diagram and reads two things from it: the folders in
 * which to discover template parts, and the output root. It builds a composition container over
 * those folders and registers the diagram's model store in it. Every exported template then runs
 * once for each model element whose runtime type fits the template's metadata item type, and each
 * result is written under the output root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Presentation;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Modeling.ExtensionEnablement;
using Microsoft.VisualStudio.Uml.Classes;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using Microsoft.VisualStudio.Modeling;
using System.Xml.Linq;
using CommonCompiledDesignTimeSupport;

namespace UMLCustomizations {
    [ClassDesignerExtension]
    [ActivityDesignerExtension]
    [ComponentDesignerExtension]
    [SequenceDesignerExtension]
    [UseCaseDesignerExtension]
    [Export(typeof(ICommandExtension))]
    public class GenerateFromModel : ICommandExtension {
        /// <summary>
        /// The command is shown and enabled unconditionally, whatever the diagram or selection.
        /// </summary>
        public void QueryStatus(IMenuCommand command) {
            command.Visible = command.Enabled = true;
        }

        public string Text { get { return "Generate Code From Model"; } }

        [Import]
        public IDiagramContext DiagramContext { get; set; }

        public void Execute(IMenuCommand command) {
            var diagram = DiagramContext.CurrentDiagram;
            IModelStore myModelStore = diagram.ModelStore;

            var configFileName = GetConfigFileName(diagram);
            var doc = GetConfigurationFile(configFileName);

            var paths = GetDiscoveryPaths(configFileName, doc);
            var outputRoot = GetOutputSolutionRootPath(diagram, doc);
            var compositionContainer = Compose(paths);

            if (compositionContainer == null) {
                return;
            }

            // Registered under IModelStore's contract name so that template parts importing
            // IModelStore receive this diagram's store; this must happen before any export's Value
            // is read.
            compositionContainer.ComposeExportedValue<IModelStore>(AttributedModelServices.GetContractName(typeof(IModelStore)), myModelStore);
            var exports = compositionContainer.GetExports<IPreprocessedTemplate, IPreprocessedTemplateComposition>();
            var allElements = myModelStore.AllInstances<IElement>();
            foreach (var export in exports) {
                var template = export.Value;
                var elementType = export.Metadata.ItemType;
                // IsAssignableFrom on the runtime type lets an interface ItemType match every
                // implementing element, so one element can feed several templates.
                var matchingElements = allElements.Where(x => elementType.IsAssignableFrom(x.GetType()));
                foreach (var element in matchingElements) {
                    // The same template instance serves every matching element, so it is
                    // re-initialized before its location, name and text are read.
                    template.Initialize(element);
                    var folder = Path.Combine(outputRoot, template.RelativeFileLocation);
                    var fileName = Path.Combine(folder, template.FileName);
                    var fileContent = template.TransformText();
                    // no check is done to determine the existence and equality of the fileName
                    if (!Directory.Exists(folder)) {
                        Directory.CreateDirectory(folder);
                    }
                    // Existing files are overwritten; if two elements yield the same path, the
                    // last one written wins.
                    File.WriteAllText(fileName, fileContent);
                }
            }
        }

        private string GetConfigFileName(IDiagram diagram) {
            // Searches the diagram folder's parent and all its subfolders, taking the first match
            // in enumeration order, or null if there is none; e.g. for C:\Sln\Model\A.classdiagram
            // the search starts at C:\Sln\Model\..
            return Directory.EnumerateFiles(Path.Combine(Path.GetDirectoryName(diagram.FileName), ".."), "*" + ".generationconfiguration", SearchOption.AllDirectories).FirstOrDefault();
        }

        private XDocument GetConfigurationFile(string configFileName) {
            if (configFileName == null) {
                return null;
            }
            return XDocument.Load(configFileName);
        }

        private string GetOutputSolutionRootPath(IDiagram diagram, XDocument doc) {
            // For C:\Sln\Model\A.classdiagram this gives C:\Sln.
            var defaultPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(diagram.FileName), @".."));
            if (doc == null) return defaultPath;
            var element = doc.Descendants("projectRoot").FirstOrDefault();
            if (element == null) return defaultPath;
            var value = GetAttribute(element, "path");
            if (value == null) return defaultPath;
            // The projectRoot path is resolved against the diagram's folder, not the configuration
            // file's folder, as is the default "..".
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(diagram.FileName), value));
        }

        private IEnumerable<string> GetDiscoveryPaths(string configFileName, XDocument doc) {
            // Passed through Path.GetFullPath later, this resolves to the root of the current
            // drive, e.g. C:\Runtime.
            var defaultPath = new[] { @"\Runtime" };
            if (doc == null) return defaultPath;
            var element = doc.Descendants("mefDiscovery").FirstOrDefault();
            if (element == null) return defaultPath;
            // Locations are relative to the configuration file's folder; a location without a path
            // attribute makes Path.Combine throw, and an mefDiscovery element with no locations
            // yields no catalogs and so no templates.
            var names = element.Elements("location").Select(x => Path.Combine(Path.GetDirectoryName(configFileName), GetAttribute(x, "path")));
            return names.ToList();
        }

        private string GetAttribute(XElement element, string name) {
            var attribute = element.Attribute(name);
            if (attribute == null) return null;

            return attribute.Value;
        }

        private CompositionContainer Compose(IEnumerable<string> paths) {
            if (paths == null) {
                throw new InvalidOperationException();
            }
            var aggregate = new AggregateCatalog();
            foreach(var path in paths) {
                // DirectoryCatalog throws if the folder does not exist, which aborts Execute
                // before any file is written.
                var catalog = new DirectoryCatalog(Path.GetFullPath(path));
                aggregate.Catalogs.Add(catalog);
            }
            var container = new CompositionContainer(aggregate);
            var batch = new CompositionBatch();
            container.Compose(batch);
            return container;
        }
    }
}
