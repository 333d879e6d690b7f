/*
 * Carries one page of list results: page count, record total, JSON.
 */
namespace King.DataBase
{
    public class KSDataList
    {
        //总页码
        public string pageCount;//类型一定要是字符串
        //当前记录条目总数
        public string counts;//类型一定要是字符串
        public string CurrentPageJson;
    }
}
