using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ElraRex.Utils
{
    /// <summary>
    /// 数据库操作接口
    /// </summary>
    public interface DBHelper
    {
        /// <summary>
        /// 打开数据库
        /// </summary>
        void Open();

        /// <summary>
        /// 关闭数据库
        /// </summary>
        void Close();

        /// <summary>
        /// 启动事务
        /// 1、oracle--不支持事务，所以此方法需要空过
        /// 2、mysql--通过 此方法启用事务
        /// 3、access--不支持事务，所以此方法需要空过
        /// </summary>                                  
        void BeginTran();

        /// <summary>
        /// 提交事务
        /// 1、oracle--不支持事务，所以此方法需要空过
        /// 2、mysql--通过 此方法关闭数据库
        /// 3、access--不支持事务，所以此方法需要空过
        /// </summary>        
        void DBCommit();

        /// <summary>
        /// 执行SQL并返回DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        DataSet ExecuteDataSet(string sql);

        /// <summary>
        /// 执行SQL但不返回任何数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        int ExecuteNonQuery(string sql);

        /// <summary>
        /// 执行SQL但不返回任何数据
        ///     如果异常则会返回异常信息
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        int ExecuteNonQueryThrowError(string sql);

        /// <summary>
        /// 执行SQL并返回第一行第一列的数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        object ExecuteScalar(string sql);

        /// <summary>
        /// 往数据库表中插入数据
        /// </summary>
        /// <param name="table"></param>
        /// <param name="dict"></param>
        /// <returns></returns>
        int InsertData(string table, Dictionary<string, object> dict);

        /// <summary>
        /// 查询数据库并生成类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        List<T> Select<T>(string sql) where T : new();

        /// <summary>
        /// 保存文件到数据库
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="data"></param>
        void SaveFile(string sql, byte[] data);
    }
}
