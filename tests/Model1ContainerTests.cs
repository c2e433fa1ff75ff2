/*
 * Checks Model1Container: its sets track added entities, and its queries translate to SQL against
 * the dbo tables. Both the connection-string constructor and the EntityConnection constructor, fed
 * the configured Model1Container string, give lazy-loading contexts.
 */
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Entity_Framework_Playspace;
using Xunit;

public class Model1ContainerTests
{
    [Fact]
    public void TracksAddedEntitiesAndTranslatesQueriesToSql()
    {
        using (var context = new Model1Container())
        {
            Assert.Same(context.Entity1, context.Entity1);
            context.Entity1.AddObject(new Entity1 { Id = 1 });
            context.Entity2.AddObject(new Entity2 { Id = 1 });
            Assert.Equal(2, context.ObjectStateManager.GetObjectStateEntries(EntityState.Added).Count());
            // ToTraceString builds the SQL from the provider metadata without running the query.
            Assert.Contains("[dbo].[Entity1]", ((ObjectQuery)context.Entity1.Where(x => x.Id > 3)).ToTraceString());
        }
    }

    [Fact]
    public void ConnectionStringAndEntityConnectionGiveWorkingContexts()
    {
        var connectionString = ConfigurationManager.ConnectionStrings["Model1Container"].ConnectionString;
        foreach (var context in new[] { new Model1Container(connectionString), new Model1Container(new EntityConnection(connectionString)) })
        {
            Assert.True(context.ContextOptions.LazyLoadingEnabled);
            Assert.Equal("Entity2", context.Entity2.EntitySet.Name);
        }
    }
}
