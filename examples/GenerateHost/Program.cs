// Host example: does Visual Studio's part in running "Generate Code From Model" on a diagram.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Presentation;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Modeling.ExtensionEnablement;

namespace GenerateHost
{
    public class Diagram : IDiagram, IDiagramContext
    {
        public string FileName { get; set; }
        public IModelStore ModelStore { get; set; }
        public IDiagram CurrentDiagram { get { return this; } }
    }

    public class MenuCommand : IMenuCommand
    {
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
    }

    public static class Program
    {
        /// <summary>
        /// Loads the modelling project that holds the diagram file and composes UMLCustomizations.dll
        /// with the diagram's context exported, so that MEF fills the command's imports.
        /// </summary>
        public static ICommandExtension Load(string diagramFile)
        {
            diagramFile = Path.GetFullPath(diagramFile);
            var modelFile = Directory.GetFiles(Path.GetDirectoryName(diagramFile), "*.modelproj").Single();
            var diagram = new Diagram { FileName = diagramFile, ModelStore = ModelingProject.LoadReadOnly(modelFile, null).Store };
            var container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "UMLCustomizations.dll"));
            container.ComposeExportedValue<IDiagramContext>(diagram);
            return container.GetExportedValue<ICommandExtension>();
        }

        public static void Main(string[] args)
        {
            var command = Load(args[0]);
            var menuCommand = new MenuCommand();
            command.QueryStatus(menuCommand);
            Console.WriteLine("{0}: Visible {1}, Enabled {2}", command.Text, menuCommand.Visible, menuCommand.Enabled);
            command.Execute(menuCommand);
        }
    }
}
