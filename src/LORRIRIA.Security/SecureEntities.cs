/*
 * Exposes the groups, users and properties of an Entity Framework ObjectContext as entity sets,
 * each built on first access and cached in a field. Matching Add methods attach new entities to
 * the set of the same name, so every name string must match an entity set in the model.
 */
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace LORRIRIA.Security
{
    public partial class SecureEntities : ObjectContext
    {
        /// <summary>
        /// Stays null until the Groups getter first runs; later reads return this same set.
        /// </summary>
        private ObjectSet<Group> _Groups;
        private ObjectSet<User> _Users;
        private ObjectSet<Property> _Properties;

        public ObjectSet<Group> Groups
        {
            get
            {
                // Built only on first access, so each context instance creates the set once.
                if ((_Groups == null))
                {
                    _Groups = CreateObjectSet<Group>("Groups");
                }
                return _Groups;
            }
        }

        public ObjectSet<User> Users
        {
            get
            {
                if ((_Users == null))
                {
                    _Users = CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }

        public ObjectSet<Property> Properties
        {
            get
            {
                if ((_Properties == null))
                {
                    _Properties = CreateObjectSet<Property>("Properties");
                }
                return _Properties;
            }
        }

        /// <summary>
        /// Marks the group for insertion; it is stored only when the context saves changes.
        /// </summary>
        public void AddToGroups(Group group)
        {
            AddObject("Groups", group);
        }

        public void AddToUsers(User user)
        {
            AddObject("Users", user);
        }

        public void AddToProperties(Property property)
        {
            AddObject("Properties", property);
        }
    }
}
