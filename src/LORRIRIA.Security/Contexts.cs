/*
 * Gives both Entity Framework contexts a constructor that takes a connection string, and registers
 * the model's relationship: one Group to many Users. Audit entries also get their stored timestamp
 * as a DateTime.
 */
using System;
using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;
using LORRIRIA.Security;
using MTCommon.Extensions;

[assembly: EdmSchema]
[assembly: EdmRelationship("SecureModel", "FK_User_0", "Group", RelationshipMultiplicity.One, typeof(Group), "User", RelationshipMultiplicity.Many, typeof(User), true)]

namespace LORRIRIA.Security
{
    public partial class SecureEntities
    {
        /// <summary>
        /// The second argument names the model's entity container, which the context opens by
        /// default.
        /// </summary>
        public SecureEntities(string connectionString)
            : base(connectionString, "SecureEntities")
        {
        }
    }
}

namespace LORRIRIA.Security.Audit
{
    public partial class AuditTrailEntities
    {
        public AuditTrailEntities(string connectionString)
            : base(connectionString, "AuditTrailEntities")
        {
        }
    }

    public partial class AuditTrailEntry
    {
        /// <summary>When the entry was written (<see cref="Timestamp"/> as a time).</summary>
        public DateTime Time
        {
            // Timestamp holds a UTC time in binary form; each read converts it again.
            get { return Timestamp.FromUTCBinary(); }
        }
    }
}
