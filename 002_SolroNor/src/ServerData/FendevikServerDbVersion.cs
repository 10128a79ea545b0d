/*
 * Maps one row of the data.db_version table: a non-null name with its major and minor version
 * numbers, bound through BLToolkit mapping attributes.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;


namespace SolroNor.ServerData
{
    [TableName(Name = "data.db_version")]
    public class FendevikServerDbVersion
    {
        [MapFieldAttribute("name"), NotNullAttribute]

        public string Name { get; set; }

        [MapFieldAttribute("major"), NotNullAttribute]

        public int Major { get; set; }
        
        [MapFieldAttribute("minor"), NotNullAttribute]

        public int Minor { get; set; }
    }
}
