/*
 * Reads and updates plate-recognition channel settings in the local SQLite car_no_ocr table
 * through the static helper shared by LocalDao subclasses. Text values are escaped by doubling
 * single quotes, which is SQLite's rule for string literals.
 */
using ElraRex.Model;
using ElraRex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElraRex.Dao
{
    /// <summary>
    /// SQLite开口数据表操作
    /// </summary>
    public class CarNoOCRDao : LocalDao
    {
        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil. Null stays null and concatenates
        /// as empty text.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// 查询所有配置通道
        /// </summary>
        /// <param name="wb_no"></param>
        /// <returns></returns>
        public List<CarNoOCR> Select(int wb_no = 1)
        {
            // Returns every row for the given wb_no, ordered by id. wb_no defaults to 1.
            string sql = "select * from car_no_ocr where wb_no=" + wb_no + " order by id";
            log.Info(sql);
            return helper.Select<CarNoOCR>(sql);
        }

        /// <summary>
        /// 根据ID查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CarNoOCR SelectById(int id)
        {
            string sql = "select * from car_no_ocr where id=" + id;
            log.Info(sql);
            List<CarNoOCR> list = helper.Select<CarNoOCR>(sql);
            // An id with no row yields null rather than an exception.
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list[0];
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="carNoOCR"></param>
        public void Update(CarNoOCR carNoOCR)
        {
            // state, open_infrared and is_preview go in unquoted, and update_time is set to the
            // current local time.
            string sql = "update car_no_ocr set type='" + EscapeValue(carNoOCR.type) + "', ip ='" + EscapeValue(carNoOCR.ip) + "', port='" + EscapeValue(carNoOCR.port) + "', username='" + EscapeValue(carNoOCR.username) + "', password = '" + EscapeValue(carNoOCR.password) + "', state=" + carNoOCR.state + ", open_infrared=" + carNoOCR.open_infrared + ", is_preview=" + carNoOCR.is_preview + ", update_time = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where id=" + carNoOCR.id;
            // The logged copy swaps the exact password fragment for asterisks, so the password
            // text does not reach the log. The statement actually executed keeps the real value.
            log.Info(sql.Replace("password = '" + EscapeValue(carNoOCR.password) + "'", "password = '******'"));
            helper.ExecuteNonQuery(sql);
        }
    }
}
