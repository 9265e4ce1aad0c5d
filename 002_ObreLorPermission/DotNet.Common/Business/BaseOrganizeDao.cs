/*
 * Data access for the organization table, used through the inherited GetDT and GetProperty, for
 * example to read an organization's full name by its ID.
 */
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 组织机构的数据访问
    /// </summary>
    public class BaseOrganizeDao : BaseDao
    {
        public BaseOrganizeDao(IDbHelper dbHelper, BaseUserInfo userInfo) : base(dbHelper, userInfo)
        {
            this.CurrentTableName = BaseOrganizeTable.TableName;
        }
    }
}
