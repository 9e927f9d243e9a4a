/*
 * Exposes the audit trail's two entity sets, audit entries and name/value properties, through an
 * Entity Framework ObjectContext. Each ObjectSet is created on first access and cached, so later
 * reads return the same instance.
 */
namespace LORRIRIA.Security.Audit
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public partial class AuditTrailEntities : ObjectContext
    {
    	private ObjectSet<AuditTrailEntry> _AuditTrailEntries;
    
    	public ObjectSet<AuditTrailEntry> AuditTrailEntries
    	{
    		get
    		{
    			if ((_AuditTrailEntries == null))
    			{
    				// This name must match the entity set name passed to AddObject in
    				// AddToAuditTrailEntries.
    				_AuditTrailEntries = base.CreateObjectSet<AuditTrailEntry>("AuditTrailEntries");
    			}
    			return _AuditTrailEntries;
    		}
    	}
    
    	private ObjectSet<Property> _Properties;
    
    	public ObjectSet<Property> Properties
    	{
    		get
    		{
    			if ((_Properties == null))
    			{
    				_Properties = base.CreateObjectSet<Property>("Properties");
    			}
    			return _Properties;
    		}
    	}

        public void AddToAuditTrailEntries(AuditTrailEntry auditTrailEntry)
        {
            base.AddObject("AuditTrailEntries", auditTrailEntry);
        }

        public void AddToProperties(Property property)
        {
            base.AddObject("Properties", property);
        }
    }
}
