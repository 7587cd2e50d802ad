/*
 * Pairs an integer id with a name, both fixed at construction and read-only afterwards.
 */
namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmBraratroFeatureInfo
    {
        public CrmBraratroFeatureInfo(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get;  }
        public string Name { get;  }
    }
}
