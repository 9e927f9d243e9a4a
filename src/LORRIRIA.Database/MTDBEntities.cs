namespace LORRIRIA.Database
{
    public partial class MTDBEntities
    {
        public MTDBEntities(string connectionString)
            : base(connectionString, "MTDBEntities")
        {
        }
    }
}
