// Example start of Model1Container: tracks new entities and shows a query's SQL; no database is reached.
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Entity_Framework_Playspace;

namespace Model1Example
{
    public static class Program
    {
        public static void Main()
        {
            using (var context = new Model1Container())
            {
                // AddObject only attaches each entity in the Added state, and no database is
                // reached; Entity1 and Entity2 can both use Id 1 because they belong to separate
                // sets.
                context.Entity1.AddObject(new Entity1 { Id = 1 });
                context.Entity1.AddObject(new Entity1 { Id = 2 });
                context.Entity2.AddObject(new Entity2 { Id = 1 });
                Console.WriteLine("Added: {0}", context.ObjectStateManager.GetObjectStateEntries(EntityState.Added).Count());
                Console.WriteLine("Same Entity1 set: {0}", ReferenceEquals(context.Entity1, context.Entity1));
                // Casting the LINQ query to ObjectQuery exposes ToTraceString, which builds the
                // SQL without running it.
                Console.WriteLine(((ObjectQuery)context.Entity1.Where(x => x.Id > 3)).ToTraceString());
            }
            // The second "item" is dropped, as FixupCollectionTests checks for duplicates, so this
            // prints a count of 1.
            var collection = new FixupCollection<string> { "item", "item" };
            Console.WriteLine("FixupCollection count: {0}", collection.Count);
        }
    }
}
