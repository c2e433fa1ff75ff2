/*
 * Two entity classes, each holding only an integer Id. The properties are virtual so subclasses
 * can override them.
 */
namespace Entity_Framework_Playspace
{
    #region Entities

    public class Entity2
    {
        #region Primitive Properties
    
        /// <summary>
        /// Plain pass-through to the backing field, with no validation or change notification.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }
        private int _Id;

        #endregion
    }
    
    public class Entity1
    {
        #region Primitive Properties
    
        public virtual int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }
        private int _Id;

        #endregion
    }

    #endregion
}
