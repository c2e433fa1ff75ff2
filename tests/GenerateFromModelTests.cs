/*
 * Runs the Generate Code From Model command through GenerateHost's Load, as Visual Studio would,
 * and checks the files it writes. One test uses the sample solution under examples. The others
 * build a throwaway solution whose configuration points MEF discovery at a copy of this test
 * assembly, so TypeTemplate below is the template found.
 */
using System;
using System.IO;
using System.Linq;
using CommonCompiledDesignTimeSupport;
using GenerateHost;
using Microsoft.VisualStudio.Uml.Classes;
using Xunit;

public class GenerateFromModelTests
{
    [Fact]
    public void WritesOneFilePerElementOfTheSampleDiagram()
    {
        // Four levels up from the test output folder reaches the folder that holds examples.
        var sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/SampleSolution");
        var output = Path.Combine(sample, "Generated", "Shop");
        // Old output is removed first, so the file list checked below holds only what this run
        // writes.
        if (Directory.Exists(output)) Directory.Delete(output, true);
        var command = Program.Load(Path.Combine(sample, "Shop", "Shop.classdiagram"));
        var menuCommand = new MenuCommand();
        command.QueryStatus(menuCommand);
        Assert.True(menuCommand.Visible && menuCommand.Enabled);
        Assert.Equal("Generate Code From Model", command.Text);
        command.Execute(menuCommand);
        Assert.Equal(new[] { "Customer.cs", "Order.cs", "OrderState.cs" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(x => x));
        Assert.Contains("public partial class Order\n{\n    public int Number { get; set; }\n    public decimal Total { get; set; }\n",
            File.ReadAllText(Path.Combine(output, "Order.cs")));
        Assert.Equal("public enum OrderState { Open, Paid, Shipped }\n", File.ReadAllText(Path.Combine(output, "OrderState.cs")));
    }

    /// <summary>
    /// A new solution with a diagram in p0 and its configuration in config/, with the given
    /// discovery location and projectRoot "out"; config/plugins holds a copy of this assembly.
    /// </summary>
    static string Solution(string location)
    {
        var root = Folders.Solution("<model><package name='P'><class name='C'/><enumeration name='E'/></package></model>");
        var plugins = Directory.CreateDirectory(Path.Combine(root, "config", "plugins")).FullName;
        File.Copy(typeof(TypeTemplate).Assembly.Location, Path.Combine(plugins, "Tests.dll"));
        File.WriteAllText(Path.Combine(root, "config", "c.generationconfiguration"),
            "<c><mefDiscovery><location path='" + location + "'/></mefDiscovery><projectRoot path='out'/></c>");
        // Load uses only the diagram's path, to find m.modelproj in the same folder.
        File.WriteAllText(Path.Combine(root, "p0", "d.classdiagram"), "");
        return root;
    }

    static void Execute(string root)
    {
        Program.Load(Path.Combine(root, "p0", "d.classdiagram")).Execute(new MenuCommand());
    }

    [Fact]
    public void ATemplateForABaseInterfaceWritesEveryDerivedElementBelowTheDiagramsProjectRoot()
    {
        var root = Solution("plugins");
        Execute(root);
        var types = Path.Combine(root, "p0", "out", "types");
        // TypeTemplate is registered for IType, which both Class and Enumeration derive from, so C
        // and E each get a file; package P is no IType and gets none.
        Assert.Equal(new[] { "C.txt", "E.txt" }, Directory.GetFiles(types).Select(Path.GetFileName).OrderBy(x => x));
        Assert.Equal("Class", File.ReadAllText(Path.Combine(types, "C.txt")));
        Assert.Equal("Enumeration", File.ReadAllText(Path.Combine(types, "E.txt")));
    }

    [Fact]
    public void AMissingDiscoveryFolderStopsTheCommandBeforeAnyFile()
    {
        var root = Solution("missing");
        Assert.Throws<DirectoryNotFoundException>(() => Execute(root));
        // The throw comes before p0/out is created, so a bad location leaves no partial output.
        Assert.False(Directory.Exists(Path.Combine(root, "p0", "out")));
    }
}

[PreprocessedTemplate(typeof(IType))]
public class TypeTemplate : IPreprocessedTemplate
{
    private INamedElement _item;

    public string RelativeFileLocation { get { return "types"; } }
    public string FileName { get { return _item.Name + ".txt"; } }

    public void Initialize(object item)
    {
        _item = (INamedElement)item;
    }

    public string TransformText()
    {
        return _item.GetType().Name;
    }
}
