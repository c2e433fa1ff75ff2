/*
 * An object context for the Model1Container entity container, exposing Entity1 and Entity2 sets
 * that are created on first access. Every constructor turns lazy loading on.
 */
namespace Entity_Framework_Playspace
{
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.EntityClient;
    
    public class Model1Container : ObjectContext
    {
        /// <summary>
        /// Named connection string, looked up in application configuration.
        /// </summary>
        public const string ConnectionString = "name=Model1Container";
        public const string ContainerName = "Model1Container";
    
        /// <summary>
        /// These stay null until the matching property is first read.
        /// </summary>
        private ObjectSet<Entity1> _entity1;
        private ObjectSet<Entity2> _entity2;
    
        #region Constructors
    
        public Model1Container()
            : base(ConnectionString, ContainerName)
        {
            ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// The container name stays fixed whichever connection is supplied.
        /// </summary>
        public Model1Container(string connectionString)
            : base(connectionString, ContainerName)
        {
            ContextOptions.LazyLoadingEnabled = true;
        }
    
        public Model1Container(EntityConnection connection)
            : base(connection, ContainerName)
        {
            ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
    
        #region ObjectSet Properties
    
        public ObjectSet<Entity1> Entity1
        {
            // Created once per context and cached, so repeated reads return the same set.
            get { return _entity1 ?? (_entity1 = CreateObjectSet<Entity1>("Entity1")); }
        }
    
        public ObjectSet<Entity2> Entity2
        {
            get { return _entity2 ?? (_entity2 = CreateObjectSet<Entity2>("Entity2")); }
        }

        #endregion
    }
}
