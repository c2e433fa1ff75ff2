/*
 * Checks ModelHelper against model projects written by Folders.Solution. It covers how the helper
 * lists namespaces, classes, enumerations and literals, its need for exactly one .modelproj, its
 * caching of the read store, and how CSharpTypeName picks a type name.
 */
using System;
using System.IO;
using System.Linq;
using CommonCompiledDesignTimeSupport;
using Microsoft.VisualStudio.ArchitectureTools.Extensibility.Uml;
using Microsoft.VisualStudio.Uml.Classes;
using Xunit;

// One class, so one collection: its tests share the ModelStore cache in AppDomain data.
public class ModelHelperTests
{
    const string Model = "<model><package name='A'><class name='C1'/><class name='C2'/>" +
        "<enumeration name='E'><literal name='X'/><literal name='Y'/></enumeration></package>" +
        "<package name='B'><class name='C3'/></package></model>";

    public ModelHelperTests()
    {
        // xUnit builds a new instance for each test, so this clears the cached store before each
        // one; otherwise a store read for another test's folder would be returned.
        AppDomain.CurrentDomain.SetData("ModelStore", null);
    }

    [Fact]
    public void ReadsNamespacesClassesEnumerationsAndLiterals()
    {
        var helper = new ModelHelper(Folders.Solution(Model));
        Assert.Equal(new[] { "A", "B" }, helper.GetNamespacesFor<IClass>().Select(x => x.Name));
        // Only package A holds an enumeration, so Single succeeds.
        var a = helper.GetNamespacesFor<IEnumeration>().Single();
        Assert.Equal(new[] { "C1", "C2" }, helper.GetClassesForNamespace(a).Select(x => x.Name));
        var enumeration = helper.GetEnumsForNamespace(a).Single();
        Assert.Equal("E", enumeration.Name);
        Assert.Equal(new[] { "X", "Y" }, helper.GetLiteralsForEnum(enumeration).Select(x => x.Name));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void NeedsExactlyOneModelProject(int count)
    {
        var helper = new ModelHelper(Folders.Solution(Enumerable.Repeat(Model, count).ToArray()));
        // The constructor does not throw; the project count is checked on the first read of
        // ModelStore.
        Assert.Throws<InvalidOperationException>(() => helper.ModelStore);
    }

    [Fact]
    public void ASecondReadWithinFiveSecondsKeepsTheStore()
    {
        var folder = Folders.Solution(Model);
        var store = new ModelHelper(folder).ModelStore;
        // The file now holds an empty model, but the second helper still gets the cached store
        // because it reads within five seconds of the first.
        File.WriteAllText(Path.Combine(folder, "p0", "m.modelproj"), "<model/>");
        Assert.Same(store, new ModelHelper(folder).ModelStore);
    }

    [Fact]
    public void CSharpTypeNameTakesClrTypeElseTheUmlTypeElseAMessage()
    {
        var helper = new ModelHelper(Folders.Solution("<model><class name='C'>" +
            "<property name='a' type='Integer'/><property name='b' type='String'/><property name='c'/>" +
            "<property name='d'><stereotype name='property'/></property>" +
            "<property name='e'><stereotype name='property'><value name='ClrType' value='none'/></stereotype></property>" +
            "<property name='f' type='Integer'><stereotype name='property'><value name='ClrType' value=''/></stereotype></property>" +
            "<property name='g' type='Integer'><stereotype name='property'><value name='ClrType' value='long'/></stereotype></property>" +
            "</class></model>"));
        Assert.Equal("Property is null", helper.CSharpTypeName(null));
        // Traced: a maps Integer to int; b keeps String; c has neither a type nor a stereotype;
        // d's stereotype lacks ClrType; e's ClrType "none" counts as empty; f has a blank ClrType
        // and falls back to Integer, giving int; g's ClrType long wins over Integer.
        Assert.Equal(new[] { "int", "String", "Property type is null: c : Not a DotNetProperty",
                "Property type is null: d : No CltType found", "Property type is null: e : ClrType empty", "int", "long" },
            helper.ModelStore.AllInstances<IProperty>().Select(helper.CSharpTypeName));
    }
}
